// Stand-in for Enterprise Library's Logging block: Logger and LogEntry, writing lines to a log file beside the exe.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        public LogEntry(object message, string category, int priority, int eventId, TraceEventType severity, string title, IDictionary<string, object> properties)
        {
            Message = message == null ? null : message.ToString();
            Categories = new List<string> { category };
            Priority = priority; EventId = eventId; Severity = severity; Title = title;
            ExtendedProperties = properties ?? new Dictionary<string, object>();
            TimeStamp = DateTime.Now;
        }

        public string Message { get; set; }
        public ICollection<string> Categories { get; set; }
        public int Priority { get; set; }
        public int EventId { get; set; }
        public TraceEventType Severity { get; set; }
        public string Title { get; set; }
        public IDictionary<string, object> ExtendedProperties { get; set; }
        public DateTime TimeStamp { get; set; }

        public override string ToString()
        {
            return string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} [{2}] {3}{4}", TimeStamp, Severity, string.Join(",", Categories), string.IsNullOrEmpty(Title) ? "" : Title + ": ", Message);
        }
    }

    public static class Logger
    {
        private static readonly object sync = new object();

        /// <summary>File the entries are appended to: "trace.log" in the application's folder.</summary>
        public static string LogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "trace.log");

        /// <summary>
        /// Every entry is appended to LogFile whatever its category, priority or severity.
        /// Enterprise Library instead routes entries through the trace listeners and filters set in
        /// its configuration.
        /// </summary>
        public static void Write(object message)
        {
            LogEntry entry = message as LogEntry ?? new LogEntry(message, "General", -1, 1, TraceEventType.Information, string.Empty, null);
            lock (sync)
            {
                try { File.AppendAllText(LogFile, entry + Environment.NewLine); }
                catch (IOException) { Trace.WriteLine(entry.ToString()); }
                catch (UnauthorizedAccessException) { Trace.WriteLine(entry.ToString()); }
            }
        }
    }
}
