/*
 * Marks a web method so that the SOAP pipeline runs AuthenticationSoapExtension for it.
 */
using System;
using System.Web.Services.Protocols;

namespace Beldetor.Authentication.WebServices
{
    [AttributeUsage(AttributeTargets.Method)]
    public class AuthenticationSoapExtensionAttribute : SoapExtensionAttribute
    {

        public override Type ExtensionType
        {
            get { return typeof(AuthenticationSoapExtension); }
        }

        public override int Priority
        {
            get { return 100; }
            // Assignments are ignored, so Priority always reads 100.
            set { }
        }
    }
}
