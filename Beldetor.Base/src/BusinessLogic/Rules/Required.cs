/*
 * A property rule that passes when the named property's value, read through EntityHelper, is not
 * null. Its default text is the generic required-field message.
 */
using System;
using System.Collections.Generic;
using Beldetor.Base.Entities;

namespace Beldetor.Base.BusinessLogic.Rules
{
    /// <summary>The property must have a value (not null).</summary>
    public class Required : PropertyRuleBase, IValidatebleBusinessRule
    {
        public Required(string key, Type type, string property, EntityStatusCondition applyTo)
            : base(key, type, property, applyTo) { }

        public Required(string key, Type type, string property, EntityStatusCondition applyTo, ApplyRuleIf applyRuleIf)
            : base(key, type, property, applyTo, applyRuleIf) { }

        public Required(string key, Type type, string property, EntityStatusCondition applyTo,
            ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning)
            : base(key, type, property, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning) { }

        protected Required() { }

        public virtual bool Validate(object entity)
        {
            // Only null fails: an empty string or a zero counts as a value.
            return EntityHelper.GetPropertyValue(entity, Property) != null;
        }

        protected override string GetDefaultErrorMessage()
        {
            // Used only when no other message applies; the text follows
            // RulesErrorMessages.Culture.
            return RulesErrorMessages.Required;
        }

        /// <summary>
        /// Creates an empty Required through the protected constructor and copies the inherited
        /// members into it.
        /// </summary>
        protected override object Clone()
        {
            Required result = new Required();
            CopyMembersTo(result);
            return result;
        }
    }
}
