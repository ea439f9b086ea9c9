/*
 * Builds OleDb connections to an Access database from configuration, and keeps a simple
 * cross-process lock as a text file next to that database. The lock file holds the name of the
 * user who owns it. LockDb checks the file through CheckIfDbLocked and then writes it, returning
 * an open stream that the caller keeps until it hands that stream to UnlockDb. GetLockFileFullPath
 * builds the lock file's path from the database path that GetConnection resolves, so a custom
 * database folder moves the lock file with it.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Beldetor.Base.Configuration;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.Configuration.Exceptions;
using System.IO;
using Beldetor.PGEO.DataAccess.Properties;
using Beldetor.PGEO.Entities;

namespace Beldetor.PGEO.DataAccess.MSAccess
{
    class Utils
    {
        /// <summary>
        /// Returns an unopened connection; the caller opens it and owns it.
        /// </summary>
        public static OleDbConnection GetConnection(ConnectionString connectionString)
        {
            // The configuration key is the connection-string value's text with "MSAccess"
            // appended.
            string connStr = connectionString.ToString() + @"MSAccess";

            string ConnectionString = AuthConnectionString.GetConnectionString(ConfigurationManager.ConnectionStrings[connStr].ConnectionString);

            if (String.IsNullOrEmpty(ConnectionString))
            {
                throw new BeldetorConfigurationException(String.Format("No connection string '{0}' found in .config file!", connStr));
            }

            // This first connection is built mainly so its DataSource can be read when the path is
            // swapped below.
            OleDbConnection oledbConnection = new OleDbConnection(ConnectionString);

            // Potrebbe esserci una stringa custom a cui fare riferimento
            if (!String.IsNullOrEmpty(Beldetor.PGEO.Transversal.Properties.Settings.Default.UserMSAccessPath))
            {
                // When UserMSAccessPath is set, the database file is that folder combined with
                // MSAccessFileName, and the file must already exist.
                string strDbPath = Path.Combine(Beldetor.PGEO.Transversal.Properties.Settings.Default.UserMSAccessPath, Beldetor.PGEO.Transversal.Properties.Settings.Default.MSAccessFileName);
                if (!File.Exists(strDbPath))
                    throw new Exception(String.Format("File {0} not found!", strDbPath));
                // The DataSource text in the configured string is replaced with the custom path,
                // so every other connection setting is kept.
                oledbConnection = new OleDbConnection(
                    ConnectionString.Replace(oledbConnection.DataSource, strDbPath));
            }

            return oledbConnection;
        }        

        /// <summary>
        /// Returns an empty string when the lock is taken; otherwise it returns the name of the
        /// user who holds it. On success, msAccessDbLockFileStream stays open and must later be
        /// passed to UnlockDb.
        /// </summary>
        public static string LockDb(ConnectionString connectionString, string userName, out string lockFileFullPath, out FileStream msAccessDbLockFileStream)
        {            
            lockFileFullPath = GetLockFileFullPath(connectionString);
            msAccessDbLockFileStream = null;
            // A null stream is passed, so CheckIfDbLocked always reads whatever lock file is
            // already there.
            string lockedBy = CheckIfDbLocked(lockFileFullPath, msAccessDbLockFileStream);

            // Names are compared without regard to case, so a lock this same user left behind does
            // not block them.
            if (!String.IsNullOrEmpty(lockedBy) && lockedBy.ToUpper() != userName.ToUpper())
            {
                return lockedBy;
            }

            // A lock file left by this same user, or an empty one, is overwritten; otherwise
            // CreateNew is used. FileShare.Read lets others read the holder's name while the file is held.
            msAccessDbLockFileStream
                = new FileStream(lockFileFullPath, File.Exists(lockFileFullPath) ? FileMode.Create : FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Read);            
            // The writer is flushed but not disposed, because disposing it would also close the
            // stream that holds the lock.
            StreamWriter writer = new StreamWriter(msAccessDbLockFileStream);

            writer.WriteLine(userName);
            writer.Flush();
            return "";
        }

        public static void UnlockDb(string lockFileFullPath, ref FileStream msAccessDbLockFileStream)
        {                        
            // The stream is closed first so that the file can be deleted; the ref parameter is set
            // to null so the caller's copy does not point to a closed stream.
            if (msAccessDbLockFileStream != null)
            {
                msAccessDbLockFileStream.Close();
                msAccessDbLockFileStream = null;
            }

            // The file is deleted even when no stream was passed, so a leftover lock file can be
            // removed this way.
            if (File.Exists(lockFileFullPath))
            {
                File.Delete(lockFileFullPath);
            }
        }

        /// <summary>
        /// Returns the name on the lock file's first line. It returns an empty string when there is
        /// no file or when the caller already holds the stream, and null when the file is empty.
        /// </summary>
        public static string CheckIfDbLocked(string lockFileFullPath, FileStream msAccessDbLockFileStream)
        {            
            if (!File.Exists(lockFileFullPath))
            {
                return String.Empty;
            }

            if (msAccessDbLockFileStream != null)
            {
                return string.Empty;
            }            

            FileStream lockFileStream = null;
            StreamReader reader = null;

            try
            {
                // FileShare.ReadWrite is needed here because the holder keeps the file open for
                // ReadWrite. Asking for less sharing would fail while the lock is held.
                lockFileStream
                    = new FileStream(lockFileFullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                reader
                    = new StreamReader(lockFileStream);
                return reader.ReadLine();
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();                    
                }                                
                if (lockFileStream != null)
                {
                    lockFileStream.Close();                   
                }  
            }
        }

        /// <summary>
        /// Puts LockFileName in the database's folder. For example, a DataSource of D:\x\db.mdb
        /// loses "db.mdb", which leaves D:\x\, and the lock file is D:\x\ plus LockFileName.
        /// </summary>
        public static string GetLockFileFullPath(ConnectionString connectionString)
        {
            OleDbConnection conn = GetConnection(connectionString);
            string file = System.IO.Path.GetFileName(conn.DataSource);
            return System.IO.Path.Combine(conn.DataSource.Remove(conn.DataSource.Length - file.Length), Settings.Default.LockFileName);
        }
    }
}
