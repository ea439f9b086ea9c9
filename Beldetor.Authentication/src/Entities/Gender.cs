/*
 * Byte-backed gender values, bound to the service's XML namespace.
 */
using System.Xml.Serialization;

namespace Beldetor.Authentication.Entities
{
    [XmlType(Namespace = "http://www.beldetor.it/IAM/WsEntities")]
    public enum Gender : byte
    {
        Male = 0,
        Female = 1
    }
}
