/*
 * Resolves a requested type, optionally narrowed by an extra key, to an object by scanning the
 * mappings that the constructor gathers once from the selected agents and their mappings files.
 * Every Get overload ends in Get(Type, string). That method takes the first mapping whose type and
 * key match, then creates a new instance, asks a custom fetcher, or returns a cached singleton.
 * The singleton cache is static, so all Agent objects share it, and it is used under a lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Configuration;
using System.Xml;
using Beldetor.Base.Agent.Configuration;
using Beldetor.Base.Configuration.Exceptions;

namespace Beldetor.Base.Agent
{
    /// <summary>
    /// Creates the classes mapped to requested types by the agents of a configuration section
    /// (inline mappings and those of each agent's mappingsFile). Singletons are shared process-wide.
    /// </summary>
    public class Agent : IAgent
    {
        /// <summary>
        /// Keyed by the implementation type's assembly-qualified name plus the key, so mappings
        /// naming the same class and key share one instance, even across Agent objects.
        /// </summary>
        private static readonly Dictionary<string, object> singletons = new Dictionary<string, object>();
        /// <summary>
        /// Kept in configuration order; Get returns on the first match, so an earlier mapping wins
        /// over a later one for the same type and key.
        /// </summary>
        private readonly List<AgentMapping> mappings = new List<AgentMapping>();

        public Agent(AgentCollection agents) : this(agents, null) { }

        /// <summary>Only the agent of moduleName when it is given, else all agents.</summary>
        public Agent(AgentCollection agents, string moduleName)
        {
            foreach (Configuration.Agent agent in agents)
            {
                // A null moduleName takes every agent; otherwise the other modules' agents are
                // skipped.
                if (moduleName != null && agent.ModuleName != moduleName)
                    continue;
                foreach (AgentMapping mapping in agent.Mappings)
                    mappings.Add(mapping);
                // An agent's inline mappings come before those of its file.
                if (!string.IsNullOrEmpty(agent.MappingsFile))
                    mappings.AddRange(MappingsFile.Load(agent.MappingsFile));
            }
        }

        public TInterface Get<TInterface>()
        {
            return (TInterface)Get(typeof(TInterface), null);
        }

        public object Get(Type requestedType)
        {
            return Get(requestedType, null);
        }

        public TInterface Get<TInterface>(string additionalKey)
        {
            return (TInterface)Get(typeof(TInterface), additionalKey);
        }

        public object Get(Type requestedType, string additionalKey)
        {
            // A null key is matched as the empty string, so Get<T>() and Get<T>("") find the same
            // mapping.
            string key = additionalKey ?? string.Empty;
            foreach (AgentMapping mapping in mappings)
            {
                if (mapping.RequestedType != requestedType || mapping.AdditionalKey != key)
                    continue;
                // Any Fetcher value other than NewInstance and Custom is served as a singleton.
                switch (mapping.Fetcher)
                {
                    case FetcherEnum.NewInstance:
                        // The true argument lets a non-public parameterless constructor be used.
                        return Activator.CreateInstance(mapping.ImplementationType, true);
                    case FetcherEnum.Custom:
                        // A new fetcher object is created on every call, and it receives the
                        // caller's additionalKey, which may still be null.
                        return ((IInstanceFetcher)Activator.CreateInstance(mapping.CustomFetcherType, true)).Get(requestedType, additionalKey);
                    default:
                        // Lookup and creation run under one lock, so concurrent first calls create
                        // only one instance per singleton key.
                        lock (singletons)
                        {
                            string singletonKey = mapping.ImplementationType.AssemblyQualifiedName + " - " + key;
                            object instance;
                            if (!singletons.TryGetValue(singletonKey, out instance))
                            {
                                instance = Activator.CreateInstance(mapping.ImplementationType, true);
                                singletons[singletonKey] = instance;
                            }
                            return instance;
                        }
                }
            }
            // Also reached when no agent was selected and the list is empty.
            throw new BeldetorConfigurationException("No agent mapping for type '" + requestedType + "' with additional key '" + key + "'!");
        }

        /// <summary>
        /// A mappings file: &lt;mappings&gt; holding &lt;add .../&gt; elements like an agent's inline mappings;
        /// a relative path is taken from the application's folder.
        /// </summary>
        private class MappingsFile : ConfigurationElement
        {
            [ConfigurationProperty("mappings", IsDefaultCollection = true)]
            private AgentMappingCollection Mappings
            {
                get { return (AgentMappingCollection)this["mappings"]; }
            }

            public static IEnumerable<AgentMapping> Load(string fileName)
            {
                MappingsFile file = new MappingsFile();
                // Path.Combine returns fileName unchanged when it is already rooted.
                using (XmlReader reader = XmlReader.Create(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName)))
                {
                    reader.MoveToContent();
                    // MoveToContent skips the XML declaration and comments, so deserialization
                    // starts on the root element.
                    file.DeserializeElement(reader, false);
                }
                foreach (AgentMapping mapping in file.Mappings)
                    yield return mapping;
            }
        }
    }
}
