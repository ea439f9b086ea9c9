/*
 * Saves and deletes binaries, field books (libretti) and reference points (punti fiduciali)
 * through DAOs, and serves cached lookup tables and merged reference-point lists. Single-item and
 * connection-less overloads wrap their inputs in one-element arrays and default to
 * ConnectionString.Local, so they all end in the list methods. The shown list methods each run
 * inside a single TransactionScope and turn DAO exceptions into ValidationError objects instead of
 * letting them escape. Office id and user name are read lazily from the thread principal. Lookup
 * tables are loaded once into instance fields and, for some of them, indexed by Id in dictionaries
 * that by-id readers consult.
 */
using System;
using System.Collections.Generic;
using System.Transactions;
using Beldetor.Base.BusinessLogic;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Utils;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.DataAccess;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Authentication.Entities;
using Beldetor.Base.Agent;
using Beldetor.Base.DataAccess;
using System.Threading;
using System.Security.Principal;
using System.Security;
using IT.JALNORIA.Elab;
using System.IO;
using Beldetor.PGEO.Common;


namespace Beldetor.PGEO.BusinessLogic
{
    public partial class LibrettoBL : ILibrettoBL, IBusinessLogic
    {
        /// <summary>
        /// Fixes TItem to Binary and keeps the caller's connection.
        /// </summary>
        public Binary PersistBinary(Binary toPersist, bool checkversion, out ValidationError validationError, ConnectionString connectionString)
        {
            return this.PersistBinary<Binary>(toPersist, checkversion, out validationError, connectionString);
        }

        /// <summary>
        /// Uses the Local connection, the default for every overload without a connection argument
        /// in this file.
        /// </summary>
        public TItem PersistBinary<TItem>(TItem toPersist, bool checkversion, out ValidationError validationError) where TItem : Binary, new()
        {
            return this.PersistBinary<TItem>(toPersist, checkversion, out validationError, ConnectionString.Local);
        }

        /// <summary>
        /// Wraps the item in a one-element array and passes null as result. It then unpacks the
        /// first error and the first persisted item from what the list method returns.
        /// </summary>
        public TItem PersistBinary<TItem>(TItem toPersist, bool checkversion, out ValidationError validationError, ConnectionString connectionString) where TItem : Binary, new()
        {
            IList<ValidationError> errors;
            IList<TItem> persisted = this.PersistBinaries<TItem>(new TItem[] { toPersist }, checkversion, null, out errors, connectionString);
            // Yields null rather than an empty error when the list call reported no problem.
            validationError = (errors != null && errors.Count > 0) ? errors[0] : null;
            // A null or empty persisted list becomes default(TItem), which is null for this
            // class-constrained type.
            return (persisted != null && persisted.Count > 0) ? persisted[0] : default(TItem);
        }

        public IList<ValidationError> DeleteBinaries(IList<long> ids)
        {
            return DeleteBinaries(ids, ConnectionString.Local);
        }

        /// <summary>
        /// Deletes every id inside one transaction scope. A ChildrenFoundOnDeleteException for one
        /// id becomes a ValidationError, and the loop goes on with the next id. Any other exception
        /// leaves the using block before Complete, so the scope is disposed uncompleted and the
        /// transaction aborts. For example, ids {1, 2, 3} where 2 still has children leads to
        /// deletes for 1 and 3 in a completed scope and one error for id 2.
        /// </summary>
        public IList<ValidationError> DeleteBinaries(IList<long> ids, ConnectionString connectionString)
        {
            List<ValidationError> errors = new List<ValidationError>();
            using (TransactionScope scope = TransactionScopeFactory.Create())
            {
                IBinaDAO dao = DaoAgent.Get<IBinaDAO>();
                foreach (long id in ids)
                {
                    try
                    {
                        dao.DeleteBinary(id, connectionString);
                    }
                    catch (ChildrenFoundOnDeleteException ex)
                    {
                        // The error records the entity type and the id, not an entity instance.
                        // Its single CheckForChildren rule names the relation that blocked the
                        // delete.
                        errors.Add(new ValidationError(null, typeof(Binary), id,
                            new IBusinessRule[] { new CheckForChildren(ex.Relation, typeof(Binary), ex.Relation) }, null));
                    }
                }
                // Completed even when some ids produced errors, so the deletes that did succeed in
                // this batch are not rolled back by this scope.
                scope.Complete();
            }
            // No errors is reported as null, not as an empty list; the single-id wrappers below
            // test for both.
            return errors.Count == 0 ? null : errors;
        }

