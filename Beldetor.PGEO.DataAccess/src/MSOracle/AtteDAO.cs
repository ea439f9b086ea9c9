/*
 * Reads AttendibilitaPF records through three stored procedures of package
 * PCK_ATTE_R_MSORACLE_GEN: a lookup by id, a read of all rows with optional paging bounds and a
 * total count, and an existence check. Each method first builds its OracleCommand and parameters
 * and logs it. It then opens a fresh connection from the configuration file, executes, and closes
 * the connection before returning. The non-generic overloads only pass AttendibilitaPF as the item
 * type to generic versions that create items through new(). Any exception raised during execution
 * goes to BeldetorExceptionPolicy; when it is not rethrown, the method returns null, the rows
 * gathered so far with count 0, or false.
 */
using System;
using System.Collections.Generic;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Configuration;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.ExceptionHandling;
using Beldetor.Base.Utils;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using System.Data.OracleClient;

namespace Beldetor.PGEO.DataAccess.MSOracle
{
    /// <summary>
    /// The same operations through System.Data.OracleClient, without a transaction scope. The
    /// entities are filled through their public setters, and the log category is "General".
    /// </summary>
    public class AtteDAO : IAtteDAO, IDataAccess
    {
        #region GetConnection

        /// <summary>
        /// ExistsAttendibilitaPF is the only caller in this class. Using the attribute makes that
        /// call raise a compiler warning.
        /// </summary>
        [Obsolete("Use 'Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<System.Data.OracleClient.OracleConnection>()' instead!")]
        private OracleConnection GetConnection(ConnectionString connectionString)
        {
            // The connection name is the ConnectionString value turned into text, looked up under
            // the "Oracle" provider key.
            return DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle");
        }

        #endregion

        #region ReadAttendibilitaPFById

        public AttendibilitaPF ReadAttendibilitaPFById(long id, ConnectionString connectionString)
        {
            return ReadAttendibilitaPFById<AttendibilitaPF>(id, connectionString);
        }

        /// <summary>
        /// Same contract as the ODP variant: null when no row matches, an exception on a second
        /// row.
        /// </summary>
        public TItem ReadAttendibilitaPFById<TItem>(long id, ConnectionString connectionString)
            where TItem : AttendibilitaPF, new()
        {
            // Stored procedure text is the package-qualified name, so the command type must be
            // StoredProcedure for the provider to call it, not parse it as SQL.
            OracleCommand command = new OracleCommand("PCK_ATTE_R_MSORACLE_GEN.SPC_R_ATTE_BYID");
            command.CommandType = System.Data.CommandType.StoredProcedure;

            OracleParameter param = new OracleParameter("PNUM_ATTE_ID", OracleType.Number);
            param.Value = id;
            command.Parameters.Add(param);

            // The procedure returns its rows through this output ref cursor, which ExecuteReader
            // exposes as the result set.
            param = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
            param.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(param);

            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "General" }, command, "command");

            TItem result = null;
            try
            {
                // No TransactionScope here, so the read enlists in an ambient transaction only if
                // the caller has opened one.
                using (OracleConnection conn = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
                {
                    // The command is built before the connection exists, so it is attached here,
                    // before opening and executing.
                    command.Connection = conn;
                    // The connection is opened through this configuration helper rather than by
                    // calling conn.Open directly.
                    ConnectionProcessorConfigurationSection.Open(conn);

                    using (OracleDataReader reader = command.ExecuteReader())
                    {
                        // GetOrdinal is called before the first Read, so a cursor lacking any of
                        // these columns fails even when it has no rows.
                        int index2 = reader.GetOrdinal("ATTE_DENOMINAZIONE_DE");
                        int index3 = reader.GetOrdinal("ATTE_DENOMINAZIONE_IT");
                        int index0 = reader.GetOrdinal("ATTE_ID");
                        int index1 = reader.GetOrdinal("ATTE_RECORD_VER");

                        bool onlyOneRow = true;
                        while (reader.Read())
                        {
                            // The second row raises inside the try, so the catch below passes it
                            // to the policy too. If the policy swallows it, the item built from
                            // the first row is returned.
                            if (!onlyOneRow)
                                throw new ResultSetExceedsExpectedSizeException();
                            onlyOneRow = false;

                            result = new TItem();
                            // The public setters are used here instead of the WithoutStatusChange
                            // ones. Status is then set to Stored explicitly, so the entity ends up
                            // marked as stored either way.
                            result.DenominazioneDe = reader.GetString(index2);
                            result.DenominazioneIt = reader.GetString(index3);
                            // Id is read as Int64 while RecordVer is read as Int32, so a stored
                            // version outside the Int32 range makes GetInt32 fail.
                            result.Id = reader.GetInt64(index0);
                            result.RecordVer = reader.GetInt32(index1);
                            result.Status = Beldetor.Base.Entities.EntityStatus.Stored;
                        }

                        reader.Close();
                        // The reader is closed before the connection; closing in the other order
                        // would leave the reader on a dead connection.
                        conn.Close();
                    }
                }
            }
            catch (Exception e)
            {
                // This catches every exception type, including GetOrdinal failures and the size
                // check above, not just provider errors.
                if (BeldetorExceptionPolicy.HandleException(e, "DataAccess"))
                    throw;
            }


            // Stays null when the cursor yields no rows or when a swallowed error happens before
            // the first row is read.
            return result;
        }

