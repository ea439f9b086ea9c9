namespace Beldetor.Base.DataAccess.Exceptions
{
    /// <summary>
    /// The exception that is thrown when there are children found while deleting a record.
    /// </summary>
    public class ChildrenFoundOnDeleteException : ForeignKeyException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChildrenFoundOnDeleteException"/> class.
        /// </summary>
        /// <param name="relation">The relation name.</param>
        /// <param name="message">The message.</param>
        public ChildrenFoundOnDeleteException(string relation, string message) : base(relation, message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ChildrenFoundOnDeleteException"/> class.
        /// </summary>
        /// <param name="relation">The relation name.</param>
        public ChildrenFoundOnDeleteException(string relation) : this(relation, "Foreign key violated: The record can't be deleted because there are children that can't be deleted automatically!") { }
    }
}
