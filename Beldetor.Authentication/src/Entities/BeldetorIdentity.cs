/*
 * Holds the personal record of a user as exchanged with the authentication service, in a form
 * XmlSerializer can read and write, and plugs it into .NET security through IIdentity. Name is
 * derived from RegMode and Fiscalcode rather than stored, and IsAuthenticated is computed by
 * comparing this instance with the current thread principal's identity. Contact carries one
 * contact entry of the Contacts array.
 */
using System;
using System.Xml.Serialization;
namespace Beldetor.Authentication.Entities
{
    [XmlType(Namespace = "http://www.beldetor.it/IAM/WsEntities", TypeName = "BeldetorIdentity")]
    public class BeldetorIdentity : System.Security.Principal.IIdentity
    {
        #region "Sorgenti Campi Dinamici"
        private DateTime? _Birthdate;
        private string _Firstname;
        private string _Fiscalcode;
        /// <summary>
        /// Nullable here although the full constructor takes a non-nullable Gender, so that path
        /// always sets a value.
        /// </summary>
        private Gender? _Gender;
        private string _Lastname;
        private Location _BirthLocation;
        private RegistrationMode _RegMode;
        private DateTime _ActiveFrom;
        private DateTime? _ActiveTo;
        private string _Email;
        private long _Id;
        private string _PreferredLanguage;
        private string _Profession;
        private AccountType _Type;
        private string _Username;
        private string _Title;
        #endregion

        #region "Costruttori"
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to build instances before filling
        /// properties.
        /// </summary>
        public BeldetorIdentity()
        {
        }
        /// <summary>
        /// Every argument is assigned as given; the addresses and contacts arrays are held by
        /// reference, so later changes by the caller show through this identity.
        /// </summary>
        public BeldetorIdentity(long _Id, string _Username, string _Fiscalcode, string _Firstname, string _Lastname, Gender _Gender, DateTime? _Birthdate, Location _BirthLocation, RegistrationMode _RegMode, AccountType _Type, string _Title, string _Profession, string _Email, string _PreferredLanguage, DateTime _ActiveFrom, DateTime? _ActiveTo, Address[] addresses, Contact[] contacts)
        {
            this._Id = _Id;
            this._Username = _Username;
            this._Fiscalcode = _Fiscalcode;
            this._Firstname = _Firstname;
            this._Lastname = _Lastname;
            this._Gender = _Gender;
            this._Birthdate = _Birthdate;
            this._BirthLocation = _BirthLocation;
            this._RegMode = _RegMode;
            this._Type = _Type;
            this._Title = _Title;
            this._Profession = _Profession;
            this._Email = _Email;
            this._PreferredLanguage = _PreferredLanguage;
            this._ActiveFrom = _ActiveFrom;
            this._ActiveTo = _ActiveTo;
            this.addresses = addresses;
            this.contacts= contacts;
        }
        #endregion

        #region Proprietà Pubbliche

        public DateTime? Birthdate
        {
            get { return _Birthdate; }
            set { _Birthdate = value; }
        }

        public string Firstname
        {
            get { return _Firstname; }
            set { _Firstname = value; }
        }

        public string Fiscalcode
        {
            get { return _Fiscalcode; }
            set { _Fiscalcode = value; }
        }

        public Gender? Gender
        {
            get { return _Gender; }
            set { _Gender = value; }
        }

        public string Lastname
        {
            get { return _Lastname; }
            set { _Lastname = value; }
        }

        public Location BirthLocation
        {
            get { return _BirthLocation; }
            set { _BirthLocation = value; }
        }

        public RegistrationMode RegMode
        {
            get { return _RegMode; }
            set { _RegMode = value; }
        }
        
        public DateTime ActiveFrom
        {
            get { return _ActiveFrom; }
            set { _ActiveFrom = value; }
        }
        
        public DateTime? ActiveTo
        {
            get { return _ActiveTo; }
            set { _ActiveTo = value; }
        }
        
        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
        }
        
        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        
        public string PreferredLanguage
        {
            get { return _PreferredLanguage; }
            set { _PreferredLanguage = value; }
        }
        
        public string Profession
        {
            get { return _Profession; }
            set { _Profession = value; }
        }
        
        public AccountType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
        
        public string Username
        {
            get { return _Username; }
            set { _Username = value; }
        }
        
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
        #endregion

        #region IIdentity Members

        /// <summary>
        /// Explicit interface member, reachable only through an IIdentity reference; it returns
        /// fixed text rather than a mechanism name.
        /// </summary>
        string System.Security.Principal.IIdentity.AuthenticationType
        {
            get { return "Use Beldetor.Authentication.IAuthenticationProvider.IsStrongAuthenticated to query the authentication mode!"; }
        }

        /// <summary>
        /// True only while this exact instance is the identity of Thread.CurrentPrincipal; an equal
        /// copy with the same fields still returns false, and so does this instance on another
        /// thread with a different principal.
        /// </summary>
        public bool IsAuthenticated
        {
            get { return Object.ReferenceEquals(System.Threading.Thread.CurrentPrincipal.Identity, this); }
        }

        public string Name
        {
            get
            {
                // FaceToFace, Fax and SmartCard give a strong name, for example "Strong User
                // '<fiscal code>'"; Online gives "Weak User". The cache keys in
                // AuthenticationServiceClient are built from this value.
                if (this.RegMode == RegistrationMode.FaceToFace || this.RegMode == RegistrationMode.Fax || this.RegMode == RegistrationMode.SmartCard)
                    return "Strong User '" + Fiscalcode + "'";
                else
                    return "Weak User";
            }
        }
        #endregion


        #region Proprietà dell'Identità Anagrafica
        /// <summary>
        /// Plain reference holders with no copy on get or set.
        /// </summary>
        private Address[] addresses;
        public Address[] Addresses
        {
            get
            {
                return this.addresses;
            }
            set
            {
                this.addresses = value;
            }
        }

        private Contact[] contacts;
        public Contact[] Contacts
        {
            get
            {
                return this.contacts;
            }
            set
            {
                this.contacts = value;
            }
        }
        #endregion
    }
    /// <summary>
    /// Contact data serialized in the same XML namespace as BeldetorIdentity.
    /// </summary>
    [XmlType(Namespace = "http://www.beldetor.it/IAM/WsEntities", TypeName = "Contact")]
    public class Contact
    {
        public Contact()
        {
        }
        public Contact(ContactType _ContactType, string _Value, long? _Order, bool _UseForComm, string _Comment)
        {
            this._ContactType = _ContactType;
            this._Value = _Value;
            this._Order = _Order;
            this._UseForComm = _UseForComm;
            this._Comment = _Comment;
        }
        #region "Sorgenti Campi Dinamici"
        private string _Comment;
        private ContactType _ContactType;
        /// <summary>
        /// Nullable, so an entry can carry no order value at all.
        /// </summary>
        private long? _Order;
        private bool _UseForComm;
        private string _Value;
        #endregion
        #region "Proprietà Pubbliche"
        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; }
        }

        public ContactType ContactType
        {
            get { return _ContactType; }
            set { _ContactType = value; }
        }

        public long? Order
        {
            get { return _Order; }
            set { _Order = value; }
        }

        public bool UseForComm
        {
            get { return _UseForComm; }
            set { _UseForComm = value; }
        }

        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        #endregion
    }
}
