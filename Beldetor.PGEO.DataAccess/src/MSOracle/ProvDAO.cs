/*
 * Reads Province records and checks whether one exists, through calls to Oracle stored procedures
 * in the PCK_PROV_R_MSORACLE_GEN package. Each public method follows the same order: build an
 * OracleCommand with its input and output parameters, log it, get a connection from
 * DataAccessHelper, open it, execute, then map the rows of the returned PCUR_CURSOR onto Province
 * objects, or read a numeric output parameter. No state is kept between calls; every call builds
 * its own command and connection. Exceptions from any step are passed to BeldetorExceptionPolicy
 * under the "DataAccess" policy and rethrown only when the policy returns true.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Configuration;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Entities;
using Beldetor.Base.ExceptionHandling;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;

namespace Beldetor.PGEO.DataAccess.MSOracle
{
    /// <summary>
    /// Provides access to the <code>Province</code> using the Oracle DBMS.
    /// </summary>
    public class ProvDAO : IProvDAO, IDataAccess
    {
        #region Methods

            

        #region Read methods

        /// <summary>
        /// Returns a <code>OracleConnection</code> created via the specified <code>connectionString</code>.
        /// </summary>
        /// <param name="connectionString">Specifies the connection string of the database instance to connect.</param>
        /// <returns>The <code>OracleConnection</code> to the database.</returns>
        [Obsolete("Use 'Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<System.Data.OracleClient.OracleConnection>()' instead!")]
        private OracleConnection GetConnection(ConnectionString connectionString)
        {
            // The connection string object is turned into text and handed to the helper with the
            // "Oracle" argument; the public read methods call that helper directly with the same
            // arguments.
            return DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle");
        }


        /// <summary>
        /// Non-generic entry point: it fixes TItem to Province, so the interface can return plain
        /// Province instances while subclasses can still be loaded through the generic overload.
        /// </summary>
        public Province ReadProvinceById(string id, ConnectionString connectionString)
        {
            return ReadProvinceById<Province>(id, connectionString);
        }

        /// <summary>
        /// Reads and retrieves a <code>Province</code> identified by the specified primary key from the storage.
        /// </summary>
        /// <param name="id">The primary key value to look for.</param>
        /// <param name="connectionString">Specifies the connection of the database instance to connect.</param>
        /// <returns>The requested <code>Province</code> or <code>null</code> if no instance is identified by the specified primary key.</returns>
        public TItem ReadProvinceById<TItem>(string id, ConnectionString connectionString) where TItem : Province, new()
        {

            // The command text names a stored procedure, so parameters are matched by name and
            // CommandType must be StoredProcedure rather than text.
            OracleCommand command = new OracleCommand("PCK_PROV_R_MSORACLE_GEN.SPC_R_PROV_BYID");
            command.CommandType = CommandType.StoredProcedure;
            OracleParameter parameter;
            // A null id adds no PVAR_PROV_ID parameter at all, so the procedure is called with
            // only the cursor parameter.
            if (id != null)
            {
                parameter = new OracleParameter("PVAR_PROV_ID", OracleType.VarChar);
                parameter.Value = id;
                command.Parameters.Add(parameter);
            }
            // The result rows come back through this output ref cursor, which the reader below
            // iterates.
            parameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
            parameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameter);

            // The command is logged under the "General" category before any connection exists, so
            // it is logged even when connecting later fails.
            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "General" }, command, "command");


            // Stays null when the cursor yields no row or when a handled exception is swallowed,
            // which is how "not found" reaches the caller.
            TItem result = null;
            try
            {
                using (OracleConnection connection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
                {
			        // The command gets its connection only here, because the connection is created
			        // inside the using block that also disposes it.
			        command.Connection = connection;

                    // ExecuteReader below needs an open connection; opening goes through
                    // ConnectionProcessorConfigurationSection.Open rather than the connection
                    // itself.
                    ConnectionProcessorConfigurationSection.Open(connection);
                    
                    using (OracleDataReader reader = command.ExecuteReader())
                    {
                        // Ordinals are looked up once before the loop; GetOrdinal throws if the
                        // cursor lacks one of these four columns, which then goes to the catch.
                        int provincia_denominazioneDeOrdinal = reader.GetOrdinal("PROV_DENOMINAZIONE_DE");
                        int provincia_denominazioneItOrdinal = reader.GetOrdinal("PROV_DENOMINAZIONE_IT");
                        int provincia_idOrdinal = reader.GetOrdinal("PROV_ID");
                        int provincia_recordVerOrdinal = reader.GetOrdinal("PROV_RECORD_VER");

                        // Guards the single-row contract: with one row the loop runs once; on a
                        // second Read the flag is already false and
                        // ResultSetExceedsExpectedSizeException is thrown, so two matching rows
                        // never produce a result silently.
                        bool firstOccurence = true;
                        while (reader.Read())
                        {
                            if (!firstOccurence) throw new ResultSetExceedsExpectedSizeException();
                            firstOccurence = false;

                            result = new TItem();
                            // Only the two DENOMINAZIONE columns are checked for DB null; when
                            // null, the property keeps whatever the TItem constructor set.
                            if (!reader.IsDBNull(provincia_denominazioneDeOrdinal)) result.DenominazioneDe = reader.GetString(provincia_denominazioneDeOrdinal);
                            if (!reader.IsDBNull(provincia_denominazioneItOrdinal)) result.DenominazioneIt = reader.GetString(provincia_denominazioneItOrdinal);
                            // PROV_ID and PROV_RECORD_VER are read without a null check, so the
                            // cursor must supply them; a null there makes GetString or GetInt32
                            // throw into the catch.
                            result.Id = reader.GetString(provincia_idOrdinal);
                            result.RecordVer = reader.GetInt32(provincia_recordVerOrdinal);

                            ((BaseEntity)result).Status = EntityStatus.Persistent;

                        }
                        reader.Close();
                        connection.Close();
                    }
                }
            }
            catch(Exception ex)
            {
                // The policy decides whether the exception propagates; when it returns false the
                // method returns whatever result held at that point, normally null.
                if(BeldetorExceptionPolicy.HandleException(ex, "DataAccess")) throw;
            }
            return result;
            
        }
            

        /// <summary>
        /// Non-generic entry point that fixes TItem to Province and passes the caller's list and
        /// out count straight through.
        /// </summary>
        public IList<Province> ReadAllProvinces(Int64? fromIndex, Int64? toIndex, IList<Province> result, out long count, ConnectionString connectionString)
        {
            return ReadAllProvinces<Province>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Reads and retrieves all <code>Province</code>'s within the specified range from the storage.
        /// </summary>
        /// <param name="fromIndex">The from record index.</param>
        /// <param name="toIndex">The to record index.</param>
        /// <param name="result">The collection to be filled by the retrieved instances.</param>
        /// <param name="count">The output number of instances extracted from the storage.</param>
        /// <param name="connectionString">Specifies the connection of the database instance to connect.</param>
        /// <returns>The filled collection of requested instances.</returns>
        public IList<TItem> ReadAllProvinces<TItem>(Int64? fromIndex, Int64? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Province, new()
        {

            OracleCommand command = new OracleCommand("PCK_PROV_R_MSORACLE_GEN.SPC_R_PROV");
            command.CommandType = CommandType.StoredProcedure;
            OracleParameter parameter;
            // Each bound is sent only when it has a value; with both null neither parameter is
            // added, and what range the procedure then returns is up to it.
            if (fromIndex.HasValue)
            {
                parameter = new OracleParameter("PNUM_FROM_INDEX", OracleType.Number);
                parameter.Value = fromIndex.Value ;
                command.Parameters.Add(parameter);
            }
            if (toIndex.HasValue)
            {
                parameter = new OracleParameter("PNUM_TO_INDEX", OracleType.Number);
                parameter.Value = toIndex.Value ;
                command.Parameters.Add(parameter);
            }
            // Kept in its own variable because its value must be read after execution, unlike the
            // cursor parameter, which is only consumed through the reader.
            OracleParameter countParameter = new OracleParameter("PNUM_COUNT", OracleType.Number);
            countParameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(countParameter);
            parameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
            parameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameter);

            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "General" }, command, "command");


            // A caller-supplied list is appended to, not cleared, so items already in it stay in
            // front of the new rows; a null list is replaced by a new List.
            if (result == null) result = new List<TItem>();
            // Default for count when execution fails and the exception is swallowed.
            long fetchedCount = 0;
            try
            {
                using (OracleConnection connection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
                {
			        command.Connection = connection;
					
                    ConnectionProcessorConfigurationSection.Open(connection);
						
                    using (OracleDataReader reader = command.ExecuteReader())
                    {
                        int provincia_denominazioneDeOrdinal = reader.GetOrdinal("PROV_DENOMINAZIONE_DE");
                        int provincia_denominazioneItOrdinal = reader.GetOrdinal("PROV_DENOMINAZIONE_IT");
                        int provincia_idOrdinal = reader.GetOrdinal("PROV_ID");
                        int provincia_recordVerOrdinal = reader.GetOrdinal("PROV_RECORD_VER");

                        // Each cursor row becomes a new TItem; zero rows leave the list unchanged.
                        while (reader.Read())
                        {
                            TItem collectionElement = new TItem();
                            if (!reader.IsDBNull(provincia_denominazioneDeOrdinal)) collectionElement.DenominazioneDe = reader.GetString(provincia_denominazioneDeOrdinal);
                            if (!reader.IsDBNull(provincia_denominazioneItOrdinal)) collectionElement.DenominazioneIt = reader.GetString(provincia_denominazioneItOrdinal);
                            collectionElement.Id = reader.GetString(provincia_idOrdinal);
                            collectionElement.RecordVer = reader.GetInt32(provincia_recordVerOrdinal);

                            ((BaseEntity)collectionElement).Status = EntityStatus.Persistent;

														
                            // Rows are added in the order the cursor returns them.
                            result.Add(collectionElement);
                        }
                        reader.Close();
                        connection.Close();
                    }			
		    // The count comes from the PNUM_COUNT output parameter after the reader is done, not
		    // from the rows added, so it can differ from the number of items appended; for
		    // example, if the procedure sets 120 and the cursor returns 20 rows, count is 120.
		    fetchedCount = Convert.ToInt64(countParameter.Value);
                }
            }
            catch(Exception ex)
            {
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess")) throw;
            }
            // Assigned after the try so the out parameter is set on every path that does not
            // rethrow.
            count = fetchedCount;
            return result;
            
        }
        #endregion
        #region Exists methods

        /// <summary>
        /// Returns true when the PNUM_COUNT output of SPC_E_PROV is greater than zero; no rows are
        /// read.
        /// </summary>
        public bool ExistsProvince(string id, ConnectionString connectionString)
        {

            OracleCommand command = new OracleCommand("PCK_PROV_R_MSORACLE_GEN.SPC_E_PROV");
            command.CommandType = CommandType.StoredProcedure;
            // The id is always bound here, even when null, unlike ReadProvinceById, which omits
            // the parameter for a null id.
            OracleParameter parameter = new OracleParameter("PNUM_PROV_ID", OracleType.VarChar);
            parameter.Value = id;
            command.Parameters.Add(parameter);
            parameter = new OracleParameter("PNUM_COUNT", OracleType.Number);
            parameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameter);

            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "General" }, command, "command");

            bool result = false;
            try
            {
                // Goes through the private GetConnection, which delegates to the same
                // DataAccessHelper call that the read methods make directly.
                using (OracleConnection connection = GetConnection(connectionString))
                {
			        command.Connection = connection;

                    ConnectionProcessorConfigurationSection.Open(connection);

                    // ExecuteNonQuery is enough because the only result is an output parameter.
                    command.ExecuteNonQuery();
                    connection.Close();

                    // OracleType.Number output values are read as decimal here; for example, a
                    // count of 3 gives true and 0 gives false.
                    result = (decimal)command.Parameters["PNUM_COUNT"].Value > 0;
                }
            }
            catch(Exception ex)
            {
                // When the policy swallows the exception, result stays false, so a failed check
                // reports "does not exist".
                if(BeldetorExceptionPolicy.HandleException(ex, "DataAccess")) throw;
            }
            return result;
            
        }
        #endregion
        #endregion
    }
}
