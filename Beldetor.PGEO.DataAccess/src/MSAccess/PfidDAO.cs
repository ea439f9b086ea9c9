/*
 * Stores and loads fiducial points in the Access table PGEO_PUNTIFIDUCIALI through OleDb commands:
 * single-row insert, update and delete, bulk insertion, counts, existence checks and optionally
 * paged reads. Every database call builds its command, gets a connection from GetConnection, opens
 * it inside a scope requested with TransactionScopeOption.Suppress, and closes it before
 * returning. An OleDbException goes to an exception policy named DataAccess; when the policy does
 * not ask for a rethrow, the error is dropped and the method returns whatever it had so far.
 * Readers copy each column into a new entity and then mark it AllSynchronized. The only state kept
 * between calls is the cached bulk insert command.
 */
#region using

using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Transactions;
using CommandType = System.Data.CommandType;
using Beldetor.Base.DataAccess;
using Beldetor.Base.Entities;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Utils;
using Beldetor.Base.ExceptionHandling;
using Beldetor.Base.Configuration.Exceptions;

#endregion

namespace Beldetor.PGEO.DataAccess.MSAccess
{
    /// <summary>
    /// Implements three data-access interfaces over the same table. The generic methods do the
    /// actual work. The non-generic overloads of the persist and read methods forward to them with
    /// PuntoFiduciale as the item type, so a change to the SQL or the column mapping is made once,
    /// in the generic version.
    /// </summary>
    public class PfidDAO : IPfidDAOMsAccess, IDataAccess, IPfidDAO
    {
        /// <summary>
        /// Insert command built on the first call of PersistPuntiFiducialiToMsAccessBulk and kept
        /// for the life of the instance. Its 16 parameters are created once and afterwards only
        /// their Value changes per row. Each call rebinds it to a new connection, so all calls made
        /// on one instance share this command object and whatever parameter values the last row
        /// left in it.
        /// </summary>
        private OleDbCommand insertCommandForBulk;

        /// <summary>
        ///   Cancella la tabella di MsAccess PGEO_PUNTIFIDUCIALI.
        /// </summary>
        /// <param name="connectionString">
        ///   <para>
        ///     Tipo: <see cref="T:Beldetor.PGEO.Transversal.ConnectionString"/>.
        ///   </para>
        /// </param>
        /// <returns>
        ///   <para>
        ///     Restituisce <c>true</c> se risultano righe aggiornate,
        ///     <c>false</c> altrimenti in caso di errore nell'esecuzione.
        ///   </para>
        /// </returns>
        public bool DeleteAllPuntiFiducialiFromMsAccess(ConnectionString connectionString)
        {
            // Stays 0 when no row was deleted, and also when an OleDbException was handled by the
            // policy without a rethrow. So an empty table and a swallowed failure both give false,
            // while deleting, for example, 12 rows gives 12 and returns true.
            long ret = 0;
            // DELETE * FROM is the Access form of an unconditional delete: with no WHERE clause,
            // every row of the table is removed in one statement.
            var cmd = new OleDbCommand("DELETE * FROM PGEO_PUNTIFIDUCIALI;");

            try
            {
                // The scope is requested with TransactionScopeOption.Suppress, which in
                // System.Transactions means the enclosed work does not join an ambient transaction
                // the caller may have open. The other methods here open their scopes the same way.
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (var connection = GetConnection(connectionString))
                    {
                        cmd.Connection = connection;
                        connection.Open();
                        // ExecuteNonQuery returns the number of rows removed, and that count alone
                        // decides the boolean result.
                        ret = cmd.ExecuteNonQuery();
                        connection.Close();
                    }
                }
            }
            catch (OleDbException e)
            {
                // HandleException runs the configured DataAccess policy. A true result means the
                // policy recommends rethrowing, which the bare throw does with the original stack
                // trace. A false result lets execution fall through, so the method returns false
                // as if nothing had been deleted.
                var handleException = ExceptionPolicy.HandleException(e, "DataAccess");
                if (handleException)
                {
                    throw;
                }
            }

            return ret > 0;
        }

        /// <summary>
        ///   Persiste il punto fiduciale in Bulk in MsAccess.
        /// </summary>
        /// <param name="toPersist">
        ///   <para>
        ///     Tipo: <see cref="T:Beldetor.PGEO.Entities.PuntoFiduciale"/>.
        ///   </para>
        /// </param>
        /// <param name="connectionString">
        ///   <para>
        ///     Tipo: <see cref="T:Beldetor.PGEO.Transversal.ConnectionString"/>.
        ///   </para>
        /// </param>
        /// <returns>
        ///   <para>
        ///     Restituisce <c>true</c> se il punto fiduciale è stato
        ///     persistito correttamente in MsAccess, <c>false</c> altrimenti.
        ///   </para>
        /// </returns>
        public bool PersistPuntoFiducialeBULK(PuntoFiduciale toPersist, ConnectionString connectionString)
        {
            // The point counts as persisted when the returned entity has a positive Id. A point
            // with no pending operation comes back unchanged, so its existing Id decides the
            // result. A point marked for deletion returns null here, and counts as persisted.
            var persisted = this.PersistPuntoFiduciale(toPersist, false, connectionString);
            return persisted != null ? persisted.Id > 0 : DataAccessHelper.GetOperationTypeChar(toPersist) == 'D';
        }
        /// <summary>
        ///   Persiste in Bulk una lista di punti fiduciali in MsAccess.
        /// </summary>
        /// <param name="listPuntiFiduciali">
        ///   <para>
        ///     Tipo: <see cref="IList{PuntoFiduciale}"/>.
        ///   </para>
        /// </param>
        /// <param name="connectionString">
        ///   <para>
        ///     Tipo: <see cref="T:Beldetor.PGEO.Transversal.ConnectionString"/>.
        ///   </para>
        /// </param>
        /// <param name="countOk">
        ///   <para>
        ///     Tipo: <see cref="T:System.Int64"/>.
        ///   </para>
        ///   <para>
        ///     Opzionale: No.
        ///   </para>
        ///   <para>
        ///     Direzione: out.
        ///   </para>
        /// </param>
        /// <param name="countFail">
        ///   <para>
        ///     Tipo: <see cref="T:System.Int64"/>.
        ///   </para>
        ///   <para>
        ///     Opzionale: No.
        ///   </para>
        ///   <para>
        ///     Direzione: out.
        ///   </para>
        /// </param>
        public void PersistPuntiFiducialiBULK(IList<PuntoFiduciale> listPuntiFiduciali, ConnectionString connectionString,
            out long countOk, out long countFail)
        {
            countFail = 0;
            countOk = 0;

            foreach (var puntoFiduciale in listPuntiFiduciali)
            {
                // Every iteration increments exactly one counter, whether the call returns true,
                // returns false or throws an exception of any type. So countOk plus countFail
                // always equals the number of items, one bad point never stops the rest, and an
                // empty list gives 0 and 0. A null list makes the foreach throw
                // NullReferenceException.
                try
                {
                    // Each point goes through PersistPuntoFiduciale, which opens its own
                    // connections. An inserted or updated point opens two, one for the write and
                    // one for the re-read; a deleted point opens one, and a point with no pending
                    // operation opens none.
                    var persisted = this.PersistPuntoFiducialeBULK(puntoFiduciale, connectionString);

                    if (persisted)
                    {//se la persistenza è avvenuta con successo registro la riga come persistita correttamente e aumento il contatore degli ok
                        countOk += 1;
                    }
                    else
                    {//se non è stato possibile persistere la riga aumento il contatore degli errori
                        countFail += 1;
                    }
                }
                catch (Exception )
                {//se ci sono state eccezioni durante l'operazione, aumento il contatore degli errori
                    countFail += 1;
                }
            }
        }
        /// <summary>
        ///   Non esegue aggiornamenti: imposta a zero i contatori.
        /// </summary>
        /// <param name="countOK"></param>
		/// <param name="countFailed"></param>
		/// <param name="connectionString"></param>
		public void UpdateTafOracleBulk(
            out long countOK, out long countFailed,
            ConnectionString connectionString)
        {
            // No database work happens here: connectionString is not read, and both counters come
            // back as zero on every call.
            countFailed = 0;
            countOK = 0;
            return;
        }

