/*
 * Stores one type-2 survey point line: a point identifier, a note, and north and east coordinates.
 * ToString writes them as pipe-separated fields in the order type, identifier, north, east, note.
 * LoadRiga reads the same positions back from an already split line, starting at index 1.
 */
using System.Collections.Generic;

namespace IT.JALNORIA.Libretto.APR
{
    /// <summary>
    /// Survey point line of type 2, with the same layout as type 1 plus a note field.
    /// </summary>
    public class Riga2
    {

        #region Properties

        /// <summary>
        /// The type code is always 2 and has no setter, so ToString writes it as field 0 and
        /// LoadRiga skips that field.
        /// </summary>
        private int m_IdTipoRiga = 2;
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

        private string m_Nota = string.Empty;
        public string Nota
        {
            get
            {
                return this.m_Nota;
            }
            set
            {
                this.m_Nota = value;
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
            // Four fixed decimals in the current culture, for example 1234.5 becomes "1234.5000";
            // any further digits are rounded away.
            parametri.Add(this.CoordNord.ToString("0.0000"));
            parametri.Add(this.CoordEst.ToString("0.0000"));
            // The note is written after the coordinates.
            parametri.Add(this.Nota.ToString());
            // The empty final field makes the line end with a pipe: id "P7", north 1, east 2 and
            // note "x" give "2|P7|1.0000|2.0000|x|".
            parametri.Add("");
            return string.Join("|", parametri.ToArray());
        }

        /// <summary>
        /// Reads the identifier, the coordinates and, when present, the note.
        /// </summary>
        public Riga2 LoadRiga(string[] values)
        {

            // Needs at least four fields or indexing throws. If double.Parse rejects a coordinate,
            // the identifier is already overwritten.
            this.IdentificativoPunto = values[1];
            this.CoordNord = double.Parse(values[2]);
            this.CoordEst = double.Parse(values[3]);
            // Without a fifth field the note keeps its current value, which is empty on a new
            // object.
            if (values.Length > 4)
                this.Nota = values[4];
            return this;
        }
    }
}
