/*
 * Reads "qualifica tecnica" records from Oracle through stored procedures. It loads one record by
 * id, loads a paged list along with a count, and checks whether an id exists. Every public method
 * follows the same path: build an OracleCommand with typed parameters, log it, then open a
 * connection from GetConnection inside a transaction scope. Each method then runs the command,
 * maps rows or output values, and completes the scope. Any exception goes to
 * BeldetorExceptionPolicy, which either rethrows it or lets the method return its default result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Configuration;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Entities;
using Beldetor.Base.ExceptionHandling;
using Beldetor.Base.Utils;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;

namespace Beldetor.PGEO.DataAccess.ODP
{
    public class QualDAO : IQualDAO, IDataAccess
    {
        #region Private fields and Methods

        #region Connection

        /// <summary>
        /// Builds the config key by appending "Oracle" to the ConnectionString text, so a value
        /// whose ToString gives "Main" looks up "MainOracle". It resolves that entry through
        /// AuthConnectionString and returns a new, unopened connection. The caller owns and
        /// disposes the connection.
        /// </summary>
        private OracleConnection GetConnection(ConnectionString connectionString)
        {
            string completeConnectionString = connectionString.ToString() + "Oracle";
            string authConnectionString = AuthConnectionString.GetConnectionString(System.Configuration.ConfigurationManager.ConnectionStrings[completeConnectionString].ConnectionString);

            // An empty resolved string stops here with a configuration error, so no connection is
            // ever built from a blank string.
            if (string.IsNullOrEmpty(authConnectionString))
            {
                throw new Beldetor.Base.Configuration.Exceptions.BeldetorConfigurationException(string.Format("No connection string '{0}' found in .config file!", completeConnectionString));
            }

            return new OracleConnection(authConnectionString);
        }

        #endregion

        #endregion Private fields and Methods

        #region IQualDAO Members

        public QualificaTecnica ReadQualificaTecnicaById(
            long id,
            ConnectionString connectionString)
        {
            // Closes the generic overload over the base QualificaTecnica type.
            return ReadQualificaTecnicaById<QualificaTecnica>(id, connectionString);
        }

        public TEntity ReadQualificaTecnicaById<TEntity>(
            long id,
            ConnectionString connectionString)
            where TEntity : QualificaTecnica, new()
        {

            // The procedure takes the id and returns the matching rows through the PCUR_CURSOR ref
            // cursor.
            OracleCommand command = new OracleCommand("PCK_QUAL_R_ODP_GEN.SPC_R_QUAL_BYID");
            command.CommandType = CommandType.StoredProcedure;

            OracleParameter parameterId = new OracleParameter("PNUM_QUAL_ID", OracleDbType.Int64);
            parameterId.Value = id;
            command.Parameters.Add(parameterId);

            OracleParameter paramCursor = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
            paramCursor.Direction = ParameterDirection.Output;
            command.Parameters.Add(paramCursor);

            // Logged before execution, so a command that later fails is still recorded.
            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");

            // Stays null when the cursor returns no rows, or when the policy swallows an
            // exception.
            TEntity result = null;

            try
            {
                using (var scope = TransactionScopeFactory.Create())
                {
                    using (OracleConnection connection = this.GetConnection(connectionString))
                    {
                        command.Connection = connection;
                        // Opening goes through the configuration section rather than
                        // connection.Open, so any open-time processing it applies happens here.
                        ConnectionProcessorConfigurationSection.Open(connection);

                        using (OracleDataReader dataReader = command.ExecuteReader())
                        {
                            // Gets the column index for each field.

                            int colIndexDenominazione_de = dataReader.GetOrdinal("QUAL_DENOMINAZIONE_DE");
                            // Ordinals are resolved once, before the loop. A missing column fails
                            // here rather than part way through mapping.
                            int colIndexDenominazione_it = dataReader.GetOrdinal("QUAL_DENOMINAZIONE_IT");
                            int colIndexId = dataReader.GetOrdinal("QUAL_ID");
                            int colIndexRecordVer = dataReader.GetOrdinal("QUAL_RECORD_VER");

                            bool firstRow = true;

                            // At most one row is allowed: the first pass builds the entity, and a
                            // second row throws before anything is overwritten.
                            while (dataReader.Read())
                            {
                                // Found more than one row.
                                if (!firstRow)
                                {
                                    throw new ResultSetExceedsExpectedSizeException();
                                }

                                firstRow = false;

                                result = new TEntity();

                                // The typed getters expect non-null values. The
                                // WithoutStatusChange setters fill the fields without marking the
                                // entity modified.
                                result.SetDenominazioneDeWithoutStatusChange(dataReader.GetString(colIndexDenominazione_de));
                                result.SetDenominazioneItWithoutStatusChange(dataReader.GetString(colIndexDenominazione_it));
                                result.SetIdWithoutStatusChange(dataReader.GetInt64(colIndexId));
                                result.SetRecordVerWithoutStatusChange(dataReader.GetInt32(colIndexRecordVer));
                                // Set last, so an entity freshly read from the database starts as
                                // Unchanged.
                                result.Status = EntityStatus.Unchanged;
                            }

                            dataReader.Close();
                            connection.Close();
                        }
                    }

                    // Reached only when no exception was thrown, so the scope is completed only
                    // after a successful read.
                    scope.Complete();
                }
            }
            catch (Exception exception)
            {
                // If the policy returns false, the exception is swallowed and the method falls
                // through to return result, which is null or the row mapped before the failure.
                if (BeldetorExceptionPolicy.HandleException(exception, "DataAccess"))
                {
                    throw;
                }
            }

            return result;
        }

        public IList<QualificaTecnica> ReadAllQualificheTecnici(
            long? fromIndex,
            long? toIndex,
            IList<QualificaTecnica> result,
            out long count,
            ConnectionString connectionString)
        {
            // Closes the generic overload over the base QualificaTecnica type.
            return ReadAllQualificheTecnici<QualificaTecnica>(fromIndex, toIndex, result, out count, connectionString);
        }

        public IList<TEntity> ReadAllQualificheTecnici<TEntity>(
            long? fromIndex,
            long? toIndex,
            IList<TEntity> result,
            out long count,
            ConnectionString connectionString)
            where TEntity : QualificaTecnica, new()
        {
            OracleCommand command = new OracleCommand("PCK_QUAL_R_ODP_GEN.SPC_R_QUAL");
            command.CommandType = CommandType.StoredProcedure;

            OracleParameter parameterFromIndex = new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Int64);
            // A missing bound leaves the parameter without a value, so the procedure decides how
            // an open range is treated.
            if (fromIndex.HasValue)
            {
                parameterFromIndex.Value = fromIndex.Value;
            }
            command.Parameters.Add(parameterFromIndex);

            OracleParameter parameterToIndex = new OracleParameter("PNUM_TO_INDEX", OracleDbType.Int64);
            if (toIndex.HasValue)
            {
                parameterToIndex.Value = toIndex.Value;
            }
            command.Parameters.Add(parameterToIndex);

            // Output parameter through which the procedure reports the count, separate from the
            // rows in the cursor.
            OracleParameter parameterCount = new OracleParameter("PNUM_COUNT", OracleDbType.Int64);
            parameterCount.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameterCount);

            OracleParameter paramCursor = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
            paramCursor.Direction = ParameterDirection.Output;
            command.Parameters.Add(paramCursor);

            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");

            // A caller-supplied list is appended to, not cleared, so items already in it are kept
            // ahead of the new rows.
            if (result == null)
            {
                result = new List<TEntity>();
            }

            // Holds the count until the end, so count is 0 if the policy swallows an exception.
            long ct = 0;

            try
            {
                using (var scope = TransactionScopeFactory.Create())
                {
                    using (OracleConnection connection = this.GetConnection(connectionString))
                    {
                        command.Connection = connection;
                        ConnectionProcessorConfigurationSection.Open(connection);

                        using (OracleDataReader dataReader = command.ExecuteReader())
                        {
                            // Gets the column index for each field.

                            int colIndexDenominazione_de = dataReader.GetOrdinal("QUAL_DENOMINAZIONE_DE");
                            int colIndexDenominazione_it = dataReader.GetOrdinal("QUAL_DENOMINAZIONE_IT");
                            int colIndexId = dataReader.GetOrdinal("QUAL_ID");
                            int colIndexRecordVer = dataReader.GetOrdinal("QUAL_RECORD_VER");

                            // Each cursor row becomes a new entity mapped like the single read.
                            // Row order is whatever the procedure returns.
                            while (dataReader.Read())
                            {
                                TEntity item = new TEntity();

                                item.SetDenominazioneDeWithoutStatusChange(dataReader.GetString(colIndexDenominazione_de));
                                item.SetDenominazioneItWithoutStatusChange(dataReader.GetString(colIndexDenominazione_it));
                                item.SetIdWithoutStatusChange(dataReader.GetInt64(colIndexId));
                                item.SetRecordVerWithoutStatusChange(dataReader.GetInt32(colIndexRecordVer));
                                item.Status = EntityStatus.Unchanged;

                                result.Add(item);
                            }

                            dataReader.Close();
                            connection.Close();
                        }

                        // The output arrives as an OracleDecimal. Its decimal Value is cast to
                        // long, so a reported 42 becomes 42L. It is read inside the connection
                        // block after the reader has closed.
                        ct = (long)((OracleDecimal)parameterCount.Value).Value;
                    }
                    scope.Complete();
                }
            }
            catch (Exception exception)
            {
                // When the exception is swallowed, result may already hold the rows added before
                // the failure, while count stays 0.
                if (BeldetorExceptionPolicy.HandleException(exception, "DataAccess"))
                {
                    throw;
                }
            }

            // The out parameter is assigned only after the try block, so it is set on every path
            // that returns normally.
            count = ct;

            return result;
        }

        public bool ExistsQualificaTecnica(
            long id,
            ConnectionString connectionString)
        {
            // Unlike the reads, this procedure returns no cursor, only a count through an output
            // parameter.
            OracleCommand command = new OracleCommand("PCK_QUAL_W_ODP_GEN.SPC_E_QUAL");
            command.CommandType = CommandType.StoredProcedure;

            OracleParameter parameterId = new OracleParameter("PNUM_QUAL_ID", OracleDbType.Int64);
            parameterId.Value = id;
            command.Parameters.Add(parameterId);

            OracleParameter parameterCount = new OracleParameter("PNUM_COUNT", OracleDbType.Int64);
            parameterCount.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameterCount);

            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");

            bool result = false;

            try
            {
                using (var scope = TransactionScopeFactory.Create())
                {
                    using (OracleConnection connection = this.GetConnection(connectionString))
                    {
                        command.Connection = connection;
                        ConnectionProcessorConfigurationSection.Open(connection);

                        // ExecuteNonQuery is enough because the only result needed is the output
                        // parameter.
                        command.ExecuteNonQuery();

                        connection.Close();

                        // The output value stays on the parameter object after the connection
                        // closes. Any count above zero, such as 1, yields true, and 0 yields
                        // false.
                        result = ((OracleDecimal)command.Parameters["PNUM_COUNT"].Value).Value > 0;
                    }

                    scope.Complete();
                }
            }
            catch (Exception exception)
            {
                // A swallowed exception leaves result false, so a failed check returns the same
                // value as "not found".
                if (BeldetorExceptionPolicy.HandleException(exception, "DataAccess"))
                {
                    throw;
                }
            }

            return result;
        }

        #endregion
    }
}
