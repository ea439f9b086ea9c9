namespace Beldetor.Base.DataFiltering {

    /// <summary>
    /// Not-Verknüpfung eines Filterausdrucks
    /// </summary>
    public class NotFilter : FilterExpression {

        /// <summary>
        /// Set once in the constructor and never null.
        /// </summary>
        private FilterExpression operand;

        public FilterExpression Operand {
            get {
                return operand;
            }
        }

        /// <summary>
		/// Initializes a new NotFilter.
		/// </summary>
		/// <param name="operand">The operand of the "Not"-Query.</param>
		/// <exception cref="ArgumentNullException">'operand' is null!</exception>
        public NotFilter(FilterExpression operand) {
			if (operand == null) {
				throw new System.ArgumentNullException("operand");
			}

            this.operand = operand;
        }
    }
}
