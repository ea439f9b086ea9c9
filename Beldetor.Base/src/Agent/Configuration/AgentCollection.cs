/*
 * Holds agent configuration elements as a collection that is keyed by each element's ModuleName.
 */
using System.Configuration;
using Beldetor.Base.Configuration;

namespace Beldetor.Base.Agent.Configuration
{
  [ConfigurationCollection(typeof(Beldetor.Base.Agent.Configuration.Agent))]
  public class AgentCollection : Beldetor.Base.Configuration.ConfigurationElementCollection<Agent>
  {
    protected override object GetElementKey(System.Configuration.ConfigurationElement element)
    {
      Agent Agent = (Agent)element;

      // Two agents with the same ModuleName produce the same key.
      return Agent.ModuleName;
    }
  }
}
