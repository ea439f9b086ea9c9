/*
 * Rule kinds as bit flags: Error is 1, Warning 2 and ErrorOrWarning 3; the remaining names are
 * aliases.
 */
namespace Beldetor.Base.BusinessLogic.Rules
{
    public enum RuleType : byte
    {
        Error = 1,
        Warning = 2,
        ErrorOrWarning = Error | Warning,
        Rule = Error,
        BussinessRule = Error,
        ValidationErrorRule = Error,
        AllKind = ErrorOrWarning
    }
}
