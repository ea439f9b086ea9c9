/*
 * Reads municipality records from the PGEO_COMUNICATASTALI table of an Access database through OLE
 * DB and turns each row into a ComuneCatastale, or a subclass of it, marked PERSISTENT. Each
 * public read gets its own connection from GetConnection inside a scope created with the Suppress
 * option. It logs the command text, runs the command, and passes any OleDbException to the
 * DataAccess exception policy, rethrowing only when the policy says so. The list reads first run a
 * COUNT query on the same connection and return that total through the out parameter. The
 * non-generic methods forward to the generic ones with TItem fixed to ComuneCatastale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Transactions;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Entities;
using Beldetor.Base.Utils;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Transversal;

namespace Beldetor.PGEO.DataAccess.MSAccess 
{
    /// <summary>
    /// Has no fields; every method builds its own commands and connection, so calls share no state.
    /// </summary>
    public class ComuDAO : IComuDAO, IDataAccess
    {
        /// <summary>
        /// Returns the municipalities that match every non-null filter, appended to result, and
        /// sets count to the number of all matching rows, not only the rows on the page. Paging
        /// applies only when both fromIndex and toIndex are given; if either is null, every
        /// matching row is read.
        /// </summary>
        public IList<TItem> ReadComuniCatastaliByFilter<TItem> (
            String denominazioneDe, 
            String denominazioneIt, 
            Int32? codiceDistrettoEstimo, 
            String provinceId, 
            DaoSortingSetReadComuniCatastaliByFilter sortingSet,
            Int64? fromIndex, Int64? toIndex,
            IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : ComuneCatastale, new()
        {
            // Reused for each parameter object created below.
            OleDbParameter p;

            // A null filter is sent as DBNull, so its "@X IS NULL" test is true and that condition
            // drops out. For example, with only provinceId set, the query filters on COMU_PROV_ID
            // alone. The name filters apply UCase to both sides, so LIKE ignores case, and any
            // wildcards must be in the caller's string.
            OleDbCommand countCommand = new OleDbCommand(
@"SELECT COUNT (1) FROM PGEO_COMUNICATASTALI
                WHERE (((@PVAR_DEN_DE IS NULL) OR (UCase(COMU_DENOMINAZIONE_DE) LIKE UCase(@PVAR_DEN_DE))) AND ((@PVAR_DEN_IT IS NULL) OR (UCase(COMU_DENOMINAZIONE_IT) LIKE UCase(@PVAR_DEN_IT))) AND ((@PVAR_CODICE IS NULL) OR (COMU_CODICE_DISTRETTO_ESTIMO=@PVAR_CODICE)) AND ((@PVAR_PROV_ID IS NULL) OR (COMU_PROV_ID=@PVAR_PROV_ID)))");

            // The count command and the data command each get their own parameter objects, because
            // an OleDbParameter can belong to only one parameter collection. Both sets are added
            // in the order the names first appear in the SQL.
            p = new OleDbParameter("PVAR_DEN_DE", OleDbType.VarChar);
            p.Value = (denominazioneDe==null ? (Object) DBNull.Value : (Object) denominazioneDe);
            countCommand.Parameters.Add(p);

            p = new OleDbParameter("PVAR_DEN_IT", OleDbType.VarChar);
            p.Value = (denominazioneIt==null ? (Object) DBNull.Value : (Object) denominazioneIt);
            countCommand.Parameters.Add(p);

            p = new OleDbParameter("PVAR_CODICE", OleDbType.BigInt);
            p.Value = (codiceDistrettoEstimo==null ? (Object) DBNull.Value : (Object) codiceDistrettoEstimo);
            countCommand.Parameters.Add(p);

            p = new OleDbParameter("PVAR_PROV_ID", OleDbType.VarChar);
            p.Value = (provinceId==null ? (Object) DBNull.Value : (Object) provinceId);
            countCommand.Parameters.Add(p);

            OleDbCommand command;
            if (fromIndex != null && toIndex != null)
            {
                // sortingSet only picks the name column in the final ORDER BY. The query texts in
                // each pair are otherwise identical.
                if (sortingSet == DaoSortingSetReadComuniCatastaliByFilter.COMU_COMUNE_DE)
                {
                    // Paging uses nested TOP clauses. The inner query takes the first toIndex ids
                    // in ascending Comu_ID order, the middle query keeps the highest ntoreturn of
                    // those, and the join fetches their full rows. With fromIndex 20 and toIndex
                    // 30, ntoreturn is 10 and the page holds rows 21 to 30 by Comu_ID. The page is
                    // chosen by Comu_ID, so the name ordering only sorts rows within that page.
                    Int64 ntoreturn = toIndex.Value - fromIndex.Value;
                    command = new OleDbCommand(String.Format(@"
    SELECT COMU_CODICE_DISTRETTO_ESTIMO, COMU_DENOMINAZIONE_DE, COMU_DENOMINAZIONE_IT, t.COMU_ID, COMU_PROV_ID, COMU_RECORD_VER FROM (
        SELECT TOP {0} Comu_ID FROM 
            (
            SELECT TOP {1} Comu_ID
            FROM PGEO_COMUNICATASTALI
             WHERE (((@PVAR_DEN_DE IS NULL) OR (UCase(COMU_DENOMINAZIONE_DE) LIKE UCase(@PVAR_DEN_DE))) AND ((@PVAR_DEN_IT IS NULL) OR (UCase(COMU_DENOMINAZIONE_IT) LIKE UCase(@PVAR_DEN_IT))) AND ((@PVAR_CODICE IS NULL) OR (COMU_CODICE_DISTRETTO_ESTIMO=@PVAR_CODICE)) AND ((@PVAR_PROV_ID IS NULL) OR (COMU_PROV_ID=@PVAR_PROV_ID)))
            ORDER BY Comu_ID ASC) AS foo
        ORDER BY Comu_ID DESC) AS bar
    INNER JOIN PGEO_COMUNICATASTALI AS t ON bar.Comu_ID = t.Comu_ID
    ORDER BY COMU_DENOMINAZIONE_IT
    ", ntoreturn, toIndex));

                }
                else
                {
    Int64 ntoreturn = toIndex.Value - fromIndex.Value;
                    command = new OleDbCommand(String.Format(@"
    SELECT COMU_CODICE_DISTRETTO_ESTIMO, COMU_DENOMINAZIONE_DE, COMU_DENOMINAZIONE_IT, t.COMU_ID, COMU_PROV_ID, COMU_RECORD_VER FROM (
        SELECT TOP {0} Comu_ID FROM 
            (
            SELECT TOP {1} Comu_ID
            FROM PGEO_COMUNICATASTALI
             WHERE (((@PVAR_DEN_DE IS NULL) OR (UCase(COMU_DENOMINAZIONE_DE) LIKE UCase(@PVAR_DEN_DE))) AND ((@PVAR_DEN_IT IS NULL) OR (UCase(COMU_DENOMINAZIONE_IT) LIKE UCase(@PVAR_DEN_IT))) AND ((@PVAR_CODICE IS NULL) OR (COMU_CODICE_DISTRETTO_ESTIMO=@PVAR_CODICE)) AND ((@PVAR_PROV_ID IS NULL) OR (COMU_PROV_ID=@PVAR_PROV_ID)))
            ORDER BY Comu_ID ASC) AS foo
        ORDER BY Comu_ID DESC) AS bar
    INNER JOIN PGEO_COMUNICATASTALI AS t ON bar.Comu_ID = t.Comu_ID
    ORDER BY COMU_DENOMINAZIONE_DE
    ", ntoreturn, toIndex));
                }
            }
            else
            {
                // Without paging, the whole filtered set comes back in one query, ordered by the
                // chosen name column.
                if (sortingSet == DaoSortingSetReadComuniCatastaliByFilter.COMU_COMUNE_DE)
                {
                    command = new OleDbCommand(@"
    SELECT
    COMU_CODICE_DISTRETTO_ESTIMO, COMU_DENOMINAZIONE_DE, COMU_DENOMINAZIONE_IT, COMU_ID, COMU_PROV_ID, COMU_RECORD_VER
    FROM PGEO_COMUNICATASTALI
                WHERE (((@PVAR_DEN_DE IS NULL) OR (UCase(COMU_DENOMINAZIONE_DE) LIKE UCase(@PVAR_DEN_DE))) AND ((@PVAR_DEN_IT IS NULL) OR (UCase(COMU_DENOMINAZIONE_IT) LIKE UCase(@PVAR_DEN_IT))) AND ((@PVAR_CODICE IS NULL) OR (COMU_CODICE_DISTRETTO_ESTIMO=@PVAR_CODICE)) AND ((@PVAR_PROV_ID IS NULL) OR (COMU_PROV_ID=@PVAR_PROV_ID)))
    ORDER BY COMU_DENOMINAZIONE_IT");
                }
                else
                {
                    command = new OleDbCommand(@"
    SELECT
    COMU_CODICE_DISTRETTO_ESTIMO, COMU_DENOMINAZIONE_DE, COMU_DENOMINAZIONE_IT, COMU_ID, COMU_PROV_ID, COMU_RECORD_VER
    FROM PGEO_COMUNICATASTALI
                WHERE (((@PVAR_DEN_DE IS NULL) OR (UCase(COMU_DENOMINAZIONE_DE) LIKE UCase(@PVAR_DEN_DE))) AND ((@PVAR_DEN_IT IS NULL) OR (UCase(COMU_DENOMINAZIONE_IT) LIKE UCase(@PVAR_DEN_IT))) AND ((@PVAR_CODICE IS NULL) OR (COMU_CODICE_DISTRETTO_ESTIMO=@PVAR_CODICE)) AND ((@PVAR_PROV_ID IS NULL) OR (COMU_PROV_ID=@PVAR_PROV_ID)))
    ORDER BY COMU_DENOMINAZIONE_DE");
                }
            }

            p = new OleDbParameter("PVAR_DEN_DE", OleDbType.VarChar);
            p.Value = (denominazioneDe==null ? (Object) DBNull.Value : (Object) denominazioneDe);
            command.Parameters.Add(p);

            p = new OleDbParameter("PVAR_DEN_IT", OleDbType.VarChar);
            p.Value = (denominazioneIt==null ? (Object) DBNull.Value : (Object) denominazioneIt);
            command.Parameters.Add(p);

            p = new OleDbParameter("PVAR_CODICE", OleDbType.BigInt);
            p.Value = (codiceDistrettoEstimo==null ? (Object) DBNull.Value : (Object) codiceDistrettoEstimo);
            command.Parameters.Add(p);

            p = new OleDbParameter("PVAR_PROV_ID", OleDbType.VarChar);
            p.Value = (provinceId==null ? (Object) DBNull.Value : (Object) provinceId);
            command.Parameters.Add(p);

            // Only the data command is logged, before it runs; the count command is not.
            DataAccessHelper.LogDbCommand(command.CommandText, new String [] {"DataAccess"}, command, "command");

            // A list supplied by the caller is appended to, not cleared; a null list is replaced
            // with a new one, and that list is what gets returned.
            if (result == null)
            {
                result = new List<TItem>();
            }
            // count stays 0 if the policy swallows an exception before the COUNT completes.
            count = 0;

            try
            {
                // In System.Transactions, the Suppress option means no ambient transaction applies
                // to the work inside this scope.
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        countCommand.Connection = connection;
                        command.Connection = connection;
                        // One open connection serves both commands. The count runs as its own
                        // statement before the data reader, so the two results come from separate
                        // queries.
                        connection.Open();
                        count = Convert.ToInt64(countCommand.ExecuteScalar());
                        using (OleDbDataReader reader = command.ExecuteReader())
                        {
                            #region lettura dati
                            // Column ordinals are looked up once per reader instead of once per
                            // row.
                            Int32 ordCODICEDISTRETTOESTIMO = reader.GetOrdinal("COMU_CODICE_DISTRETTO_ESTIMO");
                            Int32 ordDENOMINAZIONEDE = reader.GetOrdinal("COMU_DENOMINAZIONE_DE");
                            Int32 ordDENOMINAZIONEIT = reader.GetOrdinal("COMU_DENOMINAZIONE_IT");
                            Int32 ordID = reader.GetOrdinal("COMU_ID");
                            Int32 ordPROVID = reader.GetOrdinal("COMU_PROV_ID");
                            Int32 ordRECORDVER = reader.GetOrdinal("COMU_RECORD_VER");
                            while (reader.Read())
                            {
                                TItem item = new TItem();
                                // GetInt32 and GetString throw on DBNull, so these columns must be
                                // non-null. COMU_ID and COMU_RECORD_VER are read as 32-bit values
                                // and widened to Int64 for the setters.
                                item.SetCodiceDistrettoEstimoWithoutStatusChange((Int32) reader.GetInt32(ordCODICEDISTRETTOESTIMO));
                                item.SetDenominazioneDeWithoutStatusChange((String) reader.GetString(ordDENOMINAZIONEDE));
                                item.SetDenominazioneItWithoutStatusChange((String) reader.GetString(ordDENOMINAZIONEIT));
                                item.SetIdWithoutStatusChange((Int64) reader.GetInt32(ordID));
                                item.SetProvIdWithoutStatusChange((String) reader.GetString(ordPROVID));
                                item.SetRecordVerWithoutStatusChange((Int64) reader.GetInt32(ordRECORDVER));
                                // Status is set explicitly once every field has been filled.
                                item.Status = EntityStatus.PERSISTENT;
                                result.Add(item);
                            }
                            reader.Close();
                            #endregion
                        }
                        connection.Close();
                    }
                }
            }
            catch (OleDbException ole)
            {
                // HandleException returning true means rethrow. Otherwise the exception is
                // swallowed and the method returns whatever result holds, possibly only the rows
                // read before the failure.
                if (ExceptionPolicy.HandleException(ole, "DataAccess"))
                    {
                        throw;
                    }
                }

            return result;
        }


        /// <summary>
        /// Returns every municipality, appended to result, with count set to the size of the whole
        /// table. The paged branch does not look at sortingSet; only the unpaged branch orders by a
        /// name column.
        /// </summary>
        public IList<TItem> ReadAllComuniCatastali<TItem> (
            DaoSortingSetReadAllComuniCatastali sortingSet,
            Int64? fromIndex, Int64? toIndex,
            IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : ComuneCatastale, new()
        {
            // This count has no filter, so it counts the whole table.
            OleDbCommand countCommand = new OleDbCommand(
                @"SELECT COUNT (1) FROM PGEO_COMUNICATASTALI;");

            OleDbCommand command;
            if (fromIndex != null && toIndex != null)
            {
                // The page size is toIndex minus fromIndex, the same as in
                // ReadComuniCatastaliByFilter.
                Int64 ntoreturn = toIndex.Value - fromIndex.Value;
                command = new OleDbCommand(String.Format(@"
    SELECT COMU_CODICE_DISTRETTO_ESTIMO, COMU_DENOMINAZIONE_DE, COMU_DENOMINAZIONE_IT, t.COMU_ID, COMU_PROV_ID, COMU_RECORD_VER FROM (
    SELECT TOP {0} Comu_ID FROM (
    SELECT TOP {1} Comu_ID
    FROM PGEO_COMUNICATASTALI
    WHERE XXX NOT WORKING
    ORDER BY Comu_ID ASC) AS foo
    ORDER BY Comu_ID DESC) AS bar
    INNER JOIN PGEO_COMUNICATASTALI AS t ON bar.Comu_ID = t.Comu_ID
    ", ntoreturn, toIndex));
            }
            else
            {
                if (sortingSet == DaoSortingSetReadAllComuniCatastali.COMU_COMUNE_DE)
                {
                    command = new OleDbCommand(@"
    SELECT
    COMU_CODICE_DISTRETTO_ESTIMO, COMU_DENOMINAZIONE_DE, COMU_DENOMINAZIONE_IT, COMU_ID, COMU_PROV_ID, COMU_RECORD_VER
    FROM PGEO_COMUNICATASTALI
    ORDER BY COMU_DENOMINAZIONE_IT");
                }
                else
                {
                    command = new OleDbCommand(@"
    SELECT
    COMU_CODICE_DISTRETTO_ESTIMO, COMU_DENOMINAZIONE_DE, COMU_DENOMINAZIONE_IT, COMU_ID, COMU_PROV_ID, COMU_RECORD_VER
    FROM PGEO_COMUNICATASTALI
    ORDER BY COMU_DENOMINAZIONE_DE");
                }
            }
            // Only the data command is logged; countCommand has no parameters and is not logged.
            DataAccessHelper.LogDbCommand(command.CommandText, new String [] {"DataAccess"}, command, "command");

            if (result == null)
            {
                result = new List<TItem>();
            }
            count = 0;

            try
            {
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        countCommand.Connection = connection;
                        command.Connection = connection;
                        connection.Open();
                        // The total is read before the rows, on the connection opened just above.
                        count = Convert.ToInt64(countCommand.ExecuteScalar());
                        using (OleDbDataReader reader = command.ExecuteReader())
                        {
                            #region lettura dati
                            Int32 ordCODICEDISTRETTOESTIMO = reader.GetOrdinal("COMU_CODICE_DISTRETTO_ESTIMO");
                            Int32 ordDENOMINAZIONEDE = reader.GetOrdinal("COMU_DENOMINAZIONE_DE");
                            Int32 ordDENOMINAZIONEIT = reader.GetOrdinal("COMU_DENOMINAZIONE_IT");
                            Int32 ordID = reader.GetOrdinal("COMU_ID");
                            Int32 ordPROVID = reader.GetOrdinal("COMU_PROV_ID");
                            Int32 ordRECORDVER = reader.GetOrdinal("COMU_RECORD_VER");
                            while (reader.Read())
                            {
                                TItem item = new TItem();
                                item.SetCodiceDistrettoEstimoWithoutStatusChange((Int32) reader.GetInt32(ordCODICEDISTRETTOESTIMO));
                                item.SetDenominazioneDeWithoutStatusChange((String) reader.GetString(ordDENOMINAZIONEDE));
                                item.SetDenominazioneItWithoutStatusChange((String) reader.GetString(ordDENOMINAZIONEIT));
                                item.SetIdWithoutStatusChange((Int64) reader.GetInt32(ordID));
                                item.SetProvIdWithoutStatusChange((String) reader.GetString(ordPROVID));
                                item.SetRecordVerWithoutStatusChange((Int64) reader.GetInt32(ordRECORDVER));
                                item.Status = EntityStatus.PERSISTENT;
                                result.Add(item);
                            }
                            reader.Close();
                            #endregion
                        }
                        connection.Close();
                    }
                }
            }
            catch (OleDbException ole)
            {
                // When the policy does not ask to rethrow, the caller gets the rows read so far,
                // and count may still be 0.
                if (ExceptionPolicy.HandleException(ole, "DataAccess"))
                    {
                        throw;
                    }
                }

            return result;
        }

        /// <summary>
        /// Delegates to Utils.GetConnection. Every caller in this class opens the returned
        /// connection itself and disposes it through a using block.
        /// </summary>
        private OleDbConnection GetConnection(ConnectionString connectionString)
        {
            return Utils.GetConnection(connectionString);
        }


        /// <summary>
        /// Non-generic form for IComuDAO; fixes TItem to ComuneCatastale.
        /// </summary>
        public ComuneCatastale ReadComuneCatastaleById(Int64 id, ConnectionString connectionString)
        {
            return ReadComuneCatastaleById<ComuneCatastale>(id, connectionString);
        }

        /// <summary>
        /// Reads one row by COMU_ID, with the Int64 id formatted straight into the SQL text.
        /// Returns null when no row matches; otherwise returns a PERSISTENT entity built the same
        /// way as in the list reads.
        /// </summary>
        public TItem ReadComuneCatastaleById<TItem> (Int64 id, ConnectionString connectionString) where TItem : ComuneCatastale, new()
        {
            OleDbCommand command = new OleDbCommand("SELECT COMU_CODICE_DISTRETTO_ESTIMO, COMU_DENOMINAZIONE_DE, COMU_DENOMINAZIONE_IT, COMU_ID, COMU_PROV_ID, COMU_RECORD_VER FROM PGEO_COMUNICATASTALI WHERE COMU_ID = " + id);
            DataAccessHelper.LogDbCommand(command.CommandText, new String [] {"DataAccess"}, command, "command");

            TItem result;

            result = null;
            try
            {
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        command.Connection = connection;
                        connection.Open();
                        bool overflow = true;
                        using (OleDbDataReader reader = command.ExecuteReader())
                        {
                            if (!overflow) {
                                throw new ResultSetExceedsExpectedSizeException();
                            }

                            #region lettura dati
                            Int32 ordCODICEDISTRETTOESTIMO = reader.GetOrdinal("COMU_CODICE_DISTRETTO_ESTIMO");
                            Int32 ordDENOMINAZIONEDE = reader.GetOrdinal("COMU_DENOMINAZIONE_DE");
                            Int32 ordDENOMINAZIONEIT = reader.GetOrdinal("COMU_DENOMINAZIONE_IT");
                            Int32 ordID = reader.GetOrdinal("COMU_ID");
                            Int32 ordPROVID = reader.GetOrdinal("COMU_PROV_ID");
                            Int32 ordRECORDVER = reader.GetOrdinal("COMU_RECORD_VER");
                            while (reader.Read())
                            {
                                // Each row read replaces result, so if several rows share the id,
                                // the last one read is returned.
                                result = new TItem();
                                result.SetCodiceDistrettoEstimoWithoutStatusChange((Int32) reader.GetInt32(ordCODICEDISTRETTOESTIMO));
                                result.SetDenominazioneDeWithoutStatusChange((String) reader.GetString(ordDENOMINAZIONEDE));
                                result.SetDenominazioneItWithoutStatusChange((String) reader.GetString(ordDENOMINAZIONEIT));
                                result.SetIdWithoutStatusChange((Int64) reader.GetInt32(ordID));
                                result.SetProvIdWithoutStatusChange((String) reader.GetString(ordPROVID));
                                result.SetRecordVerWithoutStatusChange((Int64) reader.GetInt32(ordRECORDVER));
                                result.Status = EntityStatus.PERSISTENT;
                                overflow = false;
                            }
                            reader.Close();
                            #endregion
                        }
                        connection.Close();
                    }
                }
            }
            catch (OleDbException ole)
            {
                // If the policy swallows the exception, result is still null unless a row had
                // already been read.
                if (ExceptionPolicy.HandleException(ole, "DataAccess"))
                    {
                        throw;
                    }
                }

            return result;
        }

        /// <summary>
        /// Forwards to the generic overload with TItem fixed to ComuneCatastale; paging, counting
        /// and appending behave the same.
        /// </summary>
        public IList<ComuneCatastale> ReadAllComuniCatastali(DaoSortingSetReadAllComuniCatastali sortingSet, Int64? fromIndex, Int64? toIndex, IList<ComuneCatastale> result, out Int64 count, ConnectionString connectionString)
        {
            return ReadAllComuniCatastali<ComuneCatastale>(sortingSet, fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Forwards to the generic filtered read with TItem fixed to ComuneCatastale; null filters
        /// are ignored there.
        /// </summary>
        public IList<ComuneCatastale> ReadComuniCatastaliByFilter(string denominazioneDe, string denominazioneIt, Int32? codiceDistrettoEstimo, string provinceId, DaoSortingSetReadComuniCatastaliByFilter sortingSet, Int64? fromIndex, Int64? toIndex, IList<ComuneCatastale> result, out long count, ConnectionString connectionString)
        {
            return ReadComuniCatastaliByFilter<ComuneCatastale>(denominazioneDe, denominazioneIt, codiceDistrettoEstimo, provinceId, sortingSet, fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Returns true when at least one row has the given COMU_ID. It returns false both when no
        /// row matches and when the policy swallows an OleDbException.
        /// </summary>
        public bool ExistsComuneCatastale(Int64 id, ConnectionString connectionString)
        {
            bool result = false;

            OleDbCommand command = new OleDbCommand("SELECT COUNT (1) FROM PGEO_COMUNICATASTALI WHERE COMU_ID = " + id + ";");

            DataAccessHelper.LogDbCommand(command.CommandText, new String[] { "DataAccess" }, command, "command");

            try
            {
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        command.Connection = connection;
                        connection.Open();
                        // COUNT comes back as an object, and Convert.ToInt64 accepts whichever
                        // integer type the provider returns before it is compared with zero.
                        result = Convert.ToInt64(command.ExecuteScalar()) > 0;
                        connection.Close();
                    }
                }
            }
            catch (OleDbException ole)
            {
                if (ExceptionPolicy.HandleException(ole, "DataAccess"))
                {
                    throw;
                }
            }

            return result;
        }
    

    }
}
