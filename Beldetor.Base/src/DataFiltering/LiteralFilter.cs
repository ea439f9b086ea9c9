namespace Beldetor.Base.DataFiltering {

    /// <summary>
    /// Filterausdruck, der sich auf ein literale bezieht.
    /// </summary>
    public class LiteralFilter : FilterExpression {

        /// <summary>
        /// Only columnName is checked. filterOperator, value and columnType are stored even when
        /// they are null.
        /// </summary>
        private string columnName;

        private FilterOperator filterOperator;

        private object value;

        private System.Type columnType;

        /// <summary>
        /// Initialisiert ein neues LiteralFilter.
        /// </summary>
        /// <param name="columnName">Name of the filtered column</param>
		/// <param name="filterOperator">The FilterOperator used for the comparison of the value to the column value</param>
		/// <param name="value">The value used for comparison</param>
		/// <param name="columnType">The System.Type of the filtered column</param>
		/// <exception cref="ArgumentNullException">'columnName' is null!</exception>
        public LiteralFilter(string columnName, FilterOperator filterOperator, object value, System.Type columnType) {
            // A null column name is rejected. An empty string is still accepted.
            if (columnName == null) {
                throw new System.ArgumentNullException("columnName");
            }
            
            this.columnName = columnName;
            this.filterOperator = filterOperator;
            // The value may be null, for example to compare against a missing value.
            this.value = value;
            this.columnType = columnType;
        }

        public string ColumnName {
            get {
                return columnName;
            }
        }

        public FilterOperator FilterOperator {
            get {
                return filterOperator;
            }
        }

        public object Value {
            get {
                return value;
            }
        }

        public System.Type ColumnType {
            get {
                return columnType;
            }
        }
    }
}
