/*
 * Groups the two header rows of a division prospetto with its particle rows and surface-movement
 * rows, and writes them out as text. ToString first stores the total row count in the second
 * header. It then emits the headers, the particle rows and the movement rows, one per line and in
 * that order.
 */
using System.Collections.Generic;
using System.Text;

namespace IT.JALNORIA.Libretto.DAT
{
    public class ProspettoDivisione
    {
        public static class Properties
        {
            public const string Intestazione = "Intestazione";
            public const string Intestazione2 = "Intestazione2";
            public const string DatiParticelle = "DatiParticelle";
            public const string MovimentiSuperfici = "MovimentiSuperfici";
        }

        private Intestazione1 m_Intestazione;
        public Intestazione1 Intestazione
        {
            get { return m_Intestazione; }
            set { m_Intestazione = value; }
        }

        private Intestazione2 m_Intestazione2;
        public Intestazione2 Intestazione2
        {
            get { return m_Intestazione2; }
            set { m_Intestazione2 = value; }
        }

        private List<RigaLibretto> m_DatiParticelle;
        public List<RigaLibretto> DatiParticelle
        {
            get { return m_DatiParticelle; }
            set { m_DatiParticelle = value; }
        }

        private List<RigaLibretto> m_MovimentiSuperfici;
        public List<RigaLibretto> MovimentiSuperfici
        {
            get { return m_MovimentiSuperfici; }
            set { m_MovimentiSuperfici = value; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The count is set on every call, even when nothing is written, and it sums both lists
            // (3 particle rows and 2 movements give 5).
            Intestazione2.NumeroRighe = DatiParticelle.Count + MovimentiSuperfici.Count;
            // With no particle rows the result is empty, even if surface movements exist.
            if (DatiParticelle.Count > 0)
            {
                sb.AppendLine(Intestazione.ToString());
                sb.AppendLine(Intestazione2.ToString());

                // Each foreach casts its entries, so DatiParticelle must hold only DatiParticelle
                // objects and MovimentiSuperfici only MovimentiSuperfici objects; any other entry
                // throws InvalidCastException.
                foreach (DatiParticelle RigaLibretto in DatiParticelle)
                {
                    sb.AppendLine(RigaLibretto.ToString());
                }
                foreach (MovimentiSuperfici RigaLibretto in MovimentiSuperfici)
                {
                    sb.AppendLine(RigaLibretto.ToString());
                }
            }
            return sb.ToString();
        }
    }
}
