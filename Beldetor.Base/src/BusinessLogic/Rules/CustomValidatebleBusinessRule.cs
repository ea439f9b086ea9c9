/*
 * Adds a check supplied as a delegate to the custom rule, so callers can validate entities without
 * writing a new rule class.
 */
using System;
using System.Collections.Generic;
using System.Resources;

namespace Beldetor.Base.BusinessLogic.Rules
{
    /// <summary>A custom rule whose check is a delegate; its message is the resource named by the key.</summary>
    public class CustomValidatebleBusinessRule : CustomBusinessRule, IValidatebleBusinessRule
    {
        private ValidateDelegate validate;

        public CustomValidatebleBusinessRule(string key, Type type, IList<string> context, EntityStatusCondition applyTo, ValidateDelegate validate, ResourceManager defaultResourceManager)
            : base(key, type, context, applyTo, defaultResourceManager)
        {
            this.validate = validate;
        }

        protected CustomValidatebleBusinessRule() { }

        public bool Validate(object entity)
        {
            // The entity goes to the delegate unchanged, and its result is the rule's outcome.
            return validate(entity);
        }

        protected override object Clone()
        {
            CustomValidatebleBusinessRule result = new CustomValidatebleBusinessRule();
            CopyMembersTo(result);
            // CopyMembersTo stops at CustomBusinessRule's members, so the delegate is copied here;
            // both rules then share the same delegate object.
            result.validate = validate;
            return result;
        }
    }
}
