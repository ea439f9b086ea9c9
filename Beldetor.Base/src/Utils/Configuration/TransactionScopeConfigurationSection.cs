using System;
using System.Configuration;

namespace Beldetor.Base.Utils.Configuration
{
    /// <summary>
    /// Configuration for System.Transactions.TransactionScope creation.
    /// </summary>
    public class TransactionScopeConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// Name of default section of configuration file.
        /// </summary>
        private const string defaultSectionName = "transactionScopeSection";

        /// <summary>
        /// Default Transaction Timeout.
        /// </summary>
        [ConfigurationProperty("defaultScopeTimeOut")]
        public TimeSpan DefaultScopeTimeOut
        {
            get
            {
                // Without the attribute the value is TimeSpan.Zero, because TimeSpan defaults to
                // zero; if that value is passed to a TransactionScope, System.Transactions reads
                // zero as no timeout.
                return (TimeSpan)this["defaultScopeTimeOut"];
            }
        }

        /// <summary>
        /// Returns the DefaultScopeTimeOut property from the configuration file, using the default section.
        /// </summary>
        /// <returns>A TimeSpan or a null value.</returns>
        public static TimeSpan? GetDefaultScopeTimeOut()
        {
            return GetDefaultScopeTimeOut(defaultSectionName);
        }

        /// <summary>
        /// Returns the DefaultScopeTimeOut property from the configuration file, using the specified section.
        /// </summary>
        /// <param name="sectionName">Section Name to use</param>
        /// <returns>A TimeSpan or a null value.</returns>
        public static TimeSpan? GetDefaultScopeTimeOut(string sectionName)
        {
            TransactionScopeConfigurationSection configSection = ConfigurationManager.GetSection(sectionName) as TransactionScopeConfigurationSection;
            if (configSection != null)
            {
                return configSection.DefaultScopeTimeOut;
            }

            // Null is returned only when the section is missing, so callers can fall back to their
            // own timeout.
            return null;
        }
    }
}
