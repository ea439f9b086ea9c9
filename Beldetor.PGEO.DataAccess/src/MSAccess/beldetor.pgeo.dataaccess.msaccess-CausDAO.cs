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
    /// Object that provides the CRUD operations of Caus entity using specified database library resources.
    /// </summary>
    public class CausDAO : ICausDAO, IDataAccess
    {
        /// <summary>
        /// Every call opens its own connection through the shared Utils helper. Nothing is pooled
        /// or kept in this class.
        /// </summary>
        private OleDbConnection GetConnection(ConnectionString connectionString)
        {
            return Utils.GetConnection(connectionString);
        }

        #region ReadCausaleById
        /// <summary>
        /// Reads from database a Causale entity with specified id.
        /// </summary>
        public Causale ReadCausaleById(System.Int64 id, ConnectionString connectionString)
        {
            // Non-generic entry point that reads into the base Causale type.
            return ReadCausaleById<Causale>(id, connectionString);
        }

        /// <summary>
        /// Reads from database a Causale entity with specified id.
        /// 
        /// <typeparam name ="TItem">A type derived from Causale in order to use specific customized instances.</typeparam>     
        /// </summary>
        public TItem ReadCausaleById<TItem>(System.Int64 id, ConnectionString connectionString) where TItem : Causale, new()
        {
            // Preparing the select query.
            OleDbCommand selectCommand = new OleDbCommand("SELECT CAUS_DENOMINAZIONE_DE, CAUS_DENOMINAZIONE_IT, CAUS_ID, CAUS_RECORD_VER FROM PGEO_CAUSALI WHERE CAUS_ID = " + id);
            DataAccessHelper.LogDbCommand(selectCommand.CommandText, new string[] { "DataAccess" }, selectCommand);

            // Stays null when no row has the id, or when a handled exception is swallowed.
            TItem causali = default(TItem);
            try
            {
                // The ambient transaction is suppressed so the read does not enlist in a caller's
                // transaction.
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
                            ("CAUS_DENOMINAZIONE_DE");
                            int iDenominazione_itColumn = dataReader.GetOrdinal
                            ("CAUS_DENOMINAZIONE_IT");
                            int iIdColumn = dataReader.GetOrdinal
                            ("CAUS_ID");
                            int iRecord_verColumn = dataReader.GetOrdinal
                            ("CAUS_RECORD_VER");
                            // If several rows matched, the last one read wins.
                            while (dataReader.Read())
                            {
                                causali = new TItem();
                                // GetString and GetInt32 throw on NULL, so all four columns are
                                // assumed non-null and the id and version are assumed to be
                                // 32-bit.
                                causali.SetDenominazioneDeWithoutStatusChange
                                (dataReader.GetString(iDenominazione_deColumn));
                                causali.SetDenominazioneItWithoutStatusChange
                                (dataReader.GetString(iDenominazione_itColumn));
                                causali.SetIdWithoutStatusChange
                                (dataReader.GetInt32(iIdColumn));
                                causali.SetRecordVerWithoutStatusChange
                                (dataReader.GetInt32(iRecord_verColumn));
                                // Initializing property status according to newly created entity state.
                                causali.Status = EntityStatus.Read;
                            }
                            dataReader.Close();
                        }
                        connection.Close();
                    }
                }
            }
            catch (OleDbException ex)
            {
                // When the policy returns false, the exception is swallowed and the method returns
                // null.
                if (ExceptionPolicy.HandleException(ex, "DataAccess"))
                {
                    throw;
                }
            }
            return causali;
        }
        #endregion

        #region ReadAllCausali
        /// <summary>
        /// Reads from database all Causale entities.
        /// </summary>
        public IList<Causale> ReadAllCausali(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<Causale> result, out Int64 count, ConnectionString connectionString)
        {
            // Non-generic entry point that reads into the base Causale type.
            return ReadAllCausali<Causale>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Reads from database all Causale entities.
        /// 
        /// if NOT null indicates the index of the first item to load in out parameter result.
        /// if NOT null indicates the index of the next item after the last one to load in out parameter result.
        /// an input List instance or null.
        /// out parameter containing number of item effectevely loaded in result parameter.
        /// 
        /// 
        /// A result containing an IList with instances of Causale type.
        /// </summary>
        public IList<TItem> ReadAllCausali<TItem>(Nullable<Int64> fromIndex, Nullable<Int64> toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : Causale, new()
        {

            // Preparing the select query.
            OleDbCommand countCommand = new OleDbCommand(@"SELECT COUNT (1) FROM PGEO_CAUSALI;");
            OleDbCommand selectCommand;
            if (fromIndex.HasValue && toIndex.HasValue)
            {
                // Half-open range [fromIndex, toIndex). For example 10 and 15 gives toLoad 5: take
                // the first 15 ids ascending, then the last 5 of them, which are rows 11 to 15.
                long toLoad = toIndex.Value - fromIndex.Value;
                // Rows before fromIndex are filtered out by position, so a short last page keeps only
                // its own rows, and the output is ordered by id. A toLoad of zero or less produces an
                // invalid TOP. Paging only happens when both indexes are given.
                selectCommand = new OleDbCommand(String.Format(@"
    SELECT CAUS_DENOMINAZIONE_DE, CAUS_DENOMINAZIONE_IT, t.CAUS_ID, CAUS_RECORD_VER FROM (
    SELECT TOP {0} Caus_ID FROM (
    SELECT TOP {1} Caus_ID
    FROM PGEO_CAUSALI
    ORDER BY Caus_ID ASC) AS foo
    ORDER BY Caus_ID DESC) AS bar
    INNER JOIN PGEO_CAUSALI AS t ON bar.Caus_ID = t.Caus_ID
    WHERE (SELECT COUNT (1) FROM PGEO_CAUSALI AS c WHERE c.Caus_ID < t.Caus_ID) >= {2}
    ORDER BY t.Caus_ID ASC
    ", toLoad, toIndex, fromIndex));
            }
            else
            {
                // The full read has no ORDER BY, so the row order is not guaranteed.
                selectCommand = new OleDbCommand(@"
    SELECT
    CAUS_DENOMINAZIONE_DE, CAUS_DENOMINAZIONE_IT, CAUS_ID, CAUS_RECORD_VER
    FROM PGEO_CAUSALI");
            }
            DataAccessHelper.LogDbCommand(selectCommand.CommandText, new string[] { "DataAccess" }, selectCommand);

            // A caller-supplied list is appended to, not cleared.
            if (result == null)
            {
                result = new List<TItem>();
            }
            // count is assigned before the try, because a swallowed exception still leaves the
            // method normally.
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
                        // count is the table total, taken in a separate statement before the rows
                        // are read.
                        count = Convert.ToInt64(countCommand.ExecuteScalar());
                        using (OleDbDataReader dataReader = selectCommand.ExecuteReader())
                        {
                            int iDenominazione_deColumn = dataReader.GetOrdinal
                            ("CAUS_DENOMINAZIONE_DE");
                            int iDenominazione_itColumn = dataReader.GetOrdinal
                            ("CAUS_DENOMINAZIONE_IT");
                            int iIdColumn = dataReader.GetOrdinal
                            ("CAUS_ID");
                            int iRecord_verColumn = dataReader.GetOrdinal
                            ("CAUS_RECORD_VER");
                            while (dataReader.Read())
                            {
                                TItem causali = new TItem();
                                causali.SetDenominazioneDeWithoutStatusChange
                                (dataReader.GetString(iDenominazione_deColumn));
                                causali.SetDenominazioneItWithoutStatusChange
                                (dataReader.GetString(iDenominazione_itColumn));
                                causali.SetIdWithoutStatusChange
                                (dataReader.GetInt32(iIdColumn));
                                causali.SetRecordVerWithoutStatusChange
                                (dataReader.GetInt32(iRecord_verColumn));
                                // Initializing property status according to newly created entity state.
                                causali.Status = EntityStatus.Read;
                                result.Add(causali);
                            }
                            dataReader.Close();
                        }
                        connection.Close();
                    }
                }
            }
            catch (OleDbException ex)
            {
                // When the policy returns false, the partial list is returned without an error.
                if (ExceptionPolicy.HandleException(ex, "DataAccess"))
                {
                    throw;
                }
            }
            return result;
        }
		
		#endregion

        #region ExistsCausale
        /// <summary>
        /// Tests existance of a Causale entity with specified id.
        /// </summary>
        public bool ExistsCausale(System.Int64 id, ConnectionString connectionString)
        {
            bool found = false;
            // Preparing the select query.
            OleDbCommand selectCommand = new OleDbCommand(String.Format("SELECT COUNT (1) FROM PGEO_CAUSALI WHERE CAUS_ID = {0};", id));
            DataAccessHelper.LogDbCommand(selectCommand.CommandText, new string[] { "DataAccess" }, selectCommand);
            try
            {
                using (TransactionScope transaction = TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        selectCommand.Connection = connection;
                        connection.Open();
                        found = Convert.ToInt64(selectCommand.ExecuteScalar()) > 0;
                        connection.Close();
                    }
                }
            }
            catch (OleDbException ex)
            {
                // A swallowed error returns false, the same as a missing id.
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
