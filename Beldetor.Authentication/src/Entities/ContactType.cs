/*
 * Categorises a contact entry by Uid with NameDe and NameIt labels. It is serialized as
 * ContactType in the WsEntities namespace.
 */
using System.Xml.Serialization;

namespace Beldetor.Authentication.Entities
{
    [XmlType(Namespace = "http://www.beldetor.it/IAM/WsEntities", TypeName = "ContactType")]
    public class ContactType
    {

        private string _Uid;

        private string _NameDe;

        private string _NameIt;

        public ContactType() { }

        /// <summary>
        /// Stores the three values as given. The parameterless constructor exists for
        /// XmlSerializer.
        /// </summary>
        public ContactType(string uid, string nameDe, string nameIt)
        {
            _Uid = uid;
            _NameDe = nameDe;
            _NameIt = nameIt;
        }


        public string Uid
        {
            get { return _Uid; }
            set { _Uid = value; }
        }

        public string NameDe
        {
            get { return _NameDe; }
            set { _NameDe = value; }
        }

        public string NameIt
        {
            get { return _NameIt; }
            set { _NameIt = value; }
        }


        /// <summary>
        /// Callers can compare these Uid strings against ContactType.Uid to recognise phone,
        /// mobile, e-mail and fax entries without writing literals.
        /// </summary>
        public static class WellKnownUid
        {
            public const string PHONE = "PHONE";
            public const string MOBILE = "MOBILE";
            public const string EMAIL = "EMAIL";
            public const string FAX = "FAX";
        }
    }
}
