/*
 * Holds agent mapping configuration elements, keyed by the requested type together with the
 * additional key.
 */
using System.Configuration;
using Beldetor.Base.Configuration;

namespace Beldetor.Base.Agent.Configuration
{
  [ConfigurationCollection(typeof(AgentMapping))]
  public class AgentMappingCollection : Beldetor.Base.Configuration.ConfigurationElementCollection<AgentMapping>
  {
    protected override object GetElementKey(System.Configuration.ConfigurationElement element)
    {
      AgentMapping agentMapping = (AgentMapping)element;

      // Example: requested type T with AdditionalKey "x" gives T's assembly-qualified name
      // followed by " - x". A null AdditionalKey concatenates as empty, so the key ends in " - ".
      return agentMapping.RequestedType.AssemblyQualifiedName + " - " + agentMapping.AdditionalKey;
    }
  }
}
