using System.Collections.Generic;

namespace Beldetor.Base.DataFiltering {

    /// <summary>
    /// Or-Verknüpfung von Filterausdrücken.
    /// </summary>
    public class OrFilter : FilterExpression {

        /// <summary>
        /// The list is kept by reference, not copied, so callers that change it afterwards change
        /// the filter.
        /// </summary>
        private IList<FilterExpression> operands;

        public IList<FilterExpression> Operands {
            get {
                return operands;
            }
        }

        /// <summary>
		/// Initializes a new OrFilter.
		/// </summary>
		/// <param name="operands">The operands of the "Or"-Query. The list of the operands cannot be empty.</param>
		/// <exception cref="ArgumentNullException">'operands' is null!</exception>
		/// <exception cref="ArgumentException">'operands' is empty!</exception>
        public OrFilter(IList<FilterExpression> operands) {
			// Null and empty lists are both rejected, so Operands always holds at least one
			// element.
			if (operands == null) {
				throw new System.ArgumentNullException("operands");
			}
			if (operands.Count == 0) {
				throw new System.ArgumentException("'operands' must have at least one element!");
			}

            this.operands = operands;
        }
    }
}
