/*
 * Reports a data-access failure tied to a named relation. The constructors require a non-empty
 * relation name, which then stays readable and writable through the Relation property.
 */
using System;

namespace Beldetor.Base.DataAccess.Exceptions {
    /// <summary>
    /// Represents an error where a foreign key hasn't been valid
    /// </summary>
    public class ForeignKeyException : DataAccessException {
        #region constructors
        public ForeignKeyException(string relation, string message)
            : base(message) {
            // A null relation throws ArgumentNullException and an empty one throws
            // ArgumentException, so every constructed instance starts with a non-empty name.
            if (relation == null) { throw new ArgumentNullException("relation"); }
            if (relation.Length == 0) { throw new ArgumentException("'relation' can't be empty!"); }

            this.Relation = relation;
        }

        /// <summary>
        /// Supplies a fixed default message, and the chained constructor still applies the relation
        /// checks.
        /// </summary>
        public ForeignKeyException(string relation) : this(relation, "Foreign key violated!") {
        }
        #endregion

        #region Field & Properties
        string _Relation;
        public string Relation {
            get { return this._Relation; }
            set { this._Relation = value; }
        }
        #endregion
    }
}
