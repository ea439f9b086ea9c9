/*
 * Merges another object into this one and reports the outcome.
 */
namespace Beldetor.Base.Entities
{
    public interface IMergeable
    {
        MergeResult Merge(object toMerge, MergeOption mergeOption);
    }
}
