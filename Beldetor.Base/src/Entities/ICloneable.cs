/*
 * Own cloning contract, declared in this namespace rather than System.
 */
namespace Beldetor.Base.Entities
{
    public interface ICloneable
    {
        object Clone();
    }
}
