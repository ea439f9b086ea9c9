/*
 * Forms a tree of validation results. Each node names an entity, or its type and id, the rules it
 * broke, and child nodes for nested objects. Rules are gathered recursively by type. The static
 * helpers accept a null node, so a validation result can be passed to them directly.
 */
using System;
using System.Collections.Generic;

namespace Beldetor.Base.BusinessLogic.Rules
{
    /// <summary>
    /// Rules an entity violates, with the errors of its nested objects; null stands for "no errors".
    /// </summary>
    public class ValidationError
    {
        public ValidationError()
        {
            // Both lists start empty, so AddViolatedRule and the queries work on a new object.
            ViolatedRules = new List<IBusinessRule>();
            NestedErrors = new List<ValidationError>();
        }

        public ValidationError(string relativePath, object entity, IList<IBusinessRule> violatedRules, IList<ValidationError> nestedErrors)
        {
            RelativePath = relativePath;
            Entity = entity;
            // Uses the runtime type, so a subclass instance reports the subclass.
            EntityType = entity == null ? null : entity.GetType();
            // Null lists are replaced by empty ones.
            ViolatedRules = violatedRules ?? new List<IBusinessRule>();
            NestedErrors = nestedErrors ?? new List<ValidationError>();
        }

        /// <summary>For an entity known only by type and id (e.g. after a failed delete).</summary>
        public ValidationError(string relativePath, Type entityType, object id, IList<IBusinessRule> violatedRules, IList<ValidationError> nestedErrors)
            : this(relativePath, null, violatedRules, nestedErrors)
        {
            // Set after the chained constructor, which left EntityType null because it was given
            // no entity.
            EntityType = entityType;
            Id = id;
        }

        public string RelativePath { get; set; }
        public object Entity { get; set; }
        public Type EntityType { get; set; }
        public object Id { get; set; }
        public IList<IBusinessRule> ViolatedRules { get; set; }
        public IList<ValidationError> NestedErrors { get; set; }

        public void AddViolatedRule(IBusinessRule rule)
        {
            // The list setter is public and may have been set to null.
            if (ViolatedRules == null)
                ViolatedRules = new List<IBusinessRule>();
            ViolatedRules.Add(rule);
        }

        /// <summary>Violated rules of the given type, here and in the nested errors.</summary>
        public IList<IBusinessRule> GetViolatedRules(RuleType ruleType)
        {
            // Builds a fresh list on each call, depth first: this node's rules, then each nested
            // node's rules in order.
            List<IBusinessRule> result = new List<IBusinessRule>();
            if (ViolatedRules != null)
                foreach (IBusinessRule rule in ViolatedRules)
                    if (rule.MatchesType(ruleType))
                        result.Add(rule);
            // Null children are skipped.
            if (NestedErrors != null)
                foreach (ValidationError nested in NestedErrors)
                    if (nested != null)
                        result.AddRange(nested.GetViolatedRules(ruleType));
            return result;
        }

        public bool HasErrors()
        {
            return HasErrors(this);
        }

        public static bool HasErrors(ValidationError validationError)
        {
            return HasViolatedRules(validationError, RuleType.Error);
        }

        public static bool HasWarnings(ValidationError validationError)
        {
            return HasViolatedRules(validationError, RuleType.Warning);
        }

        public static bool HasViolatedRules(ValidationError validationError, RuleType ruleType)
        {
            // A null node has no violated rules of any type.
            return validationError != null && validationError.GetViolatedRules(ruleType).Count > 0;
        }
    }
}
