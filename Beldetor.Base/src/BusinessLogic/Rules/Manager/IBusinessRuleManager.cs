/*
 * Supplies the business rules registered for an entity type, typed as the requested rule
 * interface.
 */
namespace Beldetor.Base.BusinessLogic.Rules.Manager
{
    using System;
    using System.Collections.Generic;

    public interface IBusinessRuleManager
    {
        IList<TBusinessRule> GetBusinessRulesForType<TBusinessRule>(Type type)
                where TBusinessRule : IBusinessRule;
    }
}
