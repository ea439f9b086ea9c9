using System;
using System.Configuration;
using System.Data;
using Beldetor.Base.Security;

namespace Beldetor.Base.DataAccess.Configuration
{
    /// <summary>
    /// Connection Processor Configuration for ConnectionManager class.
    /// </summary>
    public class ConnectionProcessorConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// Name of default section of configuration file.
        /// </summary>
        private const String defaultSectionName = "connectionProcessorSection";

        /// <summary>
        /// Instance type of connection processor singleton.
        /// </summary>
        private static String connectionProcessorInstanceType = null;

        /// <summary>
        /// Instance of system wide connection processor.
        /// </summary>
        private static IConnectionProcessor connectionProcessorInstance = null;

        /// <summary>
        /// Guards the connection processor singleton fields.
        /// </summary>
        private static readonly Object syncRoot = new Object();

        /// <summary>
        /// Implementation type of connection processor (must implements IConnectionProcessor).
        /// </summary>
        [ConfigurationProperty("connectionProcessorType", IsRequired =true)]
        public String ConnectionProcessorType
        {
            get
            {
                return (String) this["connectionProcessorType"];
            }
        }

        /// <summary>
        /// If true sets permission to the entire application code provided by the system context.
        /// Note: This can expose the application to security risk, many BELDETOR.Employee legacy functions allow usage of functions from the user interface.
        /// </summary>
        [ConfigurationProperty("revertToSelf", DefaultValue = false)]
        public Boolean RevertToSelf
        {
            get
            {
                return (Boolean)this["revertToSelf"];
            }
        }

        /// <summary>
        /// Opens database connection, and configure the connection, using default section.
        /// </summary>
        /// <param name="connection">connection to open</param>
        public static void Open(IDbConnection connection)
        {
            Open(connection, defaultSectionName);
        }

        /// <summary>
        /// Opens database connection, and configure the connection, using specified section.
        /// </summary>
        /// <param name="connection">connection to open</param>
        /// <param name="sectionName">section name of configuration file to use in configuration process</param>
        public static void Open(IDbConnection connection, String sectionName)
        {
            // The section is read again on every open, so a processor type changed in
            // configuration takes effect on the next open.
            ConnectionProcessorConfigurationSection configSection = ConfigurationManager.GetSection(sectionName) as ConnectionProcessorConfigurationSection;
            Boolean revertToSelf = false;
            IConnectionProcessor processor = null;
            lock (syncRoot)
            {
                if (configSection != null)
                {
                    revertToSelf = configSection.RevertToSelf;
                    string connectionProcessorType = configSection.ConnectionProcessorType;
                    // The processor is built once per distinct type string and then reused for later
                    // connections; the static fields are shared by every caller and guarded by a lock.
                    if (connectionProcessorType != connectionProcessorInstanceType)
                    {
                        if (String.IsNullOrEmpty(connectionProcessorType))
                        {
                            // no connection processor was configured
                            connectionProcessorInstance = null;
                            connectionProcessorInstanceType = connectionProcessorType;
                        }
                        else
                        {
                            // Type.GetType needs an assembly-qualified name unless the type lives in
                            // the calling assembly or mscorlib. An unknown name makes it return null,
                            // which makes CreateInstance throw; a type not implementing
                            // IConnectionProcessor fails at the cast.
                            connectionProcessorInstance = (IConnectionProcessor) Activator.CreateInstance(Type.GetType(connectionProcessorType));
                            connectionProcessorInstanceType = connectionProcessorType;
                        }
                    }
                }
                else
                {
                    // Without the section, no processor runs and the connection opens with the
                    // identity switch off.
                    connectionProcessorInstance = null;
                    connectionProcessorInstanceType = null;
                }
                processor = connectionProcessorInstance;
            }

            // The open and the post-open processing run inside the same identity scope, so the
            // processor sees the connection under the identity it was opened with and also gets
            // the identity that was active before.
            using (ImpersonationScope ss = new ImpersonationScope(revertToSelf))
            {
                connection.Open();

                if (processor != null)
                {
                    processor.Process(connection, revertToSelf, ss.PreviousWindowsIdentity);
                }
            }
        }
    }
}
