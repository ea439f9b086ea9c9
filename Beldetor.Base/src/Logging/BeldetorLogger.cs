/*
 * Routes every log entry of the application through a single call to the logging library's Logger.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Beldetor.Base.Logging
{
    public static class BeldetorLogger
    {
        public static void Write(LogEntry logEntry)
        {
            Logger.Write(logEntry);
        }
    }
}
