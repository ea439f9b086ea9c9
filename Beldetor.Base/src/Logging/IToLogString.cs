/*
 * Renders an object as log text for a given severity.
 */
namespace Beldetor.Base.Logging
{
    using System.Diagnostics;

    public interface IToLogString
    {
        string ToLogString(TraceEventType severity);
    }
}
