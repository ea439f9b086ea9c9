/*
 * Reads QualificaTecnica records by numeric id or by an optional index range, and checks whether
 * one exists, by calling stored procedures of the PCK_QUAL_R_MSORACLE_GEN package through
 * System.Data.OracleClient. Every public method builds its own OracleCommand and parameters, logs
 * the command, obtains and opens a connection from DataAccessHelper, then either maps PCUR_CURSOR
 * rows onto QualificaTecnica objects or reads the PNUM_COUNT output parameter. Nothing is shared
 * between calls. Failures go to BeldetorExceptionPolicy with the "DataAccess" policy, which
 * decides whether they are rethrown or swallowed, leaving each method's default result.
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
    /// Provides access to the <code>QualificaTecnica</code> using the Oracle DBMS.
    /// </summary>
    public class QualDAO : IQualDAO, IDataAccess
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
            // The ConnectionString object is converted to text and passed to the helper along with
            // "Oracle"; the read methods make this same call inline.
            return DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle");
        }


        /// <summary>
        /// Non-generic entry point that fixes TItem to QualificaTecnica, so callers needing plain
        /// instances avoid the type argument.
        /// </summary>
        public QualificaTecnica ReadQualificaTecnicaById(long id, ConnectionString connectionString)
        {
            return ReadQualificaTecnicaById<QualificaTecnica>(id, connectionString);
        }

        /// <summary>
        /// Reads and retrieves a <code>QualificaTecnica</code> identified by the specified primary key from the storage.
        /// </summary>
        /// <param name="id">The primary key value to look for.</param>
        /// <param name="connectionString">Specifies the connection of the database instance to connect.</param>
        /// <returns>The requested <code>QualificaTecnica</code> or <code>null</code> if no instance is identified by the specified primary key.</returns>
        public TItem ReadQualificaTecnicaById<TItem>(long id, ConnectionString connectionString) where TItem : QualificaTecnica, new()
        {

            // Stored-procedure call; the parameter names below must match the procedure's
            // parameter names, since they are bound by name.
            OracleCommand command = new OracleCommand("PCK_QUAL_R_MSORACLE_GEN.SPC_R_QUAL_BYID");
            command.CommandType = CommandType.StoredProcedure;
            // The id is a long, so it is always bound as a Number; there is no null case as with
            // string keys.
            OracleParameter parameter = new OracleParameter("PNUM_QUAL_ID", OracleType.Number);
            parameter.Value = id;
            command.Parameters.Add(parameter);
            // Output ref cursor through which the matching row is returned and later read by the
            // data reader.
            parameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
            parameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameter);

            // Logged under the "General" category before the connection is created, so it is
            // logged even when connecting fails.
            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "General" }, command, "command");


            // Null stays the answer when no row comes back or a handled exception is swallowed.
            TItem result = null;
            try
            {
                using (OracleConnection connection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
                {
			        // Attached here because the connection only exists inside this using block,
			        // which also disposes it on every exit path.
			        command.Connection = connection;

                    // The connection must be open before ExecuteReader; it is opened through
                    // ConnectionProcessorConfigurationSection.Open.
                    ConnectionProcessorConfigurationSection.Open(connection);
                    
                    using (OracleDataReader reader = command.ExecuteReader())
                    {
                        // Column ordinals are resolved once; a missing column makes GetOrdinal
                        // throw, and the exception goes to the catch and the policy.
                        int qualificaTecnica_denominazioneDeOrdinal = reader.GetOrdinal("QUAL_DENOMINAZIONE_DE");
                        int qualificaTecnica_denominazioneItOrdinal = reader.GetOrdinal("QUAL_DENOMINAZIONE_IT");
                        int qualificaTecnica_idOrdinal = reader.GetOrdinal("QUAL_ID");
                        int qualificaTecnica_recordVerOrdinal = reader.GetOrdinal("QUAL_RECORD_VER");

                        // Enforces at most one row: the first Read clears the flag, and any second
                        // row throws ResultSetExceedsExpectedSizeException before a second entity
                        // is built, so a duplicate key surfaces as an error rather than as the
                        // last row.
                        bool firstOccurence = true;
                        while (reader.Read())
                        {
                            if (!firstOccurence) throw new ResultSetExceedsExpectedSizeException();
                            firstOccurence = false;

                            result = new TItem();
                            // The two DENOMINAZIONE columns may be DB null; then their properties
                            // are left as the constructor set them.
                            if (!reader.IsDBNull(qualificaTecnica_denominazioneDeOrdinal)) result.DenominazioneDe = reader.GetString(qualificaTecnica_denominazioneDeOrdinal);
                            if (!reader.IsDBNull(qualificaTecnica_denominazioneItOrdinal)) result.DenominazioneIt = reader.GetString(qualificaTecnica_denominazioneItOrdinal);
                            // QUAL_ID is read as Int64 and QUAL_RECORD_VER as Int32 without null
                            // checks, so both must be present and fit those types or the read
                            // throws.
                            result.Id = reader.GetInt64(qualificaTecnica_idOrdinal);
                            result.RecordVer = reader.GetInt32(qualificaTecnica_recordVerOrdinal);

                            ((BaseEntity)result).Status = EntityStatus.Persistent;

                        }
                        reader.Close();
                        connection.Close();
                    }
                }
            }
            catch(Exception ex)
            {
                // If the policy returns true the exception propagates; otherwise the method falls
                // through and returns result, normally null.
                if(BeldetorExceptionPolicy.HandleException(ex, "DataAccess")) throw;
            }
            return result;
            
        }
            

        /// <summary>
        /// Non-generic entry point that fixes TItem to QualificaTecnica and forwards the list,
        /// range and out count unchanged.
        /// </summary>
        public IList<QualificaTecnica> ReadAllQualificheTecnici(Int64? fromIndex, Int64? toIndex, IList<QualificaTecnica> result, out long count, ConnectionString connectionString)
        {
            return ReadAllQualificheTecnici<QualificaTecnica>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Reads and retrieves all <code>QualificaTecnica</code>'s within the specified range from the storage.
        /// </summary>
        /// <param name="fromIndex">The from record index.</param>
        /// <param name="toIndex">The to record index.</param>
        /// <param name="result">The collection to be filled by the retrieved instances.</param>
        /// <param name="count">The output number of instances extracted from the storage.</param>
        /// <param name="connectionString">Specifies the connection of the database instance to connect.</param>
        /// <returns>The filled collection of requested instances.</returns>
        public IList<TItem> ReadAllQualificheTecnici<TItem>(Int64? fromIndex, Int64? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : QualificaTecnica, new()
        {

            OracleCommand command = new OracleCommand("PCK_QUAL_R_MSORACLE_GEN.SPC_R_QUAL");
            command.CommandType = CommandType.StoredProcedure;
            OracleParameter parameter;
            // Each range bound is added only when it has a value, so a caller can send neither,
            // one, or both; the procedure decides what missing bounds mean.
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
            // Held in a local so its value can be read after the cursor is consumed; the cursor
            // parameter needs no such handle.
            OracleParameter countParameter = new OracleParameter("PNUM_COUNT", OracleType.Number);
            countParameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(countParameter);
            parameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
            parameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameter);

            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "General" }, command, "command");


            // Rows are appended to the caller's list if one is given, keeping its existing items;
            // a null list is replaced by a new List.
            if (result == null) result = new List<TItem>();
            // Stays 0 if execution fails and the policy swallows the exception.
            long fetchedCount = 0;
            try
            {
                using (OracleConnection connection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
                {
			        command.Connection = connection;
					
                    ConnectionProcessorConfigurationSection.Open(connection);
						
                    using (OracleDataReader reader = command.ExecuteReader())
                    {
                        int qualificaTecnica_denominazioneDeOrdinal = reader.GetOrdinal("QUAL_DENOMINAZIONE_DE");
                        int qualificaTecnica_denominazioneItOrdinal = reader.GetOrdinal("QUAL_DENOMINAZIONE_IT");
                        int qualificaTecnica_idOrdinal = reader.GetOrdinal("QUAL_ID");
                        int qualificaTecnica_recordVerOrdinal = reader.GetOrdinal("QUAL_RECORD_VER");

                        // One new TItem per cursor row; an empty cursor leaves the list as it was.
                        while (reader.Read())
                        {
                            TItem collectionElement = new TItem();
                            if (!reader.IsDBNull(qualificaTecnica_denominazioneDeOrdinal)) collectionElement.DenominazioneDe = reader.GetString(qualificaTecnica_denominazioneDeOrdinal);
                            if (!reader.IsDBNull(qualificaTecnica_denominazioneItOrdinal)) collectionElement.DenominazioneIt = reader.GetString(qualificaTecnica_denominazioneItOrdinal);
                            // QUAL_ID and QUAL_RECORD_VER are required: a DB null in either makes
                            // GetInt64 or GetInt32 throw.
                            collectionElement.Id = reader.GetInt64(qualificaTecnica_idOrdinal);
                            collectionElement.RecordVer = reader.GetInt32(qualificaTecnica_recordVerOrdinal);

                            ((BaseEntity)collectionElement).Status = EntityStatus.Persistent;

														
                            // Elements are appended in cursor order after any items the caller's
                            // list already held.
                            result.Add(collectionElement);
                        }
                        reader.Close();
                        connection.Close();
                    }			
		    // The count is converted from the PNUM_COUNT output parameter rather than taken from
		    // the list, so with a range it can exceed the rows fetched; for example, a procedure
		    // reporting 57 while returning rows 1 to 10 gives count 57 and 10 new items.
		    fetchedCount = Convert.ToInt64(countParameter.Value);
                }
            }
            catch(Exception ex)
            {
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess")) throw;
            }
            // Set after the try so the out parameter is assigned on every path that does not
            // rethrow, including a swallowed failure, where it is 0.
            count = fetchedCount;
            return result;
            
        }
        #endregion
        #region Exists methods

        /// <summary>
        /// Calls SPC_E_QUAL with the numeric id and reports whether its PNUM_COUNT output is above
        /// zero; no cursor is involved.
        /// </summary>
        public bool ExistsQualificaTecnica(long id, ConnectionString connectionString)
        {

            OracleCommand command = new OracleCommand("PCK_QUAL_R_MSORACLE_GEN.SPC_E_QUAL");
            command.CommandType = CommandType.StoredProcedure;
            // The id is bound as a Number, matching ReadQualificaTecnicaById.
            OracleParameter parameter = new OracleParameter("PNUM_QUAL_ID", OracleType.Number);
            parameter.Value = id;
            command.Parameters.Add(parameter);
            parameter = new OracleParameter("PNUM_COUNT", OracleType.Number);
            parameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameter);

            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "General" }, command, "command");

            bool result = false;
            try
            {
                // Uses the private GetConnection, which wraps the same DataAccessHelper call that
                // the read methods make inline.
                using (OracleConnection connection = GetConnection(connectionString))
                {
			        command.Connection = connection;

                    ConnectionProcessorConfigurationSection.Open(connection);

                    // Only output parameters are needed, so ExecuteNonQuery is used instead of a
                    // reader.
                    command.ExecuteNonQuery();
                    connection.Close();

                    // The output is read back as decimal and compared with zero; a count of 2
                    // yields true, 0 yields false.
                    result = (decimal)command.Parameters["PNUM_COUNT"].Value > 0;
                }
            }
            catch(Exception ex)
            {
                // A swallowed exception leaves result false, so callers cannot tell a failed check
                // from a missing record.
                if(BeldetorExceptionPolicy.HandleException(ex, "DataAccess")) throw;
            }
            return result;
            
        }
        #endregion
        #endregion
    }
}
