/*
 * Reads the data-access agent section from the application configuration and builds an Agent
 * limited to one module's mappings. It fails early with a configuration exception when the section
 * or the module's agent is missing.
 */
using System.Configuration;
using Beldetor.Base.Configuration.Exceptions;

namespace Beldetor.Base.Agent.Configuration
{
    /// <summary>
    /// Section "daoSection": data-access agents per module, same shape as BlAgentConfigurationSection.
    /// </summary>
    public class DaoAgentConfigurationSection : ConfigurationSection
    {
        public const string SectionName = "daoSection";

        [ConfigurationProperty("agents", IsDefaultCollection = true)]
        public AgentCollection Agents
        {
            get { return (AgentCollection)base["agents"]; }
        }

        /// <summary>Agent of the module (e.g. "PGEO") declared in the "daoSection" section.</summary>
        public static IAgent GetAgent(string moduleName)
        {
            // The 'as' cast gives null when the section exists under another type, and that case
            // is reported the same as a missing section.
            DaoAgentConfigurationSection section = ConfigurationManager.GetSection(SectionName) as DaoAgentConfigurationSection;
            if (section == null)
                throw new BeldetorConfigurationException("Section of type 'DaoAgentConfigurationSection' with name '" + SectionName + "' could not be found!");
            // A wrong module name fails here rather than at the first Get, where it would only
            // surface as a missing mapping.
            if (section.Agents[moduleName] == null)
                throw new BeldetorConfigurationException("No agent for module '" + moduleName + "' in section '" + SectionName + "'!");
            return new Beldetor.Base.Agent.Agent(section.Agents, moduleName);
        }
    }
}
