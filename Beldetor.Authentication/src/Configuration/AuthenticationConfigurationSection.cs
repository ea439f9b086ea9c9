/*
 * Reads the authenticationSection configuration section and turns its settings into the objects
 * the rest of the library uses. Get looks the section up by its fixed name. AuthenticationProvider
 * builds an IAuthenticationProvider from the configured type name and keeps it in static fields,
 * so every caller that reads the section shares one provider instance until the configured name
 * changes.
 */
using System;
using System.Configuration;

namespace Beldetor.Authentication.Configuration
{
    public class AuthenticationConfigurationSection : ConfigurationSection
    {
        private const string defaultSectionName = "authenticationSection";
        /// <summary>
        /// A static cache shared by all section instances. It is paired with
        /// authenticationProviderType, which records the type name the cached provider was built
        /// from.
        /// </summary>
        private static IAuthenticationProvider authenticationProvider = null;
        private static string authenticationProviderType = string.Empty;
        public static AuthenticationConfigurationSection Get()
        {
            return Get(defaultSectionName);
        }

        private static AuthenticationConfigurationSection Get(string sectionName)
        {
            // Returns null when no section with that name exists or it is of a different type.
            return ConfigurationManager.GetSection(sectionName) as AuthenticationConfigurationSection;
        }

        #region Properties

        public IAuthenticationProvider AuthenticationProvider
        {
            get
            {
                if (authenticationProviderType != AuthenticationProviderType)
                {
                    lock (authenticationProviderType)
                    {
                        if (authenticationProviderType != AuthenticationProviderType)
                        {
                            // Type.GetType needs an assembly-qualified name for types outside the
                            // calling assembly and mscorlib. If the name resolves to nothing,
                            // CreateInstance throws.
                            authenticationProvider = (IAuthenticationProvider)Activator.CreateInstance(Type.GetType(AuthenticationProviderType));
                            authenticationProviderType = AuthenticationProviderType;
                        }
                    }
                }

                return authenticationProvider;
            }
        }

        [ConfigurationProperty("AuthenticationProviderType", IsRequired = true)]
        private string AuthenticationProviderType
        {
            get { return (string)this["AuthenticationProviderType"]; }
        }

        [ConfigurationProperty("ServiceInstanceUID", IsRequired = true)]
        public string ServiceInstanceUID
        {
            get { return (string)this["ServiceInstanceUID"]; }
        }

        [ConfigurationProperty("ThrowOnNoAccess", IsRequired = true)]
        public bool ThrowOnNoAccess
        {
            get { return (bool)this["ThrowOnNoAccess"]; }
        }

        #endregion
    }
}
