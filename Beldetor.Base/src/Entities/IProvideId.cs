/*
 * Typed identifier that also exposes an untyped form through IProvideUntypedId.
 */
namespace Beldetor.Base.Entities
{
    public interface IProvideId<TId> : IProvideUntypedId
    {
        TId Id { get; set; }
    }
}
