using System;
using System.Collections;
using System.Collections.Generic;

namespace Beldetor.Base.Entities
{
    /// <summary>
    /// Each helper delegates to an interface on the list when it has one, and only some have a
    /// generic fallback.
    /// </summary>
    public static class EntityListHelper
    {
        /// <summary>
        /// Retrieves new or modified items and returns the index mapping
        /// for them from the original list
        /// </summary>
        /// <param name="list"></param>
        /// <param name="newOrModifiedItems"></param>
        /// <param name="indexMappings"></param>
        /// <param name="itemsToDelete"></param>
        public static void GetModifiedEntities(IList list, out IList newOrModifiedItems, out IList<int> indexMappings, out IList itemsToDelete)
        {
            IEntityList unitList = list as IEntityList;
            if (unitList != null)
            {
                unitList.GetModifiedEntities(out newOrModifiedItems, out indexMappings, out itemsToDelete);
            }
            else
            {
                newOrModifiedItems = new ArrayList();
                itemsToDelete = new ArrayList();
                indexMappings = new List<int>();

                // Walking backwards fills indexMappings in descending order, so removing items by
                // those indexes one by one leaves the lower indexes valid. For a list of 5 with
                // items 1 and 3 changed, the mappings are 3 then 1.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    // Every item must implement ISupportStatus, or the cast throws
                    // InvalidCastException.
                    ISupportStatus entity = (ISupportStatus)list[i];

                    // New or Modified wins over Deleted, so an item carrying both flags is
                    // reported as changed and not deleted.
                    if ((entity.Status & (EntityStatus.New | EntityStatus.Modified)) > 0)
                    {
                        newOrModifiedItems.Add(entity);
                        indexMappings.Add(i);
                    }
                    else if ((entity.Status & EntityStatus.Deleted) > 0)
                    {
                        // Deleted items get no index mapping.
                        itemsToDelete.Add(entity);
                    }
                }
            }
        }

        /// <summary>
        /// Purges the specified items (from requested to deleted status)
        /// </summary>
        /// <param name="list"></param>
        /// <param name="items"></param>
        public static void Purge(IList list, IList items)
        {
            // A null items list does nothing; a null list with items present throws.
            if (items != null)
            {
                ISupportPurge supportListPurge = list as ISupportPurge;
                if (supportListPurge != null)
                {
                    supportListPurge.Purge(items);
                }
                else
                {
                    // Remove drops only the first match of each item.
                    foreach (object item in items)
                    {
                        list.Remove(item);
                    }
                }
            }
        }

        /// <summary>
        /// Purges all deleted items
        /// </summary>
        /// <param name="list"></param>
        public static void PurgeAllDeleted(IList list)
        {
            ISupportPurge supportListPurge = list as ISupportPurge;
            if (supportListPurge != null)
            {
                supportListPurge.PurgeAllDeleted();
            }
            else
            {
                // Iterating over a copy keeps the loop valid while items are removed from the list
                // itself.
                foreach (object item in new ArrayList(list))
                {
                    ISupportStatus entity = item as ISupportStatus;
                    // Items without ISupportStatus are never removed.
                    if (entity != null && (entity.Status & EntityStatus.Deleted) > 0)
                    {
                        list.Remove(entity);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the item with the specified id (only if IGetById is implemented,
        /// otherwise an exception is thrown)
        /// </summary>
        /// <param name="list"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool TryGetById(IList list, object id, out object value)
        {
            IGetById getByIdList = list as IGetById;
            if (getByIdList != null)
            {
                return getByIdList.TryGetById(id, out value);
            }
            else
            {
                // Without IGetById this throws instead of returning false.
                throw new ApplicationException("Not implemented yet!");
            }
        }

        /// <summary>
        /// Without IGetById this throws ApplicationException.
        /// </summary>
        public static object GetById(IList list, object id)
        {
            IGetById getByIdList = list as IGetById;
            if (getByIdList != null)
            {
                return getByIdList.GetById(id);
            }
            else
            {
                throw new ApplicationException("Not implemented yet!");
            }
        }

        /// <summary>
        /// Merges a list in another one (the destination)
        /// </summary>
        /// <param name="list"></param>
        /// <param name="destination"></param>
        /// <param name="source"></param>
        /// <param name="mergeOptions"></param>
        /// <param name="conflictingRecords"></param>
        /// <returns></returns>
        public static MergeResult Merge(IList list, IList destination, IList source,
            MergeOption mergeOptions, out IList<ConflictingRecords> conflictingRecords)
        {
            // Only the list argument is checked for IMergeableList; destination and source are
            // passed through as given.
            IMergeableList mergeableList = list as IMergeableList;
            if (mergeableList != null)
            {
                return mergeableList.Merge(destination, source, mergeOptions, out conflictingRecords);
            }
            else
            {
                throw new ApplicationException("Not implemented yet!");
            }
        }
    }
}
