/*
 * Reads, merges and persists PuntoFiduciale records across the CentralLocal and Tav connection
 * strings, setting each merged point's OrigineDato to show where it came from, and UpdateTaf
 * reconciles the Tav copy against the central archive. Most data access goes through DaoAgent or
 * through overloads that take a ConnectionString. The other members are thin delegates to IPfidDAO
 * and IPfidDAOMsAccess, a connection check that reads lookup tables and detects MS Access,
 * case-insensitive province lookups, and the calculation of a parcel's RedditoAgrario and
 * RedditoDominicale from its matching RedditoCatastale row. The Oracle/MS Access flag is cached in
 * _IsCentralOracleDatabaseUsed after its first computation.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.BusinessLogic;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.Base.Utils;
using Beldetor.PGEO.Common.Helpers;
using IT.JALNORIA.Libretto.DAT;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Libretto = IT.JALNORIA.Libretto.DAT.Libretto;

namespace Beldetor.PGEO.BusinessLogic
{
    public partial class LibrettoBL : ILibrettoBL, IBusinessLogic
    {
        #region PuntoFiduciale

        #region IpfidDAO

        /// <summary>
        /// Returns the Tav rows followed by every virtualTAF entry with the same ComuId,
        /// CentinaiaPf and Numero. count comes only from the Tav read, so it leaves out the virtual
        /// entries appended afterwards.
        /// </summary>
        public IList<PuntoFiduciale> ReadPuntiFiducialiUFF(long comuneId, int numero, short centinaiaPF,
            long? fromIndex, long? toIndex,
            IList<PuntoFiduciale> result, out long count)
        {
            IList<PuntoFiduciale> puntiFiduciali = ReadPuntiFiduciali(comuneId, numero, centinaiaPF, fromIndex, toIndex, result, out count, ConnectionString.Tav);

            foreach (PuntoFiduciale pf in virtualTAF.Values)
            {
                if (pf.ComuId == comuneId && pf.CentinaiaPf == centinaiaPF && pf.Numero == numero)
                {
                    // Sets OrigineDato on the object held in virtualTAF itself, so the Virtuale
                    // tag stays on that shared instance after the call returns.
                    pf.OrigineDato = PuntoFiduciale.Origine.Virtuale;
                    puntiFiduciali.Add(pf);
                }
            }

            return puntiFiduciali;
        }

        #endregion IpfidDAO

        #region one per time

        public IList<PuntoFiduciale> ReadPuntiFiducialiByFilterTE(short? centinaiaPF, long? comuneId,
            int? numero, long? fromIndex, long? toIndex,
            IList<PuntoFiduciale> result, out long count)
        {
            // CentralLocal rows come first and keep whatever origin their read gave them. Tav rows
            // are appended after them and tagged UfficioLocale.
            IList<PuntoFiduciale> mergedList = this.ReadPuntiFiducialiByFilter<PuntoFiduciale>(centinaiaPF, comuneId, numero, fromIndex, toIndex, result, out count, ConnectionString.CentralLocal);

            // This second read overwrites count, so the caller gets the Tav figure and not the
            // size of the merged list. For example, 3 central and 2 Tav matches return 5 items
            // with count taken from the Tav read alone.
            IList<PuntoFiduciale> puntiFiduciali = this.ReadPuntiFiducialiByFilter<PuntoFiduciale>(centinaiaPF, comuneId, numero, fromIndex, toIndex, result, out count, ConnectionString.Tav);

            foreach (PuntoFiduciale pf in puntiFiduciali)
            {
                pf.OrigineDato = PuntoFiduciale.Origine.UfficioLocale;
                mergedList.Add(pf);
            }

            return mergedList;
        }
        public PuntoFiduciale PersistPuntoFiducialeTE(PuntoFiduciale toPersist, bool checkversion, out ValidationError validationError)
        {
            // TAVOLARIO points are written to CentralLocal. Every other origin, including
            // UfficioLocale and any unlisted value, goes to Tav.
            switch (toPersist.OrigineDato)
            {
                case PuntoFiduciale.Origine.TAVOLARIO:
                    IList<PuntoFiduciale> list = new List<PuntoFiduciale>() { toPersist };
                    IList<ValidationError> validationErrors = new List<ValidationError>();
                    // The list-based persist runs validation on the single item. The empty list
                    // created just above is replaced by the out argument.
                    IList<PuntoFiduciale> persisted = this.PersistPuntiFiduciali(list, checkversion, null, out validationErrors, ConnectionString.CentralLocal);
                    // Only the first validation error is returned to the caller, and no entity is
                    // returned when validation fails.
                    if (validationErrors != null && validationErrors.Count > 0)
                    {
                        validationError = validationErrors[0];
                        return null;
                    }
                    validationError = null;
                    return persisted[0];
                case PuntoFiduciale.Origine.UfficioLocale:
                default:
                    // A New point is refused with a PFAlreadyExists rule when ReadPuntiFiducialiTE
                    // already finds one with the same comune, numero and centinaia. Points in any
                    // other status skip this check.
                    if (toPersist.Status == Beldetor.Base.Entities.EntityStatus.New)
                    {
                        long range = 0;
                        if (this.ReadPuntiFiducialiTE(toPersist.ComuId, toPersist.Numero, toPersist.CentinaiaPf, null, null, null, out range).Count != 0)
                        {
                            validationError = new ValidationError();
                            validationError.AddViolatedRule(new CustomBusinessRule("PFAlreadyExists", typeof(object), new string[] { }, Beldetor.Base.BusinessLogic.Rules.EntityStatusCondition.AllEntityStatus, Properties.Resources.ResourceManager));
                            return null;
                        }
                    }
                    return this.PersistPuntoFiduciale(toPersist, checkversion, out validationError, ConnectionString.Tav);
            }
        }

        /// <summary>
        /// Rettifica il mio taf confrontandolo con quello centrale.
        /// </summary>
        public ValidationError UpdateTaf(out long countRemoved, out long countMantained, out long countAnalyzed, out long countTAF)
        {
            // The returned ValidationError is never null, so callers must check it for violated
            // rules to tell whether the run stopped early.
            long count = 0;
            ValidationError validationError = new ValidationError();

            countMantained = 0;
            countRemoved = 0;
            countAnalyzed = 0;
            countTAF = 0;

            IList<PuntoFiduciale> myPuntiFiduciali = null;
            // Only the count of this CentralLocal read is kept, as countTAF; the list itself is
            // discarded. The local points come from the overload without a connection string.
            ReadAllPuntiFiduciali(null, null, null, out countTAF, ConnectionString.CentralLocal);

            myPuntiFiduciali = ReadAllPuntiFiduciali(null, null, null, out count);

            if (myPuntiFiduciali != null)
            {
                // ogni mio pf lo carico dall'archivio centrale
                foreach (PuntoFiduciale pf in myPuntiFiduciali)
                {
                    IList<PuntoFiduciale> tavPf = new List<PuntoFiduciale>();
                    try
                    {
                        // Each local point is looked up in CentralLocal by ComuId, Numero and
                        // CentinaiaPf.
                        tavPf = this.ReadPuntiFiduciali<PuntoFiduciale>(pf.ComuId, pf.Numero, pf.CentinaiaPf, null, null, null, out count, ConnectionString.CentralLocal);
                    }
                    catch (Exception)
                    {
                        validationError.AddViolatedRule(new CustomBusinessRule("TafToImportConnectionError", typeof(object), new string[] { }, Beldetor.Base.BusinessLogic.Rules.EntityStatusCondition.AllEntityStatus, Properties.Resources.ResourceManager));
                        // A read failure records TafToImportConnectionError and ends the loop.
                        // Points handled before the failure keep their deletions and counts, since
                        // nothing here wraps them in a transaction.
                        break;
                    }

                    // se la situazione sul Taf centrale è rimasta invariata, il taf del PF rimane uguale
                    if (tavPf.Count == 0)
                    {
                        countMantained++;
                    }

                    // se c'è un uguale pf in tavolario allora cancello uso la delete del punto fiduciale.
                    if (tavPf.Count == 1)
                    {
                        // The delete uses the local point's own Id against Tav, not the Id of the
                        // central match.
                        this.DeletePuntoFiduciale(pf.Id, ConnectionString.Tav);
                        countRemoved++;
                    }
                    // se ci sono due corrispondenze in tavolario non so come comportarmi.
                    // lascio perdere
                    if (tavPf.Count <= 1)
                    {
                        // Points with two or more central matches are neither touched nor counted,
                        // so countAnalyzed equals countMantained plus countRemoved. Example:
                        // central matches of 0, 1, 2 and 1 give maintained 1, removed 2 and
                        // analyzed 3.
                        countAnalyzed++;
                    }
                }
            }
            return validationError;
        }

        #endregion one per time

        #endregion PuntoFiduciale

        /// <summary>
        /// Returns true only when all four lookup reads and the database-kind check finish without
        /// an exception. Any exception is logged and the method returns false.
        /// </summary>
        public bool TestConnectionAndPreCache()
        {
            bool connected = false;
            try
            {
                ReadAllQualificheTecnici();
                ReadAllProvinces();
                ReadAllStatiLibretti();
                ReadAllColtures();
                bool centralOracleUsed = IsCentralOracleDatabaseUsed();
                if (!centralOracleUsed)
                {
                    // The MS Access lock removal runs only when the DAOs are MS Access ones, and
                    // only after the lookup reads have succeeded.
                    DeleteMsAccessDbLock();
                }
                Logger.Write("IsCentralOracleDatabaseUsed()  " + centralOracleUsed.ToString());
                connected = true;
            }
            catch (Exception ex)
            {
                Logger.Write("Exception in TestConnectionAndPreCache()  " + ex.ToString());
                Logger.Write("IsCentralOracleDatabaseUsed()  " + IsCentralOracleDatabaseUsed().ToString());
            }
            return connected;
        }

        public bool IsCentralOracleDatabaseUsed()
        {
            // The result is computed once and then served from _IsCentralOracleDatabaseUsed. If
            // DaoAgent is null at that moment, the result is fixed at true.
            if (!_IsCentralOracleDatabaseUsed.HasValue)
            {
                // The flag is set to true before probing, so if the probe throws, the cached value
                // stays true and later calls return it without retrying.
                _IsCentralOracleDatabaseUsed = true;
                if (this.DaoAgent != null)
                {
                    IQualDAO qualDAO = this.DaoAgent.Get<IQualDAO>();
                    // MS Access is recognised only when the IQualDAO implementation's full type
                    // name contains ".MSAccess."; any other implementation counts as Oracle.
                    if (qualDAO != null && qualDAO.GetType().FullName.Contains(".MSAccess."))
                    {
                        _IsCentralOracleDatabaseUsed = false;
                    }
                }
                Logger.Write("IsCentralOracleDatabaseUsed()  " + _IsCentralOracleDatabaseUsed.Value.ToString());
            }
            return _IsCentralOracleDatabaseUsed.Value;
        }

        #region PfidDAO 

        /// <summary>
        /// Validates every item before writing any. If one fails, nothing is persisted, null is
        /// returned, and validationErrors lists each failure.
        /// </summary>
        public IList<TItem> PersistPuntiFiducialiToMsAccess<TItem>(IList<TItem> toPersistList,
            bool checkversion,
            IList<TItem> result, out IList<ValidationError> validationErrors,
            ConnectionString connectionString) where TItem : PuntoFiduciale, new()
        {
            if (result == null)
            {
                result = new List<TItem>();
            }
            validationErrors = new List<ValidationError>();
            foreach (TItem item in toPersistList)
            {
                PuntoFiduciale temp = (PuntoFiduciale)item;
                ValidationError validationError = this.ValidatePuntoFiduciale(temp, null);
                if (validationError != null)
                {
                    validationErrors.Add(validationError);
                }
            }
            if (validationErrors != null && validationErrors.Count > 0)
            {
                return null;
            }
            else
            {
                // On success validationErrors is null, so callers never receive an empty list.
                validationErrors = null;
                // All DAO writes share one TransactionScope, and Complete is reached only after
                // every item is persisted. An exception from any write disposes the scope without
                // completing it, which rolls back the ambient transaction.
                using (System.Transactions.TransactionScope scope = TransactionScopeFactory.Create())
                {
                    IPfidDAOMsAccess pfidDAO = this.DaoAgent.Get<IPfidDAOMsAccess>();
                    foreach (TItem item in toPersistList)
                    {
                        // Items are appended to the caller's result list when one is given, so its
                        // existing entries stay in front.
                        result.Add(pfidDAO.PersistPuntoFiduciale(item, checkversion, connectionString));
                    }
                    scope.Complete();
                }
                return result;
            }
        }

        public void PersistPuntiFiducialiToMsAccessBulk(IList<PuntoFiduciale> toPersistList,
            ConnectionString connectionString, out long countOk, out long countFailed)
        {
            // Delegates straight to the DAO with no ValidatePuntoFiduciale step, unlike
            // PersistPuntiFiducialiToMsAccess. Success and failure totals come back through
            // countOk and countFailed.
            this.DaoAgent.Get<IPfidDAOMsAccess>().PersistPuntiFiducialiToMsAccessBulk(toPersistList, connectionString, out countOk, out countFailed);
        }

        public bool DeleteAllPuntiFiducialiFromMsAccess(ConnectionString connectionString)
        {
            return this.DaoAgent.Get<IPfidDAOMsAccess>().DeleteAllPuntiFiducialiFromMsAccess(connectionString);
        }

        #endregion PfidDAO

        public bool PersistPuntoFiducialeBULK(PuntoFiduciale toPersist, ConnectionString connectionString)
        {
            return this.DaoAgent.Get<IPfidDAO>().PersistPuntoFiducialeBULK(toPersist, connectionString);
        }

        public void PersistPuntiFiducialiBULK(IList<PuntoFiduciale> listPuntiFiduciali, ConnectionString connectionString, out long countOk, out long countFail)
        {
            this.DaoAgent.Get<IPfidDAO>().PersistPuntiFiducialiBULK(listPuntiFiduciali, connectionString, out countOk, out countFail);
        }

        public void UpdateTafOracleBulk(out long countOK, out long countFailed)
        {
            // This always runs against the Tav connection, whatever the caller's context.
            this.DaoAgent.Get<IPfidDAO>().UpdateTafOracleBulk(out countOK, out countFailed, ConnectionString.Tav);
        }

        public IList<PuntoFiduciale> ReadPuntiFiduciali(ComuneCatastale comune, int numero, short centinaiaPF, long? fromIndex, long? toIndex, IList<PuntoFiduciale> result, out long count)
        {
            // comune must not be null, because only its Id is forwarded to the id-based overload.
            return ReadPuntiFiduciali(comune.Id, numero, centinaiaPF, fromIndex, toIndex, result, out count);
        }

        public Province GetProvinceByID(string id)
        {
            // Does a linear, case-insensitive match on Id through ToUpper. A null id throws, and
            // when nothing matches the method returns null.
            foreach (Province province in ReadAllProvinces())
            {
                if (province.Id.ToUpper() == id.ToUpper())
                {
                    return province;
                }
            }
            return null;
        }
        public Province GetProvinceByName(string name)
        {
            foreach (Province province in ReadAllProvinces())
            {
                // Matches either DenominazioneDe or DenominazioneIt, case-insensitively. The first
                // province in ReadAllProvinces order wins.
                if (province.DenominazioneDe.ToUpper() == name.ToUpper() || province.DenominazioneIt.ToUpper() == name.ToUpper())
                {
                    return province;
                }
            }
            return null;
        }

        #region Mutazioni

        #region CALCOLO REDDITI 

        public void CalculateTheRedditi(DatiParticelle dati, long comuneId)
        {
            // Classe, coltura and superficie are all required. If any is missing, the method only
            // logs and leaves the income fields unchanged.
            if (dati.ParticellaStatoNuovoClasse == null ||
                    dati.ParticellaStatoNuovoColtura == null ||
                    dati.ParticellaStatoNuovoSuperficie == null)
            {
                Logger.Write("CalculateTheRedditi()   Values missing: Classe or Coltura or Superficie in : " + dati);
                return;
            }

            // When the comune is not found, the method returns silently without writing a log
            // entry.
            ComuneCatastale com = (ComuneCatastale)this.ReadComuneCatastaleByIdWithCache(comuneId);

            if (com != null)
            {
                long count;
                // Rows are filtered by the classe as text, the comune's CodiceDistrettoEstimo and
                // the coltura.
                IList<RedditoCatastale> rdcs = this.ReadRedditiCatastaliByFilter(
                    dati.ParticellaStatoNuovoClasse.ToString(),
                    com.CodiceDistrettoEstimo,
                    dati.ParticellaStatoNuovoColtura.Value,
                    null, null, null, out count);

                // Only a single matching row is used. Zero or several rows are logged and leave
                // dati unchanged.
                if (rdcs.Count == 1)
                {
                    // Each income is recomputed by ConvertToDoubleRedditi from the row value and
                    // the superficie, and only when that row value is present. A null
                    // RedditoAgrario therefore keeps the previous agrario value on dati.
                    if (rdcs[0].RedditoAgrario != null)
                        dati.ParticellaStatoNuovoRedditoAgrario = DataTypeConverter.ConvertToDoubleRedditi(rdcs[0].RedditoAgrario.Value, dati.ParticellaStatoNuovoSuperficie.Value);
                    if (rdcs[0].RedditoDominicale != null)
                        dati.ParticellaStatoNuovoRedditoDominicale = DataTypeConverter.ConvertToDoubleRedditi(rdcs[0].RedditoDominicale.Value, dati.ParticellaStatoNuovoSuperficie.Value);
                    return;
                }
                else
                {
                    Logger.Write(String.Format("CalculateTheRedditi()  {0} Redditi found for {1}.    where 1 was expected", rdcs.Count, dati));
                    return;
                }
            }
        }

        public void CalculateTheRedditi(Libretto libretto)
        {
            // Without DatiStatistici nothing runs and the libretto's status stays as it was.
            if (libretto.DatiStatistici != null)
            {
                foreach (DatiParticelle dp in libretto.ProspettoDivisioneDatiParticelle)
                {
                    CalculateTheRedditi(dp, libretto.DatiStatistici.CodiceComuneId);
                }

                // The libretto is marked Changed whenever DatiStatistici exists, even if no
                // particle income was actually updated.
                libretto.Status = Beldetor.Base.Entities.EntityStatus.Changed;
            }
        }

        #endregion CALCOLO REDDITI 

        #endregion Mutazioni
    }
}
