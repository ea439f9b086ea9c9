/*
 * Gives typed access to the authenticationServiceClientSection configuration section: three
 * optional TimeSpan values for the principal, the strong-authentication check and the
 * service-access check, plus the required service URL. Get returns null when the section is absent
 * or of another type.
 */
using System;
using System.Configuration;

namespace Beldetor.Authentication.Configuration
{
    public class AuthenticationServiceClientConfigurationSection : ConfigurationSection
    {
        private const string defaultSectionName = "authenticationServiceClientSection";
        public static AuthenticationServiceClientConfigurationSection Get()
        {
            return Get(defaultSectionName);
        }

        private static AuthenticationServiceClientConfigurationSection Get(string sectionName)
        {
            return ConfigurationManager.GetSection(sectionName) as AuthenticationServiceClientConfigurationSection;
        }

        #region Properties

        /// <summary>
        /// The configuration system converts the attribute text to a TimeSpan, so a value such as
        /// 00:05:00 means five minutes.
        /// </summary>
        [ConfigurationProperty("CachePrincipal")]
        public System.TimeSpan CachePrincipal
        {
            get { return (System.TimeSpan)this["CachePrincipal"]; }
        }
        [ConfigurationProperty("CacheIsStrongAuthenticated")]
        public System.TimeSpan CacheIsStrongAuthenticated
        {
            get { return (System.TimeSpan)this["CacheIsStrongAuthenticated"]; }
        }
        [ConfigurationProperty("CacheHasAccessToService")]
        public System.TimeSpan CacheHasAccessToService
        {
            get { return (System.TimeSpan)this["CacheHasAccessToService"]; }
        }
        /// <summary>
        /// Because this attribute is marked required, the configuration system rejects the section
        /// when it is missing.
        /// </summary>
        [ConfigurationProperty("AuthenticationServiceUrl", IsRequired = true)]
        public string AuthenticationServiceUrl
        {
            get { return (string)this["AuthenticationServiceUrl"]; }
        }

        #endregion
    }
}
