/*
 * Contract that each business rule exposes: the entity type and statuses it applies to, the
 * properties it covers (its context), its error or warning message, and an optional ApplyRuleIf
 * predicate; MatchesType lets callers filter rules by RuleType.
 */
namespace Beldetor.Base.BusinessLogic.Rules
{
    using System;
    using System.Collections.Generic;
    using System.Resources;

    public interface IBusinessRule
    {
        bool IsWarning { get; }
        EntityStatusCondition ApplyTo { get; }
        IList<string> GetContext();
        IList<string> GetDisplayContext();
        bool MatchesContext(IList<string> contextToCompare);
        bool ContainedInContext(string property);
        Type Type { get; }
        string Key { get; }
        string ErrorMessageKey { get; }
        string GetErrorMessage();
        string GetErrorMessage(ResourceManager resourceManager);
        ApplyRuleIf ApplyRuleIf { get; }
        IList<string> GetDisplayContextResolved();
        string ErrorMessageKeyResolved { get; }
        bool MatchesType(RuleType ruleType);
    }
}
