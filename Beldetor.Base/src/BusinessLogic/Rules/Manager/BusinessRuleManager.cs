/*
 * Stores business rules per entity type and by key, looks them up with optional filters, and
 * validates objects against them. Each exact type has its own ValidationInfo. A lookup for a type
 * also gathers the rules registered on its base classes and interfaces outside namespaces
 * beginning with "System". Every dictionary access runs under syncObject, and rule lists are
 * copied under that lock and then filtered outside it. ValidateObject runs the matching
 * validatable rules on an entity and, when recursive, on its property values, returning a tree of
 * ValidationError objects, or null when nothing fails.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Beldetor.Base.Entities;
using Beldetor.Base.DataAccess.Exceptions;

namespace Beldetor.Base.BusinessLogic.Rules.Manager
{
  public class BusinessRuleManager : IBusinessRuleManager
  {
    #region Attributes

    /// <summary>
    /// Guards both dictionaries and the rule lists inside the ValidationInfo objects they hold.
    /// </summary>
    object syncObject = new object();
    /// <summary>
    /// One entry per exact type, created on registration and also created empty the first time a
    /// type is looked up or validated.
    /// </summary>
    Dictionary<Type, ValidationInfo> validationInfos = new Dictionary<Type, ValidationInfo>();
    /// <summary>
    /// Keys are compared exactly. A later rule with the same key replaces the earlier one here.
    /// </summary>
    Dictionary<string, IBusinessRule> rulesByKey = new Dictionary<string, IBusinessRule>();

    #endregion

    #region IBusinessRuleManager Members

    /// <summary>
    /// Maps a data-access exception to the rule that describes it: the CheckForChildren or
    /// CheckParent rule of the type, or of one of its ancestors, whose ForeignKeyName equals the
    /// exception's Relation. Any other exception type, or no matching rule, gives null.
    /// </summary>
    public IBusinessRule GetBusinessRuleForException(Exception exception, Type type)
    {
      if (exception == null)
        throw new ArgumentNullException("exception");

      if (type == null)
        throw new ArgumentNullException("type");

      if (exception is ChildrenFoundOnDeleteException)
      {
        ChildrenFoundOnDeleteException ChildrenFoundOnDeleteException = (exception as ChildrenFoundOnDeleteException);

        foreach (CheckForChildren checkForChildrenBusinessRule in GetBusinessRulesForType<CheckForChildren>(type))
        {
          if (checkForChildrenBusinessRule.ForeignKeyName == ChildrenFoundOnDeleteException.Relation)
          {
            return checkForChildrenBusinessRule;
          }
        }        
      }
      else if (exception is ParentNotFoundException)
      {
        ParentNotFoundException parentNotFoundException = (exception as ParentNotFoundException);

        foreach (CheckParent checkParentBusinessRule in GetBusinessRulesForType<CheckParent>(type))
        {
          if (checkParentBusinessRule.ForeignKeyName == parentNotFoundException.Relation)
          {
            return checkParentBusinessRule;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Returns null when nothing was registered under the key. A null key makes the dictionary
    /// throw.
    /// </summary>
    public IBusinessRule GetBusinessRuleByKey(string key)
    {
      IBusinessRule foundBusinessRule = null;

      lock (syncObject)
      {
        rulesByKey.TryGetValue(key, out foundBusinessRule);
      }

      return foundBusinessRule;
    }

    /// <summary>
    /// Searches only the rules registered directly on the exact type, not those of its ancestors.
    /// An unknown type gives null without creating an entry.
    /// </summary>
    public IBusinessRule GetBusinessRuleByKeyAndEntityType(string key, Type entityType)
    {
      IBusinessRule foundBusinessRule = null;

      ValidationInfo validationInfo;
      lock (syncObject)
      {
        if (validationInfos.TryGetValue(entityType, out validationInfo))
        {
          foundBusinessRule = validationInfo.GetRuleByKey(key);
        }
      }
      
      return foundBusinessRule;
    }

    /// <summary>
    /// The whole batch is registered under one lock, so readers see either none or all of it. Each
    /// rule goes into its type's ValidationInfo, which may drop it as a duplicate, and is then
    /// indexed by key. A null sequence is ignored.
    /// </summary>
    public void RegisterRules(IEnumerable<IBusinessRule> rules)
    {
      if (rules != null)
      {
        lock (syncObject)
        {
          foreach (IBusinessRule rule in rules)
          {
            ValidationInfo validationInfo;
            if (!validationInfos.TryGetValue(rule.Type, out validationInfo))
            {
              validationInfo = new ValidationInfo(rule.Type);
              validationInfos[rule.Type] = validationInfo;
            }

            validationInfo.AddRule(rule);

            rulesByKey[rule.Key] = rule;
          }
        }
      }
    }

    public void RegisterRule(IBusinessRule rule)
    {
      RegisterRules(new IBusinessRule[] { rule });
    }

    public IList<TBusinessRule> GetBusinessRulesForType<TBusinessRule>(Type type) where TBusinessRule : IBusinessRule
    {
      return GetBusinessRulesForType<TBusinessRule>(type, null, null, null);
    }

    /// <summary>
    /// Passes usePropertyFilter as false, so no property check is applied.
    /// </summary>
    public IList<TBusinessRule> GetBusinessRulesForType<TBusinessRule>(Type type, EntityStatus? statusFilter, IList<string> contextFilter, string currentContextPath) where TBusinessRule : IBusinessRule
    {
      // currentContextPath is passed along but is not used to filter in GetBusinessRules.
      return GetBusinessRules<TBusinessRule>(type, false, null, statusFilter, contextFilter, currentContextPath);
    }

    public IList<TBusinessRule> GetBusinessRulesForProperty<TBusinessRule>(Type type, string propertyFilter, EntityStatus? statusFilter, IList<string> contextFilter, string currentContextPath) where TBusinessRule : IBusinessRule
    {
      return GetBusinessRules<TBusinessRule>(type, true, propertyFilter, statusFilter, contextFilter, currentContextPath);
    }

    /// <summary>
    /// Every filter is optional. A null statusFilter skips the ApplyTo check, a false
    /// usePropertyFilter skips ContainedInContext, and a null contextFilter skips MatchesContext.
    /// With all three unset, every rule of TBusinessRule registered for the type or its ancestors
    /// is returned. The type filter uses "is", so a rule that derives from TBusinessRule counts
    /// too.
    /// </summary>
    public IList<TBusinessRule> GetBusinessRules<TBusinessRule>(Type type, bool usePropertyFilter, string propertyFilter, EntityStatus? statusFilter, IList<string> contextFilter, string currentContextPath) where TBusinessRule : IBusinessRule
    {
      ValidationInfo validationInfo;
      lock (syncObject)
      {
        if (!validationInfos.TryGetValue(type, out validationInfo))
        {
          validationInfo = new ValidationInfo(type);
          validationInfos[type] = validationInfo;
        }
      }

      List<TBusinessRule> resultList = new List<TBusinessRule>();
      foreach (IBusinessRule businessRule in GetRulesLocked(validationInfo))
      {
        if (businessRule is TBusinessRule)
        {
          if ((statusFilter == null || BusinessRuleBase.Matches(businessRule.ApplyTo, (EntityStatus)statusFilter))
            && (!usePropertyFilter || businessRule.ContainedInContext(propertyFilter))
            && (contextFilter == null || businessRule.MatchesContext(contextFilter)))
          {
            resultList.Add((TBusinessRule)businessRule);
          }
        }
      }

      return resultList;
    }

    public ValidationError ValidateObject(object entity)
    {
      return ValidateObject(entity, null, false);
    }

    /// <summary>
    /// Copies the rules under the lock, so callers can enumerate the copy while other threads
    /// register rules.
    /// </summary>
    private List<IBusinessRule> GetRulesLocked(ValidationInfo validationInfo)
    {
      lock (syncObject)
      {
        List<IBusinessRule> rules = new List<IBusinessRule>();
        foreach (IBusinessRule rule in validationInfo.GetRules(validationInfos))
          rules.Add(rule);
        return rules;
      }
    }

    /// <summary>
    /// A fresh alreadyValidated dictionary per call, so results are shared only within one
    /// traversal. Entities are matched by their own Equals and GetHashCode.
    /// </summary>
    public ValidationError ValidateObject(object entity, IList<string> context, bool recursive)
    {
      return ValidateObject(entity, null, null, new Dictionary<object, ValidationError>(), context, recursive);
    }

    private ValidationError ValidateObject(object entity, string relativePath, string pathFromRootToCurrent, Dictionary<object, ValidationError> alreadyValidated, IList<string> context, bool recursive)
    {
      // Nested calls pass only non-null property values, so this check fails only on the top-level
      // entity.
      if (entity == null)
        throw new ArgumentNullException("entity");

      ValidationError validationError;
      
      // An entity is entered in alreadyValidated before its properties are walked, so an object
      // met again on a cycle returns here.
      if (alreadyValidated.TryGetValue(entity, out validationError))
      {
        // A null entry means the object is valid or is still being walked further up the
        // recursion; either way it adds no error here.
        if (validationError == null)
          return null;
        // A cached failure is reissued under the current relativePath, so one object reached
        // through two properties is reported under each property name.
        return new ValidationError(relativePath, entity, validationError.ViolatedRules, validationError.NestedErrors);
      }

      alreadyValidated[entity] = null;

      ValidationInfo validationInfo;

      Type type = entity.GetType();

      lock (syncObject)
      {
        if (!validationInfos.TryGetValue(type, out validationInfo))
        {
          validationInfo = new ValidationInfo(type);
          validationInfos[type] = validationInfo;
        }
      }

      EntityStatus? status = null;

      ISupportStatus isv = (entity as ISupportStatus);
      if (isv != null)
        status = isv.Status;
      
      List<IBusinessRule> rulesAtHand = new List<IBusinessRule>();

      foreach (IBusinessRule businessRule in GetRulesLocked(validationInfo))
      {
        IValidatebleBusinessRule validatableBusinessRule = businessRule as IValidatebleBusinessRule;

        if (validatableBusinessRule != null)
        {
          // An entity without ISupportStatus gives a null status, and the true flag is what
          // decides how the rule matches in that case. A context, if given, keeps the rules
          // that match it.
          if (BusinessRuleBase.Matches(validatableBusinessRule.ApplyTo, status, true)
            && (context == null || validatableBusinessRule.MatchesContext(context)))
          {
            // ApplyRuleIf is an optional per-entity predicate. Only rules that pass it and whose
            // Validate returns false are recorded as violated.
            if (validatableBusinessRule.ApplyRuleIf == null || validatableBusinessRule.ApplyRuleIf(entity))
            {
              if (!validatableBusinessRule.Validate(entity))
              {
                rulesAtHand.Add(validatableBusinessRule);
              }
            }
          }
        }
      }

      {
        List<ValidationError> nestedValidationErrors = new List<ValidationError>();

        // Values whose type's namespace starts with "System", such as strings or framework
        // collections, are still checked against their own rules, but their properties are not
        // walked.
        if (recursive && !entity.GetType().Namespace.StartsWith("System"))
        {
          foreach (PropertyInfo PropertyInfo in entity.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public))
          {
            // Indexers are skipped because they cannot be read without index arguments.
            if (PropertyInfo.GetIndexParameters().Length <= 0)
            {
              if (PropertyInfo.GetValue(entity, null) != null)
              {
                // relativePath is just the property name. pathFromRootToCurrent builds the dotted
                // path, so properties Customer then Address give "Customer.Address", and it is
                // only handed on to deeper calls.
                ValidationError nestedValidationError = ValidateObject(
                  PropertyInfo.GetValue(entity, null), 
                  PropertyInfo.Name,
                  EntityPathItem.Combine(pathFromRootToCurrent, PropertyInfo.Name),
                  alreadyValidated,
                  context, 
                  recursive
                );

                if (nestedValidationError != null)
                {
                  nestedValidationErrors.Add(nestedValidationError);
                }
              }
            }
          }
        }

        if (rulesAtHand.Count > 0 || nestedValidationErrors.Count > 0)
        {
          ValidationError result = new ValidationError(relativePath, entity, rulesAtHand, nestedValidationErrors);
          // Only failures are cached. A valid object keeps its null entry, so later visits return
          // null without running the rules again.
          alreadyValidated[entity] = result;
          return result;
        }
        else
        {
          return null;
        }
      }
    }

    #endregion
  }
}
