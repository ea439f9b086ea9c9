/*
 * Object builder assembler that creates the user-scoped rolling listener from configuration data.
 * Assemble casts the configuration to UserScopedRollingTraceListenerData, resolves the formatter
 * through the inherited GetFormatter, and passes every setting unchanged to
 * UserScopeRollingFileListener. That listener's constructor then rewrites the file name for the
 * current user and time.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace Beldetor.Base.Logging.Extension
{
  public class UserScopedRollingTraceListenerAssembler : RollingTraceListenerAssembler
  {
    public UserScopedRollingTraceListenerAssembler(): base()
    {
    } 

    public override TraceListener Assemble(IBuilderContext context, TraceListenerData objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
    {
      // This is a direct cast, so configuration data of any other type throws InvalidCastException
      // instead of falling back to the base assembler.
      UserScopedRollingTraceListenerData castObjectConfiguration = (UserScopedRollingTraceListenerData)objectConfiguration;

      ILogFormatter formatter = this.GetFormatter(context, castObjectConfiguration.Formatter, configurationSource, reflectionCache);

      UserScopeRollingFileListener listener = new UserScopeRollingFileListener(
          castObjectConfiguration.FileName,
          castObjectConfiguration.Header,
          castObjectConfiguration.Footer,
          formatter,
          castObjectConfiguration.RollSizeKB,
          castObjectConfiguration.TimeStampPattern,
          castObjectConfiguration.RollFileExistsBehavior,
          castObjectConfiguration.RollInterval);

      return listener;
    }
  }
}