        public ValidationError DeleteBinary(long id)
        {
            return DeleteBinary(id, ConnectionString.Local);
        }

        public ValidationError DeleteBinary(long id, ConnectionString connectionString)
        {
            // Reuses the batch delete with a one-element array so a single delete follows the same
            // transaction and error handling.
            IList<ValidationError> errors = DeleteBinaries(new long[] { id }, connectionString);
            // Returns the only possible error, or null when the id was deleted.
            return (errors == null || errors.Count == 0) ? null : errors[0];
        }

        public IList<Libretto> PersistLibretti(IList<Libretto> toPersistList, bool checkversion, IList<Libretto> result, out IList<ValidationError> validationErrors)
        {
            return PersistLibretti(toPersistList, checkversion, result, out validationErrors, ConnectionString.Local);
        }

        /// <summary>
        /// Fixes TItem to Libretto and forwards the result list and the connection unchanged.
        /// </summary>
        public IList<Libretto> PersistLibretti(IList<Libretto> toPersistList, bool checkversion, IList<Libretto> result, out IList<ValidationError> validationErrors, ConnectionString connectionString)
        {
            return this.PersistLibretti<Libretto>(toPersistList, checkversion, result, out validationErrors, connectionString);
        }

        public IList<TItem> PersistLibretti<TItem>(IList<TItem> toPersistList, bool checkversion, IList<TItem> result, out IList<ValidationError> validationErrors) where TItem : Libretto, new()
        {
            return this.PersistLibretti<TItem>(toPersistList, checkversion, result, out validationErrors, ConnectionString.Local);
        }

        public Libretto PersistLibretto(Libretto toPersist, bool checkversion, out ValidationError validationError)
        {
            return PersistLibretto(toPersist, checkversion, out validationError, ConnectionString.Local);
        }

        public Libretto PersistLibretto(Libretto toPersist, bool checkversion, out ValidationError validationError, ConnectionString connectionString)
        {
            return this.PersistLibretto<Libretto>(toPersist, checkversion, out validationError, connectionString);
        }

        public TItem PersistLibretto<TItem>(TItem toPersist, bool checkversion, out ValidationError validationError) where TItem : Libretto, new()
        {
            return this.PersistLibretto<TItem>(toPersist, checkversion, out validationError, ConnectionString.Local);
        }

        /// <summary>
        /// Calls the list version with a null result list. The list version gets no caller-supplied
        /// buffer to add to.
        /// </summary>
        public TItem PersistLibretto<TItem>(TItem toPersist, bool checkversion, out ValidationError validationError, ConnectionString connectionString) where TItem : Libretto, new()
        {
            IList<ValidationError> errors;
            IList<TItem> persisted = this.PersistLibretti<TItem>(new TItem[] { toPersist }, checkversion, null, out errors, connectionString);
            // Takes at most the first error, which belongs to the one item sent.
            validationError = (errors != null && errors.Count > 0) ? errors[0] : null;
            return (persisted != null && persisted.Count > 0) ? persisted[0] : default(TItem);
        }

        public IList<ValidationError> DeleteLibretti(IList<long> ids)
        {
            return DeleteLibretti(ids, ConnectionString.Local);
        }

        /// <summary>
        /// Same pattern as DeleteBinaries but through the libretto DAO: per-id child conflicts
        /// become errors and do not stop the batch.
        /// </summary>
        public IList<ValidationError> DeleteLibretti(IList<long> ids, ConnectionString connectionString)
        {
            List<ValidationError> errors = new List<ValidationError>();
            using (TransactionScope scope = TransactionScopeFactory.Create())
            {
                ILibrDAO dao = DaoAgent.Get<ILibrDAO>();
                foreach (long id in ids)
                {
                    try
                    {
                        dao.DeleteLibretto(id, connectionString);
                    }
                    catch (ChildrenFoundOnDeleteException ex)
                    {
                        // Records the Libretto type and id, with a CheckForChildren rule naming
                        // the relation found.
                        errors.Add(new ValidationError(null, typeof(Libretto), id,
                            new IBusinessRule[] { new CheckForChildren(ex.Relation, typeof(Libretto), ex.Relation) }, null));
                    }
                }
                // Commits the ids that were deleted even if others were blocked by children.
                scope.Complete();
            }
            // Null signals that every id was deleted.
            return errors.Count == 0 ? null : errors;
        }

