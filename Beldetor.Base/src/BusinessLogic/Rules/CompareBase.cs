/*
 * Holds the operator shared by the comparison rules and a static helper that applies it to a value
 * and a comparison value. Subclasses implement Validate and call Compare. CopyMembersTo chains to
 * the base class, so clones also carry the operator.
 */
using System;
using System.Collections.Generic;

namespace Beldetor.Base.BusinessLogic.Rules
{
    /// <summary>Base of the rules comparing a property with a value through a CompareOperator.</summary>
    public abstract class CompareBase : BusinessRuleBase, IValidatebleBusinessRule
    {
        private CompareOperator op;

        protected CompareBase(string key, Type type, IList<string> context, EntityStatusCondition applyTo, CompareOperator op,
            ApplyRuleIf applyRuleIf, string errorMessageKey, IList<string> displayContext, bool isWarning)
            : base(key, type, context, applyTo, applyRuleIf, errorMessageKey, displayContext, isWarning)
        {
            this.op = op;
        }

        protected CompareBase() { }

        public CompareOperator Operator
        {
            get { return op; }
        }

        public abstract bool Validate(object entity);

        /// <summary>
        /// value op compareValue. A null value only takes part in Equal/NotEqual (other operators pass,
        /// as for PropertyInRange); the IgnoreCase operators compare the texts.
        /// </summary>
        protected static bool Compare(object value, object compareValue, CompareOperator op)
        {
            // Both sides go through Convert.ToString, so null becomes an empty string and
            // non-strings compare by their current-culture text. The outcome is flipped for
            // NotEqualIgnoreCase.
            if (op == CompareOperator.EqualIgnoreCase || op == CompareOperator.NotEqualIgnoreCase)
                return (string.Compare(Convert.ToString(value), Convert.ToString(compareValue), StringComparison.CurrentCultureIgnoreCase) == 0) == (op == CompareOperator.EqualIgnoreCase);
            // With a null on either side, only Equal and NotEqual decide; for example,
            // Compare(null, 3, LessThan) returns true.
            if (value == null || compareValue == null)
            {
                if (op == CompareOperator.Equal) return value == compareValue;
                if (op == CompareOperator.NotEqual) return value != compareValue;
                return true;
            }
            // value must be IComparable and accept compareValue's type; Int32.CompareTo throws
            // when it is handed a long. Example: Compare(5, 3, GreaterThan) gets result 1 and
            // returns true.
            int result = ((IComparable)value).CompareTo(compareValue);
            switch (op)
            {
                case CompareOperator.Equal: return result == 0;
                case CompareOperator.NotEqual: return result != 0;
                case CompareOperator.GreaterThan:
                // HigherThan behaves exactly as GreaterThan.
                case CompareOperator.HigherThan: return result > 0;
                case CompareOperator.GreaterThanEqual: return result >= 0;
                case CompareOperator.LessThan: return result < 0;
                case CompareOperator.LessThanEqual: return result <= 0;
                default: throw new ArgumentException("CompareOperator '" + op + "' not supported!");
            }
        }

        protected void CopyMembersTo(CompareBase target)
        {
            base.CopyMembersTo(target);
            target.op = op;
        }
    }
}
