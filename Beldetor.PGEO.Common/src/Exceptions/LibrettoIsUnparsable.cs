using System;

namespace Beldetor.PGEO.Common.Exceptions
{
    /// <summary>
    /// Exception thrown when a Libretto is Unparsable.
    /// </summary>
    public class LibrettoIsUnparsable : System.Exception
    {
        /// <summary>
        /// The unparsable text. No constructor sets it, so callers must assign it.
        /// </summary>
        private string _librettoText;
        public string LibrettoText
        {
            get { return _librettoText; }
            set { _librettoText = value; }
        }
    }
}
