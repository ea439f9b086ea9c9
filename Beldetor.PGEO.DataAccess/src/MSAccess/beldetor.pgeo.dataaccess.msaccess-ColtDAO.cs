/*
 * Reads Colture entities from the PGEO_COLTURE table over OleDb in four ways: by id, as a whole or
 * paged list, as a list restricted by the tipo particella and flag redditti columns, and as an
 * existence test. Each public read opens its own connection inside a scope created with
 * TransactionScopeOption.Suppress, logs its select command, runs it, and builds a new TItem from
 * each row through the WithoutStatusChange setters before setting Status to Read. The list reads
 * first run a COUNT on the same connection, return that total through count, and append the page's
 * rows to the caller's list. Paging uses nested TOP subqueries. The filtered read binds its values
 * as positional ? parameters, which AddFilterParameters adds in the order the placeholders appear.
 * An OleDbException goes to the Enterprise Library policy named DataAccess, which decides whether
 * it is rethrown or the partial result is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.OleDb;
using Beldetor.Base.DataAccess;
using Beldetor.Base.Entities;
using Beldetor.Base.Utils;
using System.Transactions;
using Beldetor.Base.DataAccess.Exceptions;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.PGEO.DataAccess;
using System.Data;
using Beldetor.PGEO.DataAccessInterface;    

namespace Beldetor.PGEO.DataAccess.MSAccess
{
    /// <summary>
    /// Object that provides the CRUD operations of Colt entity using specified database library resources.
    /// </summary>
    public class ColtDAO : IColtDAO, IDataAccess
    {
        #region ReadColturesByFilter

        /// <summary>
        /// Filtered read: a non-null tipoParticella or flagRedditti restricts both queries to rows
        /// with that value. count is the total number of matching rows of PGEO_COLTURE, not the
        /// number of rows added to result.
        /// </summary>
        public IList<TItem> ReadColturesByFilter<TItem>(String tipoParticella, String flagRedditti, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : Colture, new()
        {
            // Preparing the select query. A null filter value leaves its column unrestricted.
            String filter = " WHERE 1 = 1";
            // Each non-null argument appends one ? placeholder, tipo particella first. With both
            // arguments null the filter is only WHERE 1 = 1, which still lets the paged query
            // append its own AND condition after it.
            if (tipoParticella != null)
            {
                filter += " AND COLT_TIPO_PARTICELLA = ?";
            }
            if (flagRedditti != null)
            {
                filter += " AND COLT_FLAG_REDDITI = ?";
            }
            OleDbCommand countCommand = new OleDbCommand(@"SELECT COUNT (1) FROM PGEO_COLTURE" + filter + ";");
            // Parameters belong to a single command, so the count command needs its own values,
            // added in the same order as its placeholders.
            AddFilterParameters(countCommand, tipoParticella, flagRedditti);
            OleDbCommand selectCommand;
            // Paging applies only when both indexes have values. If either one is null, every
            // matching row is loaded.
            if (fromIndex.HasValue && toIndex.HasValue)
            {
                // Example with 25 matching rows, fromIndex 20 and toIndex 30. toLoad is 10. The
                // inner TOP 30 returns all 25 ids, and the descending TOP 10 keeps the 16th to
                // 25th. The count test keeps only ids with at least 20 smaller matching ids, the
                // 21st to 25th, so five rows come back.
                long toLoad = toIndex.Value - fromIndex.Value;
                // Nested TOP with opposite orderings is used for paging because the query offers
                // no row offset. Rows positioned before fromIndex among the matching rows are
                // dropped, so a last page past the row count holds only the remaining rows, and the
                // page is ordered by id. toLoad, toIndex and fromIndex are formatted straight into
                // the SQL, and a TOP value of zero or less is rejected by the database.
                selectCommand = new OleDbCommand(String.Format(@"
    SELECT COLT_DENOMINAZIONE_DE, COLT_DENOMINAZIONE_IT, COLT_FLAG_REDDITI, t.COLT_ID, COLT_RECORD_VER, COLT_TIPO_PARTICELLA FROM (
    SELECT TOP {0} Colt_ID FROM (
    SELECT TOP {1} Colt_ID
    FROM PGEO_COLTURE{3}
    ORDER BY Colt_ID ASC) AS foo
    ORDER BY Colt_ID DESC) AS bar
    INNER JOIN PGEO_COLTURE AS t ON bar.Colt_ID = t.Colt_ID
    WHERE (SELECT COUNT (1) FROM PGEO_COLTURE AS r{3} AND r.Colt_ID < bar.Colt_ID) >= {2}
    ORDER BY t.Colt_ID ASC
    ", toLoad, toIndex, fromIndex, filter));
                // The filter text is formatted into this query twice, first in the inner TOP
                // subquery and then in the counting subquery, so its values are added twice in
                // that textual order. With both filters set, the four placeholders take tipo,
                // flag, tipo, flag.
                AddFilterParameters(selectCommand, tipoParticella, flagRedditti);
                AddFilterParameters(selectCommand, tipoParticella, flagRedditti);
            }
            else
            {
                selectCommand = new OleDbCommand(@"
    SELECT
    COLT_DENOMINAZIONE_DE, COLT_DENOMINAZIONE_IT, COLT_FLAG_REDDITI, COLT_ID, COLT_RECORD_VER, COLT_TIPO_PARTICELLA
    FROM PGEO_COLTURE" + filter);
                // The unpaged query holds the filter only once, so it gets a single set of values.
                AddFilterParameters(selectCommand, tipoParticella, flagRedditti);
            }
            // Only the select command is passed to the logger. The count command runs without
            // being logged.
            DataAccessHelper.LogDbCommand(selectCommand.CommandText, new string[] { "DataAccess" }, selectCommand);

            // A caller-supplied list is appended to, not cleared, so any rows already in it stay
            // in the returned list ahead of the new ones.
            if (result == null)
            {
                result = new List<TItem>();
            }
            // count is set before the try so the out parameter has a value even when the policy
            // swallows an OleDb error. It stays 0 if the failure happens before the count query
            // returns.
            count = 0;
            try
            {
                // The scope is created with TransactionScopeOption.Suppress, so the count and the
                // select run outside any ambient transaction the caller holds.
                using (TransactionScope transaction = TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        countCommand.Connection = connection;
                        selectCommand.Connection = connection;
                        connection.Open();
                        // The total is read as a separate statement before the page query, on the
                        // same open connection.
                        count = Convert.ToInt64(countCommand.ExecuteScalar());
                        using (OleDbDataReader dataReader = selectCommand.ExecuteReader())
                        {
                            int iDenominazione_deColumn = dataReader.GetOrdinal
                            ("COLT_DENOMINAZIONE_DE");
                            int iDenominazione_itColumn = dataReader.GetOrdinal
                            ("COLT_DENOMINAZIONE_IT");
                            int iFlag_redditiColumn = dataReader.GetOrdinal
                            ("COLT_FLAG_REDDITI");
                            int iIdColumn = dataReader.GetOrdinal
                            ("COLT_ID");
                            int iRecord_verColumn = dataReader.GetOrdinal
                            ("COLT_RECORD_VER");
                            int iTipo_particellaColumn = dataReader.GetOrdinal
                            ("COLT_TIPO_PARTICELLA");
                            // Column ordinals are looked up by name once before the loop, so the
                            // order of the select list does not matter. Each row produces a fresh
                            // TItem.
                            while (dataReader.Read())
                            {
                                TItem colture = new TItem();
                                colture.SetDenominazioneDeWithoutStatusChange
                                (dataReader.GetString(iDenominazione_deColumn));
                                colture.SetDenominazioneItWithoutStatusChange
                                (dataReader.GetString(iDenominazione_itColumn));
                                colture.SetFlagRedditiWithoutStatusChange
                                (dataReader.GetString(iFlag_redditiColumn));
                                colture.SetIdWithoutStatusChange
                                (dataReader.GetInt32(iIdColumn));
                                colture.SetRecordVerWithoutStatusChange
                                (dataReader.GetInt32(iRecord_verColumn));
                                // Only this column is tested for DBNull. The other columns must
                                // hold values: GetString or GetInt32 on a null throws
                                // InvalidCastException, and the catch below handles only
                                // OleDbException.
                                colture.SetTipoParticellaWithoutStatusChange
                                (dataReader.IsDBNull(iTipo_particellaColumn) ? null : dataReader.GetString(iTipo_particellaColumn));
                                // Initializing property status according to newly created entity state.
                                colture.Status = EntityStatus.Read;
                                result.Add(colture);
                            }
                            dataReader.Close();
                        }
                        connection.Close();
                    }
                }
            }
            catch (OleDbException ex)
            {
                // HandleException applies the DataAccess policy and returns true when the policy
                // asks for a rethrow. The bare throw keeps the original stack trace. When it
                // returns false, execution falls through and returns the rows already added.
                if (ExceptionPolicy.HandleException(ex, "DataAccess"))
                {
                    throw;
                }
            }
            return result;
        }
        /// <summary>
        /// Each public method gets a new connection here and disposes it in its own using block, so
        /// calls share no connection.
        /// </summary>
        private OleDbConnection GetConnection(ConnectionString connectionString)
        {
            return Utils.GetConnection(connectionString);
        }
        /// <summary>
        /// Adds one value for each non-null argument, always tipo particella before flag redditti,
        /// which is the order in which the filter string appends its placeholders. OleDb ignores
        /// the "?" names and binds by position, so the call order alone ties each value to its
        /// placeholder.
        /// </summary>
        private static void AddFilterParameters(OleDbCommand command, String tipoParticella, String flagRedditti)
        {
            if (tipoParticella != null)
            {
                command.Parameters.AddWithValue("?", tipoParticella);
            }
            if (flagRedditti != null)
            {
                command.Parameters.AddWithValue("?", flagRedditti);
            }
        }
        #endregion

        #region ReadColtureById
        /// <summary>
        /// Reads from database a Colture entity with specified id.
        /// </summary>
        public Colture ReadColtureById(System.Int64 id, ConnectionString connectionString)
        {
            // Fixes TItem to Colture, so the caller gets a plain Colture instance.
            return ReadColtureById<Colture>(id, connectionString);
        }

        /// <summary>
        /// Reads from database a Colture entity with specified id.
        /// 
        /// <typeparam name ="TItem">A type derived from Colture in order to use specific customized instances.</typeparam>     
        /// </summary>
        public TItem ReadColtureById<TItem>(System.Int64 id, ConnectionString connectionString) where TItem : Colture, new()
        {
            // Preparing the select query.
            OleDbCommand selectCommand = new OleDbCommand("SELECT COLT_DENOMINAZIONE_DE, COLT_DENOMINAZIONE_IT, COLT_FLAG_REDDITI, COLT_ID, COLT_RECORD_VER, COLT_TIPO_PARTICELLA FROM PGEO_COLTURE WHERE COLT_ID = " + id);
            DataAccessHelper.LogDbCommand(selectCommand.CommandText, new string[] { "DataAccess" }, selectCommand);

            // default(TItem) is null because TItem is a class, so an id with no row returns null
            // rather than throwing. The long id is concatenated into the SQL as a plain numeric
            // literal.
            TItem colture = default(TItem);
            try
            {
                using (TransactionScope transaction = TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        // Read operation can't be executed in a transaction.
                        selectCommand.Connection = connection;
                        connection.Open();
                        using (OleDbDataReader dataReader = selectCommand.ExecuteReader())
                        {
                            int iDenominazione_deColumn = dataReader.GetOrdinal
                            ("COLT_DENOMINAZIONE_DE");
                            int iDenominazione_itColumn = dataReader.GetOrdinal
                            ("COLT_DENOMINAZIONE_IT");
                            int iFlag_redditiColumn = dataReader.GetOrdinal
                            ("COLT_FLAG_REDDITI");
                            int iIdColumn = dataReader.GetOrdinal
                            ("COLT_ID");
                            int iRecord_verColumn = dataReader.GetOrdinal
                            ("COLT_RECORD_VER");
                            int iTipo_particellaColumn = dataReader.GetOrdinal
                            ("COLT_TIPO_PARTICELLA");
                            // If several rows share the id, each pass replaces colture, so the
                            // last row read is the one returned.
                            while (dataReader.Read())
                            {
                                colture = new TItem();
                                colture.SetDenominazioneDeWithoutStatusChange
                                (dataReader.GetString(iDenominazione_deColumn));
                                colture.SetDenominazioneItWithoutStatusChange
                                (dataReader.GetString(iDenominazione_itColumn));
                                colture.SetFlagRedditiWithoutStatusChange
                                (dataReader.GetString(iFlag_redditiColumn));
                                colture.SetIdWithoutStatusChange
                                (dataReader.GetInt32(iIdColumn));
                                colture.SetRecordVerWithoutStatusChange
                                (dataReader.GetInt32(iRecord_verColumn));
                                colture.SetTipoParticellaWithoutStatusChange
                                (dataReader.IsDBNull(iTipo_particellaColumn) ? null : dataReader.GetString(iTipo_particellaColumn));
                                // Initializing property status according to newly created entity state.
                                colture.Status = EntityStatus.Read;
                            }
                            dataReader.Close();
                        }
                        connection.Close();
                    }
                }
            }
            catch (OleDbException ex)
            {
                if (ExceptionPolicy.HandleException(ex, "DataAccess"))
                {
                    throw;
                }
            }
            // Returns null when no row matched, or when the policy swallowed an OleDb error before
            // any row was read.
            return colture;
        }
        #endregion

        #region ReadAllColtures
        /// <summary>
        /// Reads from database all Colture entities.
        /// </summary>
        public IList<Colture> ReadAllColtures(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<Colture> result, out Int64 count, ConnectionString connectionString)
        {
            return ReadAllColtures<Colture>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Reads from database all Colture entities.
        /// 
        /// if NOT null indicates the index of the first item to load in out parameter result.
        /// if NOT null indicates the index of the next item after the last one to load in out parameter result.
        /// an input List instance or null.
        /// out parameter containing number of item effectevely loaded in result parameter.
        /// 
        /// 
        /// A result containing an IList with instances of Colture type.
        /// </summary>
        public IList<TItem> ReadAllColtures<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : Colture, new()
        {

            // Preparing the select query.
            OleDbCommand countCommand = new OleDbCommand(@"SELECT COUNT (1) FROM PGEO_COLTURE;");
            OleDbCommand selectCommand;
            if (fromIndex.HasValue && toIndex.HasValue)
            {
                // Same half-open paging as the filtered read. For example fromIndex 0 and toIndex
                // 10 loads rows 1 to 10. Of the two full reads, only this method's adds ORDER BY.
                long toLoad = toIndex.Value - fromIndex.Value;
                selectCommand = new OleDbCommand(String.Format(@"
    SELECT COLT_DENOMINAZIONE_DE, COLT_DENOMINAZIONE_IT, COLT_FLAG_REDDITI, t.COLT_ID, COLT_RECORD_VER, COLT_TIPO_PARTICELLA FROM (
    SELECT TOP {0} Colt_ID FROM (
    SELECT TOP {1} Colt_ID
    FROM PGEO_COLTURE
    ORDER BY Colt_ID ASC) AS foo
    ORDER BY Colt_ID DESC) AS bar
    INNER JOIN PGEO_COLTURE AS t ON bar.Colt_ID = t.Colt_ID
    WHERE (SELECT COUNT (1) FROM PGEO_COLTURE AS r WHERE r.Colt_ID < bar.Colt_ID) >= {2}
    ", toLoad, toIndex, fromIndex));
            }
            else
            {
                selectCommand = new OleDbCommand(@"
    SELECT
    COLT_DENOMINAZIONE_DE, COLT_DENOMINAZIONE_IT, COLT_FLAG_REDDITI, COLT_ID, COLT_RECORD_VER, COLT_TIPO_PARTICELLA
    FROM PGEO_COLTURE ORDER BY Colt_ID ASC");
            }
            DataAccessHelper.LogDbCommand(selectCommand.CommandText, new string[] { "DataAccess" }, selectCommand);

            if (result == null)
            {
                result = new List<TItem>();
            }
            count = 0;
            try
            {
                using (TransactionScope transaction = TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        countCommand.Connection = connection;
                        selectCommand.Connection = connection;
                        connection.Open();
                        // The count is of the whole table and ignores fromIndex and toIndex. For
                        // example, a page from 0 to 10 of a 25-row table adds ten rows while count
                        // is 25.
                        count = Convert.ToInt64(countCommand.ExecuteScalar());
                        using (OleDbDataReader dataReader = selectCommand.ExecuteReader())
                        {
                            int iDenominazione_deColumn = dataReader.GetOrdinal
                            ("COLT_DENOMINAZIONE_DE");
                            int iDenominazione_itColumn = dataReader.GetOrdinal
                            ("COLT_DENOMINAZIONE_IT");
                            int iFlag_redditiColumn = dataReader.GetOrdinal
                            ("COLT_FLAG_REDDITI");
                            int iIdColumn = dataReader.GetOrdinal
                            ("COLT_ID");
                            int iRecord_verColumn = dataReader.GetOrdinal
                            ("COLT_RECORD_VER");
                            int iTipo_particellaColumn = dataReader.GetOrdinal
                            ("COLT_TIPO_PARTICELLA");
                            while (dataReader.Read())
                            {
                                TItem colture = new TItem();
                                colture.SetDenominazioneDeWithoutStatusChange
                                (dataReader.GetString(iDenominazione_deColumn));
                                colture.SetDenominazioneItWithoutStatusChange
                                (dataReader.GetString(iDenominazione_itColumn));
                                colture.SetFlagRedditiWithoutStatusChange
                                (dataReader.GetString(iFlag_redditiColumn));
                                colture.SetIdWithoutStatusChange
                                (dataReader.GetInt32(iIdColumn));
                                colture.SetRecordVerWithoutStatusChange
                                (dataReader.GetInt32(iRecord_verColumn));
                                colture.SetTipoParticellaWithoutStatusChange
                                (dataReader.IsDBNull(iTipo_particellaColumn) ? null : dataReader.GetString(iTipo_particellaColumn));
                                // Initializing property status according to newly created entity state.
                                colture.Status = EntityStatus.Read;
                                result.Add(colture);
                            }
                            dataReader.Close();
                        }
                        connection.Close();
                    }
                }
            }
            catch (OleDbException ex)
            {
                if (ExceptionPolicy.HandleException(ex, "DataAccess"))
                {
                    throw;
                }
            }
            return result;
        }
		
		#endregion

        #region ReadColturesByFilter
        /// <summary>
        /// Reads from database all Colture entities that match with given entity.
        /// </summary>
        public IList<Colture> ReadColturesByFilter(String tipoParticella, String flagRedditti, Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<Colture> result, out Int64 count, ConnectionString connectionString)
        {
            // Forwards every argument with TItem fixed to Colture, so filtering and paging behave
            // as in the generic method.
            return ReadColturesByFilter<Colture>(tipoParticella, flagRedditti, fromIndex, toIndex, result, out count, connectionString);
        }
        #endregion

        #region ExistsColture
        /// <summary>
        /// Tests existance of a Colture entity with specified id.
        /// </summary>
        public bool ExistsColture(System.Int64 id, ConnectionString connectionString)
        {
            // found stays false if the policy swallows an OleDb error, so a failed query reads the
            // same as a missing id.
            bool found = false;
            // Preparing the select query.
            OleDbCommand selectCommand = new OleDbCommand(String.Format("SELECT COUNT (1) FROM PGEO_COLTURE WHERE COLT_ID = {0};", id));
            DataAccessHelper.LogDbCommand(selectCommand.CommandText, new string[] { "DataAccess" }, selectCommand);
            try
            {
                using (TransactionScope transaction = TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        selectCommand.Connection = connection;
                        connection.Open();
                        // ExecuteScalar returns the COUNT as an object. Convert.ToInt64 turns it
                        // into a number, and any count above zero, such as 2 for an id stored
                        // twice, means found.
                        found = Convert.ToInt64(selectCommand.ExecuteScalar()) > 0;
                        connection.Close();
                    }
                }
            }
            catch (OleDbException ex)
            {
                if (ExceptionPolicy.HandleException(ex, "DataAccess"))
                {
                    throw;
                }
            }
            return found;
        }

        #endregion
    }
}
