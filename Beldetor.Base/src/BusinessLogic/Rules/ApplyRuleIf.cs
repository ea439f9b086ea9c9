/*
 * Predicate deciding whether a rule should run for a given item.
 */
namespace Beldetor.Base.BusinessLogic.Rules
{
    public delegate bool ApplyRuleIf(object item);
}
