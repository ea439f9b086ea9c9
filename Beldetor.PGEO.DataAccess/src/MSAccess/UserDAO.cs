/*
 * Reads office-user rows from the PGEO_UTENTIUFFICIO table over OleDb and turns each row into a
 * UtenteUfficio, or a subtype the caller picks. The list reads run two commands on one connection:
 * a COUNT of every matching row, then the data query, which may return just one page. Every method
 * builds its commands and logs them before it opens a connection obtained from Utils. The work
 * runs with any ambient transaction suppressed. OleDb errors go to the exception-handling policy,
 * which decides whether to rethrow them or return what was read so far.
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
    /// Holds no state, so each call builds its own commands and connection.
    /// </summary>
    public class UserDAO : IUserDAO
    {
        #region IUserDAO Members

        /// <summary>
        /// The users of office ufficio whose name matches nominativo with LIKE, any case (a null
        /// nominativo matches every name); the count covers every matching user.
        /// </summary>
        public IList<TItem> ReadUtentiUfficioByFilter<TItem>(string nominativo
            , long ufficio
            , long? fromIndex
            , long? toIndex
            , IList<TItem> result
            , out long count
            , ConnectionString connectionString) where TItem : UtenteUfficio, new()
        {                        
            // The count always covers every matching row, independent of paging, so callers can
            // size a pager while receiving only one page of rows.
            const string filter = "((@PVAR_NOMINAT IS NULL) OR (UCase(USER_NOMINATIVO) LIKE UCase(@PVAR_NOMINAT))) AND (USER_UFFI_ID=@PVAR_UFFI_ID)";
            // The count is built from the same filter text as the data query, so the total and the
            // page always select the same users.
            OleDbCommand countCommand
                = new OleDbCommand("SELECT COUNT (1) FROM PGEO_UTENTIUFFICIO WHERE " + filter + ";");

            OleDbCommand dataCommand;

            // Paging applies only when both bounds are given; if either one is null, every
            // matching row is returned with no ORDER BY.
            if (fromIndex != null && toIndex != null)
            {
                 // The page is taken as those of the first toIndex rows in User_ID order that have
                 // at least fromIndex rows before them; e.g. fromIndex 20, toIndex 30 gives TOP 30
                 // ascending, then those past the 20th, so rows 21 to 30; a last page holds only the
                 // rows that exist. fromIndex is exclusive.
                 long offset = (long)toIndex - (long)fromIndex;
                                 
                // The bounds are written into the SQL text as numbers; only the filter values
                // travel as parameters. Joining back to PGEO_UTENTIUFFICIO on the chosen User_ID
                // values fetches the full columns, and the outer ORDER BY puts the page in
                // ascending id order again.
                dataCommand
                    = new OleDbCommand(string.Format(@"
    SELECT t.USER_ID, USER_LAST_ACCESS, USER_NOMINATIVO, USER_PWD, USER_RECORD_VER, USER_UFFI_ID FROM (
    SELECT foo.User_ID FROM (
    SELECT TOP {1} User_ID
    FROM PGEO_UTENTIUFFICIO
    WHERE {3}
    ORDER BY User_ID ASC) AS foo
    WHERE (SELECT COUNT (1) FROM PGEO_UTENTIUFFICIO AS c WHERE c.User_ID < foo.User_ID AND {3}) >= {2}) AS bar
    INNER JOIN PGEO_UTENTIUFFICIO AS t ON bar.User_ID = t.User_ID
    ORDER BY t.User_ID ASC
    ", offset, toIndex, fromIndex, filter));
            }
            else
            {
                // This query has no ORDER BY, so the row order is whatever the engine returns.
                dataCommand
                    = new OleDbCommand(@"
    SELECT
    USER_ID, USER_LAST_ACCESS, USER_NOMINATIVO, USER_PWD, USER_RECORD_VER, USER_UFFI_ID
    FROM PGEO_UTENTIUFFICIO WHERE " + filter);
            }

            // Each command gets its own parameters, in the order the placeholders first appear.
            foreach (OleDbCommand command in new OleDbCommand[] { countCommand, dataCommand })
            {
                OleDbParameter p = new OleDbParameter("PVAR_NOMINAT", OleDbType.VarChar);
                // A null name is sent as DBNull, so "@PVAR_NOMINAT IS NULL" holds and the LIKE
                // test drops out of the filter.
                p.Value = nominativo == null ? (object)DBNull.Value : nominativo;
                command.Parameters.Add(p);
                p = new OleDbParameter("PVAR_UFFI_ID", OleDbType.BigInt);
                p.Value = ufficio;
                command.Parameters.Add(p);
            }

            // Only the data command is logged; the count command runs without a log entry.
            DataAccessHelper.LogDbCommand(dataCommand.CommandText, new string[] { LoggingCategory.DataAccess.ToString() }, dataCommand);

            // A list passed in is appended to and never cleared; e.g. a list already holding 5
            // items plus 10 read rows comes back with 15, while count still reports only the
            // query's total.
            if (result == null)
            {
                result = new List<TItem>();
            }
            // count is set before the try block, so the out value is defined even when the handler
            // swallows an error.
            count = 0;

            try
            {
                // Suppressing the ambient transaction keeps these reads out of any transaction the
                // caller has open.
                using (TransactionScopeFactory.Create(System.Transactions.TransactionScopeOption.Suppress))
                {
                    // One connection serves both commands; the count runs first, then the reader,
                    // and the using block disposes the connection if either one fails.
                    using (OleDbConnection oledbConnection = GetConnection(connectionString))
                    {
                        countCommand.Connection = oledbConnection;
                        dataCommand.Connection = oledbConnection;

                        oledbConnection.Open();

                        // Convert.ToInt64 accepts whatever numeric type the provider returns for
                        // COUNT.
                        count = Convert.ToInt64(countCommand.ExecuteScalar());

                        using (OleDbDataReader reader = dataCommand.ExecuteReader())
                        {
                            // Column ordinals are looked up once, before the loop, rather than by
                            // name for every row.
                            int idIdx = reader.GetOrdinal("USER_ID");
                            int lastAccessIdx = reader.GetOrdinal("USER_LAST_ACCESS");
                            int nominativoIdx = reader.GetOrdinal("USER_NOMINATIVO");
                            int pwdIdx = reader.GetOrdinal("USER_PWD");
                            int recordVerIdx = reader.GetOrdinal("USER_RECORD_VER");
                            int uffiIdIdx = reader.GetOrdinal("USER_UFFI_ID");

                            while (reader.Read())
                            {
                                TItem item = new TItem();

                                // The fields are filled through the WithoutStatusChange setters;
                                // Status is then set to Unmodified, so a freshly loaded item does
                                // not count as changed.
                                item.SetIdWithoutStatusChange(reader.GetString(idIdx));
                                // A NULL last-access value becomes a null DateTime?; the other
                                // columns are read with no NULL check.
                                item.SetLastAccessWithoutStatusChange(!reader.IsDBNull(lastAccessIdx) ? (DateTime?)reader.GetDateTime(lastAccessIdx) : null);
                                item.SetNominativoWithoutStatusChange(reader.GetString(nominativoIdx));
                                item.SetPwdWithoutStatusChange(reader.GetString(pwdIdx));
                                item.SetRecordVerWithoutStatusChange(reader.GetInt32(recordVerIdx));
                                item.SetUffiIdWithoutStatusChange(reader.GetInt32(uffiIdIdx));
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
                // The policy for the DataAccess category returns true when the exception should be
                // rethrown. When it returns false, the method goes on and returns the rows added
                // before the failure, with whatever count was reached.
                if (ExceptionPolicy.HandleException(exc, LoggingCategory.DataAccess.ToString()))
                {
                    throw;
                }
            }

            return result;
        }

        private OleDbConnection GetConnection(ConnectionString connectionString)
        {
            return Utils.GetConnection(connectionString);
        }

        /// <summary>
        /// Non-generic entry point that fixes TItem to UtenteUfficio.
        /// </summary>
        public UtenteUfficio ReadUtenteUfficioById(string id, ConnectionString connectionString)
        {
            return ReadUtenteUfficioById<UtenteUfficio>(id, connectionString);
        }

        /// <summary>
        /// Returns the user whose USER_ID equals id, or null when no row matches.
        /// </summary>
        public TItem ReadUtenteUfficioById<TItem>(string id, ConnectionString connectionString) where TItem : UtenteUfficio, new()
        {
            OleDbCommand command
                = new OleDbCommand("SELECT USER_ID, USER_LAST_ACCESS, USER_NOMINATIVO, USER_PWD, USER_RECORD_VER, USER_UFFI_ID FROM PGEO_UTENTIUFFICIO WHERE USER_ID = ?");
            // OleDb binds "?" placeholders by position, so the parameter name here serves only for
            // reading and logging.
            command.Parameters.AddWithValue("@USER_ID", id);

            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { LoggingCategory.DataAccess.ToString() }, command);            

            // Stays null when the reader returns no row or when the handler swallows an OleDb
            // error.
            TItem result = null;

            try
            {
                using (TransactionScopeFactory.Create(System.Transactions.TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection oledbConnection = GetConnection(connectionString))
                    {
                        command.Connection = oledbConnection;

                        oledbConnection.Open();

                        bool onlyOneLoop = true;

                        using (OleDbDataReader reader = command.ExecuteReader())
                        {
                            if (!onlyOneLoop)
                            {
                                throw new ResultSetExceedsExpectedSizeException();
                            }

                            int idIdx = reader.GetOrdinal("USER_ID");
                            int lastAccessIdx = reader.GetOrdinal("USER_LAST_ACCESS");
                            int nominativoIdx = reader.GetOrdinal("USER_NOMINATIVO");
                            int pwdIdx = reader.GetOrdinal("USER_PWD");
                            int recordVerIdx = reader.GetOrdinal("USER_RECORD_VER");
                            int uffiIdIdx = reader.GetOrdinal("USER_UFFI_ID");

                            // Each row read replaces result with a new item, so the item returned
                            // is built from the last row read.
                            while (reader.Read())
                            {
                                result = new TItem();

                                result.SetIdWithoutStatusChange(reader.GetString(idIdx));
                                result.SetLastAccessWithoutStatusChange(!reader.IsDBNull(lastAccessIdx) ? (DateTime?)reader.GetDateTime(lastAccessIdx) : null);
                                result.SetNominativoWithoutStatusChange(reader.GetString(nominativoIdx));
                                result.SetPwdWithoutStatusChange(reader.GetString(pwdIdx));
                                result.SetRecordVerWithoutStatusChange(reader.GetInt32(recordVerIdx));
                                result.SetUffiIdWithoutStatusChange(reader.GetInt32(uffiIdIdx));                                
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
                if (ExceptionPolicy.HandleException(exc, LoggingCategory.DataAccess.ToString()))
                {
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// Non-generic entry point that fixes TItem to UtenteUfficio.
        /// </summary>
        public IList<UtenteUfficio> ReadAllUtentiUfficio(long? fromIndex, long? toIndex, IList<UtenteUfficio> result, out long count, ConnectionString connectionString)
        {
            return ReadAllUtentiUfficio<UtenteUfficio>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Same flow as the filtered read but with no WHERE clause: count is the size of the whole
        /// table, and the rows are optionally paged by User_ID.
        /// </summary>
        public IList<TItem> ReadAllUtentiUfficio<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : UtenteUfficio, new()
        {
            
            // This count has no parameters, so no parameter binding follows for either command.
            OleDbCommand countCommand
                = new OleDbCommand("SELECT COUNT (1) FROM PGEO_UTENTIUFFICIO;");

            OleDbCommand dataCommand;

            if (fromIndex != null && toIndex != null)
            {
                 // Same paging as the filtered read; e.g. fromIndex 0, toIndex 10 yields
                 // the first 10 rows by User_ID.
                 long offset = (long)toIndex - (long)fromIndex;

                dataCommand
                    = new OleDbCommand(string.Format(@"
    SELECT t.USER_ID, USER_LAST_ACCESS, USER_NOMINATIVO, USER_PWD, USER_RECORD_VER, USER_UFFI_ID FROM (
    SELECT foo.User_ID FROM (
    SELECT TOP {1} User_ID
    FROM PGEO_UTENTIUFFICIO
    ORDER BY User_ID ASC) AS foo
    WHERE (SELECT COUNT (1) FROM PGEO_UTENTIUFFICIO AS c WHERE c.User_ID < foo.User_ID) >= {2}) AS bar
    INNER JOIN PGEO_UTENTIUFFICIO AS t ON bar.User_ID = t.User_ID
    ORDER BY t.User_ID ASC
    ", offset, toIndex, fromIndex));
            }
            else
            {
                // Without both bounds the whole table is returned, in no stated order.
                dataCommand
                    = new OleDbCommand(@"
    SELECT
    USER_ID, USER_LAST_ACCESS, USER_NOMINATIVO, USER_PWD, USER_RECORD_VER, USER_UFFI_ID
    FROM PGEO_UTENTIUFFICIO");
            }

            DataAccessHelper.LogDbCommand(dataCommand.CommandText, new string[] { LoggingCategory.DataAccess.ToString() }, dataCommand);

            // As in the filtered read, rows are appended to any list the caller passes in.
            if (result == null)
            {
                result = new List<TItem>();
            }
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

                        // The table total is taken before the rows are read, on the same open
                        // connection.
                        count = Convert.ToInt64(countCommand.ExecuteScalar());

                        using (OleDbDataReader reader = dataCommand.ExecuteReader())
                        {
                            int idIdx = reader.GetOrdinal("USER_ID");
                            int lastAccessIdx = reader.GetOrdinal("USER_LAST_ACCESS");
                            int nominativoIdx = reader.GetOrdinal("USER_NOMINATIVO");
                            int pwdIdx = reader.GetOrdinal("USER_PWD");
                            int recordVerIdx = reader.GetOrdinal("USER_RECORD_VER");
                            int uffiIdIdx = reader.GetOrdinal("USER_UFFI_ID");

                            while (reader.Read())
                            {
                                TItem item = new TItem();

                                item.SetIdWithoutStatusChange(reader.GetString(idIdx));
                                item.SetLastAccessWithoutStatusChange(!reader.IsDBNull(lastAccessIdx) ? (DateTime?)reader.GetDateTime(lastAccessIdx) : null);
                                item.SetNominativoWithoutStatusChange(reader.GetString(nominativoIdx));
                                item.SetPwdWithoutStatusChange(reader.GetString(pwdIdx));
                                item.SetRecordVerWithoutStatusChange(reader.GetInt32(recordVerIdx));
                                item.SetUffiIdWithoutStatusChange(reader.GetInt32(uffiIdIdx));
                                // Marked Unmodified after loading, so callers see a clean entity.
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
                // A rethrow here ends the call. A swallowed error returns the partly filled list.
                if (ExceptionPolicy.HandleException(exc, LoggingCategory.DataAccess.ToString()))
                {
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// Non-generic entry point that fixes TItem to UtenteUfficio.
        /// </summary>
        public IList<UtenteUfficio> ReadUtentiUfficioByFilter(string nominativo, long ufficio, long? fromIndex, long? toIndex, IList<UtenteUfficio> result, out long count, ConnectionString connectionString)
        {
            return ReadUtentiUfficioByFilter<UtenteUfficio>(nominativo, ufficio, fromIndex, toIndex, result, out count, connectionString);
        }                

        /// <summary>
        /// Reports whether any row has the given USER_ID by counting matches instead of reading the
        /// row.
        /// </summary>
        public bool ExistsUtenteUfficio(string id, ConnectionString connectionString)
        {
            // Stays false if the count is never read, e.g. when the handler swallows an OleDb
            // error.
            bool result = false;

            OleDbCommand command
                = new OleDbCommand(
                    "SELECT COUNT (1) FROM PGEO_UTENTIUFFICIO WHERE USER_ID = ?;");
            command.Parameters.AddWithValue("@USER_ID", id);

            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { LoggingCategory.DataAccess.ToString() }, command);

            try
            {
                using (TransactionScopeFactory.Create(System.Transactions.TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection oledbConnection = GetConnection(connectionString))
                    {
                        command.Connection = oledbConnection;

                        oledbConnection.Open();

                        // Any count above zero means the id exists, so duplicate ids still give
                        // true.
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
