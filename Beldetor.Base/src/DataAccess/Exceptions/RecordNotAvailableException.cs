using System;

namespace Beldetor.Base.DataAccess.Exceptions {
    public class RecordNotAvailableException : DataAccessException {
        /// <summary>
        /// Object that has been tried to read from database
        /// and resulted in despair.
        /// </summary>
        private object toRead;
        /// <summary>
        /// Object that has been tried to read from database
        /// and resulted in despair.
        /// </summary>
        public object ToRead {
            get { return this.toRead; }
        }

        /// <summary>
        /// The type of object that couldn't be retrieved :(
        /// </summary>
        private Type typeToRead;
        /// <summary>
        /// The type of object that couldn't be retrieved :(
        /// </summary>
        public Type TypeToRead {
            get { return this.typeToRead; }
        }

        /// <summary>
        /// Both the missing item and its type are kept so that handlers can report which record was
        /// not found.
        /// </summary>
        public RecordNotAvailableException(object toRead, Type typeToRead) : base("A record could not be read!") {
            this.toRead = toRead;
            this.typeToRead = typeToRead;
        }

    }
}
