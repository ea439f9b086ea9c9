/*
 * Resets the file attributes, read-only included, of Access .mdb files named in connection
 * strings, and returns a text report of each step. RemoveReadOnlyFlagAccessFile collects
 * connection strings from the application configuration and the user settings and passes each to
 * RemoveReadOnlyFlagFromConnectionStringFile. That method parses out the .mdb path, checks that
 * the file exists and sets its attributes; an exception from setting them is logged and noted in
 * the report.
 */
using System;
using System.Configuration;
using System.IO;
using System.Security;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Beldetor.PGEO.Common.Helpers
{
    public static class FileUtils
    {
        public static string RemoveReadOnlyFlagFromConnectionStringFile(string connString)
        {
            string infoString = string.Empty;
            if (string.IsNullOrEmpty(connString))
            {
                infoString = "ConnectionString not found";
            }
            else
            {
                // The OLEDB check ignores case, but the "Data Source=" search below is
                // case-sensitive.
                if (!connString.ToUpper().Contains("OLEDB"))
                {
                    infoString = "ConnectionString is not for MsAccess. doesnt contain OLEDB. ConnString: " + connString;
                }
                else
                {
                    int posData = connString.IndexOf("Data Source=");
                    // A match at index 0 is also rejected, so some text such as the provider must
                    // come before Data Source.
                    if (posData <= 0)
                    {
                        infoString = "ConnectionString is not correct. doesnt contain Data Source=. ConnString: " + connString;
                    }
                    else
                    {
                        // 12 is the length of "Data Source=", so the substring starts at the path.
                        string tempNewString = connString.Substring(posData + 12);
                        int posmdb = tempNewString.IndexOf(".mdb");
                        if (posmdb <= 0)
                        {
                            infoString = "ConnectionString is not correct. doesnt contain .mdb. TempConnString" + tempNewString;
                        }
                        else
                        {
                            // Keeps the path through ".mdb" and drops the options after it:
                            // "C:\db\x.mdb;" gives posmdb 7 and the path "C:\db\x.mdb"; a relative
                            // path resolves against the current directory.
                            string mdbFile = Path.GetFullPath(tempNewString.Substring(0, posmdb + 4));
                            if (!File.Exists(mdbFile))
                            {
                                infoString = "File doesnt exist: " + mdbFile;
                            }
                            else
                            {
                                infoString = "File " + mdbFile + " is: " + File.GetAttributes(mdbFile).ToString() + "\n";
                                try
                                {
                                    // Normal replaces all attributes, clearing read-only along
                                    // with any others such as hidden or archive.
                                    File.SetAttributes(mdbFile, FileAttributes.Normal);
                                    infoString += ("File " + mdbFile + " NOW is: " + File.GetAttributes(mdbFile).ToString() + "\n");
                                }
                                catch (Exception exAttributes)
                                {
                                    // Failures such as denied access are logged through the
                                    // Enterprise Library Logger and added to the report instead of
                                    // being rethrown.
                                    Logger.Write("EXCEPTION in File.SetAttributes:   " + exAttributes.ToString());
                                    infoString += "Exception on File.SetAttributes";
                                }
                            }
                        }
                    }
                }
            }
            return infoString;
        }

        /// <summary>
        /// Clears the flags of every file named by a *MSAccess connection string ({0} = startup folder)
        /// and of the UserMSAccessPath copy when set. The settings class lives in Beldetor.PGEO, which
        /// references this assembly, so it is read by name.
        /// </summary>
        public static string RemoveReadOnlyFlagAccessFile()
        {
            string infoString = string.Empty;
            // Trailing separators are trimmed so a connection string such as "{0}\data.mdb" does
            // not get a doubled separator.
            string startupPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            foreach (ConnectionStringSettings cs in ConfigurationManager.ConnectionStrings)
            {
                // Names are matched case-sensitively at the end, e.g. "DataMSAccess"; each result
                // goes on its own report line.
                if (cs.Name.EndsWith("MSAccess"))
                    infoString += RemoveReadOnlyFlagFromConnectionStringFile(string.Format(cs.ConnectionString, startupPath)) + "\n";
            }
            // The true argument makes a missing type or assembly throw rather than return null.
            Type settingsType = Type.GetType("Beldetor.PGEO.Transversal.Properties.Settings, Beldetor.PGEO", true);
            object settings = settingsType.GetProperty("Default").GetValue(null, null);
            // Each named property must exist on the settings type and hold a string.
            Func<string, string> read = name => (string)settingsType.GetProperty(name).GetValue(settings, null);
            // Wraps the user path in a Jet connection string so the parser above finds "OLEDB", a
            // "Data Source=" after the provider, and the .mdb name.
            if (!string.IsNullOrEmpty(read("UserMSAccessPath")))
                infoString += RemoveReadOnlyFlagFromConnectionStringFile("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.Combine(read("UserMSAccessPath"), read("MSAccessFileName")));
            return infoString;
        }
    }
}
