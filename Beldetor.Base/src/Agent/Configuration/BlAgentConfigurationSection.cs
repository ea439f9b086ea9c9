/*
 * Reads a configuration section that holds an agents collection and builds an agent from that
 * collection. The parameterless GetAgent reads the section named "blSection". A missing section,
 * or a section of another type, raises a configuration exception rather than returning null.
 */
using System.Configuration;
using Beldetor.Base.Configuration.Exceptions;
using Beldetor.Base.Agent.Configuration;

namespace Beldetor.Base.Agent.Configuration
{
  public class BlAgentConfigurationSection : ConfigurationSection
  {
    #region Properties

    /// <summary>
    /// As the default collection, agent elements can sit directly inside the section without an
    /// enclosing agents element.
    /// </summary>
    [ConfigurationProperty("agents", IsDefaultCollection = true)]
    public AgentCollection Agents
    {
      get
      {
        return (AgentCollection)base["agents"];
      }
    }

    #endregion

    #region Static methods

    public static IAgent GetAgent()
    {
      return GetAgent("blSection");
    }

    public static IAgent GetAgent(string sectionName)
    {
      BlAgentConfigurationSection section = ConfigurationManager.GetSection(sectionName) as BlAgentConfigurationSection;

      if (section == null)
      {
        throw new BeldetorConfigurationException(
          "Section of type 'BlAgentConfigurationSection' with name '" + sectionName + "' could not be found!"
        );
      }

      return new Beldetor.Base.Agent.Agent(section.Agents);
    }

    #endregion
  }
}
