/*
 * Reads provinces from an Access table over OleDb: one province by id, all of them or a page of
 * them, or just whether an id exists. Each public method builds its SQL command, logs it, then
 * opens a fresh connection inside a suppressed transaction scope, runs the command and closes
 * everything again. Rows become entities through setters that leave the status alone, and each
 * entity is then marked Unmodified. OleDb errors go to the "DataAccess" exception policy, which
 * either rethrows them or lets the method return its default value.
 */
namespace Beldetor.PGEO.DataAccess.MSAccess
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OleDb;
    using System.Transactions;
    using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
    using Oracle.DataAccess.Client;
    using Beldetor.Base.DataAccess;
    using Beldetor.Base.DataAccess.Exceptions;
    using Beldetor.Base.Entities;
    using Beldetor.Base.Utils;
    using Beldetor.PGEO.DataAccessInterface;
    using Beldetor.PGEO.Entities;
    using Beldetor.PGEO.Transversal;

    /// <summary>
    /// Holds no state of its own, so every call opens and disposes its own connection.
    /// </summary>
    public class ProvDAO : IProvDAO, IDataAccess
    {
        #region IProvDAO Members

        /// <summary>
        /// Gets the OleDb connection for the given connection string; callers open it and dispose
        /// it.
        /// </summary>
        private System.Data.OleDb.OleDbConnection GetConnection(ConnectionString connectionString)
        {
            return DataAccess.MSAccess.Utils.GetConnection(connectionString);
        }

        public Province ReadProvinceById(string id, ConnectionString connectionString)
        {
            return ReadProvinceById<Province>(id, connectionString);
        }

        /// <summary>
        /// Returns null when no row matches; if several rows match, the loop overwrites the result
        /// and the last row read wins.
        /// </summary>
        public TItem ReadProvinceById<TItem>(string id, ConnectionString connectionString)
            where TItem : Province, new()
        {
            var QueryString = @"SELECT PROV_DENOMINAZIONE_DE, PROV_DENOMINAZIONE_IT, PROV_ID, PROV_RECORD_VER FROM PGEO_PROVINCE WHERE PROV_ID = ?";
            var command = new System.Data.OleDb.OleDbCommand(QueryString);
            // OleDb binds "?" placeholders by position, so the name "@id" is only a label; a null
            // id becomes DBNull, and "PROV_ID = NULL" matches no row in SQL, so the result is
            // null.
            command.Parameters.AddWithValue("@id", (object)id ?? DBNull.Value);
            DataAccessHelper.LogDbCommand(command.CommandText, new[] { "DataAccess" }, command, "command");

            TItem result = null;
            try
            {
                // The Suppress option keeps this read out of any ambient transaction the caller
                // may have open.
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (var conn = this.GetConnection(connectionString))
                    {
                        command.Connection = conn;
                        conn.Open();
                        var exceptionTriggered = true;
                        using (var returnReader = command.ExecuteReader())
                        {
                            if (!exceptionTriggered)
                            {
                                throw new ResultSetExceedsExpectedSizeException();
                            }

                            // Column ordinals are looked up once per reader so the loop reads
                            // fields by index instead of by name.
                            int fieldOrdinalDenominazioneDe = returnReader.GetOrdinal("PROV_DENOMINAZIONE_DE");
                            int fieldOrdinalDenominazioneIt = returnReader.GetOrdinal("PROV_DENOMINAZIONE_IT");
                            int fieldOrdinalId = returnReader.GetOrdinal("PROV_ID");
                            int fieldOrdinalRecordVer = returnReader.GetOrdinal("PROV_RECORD_VER");

                            while (returnReader.Read())
                            {
                                result = new TItem();
                                // The setters fill fields without touching the status; the
                                // explicit Unmodified afterwards marks the entity as matching the
                                // stored row.
                                result.SetDenominazioneDeWithoutStatusChange(returnReader.GetString(fieldOrdinalDenominazioneDe));
                                result.SetDenominazioneItWithoutStatusChange(returnReader.GetString(fieldOrdinalDenominazioneIt));
                                result.SetIdWithoutStatusChange(returnReader.GetString(fieldOrdinalId));
                                result.SetRecordVerWithoutStatusChange(returnReader.GetInt32(fieldOrdinalRecordVer));
                                result.Status = EntityStatus.Unmodified;

                                exceptionTriggered = false;
                            }
                            returnReader.Close();
                        }
                        conn.Close();
                    }
                }
            }
            catch (OleDbException ex)
            {
                // If the policy says not to rethrow, the exception is swallowed and the method
                // returns whatever result held, usually null.
                if (ExceptionPolicy.HandleException(ex, "DataAccess"))
                    throw;
            }
            return result;
        }

        public IList<Province> ReadAllProvinces(long? fromIndex, long? toIndex, IList<Province> result, out long count, ConnectionString connectionString)
        {
            return ReadAllProvinces<Province>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Appends to the caller's list, or to a new list when it is null, without clearing it;
        /// count is the total number of rows in the table, not the page size.
        /// </summary>
        public IList<TItem> ReadAllProvinces<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
            where TItem : Province, new()
        {
            // This count query ignores the paging bounds, so callers can work out the number of
            // pages from it.
            var queryCount = string.Format("SELECT COUNT (1) FROM PGEO_PROVINCE;");
              var countCommand = new System.Data.OleDb.OleDbCommand(queryCount);

            var queryString = @"
    SELECT
    PROV_DENOMINAZIONE_DE, PROV_DENOMINAZIONE_IT, PROV_ID, PROV_RECORD_VER
    FROM PGEO_PROVINCE";
            
            // Paging applies only when both bounds are given; with either one missing, the whole
            // table is returned.
            if (fromIndex.HasValue && toIndex.HasValue)
            {
                // Example: fromIndex 10 and toIndex 20 give TOP 10 out of TOP 20, which keeps the
                // rows with 10 to 19 smaller ids, so positions 10 to 19 counted from zero; toIndex
                // is exclusive.
                var approachStep = toIndex.Value - fromIndex.Value;
                // The inner TOP takes the first toIndex rows ascending, the middle TOP keeps the
                // last approachStep of those with at least fromIndex rows before them, and the join
                // restores full columns; rows come back in descending Prov_ID order within the page.
                queryString = string.Format(@"
    SELECT t.PROV_DENOMINAZIONE_DE, t.PROV_DENOMINAZIONE_IT, t.PROV_ID, t.PROV_RECORD_VER FROM (
    SELECT TOP {0} Prov_ID FROM (
    SELECT TOP {1} Prov_ID
    FROM PGEO_PROVINCE
    ORDER BY Prov_ID ASC) AS foo
    WHERE (SELECT COUNT(1) FROM PGEO_PROVINCE AS x WHERE x.Prov_ID < foo.Prov_ID) >= {2}
    ORDER BY Prov_ID DESC) AS bar
    INNER JOIN PGEO_PROVINCE AS t ON bar.Prov_ID = t.Prov_ID
    ", approachStep, toIndex, fromIndex);
            }

            // The bounds are longs written straight into the SQL text, so this command has no
            // parameters.
            var command = new System.Data.OleDb.OleDbCommand(queryString);
            DataAccessHelper.LogDbCommand(command.CommandText, new[] { "DataAccess" }, command, "command");
            
            if (result == null)
                result = new List<TItem>();

            // Count starts at zero so that the out parameter is set even if an OleDb error is
            // swallowed.
            count = 0;

            try
            {
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    // Prendo la connessione e la metto dentro all'oggetto di comando
                    using (var conn = this.GetConnection(connectionString))
                    {
                        // Both commands share one connection, and the count runs to completion
                        // before the reader opens on that connection.
                        countCommand.Connection = conn;
                        command.Connection = conn;

                        conn.Open();

                        // Convert.ToInt64 accepts whatever numeric type the provider returns for
                        // COUNT.
                        count = Convert.ToInt64(countCommand.ExecuteScalar());
                        using (var returnReader = command.ExecuteReader())
                        {
                            int fieldOrdinalDenominazioneDe = returnReader.GetOrdinal("PROV_DENOMINAZIONE_DE");
                            int fieldOrdinalDenominazioneIt = returnReader.GetOrdinal("PROV_DENOMINAZIONE_IT");
                            int fieldOrdinalId = returnReader.GetOrdinal("PROV_ID");
                            int fieldOrdinalRecordVer = returnReader.GetOrdinal("PROV_RECORD_VER");

                            while (returnReader.Read())
                            {
                                var item = new TItem();
                                item.SetDenominazioneDeWithoutStatusChange(returnReader.GetString(fieldOrdinalDenominazioneDe));
                                item.SetDenominazioneItWithoutStatusChange(returnReader.GetString(fieldOrdinalDenominazioneIt));
                                item.SetIdWithoutStatusChange(returnReader.GetString(fieldOrdinalId));
                                item.SetRecordVerWithoutStatusChange(returnReader.GetInt32(fieldOrdinalRecordVer));
                                item.Status = EntityStatus.Unmodified;

                                // Items are added in the order the query returns them, which
                                // within a page is descending by id.
                                result.Add(item);
                            }
                            returnReader.Close();
                        }
                        conn.Close();
                    }
                }
            }
            catch (OleDbException ex)
            {
                // When the exception is swallowed, the caller gets the list as filled so far and
                // the count as read so far.
                if (ExceptionPolicy.HandleException(ex, "DataAccess"))
                    throw;
            }
            return result;
        }

        /// <summary>
        /// Counts the matching rows rather than fetching one, so the answer is true for one or more
        /// matches.
        /// </summary>
        public bool ExistsProvince(string id, ConnectionString connectionString)
        {
            bool result = false;
            var queryString = @"SELECT COUNT (1) FROM PGEO_PROVINCE WHERE PROV_ID = ?;";
            var command = new System.Data.OleDb.OleDbCommand(queryString);
            // As in the single read, a null id is sent as DBNull and matches nothing, so the
            // result is false.
            command.Parameters.AddWithValue("@id", (object)id ?? DBNull.Value);
            DataAccessHelper.LogDbCommand(command.CommandText, new[] { "DataAccess" }, command, "command");

            try
            {
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    // Prendo la connessione e la metto dentro all'oggetto di comando
                    using (var conn = this.GetConnection(connectionString))
                    {
                        command.Connection = conn;
                        conn.Open();
                        result = Convert.ToInt64(command.ExecuteScalar()) > 0;
                        conn.Close();
                    }
                }
            }
            catch (OleDbException ex)
            {
                // If the policy does not rethrow, the method returns false, which looks the same
                // as a missing province.
                if (ExceptionPolicy.HandleException(ex, "DataAccess"))
                    throw;
            }
            return result;
        }

        #endregion
    }
}
