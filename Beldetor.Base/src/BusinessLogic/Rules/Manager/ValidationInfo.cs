/*
 * Holds the rules registered for one type, together with that type's interfaces and base classes
 * outside namespaces beginning with "System". Keeping those ancestors lets a rule lookup add the
 * rules registered on them. Adding a rule with the same key (ignoring case), the same type and a
 * matching context is silently skipped.
 */
using System;
using System.Collections.Generic;

namespace Beldetor.Base.BusinessLogic.Rules.Manager
{
  public class ValidationInfo
  {
    IList<IBusinessRule> rules;
    IList<Type> baseTypes;

    public Type Type
    {
      get;
      private set;
    }

    public ValidationInfo(Type type)
    {
      rules = new List<IBusinessRule>();

      this.Type = type;

      baseTypes = new List<Type>();

      // Interfaces are listed first, then base classes from nearest to farthest; GetRules appends
      // ancestor rules in this order after the type's own rules.
      foreach (Type i in type.GetInterfaces())
      {
        if (!i.Namespace.StartsWith("System"))
          baseTypes.Add(i);
      }

      for (Type bt = type.BaseType; bt != null; bt = bt.BaseType)
      {
        if (!bt.Namespace.StartsWith("System"))
          baseTypes.Add(bt);
      }
    }

    public void AddRule(IBusinessRule rule)
    {
      if (!ExistsSameRule(rule))
      {
        rules.Add(rule);
      }
    }

    private bool ExistsSameRule(IBusinessRule ruleToCompare)
    {
      bool exists = false;

      if (rules != null)
      {
        foreach(IBusinessRule itRule in rules)
        {
          if (
            ruleToCompare.Key.Equals(itRule.Key, StringComparison.CurrentCultureIgnoreCase)
            && ruleToCompare.Type == itRule.Type
            && ruleToCompare.MatchesContext(itRule.GetContext())
          )
          {
            exists = true;
            break;
          }
        }
      }

      return exists;
    }

    public IBusinessRule GetRuleByKey(string ruleKey)
    {
      // The key comparison here is exact, whereas ExistsSameRule ignores case.
      return ((List<IBusinessRule>)rules).Find(delegate(IBusinessRule x)
      {
        return x.Key == ruleKey;
      });
    }

    /// <summary>
    /// Ancestor rules are read at call time, so rules registered on a base class after this object
    /// was created still apply. An ancestor with no ValidationInfo adds nothing, and a null
    /// dictionary gives only the type's own rules.
    /// </summary>
    public IList<IBusinessRule> GetRules(IDictionary<Type, ValidationInfo> validationInfos)
    {
      List<IBusinessRule> result = new List<IBusinessRule>(this.rules);

      if (validationInfos != null)
      {
        foreach (Type bt in baseTypes)
        {
          ValidationInfo validationInfo;
          if (validationInfos.TryGetValue(bt, out validationInfo))
          {
            result.AddRange(validationInfo.rules);
          }
        }
      }
      return result;
    }
  }
}