        public ValidationError DeleteLibretto(long id)
        {
            return DeleteLibretto(id, ConnectionString.Local);
        }

        public ValidationError DeleteLibretto(long id, ConnectionString connectionString)
        {
            // One-element batch. The first error, if any, belongs to this id.
            IList<ValidationError> errors = DeleteLibretti(new long[] { id }, connectionString);
            return (errors == null || errors.Count == 0) ? null : errors[0];
        }

        public IList<PuntoFiduciale> PersistPuntiFiduciali(IList<PuntoFiduciale> toPersistList, bool checkversion, IList<PuntoFiduciale> result, out IList<ValidationError> validationErrors)
        {
            return PersistPuntiFiduciali(toPersistList, checkversion, result, out validationErrors, ConnectionString.Local);
        }

        public IList<PuntoFiduciale> PersistPuntiFiduciali(IList<PuntoFiduciale> toPersistList, bool checkversion, IList<PuntoFiduciale> result, out IList<ValidationError> validationErrors, ConnectionString connectionString)
        {
            // Fixes TItem to PuntoFiduciale.
            return this.PersistPuntiFiduciali<PuntoFiduciale>(toPersistList, checkversion, result, out validationErrors, connectionString);
        }

        public IList<TItem> PersistPuntiFiduciali<TItem>(IList<TItem> toPersistList, bool checkversion, IList<TItem> result, out IList<ValidationError> validationErrors) where TItem : PuntoFiduciale, new()
        {
            return this.PersistPuntiFiduciali<TItem>(toPersistList, checkversion, result, out validationErrors, ConnectionString.Local);
        }

        public IList<TItem> PersistPuntiFiduciali<TItem>(IList<TItem> toPersistList, bool checkversion, IList<TItem> result, out IList<ValidationError> validationErrors, ConnectionString connectionString) where TItem : PuntoFiduciale, new()
        {
            // A caller may pass its own list to collect results. Otherwise a new one is created,
            // so result is never null inside the loop.
            if (result == null)
                result = new List<TItem>();
            // Collects failures per item so that one item hitting several problems still yields
            // one ValidationError holding all violated rules.
            Dictionary<TItem, ValidationError> errorsByItem = new Dictionary<TItem, ValidationError>();
            using (TransactionScope scope = TransactionScopeFactory.Create())
            {
                IPfidDAO dao = DaoAgent.Get<IPfidDAO>();
                // Each item is persisted separately. The DAO's returned instance, not the input,
                // is what gets added to result.
                foreach (TItem item in toPersistList)
                {
                    try
                    {
                        result.Add(dao.PersistPuntoFiduciale<TItem>(item, checkversion, connectionString));
                    }
                    catch (ParentNotFoundException ex)
                    {
                        // A missing parent becomes a CheckParent rule on this item's error, and
                        // the loop moves on to the next item.
                        GetOrAddValidationError(errorsByItem, item).ViolatedRules.Add(new CheckParent(ex.Relation, typeof(TItem), ex.Relation));
                    }
                    catch (ChildrenFoundOnDeleteException ex)
                    {
                        // A children conflict raised during persist becomes a CheckForChildren
                        // rule on the same per-item error.
                        GetOrAddValidationError(errorsByItem, item).ViolatedRules.Add(new CheckForChildren(ex.Relation, typeof(TItem), ex.Relation));
                    }
                }
                // Completed regardless of item errors, so items that did persist in this call are
                // committed by this scope.
                scope.Complete();
            }
            // Success returns result and null errors.
            if (errorsByItem.Count == 0)
            {
                validationErrors = null;
                return result;
            }
            // On any failure the method returns null even though result may already hold the items
            // that succeeded. For example, with three items where the second has no parent, the
            // caller's result list gains two entries, the return value is null, and
            // validationErrors holds one error.
            validationErrors = new List<ValidationError>(errorsByItem.Values);
            return null;
        }

