using System;
using System.Configuration;

namespace Beldetor.Base.Reporting.Configuration
{
    /// <summary>
    /// Configuration of FileReportsManager.
    /// </summary>
    public class FileReportsManagerConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// Default Section Name.
        /// </summary>
        public const String DefaultSectionName = "fileReportsManagerSection";        

        /// <summary>
        /// Config File Name.
        /// </summary>
        [ConfigurationProperty("ConfigFile")]
        public String ConfigFile
        {
            get
            {
                // Null when the attribute is left out of the section, since the property declares
                // no default value.
                return (String)this["ConfigFile"];
            }
        }

        /// <summary>
        /// Obtains FileReportsManagerConfigurationSection from config file, using default section name.
        /// </summary>
        /// <returns>FileReportsManagerConfigurationSection</returns>
        public static FileReportsManagerConfigurationSection Get()
        {
            // Reads the section registered under "fileReportsManagerSection"; a config file that
            // registers it under another name must call the overload taking a section name.
            return Get(DefaultSectionName);
        }

        /// <summary>
        /// Obtains FileReportsManagerConfigurationSection from config file, using specified section name.
        /// </summary>
        /// <param name="sectionName">Section Name</param>
        /// <returns>FileReportsManagerConfigurationSection</returns>
        public static FileReportsManagerConfigurationSection Get(string sectionName)
        {
            // Returns null both when the section is absent and when it is registered with another
            // handler type, because "as" swallows the type mismatch; callers must check for null.
            return ConfigurationManager.GetSection(sectionName) as FileReportsManagerConfigurationSection;
        }
    }
}
