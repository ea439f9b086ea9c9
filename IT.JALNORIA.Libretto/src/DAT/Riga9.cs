/*
 * Holds the type-9 row: framing height, mean linear and angular precision, mean east, software
 * version, update type and note. The constructor builds the version string from the running
 * assembly. LoadRiga fills the numeric fields and the update type from the split text, and
 * ToString writes everything back in file order. CreateDefault passes a fixed default row through
 * LoadRiga.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beldetor.PGEO.Common.Helpers;
using System.Reflection;
using IT.JALNORIA.Libretto.Properties;

namespace IT.JALNORIA.Libretto.DAT
{
    public class Riga9 : RigaLibretto
    {
        public static class Properties
        {
            public const string Quota = "Quota";
            public const string EstMedia = "EstMedia";
            public const string PrecisioneLineare = "PrecisioneLineare";
            public const string PrecisioneAngolare = "PrecisioneAngolare";
            public const string Versione = "Versione";
            public const string TipoAggiornamento = "TipoAggiornamento";
            public const string Nota = "Nota";
        }

        /// <summary>
        /// Used only by the constructor to read the assembly version.
        /// </summary>
        private Beldetor.PGEO.Common.Helpers.AssemblyInfoHelper assHelper;

        ///<summary>
        /// Quota media di inquadramento
        ///</summary>
        private int m_Quota;
        public int Quota
        {
            get { return this.m_Quota; }
            set { this.m_Quota = value; }
        }

        /// <summary>
        /// Est medio inquadramento
        /// </summary>
        private int m_EstMedia;
        public int EstMedia
        {
            get { return this.m_EstMedia; }
            set { this.m_EstMedia = value; }
        }

        /// <summary>
        /// precisione lineare media del libretto
        /// </summary>
        private int m_PrecisioneLineare = 10;

        public int PrecisioneLineare
        {
            get { return this.m_PrecisioneLineare; }
            set { this.m_PrecisioneLineare = value; }
        }
        /// <summary>
        /// precisione angolare media del libretto
        /// </summary>
        private int m_PrecisioneAngolare = 20;

        public int PrecisioneAngolare
        {
            get { return this.m_PrecisioneAngolare; }
            set { this.m_PrecisioneAngolare = value; }
        }

        /// <summary>
        /// Versione del software usato
        /// </summary>
        private string m_Versione;
        public string Versione
        {
            get { return this.m_Versione; }
            set { this.m_Versione = value; }
        }

        /// <summary>
        /// Tipo di aggiornamento; i codici che iniziano con FN indicano una notifica
        /// </summary>
        private string m_TipoAggiornamento = "FR";
        public string TipoAggiornamento
        {
            get { return this.m_TipoAggiornamento; }
            set { this.m_TipoAggiornamento = value; }
        }

        /// <summary>
        /// NOTA: arbitraria associata al libretto
        /// </summary>
        private string m_Nota = string.Empty;
        public string Nota
        {
            get { return this.m_Nota; }
            set { this.m_Nota = value; }
        }

        public Boolean IsNotificationPaper
        {
            get
            {
                // True only for a non-empty update type that starts with "FN".
                if (!String.IsNullOrEmpty(TipoAggiornamento) && TipoAggiornamento.StartsWith("FN"))
                    return true;
                else
                    return false;
            }
        }


        public Riga9()
        {
            m_IdTipoRiga = 9;
            // Prefers the entry assembly and falls back to the executing assembly when
            // GetEntryAssembly returns null.
            assHelper = new AssemblyInfoHelper(Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly());
            // Drops the last dot-separated part of the version, so a four-part version keeps its
            // first three parts, then appends "-RTAA".
            string versione = assHelper.AssemblyVersion.Substring(0, assHelper.AssemblyVersion.LastIndexOf('.'));
            m_Versione = String.Format("{0}-RTAA", versione);
        }

        public override string ToString()
        {
            List<String> values = new List<string>();
            values.Add(IdTipoRiga.ToString());
            values.Add(Quota.ToString());//quota media di inquadramento
            values.Add(PrecisioneLineare.ToString());//precisione lineare media
            values.Add(PrecisioneAngolare.ToString());//precisione angolare media
            values.Add(EstMedia.ToString());//est medio inquadramento
            values.Add(Versione);//versione programma
            // Only the part before " -" is written, so a value such as "FN - descrizione" is saved
            // as "FN". A " -" at index 0 is not cut.
            String tipoAtg = TipoAggiornamento;
            if (TipoAggiornamento.IndexOf(" -") > 0) {
                tipoAtg = TipoAggiornamento.Substring(0, TipoAggiornamento.IndexOf(" -"));
            }
            values.Add(tipoAtg);
            values.Add(Nota);
            values.Add("");
            
            return String.Join("|", values.ToArray());
        }


        /// <summary>
        /// LoadRiga returns this instance, so this call overwrites the row with quota 0, precisions
        /// 100 and 100, east 650000, type FR and an empty note, and then returns it. The string
        /// splits into nine fields, the last two of them empty.
        /// </summary>
        public Riga9 CreateDefault()
        {
            String values = String.Format("9|0|100|100|650000|{0}|FR||", Versione);
            bool stub;
            return LoadRiga(values.Split('|'), out stub) as Riga9;
        }

        public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
        {
            needsMoreData = false;
            // The type is parsed before the length check, so a non-numeric first field fails with
            // the exception from Int32.Parse instead of the formatted one.
            m_IdTipoRiga = Int32.Parse(values[0]);
            // Eight fields mean there is no trailing delimiter, and nine is the usual form. The
            // version at index 5 is not read, so Versione keeps the value built in the
            // constructor.
            if (values.Length < 8 || values.Length > 9)
                                    throw new FormatException(
                                        String.Format(Resources.LoadRowError,
                                        m_IdTipoRiga, 
                                        String.Join("|", values), 
                                        String.Format(Resources.LoadRowRiga9LengthError, values.Length - 1)));
            this.Quota = DataTypeConverter.ConvertToInt(values[1], m_IdTipoRiga, values);
            this.PrecisioneLineare = DataTypeConverter.ConvertToInt(values[2], m_IdTipoRiga, values);
            this.PrecisioneAngolare = DataTypeConverter.ConvertToInt(values[3], m_IdTipoRiga, values);
            // East is parsed as a decimal and then cast, which drops the fractional part:
            // "650000.9" becomes 650000.
            this.EstMedia = (int)DataTypeConverter.ConvertToDecimal(values[4], m_IdTipoRiga, values);

            //Per i LRF prodotti da GP3 deve essere aggiornato il tipoAgg
            if (!Libretto.IsCentralDatabaseUsed && values[6] != "FR")
                m_TipoAggiornamento = "FR";
            else
                m_TipoAggiornamento = values[6];

            // Only the nine-field form has its note read from index 7. With eight fields the
            // previous note is kept.
            if (values.Length == 9)
            {
                this.Nota = values[7];
            }
            return this;

        }
    }

}
