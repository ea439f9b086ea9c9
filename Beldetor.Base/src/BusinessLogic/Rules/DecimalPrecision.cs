using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Beldetor.Base.Entities;

namespace Beldetor.Base.BusinessLogic.Rules
{
    /// <summary>
    /// Business rule to check a value for a Decimal Place Property.
    /// </summary>
    public class DecimalPrecision : PropertyRuleBase, IValidatebleBusinessRule
    {
        // use cached RegEx since we are using this inside loops and we dont want to build the regex everytime.
        private Regex _RegexInstance;

        // Number format matching the pattern: comma as decimal separator, dot as group separator.
        private static readonly NumberFormatInfo _PatternFormat = CreatePatternFormat();

        private static NumberFormatInfo CreatePatternFormat()
        {
            NumberFormatInfo format = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();
            format.NumberDecimalSeparator = ",";
            format.NumberGroupSeparator = ".";
            return format;
        }

        /// <summary>
        /// Creates a new instance of DecimalPrecision class.
        /// </summary>
        /// <param name="key">A business rule associated key</param>
        /// <param name="type">Class type to which this rule is applied to.</param>
        /// <param name="property">Property name to which this rule is applied to.</param>
        /// <param name="applyTo">A combination of EntityStatusCondition that defines when this rule is applied.</param>
        /// <param name="precision">The property decimal place. (ex. a value 2 = 99,99)</param>
        public DecimalPrecision(string key, Type type, string property, EntityStatusCondition applyTo, int precision)
            : this(key, type, property, applyTo, precision, null, null, DisplayFollowsContext, false)
        {
        }

        /// <summary>
        /// Creates a new instance of DecimalPrecision class.
        /// </summary>
        /// <param name="key">A business rule associated key</param>
        /// <param name="type">Class type to which this rule is applied to.</param>
        /// <param name="property">Property name to which this rule is applied to.</param>
        /// <param name="applyTo">A combination of EntityStatusCondition that defines when this rule is applied.</param>
        /// <param name="precision">Property decimal place. (ex. a value 2 = 99,99)</param>
        /// <param name="applyRuleIf">ApplyRuleIf instance. Use this parameter to create conditional business rules.</param>
        /// <param name="errorMessageKey">Specifies a resource key that must be used to read the error message, if null a default error message is used.</param>
        public DecimalPrecision(string key, Type type, string property, EntityStatusCondition applyTo, int precision, ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning)
            : base(key, type, property, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning)
        {
            Precision = precision;
            // The first alternative matches any text holding a character other than a digit, a
            // comma, a dot or a minus sign, so such text passes this rule and is left to other rules.
            // Otherwise the text must be an optional minus sign, digits and dots followed by at most
            // one comma and up to precision digits.
            // With precision 2, "1.234,56" passes and "12,345" fails.
            Pattern = @".*([^0-9,\.\-]).*|^-?([0-9\.])*(,\d{0," + precision + "})?$";
        }

        /// <summary>
        /// Decimal place of value (ex. a value 2 = 99,99)
        /// </summary>
        public int Precision{ get; set; }

        /// <summary>
        /// Regular expression pattern used to validate Decimal Precision
        /// </summary>
        public string Pattern { get; set; }

        /// <summary>
        /// Formats the text for an error messages. (Ex. Replace {0} with property localized name in the passed string)
        /// </summary>
        /// <param name="errorMessage">Error Message to be formatted.</param>
        /// <returns>Returns the formatted error message.</returns>
        protected override string FormatErrorMessage(string errorMessage)
        {
            if (String.IsNullOrEmpty(errorMessage))
            {
                return errorMessage;
            }
            // Only {0} is filled, with Precision; any other placeholder in the message makes
            // String.Format throw FormatException.
            return String.Format(errorMessage, Precision.ToString());
        }

        /// <summary>
        /// Returns a DecimalNumber default error message.
        /// </summary>
        /// <returns>A string with the error message.</returns>
        protected override string GetDefaultErrorMessage()
        {
            return RulesErrorMessages.Numeric;
        }

		/// <summary>
		/// Get the RegEx instance essentially this is a cached entity.
		/// </summary>
		public Regex RegexInstance
		{
			get
			{
				if (_RegexInstance == null)
				{
					// The regex is built lazily on the first read of Pattern and then kept.
					// Setting Pattern or Precision afterwards has no effect on this instance.
					_RegexInstance = new Regex(Pattern);
				}
				return _RegexInstance;
			}
		}

        /// <summary>
        /// Validates an entity.
        /// </summary>
        /// <param name="entity">Entity instance to be validated.</param>
        /// <returns>True if validate is performed.</returns>
        public bool Validate(object entity)
        {
            object value = EntityHelper.GetPropertyValue(entity, Property);
            if (value == null)
            {
                return true;
            }

			// Numeric values are formatted with a comma as decimal separator whatever the current
			// culture is, so they always match the pattern's format.
			return RegexInstance.IsMatch(Convert.ToString(value, _PatternFormat));
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected DecimalPrecision()
            : base()
        {
        }

        /// <summary>
        /// Copy the properties of current instance to the passed one.
        /// </summary>
        /// <param name="target"></param>
        protected void CopyMembersTo(DecimalPrecision target)
        {
            base.CopyMembersTo(target);

            target.Precision = this.Precision;
            // The cached regex is not copied, so a clone builds its own from the copied Pattern.
            target.Pattern = this.Pattern;
        }

        /// <summary>
        /// Clones this rule.
        /// </summary>
        /// <returns>A copy of this rule.</returns>
        protected override object Clone()
        {
            DecimalPrecision clonedRule = new DecimalPrecision();

            this.CopyMembersTo(clonedRule);

            return clonedRule;
        }
    }
}
