/*
 * Reads office rows from the PGEO_UFFICI table over OLE DB and turns them into Ufficio entities,
 * or into any subtype that has a parameterless constructor. Each public method builds its SQL text
 * and logs it. It then opens a fresh connection through GetConnection inside a Suppress
 * transaction scope, so the read runs outside any caller transaction. An OleDbException goes to
 * the exception policy under the DataAccess category, which decides whether to rethrow; when it
 * does not, the method returns whatever it had built so far. The non-generic methods only forward
 * to the generic ones, with Ufficio as the type.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Text;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Entities;
using Beldetor.Base.Utils;
using Beldetor.PGEO.DataAccessInterface;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;

namespace Beldetor.PGEO.DataAccess.MSAccess
{
    /// <summary>
    /// Holds no fields, so instances share no state between calls; each call creates and disposes
    /// its own commands and connection.
    /// </summary>
    public class UffiDAO : IUffiDAO
    {
        /// <summary>
        /// All three reading methods get their connection here, so the connection source for this
        /// class is chosen in this one place.
        /// </summary>
        private OleDbConnection GetConnection(ConnectionString connectionString)
        {
            return Utils.GetConnection(connectionString);
        }

        #region IUffiDAO Members

        /// <summary>
        /// Forwards to the generic version with the base Ufficio type.
        /// </summary>
        public Ufficio ReadUfficioById(long id, ConnectionString connectionString)
        {
            return ReadUfficioById<Ufficio>(id, connectionString);
        }

        /// <summary>
        /// Returns null when no office has this id. The numeric id is concatenated into the SQL
        /// instead of being bound as a parameter.
        /// </summary>
        public TItem ReadUfficioById<TItem>(long id, ConnectionString connectionString) where TItem : Ufficio, new()
        {
            OleDbCommand command
                = new OleDbCommand("SELECT UFFI_DENOMINAZIONE_DE, UFFI_DENOMINAZIONE_IT, UFFI_ID, UFFI_RECORD_VER FROM PGEO_UFFICI WHERE UFFI_ID = " +
                                        id);

            // Logging happens before the connection opens, so the SQL is recorded even when
            // opening the connection or running the query fails.
            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { LoggingCategory.DataAccess.ToString() }, command);            

            // Null is the not-found value. It stays null when the reader returns no rows, and also
            // when the policy swallows an error raised before the first row is read.
            TItem result = null;

            try
            {
                // Suppress keeps this read out of any ambient transaction, so the read neither
                // joins it nor is rolled back with it.
                using (TransactionScopeFactory.Create(System.Transactions.TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection oledbConnection = GetConnection(connectionString))
                    {
                        command.Connection = oledbConnection;

                        oledbConnection.Open();

                        // This flag is tested only before reading, so a second matching row just
                        // overwrites the first and is never detected.
                        bool onlyOneLoop = true;

                        using (OleDbDataReader reader = command.ExecuteReader())
                        {
                            if (!onlyOneLoop)
                            {
                                throw new ResultSetExceedsExpectedSizeException();
                            }

                            int denominazione_DeIdx = reader.GetOrdinal("UFFI_DENOMINAZIONE_DE");
                            int denominazione_ItIdx = reader.GetOrdinal("UFFI_DENOMINAZIONE_IT");
                            int idIdx = reader.GetOrdinal("UFFI_ID");
                            int recordVerIdx = reader.GetOrdinal("UFFI_RECORD_VER");

                            while (reader.Read())
                            {
                                // A new instance is created for each row, so values from earlier
                                // rows are replaced, not merged.
                                result = new TItem();

                                result.SetDenominazioneDeWithoutStatusChange(reader.GetString(denominazione_DeIdx));
                                result.SetDenominazioneItWithoutStatusChange(reader.GetString(denominazione_ItIdx));
                                // UFFI_ID is read as a 32-bit integer although the id is passed as
                                // a long.
                                result.SetIdWithoutStatusChange(reader.GetInt32(idIdx));
                                result.SetRecordVerWithoutStatusChange(reader.GetInt32(recordVerIdx));                                
                                result.Status = EntityStatus.Unmodified;

                                onlyOneLoop = false;
                            }

                            reader.Close();
                        }

                        oledbConnection.Close();
                    }
                }
            }
            catch (OleDbException exc)
            {
                // When HandleException returns true, the original exception is rethrown with its
                // stack trace. When it returns false, execution falls through to return result.
                if (ExceptionPolicy.HandleException(exc, LoggingCategory.DataAccess.ToString()))
                {
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// Forwards to the generic version, so the caller's list must be typed as Ufficio.
        /// </summary>
        public IList<Ufficio> ReadAllUffici(long? fromIndex, long? toIndex, IList<Ufficio> result, out long count, ConnectionString connectionString)
        {
            return ReadAllUffici<Ufficio>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Count always covers the whole table; when both bounds are given only rows after
        /// fromIndex up to toIndex by Uffi_ID are returned, e.g. 10 and 25 give rows 11 to 25.
        /// </summary>
        public IList<TItem> ReadAllUffici<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Ufficio, new()
        {
            
            OleDbCommand countCommand
                = new OleDbCommand("SELECT COUNT (1) FROM PGEO_UFFICI;");

            OleDbCommand dataCommand;

            // Paging needs both bounds. If either bound is null, the whole table is read and the
            // other bound is ignored.
            if (fromIndex != null && toIndex != null)
            {
                 // offset is the page size fed to the inner TOP; toIndex must not be less than
                 // fromIndex.
                 long offset = (long)toIndex - (long)fromIndex;

                // Example: fromIndex 10 and toIndex 25 give offset 15. The inner TOP 25 takes the
                // first 25 ids in ascending order. The WHERE keeps ids that have at least 10
                // smaller ids, which are positions 11 to 25. TOP 15 in descending order keeps
                // those 15 rows, and the join brings back their full columns in join order.
                dataCommand
                    = new OleDbCommand(string.Format(@"
    SELECT UFFI_DENOMINAZIONE_DE, UFFI_DENOMINAZIONE_IT, t.UFFI_ID, UFFI_RECORD_VER FROM (
    SELECT TOP {0} Uffi_ID FROM (
    SELECT TOP {1} Uffi_ID
    FROM PGEO_UFFICI
    ORDER BY Uffi_ID ASC) AS foo
    WHERE (SELECT COUNT(1) FROM PGEO_UFFICI AS x WHERE x.Uffi_ID < foo.Uffi_ID) >= {2}
    ORDER BY Uffi_ID DESC) AS bar
    INNER JOIN PGEO_UFFICI AS t ON bar.Uffi_ID = t.Uffi_ID
    ", offset, toIndex, fromIndex));
            }
            else
            {
                dataCommand
                    = new OleDbCommand(@"
    SELECT
    UFFI_DENOMINAZIONE_DE, UFFI_DENOMINAZIONE_IT, UFFI_ID, UFFI_RECORD_VER
    FROM PGEO_UFFICI");
            }

            // Only the data query is logged; the count query runs without being logged.
            DataAccessHelper.LogDbCommand(dataCommand.CommandText, new string[] { LoggingCategory.DataAccess.ToString() }, dataCommand);

            // A caller-supplied list is appended to rather than replaced.
            if (result == null)
            {
                result = new List<TItem>();
            }
            // The out parameter is set before the try block because it must be assigned on every
            // path, including the path where the policy swallows an error.
            count = 0;

            try
            {
                using (TransactionScopeFactory.Create(System.Transactions.TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection oledbConnection = GetConnection(connectionString))
                    {
                        countCommand.Connection = oledbConnection;
                        dataCommand.Connection = oledbConnection;

                        oledbConnection.Open();

                        // The count is taken first because the data reader holds the connection
                        // until it is closed.
                        count = Convert.ToInt64(countCommand.ExecuteScalar());

                        using (OleDbDataReader reader = dataCommand.ExecuteReader())
                        {
                            int denominazione_DeIdx = reader.GetOrdinal("UFFI_DENOMINAZIONE_DE");
                            int denominazione_ItIdx = reader.GetOrdinal("UFFI_DENOMINAZIONE_IT");
                            int idIdx = reader.GetOrdinal("UFFI_ID");
                            int recordVerIdx = reader.GetOrdinal("UFFI_RECORD_VER");

                            // GetString throws on a database null, so both name columns must hold
                            // values. GetInt32 likewise requires the id and the record version to
                            // be non-null.
                            while (reader.Read())
                            {
                                TItem item = new TItem();

                                item.SetDenominazioneDeWithoutStatusChange(reader.GetString(denominazione_DeIdx));
                                item.SetDenominazioneItWithoutStatusChange(reader.GetString(denominazione_ItIdx));
                                item.SetIdWithoutStatusChange(reader.GetInt32(idIdx));
                                item.SetRecordVerWithoutStatusChange(reader.GetInt32(recordVerIdx));
                                // Marking the entity Unmodified after the silent setters keeps
                                // loaded rows from counting as edits.
                                item.Status = EntityStatus.Unmodified;

                                result.Add(item);
                            }

                            reader.Close();
                        }

                        oledbConnection.Close();
                    }
                }
            }
            catch (OleDbException exc)
            {
                // If the error is swallowed, the caller gets the rows added before the failure.
                // Count holds the table total if the count query had already run, and 0 otherwise.
                if (ExceptionPolicy.HandleException(exc, LoggingCategory.DataAccess.ToString()))
                {
                    throw;
                }
            }

            return result;
        }
                     

        /// <summary>
        /// True when at least one office has this id; when the exception policy does not rethrow,
        /// the result stays false.
        /// </summary>
        public bool ExistsUfficio(long id, ConnectionString connectionString)
        {
            bool result = false;

            // COUNT(1) always returns exactly one row, even when no office matches, so
            // ExecuteScalar has a value to convert.
            OleDbCommand command
                = new OleDbCommand(string.Format(
                    "SELECT COUNT (1) FROM PGEO_UFFICI WHERE UFFI_ID = {0};"
                                , id));

            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { LoggingCategory.DataAccess.ToString() }, command);

            try
            {
                using (TransactionScopeFactory.Create(System.Transactions.TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection oledbConnection = GetConnection(connectionString))
                    {
                        command.Connection = oledbConnection;

                        oledbConnection.Open();

                        // COUNT comes back as a provider-specific numeric type, so it is converted
                        // to Int64. The > 0 test means duplicate ids still give true.
                        result = Convert.ToInt64(command.ExecuteScalar()) > 0;
                        
                        oledbConnection.Close();                        
                    }
                }
            }
            catch (OleDbException exc)
            {
                if (ExceptionPolicy.HandleException(exc, LoggingCategory.DataAccess.ToString()))
                {
                    throw;
                }
            }

            return result;
        }

        #endregion
    }
}
