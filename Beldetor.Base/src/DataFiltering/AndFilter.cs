using System.Collections.Generic;

namespace Beldetor.Base.DataFiltering {

    /// <summary>
    /// AND combination of filter expressions. It keeps the operand list the caller passed in, so
    /// later changes to that list show up in the filter.
    /// </summary>
    public class AndFilter : FilterExpression {

        private IList<FilterExpression> operands;

        public IList<FilterExpression> Operands {
            get {
                return operands;
            }
        }

        /// <summary>
		/// Initializes a new AndFilter.
		/// </summary>
		/// <param name="operands">The operands of the "And"-Query. The list of the operands cannot be empty.</param>
		/// <exception cref="ArgumentNullException">'operands' is null!</exception>
		/// <exception cref="ArgumentException">'operands' is empty!</exception>
        public AndFilter(IList<FilterExpression> operands) {
			// A null operand list is rejected at construction, so Operands is never null.
			if (operands == null) {
				throw new System.ArgumentNullException("operands");
			}
			// An empty conjunction is rejected, so every AndFilter has at least one operand.
			if (operands.Count == 0) {
				throw new System.ArgumentException("'operands' must have at least one element!");
			}

            this.operands = operands;
        }
    }
}
