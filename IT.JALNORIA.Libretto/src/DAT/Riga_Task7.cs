/*
 * Defines two type 7 row forms of the DAT booklet. One is a contour line with a declared vertex
 * count, vertex names and a two-letter colour and line-type code; the other is an isolated point
 * with one vertex and a point type. Riga7_Contorno may span several rows: LoadRiga reads the first
 * row and copies its vertices into a private list. AppendMoreData is then fed each following row,
 * adding vertices from rows whose count field is 0 and checking the total against the declared
 * count when any other row arrives. Both classes write back through ToString in the layout they
 * read.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Common.Helpers;
using IT.JALNORIA.Libretto.DAT.Righe;
using System.Linq;

namespace IT.JALNORIA.Libretto.DAT
{
    public class Riga7_Contorno : Riga7
    {
        private String m_ColoreTipoLinea = String.Empty;

        public String ColoreTipoLinea
        {
            get { return m_ColoreTipoLinea; }
            set { m_ColoreTipoLinea = value; }
        }

        /// <summary>
        /// Colore and TipoLinea are derived from ColoreTipoLinea through StringUtils on each read;
        /// they have no storage of their own.
        /// </summary>
        public String Colore
        {
            get { return StringUtils.DecodeColoreTipoLineaGetC(ColoreTipoLinea); }
        }

        public String TipoLinea
        {
            get { return StringUtils.DecodeColoreTipoLineaGetTL(ColoreTipoLinea); }
        }

        public override bool IsFirstRiga
        {
            // True when the declared vertex count is above zero; continuation rows carry 0 there.
            get { return m_NumeroVertici > 0; }
        }
        public override bool IsMultiRiga
        {
            get { return true; }
        }

        /// <summary>
        /// Collects vertices from the first row and every continuation row; ListaVertici keeps only
        /// the first row's vertices.
        /// </summary>
        private List<VerticeContorno> internListaVertici = new List<VerticeContorno>();

        public Riga7_Contorno()
        {
            m_IdTipoRiga = 7;
        }

        public override string ToString()
        {
            List<string> row = new List<string>();

            row.Add(IdTipoRiga.ToString());
            row.Add(NumeroVertici.ToString());
            foreach (VerticeContorno v in ListaVertici)
                row.Add(v.NomePunto);
            // The code is written after the vertices, in the slot that LoadRiga inspects at
            // values.Length - 2.
            row.Add(ColoreTipoLinea);
            row.Add("");

            return String.Join("|", row.ToArray());
        }

        public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
        {
            needsMoreData = false;

            // Three fields is the minimum: type, count and the empty field after the final pipe.
            if (values.Length < 3)
                throw new FormatException(String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowError, 
                    m_IdTipoRiga, String.Join("|", values), String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowRiga7ContLengthError, (values.Length - 1))));

            NumeroVertici = DataTypeConverter.ConvertToInt(values[1], m_IdTipoRiga, values);
            ListaVertici = new List<VerticeContorno>(NumeroVertici);
            // Indices 2 to Length-3 are vertices; Length-2 is either a vertex or the code, and the
            // last field is empty. For 7|3|A|B|C|RC| (length 7), A and B are read here.
            for (int i = 2; i < values.Length - 2; i++)
                ListaVertici.Add(new VerticeContorno(values[i]));

            // RC is kept when the last slot is empty or passes ValidateFiducialPointString. In the
            // second case that slot is added as a vertex, e.g. 7|3|A|B|C| gives vertices A, B and
            // C with code RC.
            ColoreTipoLinea = "RC";
            if (DataTypeConverter.ValidateFiducialPointString(values[values.Length - 2]))
            {
                ListaVertici.Add(new VerticeContorno(values[values.Length - 2]));
            }
            else
            {
                if (!String.IsNullOrEmpty(values[values.Length - 2]))
                    ColoreTipoLinea = values[values.Length - 2];
            }

            // copia in interna listavertici per accodamento invocato dopo
            this.internListaVertici.AddRange(this.ListaVertici);

            // The code must be two letters, the first R, N or V and the second C, P or T: NT
            // passes, RX throws.
            if (ColoreTipoLinea.Length != 2)
                throw new FormatException(String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowError, 
                    m_IdTipoRiga, String.Join("|", values), String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowRiga7ContLineError, ColoreTipoLinea)));
            if (ColoreTipoLinea[0] != 'R' && ColoreTipoLinea[0] != 'N' && ColoreTipoLinea[0] != 'V')
                throw new FormatException(String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowError,
                    m_IdTipoRiga, String.Join("|", values), String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowRiga7ContLineError, ColoreTipoLinea[0])));
            if (ColoreTipoLinea[1] != 'C' && ColoreTipoLinea[1] != 'P' && ColoreTipoLinea[1] != 'T')
                throw new FormatException(String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowError,
                    m_IdTipoRiga, String.Join("|", values), String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowRiga7ContLineError, ColoreTipoLinea[1])));
            // A row holding exactly 10 vertices with a declared count of 1 to 9 fails, and more
            // than 10 vertices must match the count exactly. Under 10, more vertices than declared
            // fails, while fewer are allowed for continuation rows. A declared 0 passes unless
            // more than 10 vertices are read.
            if (ListaVertici.Count == 10 && NumeroVertici < 10 && NumeroVertici != 0)
                throw new FormatException(String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowError,
                    m_IdTipoRiga, String.Join("|", values), global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowRiga7ContVerticiError));
            if (ListaVertici.Count > 10 && ListaVertici.Count != NumeroVertici)
                throw new FormatException(String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowError,
                    m_IdTipoRiga, String.Join("|", values), global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowRiga7ContVerticiError));
            if (ListaVertici.Count < 10 && NumeroVertici != 0 && ListaVertici.Count >= NumeroVertici && ListaVertici.Count != NumeroVertici)
                throw new FormatException(String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowError,
                    m_IdTipoRiga, String.Join("|", values), global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowRiga7ContVerticiError));

            // VerticeContorno is a struct, so each modified copy must be stored back into the list
            // or the code would be lost. Each name is then passed to the validating overload along
            // with the row.
            for (int i = 0; i < ListaVertici.Count; i++)
            {
                VerticeContorno v = ListaVertici[i];
                v.ColoreTipoLinea = this.ColoreTipoLinea;
                ListaVertici[i] = v;
                DataTypeConverter.ValidateFiducialPointString(v.NomePunto, m_IdTipoRiga, values);
            }

            return this;
        }

        public override void AppendMoreData(string[] values, out bool needsMoreData)
        {
            // A row of the same type with count 0 is a continuation: its vertices are added and
            // needsMoreData tells the caller to keep feeding rows.
            if (values[0] == this.IdTipoRiga.ToString() &&
                values[1] == "0") 
            {
                needsMoreData = true;
                // Vertices end before Length-2 unless that slot passes the fiducial check, in
                // which case it is included. For example, 7|0|D|E| adds D and E when E is a valid
                // point. No code is read from continuation rows.
                int endIndex = values.Length - 2;
                 if (DataTypeConverter.ValidateFiducialPointString(values[values.Length - 2]))
                    endIndex = values.Length - 1;

                for (int i = 2; i < endIndex; i++)
                    this.internListaVertici.Add(new VerticeContorno(values[i]));

            }
            else 
            {
                // Any other row closes the contour: the collected total must equal the declared
                // count, e.g. 10 plus 4 for a declared 14, or FormatException is thrown.
                needsMoreData = false;
                if (internListaVertici.Count != this.NumeroVertici) 
                {
                    throw new FormatException(String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowError,
                        this.IdTipoRiga, this.ToString(), global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowRiga7ContVerticiError));
                }
            }
        }

        public static class Properties
        {
            public const string NumeroVertici = "NumeroVertici";
            public const string ListaVertici = "ListaVertici";
            public const string ColoreTipoLinea = "ColoreTipoLinea";
        }

    }

    public class Riga7_PuntoIsolato : Riga7
    {
        private String m_TipoPunto = String.Empty;

        public String TipoPunto
        {
            get { return m_TipoPunto; }
            set { m_TipoPunto = value; }
        }

        public Riga7_PuntoIsolato()
        {
            m_IdTipoRiga = 7;
        }

        public override string ToString()
        {
            List<string> row = new List<string>();

            row.Add(IdTipoRiga.ToString());
            row.Add(NumeroVertici.ToString());
            foreach (VerticeContorno v in ListaVertici)
                row.Add(v.NomePunto);
            row.Add(TipoPunto);
            row.Add("");

            return String.Join("|", row.ToArray());
        }

        public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
        {
            needsMoreData = false;

            // Exactly five fields are required: type, count, one point name, point type and the
            // empty field, e.g. 7|1|S1|PS|.
            if (values.Length != 5)
                throw new FormatException(String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowError,
                    m_IdTipoRiga, String.Join("|", values), String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowRiga7PiLengthError, (values.Length - 1))));

            NumeroVertici = DataTypeConverter.ConvertToInt(values[1], m_IdTipoRiga, values);

            if (NumeroVertici != 1)
                throw new FormatException(String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowError,
                    m_IdTipoRiga, String.Join("|", values), String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowRiga7PiNvError, NumeroVertici)));

            ListaVertici = new List<VerticeContorno>();
            VerticeContorno v = new VerticeContorno(values[2]);
            ListaVertici.Add(v);

            TipoPunto = values[3];
            // PD, PV and PS are the accepted types; ArcInfo builds PS entries for graphic
            // stations.
            if (TipoPunto != "PD" && TipoPunto != "PV" && TipoPunto != "PS")
                throw new FormatException(String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowError,
                    m_IdTipoRiga, String.Join("|", values), String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowRiga7PiTipoError, values.Length - 1)));

            foreach (VerticeContorno point in ListaVertici)
                DataTypeConverter.ValidateFiducialPointString(point.NomePunto, m_IdTipoRiga, values);

            return this;
        }

        public static class Properties
        {
            public const string NumeroVertici = "NumeroVertici";
            public const string ListaVertici = "ListaVertici";
            public const string TipoPunto = "TipoPunto";
        }

    }

}
