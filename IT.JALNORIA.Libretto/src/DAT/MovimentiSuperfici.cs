/*
 * Represents one type-6 row of a pipe-separated libretto and the Particella objects it refers to.
 * LoadRiga checks the field count, the fixed sub-type "2" and a non-zero operation, then fills the
 * block number, both parcel identifiers, the operation and the area. ToString writes the same
 * fields back with fixed widths. The two identifiers live inside Particella instances that the
 * constructor creates, and the Particella1Identificativo and Particella2Identificativo properties
 * read and write through them.
 */
using System;
using System.Collections.Generic;

using IT.JALNORIA.Libretto.Properties;
using Beldetor.PGEO.Common.Helpers;

namespace IT.JALNORIA.Libretto.DAT
{
    public class MovimentiSuperfici : RigaLibretto
    {
        public static class Properties
        {
            public const string SottoTipoRiga = "SottoTipoRiga";
            public const string NumeroBlocco = "NumeroBlocco";
            public const string TipoOperazione = "TipoOperazione";
            public const string Particella1 = "Particella1";
            public const string Particella2 = "Particella2";
            public const string Superficie = "Superficie";

            public const string Particella1Identificativo = "Particella1Identificativo";
            public const string Particella2Identificativo = "Particella2Identificativo";
        }

        private int m_SottoTipoRiga;
        public int SottoTipoRiga
        {
            get { return m_SottoTipoRiga; }
            set { m_SottoTipoRiga = value; }
        }

        private int m_NumeroBlocco;
        public int NumeroBlocco
        {
            get { return m_NumeroBlocco; }
            set { m_NumeroBlocco = value; }
        }

        private int m_TipoOperazione;
        public int TipoOperazione
        {
            get { return m_TipoOperazione; }
            set { m_TipoOperazione = value; }
        }

        private Particella m_Particella1;
        public Particella Particella1
        {
            get { return m_Particella1; }
            set { m_Particella1 = value; }
        }

        private Particella m_Particella2;
        public Particella Particella2
        {
            get { return m_Particella2; }
            set { m_Particella2 = value; }
        }

        private int? m_Superficie;
        public int? Superficie
        {
            get { return m_Superficie; }
            set { m_Superficie = value; }
        }

        /// <summary>
        /// Reads and writes the identifier held by Particella1, so it depends on the instance the
        /// constructor creates; setting Particella1 to null makes both accessors throw.
        /// </summary>
        public string Particella1Identificativo
        {
            get { return Particella1.Identificativo; }
            set { Particella1.Identificativo = value; }
        }

        public string Particella2Identificativo
        {
            get { return Particella2.Identificativo; }
            set { Particella2.Identificativo = value; }
        }

        public MovimentiSuperfici()
            : base()
        {
            // Both parcels are created here so that LoadRiga, ToString and the identifier
            // pass-throughs can use them without null checks; each Particella starts with an empty
            // identifier.
            Particella1 = new Particella();
            Particella2 = new Particella();

            // Sets the inherited prospetto flag and fixes the type id at 6; LoadRiga later
            // overwrites the id with the parsed first field.
            m_IsRigaProspetto = true;
            m_IdTipoRiga = 6;
        }

        public override string ToString()
        {
            List<string> Items = new List<string>(); 

            Items.Add(IdTipoRiga.ToString());
            // The sub-type field is always written as "2", which is the only value LoadRiga
            // accepts in that position.
            Items.Add("2");
            // Fixed widths: the block number is right-aligned in 3 characters (7 becomes "  7"),
            // identifiers are left-aligned in 11 and the area is right-aligned in 8. Longer values
            // are not cut.
            Items.Add(NumeroBlocco.ToString().PadLeft(3));
            Items.Add(Particella1.Identificativo.PadRight(11));
            Items.Add(TipoOperazione.ToString());

            // An empty second parcel still fills its 11-character slot, so the fields after it
            // keep their positions.
            if (!string.IsNullOrEmpty(Particella2.Identificativo))
                Items.Add(Particella2.Identificativo.PadRight(11));
            else
                Items.Add("".PadRight(11));

            // A null Superficie converts to an empty string and is written as eight spaces. The
            // trailing empty item makes the row end with a separator.
            Items.Add(Superficie.ToString().PadLeft(8));
            Items.Add("");

            return string.Join("|", Items.ToArray());
        }

