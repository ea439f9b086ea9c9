using System;
using System.Collections.Generic;
using System.Text;
using Beldetor.Base.Entities;

namespace Beldetor.Base.BusinessLogic.Rules {
    
    public class PropertyInRange : PropertyRuleBase, IValidatebleBusinessRule {

        #region Constructors
        public PropertyInRange(string key, Type type, string property, EntityStatusCondition applyTo,
            IComparable minimumValue, bool includingMinimumValue, IComparable maximumValue, bool includingMaximumValue)
            : this(key, type, property, applyTo, minimumValue, includingMinimumValue, maximumValue, includingMaximumValue, null) {
        }

        public PropertyInRange(string key, Type type, string property, EntityStatusCondition applyTo,
            IComparable minimumValue, bool includingMinimumValue, IComparable maximumValue, bool includingMaximumValue, ApplyRuleIf applyRuleIf) 
            : this(key, type, property, applyTo, minimumValue, includingMinimumValue, maximumValue, includingMaximumValue, applyRuleIf, null, DisplayFollowsContext, false) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyInRange"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="type">The type.</param>
        /// <param name="property">The property.</param>
        /// <param name="applyTo">The apply to.</param>
        /// <param name="minimumValue">The minimum value.</param>
        /// <param name="includingMinimumValue">if set to <c>true</c>
        /// value must greater than or equal to the minimum; otherwise, value must be
        /// greater than the minimum..</param>
        /// <param name="maximumValue">The maximum value.</param>
        /// <param name="includingMaximumValue">if set to <c>true</c>
        /// value must less than or equal to the maximum; otherwise, value must be
        /// less than the maximum.</param>
        /// <param name="applyRuleIf">The apply rule if.</param>
        public PropertyInRange(string key, Type type, string property, EntityStatusCondition applyTo, 
            IComparable minimumValue, bool includingMinimumValue, IComparable maximumValue, bool includingMaximumValue,
            ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning)
            : base(key, type, property, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning) {
            this.minimumValue = minimumValue;
            this.includingMinimumValue = includingMinimumValue;
            this.maximumValue = maximumValue;
            this.includingMaximumValue = includingMaximumValue;
        }
        #endregion

        #region Fields
        private bool includingMinimumValue;
        private bool includingMaximumValue;
        private IComparable minimumValue;
        private IComparable maximumValue;
        #endregion

        #region Properties & Indexer
        public bool IncludingMinimumValue {
            get { return includingMinimumValue; }
        }
        public bool IncludingMaximumValue {
            get { return includingMaximumValue; }
        }
        public IComparable MinimumValue {
            get { return minimumValue; }
        }
        public IComparable MaximumValue {
            get { return maximumValue; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// A null value, or a null bound, is not checked, so null passes and a rule with both
        /// bounds null always passes.
        /// </summary>
        public bool Validate(object entity) {
            IComparable val = Beldetor.Base.Entities.EntityHelper.GetPropertyValue<IComparable>(entity, Property);
            
            if (val != null) {
                if (minimumValue != null) {
                    // The comparison is made on the value's own CompareTo, so the bound must be of
                    // a type that value accepts; an Int32 value against a Decimal bound makes
                    // CompareTo throw.
                    int minCheck = val.CompareTo(minimumValue);
                    if (minCheck < 0) {
                        // below the lower bound
                        return false;
                    }

                    // if we donot include the limit value, fail if equals
                    if (!IncludingMinimumValue && minCheck == 0) {
                        return false;
                    }
                }

                if (maximumValue != null) {
                    int maxCheck = val.CompareTo(maximumValue);
                    if (maxCheck > 0) {
                        // above the upper limit
                        return false;
                    }

                    // if we donot include the limit value, fail if equals
                    if (!IncludingMaximumValue && maxCheck == 0) {
                        return false;
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// The format string receives the minimum as {0} and the maximum as {1}; a null bound is
        /// formatted as an empty string.
        /// </summary>
        protected override string FormatErrorMessage(string errorMessage) {
            if (string.IsNullOrEmpty(errorMessage)) {
                // base method return error message unchanged
                return errorMessage;
            }

            // The error message is supposed to be a format string, so we pass arguments to it
            return string.Format(errorMessage, this.MinimumValue, this.MaximumValue);
        }

        /// <summary>
        /// The resource key is built from the bound kinds, for example "PropertyInRangeInclExcl"
        /// for an inclusive minimum with an exclusive maximum, or "PropertyInRangeNoneIncl" when
        /// there is no minimum. There are nine combinations, each of which needs a resource entry.
        /// </summary>
        protected override string GetDefaultErrorMessage() {
            System.Text.StringBuilder bldr = new StringBuilder("PropertyInRange");
            if (MinimumValue == null) {
                bldr.Append("None");
            } else {
                if (IncludingMinimumValue) {
                    bldr.Append("Incl");
                } else {
                    bldr.Append("Excl");
                }
            }

            if (MaximumValue == null) {
                bldr.Append("None");
            } else {
                if (IncludingMaximumValue) {
                    bldr.Append("Incl");
                } else {
                    bldr.Append("Excl");
                }
            }

            return RulesErrorMessages.ResourceManager.GetString(bldr.ToString());
        }

        protected PropertyInRange() {
        }

        /// <summary>
        /// Every field added to this class must also be copied here, or Clone will silently drop
        /// it.
        /// </summary>
        protected void CopyMembersTo(PropertyInRange target) {
            base.CopyMembersTo(target);

            target.minimumValue = this.MinimumValue;
            target.maximumValue = this.MaximumValue;
            target.includingMaximumValue = this.IncludingMaximumValue;
            target.includingMinimumValue = this.IncludingMinimumValue;
        }

        protected override object Clone() {
            PropertyInRange newInstance = new PropertyInRange();
            this.CopyMembersTo(newInstance);
            return newInstance;
        }
        #endregion

    }
    
}
