/*
 * Reads, searches, writes and deletes PGEO_LIBRETTI rows in an Access database through OLE DB, and
 * manages a lock file that marks the database as taken by one user. Each database method builds
 * its SQL, logs the main command through DataAccessHelper, and opens its own connection from Utils
 * inside a Suppress transaction scope. The "DataAccess" exception policy then decides whether an
 * OleDbException is rethrown. Rows become entities through the WithoutStatusChange setters and are
 * marked AsIs, while the persist path turns the entity status into an operation letter, writes,
 * and then reads the row back by id. The lock methods share the lock-file stream kept in the
 * instance field, so locking, checking and unlocking must go through the same instance.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Data.OleDb;
using Beldetor.Base.DataAccess;
using Beldetor.PGEO.Transversal;
using Beldetor.PGEO.DataAccessInterface;
using d = Beldetor.PGEO.Entities;
using System.Transactions;
using Beldetor.Base.Entities;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using TransactionScopeFactory = Beldetor.Base.Utils.TransactionScopeFactory;

namespace Beldetor.PGEO.DataAccess.MSAccess
{
    /// <summary>
    /// Implements ILibrDAO and IDataAccess for an Access database reached through OLE DB. Its only
    /// instance state is the lock-file stream. Every query method builds fresh command objects and
    /// a fresh connection on each call, so those methods keep nothing between calls.
    /// </summary>
    public class LibrDAO : ILibrDAO, IDataAccess
    {
        /// <summary>
        /// Holds the stream that Utils.LockDb hands back through its out parameter. It starts as
        /// null and is passed by value to Utils.CheckIfDbLocked. It is passed by reference to
        /// Utils.UnlockDb, so that helper can replace it. A new LibrDAO starts with its own null
        /// stream, whatever another instance holds.
        /// </summary>
        FileStream msAccessDbLockFileStream = null;

        #region ReadLibrettiByFilter
        /// <summary>
        /// Counts and reads the PGEO_LIBRETTI rows that pass every supplied filter, with the
        /// filters combined by AND. The count covers all matches, and the row query returns either
        /// all matches or one page of them. New entities are appended to result, which is also
        /// returned, and count receives the number of matches before paging. For example, 57
        /// matches with fromIndex 20 and toIndex 30 give count 57 and ten appended rows, ranked 21
        /// to 30.
        /// </summary>
        public IList<TItem> ReadLibrettiByFilter<TItem>(string TecnicoCompilatore, Nullable<short> ProtocolloAnno, Nullable<Int32> ProtocolloNumero, string TecnicoUfficio, string UtenteInserimento, Nullable<long> ComuId, string ProvId, Nullable<long> UffiId, Nullable<long> CausId, Nullable<long> StatId, Nullable<long> QualId, bool onlyValidatable, bool onlyDeletable, bool withOutValidatable, Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : d.Libretto, new()
        {
            // OLE DB binds parameters by position, not by name. Each Parameters.Add below must
            // follow the order in which the placeholders first appear in the SQL text. Reordering
            // the adds or the conditions silently binds values to the wrong columns.
            OleDbParameter param;
            // Created empty. The text is set in the next statement, and the connection is attached
            // only inside the try block, just before the connection opens.
            OleDbCommand countCommand = new OleDbCommand();
            // Every filter is written as "parameter IS NULL OR column matches parameter", so a null
            // argument switches that condition off. With every argument null and onlyValidatable
            // false, the count covers the whole table.
            countCommand.CommandText = 
                @"SELECT COUNT (1) 
                    FROM PGEO_LIBRETTI t 
				    WHERE ( ((@PVAR_LIBR_TECNICO_COMPILATORE IS NULL) OR (LIBR_TECNICO_COMPILATORE LIKE ('%' & UCASE(@PVAR_LIBR_TECNICO_COMPILATORE & '%')))) AND
                            ((@PNUM_LIBR_PROTOCOLLO_ANNO IS NULL) OR (LIBR_PROTOCOLLO_ANNO=@PNUM_LIBR_PROTOCOLLO_ANNO)) AND
                            ((@PNUM_LIBR_PROTOCOLLO_NUMERO IS NULL) OR (LIBR_PROTOCOLLO_NUMERO=@PNUM_LIBR_PROTOCOLLO_NUMERO)) AND
                            ((@PVAR_LIBR_TECNICO_UFFICIO IS NULL) OR (LIBR_TECNICO_UFFICIO=@PVAR_LIBR_TECNICO_UFFICIO)) AND
                            ((@PVAR_LIBR_UTENTE_INSERIMENTO IS NULL) OR (LIBR_UTENTE_INSERIMENTO=@PVAR_LIBR_UTENTE_INSERIMENTO)) AND
                            ((@PNUM_LIBR_COMU_ID IS NULL) OR (LIBR_COMU_ID=@PNUM_LIBR_COMU_ID)) AND
                            ((@PVAR_LIBR_PROV_ID IS NULL) OR (LIBR_PROV_ID=@PVAR_LIBR_PROV_ID)) AND
                            ((@PNUM_LIBR_UFFI_ID IS NULL) OR (LIBR_UFFI_ID=@PNUM_LIBR_UFFI_ID)) AND
                            ((@PNUM_LIBR_CAUS_ID IS NULL) OR (LIBR_CAUS_ID=@PNUM_LIBR_CAUS_ID)) AND
                            ((@PNUM_LIBR_STAT_ID IS NULL) OR (LIBR_STAT_ID=@PNUM_LIBR_STAT_ID)) AND
                            ((@PNUM_LIBR_QUAL_ID IS NULL) OR (LIBR_QUAL_ID=@PNUM_LIBR_QUAL_ID)) and
                            (0 = @PNUM_ONLYVALIDATABLE or  (LIBR_PROTOCOLLO_UFF_ANNO is null and LIBR_PROTOCOLLO_UFF_NUMERO is null)));";
            // TecnicoCompilatore is the only filter matched as a substring. The SQL builds '%' &
            // UCASE(value & '%'), so an argument of ros becomes the pattern %ROS% and matches a
            // stored value containing those letters anywhere. The other filters use plain
            // equality.
            param = new OleDbParameter("PVAR_LIBR_TECNICO_COMPILATORE", OleDbType.VarChar);
            // The (object) cast gives both branches of the conditional the same type, so
            // DBNull.Value and the string can be assigned through one expression. Every optional
            // parameter below uses this same pattern.
            param.Value = TecnicoCompilatore == null ? (object)DBNull.Value : TecnicoCompilatore;
            countCommand.Parameters.Add(param);
            // The short year is boxed and sent under OleDbType.BigInt. The database compares it
            // with LIBR_PROTOCOLLO_ANNO, which the reader later fetches with GetInt32 and narrows
            // back to short.
            param = new OleDbParameter("PNUM_LIBR_PROTOCOLLO_ANNO", OleDbType.BigInt);
            param.Value = !ProtocolloAnno.HasValue ? (object)DBNull.Value : ProtocolloAnno;
            countCommand.Parameters.Add(param);
            // ProtocolloNumero is an Int32 on the C# side but also goes out as BigInt. BigInt is
            // the type used for every numeric filter in this list.
            param = new OleDbParameter("PNUM_LIBR_PROTOCOLLO_NUMERO", OleDbType.BigInt);
            param.Value = !ProtocolloNumero.HasValue ? (object)DBNull.Value : ProtocolloNumero;
            countCommand.Parameters.Add(param);
            // TecnicoUfficio and UtenteInserimento are compared with = rather than LIKE, so they
            // must match the stored text in full. Only the compiler filter accepts a partial
            // value.
            param = new OleDbParameter("PVAR_LIBR_TECNICO_UFFICIO", OleDbType.VarChar);
            param.Value = TecnicoUfficio == null ? (object)DBNull.Value : TecnicoUfficio;
            countCommand.Parameters.Add(param);
            param = new OleDbParameter("PVAR_LIBR_UTENTE_INSERIMENTO", OleDbType.VarChar);
            param.Value = UtenteInserimento == null ? (object)DBNull.Value : UtenteInserimento;
            countCommand.Parameters.Add(param);
            // ComuId is a long here, while the reader returns LIBR_COMU_ID through GetInt32. The
            // comparison itself takes place in SQL.
            param = new OleDbParameter("PNUM_LIBR_COMU_ID", OleDbType.BigInt);
            param.Value = !ComuId.HasValue ? (object)DBNull.Value : ComuId;
            countCommand.Parameters.Add(param);
            // ProvId is the one id filter sent as VarChar. LIBR_PROV_ID is also read back with
            // GetString rather than GetInt32.
            param = new OleDbParameter("PVAR_LIBR_PROV_ID", OleDbType.VarChar);
            param.Value = ProvId == null ? (object)DBNull.Value : ProvId;
            countCommand.Parameters.Add(param);
            // LIBR_UFFI_ID can be NULL in a row, and the reader maps that to a null property.
            // Because NULL never equals a value in SQL, such a row is excluded whenever an UffiId
            // filter is given.
            param = new OleDbParameter("PNUM_LIBR_UFFI_ID", OleDbType.BigInt);
            param.Value = !UffiId.HasValue ? (object)DBNull.Value : UffiId;
            countCommand.Parameters.Add(param);
            // CausId, StatId and QualId follow the same pattern as UffiId. Their three columns are
            // read without a null check, so every row is expected to hold a value for them.
            param = new OleDbParameter("PNUM_LIBR_CAUS_ID", OleDbType.BigInt);
            param.Value = !CausId.HasValue ? (object)DBNull.Value : CausId;
            countCommand.Parameters.Add(param);
            param = new OleDbParameter("PNUM_LIBR_STAT_ID", OleDbType.BigInt);
            param.Value = !StatId.HasValue ? (object)DBNull.Value : StatId;
            countCommand.Parameters.Add(param);
            param = new OleDbParameter("PNUM_LIBR_QUAL_ID", OleDbType.BigInt);
            param.Value = !QualId.HasValue ? (object)DBNull.Value : QualId;
            countCommand.Parameters.Add(param);
            // When onlyValidatable is true, only rows with both office protocol fields still null
            // are kept. When it is false, that condition is ignored.
            param = new OleDbParameter("PNUM_ONLYVALIDATABLE", OleDbType.Boolean);
            // The SQL test is 0 = @PNUM_ONLYVALIDATABLE. False compares equal to 0, so the OR is
            // true for every row. True does not, so a row can then pass only through the branch
            // that requires both office protocol columns to be NULL.
            param.Value = onlyValidatable;
            // This twelfth parameter matches the last placeholder name to appear in the count
            // text. A new filter needs its parameter inserted at the matching position in both
            // parameter sets.
            countCommand.Parameters.Add(param);
            // Without both indexes the page query returns every matching row. With both, only the
            // window between them is returned. count is always the total from countCommand,
            // whatever the window.
            OleDbCommand command;
            // When one bound is missing, the unpaged branch runs and the skip computed later is 0.
            // A page therefore needs both bounds.
            if (fromIndex.HasValue && toIndex.HasValue)
            {
                // Paging uses two nested TOP clauses because Access SQL has no OFFSET. The inner
                // query keeps the first toIndex ids in ascending order. The outer query keeps the
                // last (toIndex - fromIndex) of those. For example, fromIndex 20 and toIndex 30
                // give TOP 30 ascending and then TOP 10 descending, which is ids ranked 21 to 30.
                long _resultsize = toIndex.Value - fromIndex.Value;
                // Only two numbers are formatted into the text: the page size as the outer TOP and
                // toIndex as the inner TOP. fromIndex itself does not appear in this SQL; rows
                // before it are dropped later in the read loop through skip. The final ORDER BY
                // returns the page in ascending id order, so the skipped rows are always the
                // lowest ids.
                command = new OleDbCommand(
                    string.Format(
                    @"
    SELECT LIBR_ATTENDIBILITA, LIBR_CAUS_ID, LIBR_COMU_ID, LIBR_DATA_ANNULLAMENTO, LIBR_DATA_CREAZIONE, LIBR_DATA_INSERIMENTO, LIBR_DATA_MODIFICA, LIBR_DATA_SOSPENSIONE, LIBR_DATA_VALIDAZIONE, t.LIBR_ID, LIBR_LINGUA, LIBR_LOCKED, LIBR_NUMERO_ISCRIZIONE, LIBR_PROTOCOLLO_ANNO, LIBR_PROTOCOLLO_NUMERO, LIBR_PROTOCOLLO_UFF_ANNO, LIBR_PROTOCOLLO_UFF_NUMERO, LIBR_PROV_ID, LIBR_QUAL_ID, LIBR_RECORD_VER, LIBR_STAT_ID, LIBR_TECNICO_COMPILATORE, LIBR_TECNICO_UFFICIO, LIBR_UFFI_ID, LIBR_UTENTE_INSERIMENTO, LIBR_UTENTE_MODIFICA FROM (
    SELECT TOP {0} Libr_ID FROM (
    SELECT TOP {1} Libr_ID
    FROM PGEO_LIBRETTI
    WHERE ( ((@PVAR_LIBR_TECNICO_COMPILATORE IS NULL) OR (LIBR_TECNICO_COMPILATORE LIKE ('%' & UCASE(@PVAR_LIBR_TECNICO_COMPILATORE & '%')))) AND  
                    ((@PNUM_LIBR_PROTOCOLLO_ANNO IS NULL) OR (LIBR_PROTOCOLLO_ANNO=@PNUM_LIBR_PROTOCOLLO_ANNO)) AND 
                    ((@PNUM_LIBR_PROTOCOLLO_NUMERO IS NULL) OR (LIBR_PROTOCOLLO_NUMERO=@PNUM_LIBR_PROTOCOLLO_NUMERO)) AND 
                    ((@PVAR_LIBR_TECNICO_UFFICIO IS NULL) OR (LIBR_TECNICO_UFFICIO=@PVAR_LIBR_TECNICO_UFFICIO)) AND 
                    ((@PVAR_LIBR_UTENTE_INSERIMENTO IS NULL) OR (LIBR_UTENTE_INSERIMENTO=@PVAR_LIBR_UTENTE_INSERIMENTO)) AND 
                    ((@PNUM_LIBR_COMU_ID IS NULL) OR (LIBR_COMU_ID=@PNUM_LIBR_COMU_ID)) AND 
                    ((@PVAR_LIBR_PROV_ID IS NULL) OR (LIBR_PROV_ID=@PVAR_LIBR_PROV_ID)) AND 
                    ((@PNUM_LIBR_UFFI_ID IS NULL) OR (LIBR_UFFI_ID=@PNUM_LIBR_UFFI_ID)) AND 
                    ((@PNUM_LIBR_CAUS_ID IS NULL) OR (LIBR_CAUS_ID=@PNUM_LIBR_CAUS_ID)) AND 
                    ((@PNUM_LIBR_STAT_ID IS NULL) OR (LIBR_STAT_ID=@PNUM_LIBR_STAT_ID)) AND 
                    ((@PNUM_LIBR_QUAL_ID IS NULL) OR (LIBR_QUAL_ID=@PNUM_LIBR_QUAL_ID)) AND
                    (0 = @PNUM_ONLYVALIDATABLE or  (LIBR_PROTOCOLLO_UFF_ANNO is null and LIBR_PROTOCOLLO_UFF_NUMERO is null))) 
    ORDER BY Libr_ID ASC) AS foo
    ORDER BY Libr_ID DESC) AS bar
    INNER JOIN PGEO_LIBRETTI AS t ON bar.Libr_ID = t.Libr_ID
    ORDER BY t.Libr_ID ASC
    ", _resultsize, toIndex));
            }
            else
            {
                // The unpaged form repeats the same WHERE with no TOP and no ORDER BY, so the rows
                // come back in whatever order the database produces.
                command = new OleDbCommand(
                    @"
    SELECT
    LIBR_ATTENDIBILITA, LIBR_CAUS_ID, LIBR_COMU_ID, LIBR_DATA_ANNULLAMENTO, LIBR_DATA_CREAZIONE, LIBR_DATA_INSERIMENTO, LIBR_DATA_MODIFICA, LIBR_DATA_SOSPENSIONE, LIBR_DATA_VALIDAZIONE, LIBR_ID, LIBR_LINGUA, LIBR_LOCKED, LIBR_NUMERO_ISCRIZIONE, LIBR_PROTOCOLLO_ANNO, LIBR_PROTOCOLLO_NUMERO, LIBR_PROTOCOLLO_UFF_ANNO, LIBR_PROTOCOLLO_UFF_NUMERO, LIBR_PROV_ID, LIBR_QUAL_ID, LIBR_RECORD_VER, LIBR_STAT_ID, LIBR_TECNICO_COMPILATORE, LIBR_TECNICO_UFFICIO, LIBR_UFFI_ID, LIBR_UTENTE_INSERIMENTO, LIBR_UTENTE_MODIFICA
    FROM PGEO_LIBRETTI" +
    @"
WHERE ( ((@PVAR_LIBR_TECNICO_COMPILATORE IS NULL) OR (LIBR_TECNICO_COMPILATORE LIKE ('%' & UCASE(@PVAR_LIBR_TECNICO_COMPILATORE & '%')))) AND   
                    ((@PNUM_LIBR_PROTOCOLLO_ANNO IS NULL) OR (LIBR_PROTOCOLLO_ANNO=@PNUM_LIBR_PROTOCOLLO_ANNO)) AND 
                    ((@PNUM_LIBR_PROTOCOLLO_NUMERO IS NULL) OR (LIBR_PROTOCOLLO_NUMERO=@PNUM_LIBR_PROTOCOLLO_NUMERO)) AND 
                    ((@PVAR_LIBR_TECNICO_UFFICIO IS NULL) OR (LIBR_TECNICO_UFFICIO=@PVAR_LIBR_TECNICO_UFFICIO)) AND 
                    ((@PVAR_LIBR_UTENTE_INSERIMENTO IS NULL) OR (LIBR_UTENTE_INSERIMENTO=@PVAR_LIBR_UTENTE_INSERIMENTO)) AND 
                    ((@PNUM_LIBR_COMU_ID IS NULL) OR (LIBR_COMU_ID=@PNUM_LIBR_COMU_ID)) AND 
                    ((@PVAR_LIBR_PROV_ID IS NULL) OR (LIBR_PROV_ID=@PVAR_LIBR_PROV_ID)) AND 
                    ((@PNUM_LIBR_UFFI_ID IS NULL) OR (LIBR_UFFI_ID=@PNUM_LIBR_UFFI_ID)) AND 
                    ((@PNUM_LIBR_CAUS_ID IS NULL) OR (LIBR_CAUS_ID=@PNUM_LIBR_CAUS_ID)) AND 
                    ((@PNUM_LIBR_STAT_ID IS NULL) OR (LIBR_STAT_ID=@PNUM_LIBR_STAT_ID)) AND 
                    ((@PNUM_LIBR_QUAL_ID IS NULL) OR (LIBR_QUAL_ID=@PNUM_LIBR_QUAL_ID)) AND
                    (0 = @PNUM_ONLYVALIDATABLE or  (LIBR_PROTOCOLLO_UFF_ANNO is null and LIBR_PROTOCOLLO_UFF_NUMERO is null)))");
            }
                
            // This is a second parameter set in the same order for the page command. An
            // OleDbParameter cannot be attached to two commands, so the values are added again
            // rather than shared.
            param = new OleDbParameter("PVAR_LIBR_TECNICO_COMPILATORE", OleDbType.VarChar);
            // The values here must equal those sent to countCommand. If the two sets drifted
            // apart, count and the returned rows would describe different filters, and the skip
            // arithmetic would no longer line up with the page.
            param.Value = TecnicoCompilatore == null ? (object)DBNull.Value : TecnicoCompilatore;
            command.Parameters.Add(param);
            param = new OleDbParameter("PNUM_LIBR_PROTOCOLLO_ANNO", OleDbType.BigInt);
            param.Value = !ProtocolloAnno.HasValue ? (object)DBNull.Value : ProtocolloAnno;
            command.Parameters.Add(param);
            param = new OleDbParameter("PNUM_LIBR_PROTOCOLLO_NUMERO", OleDbType.BigInt);
            param.Value = !ProtocolloNumero.HasValue ? (object)DBNull.Value : ProtocolloNumero;
            command.Parameters.Add(param);
            param = new OleDbParameter("PVAR_LIBR_TECNICO_UFFICIO", OleDbType.VarChar);
            param.Value = TecnicoUfficio == null ? (object)DBNull.Value : TecnicoUfficio;
            command.Parameters.Add(param);
            param = new OleDbParameter("PVAR_LIBR_UTENTE_INSERIMENTO", OleDbType.VarChar);
            param.Value = UtenteInserimento == null ? (object)DBNull.Value : UtenteInserimento;
            command.Parameters.Add(param);
            param = new OleDbParameter("PNUM_LIBR_COMU_ID", OleDbType.BigInt);
            param.Value = !ComuId.HasValue ? (object)DBNull.Value : ComuId;
            command.Parameters.Add(param);
            param = new OleDbParameter("PVAR_LIBR_PROV_ID", OleDbType.VarChar);
            param.Value = ProvId == null ? (object)DBNull.Value : ProvId;
            command.Parameters.Add(param);
            param = new OleDbParameter("PNUM_LIBR_UFFI_ID", OleDbType.BigInt);
            param.Value = !UffiId.HasValue ? (object)DBNull.Value : UffiId;
            command.Parameters.Add(param);
            param = new OleDbParameter("PNUM_LIBR_CAUS_ID", OleDbType.BigInt);
            param.Value = !CausId.HasValue ? (object)DBNull.Value : CausId;
            command.Parameters.Add(param);
            param = new OleDbParameter("PNUM_LIBR_STAT_ID", OleDbType.BigInt);
            param.Value = !StatId.HasValue ? (object)DBNull.Value : StatId;
            command.Parameters.Add(param);
            param = new OleDbParameter("PNUM_LIBR_QUAL_ID", OleDbType.BigInt);
            param.Value = !QualId.HasValue ? (object)DBNull.Value : QualId;
            command.Parameters.Add(param);
            // The validatable flag again comes last, matching its place in the page query's WHERE
            // clause.
            param = new OleDbParameter("PNUM_ONLYVALIDATABLE", OleDbType.Boolean);
            param.Value = onlyValidatable;
            command.Parameters.Add(param);
            // Only the page command is logged. countCommand runs without a log entry of its own.
            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");

            // A caller-supplied list is appended to, not cleared, so rows from earlier calls stay
            // in front of the new ones.
            if (result == null)
                result = new List<TItem>();
            // count is reset here and then taken only from the database. It therefore never
            // includes entries the caller's list held before the call.
            count = 0;
            // The catch below handles OleDbException only. Any other exception, such as one raised
            // by a typed getter on an unexpected NULL, leaves the method without the policy seeing
            // it.
            try
            {
                // The Suppress scope keeps the OLE DB connection out of any ambient
                // System.Transactions transaction. Each read or write therefore runs and commits
                // on its own.
                using (TransactionScope scope = TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    // The using block disposes the connection on every exit, including an
                    // exception thrown in the middle of the read, so no connection outlives the
                    // call.
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        // Both commands get the same connection before it opens, and they then run
                        // one after the other on it.
                        countCommand.Connection = connection;
                        command.Connection = connection;
                        // Opening happens inside the try, so an OleDbException raised by a failed
                        // open also goes through the DataAccess policy.
                        connection.Open();
                        // The count runs first on the same open connection, before the reader is
                        // opened. The connection then carries only one active command at a time.
                        count = Convert.ToInt64(countCommand.ExecuteScalar());
                        // With fewer matches than toIndex the paged query also returns rows of the
                        // previous page; they come first and are skipped.
                        var skip = fromIndex.HasValue && toIndex.HasValue ? Math.Min(fromIndex.Value, Math.Max(0, toIndex.Value - count)) : 0;
                        // A worked case with fromIndex 20 and toIndex 30. With count 25, the page
                        // query returns ids ranked 16 to 25, and skip is min(20, max(0, 5)) = 5,
                        // so ranks 21 to 25 reach the list. With count 40, skip is 0 and ranks 21
                        // to 30 come back. With count 15, skip is 15 and all ten returned rows are
                        // skipped, which leaves an empty page.
                        using (OleDbDataReader reader = command.ExecuteReader())
                        {
                            // Column ordinals are looked up once per reader, not once per row.
                            // They depend only on the column names, not on the order of the select
                            // list.
                            int LibrAttendibilitaFieldIndex = reader.GetOrdinal("LIBR_ATTENDIBILITA");
                            // Ordinals are resolved before the first Read. A renamed or missing
                            // column therefore makes GetOrdinal fail at once, before any entity is
                            // built.
                            int LibrCausIdFieldIndex = reader.GetOrdinal("LIBR_CAUS_ID");
                            int LibrComuIdFieldIndex = reader.GetOrdinal("LIBR_COMU_ID");
                            int LibrDataAnnullamentoFieldIndex = reader.GetOrdinal("LIBR_DATA_ANNULLAMENTO");
                            int LibrDataCreazioneFieldIndex = reader.GetOrdinal("LIBR_DATA_CREAZIONE");
                            int LibrDataInserimentoFieldIndex = reader.GetOrdinal("LIBR_DATA_INSERIMENTO");
                            int LibrDataModificaFieldIndex = reader.GetOrdinal("LIBR_DATA_MODIFICA");
                            int LibrDataSospensioneFieldIndex = reader.GetOrdinal("LIBR_DATA_SOSPENSIONE");
                            int LibrDataValidazioneFieldIndex = reader.GetOrdinal("LIBR_DATA_VALIDAZIONE");
                            // The plain name LIBR_ID is looked up for both forms of the query: the
                            // paged one, which selects t.LIBR_ID from the joined table, and the
                            // unpaged one.
                            int LibrIdFieldIndex = reader.GetOrdinal("LIBR_ID");
                            int LibrLinguaFieldIndex = reader.GetOrdinal("LIBR_LINGUA");
                            // LIBR_LOCKED is the record flag that UnlockAll clears. It is read
                            // with GetBoolean below.
                            int LibrLockedFieldIndex = reader.GetOrdinal("LIBR_LOCKED");
                            int LibrNumeroIscrizioneFieldIndex = reader.GetOrdinal("LIBR_NUMERO_ISCRIZIONE");
                            int LibrProtocolloAnnoFieldIndex = reader.GetOrdinal("LIBR_PROTOCOLLO_ANNO");
                            int LibrProtocolloNumeroFieldIndex = reader.GetOrdinal("LIBR_PROTOCOLLO_NUMERO");
                            // These two office protocol columns are the ones the onlyValidatable
                            // condition tests for NULL. Both are read as nullable values.
                            int LibrProtocolloUffAnnoFieldIndex = reader.GetOrdinal("LIBR_PROTOCOLLO_UFF_ANNO");
                            int LibrProtocolloUffNumeroFieldIndex = reader.GetOrdinal("LIBR_PROTOCOLLO_UFF_NUMERO");
                            int LibrProvIdFieldIndex = reader.GetOrdinal("LIBR_PROV_ID");
                            int LibrQualIdFieldIndex = reader.GetOrdinal("LIBR_QUAL_ID");
                            // LIBR_RECORD_VER is read as Int32, while PersistLibretto sends it
                            // under OleDbType.BigInt.
                            int LibrRecordVerFieldIndex = reader.GetOrdinal("LIBR_RECORD_VER");
                            int LibrStatIdFieldIndex = reader.GetOrdinal("LIBR_STAT_ID");
                            int LibrTecnicoCompilatoreFieldIndex = reader.GetOrdinal("LIBR_TECNICO_COMPILATORE");
                            int LibrTecnicoUfficioFieldIndex = reader.GetOrdinal("LIBR_TECNICO_UFFICIO");
                            int LibrUffiIdFieldIndex = reader.GetOrdinal("LIBR_UFFI_ID");
                            int LibrUtenteInserimentoFieldIndex = reader.GetOrdinal("LIBR_UTENTE_INSERIMENTO");
                            int LibrUtenteModificaFieldIndex = reader.GetOrdinal("LIBR_UTENTE_MODIFICA");

                            // In the paged case rows arrive in ascending id order, so the skip
                            // counter below removes the lowest ids first.
                            while (reader.Read())
                            {
                                // A skipped row is still read from the result set, but no entity
                                // is built for it. Once skip reaches 0, every following row is
                                // kept.
                                if (skip > 0) { skip--; continue; }
                                // Setters named WithoutStatusChange load stored values without
                                // marking the entity as modified. Status is then forced to AsIs,
                                // so a freshly read row never looks dirty to a later persist.
                                TItem tItem = new TItem();
                                ((d.Libretto)tItem).SetAttendibilitaWithoutStatusChange(reader.IsDBNull(LibrAttendibilitaFieldIndex) ? default(Nullable<byte>) : reader.GetByte(LibrAttendibilitaFieldIndex));
                                // CausId and ComuId are read without an IsDBNull test, unlike the
                                // nullable columns. These setters therefore always receive an
                                // Int32 straight from the row.
                                tItem.SetCausIdWithoutStatusChange(reader.GetInt32(LibrCausIdFieldIndex));
                                tItem.SetComuIdWithoutStatusChange(reader.GetInt32(LibrComuIdFieldIndex));
                                ((d.Libretto)tItem).SetDataAnnullamentoWithoutStatusChange(reader.IsDBNull(LibrDataAnnullamentoFieldIndex) ? default(Nullable<DateTime>) : reader.GetDateTime(LibrDataAnnullamentoFieldIndex));
                                // The creation and insertion dates are treated as required:
                                // GetDateTime is called directly, while the other four dates go
                                // through IsDBNull first.
                                tItem.SetDataCreazioneWithoutStatusChange(reader.GetDateTime(LibrDataCreazioneFieldIndex));
                                tItem.SetDataInserimentoWithoutStatusChange(reader.GetDateTime(LibrDataInserimentoFieldIndex));
                                ((d.Libretto)tItem).SetDataModificaWithoutStatusChange(reader.IsDBNull(LibrDataModificaFieldIndex) ? default(Nullable<DateTime>) : reader.GetDateTime(LibrDataModificaFieldIndex));
                                ((d.Libretto)tItem).SetDataSospensioneWithoutStatusChange(reader.IsDBNull(LibrDataSospensioneFieldIndex) ? default(Nullable<DateTime>) : reader.GetDateTime(LibrDataSospensioneFieldIndex));
                                ((d.Libretto)tItem).SetDataValidazioneWithoutStatusChange(reader.IsDBNull(LibrDataValidazioneFieldIndex) ? default(Nullable<DateTime>) : reader.GetDateTime(LibrDataValidazioneFieldIndex));
                                // The id is read as Int32 and stored through the id setter, even
                                // though the filters and ReadLibrettoById take ids as long.
                                tItem.SetIdWithoutStatusChange(reader.GetInt32(LibrIdFieldIndex));
                                // Lingua, ProvId, TecnicoCompilatore and UtenteInserimento are
                                // read with GetString and no null check. These columns are
                                // expected to hold text on every row.
                                tItem.SetLinguaWithoutStatusChange(reader.GetString(LibrLinguaFieldIndex));
                                // GetBoolean turns the stored Yes/No value into a bool, so callers
                                // see true or false rather than the raw stored number.
                                tItem.SetLockedWithoutStatusChange(reader.GetBoolean(LibrLockedFieldIndex));
                                ((d.Libretto)tItem).SetNumeroIscrizioneWithoutStatusChange(reader.IsDBNull(LibrNumeroIscrizioneFieldIndex) ? default(Nullable<double>) : reader.GetDouble(LibrNumeroIscrizioneFieldIndex));
                                // The year is read as a 32-bit value and narrowed to short. A
                                // stored value outside the short range would wrap rather than
                                // fail.
                                tItem.SetProtocolloAnnoWithoutStatusChange((short)reader.GetInt32(LibrProtocolloAnnoFieldIndex));
                                tItem.SetProtocolloNumeroWithoutStatusChange(reader.GetInt32(LibrProtocolloNumeroFieldIndex));
                                ((d.Libretto)tItem).SetProtocolloUffAnnoWithoutStatusChange(reader.IsDBNull(LibrProtocolloUffAnnoFieldIndex) ? default(Nullable<short>) : (short)reader.GetInt32(LibrProtocolloUffAnnoFieldIndex));
                                ((d.Libretto)tItem).SetProtocolloUffNumeroWithoutStatusChange(reader.IsDBNull(LibrProtocolloUffNumeroFieldIndex) ? default(Nullable<int>) : reader.GetInt32(LibrProtocolloUffNumeroFieldIndex));
                                tItem.SetProvIdWithoutStatusChange(reader.GetString(LibrProvIdFieldIndex));
                                tItem.SetQualIdWithoutStatusChange(reader.GetInt32(LibrQualIdFieldIndex));
                                // The record version travels unchanged from the row into the
                                // entity. PersistLibretto later writes back whatever the entity
                                // holds.
                                tItem.SetRecordVerWithoutStatusChange(reader.GetInt32(LibrRecordVerFieldIndex));
                                tItem.SetStatIdWithoutStatusChange(reader.GetInt32(LibrStatIdFieldIndex));
                                tItem.SetTecnicoCompilatoreWithoutStatusChange(reader.GetString(LibrTecnicoCompilatoreFieldIndex));
                                // A NULL LIBR_TECNICO_UFFICIO stays null rather than becoming an
                                // empty string. LIBR_UTENTE_MODIFICA below is handled the same
                                // way.
                                tItem.SetTecnicoUfficioWithoutStatusChange(reader.IsDBNull(LibrTecnicoUfficioFieldIndex) ? null : reader.GetString(LibrTecnicoUfficioFieldIndex));
                                ((d.Libretto)tItem).SetUffiIdWithoutStatusChange(reader.IsDBNull(LibrUffiIdFieldIndex) ? default(Nullable<int>) : reader.GetInt32(LibrUffiIdFieldIndex));
                                tItem.SetUtenteInserimentoWithoutStatusChange(reader.GetString(LibrUtenteInserimentoFieldIndex));
                                tItem.SetUtenteModificaWithoutStatusChange(reader.IsDBNull(LibrUtenteModificaFieldIndex) ? null : reader.GetString(LibrUtenteModificaFieldIndex));
                                // Status is assigned after every setter has run, so the final
                                // status is AsIs whatever those setters do to it.
                                tItem.Status = EntityStatus.AsIs;
                                // Items are appended in reader order, after any entries the
                                // caller's list already held.
                                result.Add(tItem);
                            }
                            // The reader is closed before the connection that follows. The using
                            // blocks would dispose both anyway.
                            reader.Close();
                        }
                        connection.Close();
                    }
                }
            }
            catch (OleDbException dbException)
            {
                // The "DataAccess" exception policy decides whether the error is rethrown. If the
                // policy does not ask for a rethrow, the error is swallowed. The method then
                // returns whatever rows were already added, with count possibly left at zero.
                if (ExceptionPolicy.HandleException(dbException, "DataAccess"))
                    throw;
            }

            // Returns the same list instance that was passed in, or the new one created for a null
            // argument, so a caller may keep using either reference.
            return result;
        }
        #endregion

        #region DeleteMsAccessDbLock
        /// <summary>
        /// The lock file is removed only when its recorded owner matches username, ignoring letter
        /// case. A lock held by another user is left in place.
        /// </summary>
        public void DeleteMsAccessDbLock(ConnectionString connectionString, string username)
        {
            // Utils works out the lock-file path from the connection string.
            // CheckIfMsAccessDbLocked uses the same helper, so both methods look at the same file.
            string lockFileFullPath = Utils.GetLockFileFullPath(connectionString);
            // The stream field is passed in so that a lock held by this same instance can be
            // recognised.
            string fileOwner = Utils.CheckIfDbLocked(lockFileFullPath, msAccessDbLockFileStream);
            // Both names are upper-cased before the comparison. An owner of admin and a username
            // of ADMIN both become ADMIN, and the lock is released. A different owner leaves the
            // file in place and raises no error.
            if (fileOwner.ToUpper() == username.ToUpper())
            {
                // The field is passed by ref, so whatever UnlockDb leaves in it is what later
                // calls on this instance see.
                Utils.UnlockDb(lockFileFullPath, ref msAccessDbLockFileStream);
            }
        }
        #endregion

        #region CheckIfMsAccessDbLocked
        /// <summary>
        /// Returns whatever owner string the lock check reports for the lock file derived from this
        /// connection string.
        /// </summary>
        public string CheckIfMsAccessDbLocked(ConnectionString connectionString, string username)
        {
            // Uses the same path lookup as DeleteMsAccessDbLock.
            string lockFileFullPath = Utils.GetLockFileFullPath(connectionString);
            // The field goes in by value, so this check cannot replace the stream this instance
            // holds.
            return Utils.CheckIfDbLocked(lockFileFullPath, msAccessDbLockFileStream);
        }
        #endregion

        #region LockMsAccessDb
        /// <summary>
        /// The open lock-file stream is kept in this instance's field. Unlock and delete calls must
        /// therefore go through the same LibrDAO instance that took the lock.
        /// </summary>
        public string LockMsAccessDb(ConnectionString connectionString, string username, out string lockFileFullPath)
        {
            // The helper assigns both outputs. The path goes back to the caller for a later
            // unlock, and the stream lands in the field, replacing whatever reference the field
            // held before.
            return Utils.LockDb(connectionString, username, out lockFileFullPath, out msAccessDbLockFileStream);
        }
        #endregion

        #region UnlockMsAccessDb
        /// <summary>
        /// Releases the lock through the stream held in the field, by reference, so the helper can
        /// reset that field.
        /// </summary>
        public void UnlockMsAccessDb(string lockFileFullPath)
        {
            // The path comes from the caller; LockMsAccessDb is the method here that hands one
            // out. The stream comes from this instance's field.
            Utils.UnlockDb(lockFileFullPath, ref msAccessDbLockFileStream);
        }
        #endregion

        #region UnlockAll
        /// <summary>
        /// Clears the record-level LIBR_LOCKED flag on every row. In Access a true Yes/No value is
        /// stored as -1, which is why the WHERE compares with -1. This is separate from the
        /// database lock file.
        /// </summary>
        public void UnlockAll(ConnectionString connectionString)
        {
            // The text is constant and takes no parameters. The WHERE leaves rows whose flag is
            // already 0 untouched.
            OleDbCommand updateLockCommand = new OleDbCommand("UPDATE PGEO_LIBRETTI SET LIBR_LOCKED = 0 WHERE LIBR_LOCKED = -1;");
            // Logged before execution, so the entry exists even when the update fails.
            DataAccessHelper.LogDbCommand(updateLockCommand.CommandText, new string[] { "DataAccess" }, updateLockCommand, "command");
            try
            {
                // Under Suppress the update is not part of any caller's transaction, so a rollback
                // there does not bring the locks back.
                using (TransactionScope scope = TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        updateLockCommand.Connection = connection;
                        connection.Open();
                        // The affected-row count is discarded. Finding no locked rows is not
                        // treated as an error.
                        updateLockCommand.ExecuteNonQuery();
                        connection.Close();
                    }
                }
            }
            catch (OleDbException dbException)
            {
                // When the policy does not ask for a rethrow, the failure is swallowed and the
                // caller has no sign that the flags were not cleared.
                if (ExceptionPolicy.HandleException(dbException, "DataAccess"))
                    throw;
            }
        }
        #endregion

        #region GetConnection
        /// <summary>
        /// Every database method in this class opens its connection through this one helper, so
        /// connection setup is controlled in Utils alone.
        /// </summary>
        private OleDbConnection GetConnection(ConnectionString connectionString)
        {
            return Utils.GetConnection(connectionString);
        }
        #endregion

        #region ReadLibrettoById
        public d.Libretto ReadLibrettoById(long id, ConnectionString connectionString)
        {
            // Fixes the item type to d.Libretto and forwards the call; the generic version does
            // all the work.
            return this.ReadLibrettoById<d.Libretto>(id, connectionString);
        }

        /// <summary>
        /// Returns null (default for the class type) when no row has this id. If several rows were
        /// returned, each one would overwrite the previous one, so the last row read wins.
        /// </summary>
        public TItem ReadLibrettoById<TItem>(long id, ConnectionString connectionString) where TItem : d.Libretto, new()
        {
            // The id is concatenated as a number taken from a long, so the text can only hold
            // digits and a sign.
            OleDbCommand command = new OleDbCommand(
                @"SELECT LIBR_ATTENDIBILITA, LIBR_CAUS_ID, LIBR_COMU_ID, LIBR_DATA_ANNULLAMENTO, LIBR_DATA_CREAZIONE, LIBR_DATA_INSERIMENTO, LIBR_DATA_MODIFICA, LIBR_DATA_SOSPENSIONE, LIBR_DATA_VALIDAZIONE, LIBR_ID, LIBR_LINGUA, LIBR_LOCKED, LIBR_NUMERO_ISCRIZIONE, LIBR_PROTOCOLLO_ANNO, LIBR_PROTOCOLLO_NUMERO, LIBR_PROTOCOLLO_UFF_ANNO, LIBR_PROTOCOLLO_UFF_NUMERO, LIBR_PROV_ID, LIBR_QUAL_ID, LIBR_RECORD_VER, LIBR_STAT_ID, LIBR_TECNICO_COMPILATORE, LIBR_TECNICO_UFFICIO, LIBR_UFFI_ID, LIBR_UTENTE_INSERIMENTO, LIBR_UTENTE_MODIFICA FROM PGEO_LIBRETTI WHERE LIBR_ID = " + id);
            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");
            TItem result = default(TItem);

            try
            {
                using (TransactionScope scope = TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        command.Connection = connection;
                        connection.Open();
                        // The flag is checked once, before the loop, while it is still true. It is
                        // set to false after each row is read.
                        bool onlyOneResult = true;
                        using (OleDbDataReader reader = command.ExecuteReader())
                        {
                            if (!onlyOneResult)
                            {
                                throw new Beldetor.Base.DataAccess.Exceptions.ResultSetExceedsExpectedSizeException();
                            }
                            // Ordinals are looked up even when no row matches. A missing column
                            // therefore fails the call even for an id that does not exist.
                            int LibrAttendibilitaFieldIndex = reader.GetOrdinal("LIBR_ATTENDIBILITA");
                            int LibrCausIdFieldIndex = reader.GetOrdinal("LIBR_CAUS_ID");
                            int LibrComuIdFieldIndex = reader.GetOrdinal("LIBR_COMU_ID");
                            int LibrDataAnnullamentoFieldIndex = reader.GetOrdinal("LIBR_DATA_ANNULLAMENTO");
                            int LibrDataCreazioneFieldIndex = reader.GetOrdinal("LIBR_DATA_CREAZIONE");
                            int LibrDataInserimentoFieldIndex = reader.GetOrdinal("LIBR_DATA_INSERIMENTO");
                            int LibrDataModificaFieldIndex = reader.GetOrdinal("LIBR_DATA_MODIFICA");
                            int LibrDataSospensioneFieldIndex = reader.GetOrdinal("LIBR_DATA_SOSPENSIONE");
                            int LibrDataValidazioneFieldIndex = reader.GetOrdinal("LIBR_DATA_VALIDAZIONE");
                            int LibrIdFieldIndex = reader.GetOrdinal("LIBR_ID");
                            int LibrLinguaFieldIndex = reader.GetOrdinal("LIBR_LINGUA");
                            int LibrLockedFieldIndex = reader.GetOrdinal("LIBR_LOCKED");
                            int LibrNumeroIscrizioneFieldIndex = reader.GetOrdinal("LIBR_NUMERO_ISCRIZIONE");
                            int LibrProtocolloAnnoFieldIndex = reader.GetOrdinal("LIBR_PROTOCOLLO_ANNO");
                            int LibrProtocolloNumeroFieldIndex = reader.GetOrdinal("LIBR_PROTOCOLLO_NUMERO");
                            int LibrProtocolloUffAnnoFieldIndex = reader.GetOrdinal("LIBR_PROTOCOLLO_UFF_ANNO");
                            int LibrProtocolloUffNumeroFieldIndex = reader.GetOrdinal("LIBR_PROTOCOLLO_UFF_NUMERO");
                            int LibrProvIdFieldIndex = reader.GetOrdinal("LIBR_PROV_ID");
                            int LibrQualIdFieldIndex = reader.GetOrdinal("LIBR_QUAL_ID");
                            int LibrRecordVerFieldIndex = reader.GetOrdinal("LIBR_RECORD_VER");
                            int LibrStatIdFieldIndex = reader.GetOrdinal("LIBR_STAT_ID");
                            int LibrTecnicoCompilatoreFieldIndex = reader.GetOrdinal("LIBR_TECNICO_COMPILATORE");
                            int LibrTecnicoUfficioFieldIndex = reader.GetOrdinal("LIBR_TECNICO_UFFICIO");
                            int LibrUffiIdFieldIndex = reader.GetOrdinal("LIBR_UFFI_ID");
                            int LibrUtenteInserimentoFieldIndex = reader.GetOrdinal("LIBR_UTENTE_INSERIMENTO");
                            int LibrUtenteModificaFieldIndex = reader.GetOrdinal("LIBR_UTENTE_MODIFICA");

                            while (reader.Read())
                            {
                                // Each row builds a fresh entity. The first setter just below
                                // reads LIBR_ATTENDIBILITA as a single byte, while the persist
                                // path sends that property under OleDbType.BigInt.
                                result = new TItem();
                                ((d.Libretto)result).SetAttendibilitaWithoutStatusChange(reader.IsDBNull(LibrAttendibilitaFieldIndex) ? default(Nullable<byte>) : reader.GetByte(LibrAttendibilitaFieldIndex));
                                result.SetCausIdWithoutStatusChange(reader.GetInt32(LibrCausIdFieldIndex));
                                result.SetComuIdWithoutStatusChange(reader.GetInt32(LibrComuIdFieldIndex));
                                ((d.Libretto)result).SetDataAnnullamentoWithoutStatusChange(reader.IsDBNull(LibrDataAnnullamentoFieldIndex) ? default(Nullable<DateTime>) : reader.GetDateTime(LibrDataAnnullamentoFieldIndex));
                                result.SetDataCreazioneWithoutStatusChange(reader.GetDateTime(LibrDataCreazioneFieldIndex));
                                result.SetDataInserimentoWithoutStatusChange(reader.GetDateTime(LibrDataInserimentoFieldIndex));
                                ((d.Libretto)result).SetDataModificaWithoutStatusChange(reader.IsDBNull(LibrDataModificaFieldIndex) ? default(Nullable<DateTime>) : reader.GetDateTime(LibrDataModificaFieldIndex));
                                ((d.Libretto)result).SetDataSospensioneWithoutStatusChange(reader.IsDBNull(LibrDataSospensioneFieldIndex) ? default(Nullable<DateTime>) : reader.GetDateTime(LibrDataSospensioneFieldIndex));
                                ((d.Libretto)result).SetDataValidazioneWithoutStatusChange(reader.IsDBNull(LibrDataValidazioneFieldIndex) ? default(Nullable<DateTime>) : reader.GetDateTime(LibrDataValidazioneFieldIndex));
                                result.SetIdWithoutStatusChange(reader.GetInt32(LibrIdFieldIndex));
                                result.SetLinguaWithoutStatusChange(reader.GetString(LibrLinguaFieldIndex));
                                result.SetLockedWithoutStatusChange(reader.GetBoolean(LibrLockedFieldIndex));
                                ((d.Libretto)result).SetNumeroIscrizioneWithoutStatusChange(reader.IsDBNull(LibrNumeroIscrizioneFieldIndex) ? default(Nullable<double>) : reader.GetDouble(LibrNumeroIscrizioneFieldIndex));
                                // The cast is unchecked by default. A stored 40000 would become
                                // 40000 - 65536 = -25536.
                                result.SetProtocolloAnnoWithoutStatusChange((short)reader.GetInt32(LibrProtocolloAnnoFieldIndex));
                                result.SetProtocolloNumeroWithoutStatusChange(reader.GetInt32(LibrProtocolloNumeroFieldIndex));
                                ((d.Libretto)result).SetProtocolloUffAnnoWithoutStatusChange(reader.IsDBNull(LibrProtocolloUffAnnoFieldIndex) ? default(Nullable<short>) : (short)reader.GetInt32(LibrProtocolloUffAnnoFieldIndex));
                                ((d.Libretto)result).SetProtocolloUffNumeroWithoutStatusChange(reader.IsDBNull(LibrProtocolloUffNumeroFieldIndex) ? default(Nullable<int>) : reader.GetInt32(LibrProtocolloUffNumeroFieldIndex));
                                result.SetProvIdWithoutStatusChange(reader.GetString(LibrProvIdFieldIndex));
                                result.SetQualIdWithoutStatusChange(reader.GetInt32(LibrQualIdFieldIndex));
                                result.SetRecordVerWithoutStatusChange(reader.GetInt32(LibrRecordVerFieldIndex));
                                result.SetStatIdWithoutStatusChange(reader.GetInt32(LibrStatIdFieldIndex));
                                result.SetTecnicoCompilatoreWithoutStatusChange(reader.GetString(LibrTecnicoCompilatoreFieldIndex));
                                result.SetTecnicoUfficioWithoutStatusChange(reader.IsDBNull(LibrTecnicoUfficioFieldIndex) ? null : reader.GetString(LibrTecnicoUfficioFieldIndex));
                                ((d.Libretto)result).SetUffiIdWithoutStatusChange(reader.IsDBNull(LibrUffiIdFieldIndex) ? default(Nullable<int>) : reader.GetInt32(LibrUffiIdFieldIndex));
                                result.SetUtenteInserimentoWithoutStatusChange(reader.GetString(LibrUtenteInserimentoFieldIndex));
                                result.SetUtenteModificaWithoutStatusChange(reader.IsDBNull(LibrUtenteModificaFieldIndex) ? null : reader.GetString(LibrUtenteModificaFieldIndex));
                                result.Status = EntityStatus.AsIs;

                                onlyOneResult = false;
                            }
                            reader.Close();
                        }
                        connection.Close();
                    }
                }
            }
            catch (OleDbException dbException)
            {
                // In that case the caller cannot tell a swallowed error apart from an id that has
                // no row.
                if (ExceptionPolicy.HandleException(dbException, "DataAccess"))
                    throw;
            }

            // On a swallowed OleDbException the result is still the default, null.
            return result;
        }
        #endregion

        #region ReadAllLibretti
        public IList<d.Libretto> ReadAllLibretti(Nullable<long> fromIndex, Nullable<long> toIndex, IList<d.Libretto> result, out long count, ConnectionString connectionString)
        {
            // Returns the rows as IList<d.Libretto>. Paging and count behave exactly as in the
            // generic version.
            return this.ReadAllLibretti<d.Libretto>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// The count ignores paging and always reports the number of rows in the whole table.
        /// </summary>
        public IList<TItem> ReadAllLibretti<TItem>(Nullable<long> fromIndex, Nullable<long> toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : d.Libretto, new()
        {
            // Counts the whole table, with no filter and no paging. It runs first on the shared
            // connection.
            OleDbCommand countCommand = new OleDbCommand("SELECT COUNT (1) FROM PGEO_LIBRETTI;");
            OleDbCommand command;
            // Two-level TOP paging as in the filtered search, with no filter; ids before position
            // fromIndex are dropped, so a short last page repeats no rows. fromIndex 0 and
            // toIndex 50 return the first 50 ids. The outer join then brings back the full rows
            // for those ids.
            if (fromIndex.HasValue && toIndex.HasValue)
            {
                // For fromIndex 100 and toIndex 125 the page size is 25.
                long _resultsize = toIndex.Value - fromIndex.Value;
                // With 110 rows, fromIndex 100 and toIndex 125: the inner TOP 125 yields all 110
                // ids. The WHERE keeps the ids with at least 100 smaller ids, which are ranks 101
                // to 110, and the outer TOP 25 keeps those ten. The correlated COUNT is evaluated
                // for each candidate id. The final SELECT has no ORDER BY, so the row order within
                // the page is whatever the join produces.
                command = new OleDbCommand(
                    string.Format(
                    @"
    SELECT LIBR_ATTENDIBILITA, LIBR_CAUS_ID, LIBR_COMU_ID, LIBR_DATA_ANNULLAMENTO, LIBR_DATA_CREAZIONE, LIBR_DATA_INSERIMENTO, LIBR_DATA_MODIFICA, LIBR_DATA_SOSPENSIONE, LIBR_DATA_VALIDAZIONE, t.LIBR_ID, LIBR_LINGUA, LIBR_LOCKED, LIBR_NUMERO_ISCRIZIONE, LIBR_PROTOCOLLO_ANNO, LIBR_PROTOCOLLO_NUMERO, LIBR_PROTOCOLLO_UFF_ANNO, LIBR_PROTOCOLLO_UFF_NUMERO, LIBR_PROV_ID, LIBR_QUAL_ID, LIBR_RECORD_VER, LIBR_STAT_ID, LIBR_TECNICO_COMPILATORE, LIBR_TECNICO_UFFICIO, LIBR_UFFI_ID, LIBR_UTENTE_INSERIMENTO, LIBR_UTENTE_MODIFICA FROM (
    SELECT TOP {0} Libr_ID FROM (
    SELECT TOP {1} Libr_ID
    FROM PGEO_LIBRETTI
    ORDER BY Libr_ID ASC) AS foo
    WHERE (SELECT COUNT(1) FROM PGEO_LIBRETTI AS x WHERE x.Libr_ID < foo.Libr_ID) >= {2}
    ORDER BY Libr_ID DESC) AS bar
    INNER JOIN PGEO_LIBRETTI AS t ON bar.Libr_ID = t.Libr_ID
    ", _resultsize, toIndex, fromIndex));
            }
            else
            {
                // The unpaged form returns every row of the table, in the order the database
                // returns them.
                command = new OleDbCommand(
                    @"
    SELECT
    LIBR_ATTENDIBILITA, LIBR_CAUS_ID, LIBR_COMU_ID, LIBR_DATA_ANNULLAMENTO, LIBR_DATA_CREAZIONE, LIBR_DATA_INSERIMENTO, LIBR_DATA_MODIFICA, LIBR_DATA_SOSPENSIONE, LIBR_DATA_VALIDAZIONE, LIBR_ID, LIBR_LINGUA, LIBR_LOCKED, LIBR_NUMERO_ISCRIZIONE, LIBR_PROTOCOLLO_ANNO, LIBR_PROTOCOLLO_NUMERO, LIBR_PROTOCOLLO_UFF_ANNO, LIBR_PROTOCOLLO_UFF_NUMERO, LIBR_PROV_ID, LIBR_QUAL_ID, LIBR_RECORD_VER, LIBR_STAT_ID, LIBR_TECNICO_COMPILATORE, LIBR_TECNICO_UFFICIO, LIBR_UFFI_ID, LIBR_UTENTE_INSERIMENTO, LIBR_UTENTE_MODIFICA
    FROM PGEO_LIBRETTI");
            }
             
            // Only the row query is logged; the count query is not.
            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");
            
            // Passing the same list across calls accumulates rows, because nothing here clears it.
            if (result == null)
                result = new List<TItem>();
            // Set to 0 before the try, so a failure before the count query runs reports zero.
            count = 0;
            try
            {
                using (TransactionScope scope = TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        countCommand.Connection = connection;
                        command.Connection = connection;
                        connection.Open();
                        // Runs before the reader opens, as a separate statement on the same
                        // connection.
                        count = Convert.ToInt64(countCommand.ExecuteScalar());
                        // The reader is read to the end with no rows skipped, because the SQL has
                        // already dropped the ids before fromIndex.
                        using (OleDbDataReader reader = command.ExecuteReader())
                        {
                            // These are the same column lookups as in the other readers. All the
                            // reading loops in this class must stay in step when a column is added
                            // or renamed.
                            int LibrAttendibilitaFieldIndex = reader.GetOrdinal("LIBR_ATTENDIBILITA");
                            int LibrCausIdFieldIndex = reader.GetOrdinal("LIBR_CAUS_ID");
                            int LibrComuIdFieldIndex = reader.GetOrdinal("LIBR_COMU_ID");
                            int LibrDataAnnullamentoFieldIndex = reader.GetOrdinal("LIBR_DATA_ANNULLAMENTO");
                            int LibrDataCreazioneFieldIndex = reader.GetOrdinal("LIBR_DATA_CREAZIONE");
                            int LibrDataInserimentoFieldIndex = reader.GetOrdinal("LIBR_DATA_INSERIMENTO");
                            int LibrDataModificaFieldIndex = reader.GetOrdinal("LIBR_DATA_MODIFICA");
                            int LibrDataSospensioneFieldIndex = reader.GetOrdinal("LIBR_DATA_SOSPENSIONE");
                            int LibrDataValidazioneFieldIndex = reader.GetOrdinal("LIBR_DATA_VALIDAZIONE");
                            int LibrIdFieldIndex = reader.GetOrdinal("LIBR_ID");
                            int LibrLinguaFieldIndex = reader.GetOrdinal("LIBR_LINGUA");
                            int LibrLockedFieldIndex = reader.GetOrdinal("LIBR_LOCKED");
                            int LibrNumeroIscrizioneFieldIndex = reader.GetOrdinal("LIBR_NUMERO_ISCRIZIONE");
                            int LibrProtocolloAnnoFieldIndex = reader.GetOrdinal("LIBR_PROTOCOLLO_ANNO");
                            int LibrProtocolloNumeroFieldIndex = reader.GetOrdinal("LIBR_PROTOCOLLO_NUMERO");
                            int LibrProtocolloUffAnnoFieldIndex = reader.GetOrdinal("LIBR_PROTOCOLLO_UFF_ANNO");
                            int LibrProtocolloUffNumeroFieldIndex = reader.GetOrdinal("LIBR_PROTOCOLLO_UFF_NUMERO");
                            int LibrProvIdFieldIndex = reader.GetOrdinal("LIBR_PROV_ID");
                            int LibrQualIdFieldIndex = reader.GetOrdinal("LIBR_QUAL_ID");
                            int LibrRecordVerFieldIndex = reader.GetOrdinal("LIBR_RECORD_VER");
                            int LibrStatIdFieldIndex = reader.GetOrdinal("LIBR_STAT_ID");
                            int LibrTecnicoCompilatoreFieldIndex = reader.GetOrdinal("LIBR_TECNICO_COMPILATORE");
                            int LibrTecnicoUfficioFieldIndex = reader.GetOrdinal("LIBR_TECNICO_UFFICIO");
                            int LibrUffiIdFieldIndex = reader.GetOrdinal("LIBR_UFFI_ID");
                            int LibrUtenteInserimentoFieldIndex = reader.GetOrdinal("LIBR_UTENTE_INSERIMENTO");
                            int LibrUtenteModificaFieldIndex = reader.GetOrdinal("LIBR_UTENTE_MODIFICA");

                            while (reader.Read())
                            {
                                TItem tItem = new TItem();
                                ((d.Libretto)tItem).SetAttendibilitaWithoutStatusChange(reader.IsDBNull(LibrAttendibilitaFieldIndex) ? default(Nullable<byte>) : reader.GetByte(LibrAttendibilitaFieldIndex));
                                tItem.SetCausIdWithoutStatusChange(reader.GetInt32(LibrCausIdFieldIndex));
                                tItem.SetComuIdWithoutStatusChange(reader.GetInt32(LibrComuIdFieldIndex));
                                ((d.Libretto)tItem).SetDataAnnullamentoWithoutStatusChange(reader.IsDBNull(LibrDataAnnullamentoFieldIndex) ? default(Nullable<DateTime>) : reader.GetDateTime(LibrDataAnnullamentoFieldIndex));
                                tItem.SetDataCreazioneWithoutStatusChange(reader.GetDateTime(LibrDataCreazioneFieldIndex));
                                tItem.SetDataInserimentoWithoutStatusChange(reader.GetDateTime(LibrDataInserimentoFieldIndex));
                                ((d.Libretto)tItem).SetDataModificaWithoutStatusChange(reader.IsDBNull(LibrDataModificaFieldIndex) ? default(Nullable<DateTime>) : reader.GetDateTime(LibrDataModificaFieldIndex));
                                ((d.Libretto)tItem).SetDataSospensioneWithoutStatusChange(reader.IsDBNull(LibrDataSospensioneFieldIndex) ? default(Nullable<DateTime>) : reader.GetDateTime(LibrDataSospensioneFieldIndex));
                                ((d.Libretto)tItem).SetDataValidazioneWithoutStatusChange(reader.IsDBNull(LibrDataValidazioneFieldIndex) ? default(Nullable<DateTime>) : reader.GetDateTime(LibrDataValidazioneFieldIndex));
                                tItem.SetIdWithoutStatusChange(reader.GetInt32(LibrIdFieldIndex));
                                tItem.SetLinguaWithoutStatusChange(reader.GetString(LibrLinguaFieldIndex));
                                tItem.SetLockedWithoutStatusChange(reader.GetBoolean(LibrLockedFieldIndex));
                                ((d.Libretto)tItem).SetNumeroIscrizioneWithoutStatusChange(reader.IsDBNull(LibrNumeroIscrizioneFieldIndex) ? default(Nullable<double>) : reader.GetDouble(LibrNumeroIscrizioneFieldIndex));
                                tItem.SetProtocolloAnnoWithoutStatusChange((short)reader.GetInt32(LibrProtocolloAnnoFieldIndex));
                                tItem.SetProtocolloNumeroWithoutStatusChange(reader.GetInt32(LibrProtocolloNumeroFieldIndex));
                                ((d.Libretto)tItem).SetProtocolloUffAnnoWithoutStatusChange(reader.IsDBNull(LibrProtocolloUffAnnoFieldIndex) ? default(Nullable<short>) : (short)reader.GetInt32(LibrProtocolloUffAnnoFieldIndex));
                                ((d.Libretto)tItem).SetProtocolloUffNumeroWithoutStatusChange(reader.IsDBNull(LibrProtocolloUffNumeroFieldIndex) ? default(Nullable<int>) : reader.GetInt32(LibrProtocolloUffNumeroFieldIndex));
                                tItem.SetProvIdWithoutStatusChange(reader.GetString(LibrProvIdFieldIndex));
                                tItem.SetQualIdWithoutStatusChange(reader.GetInt32(LibrQualIdFieldIndex));
                                tItem.SetRecordVerWithoutStatusChange(reader.GetInt32(LibrRecordVerFieldIndex));
                                tItem.SetStatIdWithoutStatusChange(reader.GetInt32(LibrStatIdFieldIndex));
                                tItem.SetTecnicoCompilatoreWithoutStatusChange(reader.GetString(LibrTecnicoCompilatoreFieldIndex));
                                tItem.SetTecnicoUfficioWithoutStatusChange(reader.IsDBNull(LibrTecnicoUfficioFieldIndex) ? null : reader.GetString(LibrTecnicoUfficioFieldIndex));
                                ((d.Libretto)tItem).SetUffiIdWithoutStatusChange(reader.IsDBNull(LibrUffiIdFieldIndex) ? default(Nullable<int>) : reader.GetInt32(LibrUffiIdFieldIndex));
                                tItem.SetUtenteInserimentoWithoutStatusChange(reader.GetString(LibrUtenteInserimentoFieldIndex));
                                tItem.SetUtenteModificaWithoutStatusChange(reader.IsDBNull(LibrUtenteModificaFieldIndex) ? null : reader.GetString(LibrUtenteModificaFieldIndex));
                                tItem.Status = EntityStatus.AsIs;
                                // Appended in the order the reader returns the rows. In the paged
                                // case no ORDER BY fixes that order.
                                result.Add(tItem);
                            }
                            reader.Close();
                        }
                        connection.Close();
                    }
                }
            }
            catch (OleDbException dbException)
            {
                // If the policy swallows the error, the returned list may be partly filled, and
                // count may already hold the table total.
                if (ExceptionPolicy.HandleException(dbException, "DataAccess"))
                    throw;
            }

            return result;
        }
        #endregion

        #region ReadLibrettiByFilter
        public IList<d.Libretto> ReadLibrettiByFilter(string TecnicoCompilatore, Nullable<short> ProtocolloAnno, Nullable<Int32> ProtocolloNumero, string TecnicoUfficio, string UtenteInserimento, Nullable<long> ComuId, string ProvId, Nullable<long> UffiId, Nullable<long> CausId, Nullable<long> StatId, Nullable<long> QualId, bool onlyValidatable, bool onlyDeletable, bool withOutValidatable, Nullable<long> fromIndex, Nullable<long> toIndex, IList<d.Libretto> result, out long count, ConnectionString connectionString)
        {
            // Forwards all nineteen arguments in their declared order. count is passed as out, so
            // the generic method assigns it directly.
            return this.ReadLibrettiByFilter<d.Libretto>(TecnicoCompilatore, ProtocolloAnno, ProtocolloNumero, TecnicoUfficio, UtenteInserimento, ComuId, ProvId, UffiId, CausId, StatId, QualId, onlyValidatable, onlyDeletable, withOutValidatable, fromIndex, toIndex, result, out count, connectionString);
        }
        #endregion

        #region ExistsLibretto
        /// <summary>
        /// True when at least one row has this id. On a swallowed database error the result stays
        /// false.
        /// </summary>
        public bool ExistsLibretto(long id, ConnectionString connectionString)
        {
            bool result = false;
            // With id 42 the text becomes SELECT COUNT (1) FROM PGEO_LIBRETTI WHERE LIBR_ID = 42;
            // and COUNT yields one row even when nothing matches, so ExecuteScalar has a value to
            // return.
            OleDbCommand command = new OleDbCommand(
                string.Format("SELECT COUNT (1) FROM PGEO_LIBRETTI WHERE LIBR_ID = {0};", id));
            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");
            try
            {
                using (TransactionScope scope = TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        command.Connection = connection;
                        connection.Open();
                        // Any count above zero gives true, so an id stored on two rows still reads
                        // as existing.
                        result = Convert.ToInt64(command.ExecuteScalar()) > 0;
                        connection.Close();
                    }
                }
            }
            catch (OleDbException dbException)
            {
                if (ExceptionPolicy.HandleException(dbException, "DataAccess"))
                    throw;
            }

            return result;
        }
        #endregion

        #region PersistLibretto
        public d.Libretto PersistLibretto(d.Libretto toPersist, bool checkversion, ConnectionString connectionString)
        {
            // Forwards with d.Libretto as the item type.
            return this.PersistLibretto<d.Libretto>(toPersist, checkversion, connectionString);
        }

        /// <summary>
        /// The operation letter is taken from the entity's status. A null letter means nothing to
        /// write, so the entity comes back unchanged.
        /// </summary>
        public TItem PersistLibretto<TItem>(TItem toPersist, bool checkversion, ConnectionString connectionString) where TItem : d.Libretto, new()
        {
            // GetOperationTypeChar takes the entity through its ISupportStatus interface. The
            // mapping from status to letter lives in DataAccessHelper.
            char? operation = DataAccessHelper.GetOperationTypeChar(((ISupportStatus)(toPersist)));
            // The four-argument overload also accepts a letter directly, so a caller can force an
            // operation whatever the entity status says.
            return this.PersistLibretto<TItem>(toPersist, checkversion, connectionString, operation);
        }

        /// <summary>
        /// 'D' deletes and returns null. 'I' and 'U' write the row and then re-read it, so the
        /// caller gets the stored values with status AsIs. Any other letter throws an
        /// ArgumentException.
        /// </summary>
        public TItem PersistLibretto<TItem>(TItem toPersist, bool checkversion, ConnectionString connectionString, char? operation) where TItem : d.Libretto, new()
        {
            // Returns the very same object without touching the database.
            if (!operation.HasValue)
                return toPersist;
            else if (operation.Value == 'D')
            {
                // Deletes by the entity's id and returns null. The entity passed in is left as it
                // was, status included.
                DeleteLibretto(toPersist.Id, connectionString);
                return null;
            }
            else
            {
                // Filled by the 'I' or the 'U' branch. The else branch throws before the variable
                // could be used.
                OleDbCommand persistCommand;
                if (operation.Value == 'I')
                {
                    // LIBR_ID is left out of the column list because the new id is produced by the
                    // database and read back with @@IDENTITY afterwards.
                    persistCommand = new OleDbCommand(@"INSERT INTO PGEO_LIBRETTI (LIBR_ATTENDIBILITA, LIBR_CAUS_ID, LIBR_COMU_ID, LIBR_DATA_ANNULLAMENTO, LIBR_DATA_CREAZIONE, LIBR_DATA_INSERIMENTO, LIBR_DATA_MODIFICA, LIBR_DATA_SOSPENSIONE, LIBR_DATA_VALIDAZIONE, LIBR_LINGUA, LIBR_LOCKED, LIBR_NUMERO_ISCRIZIONE, LIBR_PROTOCOLLO_ANNO, LIBR_PROTOCOLLO_NUMERO, LIBR_PROTOCOLLO_UFF_ANNO, LIBR_PROTOCOLLO_UFF_NUMERO, LIBR_PROV_ID, LIBR_QUAL_ID, LIBR_RECORD_VER, LIBR_STAT_ID, LIBR_TECNICO_COMPILATORE, LIBR_TECNICO_UFFICIO, LIBR_UFFI_ID, LIBR_UTENTE_INSERIMENTO, LIBR_UTENTE_MODIFICA) VALUES (@LIBR_ATTENDIBILITA, @LIBR_CAUS_ID, @LIBR_COMU_ID, @LIBR_DATA_ANNULLAMENTO, @LIBR_DATA_CREAZIONE, @LIBR_DATA_INSERIMENTO, @LIBR_DATA_MODIFICA, @LIBR_DATA_SOSPENSIONE, @LIBR_DATA_VALIDAZIONE, @LIBR_LINGUA, @LIBR_LOCKED, @LIBR_NUMERO_ISCRIZIONE, @LIBR_PROTOCOLLO_ANNO, @LIBR_PROTOCOLLO_NUMERO, @LIBR_PROTOCOLLO_UFF_ANNO, @LIBR_PROTOCOLLO_UFF_NUMERO, @LIBR_PROV_ID, @LIBR_QUAL_ID, @LIBR_RECORD_VER, @LIBR_STAT_ID, @LIBR_TECNICO_COMPILATORE, @LIBR_TECNICO_UFFICIO, @LIBR_UFFI_ID, @LIBR_UTENTE_INSERIMENTO, @LIBR_UTENTE_MODIFICA)");

                    // The (object) cast on the value branch lets the conditional mix a nullable
                    // value with DBNull.Value. Attendibilita goes out under BigInt even though the
                    // readers fetch it back as a byte.
                    OleDbParameter param = new OleDbParameter("@LIBR_ATTENDIBILITA", OleDbType.BigInt);
                    param.Value = toPersist.Attendibilita == null ? DBNull.Value : (object)toPersist.Attendibilita;
                    persistCommand.Parameters.Add(param);

                    // CausId and ComuId are not nullable, so they are sent without a null check.
                    param = new OleDbParameter("@LIBR_CAUS_ID", OleDbType.BigInt);
                    param.Value = toPersist.CausId;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_COMU_ID", OleDbType.BigInt);
                    param.Value = toPersist.ComuId;
                    persistCommand.Parameters.Add(param);

                    // The four optional dates go through the DBNull check. The creation and
                    // insertion dates below are sent as they are.
                    param = new OleDbParameter("@LIBR_DATA_ANNULLAMENTO", OleDbType.Date);
                    param.Value = toPersist.DataAnnullamento == null ? DBNull.Value : (object)toPersist.DataAnnullamento;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_DATA_CREAZIONE", OleDbType.Date);
                    param.Value = toPersist.DataCreazione;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_DATA_INSERIMENTO", OleDbType.Date);
                    param.Value = toPersist.DataInserimento;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_DATA_MODIFICA", OleDbType.Date);
                    param.Value = toPersist.DataModifica == null ? DBNull.Value : (object)toPersist.DataModifica;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_DATA_SOSPENSIONE", OleDbType.Date);
                    param.Value = toPersist.DataSospensione == null ? DBNull.Value : (object)toPersist.DataSospensione;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_DATA_VALIDAZIONE", OleDbType.Date);
                    param.Value = toPersist.DataValidazione == null ? DBNull.Value : (object)toPersist.DataValidazione;
                    persistCommand.Parameters.Add(param);

                    // Text values go out as VarChar, with null becoming DBNull.
                    param = new OleDbParameter("@LIBR_LINGUA", OleDbType.VarChar);
                    param.Value = toPersist.Lingua == null ? (object)DBNull.Value : toPersist.Lingua;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_LOCKED", OleDbType.Boolean);
                    // The flag is sent as 1 or 0 through a Boolean parameter. Reads map the stored
                    // value back through GetBoolean.
                    param.Value = toPersist.Locked ? 1 : 0;
                    persistCommand.Parameters.Add(param);

                    // The Double parameter carries NumeroIscrizione, which the readers fetch back
                    // with GetDouble.
                    param = new OleDbParameter("@LIBR_NUMERO_ISCRIZIONE", OleDbType.Double);
                    param.Value = toPersist.NumeroIscrizione == null ? DBNull.Value : (object)toPersist.NumeroIscrizione;
                    persistCommand.Parameters.Add(param);

                    // The short year is sent under BigInt, and the reader narrows it back to short
                    // when the row is read.
                    param = new OleDbParameter("@LIBR_PROTOCOLLO_ANNO", OleDbType.BigInt);
                    param.Value = toPersist.ProtocolloAnno;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_PROTOCOLLO_NUMERO", OleDbType.BigInt);
                    param.Value = toPersist.ProtocolloNumero;
                    persistCommand.Parameters.Add(param);

                    // The two office protocol values are written as NULL while they are unset.
                    // That NULL pair is what the onlyValidatable filter looks for.
                    param = new OleDbParameter("@LIBR_PROTOCOLLO_UFF_ANNO", OleDbType.BigInt);
                    param.Value = toPersist.ProtocolloUffAnno == null ? DBNull.Value : (object)toPersist.ProtocolloUffAnno;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_PROTOCOLLO_UFF_NUMERO", OleDbType.BigInt);
                    param.Value = toPersist.ProtocolloUffNumero == null ? DBNull.Value : (object)toPersist.ProtocolloUffNumero;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_PROV_ID", OleDbType.VarChar);
                    param.Value = toPersist.ProvId == null ? (object)DBNull.Value : toPersist.ProvId;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_QUAL_ID", OleDbType.BigInt);
                    param.Value = toPersist.QualId;
                    persistCommand.Parameters.Add(param);

                    // The entity's RecordVer goes into the row unchanged; this method performs no
                    // increment.
                    param = new OleDbParameter("@LIBR_RECORD_VER", OleDbType.BigInt);
                    param.Value = toPersist.RecordVer;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_STAT_ID", OleDbType.BigInt);
                    param.Value = toPersist.StatId;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_TECNICO_COMPILATORE", OleDbType.VarChar);
                    param.Value = toPersist.TecnicoCompilatore == null ? (object)DBNull.Value : toPersist.TecnicoCompilatore;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_TECNICO_UFFICIO", OleDbType.VarChar);
                    param.Value = toPersist.TecnicoUfficio == null ? (object)DBNull.Value : toPersist.TecnicoUfficio;
                    persistCommand.Parameters.Add(param);

                    // UffiId is the one numeric id that may be null. It becomes DBNull like the
                    // optional text fields.
                    param = new OleDbParameter("@LIBR_UFFI_ID", OleDbType.BigInt);
                    param.Value = toPersist.UffiId == null ? DBNull.Value : (object)toPersist.UffiId;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_UTENTE_INSERIMENTO", OleDbType.VarChar);
                    param.Value = toPersist.UtenteInserimento == null ? (object)DBNull.Value : toPersist.UtenteInserimento;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_UTENTE_MODIFICA", OleDbType.VarChar);
                    param.Value = toPersist.UtenteModifica == null ? (object)DBNull.Value : toPersist.UtenteModifica;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_ID", OleDbType.BigInt);
                    param.Value = toPersist.Id;
                    persistCommand.Parameters.Add(param);
                }
                else if (operation.Value == 'U')
                {
                    // The key placeholder in the WHERE clause is bound by position. It takes the
                    // last parameter added, @LIBR_ID, whatever name appears in the SQL text.
                    persistCommand = new OleDbCommand(@"UPDATE PGEO_LIBRETTI SET LIBR_ATTENDIBILITA = @LIBR_ATTENDIBILITA, LIBR_CAUS_ID = @LIBR_CAUS_ID, LIBR_COMU_ID = @LIBR_COMU_ID, LIBR_DATA_ANNULLAMENTO = @LIBR_DATA_ANNULLAMENTO, LIBR_DATA_CREAZIONE = @LIBR_DATA_CREAZIONE, LIBR_DATA_INSERIMENTO = @LIBR_DATA_INSERIMENTO, LIBR_DATA_MODIFICA = @LIBR_DATA_MODIFICA, LIBR_DATA_SOSPENSIONE = @LIBR_DATA_SOSPENSIONE, LIBR_DATA_VALIDAZIONE = @LIBR_DATA_VALIDAZIONE, LIBR_LINGUA = @LIBR_LINGUA, LIBR_LOCKED = @LIBR_LOCKED, LIBR_NUMERO_ISCRIZIONE = @LIBR_NUMERO_ISCRIZIONE, LIBR_PROTOCOLLO_ANNO = @LIBR_PROTOCOLLO_ANNO, LIBR_PROTOCOLLO_NUMERO = @LIBR_PROTOCOLLO_NUMERO, LIBR_PROTOCOLLO_UFF_ANNO = @LIBR_PROTOCOLLO_UFF_ANNO, LIBR_PROTOCOLLO_UFF_NUMERO = @LIBR_PROTOCOLLO_UFF_NUMERO, LIBR_PROV_ID = @LIBR_PROV_ID, LIBR_QUAL_ID = @LIBR_QUAL_ID, LIBR_RECORD_VER = @LIBR_RECORD_VER, LIBR_STAT_ID = @LIBR_STAT_ID, LIBR_TECNICO_COMPILATORE = @LIBR_TECNICO_COMPILATORE, LIBR_TECNICO_UFFICIO = @LIBR_TECNICO_UFFICIO, LIBR_UFFI_ID = @LIBR_UFFI_ID, LIBR_UTENTE_INSERIMENTO = @LIBR_UTENTE_INSERIMENTO, LIBR_UTENTE_MODIFICA = @LIBR_UTENTE_MODIFICA WHERE PGEO_LIBRETTI.LIBR_ID = @toPersist.Id");

                    // The update sends the same 25 values, in the same order as the insert,
                    // matching the order of the SET list. The id follows last for the WHERE.
                    OleDbParameter param = new OleDbParameter("@LIBR_ATTENDIBILITA", OleDbType.BigInt);
                    param.Value = toPersist.Attendibilita == null ? DBNull.Value : (object)toPersist.Attendibilita;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_CAUS_ID", OleDbType.BigInt);
                    param.Value = toPersist.CausId;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_COMU_ID", OleDbType.BigInt);
                    param.Value = toPersist.ComuId;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_DATA_ANNULLAMENTO", OleDbType.Date);
                    param.Value = toPersist.DataAnnullamento == null ? DBNull.Value : (object)toPersist.DataAnnullamento;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_DATA_CREAZIONE", OleDbType.Date);
                    param.Value = toPersist.DataCreazione;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_DATA_INSERIMENTO", OleDbType.Date);
                    param.Value = toPersist.DataInserimento;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_DATA_MODIFICA", OleDbType.Date);
                    param.Value = toPersist.DataModifica == null ? DBNull.Value : (object)toPersist.DataModifica;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_DATA_SOSPENSIONE", OleDbType.Date);
                    param.Value = toPersist.DataSospensione == null ? DBNull.Value : (object)toPersist.DataSospensione;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_DATA_VALIDAZIONE", OleDbType.Date);
                    param.Value = toPersist.DataValidazione == null ? DBNull.Value : (object)toPersist.DataValidazione;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_LINGUA", OleDbType.VarChar);
                    param.Value = toPersist.Lingua == null ? (object)DBNull.Value : toPersist.Lingua;
                    persistCommand.Parameters.Add(param);

                    // LIBR_LOCKED is rewritten on every update from the entity's Locked value, so
                    // saving an entity also saves its lock flag.
                    param = new OleDbParameter("@LIBR_LOCKED", OleDbType.Boolean);
                    param.Value = toPersist.Locked ? 1 : 0;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_NUMERO_ISCRIZIONE", OleDbType.Double);
                    param.Value = toPersist.NumeroIscrizione == null ? DBNull.Value : (object)toPersist.NumeroIscrizione;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_PROTOCOLLO_ANNO", OleDbType.BigInt);
                    param.Value = toPersist.ProtocolloAnno;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_PROTOCOLLO_NUMERO", OleDbType.BigInt);
                    param.Value = toPersist.ProtocolloNumero;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_PROTOCOLLO_UFF_ANNO", OleDbType.BigInt);
                    param.Value = toPersist.ProtocolloUffAnno == null ? DBNull.Value : (object)toPersist.ProtocolloUffAnno;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_PROTOCOLLO_UFF_NUMERO", OleDbType.BigInt);
                    param.Value = toPersist.ProtocolloUffNumero == null ? DBNull.Value : (object)toPersist.ProtocolloUffNumero;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_PROV_ID", OleDbType.VarChar);
                    param.Value = toPersist.ProvId == null ? (object)DBNull.Value : toPersist.ProvId;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_QUAL_ID", OleDbType.BigInt);
                    param.Value = toPersist.QualId;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_RECORD_VER", OleDbType.BigInt);
                    param.Value = toPersist.RecordVer;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_STAT_ID", OleDbType.BigInt);
                    param.Value = toPersist.StatId;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_TECNICO_COMPILATORE", OleDbType.VarChar);
                    param.Value = toPersist.TecnicoCompilatore == null ? (object)DBNull.Value : toPersist.TecnicoCompilatore;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_TECNICO_UFFICIO", OleDbType.VarChar);
                    param.Value = toPersist.TecnicoUfficio == null ? (object)DBNull.Value : toPersist.TecnicoUfficio;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_UFFI_ID", OleDbType.BigInt);
                    param.Value = toPersist.UffiId == null ? DBNull.Value : (object)toPersist.UffiId;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_UTENTE_INSERIMENTO", OleDbType.VarChar);
                    param.Value = toPersist.UtenteInserimento == null ? (object)DBNull.Value : toPersist.UtenteInserimento;
                    persistCommand.Parameters.Add(param);

                    param = new OleDbParameter("@LIBR_UTENTE_MODIFICA", OleDbType.VarChar);
                    param.Value = toPersist.UtenteModifica == null ? (object)DBNull.Value : toPersist.UtenteModifica;
                    persistCommand.Parameters.Add(param);
                    
                    // This must stay the last parameter added so that it lines up with the WHERE
                    // placeholder.
                    param = new OleDbParameter("@LIBR_ID", OleDbType.BigInt);
                    param.Value = toPersist.Id;
                    persistCommand.Parameters.Add(param);
                }
                else
                {
                    // The message joins the entity status and the letter, so an unexpected
                    // combination can be traced from the exception.
                    throw new ArgumentException("toPersist.Status: " + toPersist.Status + "  operationChar: " + operation.Value);
                }
                // Logged once the text and every parameter are in place, before the connection
                // opens.
                DataAccessHelper.LogDbCommand(persistCommand.CommandText, new string[] { "DataAccess" }, persistCommand, "command");
                // For an update the existing id is re-read. For an insert this value is replaced
                // by the generated identity.
                long id = toPersist.Id;
                // @@IDENTITY reports the last identity created on the current connection. It must
                // run on the same open connection, right after the insert.
                OleDbCommand idCommand = new OleDbCommand("SELECT @@IDENTITY");
                // One try covers both the write and the identity read. They run on a single
                // connection, and a failure in either goes through the policy.
                try
                {
                    using (TransactionScope scope = TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                    {
                        using (OleDbConnection connection = GetConnection(connectionString))
                        {
                            persistCommand.Connection = connection;
                            idCommand.Connection = connection;
                            connection.Open();
                            // An update of an id that no longer exists affects 0 rows and raises
                            // no error. The re-read below then finds nothing, and the method
                            // returns null.
                            int affectedRows = persistCommand.ExecuteNonQuery();
                            // Besides the logged command, the SQL text and the affected-row count
                            // are also written to standard output.
                            System.Console.WriteLine(persistCommand.CommandText + "  affectedRows: " + affectedRows);
                            // The identity is read only for inserts. After an update, @@IDENTITY
                            // would not refer to this row.
                            if (operation.Value == 'I')
                                id = Convert.ToInt64(idCommand.ExecuteScalar());
                            connection.Close();
                        }
                    }
                }
                catch (OleDbException dbException)
                {
                    // If the policy swallows the failure, id keeps the entity's own Id and the
                    // re-read still runs with it. For an insert, that is the Id the entity had
                    // before the write.
                    if (ExceptionPolicy.HandleException(dbException, "DataAccess"))
                        throw;
                }

                // The row is re-read on a new connection after the write has completed, so values
                // set by the database are included in what is returned.
                OleDbCommand query = new OleDbCommand("SELECT " +
                    @" LIBR_ATTENDIBILITA, LIBR_CAUS_ID, LIBR_COMU_ID, LIBR_DATA_ANNULLAMENTO, LIBR_DATA_CREAZIONE, LIBR_DATA_INSERIMENTO, LIBR_DATA_MODIFICA, LIBR_DATA_SOSPENSIONE, LIBR_DATA_VALIDAZIONE, LIBR_ID, LIBR_LINGUA, LIBR_LOCKED, LIBR_NUMERO_ISCRIZIONE, LIBR_PROTOCOLLO_ANNO, LIBR_PROTOCOLLO_NUMERO, LIBR_PROTOCOLLO_UFF_ANNO, LIBR_PROTOCOLLO_UFF_NUMERO, LIBR_PROV_ID, LIBR_QUAL_ID, LIBR_RECORD_VER, LIBR_STAT_ID, LIBR_TECNICO_COMPILATORE, LIBR_TECNICO_UFFICIO, LIBR_UFFI_ID, LIBR_UTENTE_INSERIMENTO, LIBR_UTENTE_MODIFICA" +
                    " FROM PGEO_LIBRETTI WHERE LIBR_ID = " + id);
                DataAccessHelper.LogDbCommand(query.CommandText, new string[] { "DataAccess" }, query, "command");
                // If the re-read finds no row, or a database error is swallowed, the method
                // returns null even though the write may have succeeded.
                TItem result = null;

                try
                {
                    using (TransactionScope scope = TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                    {
                        using (OleDbConnection connection = GetConnection(connectionString))
                        {
                            query.Connection = connection;
                            connection.Open();
                            bool onlyOneResult = true;
                            using (OleDbDataReader reader = query.ExecuteReader())
                            {
                                if (!onlyOneResult)
                                {
                                    throw new Beldetor.Base.DataAccess.Exceptions.ResultSetExceedsExpectedSizeException();
                                }
                                int LibrAttendibilitaFieldIndex = reader.GetOrdinal("LIBR_ATTENDIBILITA");
                                int LibrCausIdFieldIndex = reader.GetOrdinal("LIBR_CAUS_ID");
                                int LibrComuIdFieldIndex = reader.GetOrdinal("LIBR_COMU_ID");
                                int LibrDataAnnullamentoFieldIndex = reader.GetOrdinal("LIBR_DATA_ANNULLAMENTO");
                                int LibrDataCreazioneFieldIndex = reader.GetOrdinal("LIBR_DATA_CREAZIONE");
                                int LibrDataInserimentoFieldIndex = reader.GetOrdinal("LIBR_DATA_INSERIMENTO");
                                int LibrDataModificaFieldIndex = reader.GetOrdinal("LIBR_DATA_MODIFICA");
                                int LibrDataSospensioneFieldIndex = reader.GetOrdinal("LIBR_DATA_SOSPENSIONE");
                                int LibrDataValidazioneFieldIndex = reader.GetOrdinal("LIBR_DATA_VALIDAZIONE");
                                int LibrIdFieldIndex = reader.GetOrdinal("LIBR_ID");
                                int LibrLinguaFieldIndex = reader.GetOrdinal("LIBR_LINGUA");
                                int LibrLockedFieldIndex = reader.GetOrdinal("LIBR_LOCKED");
                                int LibrNumeroIscrizioneFieldIndex = reader.GetOrdinal("LIBR_NUMERO_ISCRIZIONE");
                                int LibrProtocolloAnnoFieldIndex = reader.GetOrdinal("LIBR_PROTOCOLLO_ANNO");
                                int LibrProtocolloNumeroFieldIndex = reader.GetOrdinal("LIBR_PROTOCOLLO_NUMERO");
                                int LibrProtocolloUffAnnoFieldIndex = reader.GetOrdinal("LIBR_PROTOCOLLO_UFF_ANNO");
                                int LibrProtocolloUffNumeroFieldIndex = reader.GetOrdinal("LIBR_PROTOCOLLO_UFF_NUMERO");
                                int LibrProvIdFieldIndex = reader.GetOrdinal("LIBR_PROV_ID");
                                int LibrQualIdFieldIndex = reader.GetOrdinal("LIBR_QUAL_ID");
                                int LibrRecordVerFieldIndex = reader.GetOrdinal("LIBR_RECORD_VER");
                                int LibrStatIdFieldIndex = reader.GetOrdinal("LIBR_STAT_ID");
                                int LibrTecnicoCompilatoreFieldIndex = reader.GetOrdinal("LIBR_TECNICO_COMPILATORE");
                                int LibrTecnicoUfficioFieldIndex = reader.GetOrdinal("LIBR_TECNICO_UFFICIO");
                                int LibrUffiIdFieldIndex = reader.GetOrdinal("LIBR_UFFI_ID");
                                int LibrUtenteInserimentoFieldIndex = reader.GetOrdinal("LIBR_UTENTE_INSERIMENTO");
                                int LibrUtenteModificaFieldIndex = reader.GetOrdinal("LIBR_UTENTE_MODIFICA");

                                while (reader.Read())
                                {
                                    // A fresh entity is built from the stored row. The object
                                    // passed in is never changed by an insert or an update.
                                    result = new TItem();
                                    ((d.Libretto)result).SetAttendibilitaWithoutStatusChange(reader.IsDBNull(LibrAttendibilitaFieldIndex) ? default(Nullable<byte>) : reader.GetByte(LibrAttendibilitaFieldIndex));
                                    result.SetCausIdWithoutStatusChange(reader.GetInt32(LibrCausIdFieldIndex));
                                    result.SetComuIdWithoutStatusChange(reader.GetInt32(LibrComuIdFieldIndex));
                                    ((d.Libretto)result).SetDataAnnullamentoWithoutStatusChange(reader.IsDBNull(LibrDataAnnullamentoFieldIndex) ? default(Nullable<DateTime>) : reader.GetDateTime(LibrDataAnnullamentoFieldIndex));
                                    result.SetDataCreazioneWithoutStatusChange(reader.GetDateTime(LibrDataCreazioneFieldIndex));
                                    result.SetDataInserimentoWithoutStatusChange(reader.GetDateTime(LibrDataInserimentoFieldIndex));
                                    ((d.Libretto)result).SetDataModificaWithoutStatusChange(reader.IsDBNull(LibrDataModificaFieldIndex) ? default(Nullable<DateTime>) : reader.GetDateTime(LibrDataModificaFieldIndex));
                                    ((d.Libretto)result).SetDataSospensioneWithoutStatusChange(reader.IsDBNull(LibrDataSospensioneFieldIndex) ? default(Nullable<DateTime>) : reader.GetDateTime(LibrDataSospensioneFieldIndex));
                                    ((d.Libretto)result).SetDataValidazioneWithoutStatusChange(reader.IsDBNull(LibrDataValidazioneFieldIndex) ? default(Nullable<DateTime>) : reader.GetDateTime(LibrDataValidazioneFieldIndex));
                                    // For an insert this is the identity the database assigned, so
                                    // the returned entity carries the new key while toPersist
                                    // keeps its old one.
                                    result.SetIdWithoutStatusChange(reader.GetInt32(LibrIdFieldIndex));
                                    result.SetLinguaWithoutStatusChange(reader.GetString(LibrLinguaFieldIndex));
                                    result.SetLockedWithoutStatusChange(reader.GetBoolean(LibrLockedFieldIndex));
                                    ((d.Libretto)result).SetNumeroIscrizioneWithoutStatusChange(reader.IsDBNull(LibrNumeroIscrizioneFieldIndex) ? default(Nullable<double>) : reader.GetDouble(LibrNumeroIscrizioneFieldIndex));
                                    result.SetProtocolloAnnoWithoutStatusChange((short)reader.GetInt32(LibrProtocolloAnnoFieldIndex));
                                    result.SetProtocolloNumeroWithoutStatusChange(reader.GetInt32(LibrProtocolloNumeroFieldIndex));
                                    ((d.Libretto)result).SetProtocolloUffAnnoWithoutStatusChange(reader.IsDBNull(LibrProtocolloUffAnnoFieldIndex) ? default(Nullable<short>) : (short)reader.GetInt32(LibrProtocolloUffAnnoFieldIndex));
                                    ((d.Libretto)result).SetProtocolloUffNumeroWithoutStatusChange(reader.IsDBNull(LibrProtocolloUffNumeroFieldIndex) ? default(Nullable<int>) : reader.GetInt32(LibrProtocolloUffNumeroFieldIndex));
                                    result.SetProvIdWithoutStatusChange(reader.GetString(LibrProvIdFieldIndex));
                                    result.SetQualIdWithoutStatusChange(reader.GetInt32(LibrQualIdFieldIndex));
                                    // The record version comes back from the row, so the caller
                                    // sees exactly what was stored.
                                    result.SetRecordVerWithoutStatusChange(reader.GetInt32(LibrRecordVerFieldIndex));
                                    result.SetStatIdWithoutStatusChange(reader.GetInt32(LibrStatIdFieldIndex));
                                    result.SetTecnicoCompilatoreWithoutStatusChange(reader.GetString(LibrTecnicoCompilatoreFieldIndex));
                                    result.SetTecnicoUfficioWithoutStatusChange(reader.IsDBNull(LibrTecnicoUfficioFieldIndex) ? null : reader.GetString(LibrTecnicoUfficioFieldIndex));
                                    ((d.Libretto)result).SetUffiIdWithoutStatusChange(reader.IsDBNull(LibrUffiIdFieldIndex) ? default(Nullable<int>) : reader.GetInt32(LibrUffiIdFieldIndex));
                                    result.SetUtenteInserimentoWithoutStatusChange(reader.GetString(LibrUtenteInserimentoFieldIndex));
                                    result.SetUtenteModificaWithoutStatusChange(reader.IsDBNull(LibrUtenteModificaFieldIndex) ? null : reader.GetString(LibrUtenteModificaFieldIndex));
                                    result.Status = EntityStatus.AsIs;

                                    onlyOneResult = false;
                                }
                                reader.Close();
                            }
                            connection.Close();
                        }
                    }
                }
                catch (OleDbException dbException)
                {
                    if (ExceptionPolicy.HandleException(dbException, "DataAccess"))
                        throw;
                }
                
                return result;
            }
        }
            
        #endregion

        #region DeleteLibretto
        /// <summary>
        /// Deleting an id that does not exist affects zero rows and raises no error.
        /// </summary>
        public void DeleteLibretto(long id, ConnectionString connectionString)
        {
            // With id 7 the text becomes DELETE FROM PGEO_LIBRETTI WHERE LIBR_ID = 7;
            OleDbCommand deleteCommand = new OleDbCommand(
                string.Format("DELETE FROM PGEO_LIBRETTI WHERE LIBR_ID = {0};", id));
            DataAccessHelper.LogDbCommand(deleteCommand.CommandText, new string[] { "DataAccess" }, deleteCommand, "command");
            try
            {
                // Under Suppress the delete commits on its own, even when the caller has an open
                // transaction scope. The 'D' path of PersistLibretto goes through this method too.
                using (TransactionScope scope = TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = GetConnection(connectionString))
                    {
                        deleteCommand.Connection = connection;
                        connection.Open();
                        // The affected-row count is not checked.
                        deleteCommand.ExecuteNonQuery();
                        connection.Close();
                    }
                }
            }
            catch (OleDbException dbException)
            {
                // When the error is swallowed, the caller has no sign that the row may still
                // exist.
                if (ExceptionPolicy.HandleException(dbException, "DataAccess"))
                    throw;
            }
        }
        #endregion
    }
}
