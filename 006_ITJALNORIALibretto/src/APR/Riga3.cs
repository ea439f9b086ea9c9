using System.Collections.Generic;
using Beldetor.PGEO.Common.Helpers;

namespace IT.JALNORIA.Libretto.APR
{
    public class Riga3
    {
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
            ret.Add(this.CoordNord.ToString("0.0000"));
            ret.Add(this.CoordEst.ToString("0.0000"));
            ret.Add(this.Nota.ToString());
            ret.Add("");

            return string.Join("|", ret.ToArray()); ;
        }

        /// <summary>
        /// Only the coordinates are read, from indices 1 and 2. ToString writes the identifier at
        /// index 1 and the coordinates at 2 and 3, so a written row does not read back the same
        /// way. The identifier and note stay empty.
        /// </summary>
        public Riga3 LoadRiga(string[] values)
        {
            // double.Parse uses the current culture, as does the "0.0000" format in ToString. The
            // decimal separator therefore depends on the machine's settings.
            this.CoordNord = double.Parse(values[1]);
            this.CoordEst = double.Parse(values[2]);

            return this;
        }
    }
}
