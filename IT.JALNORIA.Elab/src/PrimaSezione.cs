using System;
using System.Reflection;

namespace IT.JALNORIA.Elab
{
    /// <summary>
    /// STRUTTURE UTILIZZATE PER IL FILE DI AUSILIO WRK
    /// </summary>
    public class PrimaSezione
    {
        public long nelab;
        public DateTime startTime;
        public DateTime endTime;

        /// <summary>
        /// Versione dell'eseguibile.
        /// </summary>
        public Version versione = Assembly.GetExecutingAssembly().GetName().Version;

        public PrimaSezione()
        {
            // nelab is an instance field that starts at 0, so after this increment it is always 1
            // and does not count across instances.
            nelab++;
            startTime = DateTime.Now;
        }
    }
}
