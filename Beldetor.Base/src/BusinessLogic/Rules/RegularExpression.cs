using System;
using System.Collections.Generic;
using Beldetor.Base.Utils;
using System.Text.RegularExpressions;
using Beldetor.Base.Entities;

namespace Beldetor.Base.BusinessLogic.Rules {
    /// <summary>
    /// Represents a regular expression rule.
    /// </summary>    
    public class RegularExpression : PropertyRuleBase, IValidatebleBusinessRule {
        #region Constructors
        public RegularExpression(string key, Type type, string property, EntityStatusCondition applyTo, string pattern)
            : this(key, type, property, applyTo, pattern, null) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegularExpression"/> class.
        /// </summary>
        /// <param name="key">The key associated with this rule.</param>
        /// <param name="type">The type of business object tested by this rule.</param>
        /// <param name="property">The property that is verified by this rule.</param>
        /// <param name="applyTo">What states the target entity must have so that this rule is applicable.</param>
        /// <param name="pattern">The regular expression against which the value for the property is validated.</param>
        public RegularExpression(string key, Type type, string property, EntityStatusCondition applyTo, string pattern,
            ApplyRuleIf applyRuleIf)
            : this(key, type, property, applyTo, pattern, applyRuleIf, null, DisplayFollowsContext, false) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegularExpression"/> class.
        /// </summary>
        /// <param name="key">The key associated with this rule.</param>
        /// <param name="type">The type of business object tested by this rule.</param>
        /// <param name="property">The property that is verified by this rule.</param>
        /// <param name="applyTo">What states the target entity must have so that this rule is applicable.</param>
        /// <param name="pattern">The regular expression against which the value for the property is validated.</param>
        public RegularExpression(string key, Type type, string property, EntityStatusCondition applyTo, string pattern, 
            ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning)
            : base(key, type, property, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning) {
            // A null pattern is rejected here rather than when the regex is first compiled lazily.
            if (pattern == null) {
                throw new ArgumentNullException("pattern");
            }

            this.pattern = pattern;
        }
        #endregion

        #region Fields

        /// <summary>
        /// The regex instance used internally.
        /// </summary>
        private Regex _RegexInstance;

        
        private string pattern;
        #endregion

        #region Properties

        /// <summary>
        /// Gets RegexInstance.
        /// </summary>
        public Regex RegexInstance {
            get {
                // The regex is compiled on first use and then cached. An invalid pattern throws
                // ArgumentException at that point, not at construction.
                if (_RegexInstance == null) {
                    _RegexInstance = new Regex(this.Pattern);
                }
                return _RegexInstance;
            }
        }

        /// <summary>
        /// Gets the pattern.
        /// </summary>
        /// <value>The pattern.</value>
        public string Pattern {
            get { return this.pattern; }
        }

        #endregion

        #region IValidationbleBusinessRule Members
        public bool Validate(object entity) {
            object val = Beldetor.Base.Entities.EntityHelper.GetPropertyValue(entity, Property);
            if (val == null) {
                return true; // the validity of null values is determined by the presence or absence of the Required Rule
            }

            // Non-string values are matched through ToString, which depends on the current culture
            // for numbers and dates. Without ^ and $ anchors, the pattern matches any substring.
            return RegexInstance.IsMatch(val.ToString());
        }
        #endregion

        #region helper
        protected override string FormatErrorMessage(string errorMessage) {
            if (string.IsNullOrEmpty(errorMessage)) {
                // base method return error message unchanged
                return errorMessage;
            }

            // The error message is supposed to be a format string, so we pass the escaped pattern as the first parameter
            return string.Format(errorMessage,
                Pattern.Replace("{", "{{").Replace("}", "}}"));
        }
        protected override string GetDefaultErrorMessage() {
            return RulesErrorMessages.Regex;
        }

        protected RegularExpression() {
        }

        protected void CopyMembersTo(RegularExpression target) {
            base.CopyMembersTo(target);
            // The cached regex is not copied, so a clone compiles its own instance on first use.
            target.pattern = this.pattern;
        }

        protected override object Clone() {
            RegularExpression newInstance = new RegularExpression();
            this.CopyMembersTo(newInstance);
            return newInstance;
        }
        #endregion
    }
}
