namespace Beldetor.Base.DataAccess.Exceptions {

    /// <summary>
    /// Exception, die im Falle von Unique-Constraints vom der Datenbank geworfen wird.
    /// </summary>
    public class UniqueKeyViolatedException : DataAccessException {

        /// <summary>
        /// Always set by the constructor to a non-empty name, but the public setter can change it
        /// afterwards.
        /// </summary>
        private string _UniqueKey;

        /// <summary>
        /// Name of the unique constraint
        /// </summary>
        public string UniqueKey {
            get { return _UniqueKey; }
            set { _UniqueKey = value; }
        }


        /// <summary>
        /// Initialisert eine neue UniqueKeyViolatedException.
        /// </summary>
        /// <param name="uniqueKey">Name des Constraints</param>
        /// <param name="message">Nachricht</param>
        /// <exception cref="ArgumentNullException">'uniqueKey' is null!</exception>
        /// <exception cref="ArgumentException">'uniqueKey' is empty!</exception>
        public UniqueKeyViolatedException(string uniqueKey, string message)
            : base(message) {
            // The constraint name is required, so the message can always point to a specific
            // constraint.
            if(uniqueKey == null) {
                throw new System.ArgumentNullException("uniqueKey");
            }
            if (uniqueKey.Length == 0) {
                throw new System.ArgumentException("'uniqueKey' can't be empty!");
            }

            // Set through the property, so the public setter and the constructor store it in the
            // same field.
            UniqueKey = uniqueKey;
        }

        /// <summary>
        /// Initialisert eine neue UniqueKeyViolatedException.
        /// </summary>
        /// <param name="uniqueKey">Name des Constraints.</param>
        /// <exception cref="ArgumentNullException">'uniqueKey' is null!</exception>
        /// <exception cref="ArgumentException">'uniqueKey' is empty!</exception>
        public UniqueKeyViolatedException(string uniqueKey)
            : this(uniqueKey, "Unique key constraint violated!") {
        }
    }
}
