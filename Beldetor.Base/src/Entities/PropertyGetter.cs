/*
 * Reads a property value from a component as an object.
 */
namespace Beldetor.Base.Entities
{
    public delegate object PropertyGetter<TComponentType>(TComponentType component);
}
