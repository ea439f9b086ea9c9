using System.Configuration;

namespace Beldetor.Base.Agent.Configuration {
    /// <summary>
    /// Konfigurationselement eines Agenten
    /// </summary>
    public class Agent : ConfigurationElement {

        /// <summary>
        /// Name des Moduls
        /// </summary>
        [ConfigurationProperty("moduleName", IsRequired = true)]
        public string ModuleName {
            // Required by the configuration system, so a missing moduleName fails when the
            // configuration is loaded.
            get { return (string)this["moduleName"]; }
        }

        /// <summary>
        /// Datei mit den Zuordnungsdefinitionen
        /// </summary>
        [ConfigurationProperty("mappingsFile")]
        public string MappingsFile {
            // Optional. The value is null or empty when the attribute is not set.
            get { return (string)this["mappingsFile"]; }
        }

        /// <summary>
        /// Zuordnungsdefinitionen
        /// </summary>
        [ConfigurationProperty("mappings", IsDefaultCollection = true)]
        public AgentMappingCollection Mappings {
            // The default collection, so mapping entries can sit directly inside the agent element
            // without a wrapper element.
            get { return (AgentMappingCollection)(this["mappings"]); }
        }
    }
}
