/*
 * SOAP header carrying the caller's fiscal code, names, registration mode and a timestamp,
 * serialized under its own root element and namespace. AuthenticationSoapExtension fills it for
 * outgoing client calls; the fields stay unset when the thread principal is not a
 * BeldetorPrincipal.
 */
using System;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using Beldetor.Authentication.Entities;

namespace Beldetor.Authentication.WebServices
{
    [XmlRoot("AuthenticationSoapHeader", Namespace = "urn:it-beldetor:soapextension")]
    public class AuthenticationSoapHeader : SoapHeader
    {
        #region Proprietà Pubbliche

        /// <summary>
        /// Nullable, so a header built without a BeldetorPrincipal carries no registration mode
        /// rather than Online, the enum's zero value.
        /// </summary>
        private RegistrationMode? registrationMode;
        public RegistrationMode? RegistrationMode
        {
            get
            {
                return this.registrationMode;
            }
            set
            {
                this.registrationMode = value;
            }
        }

        private string firstname;
        public string Firstname
        {
            get
            {
                return this.firstname;
            }
            set
            {
                this.firstname = value;
            }
        }

        private string lastname;
        public string Lastname
        {
            get
            {
                return this.lastname;
            }
            set
            {
                this.lastname = value;
            }
        }

        private string fiscalcode;
        public string Fiscalcode
        {
            get
            {
                return this.fiscalcode;
            }
            set
            {
                this.fiscalcode = value;
            }
        }

        /// <summary>
        /// Not nullable; AuthenticationSoapExtension sets it on every header, with or without a
        /// principal.
        /// </summary>
        private DateTime timeStamp;
        public DateTime TimeStamp
        {
            get
            {
                return this.timeStamp;
            }
            set
            {
                this.timeStamp = value;
            }
        }

        #endregion
    }
}
