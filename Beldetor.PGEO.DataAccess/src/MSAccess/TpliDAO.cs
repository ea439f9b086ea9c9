/*
 * Reads line-type records from the PGEO_TIPOLINEA table over OLE DB and turns each row into a
 * TipoLinea, or into a subtype chosen by the caller, with its code, two names, id and record
 * version. The class offers a lookup by id, a read of all rows, a filter-named read, and an
 * existence check. Both list reads use the same windowed SQL and also report the total row count
 * of the table. Every method logs its SQL, opens its own connection inside a Suppress transaction
 * scope and closes it when done. An OleDbException is passed to the "DataAccess" exception policy,
 * which decides whether it reaches the caller.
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
    /// <summary>
    /// Data access object for line types over an OLE DB connection. It keeps no fields, so each
    /// call stands alone.
    /// </summary>
    public class TpliDAO: ITpliDAO, IDataAccess
    {
        #region ITpliDAO Members

        /// <summary>
        /// Builds the same paged query as ReadAllTipoLinee, with a WHERE 1 = 1 clause in the inner
        /// select that matches every row. The rows read are appended to result, and count is set to
        /// the number of rows in PGEO_TIPOLINEA.
        /// </summary>
        public IList<TItem> ReadTipoLineeByFilter<TItem>(string codice, long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
            where TItem : TipoLinea, new()
        {
            OleDbCommand countCmd = new OleDbCommand("SELECT COUNT (1) FROM PGEO_TIPOLINEA;");
            OleDbCommand command;
            // Paging is used only when both bounds are given; if either is null, every row is
            // read.
            if (fromIndex.HasValue && toIndex.HasValue)
            {
                // The number of rows in the window. For example, fromIndex 0 and toIndex 25 give
                // take = 25, the first 25 ids.
                long take = toIndex.Value - fromIndex.Value;
                // The innermost query takes the first toIndex ids in ascending order. The outer
                // WHERE keeps ids whose count of smaller ids is at least fromIndex, which is their
                // zero-based position. TOP take then keeps those ids, and the join back to the
                // table brings in the other columns.
                command = new OleDbCommand(String.Format(@"
    SELECT TPLI_CODICE, TPLI_DENOMINAZIONE_DE, TPLI_DENOMINAZIONE_IT, t.TPLI_ID, TPLI_RECORD_VER FROM (
    SELECT TOP {0} Tpli_ID FROM (
    SELECT TOP {1} Tpli_ID
    FROM PGEO_TIPOLINEA
    WHERE 1 = 1
    ORDER BY Tpli_ID ASC) AS foo
    WHERE (SELECT COUNT(1) FROM PGEO_TIPOLINEA AS p WHERE p.Tpli_ID < foo.Tpli_ID) >= {2}
    ORDER BY Tpli_ID DESC) AS bar
    INNER JOIN PGEO_TIPOLINEA AS t ON bar.Tpli_ID = t.Tpli_ID
    ", take, toIndex, fromIndex));
            }
            else
            {
                command = new OleDbCommand(@"
    SELECT
    TPLI_CODICE, TPLI_DENOMINAZIONE_DE, TPLI_DENOMINAZIONE_IT, TPLI_ID, TPLI_RECORD_VER
    FROM PGEO_TIPOLINEA");
            }
            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");

            // The caller can pass a list to fill; rows are added after any entries already in it.
            if (result == null)
            {
                result = new List<TItem>();
            }

            // Assigned before the try so count is defined even when the exception policy swallows
            // an error.
            count = 0;
            try
            {
                using (TransactionScopeFactory.Create(System.Transactions.TransactionScopeOption.Suppress))
                {
        
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        countCmd.Connection = connection;
                        command.Connection = connection;
                        connection.Open();
                        // The total comes from an unfiltered COUNT, so it stays the same whatever
                        // the window is.
                        count = Convert.ToInt64(countCmd.ExecuteScalar());
                        using (OleDbDataReader dataReader = command.ExecuteReader())
                        {
                            // Ordinals are looked up by column name once, before the loop, then
                            // reused for every row.
                            int tpliCodiceOrdinal = dataReader.GetOrdinal("TPLI_CODICE");
                            int tpliDenominazioneDeOrdinal = dataReader.GetOrdinal("TPLI_DENOMINAZIONE_DE");
                            int tpliDenominazioneItOrdinal = dataReader.GetOrdinal("TPLI_DENOMINAZIONE_IT");
                            int tpliIdOrdinal = dataReader.GetOrdinal("TPLI_ID");
                            int tpliRecordVerOrdinal = dataReader.GetOrdinal("TPLI_RECORD_VER");
                            while (dataReader.Read())
                            {
                                TItem tli = new TItem();
                                // The setters that skip status tracking load values without
                                // marking the entity as changed, and Status is then set to
                                // Unchanged.
                                tli.SetCodiceWithoutStatusChange(dataReader.GetString(tpliCodiceOrdinal));
                                tli.SetDenominazioneDeWithoutStatusChange(dataReader.GetString(tpliDenominazioneDeOrdinal));
                                tli.SetDenominazioneItWithoutStatusChange(dataReader.GetString(tpliDenominazioneItOrdinal));
                                // TPLI_ID is read as a 32-bit integer, even though ids are passed
                                // in as long.
                                tli.SetIdWithoutStatusChange(dataReader.GetInt32(tpliIdOrdinal));
                                tli.SetRecordVerWithoutStatusChange(dataReader.GetInt32(tpliRecordVerOrdinal));
                                tli.Status = (EntityStatus.Unchanged);
                                result.Add(tli);
                            }

                            dataReader.Close();
                        }
                        connection.Close();
                    }
                }
            }
            catch (OleDbException oleDbException)
            {
                // A true result from the policy means rethrow. On false, the list is returned with
                // whatever rows were added before the error.
                if (ExceptionPolicy.HandleException(oleDbException, "DataAccess"))
                {
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// Each call gets its own connection from the shared Utils helper; the caller's using block
        /// disposes of it.
        /// </summary>
        private OleDbConnection GetConnection(ConnectionString connectionString)
        {
            return Utils.GetConnection(connectionString);
        }

        /// <summary>
        /// Non-generic entry point; it calls the generic overload with TipoLinea as the item type.
        /// </summary>
        public TipoLinea ReadTipoLineaById(long id, ConnectionString connectionString)
        {
            return ReadTipoLineaById<TipoLinea>(id, connectionString);
        }

        /// <summary>
        /// Returns null when no row matches the id, or when the exception policy does not rethrow
        /// an OleDbException.
        /// </summary>
        public TItem ReadTipoLineaById<TItem>(long id, ConnectionString connectionString)
            where TItem : TipoLinea, new()
        {
            // The id is added to the SQL as a number literal, so id 3 gives "... WHERE TPLI_ID =
            // 3".
            OleDbCommand command = new OleDbCommand(@"SELECT TPLI_CODICE, TPLI_DENOMINAZIONE_DE, TPLI_DENOMINAZIONE_IT, TPLI_ID, TPLI_RECORD_VER FROM PGEO_TIPOLINEA WHERE TPLI_ID = " + id);
            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");

            TItem result;

            result = null;
            try
            {
                // The Suppress option asks for this read to run outside any transaction the caller
                // has open.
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
                            int tpliCodiceOrdinal = dataReader.GetOrdinal("TPLI_CODICE");
                            int tpliDenominazioneDeOrdinal = dataReader.GetOrdinal("TPLI_DENOMINAZIONE_DE");
                            int tpliDenominazioneItOrdinal = dataReader.GetOrdinal("TPLI_DENOMINAZIONE_IT");
                            int tpliIdOrdinal = dataReader.GetOrdinal("TPLI_ID");
                            int tpliRecordVerOrdinal = dataReader.GetOrdinal("TPLI_RECORD_VER");
                            // Each row read replaces result, so with several matching rows the
                            // last one read is returned, and with no rows result stays null.
                            while (dataReader.Read())
                            {
                                result = new TItem();
                                result.SetCodiceWithoutStatusChange(dataReader.GetString(tpliCodiceOrdinal));
                                result.SetDenominazioneDeWithoutStatusChange(dataReader.GetString(tpliDenominazioneDeOrdinal));
                                result.SetDenominazioneItWithoutStatusChange(dataReader.GetString(tpliDenominazioneItOrdinal));
                                result.SetIdWithoutStatusChange(dataReader.GetInt32(tpliIdOrdinal));
                                result.SetRecordVerWithoutStatusChange(dataReader.GetInt32(tpliRecordVerOrdinal));
                                // The entity is marked Unchanged only after all its fields are
                                // set, so it starts out clean for change tracking.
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
                // HandleException decides from the "DataAccess" policy whether the error is
                // rethrown or dropped.
                if (ExceptionPolicy.HandleException(oleDbException, "DataAccess"))
                {
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// Non-generic form of ReadAllTipoLinee, closed over TipoLinea.
        /// </summary>
        public IList<TipoLinea> ReadAllTipoLinee(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TipoLinea> result, out long count, ConnectionString connectionString)
        {
            return ReadAllTipoLinee<TipoLinea>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Reads either the rows at zero-based positions fromIndex through toIndex - 1 by Tpli_ID,
        /// or every row when either bound is null. It appends them to result and reports the
        /// table's total row count in count.
        /// </summary>
        public IList<TItem> ReadAllTipoLinee<TItem>(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
            where TItem : TipoLinea, new()
        {
            OleDbCommand countCmd = new OleDbCommand("SELECT COUNT (1) FROM PGEO_TIPOLINEA;");
            OleDbCommand command;
            if (fromIndex.HasValue && toIndex.HasValue)
            {
                // The window size. For example, fromIndex 5 and toIndex 15 give take = 10, which
                // is positions 5..14.
                long take = toIndex.Value - fromIndex.Value;
                // The inner TOP toIndex limits the ids to the first toIndex. The correlated COUNT
                // drops those at positions below fromIndex, and the join fetches the full rows for
                // the ids that remain.
                command = new OleDbCommand(String.Format(@"
    SELECT TPLI_CODICE, TPLI_DENOMINAZIONE_DE, TPLI_DENOMINAZIONE_IT, t.TPLI_ID, TPLI_RECORD_VER FROM (
    SELECT TOP {0} Tpli_ID FROM (
    SELECT TOP {1} Tpli_ID
    FROM PGEO_TIPOLINEA
    WHERE 1 = 1
    ORDER BY Tpli_ID ASC) AS foo
    WHERE (SELECT COUNT(1) FROM PGEO_TIPOLINEA AS p WHERE p.Tpli_ID < foo.Tpli_ID) >= {2}
    ORDER BY Tpli_ID DESC) AS bar
    INNER JOIN PGEO_TIPOLINEA AS t ON bar.Tpli_ID = t.Tpli_ID
    ", take, toIndex, fromIndex));
            }
            else
            {
                command = new OleDbCommand(@"
    SELECT
    TPLI_CODICE, TPLI_DENOMINAZIONE_DE, TPLI_DENOMINAZIONE_IT, TPLI_ID, TPLI_RECORD_VER
    FROM PGEO_TIPOLINEA");
            }
            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");

            // If no list is passed, a new one is created; otherwise rows are added to the caller's
            // list.
            if (result == null)
            {
                result = new List<TItem>();
            }

            count = 0;
            try
            {
                using (TransactionScopeFactory.Create(System.Transactions.TransactionScopeOption.Suppress))
                {
        
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        // The count and row commands share one connection, which is opened once
                        // for both.
                        countCmd.Connection = connection;
                        command.Connection = connection;
                        connection.Open();
                        // This is the total row count of PGEO_TIPOLINEA, taken before the rows are
                        // read.
                        count = Convert.ToInt64(countCmd.ExecuteScalar());
                        using (OleDbDataReader dataReader = command.ExecuteReader())
                        {
                            int tpliCodiceOrdinal = dataReader.GetOrdinal("TPLI_CODICE");
                            int tpliDenominazioneDeOrdinal = dataReader.GetOrdinal("TPLI_DENOMINAZIONE_DE");
                            int tpliDenominazioneItOrdinal = dataReader.GetOrdinal("TPLI_DENOMINAZIONE_IT");
                            int tpliIdOrdinal = dataReader.GetOrdinal("TPLI_ID");
                            int tpliRecordVerOrdinal = dataReader.GetOrdinal("TPLI_RECORD_VER");
                            while (dataReader.Read())
                            {
                                TItem tli = new TItem();
                                tli.SetCodiceWithoutStatusChange(dataReader.GetString(tpliCodiceOrdinal));
                                tli.SetDenominazioneDeWithoutStatusChange(dataReader.GetString(tpliDenominazioneDeOrdinal));
                                tli.SetDenominazioneItWithoutStatusChange(dataReader.GetString(tpliDenominazioneItOrdinal));
                                tli.SetIdWithoutStatusChange(dataReader.GetInt32(tpliIdOrdinal));
                                tli.SetRecordVerWithoutStatusChange(dataReader.GetInt32(tpliRecordVerOrdinal));
                                // Loaded entities are marked Unchanged so they do not look
                                // modified.
                                tli.Status = (EntityStatus.Unchanged);
                                result.Add(tli);
                            }

                            dataReader.Close();
                        }
                        connection.Close();
                    }
                }
            }
            catch (OleDbException oleDbException)
            {
                // On a true result the exception is rethrown; on false, the list built so far and
                // the count already read are returned.
                if (ExceptionPolicy.HandleException(oleDbException, "DataAccess"))
                {
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// Non-generic form of the filter-named read, closed over TipoLinea; it passes every
        /// argument through unchanged.
        /// </summary>
        public IList<TipoLinea> ReadTipoLineeByFilter(string codice, Nullable<long> fromIndex, Nullable<long> toIndex, IList<TipoLinea> result, out long count, ConnectionString connectionString)
        {
            return ReadTipoLineeByFilter<TipoLinea>(codice, fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Returns true when COUNT finds at least one row with this id. It returns false when none
        /// is found or when the policy swallows an exception.
        /// </summary>
        public bool ExistsTipoLinea(long id, ConnectionString connectionString)
        {
            bool result = false;

            // The id is formatted into the SQL as a number literal.
            OleDbCommand command = new OleDbCommand(String.Format(@"SELECT COUNT (1) FROM PGEO_TIPOLINEA WHERE TPLI_ID = {0};", id));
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
