/*
 * Byte-backed registration modes. BeldetorIdentity.Name treats Fax, FaceToFace and SmartCard as
 * strong and Online as weak.
 */
using System.Xml.Serialization;

namespace Beldetor.Authentication.Entities
{
    [XmlType(Namespace = "http://www.beldetor.it/IAM/WsEntities")]
    public enum RegistrationMode : byte
    {
        Online = 0,
        Fax = 1,
        FaceToFace = 2,
        SmartCard = 3
    }
}
