/*
 * Exception type for business-logic failures, built on ApplicationException.
 */
using System;

namespace Beldetor.Base.BusinessLogic.Exceptions
{
    public class BusinessLogicException : ApplicationException
    {
        public BusinessLogicException()
        { }

        public BusinessLogicException(String s) : base(s) { }

        /// <summary>
        /// Passes the cause on as InnerException, so the original error stays available to
        /// handlers.
        /// </summary>
        public BusinessLogicException(String s, Exception e) : base(s, e) { }
    }
}