        /// <summary>
        /// Persiste una lista di puntifiduciali in Bulk su MsAccess.
        /// </summary>
        /// <param name="toPersistList">
        ///   <para>
        ///   Tipo: <see cref="IList{PuntoFiduciale}"/>
        ///   </para>
        /// </param>
        /// <param name="connectionString">
        ///   <para>
        ///   Tipo: <see cref="ConnectionString"/>
        ///   </para>
        /// </param>
        /// <param name="countOk">
        ///   <para>
        ///   Tipo: <see cref="Int64"/>
        ///   </para>
        ///   <para>
        ///   Opzionale: No
        ///   </para>
        ///   <para>
        ///   Direzione: out
        ///   </para>
        /// </param>
        /// <param name="countFailed">
        ///   <para>
        ///   Tipo: <see cref="Int64"/>
        ///   </para>
        ///   <para>
        ///   Opzionale: No
        ///   </para>
        ///   <para>
        ///   Direzione: out
        ///   </para>
        /// </param>
        public void PersistPuntiFiducialiToMsAccessBulk(IList<PuntoFiduciale> toPersistList, ConnectionString connectionString,
                                                   out long countOk, out long countFailed)
        {
            // The counters are reset before anything else. If the policy swallows an
            // OleDbException partway through the list, the caller still receives correct counts
            // for the rows processed before the error.
            countOk = 0;
            countFailed = 0;

            //creo il comando di insert solo la prima volta che
            //eseguo la funzione corrente e poi mi ricordo il comando stesso,
            //così posso eseguire la insert di più record.
            if (this.insertCommandForBulk == null)
            {
                // OleDb binds parameters by position, not by name. The Parameters[0] to
                // Parameters[15] assignments in the loop below therefore depend on the parameters
                // being added in exactly this column order. This list ends with
                // PFID_Z_ELLISSOIDICA and then PFID_DATA_DEMOLIZIONE, the reverse of the
                // single-row insert.
                this.insertCommandForBulk = new OleDbCommand(
                   "INSERT INTO PGEO_PUNTIFIDUCIALI (PFID_ATTE_ID, PFID_CENTINAIA_PF, PFID_COMMENTO, PFID_COMU_ID, PFID_DATA_FINE, PFID_DATA_INIZIO, PFID_NUMERO, PFID_PROGRESSIVO_PF, PFID_RECORD_VER, PFID_X_GB, PFID_X_UTM, PFID_Y_GB, PFID_Y_UTM, PFID_Z_UTM,PFID_Z_ELLISSOIDICA, PFID_DATA_DEMOLIZIONE) VALUES (@PFID_ATTE_ID, @PFID_CENTINAIA_PF, @PFID_COMMENTO, @PFID_COMU_ID, @PFID_DATA_FINE, @PFID_DATA_INIZIO, @PFID_NUMERO, @PFID_PROGRESSIVO_PF, @PFID_RECORD_VER, @PFID_X_GB, @PFID_X_UTM, @PFID_Y_GB, @PFID_Y_UTM, @PFID_Z_UTM, @PFID_Z_ELLISSOIDICA, @PFID_DATA_DEMOLIZIONE)");

                //parametri note: valori con phantom type non standard come la chiave primaria non inseriti
                //inoltre vanno messi anche i parametri nullable (controllare non aggiungerli se non nullable)
                var parameterPfid_atte_id = new OleDbParameter("@PFID_ATTE_ID", OleDbType.BigInt);
                // PFID_ID is not in the column list, so the database assigns each key. Unlike the
                // single-row insert, this method never reads the generated keys back, so callers
                // get only counts.
                this.insertCommandForBulk.Parameters.Add(parameterPfid_atte_id);

                var parameterPfid_centinaia_pf = new OleDbParameter("@PFID_CENTINAIA_PF", OleDbType.BigInt);
                this.insertCommandForBulk.Parameters.Add(parameterPfid_centinaia_pf);

                var parameterPfid_commento = new OleDbParameter("@PFID_COMMENTO", OleDbType.VarChar);
                this.insertCommandForBulk.Parameters.Add(parameterPfid_commento);

                var parameterPfid_comu_id = new OleDbParameter("@PFID_COMU_ID", OleDbType.BigInt);
                this.insertCommandForBulk.Parameters.Add(parameterPfid_comu_id);

                // Each parameter's OleDbType is fixed here when it is created, and rows only
                // replace Value. An empty nullable field must therefore be sent as DBNull.Value,
                // as the loop does, rather than as a C# null.
                var parameterPfid_dataFine = new OleDbParameter("@PFID_DATA_FINE", OleDbType.Date);
                this.insertCommandForBulk.Parameters.Add(parameterPfid_dataFine);

                var parameterPfid_dataInizio = new OleDbParameter("@PFID_DATA_INIZIO", OleDbType.Date);
                this.insertCommandForBulk.Parameters.Add(parameterPfid_dataInizio);

                var parameterPfid_numero = new OleDbParameter("@PFID_NUMERO", OleDbType.BigInt);
                this.insertCommandForBulk.Parameters.Add(parameterPfid_numero);

                var parameterPfid_progressivo_pf = new OleDbParameter("@PFID_PROGRESSIVO_PF", OleDbType.BigInt);
                this.insertCommandForBulk.Parameters.Add(parameterPfid_progressivo_pf);

                var parameterPfid_record_ver = new OleDbParameter("@PFID_RECORD_VER", OleDbType.BigInt);
                this.insertCommandForBulk.Parameters.Add(parameterPfid_record_ver);

                var parameterPfid_x_gb = new OleDbParameter("@PFID_X_GB", OleDbType.Double);
                this.insertCommandForBulk.Parameters.Add(parameterPfid_x_gb);

                var parameterPfid_x_utm = new OleDbParameter("@PFID_X_UTM", OleDbType.Double);
                this.insertCommandForBulk.Parameters.Add(parameterPfid_x_utm);

                var parameterPfid_y_gb = new OleDbParameter("@PFID_Y_GB", OleDbType.Double);
                this.insertCommandForBulk.Parameters.Add(parameterPfid_y_gb);

                var parameterPfid_y_utm = new OleDbParameter("@PFID_Y_UTM", OleDbType.Double);
                this.insertCommandForBulk.Parameters.Add(parameterPfid_y_utm);

                var parameterPfid_z_utm = new OleDbParameter("@PFID_Z_UTM", OleDbType.Double);
                this.insertCommandForBulk.Parameters.Add(parameterPfid_z_utm);

                var parameterPfid_z_ellissoidica = new OleDbParameter("@PFID_Z_ELLISSOIDICA", OleDbType.Double);
                this.insertCommandForBulk.Parameters.Add(parameterPfid_z_ellissoidica);

                var parameterPfid_data_demolizione = new OleDbParameter("@PFID_DATA_DEMOLIZIONE", OleDbType.Date);
                this.insertCommandForBulk.Parameters.Add(parameterPfid_data_demolizione);
                
            }
            try
            {
                // A single connection serves the whole list, and rows are inserted on it one after
                // another. No transaction is begun on that connection, so rows inserted before a
                // failure remain in the table.
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (var connection = GetConnection(connectionString))
                    {
                        // The cached command is rebound on every call, because the connection used
                        // by the previous call was disposed when its using block ended.
                        this.insertCommandForBulk.Connection = connection;
                        connection.Open();

                        foreach (var toPersist in toPersistList)
                        {//per ogni puntoFiduciale da persistere faccio la insert corrispondente
                            // AtteId, CentinaiaPf, ComuId, DataInizio, Numero, ProgressivoPf,
                            // RecordVer, XUtm and YUtm are sent as they are. Commento, DataFine,
                            // XGb, YGb, ZUtm, ZEllissoidica and DataDemolizione become
                            // DBNull.Value when they are empty.
                            this.insertCommandForBulk.Parameters[0].Value = toPersist.AtteId;
                            this.insertCommandForBulk.Parameters[1].Value = toPersist.CentinaiaPf;
                            this.insertCommandForBulk.Parameters[2].Value = toPersist.Commento != null ? (object)toPersist.Commento : DBNull.Value;
                            this.insertCommandForBulk.Parameters[3].Value = toPersist.ComuId;
                            this.insertCommandForBulk.Parameters[4].Value = toPersist.DataFine.HasValue ? (object)toPersist.DataFine : DBNull.Value;
                            this.insertCommandForBulk.Parameters[5].Value = toPersist.DataInizio;
                            this.insertCommandForBulk.Parameters[6].Value = toPersist.Numero;
                            this.insertCommandForBulk.Parameters[7].Value = toPersist.ProgressivoPf;
                            this.insertCommandForBulk.Parameters[8].Value = toPersist.RecordVer;
                            this.insertCommandForBulk.Parameters[9].Value = toPersist.XGb.HasValue ? (object)toPersist.XGb : DBNull.Value;
                            this.insertCommandForBulk.Parameters[10].Value = toPersist.XUtm;
                            this.insertCommandForBulk.Parameters[11].Value = toPersist.YGb.HasValue ? (object)toPersist.YGb : DBNull.Value;
                            this.insertCommandForBulk.Parameters[12].Value = toPersist.YUtm;
                            this.insertCommandForBulk.Parameters[13].Value = toPersist.ZUtm.HasValue ? (object)toPersist.ZUtm : DBNull.Value;
                            this.insertCommandForBulk.Parameters[14].Value = toPersist.ZEllissoidica.HasValue ? (object)toPersist.ZEllissoidica : DBNull.Value;
                            this.insertCommandForBulk.Parameters[15].Value = toPersist.DataDemolizione.HasValue ? (object)toPersist.DataDemolizione : DBNull.Value;
                            

                            //conto se la insert è andata a buon fine o meno
                            if (this.insertCommandForBulk.ExecuteNonQuery() > 0)
                            {//se il numero di righe inserite è positivo la insert è andata a buon fine
                                countOk += 1;
                            }
                            else
                            {//se non è stata inserita alcuna riga la insert è fallita
                                countFailed += 1;
                            }
                        }
	
                        connection.Close();
                    }
                }
            }
            catch (OleDbException e)
            {
                // An OleDbException on any row ends the loop. The rows after it are neither
                // inserted nor counted. When the policy swallows the error, countOk plus
                // countFailed can therefore be smaller than the list size; for example, a failure
                // on row 4 of 10 reports 3 and 0.
                var handleException = ExceptionPolicy.HandleException(e, "DataAccess");
                if (handleException)
                {
                    throw;
                }
            }

        }


        /// <summary>
        ///   <para>
        ///     Persiste il punto fiduciale in MsAccess (inserimento, aggiornamento o cancellazione
        ///     a seconda dello stato dell'entità).
        ///   </para>
        /// </summary>
        /// <param name="checkversion">Parametro non utilizzato.
        /// </param>
        /// <param name="connectionString">
        ///   <para>
        ///     Tipo: <see cref="T:Beldetor.PGEO.Transversal.ConnectionString"/>.
        ///   </para>
        /// </param>
        /// <returns>
        ///   <para>
        ///     Il punto fiduciale riletto dal database, <c>null</c> in caso di cancellazione.
        ///   </para>
        /// </returns>
        /// <geotag>INTEGRAZIONEADDETTO_DONE</geotag>
        /// <explicit>false</explicit>
        /// <pattern_name>BasicPersistMethod</pattern_name>
        /// <pattern_id>NhSYLA2YEeGNxaWNmrA_TA</pattern_id>
        // Generated on 14 giugno 2012 13.43.51
        public TItem PersistPuntoFiduciale<TItem>(TItem toPersist, bool checkversion, ConnectionString connectionString)
            where TItem : PuntoFiduciale, new()
        {
            // The returned character drives everything that follows. Null means there is nothing
            // to write, 'D' means delete, 'I' insert and 'U' update. Any other character ends in
            // the ArgumentException below.
            var operationType = DataAccessHelper.GetOperationTypeChar(toPersist);

            if (!operationType.HasValue)
            {
                // The caller's own instance goes back untouched, and no connection is opened; its
                // Id is whatever it already held.
                return toPersist;
            }

            if (operationType.Value == 'D')
            {
                // Deletion uses only the Id. An Id with no matching row raises no error, and null
                // is returned whether or not a row was actually removed.
                this.DeletePuntoFiduciale(toPersist.Id, connectionString);
                return null;
            }

            OleDbCommand cmdSql;

            if (operationType.Value == 'I')
            {
                // Insert and update write the same 16 value columns, ending with
                // PFID_DATA_DEMOLIZIONE and then PFID_Z_ELLISSOIDICA. The parameters below are
                // added in that same order, which positional OleDb binding requires.
                cmdSql = new OleDbCommand("INSERT INTO PGEO_PUNTIFIDUCIALI (PFID_ATTE_ID, PFID_CENTINAIA_PF, PFID_COMMENTO, PFID_COMU_ID, PFID_DATA_FINE, PFID_DATA_INIZIO, PFID_NUMERO, PFID_PROGRESSIVO_PF, PFID_RECORD_VER, PFID_X_GB, PFID_X_UTM, PFID_Y_GB, PFID_Y_UTM, PFID_Z_UTM, PFID_DATA_DEMOLIZIONE, PFID_Z_ELLISSOIDICA) VALUES (@PFID_ATTE_ID, @PFID_CENTINAIA_PF, @PFID_COMMENTO, @PFID_COMU_ID, @PFID_DATA_FINE, @PFID_DATA_INIZIO, @PFID_NUMERO, @PFID_PROGRESSIVO_PF, @PFID_RECORD_VER, @PFID_X_GB, @PFID_X_UTM, @PFID_Y_GB, @PFID_Y_UTM, @PFID_Z_UTM, @PFID_DATA_DEMOLIZIONE, @PFID_Z_ELLISSOIDICA)");
            }
            else if (operationType.Value == 'U')
            {
                cmdSql = new OleDbCommand("UPDATE PGEO_PUNTIFIDUCIALI SET PFID_ATTE_ID = @PFID_ATTE_ID, PFID_CENTINAIA_PF = @PFID_CENTINAIA_PF, PFID_COMMENTO = @PFID_COMMENTO, PFID_COMU_ID = @PFID_COMU_ID, PFID_DATA_FINE = @PFID_DATA_FINE, PFID_DATA_INIZIO = @PFID_DATA_INIZIO, PFID_NUMERO = @PFID_NUMERO, PFID_PROGRESSIVO_PF = @PFID_PROGRESSIVO_PF, PFID_RECORD_VER = @PFID_RECORD_VER, PFID_X_GB = @PFID_X_GB, PFID_X_UTM = @PFID_X_UTM, PFID_Y_GB = @PFID_Y_GB, PFID_Y_UTM = @PFID_Y_UTM, PFID_Z_UTM = @PFID_Z_UTM , PFID_DATA_DEMOLIZIONE = @PFID_DATA_DEMOLIZIONE, PFID_Z_ELLISSOIDICA = @PFID_Z_ELLISSOIDICA WHERE PGEO_PUNTIFIDUCIALI.PFID_ID = @PFID_ID");
            }
            else
            {
                // Only OleDbException is caught further down. This exception is raised before any
                // connection is opened, so it always reaches the caller; its message carries both
                // the entity status and the character.
                throw new ArgumentException("toPersist.Status: " + toPersist.Status + "  operationChar: " + operationType.Value);
            }

            //parametri note: valori con phantom type non standard come la chiave primaria non inseriti
            //inoltre vanno messi anche i parametri nullable (controllare non aggiungerli se non nullable)
            var cmdSqlParameterPfid_atte_id = new OleDbParameter("@PFID_ATTE_ID", OleDbType.BigInt);
            cmdSqlParameterPfid_atte_id.Value = toPersist.AtteId;
            cmdSql.Parameters.Add(cmdSqlParameterPfid_atte_id);

            var cmdSqlParameterPfid_centinaia_pf = new OleDbParameter("@PFID_CENTINAIA_PF", OleDbType.BigInt);
            cmdSqlParameterPfid_centinaia_pf.Value = toPersist.CentinaiaPf;
            cmdSql.Parameters.Add(cmdSqlParameterPfid_centinaia_pf);

            var cmdSqlParameterPfid_commento = new OleDbParameter("@PFID_COMMENTO", OleDbType.VarChar);
            cmdSqlParameterPfid_commento.Value = toPersist.Commento != null ? (object)toPersist.Commento : DBNull.Value;
            cmdSql.Parameters.Add(cmdSqlParameterPfid_commento);

            var cmdSqlParameterPfid_comu_id = new OleDbParameter("@PFID_COMU_ID", OleDbType.BigInt);
            cmdSqlParameterPfid_comu_id.Value = toPersist.ComuId;
            cmdSql.Parameters.Add(cmdSqlParameterPfid_comu_id);

            var cmdSqlParameterPfid_dataFine = new OleDbParameter("@PFID_DATA_FINE", OleDbType.Date);
            cmdSqlParameterPfid_dataFine.Value = toPersist.DataFine.HasValue ? (object)toPersist.DataFine : DBNull.Value;
            cmdSql.Parameters.Add(cmdSqlParameterPfid_dataFine);

            var cmdSqlParameterPfid_dataInizio = new OleDbParameter("@PFID_DATA_INIZIO", OleDbType.Date);
            cmdSqlParameterPfid_dataInizio.Value = toPersist.DataInizio;
            cmdSql.Parameters.Add(cmdSqlParameterPfid_dataInizio);

            var cmdSqlParameterPfid_numero = new OleDbParameter("@PFID_NUMERO", OleDbType.BigInt);
            cmdSqlParameterPfid_numero.Value = toPersist.Numero;
            cmdSql.Parameters.Add(cmdSqlParameterPfid_numero);

            var cmdSqlParameterPfid_progressivo_pf = new OleDbParameter("@PFID_PROGRESSIVO_PF", OleDbType.BigInt);
            cmdSqlParameterPfid_progressivo_pf.Value = toPersist.ProgressivoPf;
            cmdSql.Parameters.Add(cmdSqlParameterPfid_progressivo_pf);

            var cmdSqlParameterPfid_record_ver = new OleDbParameter("@PFID_RECORD_VER", OleDbType.BigInt);
            cmdSqlParameterPfid_record_ver.Value = toPersist.RecordVer;
            cmdSql.Parameters.Add(cmdSqlParameterPfid_record_ver);

            var cmdSqlParameterPfid_x_gb = new OleDbParameter("@PFID_X_GB", OleDbType.Double);
            cmdSqlParameterPfid_x_gb.Value = toPersist.XGb.HasValue ? (object)toPersist.XGb : DBNull.Value;
            cmdSql.Parameters.Add(cmdSqlParameterPfid_x_gb);

            var cmdSqlParameterPfid_x_utm = new OleDbParameter("@PFID_X_UTM", OleDbType.Double);
            cmdSqlParameterPfid_x_utm.Value = toPersist.XUtm;
            cmdSql.Parameters.Add(cmdSqlParameterPfid_x_utm);

            var cmdSqlParameterPfid_y_gb = new OleDbParameter("@PFID_Y_GB", OleDbType.Double);
            cmdSqlParameterPfid_y_gb.Value = toPersist.YGb.HasValue ? (object)toPersist.YGb : DBNull.Value;
            cmdSql.Parameters.Add(cmdSqlParameterPfid_y_gb);

            var cmdSqlParameterPfid_y_utm = new OleDbParameter("@PFID_Y_UTM", OleDbType.Double);
            cmdSqlParameterPfid_y_utm.Value = toPersist.YUtm;
            cmdSql.Parameters.Add(cmdSqlParameterPfid_y_utm);

            var cmdSqlParameterPfid_z_utm = new OleDbParameter("@PFID_Z_UTM", OleDbType.Double);
            cmdSqlParameterPfid_z_utm.Value = toPersist.ZUtm.HasValue ? (object)toPersist.ZUtm : DBNull.Value;
            cmdSql.Parameters.Add(cmdSqlParameterPfid_z_utm);

            
            var cmdSqlParameterPfid_data_demolizione = new OleDbParameter("@PFID_DATA_DEMOLIZIONE", OleDbType.Date);
            cmdSqlParameterPfid_data_demolizione.Value = toPersist.DataDemolizione.HasValue ? (object)toPersist.DataDemolizione : DBNull.Value;
            cmdSql.Parameters.Add(cmdSqlParameterPfid_data_demolizione);
            var cmdSqlParameterPfid_z_ellissoidica = new OleDbParameter("@PFID_Z_ELLISSOIDICA", OleDbType.Double);
            cmdSqlParameterPfid_z_ellissoidica.Value = toPersist.ZEllissoidica.HasValue ? (object)toPersist.ZEllissoidica : DBNull.Value;
            cmdSql.Parameters.Add(cmdSqlParameterPfid_z_ellissoidica);

            // In the update, the WHERE clause holds the last placeholder, so @PFID_ID is added
            // after all 16 value parameters. An insert gets no Id parameter because the database
            // generates the key.
            if (operationType.Value == 'U')
            {
                var cmdSqlParameterPfid_id = new OleDbParameter("@PFID_ID", OleDbType.BigInt);
                cmdSqlParameterPfid_id.Value = toPersist.Id;
                cmdSql.Parameters.Add(cmdSqlParameterPfid_id);
            }

            // id starts as the entity's own Id, which an update keeps. An insert replaces it with
            // the generated key. The re-read below then looks up the stored row by this value.
            var id = toPersist.Id;
            // @@IDENTITY reports the last key generated on the connection it runs on. That is why
            // it is bound to the same connection as the insert and executed right after it, before
            // that connection closes.
            var getLastIdCmHsql = new OleDbCommand("SELECT @@IDENTITY");

            try
            {
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (var connection = GetConnection(connectionString))
                    {
                        cmdSql.Connection = connection;
                        getLastIdCmHsql.Connection = connection;
                        connection.Open();
                        // affectedRows is only printed, never checked. An update whose Id matches
                        // no row still continues to the re-read, which then finds nothing and
                        // returns null.
                        var affectedRows = cmdSql.ExecuteNonQuery();
                        // Every insert and update writes its SQL text and affected-row count to
                        // the console.
                        System.Console.WriteLine(cmdSql.CommandText + "  affectedRows: " + affectedRows);

                        if (operationType.Value == 'I')
                        {
                            // Runs only for inserts. Convert.ToInt64 turns the scalar returned by
                            // the provider into the long key used for the re-read.
                            id = Convert.ToInt64(getLastIdCmHsql.ExecuteScalar());
                        }

                        connection.Close();
                    }
                }
            }
            catch (OleDbException e)
            {
                // If the policy swallows the error, execution still continues to the re-read with
                // id unchanged. After a failed insert, that re-read uses the Id the entity carried
                // before the call.
                var handleException = ExceptionPolicy.HandleException(e, "DataAccess");
                if (handleException)
                {
                    throw;
                }
            }

            // The stored row is read back on a fresh connection. The returned entity therefore
            // carries the values as the database holds them, including the new key after an
            // insert.
            var getPuntoFiduciale =
                new OleDbCommand("SELECT PFID_ATTE_ID, PFID_CENTINAIA_PF, PFID_COMMENTO, PFID_COMU_ID, PFID_DATA_FINE, PFID_DATA_INIZIO, PFID_ID, PFID_NUMERO, PFID_PROGRESSIVO_PF, PFID_RECORD_VER, PFID_X_GB, PFID_X_UTM, PFID_Y_GB, PFID_Y_UTM, PFID_Z_UTM, PFID_DATA_DEMOLIZIONE, PFID_Z_ELLISSOIDICA FROM PGEO_PUNTIFIDUCIALI WHERE PFID_ID = @PFID_ID");
            var getPuntoFiducialeParameterPfid_id = new OleDbParameter("@PFID_ID", OleDbType.BigInt);
            getPuntoFiducialeParameterPfid_id.Value = id;
            getPuntoFiduciale.Parameters.Add(getPuntoFiducialeParameterPfid_id);

            // default(TItem) is null because TItem is a class derived from PuntoFiduciale. It
            // stays null when no row has this Id, which gives the same return as a delete.
            var result = default(TItem);
                try
                {
                    using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                    {
                        using (var connection = GetConnection(connectionString))
                        {
                            getPuntoFiduciale.Connection = connection;
                            connection.Open();
                            var firstRead = true;
                            using (var reader = getPuntoFiduciale.ExecuteReader())
                            {
                                if (!firstRead)
                                {
                                    throw new ResultSetExceedsExpectedSizeException();
                                }

                                // Column ordinals start at -1 and are looked up once, on the first
                                // row read. Every later row reuses them, so names are resolved
                                // only once per query.
                                const int INDEX_UNINITIALIZED = -1;

                                int pfid_atte_idIndex = INDEX_UNINITIALIZED;
                                int pfid_centinaia_pfIndex = INDEX_UNINITIALIZED;
                                int pfid_commentoIndex = INDEX_UNINITIALIZED;
                                int pfid_comu_idIndex = INDEX_UNINITIALIZED;
                                int pfid_dataFineIndex = INDEX_UNINITIALIZED;
                                int pfid_dataInizioIndex = INDEX_UNINITIALIZED;
                                int pfid_idIndex = INDEX_UNINITIALIZED;
                                int pfid_numeroIndex = INDEX_UNINITIALIZED;
                                int pfid_progressivo_pfIndex = INDEX_UNINITIALIZED;
                                int pfid_record_verIndex = INDEX_UNINITIALIZED;
                                int pfid_x_gbIndex = INDEX_UNINITIALIZED;
                                int pfid_x_utmIndex = INDEX_UNINITIALIZED;
                                int pfid_y_gbIndex = INDEX_UNINITIALIZED;
                                int pfid_y_utmIndex = INDEX_UNINITIALIZED;
                                int pfid_z_utmIndex = INDEX_UNINITIALIZED;
                                int pfid_data_demolizioneIndex = INDEX_UNINITIALIZED;
                                int pfid_z_ellissoidicaIndex = INDEX_UNINITIALIZED;

                                while (reader.Read())
                                {
                                    if (pfid_atte_idIndex == INDEX_UNINITIALIZED)
                                    {
                                        pfid_atte_idIndex = reader.GetOrdinal("PFID_ATTE_ID");
                                        pfid_centinaia_pfIndex = reader.GetOrdinal("PFID_CENTINAIA_PF");
                                        pfid_commentoIndex = reader.GetOrdinal("PFID_COMMENTO");
                                        pfid_comu_idIndex = reader.GetOrdinal("PFID_COMU_ID");
                                        pfid_dataFineIndex = reader.GetOrdinal("PFID_DATA_FINE");
                                        pfid_dataInizioIndex = reader.GetOrdinal("PFID_DATA_INIZIO");
                                        pfid_idIndex = reader.GetOrdinal("PFID_ID");
                                        pfid_numeroIndex = reader.GetOrdinal("PFID_NUMERO");
                                        pfid_progressivo_pfIndex = reader.GetOrdinal("PFID_PROGRESSIVO_PF");
                                        pfid_record_verIndex = reader.GetOrdinal("PFID_RECORD_VER");
                                        pfid_x_gbIndex = reader.GetOrdinal("PFID_X_GB");
                                        pfid_x_utmIndex = reader.GetOrdinal("PFID_X_UTM");
                                        pfid_y_gbIndex = reader.GetOrdinal("PFID_Y_GB");
                                        pfid_y_utmIndex = reader.GetOrdinal("PFID_Y_UTM");
                                        pfid_z_utmIndex = reader.GetOrdinal("PFID_Z_UTM");
                                        pfid_data_demolizioneIndex = reader.GetOrdinal("PFID_DATA_DEMOLIZIONE");
                                        pfid_z_ellissoidicaIndex = reader.GetOrdinal("PFID_Z_ELLISSOIDICA");
                                    }
                                    // A new entity is built for each row read, so if more than one
                                    // row matched, the last one read is returned. The
                                    // WithoutStatusChange setters fill the entity, and its status
                                    // is set only after every column has been copied.
                                    result = new TItem();
                                    result
                                        .SetAtteIdWithoutStatusChange((long) reader.GetInt32(pfid_atte_idIndex));
                                    result
                                        .SetCentinaiaPfWithoutStatusChange((short)reader.GetInt32(pfid_centinaia_pfIndex));
                                    // Each nullable column is tested with IsDBNull before it is
                                    // read, and a database null becomes a C# null on the entity.
                                    result
                                        .SetCommentoWithoutStatusChange(
                                            reader.IsDBNull(pfid_commentoIndex)
                                                ? null
                                                : reader.GetString(pfid_commentoIndex));
                                    result
                                        .SetComuIdWithoutStatusChange((long) reader.GetInt32(pfid_comu_idIndex));
                                    ((PuntoFiduciale) result)
                                        .SetDataFineWithoutStatusChange(reader.IsDBNull(pfid_dataFineIndex)
                                            ? (DateTime?) null
                                            : reader.GetDateTime(pfid_dataFineIndex));
                                    result
                                        .SetDataInizioWithoutStatusChange(reader.GetDateTime(pfid_dataInizioIndex));
                                    result
                                        .SetIdWithoutStatusChange((long) reader.GetInt32(pfid_idIndex));
                                    result
                                        .SetNumeroWithoutStatusChange(reader.GetInt32(pfid_numeroIndex));
                                    result
                                        .SetProgressivoPfWithoutStatusChange(
                                            (long) reader.GetInt32(pfid_progressivo_pfIndex));
                                    result
                                        .SetRecordVerWithoutStatusChange((long) reader.GetInt32(pfid_record_verIndex));
                                    ((PuntoFiduciale) result)
                                        .SetXGbWithoutStatusChange(reader.IsDBNull(pfid_x_gbIndex)
                                            ? (double?) null
                                            : reader.GetDouble(pfid_x_gbIndex));
                                    result
                                        .SetXUtmWithoutStatusChange(reader.GetDouble(pfid_x_utmIndex));
                                    ((PuntoFiduciale) result)
                                        .SetYGbWithoutStatusChange(reader.IsDBNull(pfid_y_gbIndex)
                                            ? (double?) null
                                            : reader.GetDouble(pfid_y_gbIndex));
                                    result
                                        .SetYUtmWithoutStatusChange(reader.GetDouble(pfid_y_utmIndex));
                                    ((PuntoFiduciale) result)
                                        .SetZUtmWithoutStatusChange(reader.IsDBNull(pfid_z_utmIndex)
                                            ? (double?) null
                                            : reader.GetDouble(pfid_z_utmIndex));
                                    ((PuntoFiduciale)result)
                                        .SetDataDemolizioneWithoutStatusChange(reader.IsDBNull(pfid_data_demolizioneIndex)
                                            ? (DateTime?)null
                                            : reader.GetDateTime(pfid_data_demolizioneIndex));
                                    ((PuntoFiduciale)result)
                                        .SetZEllissoidicaWithoutStatusChange(reader.IsDBNull(pfid_z_ellissoidicaIndex)
                                            ? (double?)null
                                            : reader.GetDouble(pfid_z_ellissoidicaIndex));
                                    ((BaseEntity) (object) result).Status =
                                        (EntityStatus) TypeStatus.AllSynchronized;
                                    firstRead = false;
                                }
                                reader.Close();
                            }
                            connection.Close();
                        }
                    }
                }
                catch (OleDbException e)
                {
                    // A swallowed error here returns null even when the write above succeeded.
                    var handleException = ExceptionPolicy.HandleException(e, "DataAccess");
                    if (handleException)
                    {
                        throw;
                    }
                }
            // The result is a new instance, not toPersist. A key generated by an insert is visible
            // only on this returned object, and the caller's object keeps its old Id and status.
            return result;
        }

        /// <summary>
        ///   <para>
        ///     Esegue una query di lettura dei punti fiduciali che appartengono ad una determinata
        ///     'famiglia' composta dalla tripla  intero comune, intero numero, intero centinaia pf.
        ///     Includendo nella lettura eventuali punti fiduciali che sono stati demoliti.
        ///   </para>
        /// </summary>
        /// <param name="comuneId">
        ///   <para>
        ///     Tipo: <see cref="T:System.Int64"/>.
        ///   </para>
        /// </param>
        /// <param name="numero">
        ///   <para>
        ///     Tipo: <see cref="T:System.Int32"/>.
        ///   </para>
        /// </param>
        /// <param name="centinaiaPF">
        ///   <para>
        ///     Tipo: <see cref="T:System.Int16"/>.
        ///   </para>
        /// </param>
        /// <param name="fromIndex">
        ///   <para>
        ///     Tipo: <see cref="T:System.Nullable<T0>"/>.
        ///   </para>
        ///   <para>
        ///     Tipo base inferibile: <see cref="!:T0"/> = <see cref="T:System.Int64"/>.
        ///   </para>
        ///   <para>
        ///     Predefinito: <c>null</c>.
        ///   </para>
        /// </param>
        /// <param name="toIndex">
        ///   <para>
        ///     Tipo: <see cref="T:System.Nullable<T0>"/>.
        ///   </para>
        ///   <para>
        ///     Tipo base inferibile: <see cref="!:T0"/> = <see cref="T:System.Int64"/>.
        ///   </para>
        ///   <para>
        ///     Predefinito: <c>null</c>.
        ///   </para>
        /// </param>
        /// <param name="result">
        ///   <para>
        ///     Tipo: <see cref="T:System.Collections.Generic.IList<T0>"/>.
        ///   </para>
        ///   <para>
        ///     Tipo base inferibile: <see cref="!:T0"/> = <see cref="!:TItem"/>.
        ///   </para>
        ///   <para>
        ///     Predefinito: <c>null</c>.
        ///   </para>
        /// </param>
        /// <param name="count">
        ///   <para>
        ///     Tipo: <see cref="T:System.Int64"/>.
        ///   </para>
        /// </param>
        /// <param name="connectionString">
        ///   <para>
        ///     Tipo: <see cref="T:Beldetor.PGEO.Transversal.ConnectionString"/>.
        ///   </para>
        /// </param>
        /// <returns>
        ///   <para>
        ///     Tipo: <see cref="T:System.Collections.Generic.IList<T0>"/>.
        ///   </para>
        ///   <para>
        ///     Tipo base inferibile: <see cref="!:T0"/> = <see cref="!:TItem"/>.
        ///   </para>
        /// </returns>
        /// <geotag>INTEGRAZIONEADDETTO_DONE</geotag>
        /// <explicit>false</explicit>
        /// <pattern_name>Multiple_Entities_By_Id_Method</pattern_name>
        /// <pattern_id>NfWPLA2YEeGNxaWNmrA_TA</pattern_id>
        // Generated on 14 giugno 2012 13.43.51
        public IList<TItem> ReadPuntiFiduciali<TItem>(long comuneId, int numero, short centinaiaPF, long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
            where TItem : PuntoFiduciale, new()
        {
            // comuneId, numero and centinaiaPF are value types, so none of the three parameters is
            // ever DBNull. Every IS NULL test in this SQL is therefore false, and both the count
            // and the read keep only rows that match all three values exactly.
            var countCmd = new OleDbCommand(@"SELECT COUNT (1) FROM PGEO_PUNTIFIDUCIALI
            WHERE
            (((@PNUM_COMU_ID IS NULL) OR (PFID_COMU_ID=@PNUM_COMU_ID)) AND ((@PNUM_NUMERO IS NULL) OR (PFID_NUMERO=@PNUM_NUMERO)) AND ((@PNUM_CENTINAIA_PF IS NULL) OR (PFID_CENTINAIA_PF=@PNUM_CENTINAIA_PF)));
                ");
            //parametri note: valori con phantom type non standard come la chiave primaria non inseriti
            //inoltre vanno messi anche i parametri nullable (controllare non aggiungerli se non nullable)

            var pNum_comu_idCntparam = new OleDbParameter("PNUM_COMU_ID", OleDbType.BigInt);
            // The count and the read are separate commands, so each gets its own set of parameter
            // objects. An OleDbParameter can belong to only one parameter collection at a time.
            pNum_comu_idCntparam.Value = comuneId;
            countCmd.Parameters.Add(pNum_comu_idCntparam);

            var pNum_numeroCntparam = new OleDbParameter("PNUM_NUMERO", OleDbType.BigInt);
            pNum_numeroCntparam.Value = numero;
            countCmd.Parameters.Add(pNum_numeroCntparam);

            var pNum_centinaia_pfCntparam = new OleDbParameter("PNUM_CENTINAIA_PF", OleDbType.BigInt);
            pNum_centinaia_pfCntparam.Value = centinaiaPF;
            countCmd.Parameters.Add(pNum_centinaia_pfCntparam);

            OleDbCommand readCmd;
            // Paging happens only when both indexes are given. If either one is null, every
            // matching row is read and the other index is ignored.
            if (fromIndex.HasValue && toIndex.HasValue)
            {
                // take is toIndex minus fromIndex; for example, fromIndex 10 and toIndex 20 give
                // take 10. Both numbers are written into the SQL text as TOP values rather than
                // passed as parameters.
                var take = toIndex - (fromIndex);

                // The innermost TOP toIndex takes the first toIndex matching Ids in ascending
                // order. The middle TOP take keeps the last take of those by sorting them
                // descending. The join back to the table and the final ascending sort then return
                // full rows in Id order.
                readCmd = new OleDbCommand(string.Format(@"
                SELECT PFID_ATTE_ID, PFID_CENTINAIA_PF, PFID_COMMENTO, PFID_COMU_ID, PFID_DATA_FINE, PFID_DATA_INIZIO, t.PFID_ID, PFID_NUMERO, PFID_PROGRESSIVO_PF, PFID_RECORD_VER, PFID_X_GB, PFID_X_UTM, PFID_Y_GB, PFID_Y_UTM, PFID_Z_UTM, PFID_DATA_DEMOLIZIONE, PFID_Z_ELLISSOIDICA FROM (
                SELECT TOP {0} Pfid_ID FROM (
                SELECT TOP {1} Pfid_ID
                FROM PGEO_PUNTIFIDUCIALI
                WHERE
                (((@PNUM_COMU_ID IS NULL) OR (PFID_COMU_ID=@PNUM_COMU_ID)) AND ((@PNUM_NUMERO IS NULL) OR (PFID_NUMERO=@PNUM_NUMERO)) AND ((@PNUM_CENTINAIA_PF IS NULL) OR (PFID_CENTINAIA_PF=@PNUM_CENTINAIA_PF))) 
                ORDER BY Pfid_ID ASC) AS foo
                ORDER BY Pfid_ID DESC) AS bar
                INNER JOIN PGEO_PUNTIFIDUCIALI AS t ON bar.Pfid_ID = t.Pfid_ID
                ORDER BY t.Pfid_ID ASC
                ", take, toIndex));               
            }
            else
            {
                // The unpaged query has no ORDER BY, so rows come back in whatever order the
                // database produces.
                readCmd = new OleDbCommand(@"
                SELECT
                PFID_ATTE_ID, PFID_CENTINAIA_PF, PFID_COMMENTO, PFID_COMU_ID, PFID_DATA_FINE, PFID_DATA_INIZIO, PFID_ID, PFID_NUMERO, PFID_PROGRESSIVO_PF, PFID_RECORD_VER, PFID_X_GB, PFID_X_UTM, PFID_Y_GB, PFID_Y_UTM, PFID_Z_UTM, PFID_DATA_DEMOLIZIONE, PFID_Z_ELLISSOIDICA
                FROM PGEO_PUNTIFIDUCIALI
                WHERE
                (((@PNUM_COMU_ID IS NULL) OR (PFID_COMU_ID=@PNUM_COMU_ID)) AND ((@PNUM_NUMERO IS NULL) OR (PFID_NUMERO=@PNUM_NUMERO)) AND ((@PNUM_CENTINAIA_PF IS NULL) OR (PFID_CENTINAIA_PF=@PNUM_CENTINAIA_PF)))
                ");
            }

            //parametri note: valori con phantom type non standard come la chiave primaria non inseriti
            //inoltre vanno messi anche i parametri nullable (controllare non aggiungerli se non nullable)

            var pNum_comu_idParam = new OleDbParameter("PNUM_COMU_ID", OleDbType.BigInt);
            pNum_comu_idParam.Value = comuneId;
            readCmd.Parameters.Add(pNum_comu_idParam);

            var pNum_numeroParam = new OleDbParameter("PNUM_NUMERO", OleDbType.BigInt);
            pNum_numeroParam.Value = numero;
            readCmd.Parameters.Add(pNum_numeroParam);

            var pNum_centinaia_pfParam = new OleDbParameter("PNUM_CENTINAIA_PF", OleDbType.BigInt);
            pNum_centinaia_pfParam.Value = centinaiaPF;
            readCmd.Parameters.Add(pNum_centinaia_pfParam);

            // A list supplied by the caller is appended to, not cleared, so items already in it
            // stay in front. When null is passed, a new List is created and returned.
            if (result == null)
            {
                result = new List<TItem>();
            }
            // count is zeroed before the try, so it has a value even when the policy swallows an
            // error before the count query runs.
            count = 0;

            try
            {
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (var connection = GetConnection(connectionString))
                    {
                        countCmd.Connection = connection;
                        readCmd.Connection = connection;
                        connection.Open();
                        // count is the total number of matching rows, not the size of the page.
                        // For example, 25 matches read with fromIndex 10 and toIndex 20 give count
                        // 25 and add 10 items.
                        count = Convert.ToInt64(countCmd.ExecuteScalar());
                        // With fewer matches than toIndex the paged query also returns rows of the
                        // previous page; they come first and are skipped.
                        var skip = fromIndex.HasValue && toIndex.HasValue ? Math.Min(fromIndex.Value, Math.Max(0, toIndex.Value - count)) : 0;
                        using (var reader = readCmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Example with fromIndex 10, toIndex 20 and 15 matches. The inner
                                // TOP 20 yields all 15 matches, and TOP 10 keeps the last ten
                                // (matches 6 to 15). skip = min(10, max(0, 20 - 15)) = 5 drops
                                // matches 6 to 10, leaving 11 to 15. With 5 matches, skip is 10,
                                // so all 5 are dropped and no items are added.
                                if (skip > 0) { skip--; continue; }
                                // Here every column's ordinal is looked up by name on every row,
                                // unlike the single-row readers, which cache the ordinals.
                                var item = new TItem();

                                item
                                    .SetAtteIdWithoutStatusChange((long) reader.GetInt32(reader.GetOrdinal("PFID_ATTE_ID")));
                                item
                                    .SetCentinaiaPfWithoutStatusChange((short) reader.GetInt32(reader.GetOrdinal("PFID_CENTINAIA_PF")));
                                item
                                    .SetCommentoWithoutStatusChange(reader.IsDBNull(reader.GetOrdinal("PFID_COMMENTO")) ? null : reader.GetString(reader.GetOrdinal("PFID_COMMENTO")));
                                item
                                    .SetComuIdWithoutStatusChange((long) reader.GetInt32(reader.GetOrdinal("PFID_COMU_ID")));
                                ((PuntoFiduciale) (object) item)
                                    .SetDataFineWithoutStatusChange(reader.IsDBNull(reader.GetOrdinal("PFID_DATA_FINE")) ? (DateTime?) null : (reader.GetDateTime(reader.GetOrdinal("PFID_DATA_FINE"))));
                                item
                                    .SetDataInizioWithoutStatusChange(reader.GetDateTime(reader.GetOrdinal("PFID_DATA_INIZIO")));
                                item
                                    .SetIdWithoutStatusChange((long) reader.GetInt32(reader.GetOrdinal("PFID_ID")));
                                item
                                    .SetNumeroWithoutStatusChange((int) reader.GetInt32(reader.GetOrdinal("PFID_NUMERO")));
                                item
                                    .SetProgressivoPfWithoutStatusChange((long) reader.GetInt32(reader.GetOrdinal("PFID_PROGRESSIVO_PF")));
                                item
                                    .SetRecordVerWithoutStatusChange((long) reader.GetInt32(reader.GetOrdinal("PFID_RECORD_VER")));
                                ((PuntoFiduciale) (object) item)
                                    .SetXGbWithoutStatusChange(reader.IsDBNull(reader.GetOrdinal("PFID_X_GB")) ? (double?) null : (reader.GetDouble(reader.GetOrdinal("PFID_X_GB"))));
                                item
                                    .SetXUtmWithoutStatusChange(reader.GetDouble(reader.GetOrdinal("PFID_X_UTM")));
                                ((PuntoFiduciale) (object) item)
                                    .SetYGbWithoutStatusChange(reader.IsDBNull(reader.GetOrdinal("PFID_Y_GB")) ? (double?) null : (reader.GetDouble(reader.GetOrdinal("PFID_Y_GB"))));
                                item
                                    .SetYUtmWithoutStatusChange(reader.GetDouble(reader.GetOrdinal("PFID_Y_UTM")));
                                ((PuntoFiduciale) (object) item)
                                    .SetZUtmWithoutStatusChange(reader.IsDBNull(reader.GetOrdinal("PFID_Z_UTM")) ? (double?) null : (reader.GetDouble(reader.GetOrdinal("PFID_Z_UTM"))));
                                ((PuntoFiduciale)(object)item)
                                    .SetDataDemolizioneWithoutStatusChange(reader.IsDBNull(reader.GetOrdinal("PFID_DATA_DEMOLIZIONE")) ? (DateTime?)null : (reader.GetDateTime(reader.GetOrdinal("PFID_DATA_DEMOLIZIONE"))));
                                ((PuntoFiduciale)(object)item)
                                    .SetZEllissoidicaWithoutStatusChange(reader.IsDBNull(reader.GetOrdinal("PFID_Z_ELLISSOIDICA")) ? (double?)null : (reader.GetDouble(reader.GetOrdinal("PFID_Z_ELLISSOIDICA"))));

                                ((BaseEntity) (object) item).Status = (EntityStatus) TypeStatus.AllSynchronized;
                                // Each item is marked AllSynchronized before it is added, so the
                                // list holds entities with that status regardless of what the
                                // setters did.
                                result.Add(item);
                            }
                            reader.Close();
                        }
                        connection.Close();
                    }
                }
            }
            catch (OleDbException e)
            {
                var handleException = ExceptionPolicy.HandleException(e, "DataAccess");
                if (handleException)
                {
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        ///   <para>
        ///     Esegue una query di lettura ricercando i PuntoFiduciale contenuti nel database a seconda di
        ///     un parametro di ricerca.
        ///   </para>
        /// </summary>
        /// <geotag>INTEGRAZIONEADDETTO_DONE</geotag>
        /// <explicit>false</explicit>
        /// <pattern_name>Search_By_Restriction_Method</pattern_name>
        /// <pattern_id>NvOwQA2YEeGNxaWNmrA_TA</pattern_id>
        // Generated on 14 giugno 2012 13.43.51
        public IList<PuntoFiduciale> ReadPuntiFiducialiByFilter(short? centinaiaPF, long? comuneId, int? numero, long? fromIndex, long? toIndex, IList<PuntoFiduciale> result, out long count, ConnectionString connectionString)
        {
            // Forwards with PuntoFiduciale as the item type. result is appended to, and count is
            // filled exactly as in the generic overload.
            return this.ReadPuntiFiducialiByFilter<PuntoFiduciale>(centinaiaPF, comuneId, numero, fromIndex, toIndex, result, out count, connectionString);
        }
        
        /// <summary>
        ///   <para>
        ///     Esegue una query di lettura ricercando i PuntoFiduciale contenuti nel database a seconda di
        ///     un parametro di ricerca.
        ///   </para>
        /// </summary>
        /// <geotag>INTEGRAZIONEADDETTO_DONE</geotag>
        /// <explicit>false</explicit>
        /// <pattern_name>Search_By_Restriction_Method</pattern_name>
        /// <pattern_id>NvOwQA2YEeGNxaWNmrA_TA</pattern_id>
        // Generated on 14 giugno 2012 13.43.51
        public IList<TItem> ReadPuntiFiducialiByFilter<TItem>(short? centinaiaPF, long? comuneId, int? numero, long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
            where TItem : PuntoFiduciale, new()
        {
            // Each filter is optional. A null argument is sent as DBNull, which makes its IS NULL
            // test true and drops that condition. For example, comuneId 5 with centinaiaPF and
            // numero null counts every row of comune 5, and all three null counts the whole table.
            var countCmd = new OleDbCommand(@"SELECT COUNT (1) FROM PGEO_PUNTIFIDUCIALI t  
 WHERE (((@PVAR_CENTINAIA_PF IS NULL) OR (PFID_CENTINAIA_PF=@PVAR_CENTINAIA_PF)) AND ((@PVAR_COMU_ID IS NULL) OR (PFID_COMU_ID=@PVAR_COMU_ID)) AND ((@PVAR_NUMERO IS NULL) OR (PFID_NUMERO=@PVAR_NUMERO)))");
            // The parameters are added in the order their names first appear in this SQL:
            // centinaia, comune, numero. The read command below is given its own parameters in the
            // same order.
            var pVar_centinaia_pfCntparam = new OleDbParameter("PVAR_CENTINAIA_PF", OleDbType.BigInt);
            pVar_centinaia_pfCntparam.Value = centinaiaPF.HasValue ? (object)centinaiaPF : DBNull.Value;
            countCmd.Parameters.Add(pVar_centinaia_pfCntparam);


            var pVar_comu_idCntparam = new OleDbParameter("PVAR_COMU_ID", OleDbType.BigInt);
            pVar_comu_idCntparam.Value = comuneId.HasValue ? (object)comuneId : DBNull.Value;
            countCmd.Parameters.Add(pVar_comu_idCntparam);


            var pVar_numeroCntparam = new OleDbParameter("PVAR_NUMERO", OleDbType.BigInt);
            pVar_numeroCntparam.Value = numero.HasValue ? (object)numero : DBNull.Value;
            countCmd.Parameters.Add(pVar_numeroCntparam);


            OleDbCommand readCmd;
            if (fromIndex.HasValue && toIndex.HasValue)
            {
                // take is the page size; for example, fromIndex 0 and toIndex 50 give take 50, the
                // first fifty matches in the sort order.
                var take = toIndex - (fromIndex);

                // The inner TOP follows the comune, centinaia, numero and Id ordering, and the
                // middle TOP reverses it. The page holds toIndex - fromIndex rows
                // taken from the first toIndex matches.
                readCmd = new OleDbCommand(string.Format(@"
                SELECT PFID_ATTE_ID, PFID_CENTINAIA_PF, PFID_COMMENTO, PFID_COMU_ID, PFID_DATA_FINE, PFID_DATA_INIZIO, t.PFID_ID, PFID_NUMERO, PFID_PROGRESSIVO_PF, PFID_RECORD_VER, PFID_X_GB, PFID_X_UTM, PFID_Y_GB, PFID_Y_UTM, PFID_Z_UTM, PFID_DATA_DEMOLIZIONE, PFID_Z_ELLISSOIDICA FROM (
                SELECT TOP {0} Pfid_ID FROM (
                SELECT TOP {1} Pfid_ID, PFID_COMU_ID, PFID_CENTINAIA_PF, PFID_NUMERO
                FROM PGEO_PUNTIFIDUCIALI
                WHERE 
                    (((@PVAR_CENTINAIA_PF IS NULL) OR (PFID_CENTINAIA_PF=@PVAR_CENTINAIA_PF)) AND ((@PVAR_COMU_ID IS NULL) OR (PFID_COMU_ID=@PVAR_COMU_ID)) AND ((@PVAR_NUMERO IS NULL) OR (PFID_NUMERO=@PVAR_NUMERO)))
                ORDER BY 
                    PFID_COMU_ID ASC
                    ,PFID_CENTINAIA_PF ASC
                    ,PFID_NUMERO ASC
                    ,Pfid_ID ASC) AS foo
                ORDER BY PFID_COMU_ID DESC, PFID_CENTINAIA_PF DESC, PFID_NUMERO DESC, Pfid_ID DESC) AS bar
                INNER JOIN PGEO_PUNTIFIDUCIALI AS t ON bar.Pfid_ID = t.Pfid_ID
                ORDER BY t.PFID_COMU_ID ASC, t.PFID_CENTINAIA_PF ASC, t.PFID_NUMERO ASC, t.Pfid_ID ASC
                ", take, toIndex));               
            }
            else
            {
                // The unpaged read sorts by comune, centinaia and numero only. Rows that tie on
                // all three come back in an order the database chooses, whereas the paged form
                // adds Pfid_ID as the final key.
                readCmd = new OleDbCommand(@"
                SELECT
                PFID_ATTE_ID, PFID_CENTINAIA_PF, PFID_COMMENTO, PFID_COMU_ID, PFID_DATA_FINE, PFID_DATA_INIZIO, PFID_ID, PFID_NUMERO, PFID_PROGRESSIVO_PF, PFID_RECORD_VER, PFID_X_GB, PFID_X_UTM, PFID_Y_GB, PFID_Y_UTM, PFID_Z_UTM, PFID_DATA_DEMOLIZIONE, PFID_Z_ELLISSOIDICA
                FROM PGEO_PUNTIFIDUCIALI
                WHERE 
                    (((@PVAR_CENTINAIA_PF IS NULL) OR (PFID_CENTINAIA_PF=@PVAR_CENTINAIA_PF)) AND ((@PVAR_COMU_ID IS NULL) OR (PFID_COMU_ID=@PVAR_COMU_ID)) AND ((@PVAR_NUMERO IS NULL) OR (PFID_NUMERO=@PVAR_NUMERO)))
                ORDER BY 
                    PFID_COMU_ID ASC
                    ,PFID_CENTINAIA_PF ASC
                ,PFID_NUMERO ASC                
                ");
            }
            var pVar_centinaia_pfParam = new OleDbParameter("PVAR_CENTINAIA_PF", OleDbType.BigInt);
            pVar_centinaia_pfParam.Value = centinaiaPF.HasValue ? (object)centinaiaPF : DBNull.Value;
            readCmd.Parameters.Add(pVar_centinaia_pfParam);

            var pVar_comu_idParam = new OleDbParameter("PVAR_COMU_ID", OleDbType.BigInt);
            pVar_comu_idParam.Value = comuneId.HasValue ? (object)comuneId : DBNull.Value;
            readCmd.Parameters.Add(pVar_comu_idParam);

            var pVar_numeroParam = new OleDbParameter("PVAR_NUMERO", OleDbType.BigInt);
            pVar_numeroParam.Value = numero.HasValue ? (object)numero : DBNull.Value;
            readCmd.Parameters.Add(pVar_numeroParam);

            // Only the read command is logged, and it is logged before the connection is opened,
            // so the entry exists even if execution fails.
            DataAccessHelper.LogDbCommand(readCmd.CommandText, new[] { "DataAccess" }, readCmd, "command");
            if (result == null)
            {
                result = new List<TItem>();
            }

            count = 0;
            try
            {
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (var connection = GetConnection(connectionString))
                    {
                        countCmd.Connection = connection;
                        readCmd.Connection = connection;
                        connection.Open();
                        // count is every row passing the filters, whatever page was requested.
                        // With all three filters null, it equals the row count of the table.
                        count = Convert.ToInt64(countCmd.ExecuteScalar());
                        // With fewer matches than toIndex the paged query also returns rows of the
                        // previous page; they come first and are skipped.
                        var skip = fromIndex.HasValue && toIndex.HasValue ? Math.Min(fromIndex.Value, Math.Max(0, toIndex.Value - count)) : 0;
                        using (var reader = readCmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Example for a first page: fromIndex 0, toIndex 10 and 4 matches
                                // give skip = min(0, max(0, 10 - 4)) = 0, so all 4 rows are
                                // returned. fromIndex caps skip, so rows before fromIndex are
                                // never dropped.
                                if (skip > 0) { skip--; continue; }
                                var item = new TItem();

                                item
                                    .SetAtteIdWithoutStatusChange((long) reader.GetInt32(reader.GetOrdinal("PFID_ATTE_ID")));
                                item
                                    .SetCentinaiaPfWithoutStatusChange((short) reader.GetInt32(reader.GetOrdinal("PFID_CENTINAIA_PF")));
                                item
                                    .SetCommentoWithoutStatusChange(reader.IsDBNull(reader.GetOrdinal("PFID_COMMENTO")) ? null : reader.GetString(reader.GetOrdinal("PFID_COMMENTO")));
                                item
                                    .SetComuIdWithoutStatusChange((long) reader.GetInt32(reader.GetOrdinal("PFID_COMU_ID")));
                                ((PuntoFiduciale) (object) item)
                                    .SetDataFineWithoutStatusChange(reader.IsDBNull(reader.GetOrdinal("PFID_DATA_FINE")) ? (DateTime?) null : (reader.GetDateTime(reader.GetOrdinal("PFID_DATA_FINE"))));
                                item
                                    .SetDataInizioWithoutStatusChange(reader.GetDateTime(reader.GetOrdinal("PFID_DATA_INIZIO")));
                                item
                                    .SetIdWithoutStatusChange((long) reader.GetInt32(reader.GetOrdinal("PFID_ID")));
                                item
                                    .SetNumeroWithoutStatusChange((int) reader.GetInt32(reader.GetOrdinal("PFID_NUMERO")));
                                item
                                    .SetProgressivoPfWithoutStatusChange((long) reader.GetInt32(reader.GetOrdinal("PFID_PROGRESSIVO_PF")));
                                item
                                    .SetRecordVerWithoutStatusChange((long) reader.GetInt32(reader.GetOrdinal("PFID_RECORD_VER")));
                                ((PuntoFiduciale) (object) item)
                                    .SetXGbWithoutStatusChange(reader.IsDBNull(reader.GetOrdinal("PFID_X_GB")) ? (double?) null : (reader.GetDouble(reader.GetOrdinal("PFID_X_GB"))));
                                item
                                    .SetXUtmWithoutStatusChange(reader.GetDouble(reader.GetOrdinal("PFID_X_UTM")));
                                ((PuntoFiduciale) (object) item)
                                    .SetYGbWithoutStatusChange(reader.IsDBNull(reader.GetOrdinal("PFID_Y_GB")) ? (double?) null : (reader.GetDouble(reader.GetOrdinal("PFID_Y_GB"))));
                                item
                                    .SetYUtmWithoutStatusChange(reader.GetDouble(reader.GetOrdinal("PFID_Y_UTM")));
                                ((PuntoFiduciale) (object) item)
                                    .SetZUtmWithoutStatusChange(reader.IsDBNull(reader.GetOrdinal("PFID_Z_UTM")) ? (double?) null : (reader.GetDouble(reader.GetOrdinal("PFID_Z_UTM"))));
                                ((PuntoFiduciale)(object)item)
                                    .SetDataDemolizioneWithoutStatusChange(reader.IsDBNull(reader.GetOrdinal("PFID_DATA_DEMOLIZIONE")) ? (DateTime?)null : (reader.GetDateTime(reader.GetOrdinal("PFID_DATA_DEMOLIZIONE"))));
                                ((PuntoFiduciale)(object)item)
                                    .SetZEllissoidicaWithoutStatusChange(reader.IsDBNull(reader.GetOrdinal("PFID_Z_ELLISSOIDICA")) ? (double?)null : (reader.GetDouble(reader.GetOrdinal("PFID_Z_ELLISSOIDICA"))));

                                ((BaseEntity) (object) item).Status = (EntityStatus) TypeStatus.AllSynchronized;
                                result.Add(item);
                            }
                            reader.Close();
                        }
                        connection.Close();
                    }
                }

            }
            catch (OleDbException e)
            {
                // Passing the error to the policy can leave result partly filled. Items added
                // before the error stay in the list that is returned.
                var handleException = ExceptionPolicy.HandleException(e, "DataAccess");
                if (handleException)
                {
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// The configuration key is the value's text followed by MSAccess; for example, TAF gives
        /// TAFMSAccess. If the key is absent, the ConnectionStrings indexer returns null, and
        /// reading its ConnectionString throws NullReferenceException before any connection is
        /// built.
        /// </summary>
        private OleDbConnection GetConnection(ConnectionString connectionString)
        {
            //recupero della connessione per i punti fiduciali in MsAccess
            var ConnectionStringMsAccesskeyAppSetting = connectionString.ToString() + "MSAccess";

            var fullstr =
                AuthConnectionString.GetConnectionString(ConfigurationManager.ConnectionStrings[ConnectionStringMsAccesskeyAppSetting].ConnectionString);

            //se ConnectionString è uguale a TAF (o all'archivio TAF locale o all'archivio punti fiduciali) allora bisognerà costruire la connection string
            //con le credenziali del TAF
            if (connectionString == ConnectionString.TAF || connectionString == ConnectionString.CentralLocal || connectionString == ConnectionString.BeldetorGIS)
            {
                // For TAF, CentralLocal and BeldetorGIS, GetTAFConnectionString builds the final
                // string from the same configured entry. A null or empty result raises
                // BeldetorConfigurationException naming the key that was looked up.
                string connettionStringMsAccesTAF = AuthConnectionString.GetTAFConnectionString(
                    ConfigurationManager.ConnectionStrings[ConnectionStringMsAccesskeyAppSetting].ConnectionString); 

                if (string.IsNullOrEmpty(connettionStringMsAccesTAF))
                {
                    throw new BeldetorConfigurationException(
                        string.Format("No connection string '{0}' found in .config file!",
                                      ConnectionStringMsAccesskeyAppSetting));
                }
                // The connection is returned unopened. Every caller here opens it and disposes it
                // through its own using block.
                return new OleDbConnection(connettionStringMsAccesTAF);
            }

            // Every other value goes to Utils.GetConnection with the original connectionString
            // argument, not the MSAccess key built above.
            return Utils.GetConnection(connectionString);
        }

        public PuntoFiduciale ReadPuntoFiducialeById(
            long id, ConnectionString connectionString)
        {
            // Forwards with PuntoFiduciale as the item type, so the result is null when no row has
            // the Id.
            return this.ReadPuntoFiducialeById<PuntoFiduciale>(
                    id,
                    connectionString);
        }

        // Generated on 14 giugno 2012 13.43.51
        public TItem ReadPuntoFiducialeById<TItem>(
            long id, ConnectionString connectionString)
            where TItem : PuntoFiduciale, new()
        {
           // The entity is filled through its public property setters rather than the
           // WithoutStatusChange ones. The Status assignment after the last column overwrites
           // whatever status those setters left.
           var getPuntoFiduciale = new OleDbCommand("SELECT PFID_ATTE_ID, PFID_CENTINAIA_PF, PFID_COMMENTO, PFID_COMU_ID, PFID_DATA_FINE, PFID_DATA_INIZIO, PFID_ID, PFID_NUMERO, PFID_PROGRESSIVO_PF, PFID_RECORD_VER, PFID_X_GB, PFID_X_UTM, PFID_Y_GB, PFID_Y_UTM, PFID_Z_UTM, PFID_DATA_DEMOLIZIONE, PFID_Z_ELLISSOIDICA FROM PGEO_PUNTIFIDUCIALI WHERE PFID_ID = @PFID_ID");
           var parameterPfid_id = new OleDbParameter("@PFID_ID", OleDbType.BigInt);
           parameterPfid_id.Value = id;
           getPuntoFiduciale.Parameters.Add(parameterPfid_id);
           // Logged before the connection is opened, so the log entry exists even when the query
           // then fails.
           DataAccessHelper.LogDbCommand(getPuntoFiduciale.CommandText, new[] {"DataAccess"}, getPuntoFiduciale, "command");
            // Generated on 14 giugno 2012 13.43.51
            var result = default(TItem);
            try
            {
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (var connection = GetConnection(connectionString))
                    {
                        getPuntoFiduciale.Connection = connection;
                       
                        connection.Open();
                        var firstRead = true;
                        using (var reader = getPuntoFiduciale.ExecuteReader())
                        {
                            if (!firstRead)
                            {
                                throw new ResultSetExceedsExpectedSizeException();
                            }
                            // Ordinals are cached on the first row through the -1 marker, the same
                            // way the single-row persist path does it.
                            const int INDEX_UNINITIALIZED = -1;

                            int pfid_atte_idIndex = INDEX_UNINITIALIZED;
                            int pfid_centinaia_pfIndex = INDEX_UNINITIALIZED;
                            int pfid_commentoIndex = INDEX_UNINITIALIZED;
                            int pfid_comu_idIndex = INDEX_UNINITIALIZED;
                            int pfid_dataFineIndex = INDEX_UNINITIALIZED;
                            int pfid_dataInizioIndex = INDEX_UNINITIALIZED;
                            int pfid_idIndex = INDEX_UNINITIALIZED;
                            int pfid_numeroIndex = INDEX_UNINITIALIZED;
                            int pfid_progressivo_pfIndex = INDEX_UNINITIALIZED;
                            int pfid_record_verIndex = INDEX_UNINITIALIZED;
                            int pfid_x_gbIndex = INDEX_UNINITIALIZED;
                            int pfid_x_utmIndex = INDEX_UNINITIALIZED;
                            int pfid_y_gbIndex = INDEX_UNINITIALIZED;
                            int pfid_y_utmIndex = INDEX_UNINITIALIZED;
                            int pfid_z_utmIndex = INDEX_UNINITIALIZED;
                            int pfid_data_demolizioneIndex = INDEX_UNINITIALIZED;
                            int pfid_z_ellissoidicaIndex = INDEX_UNINITIALIZED;

                            while (reader.Read())
                            {
                                if (pfid_atte_idIndex == INDEX_UNINITIALIZED)
                                {
                                    pfid_atte_idIndex = reader.GetOrdinal("PFID_ATTE_ID");
                                    pfid_centinaia_pfIndex = reader.GetOrdinal("PFID_CENTINAIA_PF");
                                    pfid_commentoIndex = reader.GetOrdinal("PFID_COMMENTO");
                                    pfid_comu_idIndex = reader.GetOrdinal("PFID_COMU_ID");
                                    pfid_dataFineIndex = reader.GetOrdinal("PFID_DATA_FINE");
                                    pfid_dataInizioIndex = reader.GetOrdinal("PFID_DATA_INIZIO");
                                    pfid_idIndex = reader.GetOrdinal("PFID_ID");
                                    pfid_numeroIndex = reader.GetOrdinal("PFID_NUMERO");
                                    pfid_progressivo_pfIndex = reader.GetOrdinal("PFID_PROGRESSIVO_PF");
                                    pfid_record_verIndex = reader.GetOrdinal("PFID_RECORD_VER");
                                    pfid_x_gbIndex = reader.GetOrdinal("PFID_X_GB");
                                    pfid_x_utmIndex = reader.GetOrdinal("PFID_X_UTM");
                                    pfid_y_gbIndex = reader.GetOrdinal("PFID_Y_GB");
                                    pfid_y_utmIndex = reader.GetOrdinal("PFID_Y_UTM");
                                    pfid_z_utmIndex = reader.GetOrdinal("PFID_Z_UTM");
                                    pfid_data_demolizioneIndex = reader.GetOrdinal("PFID_DATA_DEMOLIZIONE");
                                    pfid_z_ellissoidicaIndex = reader.GetOrdinal("PFID_Z_ELLISSOIDICA");
                                }
                                // A new entity is created for each row, so the last row read wins.
                                // When no row has the Id, result stays null.
                                result = new TItem();
                                result
                                    .AtteId = (long)reader.GetInt32(pfid_atte_idIndex);
                                result
                                    .CentinaiaPf = (short)reader.GetInt32(pfid_centinaia_pfIndex);
                                result
                                    .Commento = reader.IsDBNull(pfid_commentoIndex) ? null : reader.GetString(pfid_commentoIndex);
                                result
                                    .ComuId = (long)reader.GetInt32(pfid_comu_idIndex);
                                ((PuntoFiduciale)result)
                                    .DataFine = reader.IsDBNull(pfid_dataFineIndex) ? (DateTime?)null : reader.GetDateTime(pfid_dataFineIndex);
                                result
                                    .DataInizio = reader.GetDateTime(pfid_dataInizioIndex);
                                result
                                    .Id = (long)reader.GetInt32(pfid_idIndex);
                                result
                                    .Numero = reader.GetInt32(pfid_numeroIndex);
                                result
                                    .ProgressivoPf = (long)reader.GetInt32(pfid_progressivo_pfIndex);
                                result
                                    .RecordVer = (long)reader.GetInt32(pfid_record_verIndex);
                                ((PuntoFiduciale)result)
                                    .XGb = reader.IsDBNull(pfid_x_gbIndex) ? (double?)null : reader.GetDouble(pfid_x_gbIndex);
                                result
                                    .XUtm = reader.GetDouble(pfid_x_utmIndex);
                                ((PuntoFiduciale)result)
                                    .YGb = reader.IsDBNull(pfid_y_gbIndex) ? (double?)null : reader.GetDouble(pfid_y_gbIndex);
                                result
                                    .YUtm = reader.GetDouble(pfid_y_utmIndex);
                                ((PuntoFiduciale)result)
                                    .ZUtm = reader.IsDBNull(pfid_z_utmIndex) ? (double?)null : reader.GetDouble(pfid_z_utmIndex);
                                ((PuntoFiduciale)result)
                                    .DataDemolizione = reader.IsDBNull(pfid_data_demolizioneIndex) ? (DateTime?)null : reader.GetDateTime(pfid_data_demolizioneIndex);
                                ((PuntoFiduciale)result)
                                    .ZEllissoidica = reader.IsDBNull(pfid_z_ellissoidicaIndex) ? (double?)null : reader.GetDouble(pfid_z_ellissoidicaIndex);
                                ((BaseEntity)(object)result).Status = (EntityStatus)TypeStatus.AllSynchronized;
                                firstRead = false;
                            }
                            reader.Close();
                        }
                        connection.Close();
                    }
                }
            }
            catch (OleDbException e)
            {
                // OleDbExceptions here go to BeldetorExceptionPolicy, the same as in
                // ReadAllPuntiFiduciali, ExistsPuntoFiduciale and DeletePuntoFiduciale. The
                // delete-all, bulk, persist and other read methods use ExceptionPolicy instead.
                var handleException = BeldetorExceptionPolicy.HandleException(e, "DataAccess");
                if (handleException)
                {
                    throw;
                }
            }
            return result;
        }

        public IList<PuntoFiduciale> ReadAllPuntiFiduciali(long? fromIndex, long? toIndex, IList<PuntoFiduciale> result, out long count, ConnectionString connectionString)
        {
            // Forwards with PuntoFiduciale as the item type; result and count behave as in the
            // generic overload.
            return this.ReadAllPuntiFiduciali<PuntoFiduciale>(fromIndex, toIndex, result, out count, connectionString);
        }

        public IList<TItem> ReadAllPuntiFiduciali<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
            where TItem : PuntoFiduciale, new()
        {
            // The count covers the whole table, independent of the page requested, and needs no
            // parameters.
            var countCmd = new OleDbCommand(@"SELECT COUNT (1) FROM PGEO_PUNTIFIDUCIALI;");
            OleDbCommand readCmd;
            // Pages follow Pfid_ID order. Without both indexes, the whole table is read with no
            // ORDER BY.
            if (fromIndex.HasValue && toIndex.HasValue)
            {
                var take = toIndex - (fromIndex);
                // Uses the same nested TOP scheme as the filtered reads, but with no WHERE clause
                // and no parameters, so only the formatted TOP values change between calls.
                readCmd = new OleDbCommand(string.Format(@"
            SELECT PFID_ATTE_ID, PFID_CENTINAIA_PF, PFID_COMMENTO, PFID_COMU_ID, PFID_DATA_FINE, PFID_DATA_INIZIO, t.PFID_ID, PFID_NUMERO, PFID_PROGRESSIVO_PF, PFID_RECORD_VER, PFID_X_GB, PFID_X_UTM, PFID_Y_GB, PFID_Y_UTM, PFID_Z_UTM, PFID_DATA_DEMOLIZIONE, PFID_Z_ELLISSOIDICA FROM (
            SELECT TOP {0} Pfid_ID FROM (
            SELECT TOP {1} Pfid_ID
            FROM PGEO_PUNTIFIDUCIALI
            ORDER BY Pfid_ID ASC) AS foo
            ORDER BY Pfid_ID DESC) AS bar
            INNER JOIN PGEO_PUNTIFIDUCIALI AS t ON bar.Pfid_ID = t.Pfid_ID
            ORDER BY t.Pfid_ID ASC
            ", take, toIndex));               
            }
            else
            {
                readCmd = new OleDbCommand(@"
            SELECT
            PFID_ATTE_ID, PFID_CENTINAIA_PF, PFID_COMMENTO, PFID_COMU_ID, PFID_DATA_FINE, PFID_DATA_INIZIO, PFID_ID, PFID_NUMERO, PFID_PROGRESSIVO_PF, PFID_RECORD_VER, PFID_X_GB, PFID_X_UTM, PFID_Y_GB, PFID_Y_UTM, PFID_Z_UTM, PFID_DATA_DEMOLIZIONE, PFID_Z_ELLISSOIDICA
            FROM PGEO_PUNTIFIDUCIALI");
            }

            // Only the read command is logged; the count query runs unlogged.
            DataAccessHelper.LogDbCommand(readCmd.CommandText, new[] { "DataAccess" }, readCmd, "command");
            if (result == null)
            {
                result = new List<TItem>();
            }
            count = 0;
            try
            {
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (var connection = GetConnection(connectionString))
                    {
                        countCmd.Connection = connection;
                        readCmd.Connection = connection;
                        connection.Open();
                        count = Convert.ToInt64(countCmd.ExecuteScalar());
                        // With fewer rows than toIndex the paged query also returns rows of the
                        // previous page; they come first and are skipped.
                        var skip = fromIndex.HasValue && toIndex.HasValue ? Math.Min(fromIndex.Value, Math.Max(0, toIndex.Value - count)) : 0;
                        using (var reader = readCmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Example with fromIndex 90, toIndex 100 and 93 rows. TOP 100
                                // yields 93 rows, and TOP 10 keeps rows 84 to 93. skip = min(90,
                                // max(0, 100 - 93)) = 7 drops rows 84 to 90, so rows 91 to 93 are
                                // added.
                                if (skip > 0) { skip--; continue; }
                                var item = new TItem();

                                // Unlike the filtered readers, this one assigns through the public
                                // properties. The Status assignment after the last column sets
                                // every item to AllSynchronized regardless.
                                item
                                    .AtteId = (long)reader.GetInt32(reader.GetOrdinal("PFID_ATTE_ID"));
                                item
                                    .CentinaiaPf = (short)reader.GetInt32(reader.GetOrdinal("PFID_CENTINAIA_PF"));
                                item
                                    .Commento = reader.IsDBNull(reader.GetOrdinal("PFID_COMMENTO")) ? null : reader.GetString(reader.GetOrdinal("PFID_COMMENTO"));
                                item
                                    .ComuId = (long)reader.GetInt32(reader.GetOrdinal("PFID_COMU_ID"));
                                ((PuntoFiduciale)(object)item)
                                    .DataFine = reader.IsDBNull(reader.GetOrdinal("PFID_DATA_FINE")) ? (DateTime?)null : (reader.GetDateTime(reader.GetOrdinal("PFID_DATA_FINE")));
                                item
                                    .DataInizio = reader.GetDateTime(reader.GetOrdinal("PFID_DATA_INIZIO"));
                                item
                                    .Id = (long)reader.GetInt32(reader.GetOrdinal("PFID_ID"));
                                item
                                    .Numero = (int)reader.GetInt32(reader.GetOrdinal("PFID_NUMERO"));
                                item
                                    .ProgressivoPf = (long)reader.GetInt32(reader.GetOrdinal("PFID_PROGRESSIVO_PF"));
                                item
                                    .RecordVer = (long)reader.GetInt32(reader.GetOrdinal("PFID_RECORD_VER"));
                                ((PuntoFiduciale)(object)item)
                                    .XGb = reader.IsDBNull(reader.GetOrdinal("PFID_X_GB")) ? (double?)null : (reader.GetDouble(reader.GetOrdinal("PFID_X_GB")));
                                item
                                    .XUtm = reader.GetDouble(reader.GetOrdinal("PFID_X_UTM"));
                                ((PuntoFiduciale)(object)item)
                                    .YGb = reader.IsDBNull(reader.GetOrdinal("PFID_Y_GB")) ? (double?)null : (reader.GetDouble(reader.GetOrdinal("PFID_Y_GB")));
                                item
                                    .YUtm = reader.GetDouble(reader.GetOrdinal("PFID_Y_UTM"));
                                ((PuntoFiduciale)(object)item)
                                    .ZUtm = reader.IsDBNull(reader.GetOrdinal("PFID_Z_UTM")) ? (double?)null : (reader.GetDouble(reader.GetOrdinal("PFID_Z_UTM")));
                                ((PuntoFiduciale)(object)item)
                                    .DataDemolizione = reader.IsDBNull(reader.GetOrdinal("PFID_DATA_DEMOLIZIONE")) ? (DateTime?)null : (reader.GetDateTime(reader.GetOrdinal("PFID_DATA_DEMOLIZIONE")));
                                ((PuntoFiduciale)(object)item)
                                    .ZEllissoidica = reader.IsDBNull(reader.GetOrdinal("PFID_Z_ELLISSOIDICA")) ? (double?)null : (reader.GetDouble(reader.GetOrdinal("PFID_Z_ELLISSOIDICA")));

                                ((BaseEntity)(object)item).Status = (EntityStatus)TypeStatus.AllSynchronized;
                                result.Add(item);
                            }
                            reader.Close();
                        }
                        connection.Close();
                    }
                }
            }
            catch (OleDbException e)
            {
                // When the policy swallows the error, items already added stay in result, and
                // count keeps the value read before the failure.
                var handleException = BeldetorExceptionPolicy.HandleException(e, "DataAccess");
                if (handleException)
                {
                    throw;
                }
            }
            return result;
        }


        public IList<PuntoFiduciale> ReadPuntiFiduciali(long comuneId, int numero, short centinaiaPF, long? fromIndex, long? toIndex, IList<PuntoFiduciale> result, out long count, ConnectionString connectionString)
        {
            // Forwards with PuntoFiduciale as the item type; all three key values are required and
            // always applied as exact matches.
            return this.ReadPuntiFiduciali<PuntoFiduciale>(comuneId, numero, centinaiaPF, fromIndex, toIndex, result, out count, connectionString);
        }

    public bool ExistsPuntoFiduciale(
            long id, ConnectionString connectionString)
        {
            // Starts false, so both an absent Id and an OleDbException swallowed by the policy
            // return false.
            var result = false;
            var cmd = new OleDbCommand("SELECT COUNT (1) FROM PGEO_PUNTIFIDUCIALI WHERE PFID_ID = @PFID_ID;");
            var parameterPfid_id = new OleDbParameter("@PFID_ID", OleDbType.BigInt);
            parameterPfid_id.Value = id;
            cmd.Parameters.Add(parameterPfid_id);
            DataAccessHelper.LogDbCommand(cmd.CommandText, new[] { "DataAccess" }, cmd, "command");
            try
            {
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (var connection = GetConnection(connectionString))
                    {
                        cmd.Connection = connection;
                        connection.Open();
                        // True when the count of rows with this key is one or more; the existence
                        // test is done in SQL, not by reading the row.
                        result = Convert.ToInt64(cmd.ExecuteScalar()) > 0;
                        connection.Close();
                    }
                }
            }
            catch (OleDbException e)
            {
                var handleException = BeldetorExceptionPolicy.HandleException(e, "DataAccess");
                if (handleException)
                {
                    throw;
                }
            }
            return result;
        }

        public PuntoFiduciale PersistPuntoFiduciale(PuntoFiduciale toPersist, bool checkversion, ConnectionString connectionString)
        {
            // Forwards with PuntoFiduciale as the item type. checkversion is passed on, but the
            // generic method never reads it.
            return this.PersistPuntoFiduciale<PuntoFiduciale>(toPersist, checkversion, connectionString);
        }

        public void DeletePuntoFiduciale(long id, ConnectionString connectionString)
        {
            // Removes at most the rows with this key. The count from ExecuteNonQuery is ignored,
            // so an Id that matches nothing passes silently.
            var cmd = new OleDbCommand("DELETE FROM PGEO_PUNTIFIDUCIALI WHERE PFID_ID = @PFID_ID;");
            var parameterPfid_id = new OleDbParameter("@PFID_ID", OleDbType.BigInt);
            parameterPfid_id.Value = id;
            cmd.Parameters.Add(parameterPfid_id);
            DataAccessHelper.LogDbCommand(cmd.CommandText, new[] { "DataAccess" }, cmd, "command");
            try
            {
                using (var scope = TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (var connection = GetConnection(connectionString))
                    {
                        cmd.Connection = connection;
                        connection.Open();
                        cmd.ExecuteNonQuery();
                        connection.Close();
                    }
                    // Complete runs only after the delete and the close have succeeded. An
                    // exception thrown inside the scope skips it before the scope is disposed.
                    // This is the only method here that completes its scope.
                    scope.Complete();
                }
            }
            catch (OleDbException e)
            {
                var handleException = BeldetorExceptionPolicy.HandleException(e, "DataAccess");
                if (handleException)
                {
                    throw;
                }
            }
        }

    }
}
