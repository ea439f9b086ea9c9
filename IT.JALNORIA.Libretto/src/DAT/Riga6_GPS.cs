/*
 * Represents a GPS type 6 row of the DAT booklet: receiver type, start and end times, survey
 * method, a DOP type and value, and an optional note. LoadRiga checks the field count and each
 * coded value, throwing FormatException with a resource message on the first mismatch. ToString
 * writes the same fields back in pipe-delimited order.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Common.Helpers;
using System.Linq;

namespace IT.JALNORIA.Libretto.DAT
{
    public class Riga6_GPS : Riga6
    {
        /// <summary>
        /// Parsed from the text after '=' in the DOP field; defaults to 0.
        /// </summary>
        private Int32 m_ValoreDOP;

        public String TipoRicevitore
        {
            get { return m_TipoRicevitore; }
            set { m_TipoRicevitore = value; }
        }
        public DateTime DataInizio
        {
            get { return m_DataInizio; }
            set { m_DataInizio = value; }
        }
        public DateTime DataFine
        {
            get { return m_DataFine; }
            set { m_DataFine = value; }

        }
        public String MetodoRilievo
        {
            get { return m_MetodoRilievo; }
            set { m_MetodoRilievo = value; }
        }
        public Int32 ValoreDOP
        {
            get { return m_ValoreDOP; }
            set { m_ValoreDOP = value; }
        }
        public String TipoDOP
        {
            get { return m_TipoDOP; }
            set { m_TipoDOP = value; }
        }

        public override bool IsFirstRiga
        {
            get { return false; }
        }
        public override bool IsMultiRiga
        {
            get { return true; }
        }

        /// <summary>
        /// Defaults used when a row is built in code rather than loaded: L1, BAS, PDOP, and the
        /// construction time for both dates.
        /// </summary>
        private String m_TipoRicevitore = "L1";
        private DateTime m_DataInizio = DateTime.Now;
        private DateTime m_DataFine = DateTime.Now;
        private String m_MetodoRilievo = "BAS";
        private String m_TipoDOP = "PDOP";

        public Riga6_GPS()
        {
            // m_IdTipoRiga is inherited from Riga6; setting it here makes ToString and the error
            // messages report type 6.
            m_IdTipoRiga = 6;
        }

        public override string ToString()
        {
            List<string> row = new List<string>();

            row.Add(IdTipoRiga.ToString());
            row.Add(TipoRicevitore);
            row.Add(DataTypeConverter.ToStringForDatWithTime(DataInizio));
            row.Add(DataTypeConverter.ToStringForDatWithTime(DataFine));
            row.Add(MetodoRilievo);
            // TipoDOP and ValoreDOP share one field, e.g. PDOP and 3 give PDOP=3.
            row.Add(TipoDOP + "=" + ValoreDOP.ToString());
            // An empty note is left out entirely. That gives 7 fields instead of 8, the two counts
            // LoadRiga accepts.
            if (!String.IsNullOrEmpty(Nota))
                row.Add(Nota);
            row.Add("");

            return String.Join("|", row.ToArray());
        }

        public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
        {
            needsMoreData = false;

            // Counts include the empty field after the final pipe, so 7 means no note and 8 means
            // a note at index 6.
            if (values.Length < 7 || values.Length > 8)//obligatori: IdTipoRiga, TipoRicevitore, DataInizio, DataFine, CodiceQualità, TipoDOP, SeparatoreFinale; facoltativi: Nota
                throw new FormatException(String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowError,
                    m_IdTipoRiga, String.Join("|", values), String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowRiga6GPSLengthError, (values.Length - 1))));

            this.TipoRicevitore = values[1];

            // Only L1 and L2 are accepted, compared case-sensitively.
            if (this.TipoRicevitore != "L1" && this.TipoRicevitore != "L2")
                throw new FormatException(String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowError,
                    m_IdTipoRiga, String.Join("|", values), String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowRiga6GPSTRError, TipoRicevitore)));

            this.DataInizio = DataTypeConverter.ToDateTimeFromStringDat(values[2]);
            this.DataFine = DataTypeConverter.ToDateTimeFromStringDat(values[3]);
            this.MetodoRilievo = values[4];

            // Only BAS and RTK are accepted, compared case-sensitively.
            if (this.MetodoRilievo != "BAS" && this.MetodoRilievo != "RTK")
                throw new FormatException(String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowError,
                    m_IdTipoRiga, String.Join("|", values), String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowRiga6GPSMRError, MetodoRilievo)));

            int idx = values[5].IndexOf('=');

            // The '=' must sit at index 4, so the DOP type is exactly four characters. PDOP=3
            // passes; DOP=3, or a field without '=', throws.
            if (idx != 4)
                throw new FormatException(String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowError,
                m_IdTipoRiga, String.Join("|", values), String.Format(global::IT.JALNORIA.Libretto.Properties.Resources.LoadRowRiga6GPSDOPError, values[5])));

            this.TipoDOP = values[5].Substring(0, idx);
            // The text after '=' goes through DataTypeConverter.ConvertToInt along with the row
            // type and fields, e.g. HDOP=12 gives 12.
            this.ValoreDOP = DataTypeConverter.ConvertToInt(values[5].Substring(idx + 1), m_IdTipoRiga, values);


            if (values.Length == 8)
                this.Nota = values[6];

            return this;
        }

        /// <summary>
        /// Constant names matching the property names, for callers that refer to these properties
        /// by string.
        /// </summary>
        public static class Properties
        {
            public const string TipoRicevitore = "TipoRicevitore";
            public const string DataInizio = "DataInizio";
            public const string DataFine = "DataFine";
            public const string MetodoRilievo = "MetodoRilievo";
            public const string ValoreDOP = "ValoreDOP";
            public const string TipoDOP = "TipoDOP";
        }
    }

}
