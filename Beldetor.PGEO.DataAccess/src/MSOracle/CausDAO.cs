/*
 * Reads Causale records from Oracle through stored procedures in one package: one record by id, a
 * list of all records with a count, and an existence check. Each method builds an OracleCommand
 * with its input parameters and an output cursor or count, logs it, opens a connection built from
 * the ConnectionString, and maps each row into a new item marked Unchanged. Any exception inside
 * the database work goes to BeldetorExceptionPolicy under "DataAccess"; it is rethrown only when
 * the policy returns true, otherwise the method returns its default result. The generic overloads
 * build subclasses of Causale, and the non-generic ones fix the type to Causale.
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
    /// Holds no instance state, so each call creates its own command, connection and reader.
    /// </summary>
    public class CausDAO : ICausDAO, IDataAccess
    {
		/// <summary>
		/// Makes the same config-file lookup that the other methods call inline; ExistsCausale is
		/// the only caller here.
		/// </summary>
		[Obsolete("Use 'Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<System.Data.OracleClient.OracleConnection>()' instead!")]
        private OracleConnection GetConnection(ConnectionString connectionString)
		{
			return Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle");
		}


        public Causale ReadCausaleById(long id, ConnectionString connectionString)
        {
            return this.ReadCausaleById<Causale>(id, connectionString);
        }

        /// <summary>
        /// Allows at most one row. Zero rows leave the result at default(TItem). A second row
        /// throws ResultSetExceedsExpectedSizeException inside the try, so the exception policy
        /// handles it like any other failure. Example: the cursor returns two rows, the first is
        /// mapped, and the second Read throws; if the policy returns false, the item mapped from
        /// the first row is returned.
        /// </summary>
        public TItem ReadCausaleById< TItem>(long id, ConnectionString connectionString)
            where TItem : Causale, new()
        {
            OracleCommand command = new OracleCommand("PCK_CAUS_R_MSORACLE_GEN.SPC_R_CAUS_BYID");
            command.CommandType = CommandType.StoredProcedure;
            OracleParameter commandParameter;

            commandParameter = new OracleParameter("PNUM_CAUS_ID", OracleType.Number);
            commandParameter.Value = id;
            command.Parameters.Add(commandParameter);
            
            // ExecuteReader reads its rows from this output REF CURSOR, so the parameter must stay
            // an output.
            commandParameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
            commandParameter.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(commandParameter);
			Beldetor.Base.DataAccess.DataAccessHelper.LogDbCommand(command.CommandText, new List<string>() { "General" }, command, "command");
            
            // Stays default when no row matches or when the exception policy swallows a failure.
            TItem result = default(TItem);
            try
            {
                using (OracleConnection connection = Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
                {
                    command.Connection = connection;
					// The command is bound to the connection first, and then the connection is
					// opened through the configuration section's helper rather than by calling
					// Open directly.
					Beldetor.Base.DataAccess.Configuration.ConnectionProcessorConfigurationSection.Open(connection);
                    using (OracleDataReader dataReader = command.ExecuteReader())
                    {
						// Column ordinals are looked up once, before the loop. If a column is
						// missing from the cursor, GetOrdinal throws before any row is mapped.
						int causDenominazioneDe = dataReader.GetOrdinal("CAUS_DENOMINAZIONE_DE"), causDenominazioneIt = dataReader.GetOrdinal("CAUS_DENOMINAZIONE_IT"), causId = dataReader.GetOrdinal("CAUS_ID"), causRecordVer = dataReader.GetOrdinal("CAUS_RECORD_VER");
                        // Records whether a row has already been mapped, so that a second row can
                        // be detected.
                        bool firstRead = true;
                        while (dataReader.Read())
                        {
                            if (!firstRead)
                            {
                                throw new Beldetor.Base.DataAccess.Exceptions.ResultSetExceedsExpectedSizeException();
                            }
                            firstRead = false;
                            result = new TItem();
							result.DenominazioneDe = dataReader.GetString(causDenominazioneDe);
							result.DenominazioneIt = dataReader.GetString(causDenominazioneIt);
							result.Id = dataReader.GetInt64(causId);
							// RECORD_VER is read as a 32-bit integer and then widened to the long
							// property.
							result.RecordVer = (long) dataReader.GetInt32(causRecordVer);
                            // The entity matches the stored row, so it starts in the Unchanged
                            // state.
                            result.Status = EntityStatus.Unchanged;
                        }
                        dataReader.Close();
                        connection.Close();
                    }
                }
                
            }
            catch (Exception ex)
            {
                // A true return rethrows the original exception. A false return swallows it, and
                // the method falls through to return the current result.
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                    throw;
            }
            return result;
        }
        
				
        public IList<Causale> ReadAllCausali(long? fromIndex, long? toIndex, IList<Causale> result, out long count, ConnectionString connectionString)
        {
            return this.ReadAllCausali<Causale>(fromIndex, toIndex, result, out count, connectionString);
        }
		
		/// <summary>
		/// Appends to the list the caller passes instead of replacing it; a null list becomes a new
		/// List&lt;TItem&gt;. fromIndex and toIndex are sent only when they have a value, and
		/// otherwise they are left out rather than sent as NULL. Example: with fromIndex 11 and
		/// toIndex null, the command carries PNUM_FROM_INDEX, PNUM_COUNT and PCUR_CURSOR.
		/// </summary>
		public IList<TItem> ReadAllCausali< TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
            where TItem : Causale, new()
        {
            OracleCommand command = new OracleCommand("PCK_CAUS_R_MSORACLE_GEN.SPC_R_CAUS");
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

			// Kept in its own variable so its value can be read once the reader has finished.
			OracleParameter countParameter = new OracleParameter("PNUM_COUNT", OracleType.Number);
			countParameter.Direction = System.Data.ParameterDirection.Output;
			command.Parameters.Add(countParameter);

			commandParameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
			commandParameter.Direction = System.Data.ParameterDirection.Output;
			command.Parameters.Add(commandParameter);
			Beldetor.Base.DataAccess.DataAccessHelper.LogDbCommand(command.CommandText, new List<string>() { "General" }, command, "command");

            if (result == null)
            {
                result = new List<TItem>();
            }
            // A local holder makes sure the out parameter is always assigned. If the exception
            // policy swallows a failure, count comes back as 0.
            long tmpCount = 0;
            try
            {
                using (OracleConnection connection = Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
                {
                    command.Connection = connection;
					Beldetor.Base.DataAccess.Configuration.ConnectionProcessorConfigurationSection.Open(connection);
                    using (OracleDataReader dataReader = command.ExecuteReader())
                    {
						int causDenominazioneDe = dataReader.GetOrdinal("CAUS_DENOMINAZIONE_DE"), causDenominazioneIt = dataReader.GetOrdinal("CAUS_DENOMINAZIONE_IT"), causId = dataReader.GetOrdinal("CAUS_ID"), causRecordVer = dataReader.GetOrdinal("CAUS_RECORD_VER");
                        while (dataReader.Read())
                        {
							TItem item = new TItem();
							item.DenominazioneDe = dataReader.GetString(causDenominazioneDe);
							item.DenominazioneIt = dataReader.GetString(causDenominazioneIt);
							item.Id = dataReader.GetInt64(causId);
							item.RecordVer = (long) dataReader.GetInt32(causRecordVer);
                            item.Status = EntityStatus.Unchanged;
                            result.Add(item);
                        }
                        dataReader.Close();
                        connection.Close();
                    }
                    // Read after the reader is closed. The value comes from the procedure's
                    // PNUM_COUNT output, not from the number of rows appended, and Convert.ToInt64
                    // turns the provider's numeric value into a long.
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

		
        /// <summary>
        /// Uses an existence procedure that fills PNUM_COUNT instead of returning a cursor; any
        /// count above zero gives true.
        /// </summary>
        public bool ExistsCausale(long id, ConnectionString connectionString)
        {
            OracleCommand command = new OracleCommand("PCK_CAUS_R_MSORACLE_GEN.SPC_E_CAUS");
            command.CommandType = CommandType.StoredProcedure;
            OracleParameter commandParameter;

            commandParameter = new OracleParameter("PNUM_CAUS_ID", OracleType.Number);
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
                    // No result set is read here; ExecuteNonQuery only fills the output parameter.
                    command.ExecuteNonQuery();
                    connection.Close();
                    // ExecuteNonQuery has already filled the output value, so it can be read after
                    // Close. The cast to decimal assumes the provider returns the Number output as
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
