/*
 * Removes deleted items, either all of them or a given list.
 */
namespace Beldetor.Base.Entities
{
    using System.Collections;

    public interface ISupportPurge
    {
        void PurgeAllDeleted();
        void Purge(IList items);
    }
}
