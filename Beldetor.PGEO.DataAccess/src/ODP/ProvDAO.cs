/*
 * Reads province rows from Oracle stored procedures and maps them onto Province entities. Each
 * public method builds its own OracleCommand with named parameters and logs it. It then opens a
 * connection from GetConnection inside a TransactionScope, runs the procedure and maps the cursor
 * or output values. The non-generic overloads forward to the generic ones, so callers can also ask
 * for a Province subclass. Any exception goes to BeldetorExceptionPolicy under "DataAccess"; when
 * the policy does not ask for a rethrow, the method returns whatever value it held at that point.
 */
#region Using directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using System.Transactions;

using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

using Beldetor.Base.ExceptionHandling;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Configuration.Exceptions;
using Beldetor.Base.DataAccess.Configuration;
using Beldetor.Base.Entities;
using Beldetor.Base.Utils;

using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.PGEO.DataAccessInterface;

#endregion

namespace Beldetor.PGEO.DataAccess.ODP
{
    public class ProvDAO : IProvDAO, IDataAccess
    {
        /// <summary>
        /// Builds the config key by appending "Oracle" to the ConnectionString's text, so a value
        /// whose ToString is "Main" looks up "MainOracle". The stored string is passed through
        /// AuthConnectionString, and only that result is checked for empty. The connection comes
        /// back unopened; callers assign, open and dispose it.
        /// </summary>
        private OracleConnection GetConnection(ConnectionString connectionString)
        {
            String configConnection = connectionString.ToString() + "Oracle";

            string stringConnection = AuthConnectionString.GetConnectionString(System.Configuration.ConfigurationManager.ConnectionStrings[configConnection].ConnectionString);

            if (String.IsNullOrEmpty(stringConnection))
            {
                throw new BeldetorConfigurationException(String.Format("No connection string '{0}' found in .config file!", configConnection));
            }

            return new OracleConnection(stringConnection);
        }

        #region IProvDAO Members
        /// <summary>
        /// Forwards to the generic version with Province as the item type.
        /// </summary>
        public Province ReadProvinceById(string id, ConnectionString connectionString)
        {
            return this.ReadProvinceById<Province>(id, connectionString);
        }

