/*
 * Represents a type 3 row: one graphic station with its identifier, north and east coordinates and
 * a note. ArcInfo reads and writes it as a pipe-delimited line.
 */
using System.Collections.Generic;
using Beldetor.PGEO.Common.Helpers;

namespace IT.JALNORIA.Libretto.APR
{
    public class Riga3
    {
        /// <summary>
        /// Fixed at 3 and exposed read-only, so every serialized row starts with 3.
        /// </summary>
        private int m_IdTipoRiga = 3;
        private string m_IdentificativoPunto = string.Empty;
        private double m_CoordNord;
        private double m_CoordEst;
        private string m_Nota = string.Empty;

        public int IdTipoRiga
        {
            get { return m_IdTipoRiga; }
        }

        public string IdentificativoPunto
        {
            get { return m_IdentificativoPunto; }
            set { m_IdentificativoPunto = value; }
        }

        public double CoordNord
        {
            get { return m_CoordNord; }
            set { m_CoordNord = value; }
        }

        public double CoordEst
        {
            get { return m_CoordEst; }
            set { m_CoordEst = value; }
        }

        public string Nota
        {
            get { return m_Nota; }
            set { m_Nota = value; }
        }

        public override string ToString()
        {
            List<string> ret = new List<string>();
            ret.Add(IdTipoRiga.ToString());
            ret.Add(IdentificativoPunto.ToString());
            // Coordinates always get four decimals, e.g. 12.5 becomes 12.5000. They use the
            // current culture, as double.Parse does in LoadRiga.
            ret.Add(this.CoordNord.ToString("0.0000"));
            ret.Add(this.CoordEst.ToString("0.0000"));
            ret.Add(this.Nota.ToString());
            // The empty last element makes the line end with a pipe, e.g.
            // 3|S1|12.5000|7.0000|note|.
            ret.Add("");

            return string.Join("|", ret.ToArray()); ;
        }

        /// <summary>
        /// Reads the identifier at index 1, the coordinates at 2 and 3 and the note at 4, in the
        /// same layout that ToString writes.
        /// </summary>
        public Riga3 LoadRiga(string[] values)
        {
            this.IdentificativoPunto = values[1];
            this.CoordNord = double.Parse(values[2]);
            this.CoordEst = double.Parse(values[3]);
            this.Nota = values[4];

            return this;
        }
    }
}
