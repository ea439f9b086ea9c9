/*
 * Writes a typed value into a property of a component.
 */
using Beldetor.Base.Entities;

namespace Beldetor.Base.Entities
{
    public delegate void PropertySetter<TComponentType, TValue>(TComponentType component, TValue value);
}
