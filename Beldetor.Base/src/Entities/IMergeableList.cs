/*
 * Merges a source list into a destination list and returns conflicting records through an out
 * parameter.
 */
namespace Beldetor.Base.Entities
{
    using System.Collections;
    using System.Collections.Generic;

    public interface IMergeableList
    {
        MergeResult Merge(IList destination, IList source, MergeOption mergeOptions, out IList<ConflictingRecords> conflictingRecords);
    }
}