        /// <summary>
        /// Returns null when the procedure yields no row, and throws
        /// ResultSetExceedsExpectedSizeException when it yields more than one.
        /// </summary>
        public TItem ReadProvinceById<TItem>(string id, ConnectionString connectionString)
            where TItem : Province, new()
        {
            OracleCommand dbCommand = new OracleCommand("PCK_PROV_R_ODP_GEN.SPC_R_PROV_BYID");
            dbCommand.CommandType = CommandType.StoredProcedure;

            OracleParameter parameter = new OracleParameter("PVAR_PROV_ID", OracleDbType.Varchar2);
            parameter.Value = id;
            dbCommand.Parameters.Add(parameter);

            // The procedure returns its rows through this RefCursor output, and ExecuteReader
            // exposes it as the reader.
            parameter = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
            parameter.Direction = ParameterDirection.Output;
            dbCommand.Parameters.Add(parameter);

            // Logged before any connection is opened, so the command is recorded even when opening
            // or executing fails.
            DataAccessHelper.LogDbCommand(dbCommand.CommandText, new String[] { "DataAccess" }, dbCommand, "command");

            TItem provinceEntity = default(TItem);

            try
            {
                using (TransactionScope scope = TransactionScopeFactory.Create())
                {
                    using (OracleConnection conn = this.GetConnection(connectionString))
                    {
                        dbCommand.Connection = conn;
                        ConnectionProcessorConfigurationSection.Open(conn);

                        using (OracleDataReader reader = dbCommand.ExecuteReader())
                        {
                            // Ordinals are resolved once before the loop; GetOrdinal throws if the
                            // cursor lacks one of these columns.
                            int denominazioneDeIdx = reader.GetOrdinal("PROV_DENOMINAZIONE_DE");
                            int denominazioneItIdx = reader.GetOrdinal("PROV_DENOMINAZIONE_IT");
                            int idIdx = reader.GetOrdinal("PROV_ID");
                            int recordVerIdx = reader.GetOrdinal("PROV_RECORD_VER");

                            // Despite its name, this flag is true only until the first row is
                            // read. The first row passes the check and clears it, so any second
                            // row throws.
                            bool recordSetExceeded = true;
                            while (reader.Read())
                            {
                                if (!recordSetExceeded)
                                {
                                    throw new ResultSetExceedsExpectedSizeException();
                                }

                                recordSetExceeded = false;

                                provinceEntity = new TItem();
                                // The WithoutStatusChange setters fill the fields, and Status is
                                // set to Fetched once all four are in place.
                                provinceEntity.SetDenominazioneDeWithoutStatusChange(reader.GetString(denominazioneDeIdx));
                                provinceEntity.SetDenominazioneItWithoutStatusChange(reader.GetString(denominazioneItIdx));
                                provinceEntity.SetIdWithoutStatusChange(reader.GetString(idIdx));
                                // The version column is read as a 32-bit integer and widened to
                                // long for the entity.
                                provinceEntity.SetRecordVerWithoutStatusChange(Convert.ToInt64(reader.GetInt32(recordVerIdx)));

                                provinceEntity.Status = EntityStatus.Fetched;
                            }

                            // On success the reader and connection are closed here; on an
                            // exception the using blocks still dispose them.
                            reader.Close();
                            conn.Close();
                        }
                    }

                    // Complete is reached only when nothing threw. Otherwise the scope is disposed
                    // uncompleted and the transaction is not committed.
                    scope.Complete();
                }
            }
            catch (Exception exception)
            {
                // If the policy swallows the exception, the already mapped entity is returned. For
                // example, when a second row triggers the size exception, the caller gets the
                // first row's entity.
                bool rethrow = BeldetorExceptionPolicy.HandleException(exception, "DataAccess");

                if (rethrow)
                {
                    throw;
                }
            }

            return provinceEntity;
        }

