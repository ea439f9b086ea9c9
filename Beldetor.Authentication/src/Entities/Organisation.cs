/*
 * Names the organisation a qualification belongs to, with a Uid plus NameDe and NameIt. It is
 * serialized as Organisation in the WsEntities namespace and has a parameterless constructor and
 * setters for XmlSerializer.
 */
using System.Xml.Serialization;

namespace Beldetor.Authentication.Entities
{
    [XmlType(Namespace = "http://www.beldetor.it/IAM/WsEntities", TypeName = "Organisation")]
    public class Organisation
    {
        private string uid;
        private string nameDe;
        private string nameIt;

        public Organisation()
        { }

        /// <summary>
        /// Stores the values unchanged and accepts null for any of them.
        /// </summary>
        public Organisation(string uid, string nameDe, string nameIt)
        {
            this.uid = uid;
            this.nameDe = nameDe;
            this.nameIt = nameIt;
        }


        public string Uid { get { return uid; } set { uid = value; } }

        public string NameDe { get { return nameDe; } set { nameDe = value; } }

        public string NameIt { get { return nameIt; } set { nameIt = value; } }
    }
}