        /// <summary>
        /// Looks up the item's error and creates it on first use with an empty rule list and no
        /// other data, so callers can always add a rule to the returned error.
        /// </summary>
        private static ValidationError GetOrAddValidationError<TItem>(Dictionary<TItem, ValidationError> errorsByItem, TItem item)
        {
            ValidationError error;
            if (!errorsByItem.TryGetValue(item, out error))
            {
                error = new ValidationError(null, item, new List<IBusinessRule>(), null);
                errorsByItem.Add(item, error);
            }
            return error;
        }

        public PuntoFiduciale PersistPuntoFiduciale(PuntoFiduciale toPersist, bool checkversion, out ValidationError validationError)
        {
            return PersistPuntoFiduciale(toPersist, checkversion, out validationError, ConnectionString.Local);
        }

        /// <summary>
        /// Keeps the caller's connection and fixes TItem to PuntoFiduciale.
        /// </summary>
        public PuntoFiduciale PersistPuntoFiduciale(PuntoFiduciale toPersist, bool checkversion, out ValidationError validationError, ConnectionString connectionString)
        {
            return this.PersistPuntoFiduciale<PuntoFiduciale>(toPersist, checkversion, out validationError, connectionString);
        }

        public TItem PersistPuntoFiduciale<TItem>(TItem toPersist, bool checkversion, out ValidationError validationError) where TItem : PuntoFiduciale, new()
        {
            return this.PersistPuntoFiduciale<TItem>(toPersist, checkversion, out validationError, ConnectionString.Local);
        }

        /// <summary>
        /// Because the list version returns null whenever any error occurs, a failed single item
        /// yields default(TItem) here together with its error.
        /// </summary>
        public TItem PersistPuntoFiduciale<TItem>(TItem toPersist, bool checkversion, out ValidationError validationError, ConnectionString connectionString) where TItem : PuntoFiduciale, new()
        {
            IList<ValidationError> errors;
            // Null result list, so only the DAO's returned item can appear in persisted.
            IList<TItem> persisted = this.PersistPuntiFiduciali<TItem>(new TItem[] { toPersist }, checkversion, null, out errors, connectionString);
            validationError = (errors != null && errors.Count > 0) ? errors[0] : null;
            return (persisted != null && persisted.Count > 0) ? persisted[0] : default(TItem);
        }

        public IList<ValidationError> DeletePuntiFiduciali(IList<long> ids)
        {
            return DeletePuntiFiduciali(ids, ConnectionString.Local);
        }

        /// <summary>
        /// Batch delete of reference points through the same DAO used for persisting them. Child
        /// conflicts are reported per id, and the scope is still completed.
        /// </summary>
        public IList<ValidationError> DeletePuntiFiduciali(IList<long> ids, ConnectionString connectionString)
        {
            List<ValidationError> errors = new List<ValidationError>();
            using (TransactionScope scope = TransactionScopeFactory.Create())
            {
                IPfidDAO dao = DaoAgent.Get<IPfidDAO>();
                foreach (long id in ids)
                {
                    try
                    {
                        dao.DeletePuntoFiduciale(id, connectionString);
                    }
                    catch (ChildrenFoundOnDeleteException ex)
                    {
                        // The error carries the PuntoFiduciale type and the id, with a
                        // CheckForChildren rule for the blocking relation.
                        errors.Add(new ValidationError(null, typeof(PuntoFiduciale), id,
                            new IBusinessRule[] { new CheckForChildren(ex.Relation, typeof(PuntoFiduciale), ex.Relation) }, null));
                    }
                }
                scope.Complete();
            }
            // Null means every id was deleted.
            return errors.Count == 0 ? null : errors;
        }

        public ValidationError DeletePuntoFiduciale(long id)
        {
            return DeletePuntoFiduciale(id, ConnectionString.Local);
        }

        public ValidationError DeletePuntoFiduciale(long id, ConnectionString connectionString)
        {
            // Wraps the id so the single delete shares the batch's transaction and error handling.
            IList<ValidationError> errors = DeletePuntiFiduciali(new long[] { id }, connectionString);
            return (errors == null || errors.Count == 0) ? null : errors[0];
        }

        /// <summary>
        /// Loaded on first access. GetValuesFromCurrentPrincipal either sets _OfficeId or throws,
        /// so .Value is only reached after the field has a value.
        /// </summary>
        public long OfficeId
        {
            get
            {
                if (_OfficeId == null)
                    GetValuesFromCurrentPrincipal();
                return this._OfficeId.Value;
            }
        }

