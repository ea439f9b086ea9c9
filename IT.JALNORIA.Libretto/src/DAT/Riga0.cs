/*
 * Models the type-0 header row of a libretto. It holds the submission date and protocol,
 * CodiceComune, CentinaiaPF, the parcels, TecnicoRedattore with Qualifica and Provincia, an
 * optional registration number, CodiceFiscale and IndirizzoPEC. LoadRiga validates and parses a
 * split row, replaces four German titles with other listed titles, and requires the current
 * culture to match the language of the title. It then maps the title to a QualificaId that the
 * Italian and German forms share. ToString writes the fields back in the same order, with case
 * normalised by the setters and CentinaiaPF and CodiceComune zero-padded.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.Common.Exceptions;
using IT.JALNORIA.Libretto.Properties;

namespace IT.JALNORIA.Libretto.DAT
{
    public class Riga0 : RigaLibretto
    {
        public static class Properties
        {
            public const string QualificaId = "QualificaId";
            public const string DataPresentazione = "DataPresentazione";
            public const string ProtocolloPresentazione = "ProtocolloPresentazione";
            public const string TecnicoRedattore = "TecnicoRedattore";
            public const string Qualifica = "Qualifica";
            public const string Provincia = "Provincia";
            public const string CodiceComune = "CodiceComune";
            public const string CentinaiaPF = "CentinaiaPF";
            public const string Particelle = "Particelle";
            public const string NumeroIscrizione = "NumeroIscrizione";
            public const string CodiceComuneId = "CodiceComuneId";

            public const string IndirizzoPEC = "IndirizzoPEC";
            public const string CodiceFiscale = "CodiceFiscale";
        }

        private long m_QualificaId;
        public long QualificaId
        {
            get { return m_QualificaId; }
            set { m_QualificaId = value; }
        }

        private DateTime m_DataPresentazione;
        public DateTime DataPresentazione
        {
            get { return m_DataPresentazione; }
            set { m_DataPresentazione = value; }
        }

        private int m_ProtocolloPresentazione;
        public int ProtocolloPresentazione
        {
            get { return m_ProtocolloPresentazione; }
            set { m_ProtocolloPresentazione = value; }
        }

        private string m_TecnicoRedattore = string.Empty;
        public string TecnicoRedattore
        {
            // The value is stored and returned upper-cased, so the input's case is lost; the
            // setter needs a non-null value because it calls ToUpper.
            get { return m_TecnicoRedattore.ToUpper(); }
            set { m_TecnicoRedattore = value.ToUpper(); }
        }

        private string m_Qualifica = string.Empty;
        public string Qualifica
        {
            get { return m_Qualifica; }
            set { m_Qualifica = value; }
        }

        private string m_Provincia = string.Empty;
        public string Provincia
        {
            get { return m_Provincia; }
            set { m_Provincia = value; }
        }

        private string m_CodiceComune = string.Empty;
        public string CodiceComune
        {
            // Padding is applied only on read: "21" is stored as given and returned as "0021",
            // while codes of four or more characters are returned unchanged.
            get { return m_CodiceComune.PadLeft(4, '0'); }
            set { m_CodiceComune = value; }
        }

        /// <summary>
        /// Parses the unpadded stored code, and text that is not a whole number yields -1 instead
        /// of throwing. Setting it stores the number's plain text.
        /// </summary>
        public long CodiceComuneId
        {
            get
            {
                long _CodiceComuneId;
                if (!long.TryParse(m_CodiceComune, out _CodiceComuneId))
                    _CodiceComuneId = -1;
                return _CodiceComuneId;
            }
            set { m_CodiceComune = value.ToString(); }
        }

        private int m_CentinaiaPF;
        public int CentinaiaPF
        {
            // A zero value is replaced by 10 and stored on first read, so an unset CentinaiaPF
            // reads as 10 and ToString writes "0010".
            get
            {
                if (m_CentinaiaPF == 0)
                    m_CentinaiaPF = 10;
                return m_CentinaiaPF;
            }
            set
            {
                // A value whose text has fewer than four characters and does not end in 0 is
                // multiplied by ten. For example, 5 becomes 50 and 123 becomes 1230, while 120 and
                // 1234 are kept.
                if (!value.ToString().EndsWith("0") && value.ToString().Length < 4)
                    m_CentinaiaPF = value * 10;
                else
                    m_CentinaiaPF = value;

            }
        }

        public string CentinaiaPFDisplay
        {
            // Reads the field directly, so unlike CentinaiaPF it shows an unset value as "0000"
            // rather than the default 10.
            get { return m_CentinaiaPF.ToString().PadLeft(4, '0'); }
            set
            {
                // Text that does not parse leaves the field at 0. The value then goes through the
                // CentinaiaPF setter, so the same times-ten rule applies.
                int.TryParse(value, out m_CentinaiaPF);
                CentinaiaPF = m_CentinaiaPF;
            }
        }

        public string CentinaiaPFAsString
        {
            get { return CentinaiaPF.ToString(); }
        }

        private string m_Particelle = string.Empty;
        public string Particelle
        {
            get { return m_Particelle; }
            set { m_Particelle = value; }
        }

        private int? m_NumeroIscrizione;
        public int? NumeroIscrizione
        {
            get { return m_NumeroIscrizione; }
            set { m_NumeroIscrizione = value; }
        }

        public string DataPresentazioneProtocolloDisplayString
        {
            get
            {
                // Gives the last two digits of the submission year, zero-padded, followed by the
                // protocol: a year ending in 07 with protocol 345 gives "07345".
                return Convert.ToString(DataPresentazione.Year % 100).PadLeft(2, '0') + ProtocolloPresentazione.ToString();
            }
        }

        private bool _IsImport;
        public bool IsImport
        {
            get { return _IsImport; }
            set { _IsImport = value; }
        }

        private string m_IndirizzoPEC = string.Empty;
        public string IndirizzoPEC
        {
            // The value is kept lower-case in both directions, just as CodiceFiscale is kept
            // upper-case.
            get { return m_IndirizzoPEC.ToLower(); }
            set { m_IndirizzoPEC = value.ToLower(); }
        }

        private string m_CodiceFiscale = string.Empty;
        public string CodiceFiscale
        {
            get { return m_CodiceFiscale.ToUpper(); }
            set { m_CodiceFiscale = value.ToUpper(); }
        }

        public Riga0()
            : base()
        {
            m_IdTipoRiga = 0;
        }

        public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
        {
            needsMoreData = false;
            m_IdTipoRiga = int.Parse(values[0]);

            // Between 9 and 13 fields are accepted; the error message reports the count minus one.
            if (values.Length < 9 || values.Length > 13)
                throw new FormatException(string.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), string.Format(Resources.LoadRowRiga0LengthError, values.Length - 1)));

            // A six-character date uses the two-digit-year format from DataTypeConverter and
            // anything else uses the full format; ParseExact throws FormatException on a mismatch.
            if (values[1].Length == 6)
                DataPresentazione = DateTime.ParseExact(values[1], DataTypeConverter.DateFormatForDat2DigitYear, null);
            else
                DataPresentazione = DateTime.ParseExact(values[1], DataTypeConverter.DateFormatForDat, null);
            ProtocolloPresentazione = int.Parse(values[2]);
            CodiceComune = values[3];
            CentinaiaPF = DataTypeConverter.ConvertToInt(values[4], m_IdTipoRiga, values);
            Particelle = values[5];
            TecnicoRedattore = values[6];
            Qualifica = values[7];
            // These four titles are replaced by titles from the lists below before the checks run,
            // so they are validated and mapped as those titles. All comparisons are exact and
            // case-sensitive.
            if (Qualifica == "FACHINGENIEUR F. LANDWIRTSCHAFT") Qualifica = "DIPLOMIERTER AGRARTECHNIKER";
            if (Qualifica == "FACHINGENIEUR F. BAUWESEN") Qualifica = "SACHVERSTÄNDIGER FÜR BAUWESEN";
            if (Qualifica == "DR. DER AGRARWISS.") Qualifica = "DOKTOR DER AGRARWISSENSCHAFT";
            if (Qualifica == "SACHVERSTÄNDIGER FÜR LANDWIRTSCHAFT") Qualifica = "DIPLOMIERTER AGRARTECHNIKER";

            #region Qualifiche vecchie
            // An Italian title requires an Italian current culture and a German title a German
            // one. Otherwise LanguageFormatException stops the load before Provincia and the later
            // fields are read.
            if (Qualifica == "ARCHITETTO" ||
                Qualifica == "DOTTORE IN AGRARIA" ||
                Qualifica == "GEOMETRA" ||
                Qualifica == "INGEGNERE" ||
                Qualifica == "PERITO AGRARIO" ||
                Qualifica == "PERITO EDILE" ||
                Qualifica == "AGROTECNICO")
            {
                if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName != "it")
                    throw new LanguageFormatException(Resources.LoadRowRiga0Language);
            }
            if (Qualifica == "ARCHITEKT" ||
                Qualifica == "DOKTOR DER AGRARWISSENSCHAFT" ||
                Qualifica == "GEOMETER" ||
                Qualifica == "INGENIEUR" ||
                Qualifica == "SACHVERSTÄNDIGER FÜR BAUWESEN" ||
                Qualifica == "DIPLOMIERTER AGRARTECHNIKER" ||
                Qualifica == "AGRARBETRIEBSWIRT")
            {
                if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName != "de")
                    throw new LanguageFormatException(Resources.LoadRowRiga0Language);
            }

            // Each Italian title and its German counterpart share one id from 0 to 6. An
            // unrecognised title leaves QualificaId unchanged, which on a new instance is 0, the
            // same as the first pair.
            switch (Qualifica)
            {
                case "ARCHITETTO":
                case "ARCHITEKT":
                    QualificaId = 0;
                    break;
                case "DOTTORE IN AGRARIA":
                case "DOKTOR DER AGRARWISSENSCHAFT":
                    QualificaId = 1;
                    break;
                case "GEOMETRA":
                case "GEOMETER":
                    QualificaId = 2;
                    break;
                case "INGEGNERE":
                case "INGENIEUR":
                    QualificaId = 3;
                    break;
                case "PERITO AGRARIO":
                case "DIPLOMIERTER AGRARTECHNIKER":
                    QualificaId = 4;
                    break;
                case "PERITO EDILE":
                case "SACHVERSTÄNDIGER FÜR BAUWESEN":
                    QualificaId = 5;
                    break;
                case "AGROTECNICO":
                case "AGRARBETRIEBSWIRT":
                    QualificaId = 6;
                    break;
                default:
                    break;
            }
            #endregion

            Provincia = values[8];
            // The registration number is optional: a missing or empty field leaves it null, while
            // non-numeric text raises FormatException.
            if (values.Length > 9 && values[9].Length > 0)
            {
                int num = 0;
                if (int.TryParse(values[9], out num))
                    NumeroIscrizione = num;
                else
                    throw new FormatException(string.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), Resources.LoadRowRiga0NumeroIscrizioneError));
            }
            // CodiceFiscale and IndirizzoPEC are read only from a full 13-field row. With 9 to 12
            // fields they are cleared, even if fields 10 and 11 hold text.
            if (values.Length > 12)
            {
                CodiceFiscale = values[10];
                IndirizzoPEC = values[11];
            }
            else
            {
                CodiceFiscale = "";
                IndirizzoPEC = "";
            }
            return this;
        }

        public override string ToString()
        {
            List<string> Items = new List<string>();

            Items.Add(IdTipoRiga.ToString());
            Items.Add(DataTypeConverter.ToStringForDat(DataPresentazione));
            Items.Add(ProtocolloPresentazione.ToString());
            Items.Add(CodiceComune);
            Items.Add(CentinaiaPF.ToString("0000"));
            Items.Add(Particelle);
            Items.Add(TecnicoRedattore);
            Items.Add(Qualifica);
            Items.Add(Provincia);
            // A null registration number becomes an empty field, so later positions do not shift.
            if (NumeroIscrizione.HasValue)
                Items.Add(NumeroIscrizione.ToString());
            else
                Items.Add("");
            Items.Add(CodiceFiscale);
            Items.Add(IndirizzoPEC);
            // ToString writes thirteen items in all, the most LoadRiga accepts, so a written row
            // is read back with its CodiceFiscale and IndirizzoPEC.
            Items.Add("");

            return string.Join("|", Items.ToArray());
        }
    }
}
