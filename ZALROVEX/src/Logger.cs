using System.IO;

namespace ZALROVEX
{
    /// <summary>
    /// Classe di gestione Log
    /// </summary>
    public static class Logger
    {
        
        static StreamWriter log;
        static string LogFileName;

        /// <summary>
        /// Inizializza il ciclo di log
        /// </summary>
        public static void Init()
        {
                // The log lives in a "Shape" subfolder of the user's temp folder; File.CreateText
                // truncates any previous log, so each Init starts a fresh file.
                LogFileName= Path.Combine(Path.Combine(Path.GetTempPath(), "Shape"), "geometry.log");
                Directory.CreateDirectory(Path.GetDirectoryName(LogFileName));
                log = File.CreateText(LogFileName);
                // AutoFlush keeps every line on disk at once, so the log survives a crash.
                log.AutoFlush = true;
        }

        /// <summary>
        /// Permette di scrivere una riga in coda al file di Log
        /// </summary>
        /// <param name="s">stringa a scrivere</param>
        public static void WriteLine(string s)
        {
            if (log != null && log.BaseStream != null)
            {
                // A closed or read-only stream drops the line silently instead of throwing.
                if (log.BaseStream.CanWrite)
                    log.WriteLine(s);
            }
            else
            {
                // Reached when Init was never called; LogFileName must already be set, otherwise
                // the path is null and File.AppendText throws.
                log = File.AppendText(LogFileName);
                log.AutoFlush = true;
                log.WriteLine(s);
            }
            
        }

        /// <summary>
        /// Permette di forzare la chiusura della classe di scrittura del file di log
        /// </summary>
        public static void Finalize()
        {
            // Calling this before Init does nothing; after it, the next WriteLine goes to a stream
            // that can no longer write, so the line is dropped.
            if (log != null)
            {
                if (log.BaseStream != null)
                    log.Flush();
                log.Close();
            }
        }
    }
}
