using System;
using System.Collections.Generic;
using Beldetor.Base.Entities;

namespace Beldetor.Base.BusinessLogic.Rules
{
    /// <summary>
    /// Check if Date have no time component.
    /// </summary>
    public class DateOnly : PropertyRuleBase, IValidatebleBusinessRule
    {
        /// <summary>
        /// Creates a new instance of DateOnly class.
        /// </summary>
        /// <param name="key">A business rule associated key</param>
        /// <param name="type">Class type to which this rule is applied to.</param>
        /// <param name="property">Property name to which this rule is applied to.</param>
        /// <param name="applyTo">A combination of EntityStatusCondition that defines when this rule is applied.</param>
        public DateOnly(string key, Type type, string property, EntityStatusCondition applyTo)
            : this(key, type, property, applyTo, null, null, DisplayFollowsContext, false)
        {
        }

        /// <summary>
        /// Creates a new instance of DateOnly class.
        /// </summary>
        /// <param name="key">A business rule associated key</param>
        /// <param name="type">Class type to which this rule is applied to.</param>
        /// <param name="property">Property name to which this rule is applied to.</param>
        /// <param name="applyTo">A combination of EntityStatusCondition that defines when this rule is applied.</param>
        /// <param name="applyRuleIf">ApplyRuleIf instance. Use this parameter to create conditional business rules.</param>
        /// <param name="errorMessageKey">Specifies a resource key that must be used to read the error message, if null a default error message is used.</param>
        public DateOnly(string key, Type type, string property, EntityStatusCondition applyTo, ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning)
            : base(key, type, property, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning)
		{
		}

		/// <summary>
		/// Default error message for DateOnly rule.
		/// </summary>
		/// <returns>Returns a string with the error message.</returns>
		protected override string GetDefaultErrorMessage()
		{
			return RulesErrorMessages.Date;
		}

        /// <summary>
        /// Validates an entity based on current rule.
        /// </summary>
        /// <param name="entity">Entity instance to be validated.</param>
        /// <returns>True if validate is performed.</returns>
        public bool Validate(object entity)
        {
            object value = EntityHelper.GetPropertyValue(entity, Property);
            if (value == null)
            {
                // A null value passes this rule; a required-value rule has to be added separately.
                return true;
            }

            // The cast throws InvalidCastException if the property holds anything but a DateTime
            // or a boxed nullable DateTime.
            DateTime date = (DateTime)value;

            // Each component is non-negative, so the sum is zero only when all four are zero; for
            // example 00:00:00.001 sums to 1 and fails. Ticks below one millisecond are not
            // checked.
            return (date.Hour + date.Minute + date.Second + date.Millisecond) == 0;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected DateOnly(): base()
        {
        }

        /// <summary>
        /// Clones this rule.
        /// </summary>
        /// <returns>A copy of this rule.</returns>
        protected override object Clone()
        {
            // Only base members are copied, because this rule keeps no state of its own.
            DateOnly clonedRule = new DateOnly();

            this.CopyMembersTo(clonedRule);

            return  clonedRule;
        }
    }
}
