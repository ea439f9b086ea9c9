// Stand-in for Enterprise Library's Exception Handling block: policies log the exception and ask the caller to rethrow.
using System;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    public interface IExceptionHandler
    {
        Exception HandleException(Exception exception, Guid handlingInstanceId);
    }

    public static class ExceptionPolicy
    {
        /// <summary>Logs the exception under the policy's name; true tells the caller to rethrow it.</summary>
        public static bool HandleException(Exception exceptionToHandle, string policyName)
        {
            if (exceptionToHandle == null) throw new ArgumentNullException("exceptionToHandle");
            Logger.Write(new LogEntry(exceptionToHandle, policyName, 0, 0, TraceEventType.Error, "Exception policy " + policyName, null));
            return true;
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Configuration
{
    /// <summary>Configuration data of a custom exception handler.</summary>
    public class CustomHandlerData { }
}

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    /// <summary>Names the configuration data type of a custom provider.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConfigurationElementTypeAttribute : Attribute
    {
        public ConfigurationElementTypeAttribute(Type configurationType) { ConfigurationType = configurationType; }
        public Type ConfigurationType { get; private set; }
    }
}
