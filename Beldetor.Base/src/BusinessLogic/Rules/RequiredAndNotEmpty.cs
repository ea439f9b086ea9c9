/*
 * Business rule that fails when the configured property of an entity is null or an empty string,
 * and passes otherwise. It reuses the Required base for key, type, context and message handling,
 * and overrides only the check and its default message.
 */
using Beldetor.Base.Entities;

namespace Beldetor.Base.BusinessLogic.Rules
{
    public class RequiredAndNotEmpty : Required
    {
        /// <summary>
        /// Shorter constructor: passes a null error message key, DisplayFollowsContext as the
        /// display context and false for isWarning, so the rule reports as an error.
        /// </summary>
        public RequiredAndNotEmpty(string key,
                                                                System.Type type,
                                                                string property,
                                                                EntityStatusCondition applyTo,
                                                                ApplyRuleIf applyRuleIf)
            : this(key, type, property, applyTo, applyRuleIf, null, DisplayFollowsContext, false)
        { }

        public RequiredAndNotEmpty(string key,
                                                                System.Type type,
                                                                string property,
                                                                EntityStatusCondition applyTo,
                                                                ApplyRuleIf applyRuleIf,
                                                                string errorMessageKey,
                                                                System.Collections.Generic.IList<string> displayContext,
                                                                bool isWarning)
            : base(key, type, property, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning)
        { }

        public override bool Validate(object entity)
        {
            // Reads the value named by Property through EntityHelper, so the rule works on any
            // entity type.
            object entityId = EntityHelper.GetPropertyValue(entity, Property);

            if (entityId == null)
            {
                return false;
            }

            // Only a zero-length string fails here: " " passes, and non-string values such as 0
            // pass too, because string.Equals(object) is false for them.
            return (string.Empty.Equals(entityId)) ? false : true;
        }

        protected override string GetDefaultErrorMessage()
        {
            return RulesErrorMessages.RequiredAndNotEmpty;
        }
    }
}
