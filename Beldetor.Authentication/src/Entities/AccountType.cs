/*
 * Byte-backed account kind, bound to the service's XML namespace for serialization.
 */
using System.Xml.Serialization;

namespace Beldetor.Authentication.Entities
{
    [XmlType(Namespace = "http://www.beldetor.it/IAM/WsEntities", TypeName = "AccountType")]
    public enum AccountType : byte
    {
        Citizen = 0,
        Operator = 1,
        System = 2
    }

}
