using System;
using IT.JALNORIA.Util;
using Beldetor.PGEO.Common.Helpers;
using IT.JALNORIA.Libretto.DAT.Righe;
using IT.JALNORIA.Libretto.Properties;
using System.Text.RegularExpressions;

namespace IT.JALNORIA.Libretto.DAT
{
    /// <summary>
    /// 2	Punto rilevato singolarmente (coordinate geocentriche)
    /// 2	Punto singolo (con impostazioni sui sottotipi)
    /// 2	Riga a 5 campi, quelli con coordinate non nulle al terzo e quarto campo.
    /// 2	Riga a 4 campi, se la terza è nulla o è numerica, se la quarta è nulla o non è un numero.
    /// 2	Riga a 7 campi se il quinto è numerico, e il sesto e il settimo coordinate, formatoGB altrimenti.
    /// 2	Riga a 8 campi, se l'ultimo campo è numerico o nullo.
    /// </summary>
    public class Riga2 : RigaLibretto
    {
        #region Properties Class

        public static class Properties
        {
            public const string IdentificativoPunto = "IdentificativoPunto";
            public const string Nota = "Nota";
        }

        #endregion Properties Class

        #region Proprietà

        private string m_IdentificativoPunto = string.Empty;
        public string IdentificativoPunto
        {
            get { return m_IdentificativoPunto.ToUpper(); }
            set { m_IdentificativoPunto = value.ToUpper(); }
        }

        private string m_Nota = string.Empty;
        public string Nota
        {
            get { return m_Nota; }
            set { m_Nota = value; }
        }

        #endregion Proprietà

        ///<summary>
        ///Costruttore
        ///</summary>
        public Riga2()
        {
            m_IdTipoRiga = 2;
        }

        #region IRigaLibretto Methods

        /// <summary>
        /// Picks the concrete row class from the shape of the row, after a shared check on the
        /// point identifier. The array ends with an empty element after the closing delimiter, so
        /// the number of fields is values.Length - 1.
        /// </summary>
        public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
        {
            needsMoreData = false;
            m_IdTipoRiga = int.Parse(values[0]);
            // At least four fields are needed. Shorter rows are rejected here, before any field is
            // indexed.
            if (values.Length < 5)
                throw new FormatException(String.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), String.Format(Resources.LoadRowRiga2LengthError, values.Length - 1)));

            #region Verifico che il valore del punto sia un numero
            string idPunto = values[1];
            int t;
            // A plain integer with no leading zero is accepted as is. Anything else, such as
            // "012", must contain the PFnn/00nn/nnnn pattern in any letter case. The pattern is
            // not anchored, so a match anywhere in the string is enough.
            if (!int.TryParse(idPunto, out t) || idPunto.StartsWith("0"))
            {
                Regex r = new Regex(@"PF\d{2}/00\d{2}/\d{4}", RegexOptions.IgnoreCase);
                if (!r.IsMatch(idPunto))
                    throw new FormatException(String.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), String.Format(Resources.LoadRowRiga2PointIdentifierError, idPunto)));
            }

            #endregion Verifico che il valore del punto sia un numero

            // Two or more commas in the third element mean a comma-separated vector of three
            // components, so the row is a satellite reading. This check runs before any test on
            // the length.
            if (StringUtils.ContainsCount(values[2], ",") >= 2)
                return new Riga2_GPS().LoadRiga(values, out needsMoreData);

            // Fixed lengths come next: 5 always goes to A and 8 always goes to C, whatever the
            // last element holds.
            if (values.Length == 5)
                return new Riga2_Celerimetrica_A().LoadRiga(values, out needsMoreData);
            if (values.Length == 8)
                return new Riga2_Celerimetrica_C().LoadRiga(values, out needsMoreData);

            // The value -1 is the fallback when the last field, with points and commas stripped,
            // does not convert. It stands for "not a number".
            decimal lastNumber = DataTypeConverter.ConvertToDecimal(DataTypeConverter.RemovePointAndComma(values[values.Length - 2]), -1m);
            if (values.Length == 7)
            {
                // With 7 elements, a non-numeric last field means B and a numeric one means C.
                if (lastNumber.Equals(-1m))
                    return new Riga2_Celerimetrica_B().LoadRiga(values, out needsMoreData);
                else
                    return new Riga2_Celerimetrica_C().LoadRiga(values, out needsMoreData);
            }

            // Any other length (6, or more than 8) means A when the last field is non-numeric,
            // otherwise B.
            if (lastNumber.Equals(-1m))
                return new Riga2_Celerimetrica_A().LoadRiga(values, out needsMoreData);
            
            return new Riga2_Celerimetrica_B().LoadRiga(values, out needsMoreData);
        }

        #endregion IRigaLibretto Methods
    }
}
