/*
 * Converts a line-type-1 point, with an identifier and north and east coordinates, to and from
 * pipe-separated text.
 */
using System.Collections.Generic;

namespace IT.JALNORIA.Libretto.APR
{
    public class Riga1
    {

        #region Properties

        /// <summary>
        /// The property has no setter, so every instance reports type 1.
        /// </summary>
        private int m_IdTipoRiga = 1;
        public int IdTipoRiga
        {
            get
            {
                return this.m_IdTipoRiga;
            }
        }

        private string m_IdentificativoPunto = string.Empty;
        public string IdentificativoPunto
        {
            get
            {
                return this.m_IdentificativoPunto;
            }
            set
            {
                this.m_IdentificativoPunto = value;
            }
        }

        private double m_CoordNord = 0.0;
        public double CoordNord
        {
            get
            {
                return this.m_CoordNord;
            }
            set
            {
                this.m_CoordNord = value;
            }
        }

        private double m_CoordEst = 0.0;
        public double CoordEst
        {
            get
            {
                return this.m_CoordEst;
            }
            set
            {
                this.m_CoordEst = value;
            }
        }

        #endregion Properties

        public override string ToString()
        {
            List<string> parametri = new List<string>();

            parametri.Add(this.IdTipoRiga.ToString());
            parametri.Add(this.IdentificativoPunto.ToString());
            // Rounds to four decimals using the current culture, which is also the culture
            // double.Parse uses in LoadRiga.
            parametri.Add(this.CoordNord.ToString("0.0000"));
            parametri.Add(this.CoordEst.ToString("0.0000"));
            // The empty last element leaves a separator at the end of the line.
            parametri.Add("");
            return string.Join("|", parametri.ToArray());
        }

        /// <summary>
        /// Reads positions 1 to 3; the type in values[0] is ignored, and a malformed coordinate
        /// makes double.Parse throw.
        /// </summary>
        public Riga1 LoadRiga(string[] values)
        {

            this.IdentificativoPunto = values[1];
            this.CoordNord = double.Parse(values[2]);
            this.CoordEst = double.Parse(values[3]);
            return this;
        }
    }
}
