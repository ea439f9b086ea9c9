/*
 * Typed merge overload added on top of the untyped IMergeable.
 */
namespace Beldetor.Base.Entities
{
    public interface IMergeable<TObject> : IMergeable
    {
        MergeResult Merge(TObject toMerge, MergeOption mergeOption);
    }
}
