/*
 * Reads Colture records from Oracle through stored procedures in one package: one record by id,
 * all records, records filtered by particle type and income flag, and an existence check. Each
 * method builds an OracleCommand, adds only the inputs that have values plus an output cursor or
 * count, logs it, opens a connection built from the ConnectionString, and maps rows into new items
 * marked Unchanged. The three reading methods map the same six columns, and TIPO_PARTICELLA is the
 * only one checked for NULL. Failures go to BeldetorExceptionPolicy under "DataAccess" and are
 * rethrown only when it returns true; otherwise a default result, an empty or partly filled list,
 * or a zero count is returned.
 */
#region using



using System;
using System.Collections.Generic;
using Beldetor.PGEO.Entities;
using Beldetor.Base.DataAccess;
using Beldetor.PGEO.DataAccessInterface;
using System.Data;
using System.Data.OracleClient;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.Entities;

using System.Transactions;
using Beldetor.Base.ExceptionHandling;





#endregion using

namespace Beldetor.PGEO.DataAccess.MSOracle
{
    /// <summary>
    /// Holds no instance state; every call builds and disposes its own connection and reader.
    /// </summary>
    public class ColtDAO : IColtDAO, IDataAccess
    {
		/// <summary>
		/// Makes the same config-file lookup that the other methods call inline; only ExistsColture
		/// calls it.
		/// </summary>
		[Obsolete("Use 'Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<System.Data.OracleClient.OracleConnection>()' instead!")]
        private OracleConnection GetConnection(ConnectionString connectionString)
		{
			return Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle");
		}


        public Colture ReadColtureById(long id, ConnectionString connectionString)
        {
            return this.ReadColtureById<Colture>(id, connectionString);
        }

