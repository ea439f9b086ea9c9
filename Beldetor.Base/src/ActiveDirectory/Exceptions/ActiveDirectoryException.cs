/*
 * Exception type for Active Directory failures, built from a message only.
 */
namespace Beldetor.Base.ActiveDirectory.Exceptions
{
    using System;

    public class ActiveDirectoryException : ApplicationException
    {
        public ActiveDirectoryException(string message) : base(message) { }
    }
}
