using System;

namespace Beldetor.Base.BusinessLogic.Rules
{
    /// <summary>Marks an ApplyRuleIf method whose answer does not depend on the entity passed.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class EntityAgnosticAttribute : Attribute
    {
    }
}