        public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
        {
            needsMoreData = false;
            m_IdTipoRiga = int.Parse(values[0]);

            // The checks run in order, so the first rule that fails decides the message, which
            // Resources.LoadRowError wraps with the type id and the rejoined row.
            if (values.Length < 6 || values.Length > 8)
                throw new FormatException(string.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), string.Format(Resources.LoadRowMovimentiSuperficiLengthError, values.Length)));
            if (!values[1].Equals("2"))
                throw new FormatException(string.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), Resources.LoadRowMovimentiSuperficiTypeError));
            // The comparison is on text, so only the exact string "0" is rejected as an operation
            // type, before any conversion.
            if (values[4].Equals("0"))
                throw new FormatException(string.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), Resources.LoadRowMovimentiSuperficiOperationTypeError));

            NumeroBlocco = DataTypeConverter.ConvertToInt(values[2], m_IdTipoRiga, values);
            // Trimming removes the padding that ToString adds, so an all-blank second parcel
            // becomes empty and skips validation below.
            Particella1.Identificativo = values[3].Trim();
            TipoOperazione = DataTypeConverter.ConvertToInt(values[4], m_IdTipoRiga, values);
            Particella2.Identificativo = values[5].Trim();
            Superficie = DataTypeConverter.ConvertToIntNullableAndSpaces(values[6], m_IdTipoRiga, values);

            // Validation runs only for non-empty identifiers and only after all fields are
            // assigned, so a failing check leaves this object partly filled.
            if (!String.IsNullOrEmpty(Particella1.Identificativo))
                DataTypeConverter.ValidateParticelleString(Particella1.Identificativo, m_IdTipoRiga, values, true);
            if (!String.IsNullOrEmpty(Particella2.Identificativo))
                DataTypeConverter.ValidateParticelleString(Particella2.Identificativo, m_IdTipoRiga, values, true);

            return this;
        }
    }





    /// <summary>
    /// Parcel data used by the rows; apart from ColturaDisplayValue, every member is a plain stored
    /// value.
    /// </summary>
    public class Particella
    {
        public static class Properties
        {
            public const string Identificativo = "Identificativo";
            public const string Coltura = "Coltura";
            public const string ColturaDisplayValue = "ColturaDisplayValue";
            public const string Classe = "Classe";
            public const string Superficie = "Superficie";

            public const string RedditoDominicale = "RedditoDominicale";
            public const string RedditoAgrario = "RedditoAgrario";
        }

        private string m_Identificativo = string.Empty;
        public string Identificativo
        {
            get { return m_Identificativo; }
            set { m_Identificativo = value; }
        }

        private int? m_Coltura;
        public int? Coltura
        {
            get { return m_Coltura; }
            set { m_Coltura = value; }
        }

        /// <summary>
        /// These labels are shown for a negative crop code and are recognised again when display
        /// text is parsed back.
        /// </summary>
        private const string DEADItalian = "ESTINTA";
        private const string DEADGerman = "GELÖSCHT";
        /// <summary>
        /// Getter: a non-negative code is zero-padded to two digits (3 gives "03", 123 stays
        /// "123"). A negative code gives the Italian label when the UI language is IT and the
        /// German label otherwise. A null code gives two spaces.
        /// </summary>
        public string ColturaDisplayValue
        {
            get
            {
                if (Coltura.HasValue)
                {
                    if (Coltura >= 0)
                        return Convert.ToString(Coltura).PadLeft(2, '0');
                    else
                    {
                        if (Localization.GetCurrentUICultureTwoLetterISOLanguageName().ToUpper().Equals("IT"))
                            return DEADItalian;
                        return DEADGerman;
                    }
                }
                return "  ";
            }
            set
            {
                int _Coltura;
                // Integer text sets the code. Otherwise either label, in any case and with
                // surrounding blanks, sets it to -1. Any other text, including the two spaces the
                // getter returns for null, leaves Coltura unchanged.
                if (int.TryParse(value, out _Coltura))
                    Coltura = _Coltura;
                else
                {
                    string colturaUpper = value.ToUpper().Trim();
                    if (colturaUpper.Equals(DEADGerman) || colturaUpper.Equals(DEADItalian))
                        Coltura = -1;
                }
            }
        }

        private int? m_Classe;
        public int? Classe
        {
            get { return m_Classe; }
            set { m_Classe = value; }
        }

        private int? m_Superficie;
        public int? Superficie
        {
            get { return m_Superficie; }
            set { m_Superficie = value; }
        }


        private double? m_RedditoDominicale;
        public double? RedditoDominicale
        {
            get { return m_RedditoDominicale; }
            set { m_RedditoDominicale = value; }
        }

        private double? m_RedditoAgrario;
        public double? RedditoAgrario
        {
            get { return m_RedditoAgrario; }
            set { m_RedditoAgrario = value; }
        }
    }
}
