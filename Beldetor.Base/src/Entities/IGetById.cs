/*
 * Lookups by identifier, untyped and generic, each with a Try form returning success plus an out
 * value.
 */
namespace Beldetor.Base.Entities
{
    public interface IGetById
    {
        bool TryGetById(object id, out object value);
        object GetById(object id);
    }

    public interface IGetById<TObject, TId>
    {
        bool TryGetById(TId id, out TObject value);
        TObject GetById(TId id);
    }
}
