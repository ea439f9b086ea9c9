using System;
using System.Collections.Generic;
using System.Text;

using Beldetor.Base.Entities;

namespace Beldetor.Base.BusinessLogic.Rules {

    /// <summary>
    /// Validiert ein Objekt, ob es eine <c>Property</c> mit einem konstanten Value entspricht.
    /// </summary>
    public class ComparePropertyToValue : CompareBase, IValidatebleBusinessRule {
        
        private object compareValue;

        /// <summary>
        /// Erzeugt eine neue <see cref="Beldetor.Base.BusinessLogic.Rules.ComparePropertyToValue">ComparePropertyToValue</see>-Instanz.
        /// </summary>
        /// <param name="key">The name for the business rule. The name should be unique for any rules assigned to the same
        /// business object. This key can also be used to retrieve a particular business rule, if needed.
        /// The key cannot be <c>null</c> or only white spaces.</param>
        /// <param name="type">Specifies the type of business object to which this rule will apply.</param>
        /// <param name="property">Name of the property that is being compared.</param>
        /// <param name="applyTo">Determines whether this rule applies to objects in the foreground or background or both.</param>
        /// <param name="compareValue">The compare value. The value must be comparable to the property that should be compared.</param>
        /// <param name="op">Comparison operator.</param>
        /// <exception cref="System.ArgumentNullException"><c>key</c> is a <c>null</c> reference (<c>Nothing</c> in Visual Basic).</exception>
        /// <exception cref="System.ArgumentException"><c>key</c> is an empty string (""). -or- <paramref name="property" /> is null or empty</exception>
        public ComparePropertyToValue(string key, Type type, string property, EntityStatusCondition applyTo,
                                        IComparable compareValue, CompareOperator op) 
            : this(key, type, property, applyTo, compareValue, op, null) {
        }
        
        /// <summary>
        /// Erzeugt eine neue <see cref="Beldetor.Base.BusinessLogic.Rules.ComparePropertyToValue">ComparePropertyToValue</see>-Instanz.
        /// </summary>
        /// <param name="key">The name for the business rule. The name should be unique for any rules assigned to the same
        /// business object. This key can also be used to retrieve a particular business rule, if needed.
        /// The key cannot be <c>null</c> or only white spaces.</param>
        /// <param name="type">Specifies the type of business object to which this rule will apply.</param>
        /// <param name="property">Name of the property that is being compared.</param>
        /// <param name="applyTo">Determines whether this rule applies to objects in the foreground or background or both.</param>
        /// <param name="compareValue">The compare value. The value must be comparable to the property that should be compared.</param>
        /// <param name="op">Comparison operator.</param>
        /// <param name="applyRuleIf">Specifies a delegate to determine if this rule should be applied.</param>
        /// <exception cref="System.ArgumentNullException"><c>key</c> is a <c>null</c> reference (<c>Nothing</c> in Visual Basic).</exception>
        /// <exception cref="System.ArgumentException"><c>key</c> is an empty string (""). -or- <paramref name="property" /> is null or empty</exception>
        public ComparePropertyToValue(string key, Type type, string property, EntityStatusCondition applyTo,
                                        IComparable compareValue, CompareOperator op,
                                        ApplyRuleIf applyRuleIf)
            : this(key, type, property, applyTo, (object)compareValue, op, applyRuleIf, null, BusinessRuleBase.DisplayFollowsContext, false) {
        }

        /// <summary>
        /// Erzeugt eine neue <see cref="Beldetor.Base.BusinessLogic.Rules.ComparePropertyToValue">ComparePropertyToValue</see>-Instanz.
        /// </summary>
        /// <param name="key">The name for the business rule. The name should be unique for any rules assigned to the same
        /// business object. This key can also be used to retrieve a particular business rule, if needed.
        /// The key cannot be <c>null</c> or only white spaces.</param>
        /// <param name="type">Specifies the type of business object to which this rule will apply.</param>
        /// <param name="property">Name of the property that is being compared.</param>
        /// <param name="applyTo">Determines whether this rule applies to objects in the foreground or background or both.</param>
        /// <param name="compareValue">The compare value. The value must be comparable to the property that should be compared.</param>
        /// <param name="op">Comparison operator.</param>
        /// <param name="applyRuleIf">Specifies a delegate to determine if this rule should be applied.</param>
        /// <param name="errorMessageKey">Key to a stringresource containing an error message.</param>
        /// <param name="displayContext">The context used to display the error message.</param>
        /// <param name="isWarning"><c>true</c> if a violation of the rule is only a warning.</param>
        /// <exception cref="System.ArgumentNullException"><c>key</c> is a <c>null</c> reference (<c>Nothing</c> in Visual Basic).</exception>
        /// <exception cref="System.ArgumentException"><c>key</c> is an empty string (""). -or- <paramref name="property" /> is null or empty</exception>
        public ComparePropertyToValue(string key, Type type, string property, EntityStatusCondition applyTo,
                                        object compareValue, CompareOperator op,
                                        ApplyRuleIf applyRuleIf, string errorMessageKey,
                                        IList<string> displayContext, bool isWarning)
            : base(key, type, new String[] { property }, applyTo, op, applyRuleIf, errorMessageKey, displayContext, isWarning) {

            // Checked after the base constructor has already received the property in its context
            // array, so the check runs only after base construction.
            if(property == null || property.Length == 0) {
                throw new ArgumentException("'property can't be neither null nor empty!");
            }

            this.compareValue = compareValue;
        }

        public string Property {
            // The property name is stored as the first context entry, not in its own field.
            get { return context[0]; }
        }

        public object CompareValue {
            get { return compareValue; }
        }

        #region Implementation of ISpecificationAlgorithm

        public override bool Validate(object entity) {
            // The comparison is reading op compareValue, with the entity's value on the left.
            return Compare(EntityHelper.GetPropertyValue(entity, Property), compareValue, base.Operator);
        }

        #endregion Implementation of ISpecificationAlgorithm

        #region Overriding of Methods from BusinessRuleBase

        protected override string FormatErrorMessage(string errorMessage) {
            if (String.IsNullOrEmpty(errorMessage)) {
                return errorMessage;
            }

            return String.Format(errorMessage, this.CompareValue);
        }

        protected override string GetDefaultErrorMessage() {
            // The resource key includes the operator name, so each CompareOperator value needs its
            // own resource entry.
            return Beldetor.Base.BusinessLogic.Rules.RulesErrorMessages.ResourceManager.GetString("ComparePropertyToValue" + Operator);
        }

        #endregion Overriding of Methods from BusinessRuleBase

        #region ICloneable implementation

        protected ComparePropertyToValue() {
        }

        protected void CopyMembersTo (ComparePropertyToValue target) {
            base.CopyMembersTo (target);

            // The compare value is copied by reference, so a mutable value is shared between the
            // clone and the original.
            target.compareValue = CompareValue;
        }

        protected override object Clone () {
            ComparePropertyToValue result = new ComparePropertyToValue();
            CopyMembersTo (result);
            return result;
        }

        #endregion
    }
}
