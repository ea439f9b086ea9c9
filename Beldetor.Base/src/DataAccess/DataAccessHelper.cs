/*
 * Helpers for the data-access layer. They build connections from named configuration connection
 * strings that subscribers may rewrite, and log commands with their parameter values. They also
 * render Oracle parameters as literals, map an entity's status flags to an operation letter, and
 * write bytes into an Oracle LOB. Everything is static, so handlers attached to
 * CustomizeConnectionString apply to every later connection.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.OracleClient;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using Beldetor.Base.Configuration.Exceptions;
using Beldetor.Base.Entities;
using Beldetor.Base.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Beldetor.Base.DataAccess
{
    public static class DataAccessHelper
    {
        /// <summary>Raised with every connection string read from the config; handlers may replace it.</summary>
        public static event EventHandler<CustomizeConnectionStringEventArgs> CustomizeConnectionString;

        /// <summary>
        /// New unopened connection with the connection string "name + suffix" of the config file,
        /// as customized by the CustomizeConnectionString handlers.
        /// </summary>
        public static TConn GetConnectionFromConfigFile<TConn>(string name, string suffix) where TConn : IDbConnection, new()
        {
            // The two parts are joined without a separator.
            string key = name + suffix;
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[key];
            // A missing entry and an empty string both raise the configuration exception.
            if (settings == null || string.IsNullOrEmpty(settings.ConnectionString))
                throw new BeldetorConfigurationException("No connection string '" + key + "' found in .config file!");
            CustomizeConnectionStringEventArgs e = new CustomizeConnectionStringEventArgs(settings.ConnectionString);
            // Copied to a local, so an unsubscribe between the null check and the call cannot
            // leave a null delegate.
            EventHandler<CustomizeConnectionStringEventArgs> handler = CustomizeConnectionString;
            if (handler != null)
                handler(null, e);
            // The connection is returned unopened; the caller opens and disposes it.
            TConn connection = new TConn();
            connection.ConnectionString = e.ConnectionString;
            return connection;
        }

        public static void LogDbCommand(string commandText, ICollection<string> categories, IDbCommand command)
        {
            LogDbCommand(commandText, categories, command, string.Empty);
        }

        /// <summary>Logs a command before it runs: its text and its parameters with their values.</summary>
        public static void LogDbCommand(string commandText, ICollection<string> categories, IDbCommand command, string title)
        {
            StringBuilder text = new StringBuilder(commandText);
            if (command != null)
                foreach (IDataParameter parameter in command.Parameters)
                    text.AppendFormat("\n  {0} = {1}", parameter.ParameterName, parameter.Value == null || parameter.Value == DBNull.Value ? "NULL" : parameter.Value);
            // The message object is the StringBuilder, with no category, priority 0, event id 0
            // and verbose severity.
            LogEntry entry = new LogEntry(text, null, 0, 0, TraceEventType.Verbose, title, null);
            // The categories are copied; a null collection makes the List constructor throw.
            entry.Categories = new List<string>(categories);
            BeldetorLogger.Write(entry);
        }

        /// <summary>The parameter's value as a PL/SQL literal (for logged scripts).</summary>
        public static string FormatParameterForOracleExecute(OracleParameter parameter)
        {
            object value = parameter.Value;
            // The checks run in order, so a DBNull value never reaches the later branches.
            if (value == null || value == DBNull.Value)
                return "NULL";
            if (value is DateTime)
                return "TO_DATE('" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "', 'YYYY-MM-DD HH24:MI:SS')";
            if (value is string || value is char)
                return "'" + value.ToString().Replace("'", "''") + "'";
            if (value is bool)
                return (bool)value ? "1" : "0";
            // Numbers use the invariant culture, so 1.5 prints with a dot.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>Operation of a persist: 'D' deleted, 'I' new, 'U' modified, null nothing to do.</summary>
        public static char? GetOperationTypeChar(ISupportStatus entity)
        {
            // Deleted is tested first, then New, then Modified, so an entity flagged both New and
            // Deleted gives 'D'.
            if ((entity.Status & EntityStatus.Deleted) != 0)
                return 'D';
            if ((entity.Status & EntityStatus.New) != 0)
                return 'I';
            if ((entity.Status & EntityStatus.Modified) != 0)
                return 'U';
            return null;
        }

        public static void WriteBytesToBlob(byte[] data, OracleLob lob)
        {
            lob.BeginBatch(OracleLobOpenMode.ReadWrite);
            // Writes the whole array at the LOB's current position, between BeginBatch and
            // EndBatch.
            lob.Write(data, 0, data.Length);
            lob.EndBatch();
        }
    }
}
