using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Beldetor.Base.Utils;

namespace Beldetor.Base.Entities {

    /// <summary>
    /// Represents a list of entities that support the statuses <see cref="EntityStatus.New">New</see>, <see cref="EntityStatus.Unchanged">Unchanged</see>, <see cref="EntityStatus.Modified">Modified</see> and <see cref="EntityStatus.Deleted">Deleted</see>.
    /// </summary>
    /// <typeparam name="TObject">The generic type of an singe entity.</typeparam>
    /// <typeparam name="TId">The type of the ID of an single entity.</typeparam>
    [Serializable()]
    public class EntityListWithStatus<TObject, TId> : BindingList<TObject>, ISupportStatusChanged, ISupportStatus, IMergeableList, IEntityList, IGetById, IGetById<TObject, TId>, ISupportPurge
        where TObject : class, ISupportStatus,  ISupportSetStatus, ISupportStatusChanged, IProvideId<TId> {

        #region Fields

		/// <summary>
		/// A list of objects which are marked as deleted.
		/// </summary>
		private IList<TObject> deletedItems = new List<TObject>();

        /// <summary>
        /// Hashtable of all entities in the eventCollection (Key = Id, Value = GenericPair(Entity, StatusOfLastCommit))
        /// </summary>
        protected Dictionary<TId, GenericPair<TObject, EntityStatus>> index = new Dictionary<TId, GenericPair<TObject, EntityStatus>>();

        /// <summary>
        /// Private lock object used by the status updates, ClearItems and Merge. It is never
        /// exposed, so outside code cannot take the same lock.
        /// </summary>
        private object syncRoot = new object();

        /// <summary>
        /// Number of modified entities in the list.
        /// </summary>
        private int modifiedCount;

        #endregion Fields

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityListWithStatus&lt;TObject, TId&gt;.DataView" /> class.
        /// </summary>
        public EntityListWithStatus() {
        }

        #endregion ctor

        #region Implementation ov IGetById / IGetById<TObject, TId>

        /// <summary>
        /// Versucht das Objekt mit der angegebenen ID im EntityList zu finden. 
        /// Falls ein Objekt mit der ID gefunden wird, wird dieses in <paramref name="value" /> zurückgegeben.
        /// </summary>
        /// <param name="id">Die ID des Objekts, das im EntityList gesucht werden soll.</param>
        /// <param name="value">
        /// Enthält den zur angegebenen ID zugehörigen
        /// Wert. Wenn das Objekt nicht gefunden wird, wird der Standardwert für den Datentyp des Parameters <paramref name="value" /> zurückgegeben.
        /// </param>
        /// <returns><c>true</c>, wenn <see cref="EntityListWithStatus&lt;TObject, TId&gt;.DataView" /> ein Element mit der angegebenen Schlüssel-ID enthält; andernfalls <c>false</c>.</returns>
        bool IGetById.TryGetById (object id, out object value) {
            // The id is cast to TId, so an id of the wrong type throws InvalidCastException
            // instead of returning false.
            TObject item;
            if (this.TryGetById((TId) id, out item)) {
                value = item;
                return true;
            }

            // Only entities held in the index (unchanged or modified ones) are found. New and
            // deleted items are not in the index.
            value = null;
            return false;
        }

        /// <summary>
        /// Gets the object with the given ID from the EntityList.
        /// </summary>
        /// <param name="id">The id of the object which should be returned from the EntityList.</param>
        /// <returns></returns>
        object IGetById.GetById (object id) {
            // Throws KeyNotFoundException when the id is not in the index, for example for a new
            // item.
            return this.GetById((TId) id);
        }

        /// <summary>
        /// Versucht das Objekt mit der angegebenen ID im EntityList zu finden. 
        /// Falls ein Objekt mit der ID gefunden wird, wird dieses in <paramref name="value" /> zurückgegeben.
        /// </summary>
        /// <param name="id">Die ID des Objekts, das im EntityList gesucht werden soll.</param>
        /// <param name="value">
        /// Enthält den zur angegebenen ID zugehörigen
        /// Wert. Wenn das Objekt nicht gefunden wird, wird der Standardwert für den Datentyp des Parameters <paramref name="value" /> zurückgegeben.
        /// </param>
        /// <returns><c>true</c>, wenn <see cref="EntityListWithStatus&lt;TObject, TId&gt;.DataView" /> ein Element mit der angegebenen Schlüssel-ID enthält; andernfalls <c>false</c>.</returns>
        public bool TryGetById (TId id, out TObject value) {
            // Only the index is searched. New entities, which may not have a final Id yet, are
            // deliberately not found here.
            GenericPair<TObject, EntityStatus> val;
            if (index.TryGetValue(id, out val)) {
                value = val.Value1;
                return true;
            }
            value = default(TObject);
            return false;
        }

        /// <summary>
        /// Gets the object with the given ID from the EntityList.
        /// </summary>
        /// <param name="id">The id of the object which should be returned from the EntityList.</param>
        /// <returns></returns>
        public TObject GetById (TId id) {
            // Throws KeyNotFoundException when the id is missing. Use TryGetById when the item may
            // be new or deleted.
            return index[id].Value1;
        }


        #endregion Implementation ov IGetById / IGetById<TObject, TId>

        #region Implementation of ISupportStatusChanged

        public event EventHandler<StatusChangedEventArgs> StatusChanged;

        protected void RaiseStatusChanged(IList<ISupportStatus> entities) {
            // During a Merge, changes are collected instead of raised, so listeners get one
            // StatusChanged event after the whole batch.
            if (changedEntities != null) {
                foreach (ISupportStatus entity in entities) {
                    changedEntities.Add(entity);
                }
            }
            else if (StatusChanged != null) {
                StatusChanged(this, new StatusChangedEventArgs(entities));
            }
        }

        private void Value_StatusChanged(object sender, StatusChangedEventArgs e) {
            // Called when a contained entity changes its own status. This keeps the list's index,
            // deleted set and counter in line with it.
            ApplyStatusChanges(e.Entities, null);
        }

        #endregion Implementation of ISupportStatusChanged

        #region Helper methods

        /// <summary>
        /// Unchanged compares by equality because it may be zero. Modified is tested as a flag.
        /// </summary>
        private bool IsMU(EntityStatus status) {
            return (
                status == EntityStatus.Unchanged) ||
                ((status & EntityStatus.Modified) > 0);
        }

        /// <summary>
        /// The same as IsMU, but it also accepts any status carrying the New flag.
        /// </summary>
        private bool IsMUN(EntityStatus status) {
            return (this.IsMU(status) | ((status & EntityStatus.New) > 0));
        }

        #endregion Helper methods

        #region StatusChanged

        private void ApplyStatusChanges(IList<ISupportStatus> changedEntities, int? pIndex) {
            // The aggregate status is captured first, so an event is raised only when the
            // list-level status really changes.
            EntityStatus oldStatus = Status;

            // The branches below depend on the order of the steps. Index removal, index insertion,
            // deleted-set changes and reinsertion each read the previous status captured in
            // indexEntityStatus, not the current state of the collections.
            this.ApplyStatusChangesWithoutRaiseStatusChange(changedEntities, pIndex);

            if (oldStatus != Status) {
                RaiseStatusChanged(changedEntities);
            }
        }

        private void ApplyStatusChangesWithoutRaiseStatusChange(IList<ISupportStatus> changedEntities, int? pIndex) {
            // Statusänderungen müssen gesperrt werden damit nicht mehrere Stati gleichzeitig verarbeitet werden können
            lock (syncRoot) {
                // Null entries in the change list are skipped silently.
                foreach (ISupportStatus entity in changedEntities) {
                    if (entity != null) {
                        TObject item = (TObject)entity;

                        // Status in interner Liste holen, damit wir korrekte Verarbeitung des Status weiter unten flexibel und effizienter gestalten können.
                        // Anmerkung: Der interne Status könnte auch jederzeit aus den Status-Feldern der Liste ermittele werden. Aber dies ist nicht sehr
                        // effizienz, insebondere dann nicht wenn innerhalb der List viele Elementre vorhanden sind. Deshalb wird der interne Status verwendet.
                        EntityStatus? indexEntityStatus = null;
                    
                        GenericPair<TObject, EntityStatus> indexPair;
                        // The previous status is worked out in order: an index hit means unchanged
                        // or modified, then deleted, then new. If none match, the item is not part
                        // of this list yet.
                        if (index.TryGetValue(item.Id, out indexPair)) {
                            indexEntityStatus = indexPair.Value2;
                        }
                        else if (DeletedItems.Contains(item)) {
                            indexEntityStatus = EntityStatus.Deleted;
                        }
                        else if (this.Items.Contains(item)) {
                            indexEntityStatus = EntityStatus.New;
                        }

                        // Received status me exist in received entity with chnaged status
                        if (indexEntityStatus.HasValue && this.IsMUN(indexEntityStatus.Value) && ((entity.Status & EntityStatus.Deleted) > 0)) {
                            // Only items that were already persisted go to the deleted set. A new
                            // item that is deleted is simply dropped, because there is nothing to
                            // delete in the database.
                            if ((indexEntityStatus.Value & EntityStatus.New) != EntityStatus.New) {
                                // Existing entries that are not new must be inserted into the delete collection
                                DeletedItems.Add(item);
                            }
                            // Entry exist in collection
                            base.RemoveItem(base.IndexOf(item));
                        }
                        // Received status  me exist in received entity with chnaged status
                        if (indexEntityStatus.HasValue && this.IsMU(indexEntityStatus.Value) && ((entity.Status & (EntityStatus.New | EntityStatus.Deleted)) > 0)) {
                            // Entries that became new or deleted must be removed from the index
                            index.Remove(item.Id);
                        }
                        // Change staus in index as received status is a valid modifed or unchange status
                        if ((indexEntityStatus.HasValue) && (this.IsMU(indexEntityStatus.Value)) && (this.IsMU(entity.Status)) && (indexEntityStatus.Value != entity.Status)) {
                            // GenericPair is updated in place, so the dictionary entry keeps the
                            // new status without being re-added.
                            indexPair.Value2 = (entity.Status);
                        }

                        // Received status could exist as index entry
                        if (((!indexEntityStatus.HasValue) || ((indexEntityStatus.Value & (EntityStatus.New | EntityStatus.Deleted)) > 0)) && this.IsMU(entity.Status)) {
                            // Modified or unchanged entries must be inserted into the index
                            index.Add(item.Id, new GenericPair<TObject, EntityStatus >(item, ((ISupportSetStatus)item).Status));
                        }
                        // Overrider status after insertion into index, but first insertion parameter is processed
                        if ((indexEntityStatus.HasValue) && ((indexEntityStatus.Value & EntityStatus.Deleted) > 0) && (this.IsMUN(entity.Status))) {
                            // Restored entries must be removed from the delete collection
                            DeletedItems.Remove(item);
                        }
                        // This puts the item back into the visible list when it is seen for the
                        // first time or restored from deleted. It uses base.InsertItem, so the
                        // override does not run again and attach a second event handler.
                        if ((!indexEntityStatus.HasValue) || ((indexEntityStatus.Value & EntityStatus.Deleted) > 0)) {
                            if (this.IsMUN(entity.Status)) {
                                // With no position given, the item is appended at the end.
                                base.InsertItem(pIndex.HasValue ? pIndex.Value : this.Count, item);
                            }
                        }

                        // One modified item + X
                        if ((indexEntityStatus.HasValue) && ((indexEntityStatus.Value & EntityStatus.Modified) > 0)) {
                            // modifiedCount tracks how many visible items have the Modified flag.
                            // The old contribution is removed here and the new one added below, so
                            // a status change keeps the count exact.
                            modifiedCount--;
                        }
                        // New Item + X
                        if (((((TObject)item).Status & EntityStatus.Modified) > 0)) {
                            // Example: an unchanged item becomes modified. The first test does not
                            // fire and this one does, so the count goes from 0 to 1 and Status
                            // gains the Modified flag.
                            modifiedCount++;
                        }
                    }
                }
            }
        }

        #endregion StatusChanged

        #region Overriding of methods from BindingList

        /// <summary>
        /// Every insertion goes through the status logic, so the item is placed in the index or
        /// counted as new according to its own Status.
        /// </summary>
        protected override void InsertItem(int index, TObject item) {

            // Null items are rejected because the status logic reads their Status and Id.
            if(item == null) {
                throw new ArgumentNullException("item");
            }

            // The handler is attached only after the item is applied. Otherwise its own status
            // events could arrive before the list knows the item.
            ApplyStatusChanges(new TObject[] { item }, index);

            ((ISupportStatusChanged)item).StatusChanged += new EventHandler<StatusChangedEventArgs>(Value_StatusChanged);
        }

        protected override void SetItem(int index, TObject item) {
            EntityStatus oldStatus = Status;

            TObject oldItem = default(TObject);
            // Replacing at index == Count has no old item. Purging default(TObject) is then
            // attempted.
            if (index < this.Count) {
                oldItem = this[index];
            }

            // Item wird nur ersetzt, falls es verschiede ist.
            if(oldItem != item) {
                PurgeWithoutRaisingStatusChanged(oldItem);

                // Neues Item in Collections einfügen
                ApplyStatusChanges(new TObject[] { item }, index);

                // Collection-Event anhängen, um Statusänderungen mitzubekommen
                ((ISupportStatusChanged)item).StatusChanged += new EventHandler<StatusChangedEventArgs>(Value_StatusChanged);
            }

            // This passes changedEntities, which is null outside a Merge, so listeners may receive
            // a null entity list.
            if (oldStatus != Status) {
                RaiseStatusChanged(this.changedEntities);
            }
        }

        protected override void RemoveItem(int pIndex) {
            // Removal from a bound grid only flags the entity as deleted. The actual removal
            // happens when the entity raises StatusChanged back to this list.
            TObject item = base[pIndex];

            // Eintrag in der Liste wird nicht gelöscht, es wird lediglich der entsprechende Status auf Deleted gesetzt.
            // Dieser wird entsprechenden Status wird dann im StatusChanged-Ereignis der Liste in die Mengen index und DeletedItems eingefügt.

            item.Status |= EntityStatus.Deleted;
        }

        /// <summary>
        /// Gets the collections of the deleted items of the selection.
        /// </summary>
        /// <value>The deleted items of the selection.</value>
        public IList<TObject> DeletedItems {
            get { return deletedItems; }
        }

        /// <summary>
        /// The whole reset runs under the lock, so a concurrent status update cannot re-add items
        /// to the index halfway through.
        /// </summary>
        protected override void ClearItems() {
            EntityStatus oldStatus = Status;

            // Vom StatusChanged-Event verschiedener Collections abmelden
            lock (syncRoot) {
                // Verzeichnis der in der List enthaltenene Elemente leeren
                index = new Dictionary<TId, GenericPair<TObject, EntityStatus>>();

                // Collection-Event von den CUD-Elementen abkoppeln
                foreach (TObject item in Items) {
                    ((ISupportStatusChanged)item).StatusChanged -= new EventHandler<StatusChangedEventArgs>(Value_StatusChanged);
                }
                // Collection-Event von den delete-Elementen abkoppeln
                foreach (TObject item in DeletedItems) {
                    ((ISupportStatusChanged)item).StatusChanged -= new EventHandler<StatusChangedEventArgs>(Value_StatusChanged);
                }

                // DeleteItems-Collection leeren
                DeletedItems.Clear();

                // Zähler der modifizierten Elemente zurücksetzen
                modifiedCount = 0;

                // CUD-Elemente in der BindingList löschen
                base.ClearItems();
            }

            // Listeners receive null as the entity list on a clear.
            if (oldStatus != Status) {
                RaiseStatusChanged(null);
            }
        }

        #endregion Overriding of methods from BindingList

        #region Implementation of ISupportStatus

        /// <summary>
        /// Gets the status of the bindingList extent.
        /// </summary>
        public EntityStatus Status {
            // The status is built from counters instead of scanning the items. It stays correct
            // only while deletedItems, modifiedCount and index are kept in step by the methods
            // above.
            get {
                EntityStatus status = EntityStatus.Unchanged;

                // Hat die Liste gelöschte Einträge?
                if (deletedItems.Count > 0) {
                    status |= EntityStatus.Deleted;
                }
                // Haben die Einträge in der Liste modifizierte Einträge?
                if (modifiedCount > 0) {
                    status |= EntityStatus.Modified;
                }
                // Ist in der Liste ein NewItem enthalten?
                if (this.Count > index.Count) {
                    status |= EntityStatus.New;
                }
                
                return status;
            }
        }

        /// <summary>
        /// Überprüft, ob interne und von der Basisklasse zurrückgegeben Status der Liste bzw. der enthaltenen Elemente konsistent sind. Die
        /// Methode sollte von Unit-Tests aus aufgerufen werden.
        /// </summary>
        /// <returns></returns>
        public bool CheckStatus() {
            EntityStatus entityStatus = EntityStatus.Unchanged;

            foreach (TObject entity in Items) {
                entityStatus |= entity.Status;
            }

            foreach (TObject entity in DeletedItems) {
                entityStatus |= entity.Status;
            }

            return (entityStatus == Status);
        }

        #endregion Implementation of ISupportStatus

        #region Implementation of IEntityList

        /// <summary>
        /// Non-null only during Merge. While it is set, RaiseStatusChanged buffers changes instead
        /// of raising events.
        /// </summary>
        List<ISupportStatus> changedEntities = null;

        /// <summary>
        /// destination, when given, must match source item for item. Without it, targets are found
        /// by Id in the index, so new items are never matched. Entries without a target are added
        /// only with AddMissing.
        /// </summary>
        public MergeResult Merge(IList destination, IList source, MergeOption mergeOptions, out IList<ConflictingRecords> conflictingRecords) {

            // Zwischenergebnis speichern
            MergeResult result;

            // The lock is held for the whole merge. Status events from merged entities on the same
            // thread enter it again, because Monitor locks are reentrant.
            lock (syncRoot) {

                try {

                    // Vorgabeergebnis
                    result = MergeResult.OK;

                    // Konfliktmenge init
                    conflictingRecords = null;

                    // Collection für geänderte Entwitäten wird von hier aus nachdem alle Entitäten verarbeitet wurden an StatusChanged übergeben
                    this.changedEntities = new List<ISupportStatus>();

                    // Mergen, falls quelle
                    if(source != null) {

                        // Initialisierung der Konfliktmenmge initen, falls gewünscht
                        if((mergeOptions & MergeOption.CheckForConflict) > 0) {
                            // conflictingRecords is created only with CheckForConflict. Without
                            // it, a conflict result would reach Add on a null list.
                            conflictingRecords = new List<ConflictingRecords>();
                        }

                        // Length mismatch is checked before anything is changed, so a bad call
                        // leaves the list untouched.
                        if (destination != null && destination.Count != source.Count) {
                            throw new System.ArgumentException("'destination' and 'source' must be of the same length!");
                        }

                        for (int i = 0; i < source.Count; i++) {
                            object sourceEntity = source[i];
                            object destinationEntity = null;

                            // Falls Ziel = 0 ist, kann dennoch ein Mergen stattfinden, da der Primärschlüssel des Ziel-Elements eventuell in der Liste vorhanden ist

                            if (destination != null) {
                                destinationEntity = destination[i];
                                if (destinationEntity == null) {
                                    throw new System.ArgumentException("There is no matching destination record in 'destination'!");
                                }
                            }
                            else {
                                IProvideId<TId> sourceEntityWithId = sourceEntity as IProvideId<TId>;
                                if (sourceEntityWithId != null) {
                                    GenericPair<TObject,EntityStatus> outValue = null;
                                    if (this.index.TryGetValue(sourceEntityWithId.Id,out outValue)) {
                                        destinationEntity =outValue.Value1;
                                    }
                                }
                            }


                            // Falls korrespondierendes Ziel gefunden wurde
                            if (destinationEntity!=null) {

                                ISupportStatus sourceStatus = sourceEntity as ISupportStatus;
                                // A deleted source purges the target entirely instead of marking
                                // it deleted, as it does when the database already removed the
                                // row.
                                if (sourceStatus != null && sourceStatus.Status == EntityStatus.Deleted) {
                                    Purge(destinationEntity);
                                }
                                else {

                                    // Attribute des Ziel-Records zuweisen
                                    MergeResult rowMergeResult = EntityHelper.Merge(destinationEntity, sourceEntity, mergeOptions);

                                    // Ergebnis dazu verenigen
                                    result |= rowMergeResult;

                                    // Im Konfliktfall hinzufügen
                                    if ((rowMergeResult & MergeResult.Conflict) > 0) {
                                        conflictingRecords.Add(new ConflictingRecords(destinationEntity, sourceEntity));
                                    }
                                }
                            }
                            // Falls kein korrespondierendes Ziel gefunden wurde und Records hinzugefügt werden sollen
                            else if ((mergeOptions & MergeOption.AddMissing)>0) {
                                TObject newItem = AddNew();
                                // Conflict checking is switched off for added items, because a
                                // freshly created item has no local changes to conflict with.
                                result |= EntityHelper.Merge(newItem, sourceEntity, mergeOptions & ~MergeOption.CheckForConflict);
                                EndNew(IndexOf(newItem));
                            }
                        }

                        // The buffer is detached before raising, so RaiseStatusChanged fires the
                        // event instead of adding the entities back into the buffer.
                        IList<ISupportStatus> tmpChangedEntities = this.changedEntities;
                        this.changedEntities = null;

                        if (tmpChangedEntities != null && tmpChangedEntities.Count > 0) {
                            RaiseStatusChanged(tmpChangedEntities);
                        }
                    }
                    else {
                        result = MergeResult.OK;
                    }

                    return result;
                }
                catch (Exception) {
                    throw;
                }
                finally {
                    // The buffer is cleared even on an exception, so later status changes raise
                    // events normally again.
                    this.changedEntities = null;
                }
            }
        }

        /// <summary>
        /// Returns new and modified items of the selection.
        /// </summary>
        /// <param name="newOrModifiedItems">The new or modified entities.</param>
        /// <param name="indexMappings">The mappings.</param>
        /// <param name="itemsToDelete">The items to delete.</param>
        public void GetModifiedEntities(out IList newOrModifiedItems, out IList<int> indexMappings, out IList itemsToDelete) {
            // indexMappings[k] is the list position of newOrModifiedItems[k], so the results can
            // be written back to the right rows after saving.
            newOrModifiedItems = new ArrayList();
            indexMappings = new List<int>();
            // A copy is returned, so callers can purge deleted items while they iterate over it.
            itemsToDelete = new ArrayList((ICollection)this.DeletedItems);

            for (int i = 0; i < this.Count; i++) {
                ISupportStatus entity = (ISupportStatus)Items[i];

                if ((entity.Status & (EntityStatus.New | EntityStatus.Modified)) > 0) {
                    newOrModifiedItems.Add(entity);
                    indexMappings.Add(i);
                }
            }
        }

        #endregion Implementation of IEntityList

        #region Implementation of ISupportPurge

        public void PurgeAllDeleted() {
            // The purge runs on a copy, because Purge removes entries from DeletedItems while it
            // iterates.
            Purge(new ArrayList((ICollection)DeletedItems));
        }

        /// <summary>
        /// Removes the item from the collection without raising an StatusChanged event.
        /// </summary>
        /// <param name="item">The item.</param>
        protected void PurgeWithoutRaisingStatusChanged(object item) {
            // Throws InvalidCastException when the item is not TObject. A null item throws when
            // its Id is read.
            TObject entity = (TObject)item;

            // Element aus verschiedenen Indiz[iert]e[n] löschen.
            index.Remove(entity.Id);
            // Must match the increment in the status logic. The item's current Modified flag is
            // the one that was counted.
            if ((entity.Status & EntityStatus.Modified) > 0) {
                modifiedCount--;
            }
            if (this.Contains(entity)) {
                // base.RemoveItem is used because the override would only mark the item as deleted
                // instead of removing it.
                base.RemoveItem(this.IndexOf(entity));
            }

            // The handler is detached, so a purged entity no longer affects this list when its
            // status changes.
            entity.StatusChanged -= Value_StatusChanged;

            DeletedItems.Remove(entity);
        }

        /// <summary>
        /// Removes an entity from the ViewCollection without rising a change event.
        /// </summary>
        /// <param name="item"></param>
        public void Purge(object item) {
            // Despite the summary, this raises StatusChanged when the aggregate status changes.
            // Only PurgeWithoutRaisingStatusChanged stays silent.
            EntityStatus oldStatus = this.Status;

            PurgeWithoutRaisingStatusChanged(item);

            if (oldStatus != Status) {
                RaiseStatusChanged(new ISupportStatus[] { (ISupportStatus)item });
            }
        }

        /// <summary>
        /// Removes a range of entities from ViewCollection.
        /// </summary>
        /// <param name="items"></param>
        public void Purge(IList items) {
            // One event covers the whole batch instead of one event per item.
            EntityStatus oldStatus = Status;

            List<ISupportStatus> commitedList = new List<ISupportStatus>();

            foreach (object item in items) {
                this.PurgeWithoutRaisingStatusChanged(item);
                commitedList.Add((ISupportStatus)item);
            }

            if (oldStatus != Status) {
                RaiseStatusChanged(commitedList);
            }
        }

        #endregion Implementation of ISupportPurge
    }
}
