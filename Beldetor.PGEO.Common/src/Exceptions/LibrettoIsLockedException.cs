using System;

namespace Beldetor.PGEO.Common.Exceptions
{
    /// <summary>
    /// Exception thrown when a Libretto is locked by another user.
    /// </summary>
    public class LibrettoIsLockedException : System.Security.SecurityException
    {
        /// <summary>
        /// Set by the constructor; it can be replaced afterwards.
        /// </summary>
        private string _username;
        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }
        /// <summary>
        /// Initialize an instance of Libretto is locked exception
        /// <param name="username">The current username who has locked the Libretto</param>
        /// </summary>
        public LibrettoIsLockedException(string username)
        {
            this.Username = username;
        }
    }
}
