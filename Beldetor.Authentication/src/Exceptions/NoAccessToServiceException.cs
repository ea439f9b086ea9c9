/*
 * A security exception raised when the configured service denies access. It carries the service
 * uid and a message built from the current request, so a log shows who asked for which service.
 */
using System;
using System.Security;
using System.Web;
using System.Text;

namespace Beldetor.Authentication.Exceptions
{
    public class NoAccessToServiceException : SecurityException
    {
        private string serviceInstanceUID;
        public String ServiceInstanceUID
        {
            get { return serviceInstanceUID; }
        }

        public NoAccessToServiceException(string serviceInstanceUID, HttpContext context)
            : base(GetErrorMessage(serviceInstanceUID, context))
        {
            this.serviceInstanceUID = serviceInstanceUID;
        }

        /// <summary>
        /// This is need because the constructor can only call getter which don't throw an exception
        /// This method put all propertys together
        /// </summary>
        private static string GetErrorMessage(string serviceInstanceUID, HttpContext context)
        {
            StringBuilder loggingMessage = new StringBuilder("No access to Service!");
            // A null uid is formatted as an empty string, which gives ServiceUID: ''.
            loggingMessage.AppendFormat(" ServiceUID: '{0}'", serviceInstanceUID);

            if (context != null)
            {
                try
                {
                    if (context.User != null && context.User.Identity != null)
                        loggingMessage.AppendFormat(", user: '{0}'", context.User.Identity.Name);

                    // A missing referer header is also formatted as empty. An example result is:
                    // No access to Service! ServiceUID: 'svc', user: 'u1', referer: '', request:
                    // 'the original URL'.
                    loggingMessage.AppendFormat(", referer: '{0}'", context.Request.Headers["referer"]);
                    loggingMessage.AppendFormat(", request: '{0}'", context.Request.Url.OriginalString);
                }
                catch (Exception e) // just in case we miss something, this should never be shown
                {
                    // The failure text is appended directly after whatever was already built, so
                    // the message keeps the uid and any fields added before the failure.
                    loggingMessage.AppendFormat("Exception while composing log. Message: '{0}', Stacktrace: '{1}'", e.Message, e.StackTrace);
                }
            }

            return loggingMessage.ToString();
        }

    }
}