        #endregion

        #region ReadAllAttendibilitaPFs

        public IList<AttendibilitaPF> ReadAllAttendibilitaPFs(long? fromIndex, long? toIndex, IList<AttendibilitaPF> result, out long count, ConnectionString connectionString)
        {
            return ReadAllAttendibilitaPFs<AttendibilitaPF>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Appends each row to the caller's list, or to a new one when result is null, and sets
        /// count from the PNUM_COUNT output of the procedure.
        /// </summary>
        public IList<TItem> ReadAllAttendibilitaPFs<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
            where TItem : AttendibilitaPF, new()
        {
            OracleCommand command = new OracleCommand("PCK_ATTE_R_MSORACLE_GEN.SPC_R_ATTE");
            command.CommandType = System.Data.CommandType.StoredProcedure;

            OracleParameter param;
            // A missing bound is left out of the parameter list altogether, not sent without a
            // value. The procedure must therefore accept these parameters as optional.
            if (fromIndex != null)
            {
                param = new OracleParameter("PNUM_FROM_INDEX", OracleType.Number);
                param.Value = fromIndex.Value;
                command.Parameters.Add(param);
            }

            if (toIndex != null)
            {
                param = new OracleParameter("PNUM_TO_INDEX", OracleType.Number);
                param.Value = toIndex.Value;
                command.Parameters.Add(param);
            }

            // The reference is kept in a local so the count can be read after execution without
            // looking it up by name.
            OracleParameter paramCount = new OracleParameter("PNUM_COUNT", OracleType.Number);
            paramCount.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(paramCount);

            param = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
            param.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(param);

            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "General" }, command, "command");

            if (result == null)
                result = new List<TItem>();

            // The count is gathered in a local so that the out parameter is assigned exactly once,
            // after the try, on every path that returns.
            long countTmp = 0;
            try
            {
                using (OracleConnection conn = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
                {
                    command.Connection = conn;
                    ConnectionProcessorConfigurationSection.Open(conn);

                    using (OracleDataReader reader = command.ExecuteReader())
                    {
                        int index2 = reader.GetOrdinal("ATTE_DENOMINAZIONE_DE");
                        int index3 = reader.GetOrdinal("ATTE_DENOMINAZIONE_IT");
                        int index0 = reader.GetOrdinal("ATTE_ID");
                        int index1 = reader.GetOrdinal("ATTE_RECORD_VER");

                        while (reader.Read())
                        {
                            TItem item = new TItem();
                            item.DenominazioneDe = reader.GetString(index2);
                            item.DenominazioneIt = reader.GetString(index3);
                            item.Id = reader.GetInt64(index0);
                            item.RecordVer = reader.GetInt32(index1);
                            item.Status = Beldetor.Base.Entities.EntityStatus.Stored;
                            // Items are added as they are read, so a failure partway leaves the
                            // earlier rows in the list.
                            result.Add(item);
                        }

                        reader.Close();
                        conn.Close();
                    }

                    // Convert.ToInt64 accepts the decimal that this provider returns for a Number
                    // output parameter.
                    countTmp = Convert.ToInt64(paramCount.Value);
                }
            }
            catch (Exception e)
            {
                if (BeldetorExceptionPolicy.HandleException(e, "DataAccess"))
                    throw;
            }

            // E.g. a swallowed error after five rows returns a list holding those five rows with
            // count 0.
            count = countTmp;
            return result;
        }

        #endregion

        #region ExistsAttendibilitaPF

        /// <summary>
        /// True when the procedure reports a count above zero for the id. A swallowed error returns
        /// false, the same as a missing id.
        /// </summary>
        public bool ExistsAttendibilitaPF(long id, ConnectionString connectionString)
        {
            OracleCommand command = new OracleCommand("PCK_ATTE_R_MSORACLE_GEN.SPC_E_ATTE");
            command.CommandType = System.Data.CommandType.StoredProcedure;

            OracleParameter param = new OracleParameter("PNUM_ATTE_ID", OracleType.Number);
            param.Value = id;
            command.Parameters.Add(param);

            OracleParameter paramCount = new OracleParameter("PNUM_COUNT", OracleType.Number);
            paramCount.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(paramCount);


            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "General" }, command, "command");

            bool result = false;
            try
            {
                // This goes through the obsolete wrapper, which calls the same config-file helper
                // used by the other methods.
                using (OracleConnection conn = GetConnection(connectionString))
                {
                    command.Connection = conn;
                    ConnectionProcessorConfigurationSection.Open(conn);
                    // ExecuteNonQuery is enough because this procedure returns no cursor; the
                    // count comes back only through the output parameter.
                    command.ExecuteNonQuery();
                    // The output parameter keeps its value after the connection closes, so it is
                    // read afterwards.
                    conn.Close();

                    // The output of a Number parameter is unboxed directly as decimal, so any
                    // other type stored in Value would fail this cast.
                    result = ((decimal)command.Parameters["PNUM_COUNT"].Value > 0);
                }
            }
            catch (Exception e)
            {
                if (BeldetorExceptionPolicy.HandleException(e, "DataAccess"))
                    throw;
            }

            return result;
        }

        #endregion
    }
}