        /// <summary>
        /// A null or empty cached name triggers a reload from the principal. That reload also
        /// overwrites _OfficeId.
        /// </summary>
        public string UserName
        {
            get
            {
                if (String.IsNullOrEmpty(this._UserName))
                    GetValuesFromCurrentPrincipal();
                return _UserName;
            }
        }

        /// <summary>
        /// Fills both _OfficeId and _UserName from the thread principal. Any principal that is not
        /// a BeldetorPrincipal with a first qualification, an organisation and a numeric
        /// organisation Uid throws SecurityException, so neither value is ever left half set by
        /// this method.
        /// </summary>
        private void GetValuesFromCurrentPrincipal()
        {
            // This local shadows the field of the same name. The field is reached only through
            // this.
            long _OfficeId;
            // A missing principal aborts before any field is touched.
            if (Thread.CurrentPrincipal == null)
                throw new SecurityException("CurrentPrincipal is null");
            BeldetorPrincipal beldetorPrincipal = Thread.CurrentPrincipal as BeldetorPrincipal;
            if (beldetorPrincipal != null)
            {
                // Only the first resolved qualification is used; its organisation supplies the
                // office id.
                if (beldetorPrincipal.QualificationsResolved != null && beldetorPrincipal.QualificationsResolved.Length != 0
                    && beldetorPrincipal.QualificationsResolved[0].Organisation != null)
                    if (long.TryParse(beldetorPrincipal.QualificationsResolved[0].Organisation.Uid, out _OfficeId))
                    {
                        // The office id is stored before the user name, and both come from the
                        // same principal.
                        this._OfficeId = _OfficeId;
                        if (IsCentralOracleDatabaseUsed())
                            this._UserName = beldetorPrincipal.BeldetorIdentity.Username;
                        else
                            this._UserName = string.Format("{0}\\{1}", Environment.MachineName, beldetorPrincipal.BeldetorIdentity.Username);
                    }
                    else
                        throw new SecurityException("CurrentPrincipal is BeldetorPrincipal, but OrganisationId is not valid number (long)");
                else
                    throw new SecurityException("CurrentPrincipal is BeldetorPrincipal, but doesnt contain a Qualification or Organisation");
            }
            else
                throw new SecurityException("CurrentPrincipal is not BeldetorPrincipal");

        }

        #region CACHE

        /// <summary>
        /// Loads the list only while comuniList is null, so sortingSet affects only the first call.
        /// Later calls get the first order back whatever set they pass.
        /// </summary>
        public IList<ComuneCatastale> ReadAllComuniCatastali(BlSortingSetReadAllComuniCatastali sortingSet)
        {
            if (comuniList == null)
            {
                long count;
                // comuniList is still null here, so it is passed as a null result buffer. The
                // returned list becomes the cache.
                comuniList = ReadAllComuniCatastali(sortingSet, null, null, comuniList, out count);
                // Indexes the loaded list by Id for ReadComuneCatastaleByIdWithCache without
                // replacing entries already cached by id.
                MergeIntoDictionary(comuniList, comuniDictionary);
            }

            return comuniList;
        }

        /// <summary>
        /// Adds only ids not yet present, so instances cached earlier keep their place. With
        /// duplicate ids in the list, the first occurrence wins.
        /// </summary>
        private void MergeIntoDictionary(IList<AttendibilitaPF> cachedAttendibilitaPF, Dictionary<long, AttendibilitaPF> cachedAttendibilitaPFDictionary)
        {
            foreach (AttendibilitaPF attendibilitaPF in cachedAttendibilitaPF)
            {
                if (!cachedAttendibilitaPFDictionary.ContainsKey(attendibilitaPF.Id))
                {
                    cachedAttendibilitaPFDictionary.Add(attendibilitaPF.Id, attendibilitaPF);
                }
            }
        }

        /// <summary>
        /// Same merge rule for municipalities: existing dictionary entries and first occurrences
        /// win.
        /// </summary>
        private void MergeIntoDictionary(IList<ComuneCatastale> comuniList, Dictionary<long, ComuneCatastale> comuniDictionary)
        {
            foreach (ComuneCatastale comune in comuniList)
            {
                if (!comuniDictionary.ContainsKey(comune.Id))
                {
                    comuniDictionary.Add(comune.Id, comune);
                }
            }
        }

