using System;
using System.Collections.Generic;
using Beldetor.Base.Entities;

namespace Beldetor.Base.BusinessLogic.Rules {
    public class AllOrNothing : BusinessRuleBase, IValidatebleBusinessRule {
        
        #region Constructors
        public AllOrNothing(string key, Type type, IList<string> context, EntityStatusCondition applyTo, ApplyRuleIf applyRuleIf) 
            : this(key, type, context, applyTo, applyRuleIf, null, DisplayFollowsContext, false) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AllOrNothing"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="type">The type.</param>
        /// <param name="context">One of the elements in context is enough to invalidate all the others.</param>
        /// <param name="applyTo">The apply to.</param>
        public AllOrNothing(string key, Type type, IList<string> context, EntityStatusCondition applyTo, ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning) 
            : base(key, type, context, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning) {
        }

        public AllOrNothing(string key, Type type, IList<string> context, EntityStatusCondition applyTo)
            : this(key, type, context, applyTo, null) {
        }
        #endregion

        #region Init/Destroy


        #endregion

        #region Properties & Indexer


        #endregion

        #region Methods
        protected override string GetDefaultErrorMessage() {
            return RulesErrorMessages.AllOrNothing;
        }

        /// <summary>
        /// Validates the specified object.
        /// </summary>
        /// <param name="entity">The object.</param>
        /// <returns>
        /// 	<c>true</c> if the specified object is valid; otherwise, <c>false</c>.
        /// </returns>
        public bool Validate(object entity) {
            // Null means that no property has been seen yet.
            bool? hasValue = null;
            foreach (string prop in context) {
                bool valueCheck = (Beldetor.Base.Entities.EntityHelper.GetPropertyValue(entity, prop)
                    != null);
                if (hasValue.HasValue) {
                    if (!hasValue.Value.Equals(valueCheck)) {
                        return false;
                    }
                } else {
                    hasValue = valueCheck;
                }
            }
            return true;
        }

        protected AllOrNothing()
            : base() {
        }

        protected override object Clone() {
            AllOrNothing newInstance = new AllOrNothing();
            this.CopyMembersTo(newInstance);
            return newInstance;
        }
        #endregion

        #region EventHandler


        #endregion

        #region Helper


        #endregion
    }

}