        /// <summary>
        /// Forwards to the generic version with Province as the item type.
        /// </summary>
        public IList<Province> ReadAllProvinces(Nullable<long> fromIndex, Nullable<long> toIndex, IList<Province> result, out long count, ConnectionString connectionString)
        {
            return this.ReadAllProvinces<Province>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// A null fromIndex or toIndex leaves that parameter without a value. count comes from the
        /// procedure's PNUM_COUNT output, not from the number of rows added.
        /// </summary>
        public IList<TItem> ReadAllProvinces<TItem>(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
            where TItem : Province, new()
        {
            OracleCommand dbCommand = new OracleCommand("PCK_PROV_R_ODP_GEN.SPC_R_PROV");
            dbCommand.CommandType = CommandType.StoredProcedure;

            OracleParameter parameter = new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Decimal);
            if (fromIndex != null)
            {
                parameter.Value = fromIndex.Value;
            }
            dbCommand.Parameters.Add(parameter);

            parameter = new OracleParameter("PNUM_TO_INDEX", OracleDbType.Decimal);
            if (toIndex != null)
            {
                parameter.Value = toIndex.Value;
            }
            dbCommand.Parameters.Add(parameter);

            OracleParameter countParameter = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
            countParameter.Direction = ParameterDirection.Output;
            dbCommand.Parameters.Add(countParameter);

            parameter = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
            parameter.Direction = ParameterDirection.Output;
            dbCommand.Parameters.Add(parameter);

            DataAccessHelper.LogDbCommand(dbCommand.CommandText, new String[] { "DataAccess" }, dbCommand, "command");

            // Rows are appended to the caller's list, not replacing its contents. For example,
            // passing a list with 3 items and reading 5 rows returns 8 items. A null list is
            // replaced with a new one.
            if (result == null)
            {
                result = new List<TItem>();
            }

            // Stays 0 when an exception is swallowed before the count output is read.
            Int64 outCnt = 0;

            try
            {
                using (TransactionScope scope = TransactionScopeFactory.Create())
                {
                    using (OracleConnection conn = this.GetConnection(connectionString))
                    {
                        dbCommand.Connection = conn;
                        ConnectionProcessorConfigurationSection.Open(conn);

                        using (OracleDataReader reader = dbCommand.ExecuteReader())
                        {
                            int denominazioneDeIdx = reader.GetOrdinal("PROV_DENOMINAZIONE_DE");
                            int denominazioneItIdx = reader.GetOrdinal("PROV_DENOMINAZIONE_IT");
                            int idIdx = reader.GetOrdinal("PROV_ID");
                            int recordVerIdx = reader.GetOrdinal("PROV_RECORD_VER");

                            while (reader.Read())
                            {
                                TItem provinceEntity = new TItem();
                                provinceEntity.SetDenominazioneDeWithoutStatusChange(reader.GetString(denominazioneDeIdx));
                                provinceEntity.SetDenominazioneItWithoutStatusChange(reader.GetString(denominazioneItIdx));
                                provinceEntity.SetIdWithoutStatusChange(reader.GetString(idIdx));
                                provinceEntity.SetRecordVerWithoutStatusChange(Convert.ToInt64(reader.GetInt32(recordVerIdx)));

                                provinceEntity.Status = EntityStatus.Fetched;

                                result.Add(provinceEntity);
                            }

                            reader.Close();
                            conn.Close();
                        }

                        // Read after the reader is done, once the procedure has filled its output
                        // parameters. The explicit decimal-to-long cast drops any fraction and
                        // throws OverflowException outside the long range.
                        outCnt = (long)((OracleDecimal)countParameter.Value).Value;
                    }

                    scope.Complete();
                }
            }
            catch (Exception exception)
            {
                bool rethrow = BeldetorExceptionPolicy.HandleException(exception, "DataAccess");

                if (rethrow)
                {
                    throw;
                }
            }

            // Assigned after the try block, so the out parameter is set on every path that
            // returns.
            count = outCnt;

            return result;
        }

        /// <summary>
        /// Runs the count procedure from the PCK_PROV_W_ODP_GEN package. It reports true when the
        /// returned count is greater than zero, so a count of 2 still means true.
        /// </summary>
        public bool ExistsProvince(string id, ConnectionString connectionString)
        {
            OracleCommand dbCommand = new OracleCommand("PCK_PROV_W_ODP_GEN.SPC_E_PROV");
            dbCommand.CommandType = CommandType.StoredProcedure;

            OracleParameter parameter = new OracleParameter("PNUM_PROV_ID", OracleDbType.Varchar2);
            parameter.Value = id;
            dbCommand.Parameters.Add(parameter);

            parameter = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
            parameter.Direction = ParameterDirection.Output;
            dbCommand.Parameters.Add(parameter);

            DataAccessHelper.LogDbCommand(dbCommand.CommandText, new String[] { "DataAccess" }, dbCommand, "command");

            bool exists = false;
            try
            {
                using (TransactionScope scope = TransactionScopeFactory.Create())
                {
                    using (OracleConnection conn = this.GetConnection(connectionString))
                    {
                        dbCommand.Connection = conn;
                        ConnectionProcessorConfigurationSection.Open(conn);

                        // ExecuteNonQuery is enough here because the procedure returns only the
                        // scalar output and no cursor.
                        dbCommand.ExecuteNonQuery();

                        conn.Close();

                        // The output value stays on the command's parameter after the connection
                        // closes, so it can be read here.
                        exists = ((OracleDecimal)dbCommand.Parameters["PNUM_COUNT"].Value).Value > 0;
                    }

                    scope.Complete();
                }
            }
            catch (Exception exception)
            {
                bool rethrow = BeldetorExceptionPolicy.HandleException(exception, "DataAccess");

                if (rethrow)
                {
                    throw;
                }
            }

            // False both when no row matches and when the policy swallows an exception.
            return exists;
        }
        #endregion
    }
}