        /// <summary>
        /// Same merge rule for field-book states, used to build the lookup behind
        /// ReadStatoLibrettoByIdFromCache.
        /// </summary>
        private void MergeIntoDictionary(IList<StatoLibretto> cachedAllStatiLibretti, Dictionary<long, StatoLibretto> statiLibrettiDictionary)
        {
            foreach (StatoLibretto statiLibretto in cachedAllStatiLibretti)
            {
                if (!statiLibrettiDictionary.ContainsKey(statiLibretto.Id))
                {
                    statiLibrettiDictionary.Add(statiLibretto.Id, statiLibretto);
                }
            }
        }

        /// <summary>
        /// On a miss the municipality is read once and stored under the Id of the entity returned.
        /// Later calls for that id are answered from the dictionary without a read.
        /// </summary>
        public ComuneCatastale ReadComuneCatastaleByIdWithCache(long comuneId)
        {
            if (!comuniDictionary.ContainsKey(comuneId))
            {
                ComuneCatastale comune = ReadComuneCatastaleById(comuneId);
                comuniDictionary.Add(comune.Id, comune);
            }
            return comuniDictionary[comuneId];
        }

        public IList<QualificaTecnica> ReadAllQualificheTecnici()
        {
            // Loaded once. The fresh empty list is passed as the result buffer, and the field is
            // then set to whatever list the read returns.
            if (this.cachedAllQualificaTecnicaList == null)
            {
                this.cachedAllQualificaTecnicaList = new List<QualificaTecnica>();
                long count;
                this.cachedAllQualificaTecnicaList = this.ReadAllQualificheTecnici(null, null, this.cachedAllQualificaTecnicaList, out count);
            }
            return this.cachedAllQualificaTecnicaList;
        }

        /// <summary>
        /// Linear scan over the cached list, which is loaded on first use. Returns null when no
        /// qualification has that id.
        /// </summary>
        public QualificaTecnica ReadQualificaTecnicaByIdWithCache(long qualificaId)
        {
            foreach (QualificaTecnica qualifica in ReadAllQualificheTecnici())
            {
                if (qualifica.Id == qualificaId)
                {
                    return qualifica;
                }
            }
            return null;
        }

        public IList<Province> ReadAllProvinces()
        {
            // Loaded on first call and then reused for the lifetime of this instance.
            if (this.cachedAllProvinces == null)
            {
                this.cachedAllProvinces = new List<Province>();
                long count;
                this.cachedAllProvinces = this.ReadAllProvinces(null, null, this.cachedAllProvinces, out count);
            }
            return this.cachedAllProvinces;
        }

        public IList<StatoLibretto> ReadAllStatiLibretti()
        {
            if (this.cachedAllStatiLibretti == null)
            {
                // Initial capacity of 15 only presizes the buffer and does not limit how many
                // states are read.
                this.cachedAllStatiLibretti = new List<StatoLibretto>(15);
                long count;
                this.cachedAllStatiLibretti = this.ReadAllStatiLibretti(null, null, this.cachedAllStatiLibretti, out count);
                // Fills the state dictionary so id lookups need no further read.
                MergeIntoDictionary(cachedAllStatiLibretti, statiLibrettiDictionary);
            }
            return cachedAllStatiLibretti;
        }

        public StatoLibretto ReadStatoLibrettoByIdFromCache(long id)
        {
            StatoLibretto s = null;
            // Called for its side effect: it makes sure the list and statiLibrettiDictionary are
            // filled before the lookup.
            ReadAllStatiLibretti();
            if (statiLibrettiDictionary.ContainsKey(id))
                s = statiLibrettiDictionary[id];
            return s;
        }

        public IList<Colture> ReadAllColtures()
        {
            // Same load-once pattern as the other lookup tables.
            if (this.cachedAllColture == null)
            {
                this.cachedAllColture = new List<Colture>();
                long count;
                this.cachedAllColture = this.ReadAllColtures(null, null, this.cachedAllColture, out count);
            }
            return cachedAllColture;
        }