        /// <summary>
        /// Allows at most one row. No row leaves the result at default(TItem). A second row throws
        /// ResultSetExceedsExpectedSizeException inside the try, so the exception policy decides
        /// whether the caller sees it. Example: with two rows and a policy that returns false, the
        /// item mapped from the first row is returned.
        /// </summary>
        public TItem ReadColtureById< TItem>(long id, ConnectionString connectionString)
            where TItem : Colture, new()
        {
            OracleCommand command = new OracleCommand("PCK_COLT_R_MSORACLE_GEN.SPC_R_COLT_BYID");
            command.CommandType = CommandType.StoredProcedure;
            OracleParameter commandParameter;

            commandParameter = new OracleParameter("PNUM_COLT_ID", OracleType.Number);
            commandParameter.Value = id;
            command.Parameters.Add(commandParameter);
            
            // The rows are read from this output REF CURSOR when ExecuteReader runs.
            commandParameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
            commandParameter.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(commandParameter);
			Beldetor.Base.DataAccess.DataAccessHelper.LogDbCommand(command.CommandText, new List<string>() { "General" }, command, "command");
            
            // Stays default if no row is found or if a failure is swallowed.
            TItem result = default(TItem);
            try
            {
                using (OracleConnection connection = Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
                {
                    command.Connection = connection;
					// The command is bound first; the connection is then opened through the
					// configuration section's helper.
					Beldetor.Base.DataAccess.Configuration.ConnectionProcessorConfigurationSection.Open(connection);
                    using (OracleDataReader dataReader = command.ExecuteReader())
                    {
						// All six ordinals are looked up once before reading. A column missing
						// from the procedure's cursor makes GetOrdinal throw before any mapping
						// happens.
						int coltDenominazioneDe = dataReader.GetOrdinal("COLT_DENOMINAZIONE_DE"), coltDenominazioneIt = dataReader.GetOrdinal("COLT_DENOMINAZIONE_IT"), coltFlagRedditi = dataReader.GetOrdinal("COLT_FLAG_REDDITI"), coltId = dataReader.GetOrdinal("COLT_ID"), coltRecordVer = dataReader.GetOrdinal("COLT_RECORD_VER"), coltTipoParticella = dataReader.GetOrdinal("COLT_TIPO_PARTICELLA");
                        // Lets the loop tell the first row apart from any later row, which is
                        // treated as an error.
                        bool firstRead = true;
                        while (dataReader.Read())
                        {
                            if (!firstRead)
                            {
                                throw new Beldetor.Base.DataAccess.Exceptions.ResultSetExceedsExpectedSizeException();
                            }
                            firstRead = false;
                            result = new TItem();
							result.DenominazioneDe = dataReader.GetString(coltDenominazioneDe);
							result.DenominazioneIt = dataReader.GetString(coltDenominazioneIt);
							// FLAG_REDDITI, like the names, the id and the version, is read
							// without a NULL check, so these columns have to hold values.
							result.FlagRedditi = dataReader.GetString(coltFlagRedditi);
							result.Id = dataReader.GetInt64(coltId);
							// The version column is read as a 32-bit integer and then widened to
							// long.
							result.RecordVer = (long) dataReader.GetInt32(coltRecordVer);
							// TIPO_PARTICELLA can be NULL; a database NULL becomes a null string
							// instead of reaching GetString.
							result.TipoParticella = dataReader.IsDBNull(coltTipoParticella) ? null : dataReader.GetString(coltTipoParticella);
                            result.Status = EntityStatus.Unchanged;
                        }
                        dataReader.Close();
                        connection.Close();
                    }
                }
                
            }
            catch (Exception ex)
            {
                // A false return from the policy swallows the exception, and the method returns
                // the current result.
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                    throw;
            }
            return result;
        }
        
				
        public IList<Colture> ReadAllColtures(long? fromIndex, long? toIndex, IList<Colture> result, out long count, ConnectionString connectionString)
        {
            return this.ReadAllColtures<Colture>(fromIndex, toIndex, result, out count, connectionString);
        }
		
		/// <summary>
		/// Adds to the list the caller passes, which is not cleared first; null is replaced by a
		/// new List&lt;TItem&gt;. The paging bounds are added only when they have a value. Example:
		/// with fromIndex null and toIndex 20, only PNUM_TO_INDEX, PNUM_COUNT and PCUR_CURSOR are
		/// sent.
		/// </summary>
		public IList<TItem> ReadAllColtures< TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
            where TItem : Colture, new()
        {
            OracleCommand command = new OracleCommand("PCK_COLT_R_MSORACLE_GEN.SPC_R_COLT");
            command.CommandType = CommandType.StoredProcedure;
            OracleParameter commandParameter;

            if (fromIndex.HasValue)
            {
				commandParameter = new OracleParameter("PNUM_FROM_INDEX", OracleType.Number);
				commandParameter.Value = fromIndex.Value;
				command.Parameters.Add(commandParameter);
            }
            if (toIndex.HasValue)
            {
				commandParameter = new OracleParameter("PNUM_TO_INDEX", OracleType.Number);
				commandParameter.Value = toIndex.Value;
				command.Parameters.Add(commandParameter);
            }

			// Kept as a named variable so its output value can be read after the cursor has been
			// consumed.
			OracleParameter countParameter = new OracleParameter("PNUM_COUNT", OracleType.Number);
			countParameter.Direction = System.Data.ParameterDirection.Output;
			command.Parameters.Add(countParameter);

			commandParameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
			commandParameter.Direction = System.Data.ParameterDirection.Output;
			command.Parameters.Add(commandParameter);
			Beldetor.Base.DataAccess.DataAccessHelper.LogDbCommand(command.CommandText, new List<string>() { "General" }, command, "command");

            // This check runs before the try, so the returned list is never null, even after a
            // swallowed failure.
            if (result == null)
            {
                result = new List<TItem>();
            }
            // Assigned to count at the end, so the out parameter is 0 when a failure is swallowed
            // before the count is read.
            long tmpCount = 0;
            try
            {
                using (OracleConnection connection = Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
                {
                    command.Connection = connection;
					Beldetor.Base.DataAccess.Configuration.ConnectionProcessorConfigurationSection.Open(connection);
                    using (OracleDataReader dataReader = command.ExecuteReader())
                    {
						int coltDenominazioneDe = dataReader.GetOrdinal("COLT_DENOMINAZIONE_DE"), coltDenominazioneIt = dataReader.GetOrdinal("COLT_DENOMINAZIONE_IT"), coltFlagRedditi = dataReader.GetOrdinal("COLT_FLAG_REDDITI"), coltId = dataReader.GetOrdinal("COLT_ID"), coltRecordVer = dataReader.GetOrdinal("COLT_RECORD_VER"), coltTipoParticella = dataReader.GetOrdinal("COLT_TIPO_PARTICELLA");
                        while (dataReader.Read())
                        {
							TItem item = new TItem();
							item.DenominazioneDe = dataReader.GetString(coltDenominazioneDe);
							item.DenominazioneIt = dataReader.GetString(coltDenominazioneIt);
							item.FlagRedditi = dataReader.GetString(coltFlagRedditi);
							item.Id = dataReader.GetInt64(coltId);
							item.RecordVer = (long) dataReader.GetInt32(coltRecordVer);
							// The mapping is the same as in ReadColtureById, and a NULL particle
							// type becomes null.
							item.TipoParticella = dataReader.IsDBNull(coltTipoParticella) ? null : dataReader.GetString(coltTipoParticella);
                            item.Status = EntityStatus.Unchanged;
                            result.Add(item);
                        }
                        dataReader.Close();
                        connection.Close();
                    }
                    // Read after the reader and connection are closed. The count comes from the
                    // procedure's output, so it can differ from the number of rows appended in
                    // this call. Convert.ToInt64 turns the provider's numeric value into a long.
                    tmpCount = Convert.ToInt64(countParameter.Value);
                }
                
            }
            catch (Exception ex)
            {
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                    throw;
            }
            count = tmpCount;
            return result;
			
        }
		
        public IList<Colture> ReadColturesByFilter(string tipoParticella, string flagRedditti, long? fromIndex, long? toIndex, IList<Colture> result, out long count, ConnectionString connectionString)
        {
            return this.ReadColturesByFilter<Colture>(tipoParticella, flagRedditti, fromIndex, toIndex, result, out count, connectionString);
        }
		
		/// <summary>
		/// Each filter is added only when it is not null, so a null filter is left out of the call
		/// entirely. Paging, list handling and the count work as in ReadAllColtures. Example: with
		/// tipoParticella "X", flagRedditti null, fromIndex 1 and toIndex 10, the command carries
		/// PVAR_TIPO_PART, PNUM_FROM_INDEX, PNUM_TO_INDEX, PNUM_COUNT and PCUR_CURSOR.
		/// </summary>
		public IList<TItem> ReadColturesByFilter< TItem>(string tipoParticella, string flagRedditti, long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
            where TItem : Colture, new()
        {
            OracleCommand command = new OracleCommand("PCK_COLT_R_MSORACLE_GEN.SPC_RF_COLT");
            command.CommandType = CommandType.StoredProcedure;
            OracleParameter commandParameter;
            // Only null is tested here; any non-null string, including an empty one, is sent as a
            // VarChar.
            if (tipoParticella != null)
            {
				commandParameter = new OracleParameter("PVAR_TIPO_PART", OracleType.VarChar);
				commandParameter.Value = tipoParticella;
				command.Parameters.Add(commandParameter);
            }
            if (flagRedditti != null)
            {
				commandParameter = new OracleParameter("PVAR_FLAG_REDDITI", OracleType.VarChar);
				commandParameter.Value = flagRedditti;
				command.Parameters.Add(commandParameter);
            }
            if (fromIndex.HasValue)
            {
				commandParameter = new OracleParameter("PNUM_FROM_INDEX", OracleType.Number);
				commandParameter.Value = fromIndex.Value;
				command.Parameters.Add(commandParameter);
            }
            if (toIndex.HasValue)
            {
				commandParameter = new OracleParameter("PNUM_TO_INDEX", OracleType.Number);
				commandParameter.Value = toIndex.Value;
				command.Parameters.Add(commandParameter);
            }

			// Output added after all optional inputs, and the cursor comes last.
			OracleParameter countParameter = new OracleParameter("PNUM_COUNT", OracleType.Number);
			countParameter.Direction = System.Data.ParameterDirection.Output;
			command.Parameters.Add(countParameter);

			commandParameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
			commandParameter.Direction = System.Data.ParameterDirection.Output;
			command.Parameters.Add(commandParameter);
			Beldetor.Base.DataAccess.DataAccessHelper.LogDbCommand(command.CommandText, new List<string>() { "General" }, command, "command");

            // The caller's list is reused and appended to; null gives a new list.
            if (result == null)
            {
                result = new List<TItem>();
            }
            long tmpCount = 0;
            try
            {
                using (OracleConnection connection = Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
                {
                    command.Connection = connection;
					Beldetor.Base.DataAccess.Configuration.ConnectionProcessorConfigurationSection.Open(connection);
                    using (OracleDataReader dataReader = command.ExecuteReader())
                    {
						int coltDenominazioneDe = dataReader.GetOrdinal("COLT_DENOMINAZIONE_DE"), coltDenominazioneIt = dataReader.GetOrdinal("COLT_DENOMINAZIONE_IT"), coltFlagRedditi = dataReader.GetOrdinal("COLT_FLAG_REDDITI"), coltId = dataReader.GetOrdinal("COLT_ID"), coltRecordVer = dataReader.GetOrdinal("COLT_RECORD_VER"), coltTipoParticella = dataReader.GetOrdinal("COLT_TIPO_PARTICELLA");
                        while (dataReader.Read())
                        {
							TItem item = new TItem();
							item.DenominazioneDe = dataReader.GetString(coltDenominazioneDe);
							item.DenominazioneIt = dataReader.GetString(coltDenominazioneIt);
							item.FlagRedditi = dataReader.GetString(coltFlagRedditi);
							item.Id = dataReader.GetInt64(coltId);
							item.RecordVer = (long) dataReader.GetInt32(coltRecordVer);
							item.TipoParticella = dataReader.IsDBNull(coltTipoParticella) ? null : dataReader.GetString(coltTipoParticella);
                            item.Status = EntityStatus.Unchanged;
                            result.Add(item);
                        }
                        dataReader.Close();
                        connection.Close();
                    }
                    // The value comes from the PNUM_COUNT output, not from the rows appended.
                    tmpCount = Convert.ToInt64(countParameter.Value);
                }
                
            }
            catch (Exception ex)
            {
                // If the policy swallows the exception, the rows already appended stay in the list
                // and count stays 0.
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                    throw;
            }
            count = tmpCount;
            return result;
			
        }

		
        /// <summary>
        /// Calls the existence procedure, which fills PNUM_COUNT instead of a cursor; a count above
        /// zero returns true.
        /// </summary>
        public bool ExistsColture(long id, ConnectionString connectionString)
        {
            OracleCommand command = new OracleCommand("PCK_COLT_R_MSORACLE_GEN.SPC_E_COLT");
            command.CommandType = CommandType.StoredProcedure;
            OracleParameter commandParameter;

            commandParameter = new OracleParameter("PNUM_COLT_ID", OracleType.Number);
            commandParameter.Value = id;
            command.Parameters.Add(commandParameter);

            commandParameter = new OracleParameter("PNUM_COUNT", OracleType.Number);
            commandParameter.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(commandParameter);
			
			Beldetor.Base.DataAccess.DataAccessHelper.LogDbCommand(command.CommandText, new List<string>() { "General" }, command, "command");
            
            bool result = false;
            try
            {
                using (OracleConnection connection = GetConnection(connectionString))
                {
                    command.Connection = connection;
					Beldetor.Base.DataAccess.Configuration.ConnectionProcessorConfigurationSection.Open(connection);
                    // Only the output parameter is needed, so the command runs without a reader.
                    command.ExecuteNonQuery();
                    connection.Close();
                    // ExecuteNonQuery has already filled the output, so it can be read after
                    // Close. The decimal cast assumes the provider returns the Number output as
                    // decimal. A swallowed failure leaves the result false.
                    result = (decimal)command.Parameters["PNUM_COUNT"].Value > 0;
                }
            }
            catch (Exception ex)
            {
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                    throw;
            }

            return result;
        }

    }
}
