/*
 * Thin wrapper over DAT.Riga7: text output and loading are both delegated to it, and the load's
 * more-data flag is discarded.
 */
using IT.JALNORIA.Libretto.DAT;

namespace IT.JALNORIA.Libretto.APR
{
    public class Riga7
    {
        private IT.JALNORIA.Libretto.DAT.Riga7 m_datRiga7 = new IT.JALNORIA.Libretto.DAT.Riga7();
        public IT.JALNORIA.Libretto.DAT.Riga7 DatRiga7
        {
            get
            {
                return this.m_datRiga7;
            }
            set
            {
                this.m_datRiga7 = value;
            }
        }

        public override string ToString()
        {
           return DatRiga7.ToString();
        }

        public Riga7 LoadRiga(string[] values)
        {
            bool needsMoreData;
            // The "as" cast makes DatRiga7 null if the loader returns another line type.
            DatRiga7 = new IT.JALNORIA.Libretto.DAT.Riga7().LoadRiga(values, out needsMoreData) as IT.JALNORIA.Libretto.DAT.Riga7;

            return this;
        }
    }
}
