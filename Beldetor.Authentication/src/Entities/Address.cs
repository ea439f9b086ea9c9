/*
 * Data classes for postal addresses exchanged over SOAP. Address combines an AddressType, a
 * street, a postcode, a Location and a flag for communication use. The XmlType attributes fix the
 * XML type names and namespace. XmlSerializer needs the public parameterless constructors and
 * read-write properties to rebuild instances from a response.
 */
using System.Xml.Serialization;

namespace Beldetor.Authentication.Entities
{
    /// <summary>
    /// Uid identifies the category, and NameDe and NameIt carry its names. Both are plain settable
    /// strings with no checks.
    /// </summary>
    [XmlType(Namespace = "http://www.beldetor.it/IAM/WsEntities", TypeName = "AddressType")]
    public class AddressType
    {

        private string _Uid;

        private string _NameDe;

        private string _NameIt;

        public AddressType() { }

        public AddressType(string uid, string nameDe, string nameIt)
        {
            _Uid = uid;
            _NameDe = nameDe;
            _NameIt = nameIt;
        }


        public string Uid {
            get { return _Uid; }
            set { _Uid = value; }
        }
        
        public string NameDe {
            get { return _NameDe; }
            set { _NameDe = value; }
        }
        
        public string NameIt {
            get { return _NameIt; }
            set { _NameIt = value; }
        }


        /// <summary>
        /// These are Uids the code names directly, so an AddressType whose Uid equals RESIDENCE or
        /// DOMICILE can be matched against them without literals.
        /// </summary>
        public static class WellKnownUid
        {
            public const string RESIDENCE = "RESIDENCE";
            public const string DOMICILE = "DOMICILE";
        }
    }

    [XmlType(Namespace = "http://www.beldetor.it/IAM/WsEntities", TypeName = "Address")]
    public class Address
    {
        private AddressType _AddressType;
        private string _Postcode;
        private string _Street;
        private bool _UseForComm;
        private Location _Location;

        public Address() { }

        /// <summary>
        /// The parameters come in a different order than the fields: street comes before postcode,
        /// and the communication flag comes last.
        /// </summary>
        public Address(AddressType _AddressType, string _Street, string _Postcode, Location _Location, bool _UseForComm)
        {
            this._AddressType = _AddressType;
            this._Postcode = _Postcode;
            this._Street = _Street;
            this._UseForComm = _UseForComm;
            this._Location = _Location;
        }

        public AddressType AddressType
        {
            get { return _AddressType; }
            set { _AddressType = value; }
        }

        public string Postcode
        {
            get { return _Postcode; }
            set { _Postcode = value; }
        }

        public string Street
        {
            get { return _Street; }
            set { _Street = value; }
        }

        public bool UseForComm
        {
            get { return _UseForComm; }
            set { _UseForComm = value; }
        }

        public Location Location
        {
            get { return _Location; }
            set { _Location = value; }
        }
    }
}
