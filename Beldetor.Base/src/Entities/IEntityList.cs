/*
 * Splits a list into new or modified items with index mappings, and items to delete.
 */
namespace Beldetor.Base.Entities
{
    using System.Collections;
    using System.Collections.Generic;

    public interface IEntityList
    {
        void GetModifiedEntities(out IList newOrModifiedItems, out IList<int> indexMappings, out IList itemsToDelete);
    }
}
