using System;
using System.ComponentModel;
using System.Configuration;

namespace Beldetor.Base.Agent.Configuration
{
    /// <summary>
    /// Maps a requested type (and an optional additional key) to the class the agent creates for it.
    /// </summary>
    public class AgentMapping : ConfigurationElement
    {
        [ConfigurationProperty("requestedType", IsRequired = true)]
        [TypeConverter(typeof(TypeNameConverter))]
        public Type RequestedType
        {
            get { return (Type)this["requestedType"]; }
        }

        /// <summary>Class created by the Singleton and NewInstance fetchers.</summary>
        [ConfigurationProperty("implementationType")]
        [TypeConverter(typeof(TypeNameConverter))]
        public Type ImplementationType
        {
            get { return (Type)this["implementationType"]; }
        }

        [ConfigurationProperty("additionalKey", DefaultValue = "")]
        public string AdditionalKey
        {
            get { return (string)this["additionalKey"]; }
        }

        [ConfigurationProperty("fetcher", DefaultValue = FetcherEnum.Singleton)]
        public FetcherEnum Fetcher
        {
            get { return (FetcherEnum)this["fetcher"]; }
        }

        /// <summary>IInstanceFetcher used when fetcher is Custom.</summary>
        [ConfigurationProperty("customFetcherType")]
        [TypeConverter(typeof(TypeNameConverter))]
        public Type CustomFetcherType
        {
            get { return (Type)this["customFetcherType"]; }
        }
    }
}
