/*
 * Reads status records from the PGEO_STATILIBRETTI table over OLE DB and turns each row into a
 * StatoLibretto, or into a subtype of it chosen by the caller. There are three operations: a
 * lookup by id, a read of all rows that can be limited to a window of positions, and a check for
 * whether an id exists. Each public method builds its SQL text and logs it, then opens its own
 * connection inside a transaction scope created with the Suppress option, reads the rows and
 * closes the connection. An OleDbException goes to the "DataAccess" exception policy, which
 * decides whether it is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Entities;
using Beldetor.Base.Utils;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Transversal;
using System.Data.OleDb;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace Beldetor.PGEO.DataAccess.MSAccess
{
    public class StatDAO: IStatDAO, IDataAccess
    {
        #region IStatDAO Members

        /// <summary>
        /// Every public method gets a new connection here and disposes of it through its own using
        /// block, so no connection stays open between calls.
        /// </summary>
        private OleDbConnection GetConnection(ConnectionString connectionString)
        {
            return Utils.GetConnection(connectionString);
        }

        /// <summary>
        /// Non-generic entry point for the interface; it calls the generic overload with
        /// StatoLibretto as the item type.
        /// </summary>
        public StatoLibretto ReadStatoLibrettoById(long id, ConnectionString connectionString)
        {
            return ReadStatoLibrettoById<StatoLibretto>(id, connectionString);
        }

        /// <summary>
        /// The new() constraint lets the reader create TItem directly. The method returns null when
        /// no row has this id, and also when the exception policy does not rethrow.
        /// </summary>
        public TItem ReadStatoLibrettoById<TItem>(long id, ConnectionString connectionString)
            where TItem : StatoLibretto, new()
        {
            // The id is added to the SQL as a number literal. For example, id 7 gives "... WHERE
            // STAT_ID = 7".
            OleDbCommand command = new OleDbCommand(@"SELECT STAT_DENOMINAZIONE_DE, STAT_DENOMINAZIONE_IT, STAT_ID, STAT_RECORD_VER FROM PGEO_STATILIBRETTI WHERE STAT_ID = " + id);
            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");

            TItem result;

            result = null;
            try
            {
                // The Suppress option asks for this read to run outside any ambient transaction
                // the caller may have open.
                using (TransactionScopeFactory.Create(System.Transactions.TransactionScopeOption.Suppress))
                {
        
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        command.Connection = connection;
                        connection.Open();
                        bool needToCheckResultSetSize = true; 
                        using (OleDbDataReader dataReader = command.ExecuteReader())
                        {
                            if (!needToCheckResultSetSize)
                            {
                                throw new ResultSetExceedsExpectedSizeException();
                            }
                            // Column positions are looked up once by name so the loop can read
                            // each row by position.
                            int statDenominazioneDeOrdinal = dataReader.GetOrdinal("STAT_DENOMINAZIONE_DE");
                            int statDenominazioneItOrdinal = dataReader.GetOrdinal("STAT_DENOMINAZIONE_IT");
                            int statIdOrdinal = dataReader.GetOrdinal("STAT_ID");
                            int statRecordVerOrdinal = dataReader.GetOrdinal("STAT_RECORD_VER");
                            // Each row read replaces result, so if more than one row came back,
                            // the last one would be returned.
                            while (dataReader.Read())
                            {
                                result = new TItem();
                                // The WithoutStatusChange setters fill in the loaded values
                                // without marking the entity as modified.
                                result.SetDenominazioneDeWithoutStatusChange(dataReader.GetString(statDenominazioneDeOrdinal));
                                result.SetDenominazioneItWithoutStatusChange(dataReader.GetString(statDenominazioneItOrdinal));
                                result.SetIdWithoutStatusChange(dataReader.GetInt32(statIdOrdinal));
                                result.SetRecordVerWithoutStatusChange(dataReader.GetInt32(statRecordVerOrdinal));
                                // After loading, the entity is set to Unchanged, so later code
                                // sees it as matching the database.
                                result.Status = (EntityStatus.Unchanged);
                                needToCheckResultSetSize = false;
                            }

                            dataReader.Close();
                        }
                        connection.Close();
                    }
                }
            }
            catch (OleDbException oleDbException)
            {
                // HandleException returns true when the "DataAccess" policy says to rethrow;
                // otherwise the error is dropped and whatever result holds is returned.
                if (ExceptionPolicy.HandleException(oleDbException, "DataAccess"))
                {
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// Non-generic form of ReadAllStatiLibretti, closed over StatoLibretto.
        /// </summary>
        public IList<StatoLibretto> ReadAllStatiLibretti(Nullable<long> fromIndex, Nullable<long> toIndex, IList<StatoLibretto> result, out long count, ConnectionString connectionString)
        {
            return ReadAllStatiLibretti<StatoLibretto>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// When both indexes are given, only the rows at zero-based positions fromIndex through
        /// toIndex - 1 are read, ordered by Stat_ID. Otherwise every row is read. Either way, count
        /// receives the number of rows in the whole table.
        /// </summary>
        public IList<TItem> ReadAllStatiLibretti<TItem>(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
            where TItem : StatoLibretto, new()
        {
            OleDbCommand countCmd = new OleDbCommand("SELECT COUNT (1) FROM PGEO_STATILIBRETTI;");
            OleDbCommand command;
            if (fromIndex.HasValue && toIndex.HasValue)
            {
                // The window size. For example, fromIndex 10 and toIndex 20 give take = 10.
                long take = toIndex.Value - fromIndex.Value;
                // The innermost query takes the first toIndex ids in ascending order. The WHERE
                // keeps only ids with at least fromIndex smaller ids. TOP take then keeps those
                // ids, and the join fetches their full rows. With 10 and 20 this is positions
                // 10..19.
                command = new OleDbCommand(String.Format(@"
    SELECT STAT_DENOMINAZIONE_DE, STAT_DENOMINAZIONE_IT, t.STAT_ID, STAT_RECORD_VER FROM (
    SELECT TOP {0} Stat_ID FROM (
    SELECT TOP {1} Stat_ID
    FROM PGEO_STATILIBRETTI
    ORDER BY Stat_ID ASC) AS foo
    WHERE (SELECT COUNT(1) FROM PGEO_STATILIBRETTI AS x WHERE x.Stat_ID < foo.Stat_ID) >= {2}
    ORDER BY Stat_ID DESC) AS bar
    INNER JOIN PGEO_STATILIBRETTI AS t ON bar.Stat_ID = t.Stat_ID
    ", take, toIndex, fromIndex));
            }
            else
            {
                command = new OleDbCommand(@"
    SELECT
    STAT_DENOMINAZIONE_DE, STAT_DENOMINAZIONE_IT, STAT_ID, STAT_RECORD_VER
    FROM PGEO_STATILIBRETTI");
            }
            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");

            // Rows are appended to the list the caller passes in, which is not cleared; a new list
            // is made only when null is passed.
            if (result == null)
            {
                result = new List<TItem>();
            }

            // Set before the try so the out parameter has a value even if an exception is
            // swallowed.
            count = 0;
            try
            {
                using (TransactionScopeFactory.Create(System.Transactions.TransactionScopeOption.Suppress))
                {
        
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        // The count query and the row query share one open connection.
                        countCmd.Connection = connection;
                        command.Connection = connection;
                        connection.Open();
                        // COUNT runs without the paging clauses, so it gives the total for the
                        // table, not the number of rows in this page.
                        count = Convert.ToInt64(countCmd.ExecuteScalar());
                        using (OleDbDataReader dataReader = command.ExecuteReader())
                        {
                            int statDenominazioneDeOrdinal = dataReader.GetOrdinal("STAT_DENOMINAZIONE_DE");
                            int statDenominazioneItOrdinal = dataReader.GetOrdinal("STAT_DENOMINAZIONE_IT");
                            int statIdOrdinal = dataReader.GetOrdinal("STAT_ID");
                            int statRecordVerOrdinal = dataReader.GetOrdinal("STAT_RECORD_VER");
                            while (dataReader.Read())
                            {
                                TItem stat = new TItem();
                                stat.SetDenominazioneDeWithoutStatusChange(dataReader.GetString(statDenominazioneDeOrdinal));
                                stat.SetDenominazioneItWithoutStatusChange(dataReader.GetString(statDenominazioneItOrdinal));
                                stat.SetIdWithoutStatusChange(dataReader.GetInt32(statIdOrdinal));
                                stat.SetRecordVerWithoutStatusChange(dataReader.GetInt32(statRecordVerOrdinal));
                                stat.Status = (EntityStatus.Unchanged);
                                result.Add(stat);
                            }

                            dataReader.Close();
                        }
                        connection.Close();
                    }
                }
            }
            catch (OleDbException oleDbException)
            {
                if (ExceptionPolicy.HandleException(oleDbException, "DataAccess"))
                {
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true when at least one row has this id, and false when none does or when the
        /// policy swallows an exception.
        /// </summary>
        public bool ExistsStatoLibretto(long id, ConnectionString connectionString)
        {
            bool result = false;

            OleDbCommand command = new OleDbCommand(String.Format(@"SELECT COUNT (1) FROM PGEO_STATILIBRETTI WHERE STAT_ID = {0};", id));
            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");

            try
            {
                using (TransactionScopeFactory.Create(System.Transactions.TransactionScopeOption.Suppress))
                {
        
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        command.Connection = connection;
                        connection.Open();
                        // ExecuteScalar returns the COUNT value; Convert.ToInt64 turns it into a
                        // long so it can be compared with zero.
                        result = (Convert.ToInt64(command.ExecuteScalar()) > 0);
                        connection.Close();
                    }
                }
            }
            catch (OleDbException oleDbException)
            {
                if (ExceptionPolicy.HandleException(oleDbException, "DataAccess"))
                {
                    throw;
                }
            }

            return result;
        }

        #endregion

    }
}