        public IList<AttendibilitaPF> ReadAllAttendibilitaPFs()
        {
            if (this.cachedAttendibilitaPF == null)
            {
                // Loaded once and indexed by Id into cachedAttendibilitaPFDictionary.
                this.cachedAttendibilitaPF = new List<AttendibilitaPF>();
                long count;
                this.cachedAttendibilitaPF = this.ReadAllAttendibilitaPFs(null, null, this.cachedAttendibilitaPF, out count);
                MergeIntoDictionary(cachedAttendibilitaPF, cachedAttendibilitaPFDictionary);
            }
            return cachedAttendibilitaPF;
        }

        public AttendibilitaPF ReadAttendibilitaPFs(long id)
        {
            AttendibilitaPF s = null;
            // Ensures the dictionary is filled. A missing id returns null.
            ReadAllAttendibilitaPFs();
            if (cachedAttendibilitaPFDictionary.ContainsKey(id))
                s = cachedAttendibilitaPFDictionary[id];
            return s;
        }

        /// <summary>
        /// Official reference points are read from the BeldetorGIS connection first; the ones
        /// digitised on field books come from the Local connection and are appended after them, so
        /// callers see official points first. count is the total of both.
        /// </summary>
        public IList<PuntoFiduciale> ReadAllPuntiFiducialiTE(long? fromIndex, long? toIndex, IList<PuntoFiduciale> result, out long count)
        {
            // Receives the Local read's count so it can be added to the official count.
            long localCount;
            //punti fiduciali istituzionali (Archivio punti fiduciali)
            IList<PuntoFiduciale> allPf = ReadAllPuntiFiduciali(fromIndex, toIndex, result, out count, ConnectionString.BeldetorGIS);
            // The same result buffer and paging bounds are passed to both connections, and the
            // paging bounds apply to each read separately.
            foreach (PuntoFiduciale pf in ReadAllPuntiFiduciali(fromIndex, toIndex, result, out localCount, ConnectionString.Local))
            {
                // Local points are marked as digitised before being appended; official points keep
                // the origin they were read with.
                pf.OrigineDato = PuntoFiduciale.Origine.Digitalizzazione;
                allPf.Add(pf);
            }
            // count becomes the sum, for example 10 official plus 3 local gives 13.
            count += localCount;
            return allPf;
        }

        /// <summary>
        /// Merges three sources for one municipality, number and hundreds group: official points,
        /// points digitised on books, then hypothetical points kept in memory. The order of the
        /// returned list follows that sequence, and count is the total of the three.
        /// </summary>
        public IList<PuntoFiduciale> ReadPuntiFiducialiTE(long comuneId, int numero, short centinaiaPF, long? fromIndex, long? toIndex, IList<PuntoFiduciale> result, out long count)
        {
            // Holds the count of the Local read so it can be added to the official count.
            long localCount;
            //punti fiduciali istituzionali (Archivio punti fiduciali)
            IList<PuntoFiduciale> allPf = ReadPuntiFiduciali(comuneId, numero, centinaiaPF, fromIndex, toIndex, result, out count, ConnectionString.BeldetorGIS);
            //punti fiduciali digitalizzati su libretto
            foreach (PuntoFiduciale pf in ReadPuntiFiduciali(comuneId, numero, centinaiaPF, fromIndex, toIndex, result, out localCount, ConnectionString.Local))
            {
                // Marks the Local points as digitised on a field book before appending them after
                // the official ones.
                pf.OrigineDato = PuntoFiduciale.Origine.Digitalizzazione;
                allPf.Add(pf);
            }
            // For example, 4 official and 2 digitised points give count 6 at this step.
            count += localCount;
            //punto fiduciale virtuale
            foreach (PuntoFiduciale virtuale in virtualTAF.Values)
            {
                // Virtual points match only on all three keys. fromIndex and toIndex are not
                // applied to them.
                if (virtuale.ComuId == comuneId
                    && virtuale.CentinaiaPf == centinaiaPF
                    && virtuale.Numero == numero)
                {
                    // Sets the origin on the instance stored in virtualTAF itself, so the mark
                    // stays on that cached object.
                    virtuale.OrigineDato = PuntoFiduciale.Origine.Ipotetico;
                    allPf.Add(virtuale);
                    // Each matching virtual point adds one, so 4 official, 2 digitised and 1
                    // virtual give count 7.
                    count++;
                }
            }
            return allPf;
        }

        #endregion
    }
}
