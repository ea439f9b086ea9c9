/*
 * SOAP extension that stamps each outgoing client call with an AuthenticationSoapHeader built from
 * the current thread principal. It keeps no state: both initializer methods return null and
 * Initialize does nothing. Only the BeforeSerialize stage of client messages does any work, so
 * server-side messages and every other stage pass through unchanged.
 */
using System;
using System.Web.Services.Protocols;
using System.Threading;
using Beldetor.Authentication.Entities;

namespace Beldetor.Authentication.WebServices
{
    public class AuthenticationSoapExtension : SoapExtension
    {
        /// <summary>
        /// No per-service or per-method setup data is needed, so null is returned and Initialize
        /// receives it.
        /// </summary>
        public override object GetInitializer(Type serviceType)
        {
            return null;
        }

        public override object GetInitializer(LogicalMethodInfo methodInfo, SoapExtensionAttribute attribute)
        {
            return null;
        }

        public override void Initialize(object initializer)
        {
        }

        public override void ProcessMessage(SoapMessage message)
        {
            switch (message.Stage)
            {
                case SoapMessageStage.BeforeSerialize:
                    // At BeforeSerialize the header is added in time to be written into the
                    // outgoing envelope.
                    if (message is SoapClientMessage)
                    {
                        AddHeader(message);
                    }
                    break;
                case SoapMessageStage.AfterSerialize:
                    break;
                case SoapMessageStage.BeforeDeserialize:
                    break;
                case SoapMessageStage.AfterDeserialize:
                    break;
            }
        }

        private void AddHeader(SoapMessage message)
        {
            // If the thread principal is not a BeldetorPrincipal, the header still goes out with
            // only the timestamp.
            AuthenticationSoapHeader hdr = new AuthenticationSoapHeader();
            // The header fields are read from the principal's BeldetorIdentity at call time, so
            // they match whatever principal the thread holds when the request is serialized.
            BeldetorPrincipal principal = Thread.CurrentPrincipal as BeldetorPrincipal;
            if (principal != null)
            {
                hdr.Fiscalcode = principal.BeldetorIdentity.Fiscalcode;
                hdr.Firstname = principal.BeldetorIdentity.Firstname;
                hdr.Lastname = principal.BeldetorIdentity.Lastname;
                hdr.RegistrationMode = principal.BeldetorIdentity.RegMode;
            }
            // Local time, taken when the message is serialized.
            hdr.TimeStamp = DateTime.Now;
            // A receiver that does not process this header may ignore it instead of raising a SOAP
            // fault.
            hdr.MustUnderstand = false;
            message.Headers.Add(hdr);
        }
    }
}
