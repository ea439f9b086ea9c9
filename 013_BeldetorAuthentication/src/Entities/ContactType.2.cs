using System.Xml.Serialization;

namespace Beldetor.Authentication.Entities
{
}
