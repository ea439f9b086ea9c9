/*
 * Reads AttendibilitaPF records from an Oracle database and checks whether one exists, calling
 * stored procedures in two packages. Each public operation builds its own OracleCommand with named
 * parameters and logs it. It then opens a connection from GetConnection inside a scope created by
 * TransactionScopeFactory, runs the procedure, and maps cursor rows or output parameters into
 * entities or values. The non-generic read methods forward to generic versions so callers can fill
 * subclasses of AttendibilitaPF. Failures are handed to BeldetorExceptionPolicy under
 * "DataAccess", and when the policy does not ask for a rethrow, the method returns whatever it had
 * gathered by then.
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
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace Beldetor.PGEO.DataAccess.ODP
{
    public class AtteDAO : IAtteDAO, IDataAccess
    {
        #region GetConnection

        /// <summary>
        /// Builds the configuration key by appending "Oracle" to connectionString.ToString(), so a
        /// value printing as "Main" looks up "MainOracle". The configured text goes through
        /// AuthConnectionString.GetConnectionString, and an empty or null result raises a
        /// configuration exception. The connection comes back unopened; callers open it with
        /// ConnectionProcessorConfigurationSection.Open.
        /// </summary>
        private OracleConnection GetConnection(ConnectionString connectionString)
        {
            string name = connectionString.ToString() + "Oracle";
            string connStr = Beldetor.PGEO.Transversal.AuthConnectionString.GetConnectionString(System.Configuration.ConfigurationManager.ConnectionStrings[name].ConnectionString);

            if (string.IsNullOrEmpty(connStr))
            {
                throw new Base.Configuration.Exceptions.BeldetorConfigurationException(string.Format("No connection string '{0}' found in .config file!", name));
            }
            return new OracleConnection(connStr);
        }

        #endregion

        #region ReadAttendibilitaPFById

        /// <summary>
        /// Fixes TItem to AttendibilitaPF itself.
        /// </summary>
        public AttendibilitaPF ReadAttendibilitaPFById(long id, ConnectionString connectionString)
        {
            return ReadAttendibilitaPFById<AttendibilitaPF>(id, connectionString);
        }

        /// <summary>
        /// Returns null when the cursor yields no row and rejects a second row, so a hit on id
        /// gives exactly one entity.
        /// </summary>
        public TItem ReadAttendibilitaPFById<TItem>(long id, ConnectionString connectionString)
            where TItem : AttendibilitaPF, new()
        {
            OracleCommand command = new OracleCommand("PCK_ATTE_R_ODP_GEN.SPC_R_ATTE_BYID");
            command.CommandType = System.Data.CommandType.StoredProcedure;

            OracleParameter param = new OracleParameter("PNUM_ATTE_ID", OracleDbType.Decimal);
            param.Value = id;
            command.Parameters.Add(param);

            param = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
            param.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(param);

            // Logged before any connection is opened, so the command appears in the log even when
            // opening or executing fails.
            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");

            TItem result = null;
            try
            {
                // ts.Complete is reached only when every step succeeds; leaving the scope without
                // it does not complete the transaction.
                using (System.Transactions.TransactionScope ts = TransactionScopeFactory.Create())
                {
                    using (OracleConnection conn = GetConnection(connectionString))
                    {
                        command.Connection = conn;
                        ConnectionProcessorConfigurationSection.Open(conn);

                        using (OracleDataReader reader = command.ExecuteReader())
                        {
                            // Ordinals are resolved once before the loop; if the cursor lacks one
                            // of these columns, GetOrdinal throws before any row is read.
                            int index2 = reader.GetOrdinal("ATTE_DENOMINAZIONE_DE");
                            int index3 = reader.GetOrdinal("ATTE_DENOMINAZIONE_IT");
                            int index0 = reader.GetOrdinal("ATTE_ID");
                            int index1 = reader.GetOrdinal("ATTE_RECORD_VER");

                            // Cleared on the first row, so a second row throws
                            // ResultSetExceedsExpectedSizeException. If the policy swallows that
                            // exception, the entity from the first row is still returned.
                            bool onlyOneRow = true;
                            while (reader.Read())
                            {
                                if (!onlyOneRow)
                                    throw new ResultSetExceedsExpectedSizeException();
                                onlyOneRow = false;

                                // Fields are set through the WithoutStatusChange setters and
                                // Status is assigned Stored last. A NULL in any of these columns
                                // makes the typed getter throw.
                                result = new TItem();
                                result.SetDenominazioneDeWithoutStatusChange(reader.GetString(index2));
                                result.SetDenominazioneItWithoutStatusChange(reader.GetString(index3));
                                result.SetIdWithoutStatusChange(reader.GetInt64(index0));
                                result.SetRecordVerWithoutStatusChange(reader.GetInt32(index1));
                                result.Status = Beldetor.Base.Entities.EntityStatus.Stored;
                            }

                            reader.Close();
                            conn.Close();
                        }
                    }

                    ts.Complete();
                }
            }
            catch (Exception e)
            {
                // A true result rethrows with the original stack. Otherwise the exception is
                // swallowed and result is returned as it stood, null if no row was mapped.
                if (BeldetorExceptionPolicy.HandleException(e, "DataAccess"))
                    throw;
            }


            return result;
        }

        #endregion

        #region ReadAllAttendibilitaPFs

        /// <summary>
        /// Fixes TItem to AttendibilitaPF itself.
        /// </summary>
        public IList<AttendibilitaPF> ReadAllAttendibilitaPFs(long? fromIndex, long? toIndex, IList<AttendibilitaPF> result, out long count, ConnectionString connectionString)
        {
            return ReadAllAttendibilitaPFs<AttendibilitaPF>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Appends the cursor rows to result and returns that list, reporting through count the
        /// number the procedure puts in PNUM_COUNT, not the number of rows read.
        /// </summary>
        public IList<TItem> ReadAllAttendibilitaPFs<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
            where TItem : AttendibilitaPF, new()
        {
            OracleCommand command = new OracleCommand("PCK_ATTE_R_ODP_GEN.SPC_R_ATTE");
            command.CommandType = System.Data.CommandType.StoredProcedure;

            OracleParameter param = new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Decimal);
            // A null bound leaves the parameter without a value and lets the procedure decide how
            // to treat it.
            if (fromIndex != null)
                param.Value = fromIndex.Value;
            command.Parameters.Add(param);

            param = new OracleParameter("PNUM_TO_INDEX", OracleDbType.Decimal);
            if (toIndex != null)
                param.Value = toIndex.Value;
            command.Parameters.Add(param);

            // Kept in its own variable because its value is read back after execution.
            OracleParameter paramCount = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
            paramCount.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(paramCount);

            param = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
            param.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(param);

            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");

            // A caller's list is appended to, not cleared, so items already in it stay in front of
            // the new ones.
            if (result == null)
                result = new List<TItem>();

            long countTmp = 0;
            try
            {
                using (System.Transactions.TransactionScope ts = TransactionScopeFactory.Create())
                {
                    using (OracleConnection conn = GetConnection(connectionString))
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
                                item.SetDenominazioneDeWithoutStatusChange(reader.GetString(index2));
                                item.SetDenominazioneItWithoutStatusChange(reader.GetString(index3));
                                item.SetIdWithoutStatusChange(reader.GetInt64(index0));
                                item.SetRecordVerWithoutStatusChange(reader.GetInt32(index1));
                                item.Status = Beldetor.Base.Entities.EntityStatus.Stored;
                                result.Add(item);
                            }

                            reader.Close();
                            conn.Close();
                        }

                        // The cast converts the OracleDecimal output to long. Example: PNUM_COUNT
                        // 57 with two rows read gives count 57 and adds two items.
                        countTmp = (long)((OracleDecimal)paramCount.Value).Value;
                    }

                    ts.Complete();
                }
            }
            catch (Exception e)
            {
                if (BeldetorExceptionPolicy.HandleException(e, "DataAccess"))
                    throw;
            }

            // Assigned outside the try so the out parameter is always set. It stays 0 when a
            // swallowed exception occurs before PNUM_COUNT is read, though rows added before the
            // failure remain in the list.
            count = countTmp;
            return result;
        }

        #endregion

        #region ExistsAttendibilitaPF

        /// <summary>
        /// Calls SPC_E_ATTE from the PCK_ATTE_W_ODP_GEN package and treats any PNUM_COUNT above
        /// zero as existing: 1 gives true, 0 gives false.
        /// </summary>
        public bool ExistsAttendibilitaPF(long id, ConnectionString connectionString)
        {
            OracleCommand command = new OracleCommand("PCK_ATTE_W_ODP_GEN.SPC_E_ATTE");
            command.CommandType = System.Data.CommandType.StoredProcedure;

            OracleParameter param = new OracleParameter("PNUM_ATTE_ID", OracleDbType.Decimal);
            param.Value = id;
            command.Parameters.Add(param);

            OracleParameter paramCount = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
            paramCount.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(paramCount);


            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");

            bool result = false;
            try
            {
                using (System.Transactions.TransactionScope ts = TransactionScopeFactory.Create())
                {
                    using (OracleConnection conn = GetConnection(connectionString))
                    {
                        command.Connection = conn;
                        ConnectionProcessorConfigurationSection.Open(conn);
                        command.ExecuteNonQuery();
                        // The output parameter is read after closing because its value is held on
                        // the command object, not the connection.
                        conn.Close();

                        result = (((OracleDecimal)command.Parameters["PNUM_COUNT"].Value).Value > 0);
                    }

                    ts.Complete();
                }
            }
            catch (Exception e)
            {
                // When the exception is swallowed, the method reports false, the same as a missing
                // record.
                if (BeldetorExceptionPolicy.HandleException(e, "DataAccess"))
                    throw;
            }

            return result;
        }

        #endregion
    }
}
