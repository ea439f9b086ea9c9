/*
 * Identifier readable and writable as a plain object.
 */
namespace Beldetor.Base.Entities
{
    public interface IProvideUntypedId
    {
        object UntypedId { get; set; }
    }
}
