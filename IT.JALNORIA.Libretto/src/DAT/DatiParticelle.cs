/*
 * Parses and writes one pipe-separated libretto row of type 6, which holds a parcel's old state
 * and new state. LoadRiga receives the already split fields and picks a layout by their count:
 * exactly 18 fields use the older layout, and 14 to 17 fields go to the newer one, which rejects
 * fewer than 15. After either layout it passes both incomes through FormatEuro and validates the
 * non-empty identifiers. ToString always writes the newer layout with fixed-width fields. The flat
 * compatibility properties read and write through the two Particella objects made in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Beldetor.PGEO.Common;
using Beldetor.PGEO.Common.Helpers;
using IT.JALNORIA.Libretto.Properties;


namespace IT.JALNORIA.Libretto.DAT
{
    /// <summary>
    /// A row flagged as prospetto with type id 6, both set by the constructor; LoadRiga later
    /// overwrites the type id with the parsed first field.
    /// </summary>
    public class DatiParticelle : RigaLibretto
    {
        #region "Property declarations"

        /// <summary>
        /// Each constant equals the name of the property of this class that has the same name.
        /// </summary>
        public static class Properties
        {
            public const string SottoTipoRiga = "SottoTipoRiga";
            public const string AnnoTipoPrecedente = "AnnoTipoPrecedente";
            public const string NumeroProtTipoPrecedente = "NumeroProtTipoPrecedente";
            public const string NumeroBlocco = "NumeroBlocco";
            public const string ParticellaStatoVecchio = "ParticellaStatoVecchio";
            public const string ParticellaStatoNuovo = "ParticellaStatoNuovo";
            public const string ParticellaStatoVecchioIdentificativo = "ParticellaStatoVecchioIdentificativo";
            public const string ParticellaStatoVecchioColtura = "ParticellaStatoVecchioColtura";
            public const string ParticellaStatoVecchioClasse = "ParticellaStatoVecchioClasse";
            public const string ParticellaStatoVecchioSuperficie = "ParticellaStatoVecchioSuperficie";
            public const string ParticellaStatoNuovoIdentificativo = "ParticellaStatoNuovoIdentificativo";
            public const string ParticellaStatoNuovoColtura = "ParticellaStatoNuovoColtura";
            public const string ParticellaStatoNuovoClasse = "ParticellaStatoNuovoClasse";
            public const string ParticellaStatoNuovoSuperficie = "ParticellaStatoNuovoSuperficie";
            public const string ParticellaStatoNuovoRedditoDominicale = "ParticellaStatoNuovoRedditoDominicale";
            public const string ParticellaStatoNuovoRedditoAgrario = "ParticellaStatoNuovoRedditoAgrario";
        }

        #endregion

        #region "Private variables"

        int m_SottoTipoRiga;
        /// <summary>
        /// Nullable so a blank field stays null; ToString then writes it as padding only.
        /// </summary>
        int? m_AnnoTipoPrecedente;
        int? m_NumeroProtTipoPrecedente;
        /// <summary>
        /// Never null: the newer layout falls back to 1 on a blank field, and the older layout
        /// always sets 1.
        /// </summary>
        int m_NumeroBlocco;

        /// <summary>
        /// Both parcels are created in the constructor, and the load methods write into them
        /// without creating new ones.
        /// </summary>
        Particella m_ParticellaStatoVecchio;
        Particella m_ParticellaStatoNuovo;

        #endregion

        #region "Public properties"

        public int SottoTipoRiga
        {
            get
            {
                return m_SottoTipoRiga;
            }
            set
            {
                m_SottoTipoRiga = value;
            }
        }
        public int? AnnoTipoPrecedente
        {
            get
            {
                return m_AnnoTipoPrecedente;
            }
            set
            {
                m_AnnoTipoPrecedente = value;
            }
        }

        public int? NumeroProtTipoPrecedente
        {
            get
            {
                return m_NumeroProtTipoPrecedente;
            }
            set
            {
                m_NumeroProtTipoPrecedente = value;
            }
        }

        public int  NumeroBlocco
        {
            get
            {
                return m_NumeroBlocco;
            }
            set
            {
                m_NumeroBlocco = value;
            }
        }



        /// <summary>
        /// Null is accepted here, but then ToString, the load methods and every flat
        /// ParticellaStatoVecchio property throw NullReferenceException.
        /// </summary>
        public Particella  ParticellaStatoVecchio
        {
            get
            {
                return m_ParticellaStatoVecchio;
            }
            set
            {
                m_ParticellaStatoVecchio = value;
            }
        }

        public Particella ParticellaStatoNuovo
        {
            get
            {
                return m_ParticellaStatoNuovo;
            }
            set
            {
                m_ParticellaStatoNuovo = value;
            }
        }
        #endregion

        #region "Public properties compatibilitŕ PGEO 7.5.1"

        /// <summary>
        /// Pass-through with no state of its own: it reads and writes the current
        /// ParticellaStatoVecchio object, so replacing that object changes what it returns.
        /// </summary>
        public string ParticellaStatoVecchioIdentificativo
        {
            get
            {
                return ParticellaStatoVecchio.Identificativo;
            }
            set
            {
                ParticellaStatoVecchio.Identificativo = value;
            }
        }

        public int? ParticellaStatoVecchioColtura
        {
            get
            {
                return ParticellaStatoVecchio.Coltura;
            }
            set
            {
                ParticellaStatoVecchio.Coltura = value;
            }
        }

        public int? ParticellaStatoVecchioClasse
        {
            get
            {
                return ParticellaStatoVecchio.Classe;
            }
            set
            {
                ParticellaStatoVecchio.Classe = value;
            }
        }

        public int? ParticellaStatoVecchioSuperficie
        {
            get
            {
                return ParticellaStatoVecchio.Superficie;
            }
            set
            {
                ParticellaStatoVecchio.Superficie = value;
            }
        }

        public string ParticellaStatoNuovoIdentificativo
        {
            get
            {
                return ParticellaStatoNuovo.Identificativo;
            }
            set
            {
                ParticellaStatoNuovo.Identificativo = value;
            }
        }

        public int? ParticellaStatoNuovoColtura
        {
            get
            {
                return ParticellaStatoNuovo.Coltura;
            }
            set
            {
                ParticellaStatoNuovo.Coltura = value;
            }
        }

        public int? ParticellaStatoNuovoClasse
        {
            get
            {
                return ParticellaStatoNuovo.Classe;
            }
            set
            {
                ParticellaStatoNuovo.Classe = value;
            }
        }

        public int? ParticellaStatoNuovoSuperficie
        {
            get
            {
                return ParticellaStatoNuovo.Superficie;
            }
            set
            {
                ParticellaStatoNuovo.Superficie = value;
            }
        }

        /// <summary>
        /// After a load this holds the value returned by FormatEuro, not the raw parsed number.
        /// </summary>
        public double? ParticellaStatoNuovoRedditoDominicale
        {
            get
            {
                return ParticellaStatoNuovo.RedditoDominicale;
            }
            set
            {
                ParticellaStatoNuovo.RedditoDominicale = value;
            }
        }

        public double? ParticellaStatoNuovoRedditoAgrario
        {
            get
            {
                return ParticellaStatoNuovo.RedditoAgrario;
            }
            set
            {
                ParticellaStatoNuovo.RedditoAgrario = value;
            }
        }

        #endregion

        #region "Constructors"

        /// <summary>
        /// The parcels must exist before LoadRiga, because both load layouts assign their members
        /// directly.
        /// </summary>
        public DatiParticelle()
        {
            m_IsRigaProspetto = true;
            ParticellaStatoNuovo = new Particella();
            ParticellaStatoVecchio = new Particella();
            m_IdTipoRiga = 6;
        }

        #endregion

        #region "Public methods"

        /// <summary>
        /// Builds the newer layout in order: type id, sottotipo, block, old parcel, previous tipo
        /// year and protocol, new parcel, the two incomes, then a blank field. The trailing empty
        /// entry makes the line end with a pipe. Padding never truncates, so an over-long value
        /// widens its field and shifts every later column.
        /// </summary>
        public override string ToString()
        {
            List<string> values = new List<string>();

            values.Add(IdTipoRiga.ToString());
            // The sottotipo is always written as the literal "1", whatever SottoTipoRiga holds, so
            // the output satisfies the check in LoadValuesPregeo760.
            values.Add("1");
            // Right-aligned to width 3: block 1 becomes "  1".
            values.Add(NumeroBlocco.ToString().PadLeft(3));

            // A null or empty identifier becomes 11 spaces, so the column width stays fixed.
            if (!string.IsNullOrEmpty(ParticellaStatoVecchio.Identificativo))
            {
                values.Add(ParticellaStatoVecchio.Identificativo.PadRight(11));
            }
            else
            {
                values.Add(string.Empty.PadRight(11));
            }
            values.Add(ParticellaStatoVecchio.ColturaDisplayValue.PadRight(2));
            // A null nullable int prints as an empty string, so a missing class becomes one space.
            values.Add(ParticellaStatoVecchio.Classe.ToString().PadRight(1));
            // Right-aligned: a surface of 1234 becomes "    1234", and null becomes 8 spaces.
            values.Add(ParticellaStatoVecchio.Superficie.ToString().PadLeft(8));
            values.Add(AnnoTipoPrecedente.ToString().PadRight(4));
            values.Add(NumeroProtTipoPrecedente.ToString().PadRight(6));
            if (!string.IsNullOrEmpty(ParticellaStatoNuovo.Identificativo))
            {
                values.Add(ParticellaStatoNuovo.Identificativo.PadRight(11));
            }
            else
            {
                values.Add(string.Empty.PadRight(11));
            }

            // The new coltura is padded to 8 characters, while the old one is padded to 2.
            values.Add(ParticellaStatoNuovo.ColturaDisplayValue.PadRight(8));
            values.Add(ParticellaStatoNuovo.Classe.ToString().PadRight(1));
            values.Add(ParticellaStatoNuovo.Superficie.ToString().PadLeft(8));
            if (ParticellaStatoNuovo.RedditoDominicale.HasValue)
            {
                // The invariant culture keeps a dot separator on any machine locale: 12.5 becomes
                // "12.50" and then "     12.50".
                values.Add(ParticellaStatoNuovo.RedditoDominicale.Value.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(10));
            }
            else
            {
                // Reached only when the value is null, which prints as an empty string and so
                // becomes 10 spaces.
                values.Add(ParticellaStatoNuovo.RedditoDominicale.ToString().PadLeft(10));
            }
            if (ParticellaStatoNuovo.RedditoAgrario.HasValue)
            {
                values.Add(ParticellaStatoNuovo.RedditoAgrario.Value.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(10));
            }
            else
            {
                values.Add(ParticellaStatoNuovo.RedditoAgrario.ToString().PadLeft(10));
            }
            // With the empty entry after it, the line ends with "| |".
            values.Add(" ");
            values.Add("");
            return string.Join("|", values.ToArray());
        }

        /// <summary>
        /// Fills this instance from the split fields and returns it. needsMoreData comes back true
        /// only for an older-layout row whose sottotipo is "1".
        /// </summary>
        public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
        {
            needsMoreData = false;
            // Parsed before the length check so the error text can include the type id. A
            // non-numeric first field throws FormatException here, and an empty array throws
            // IndexOutOfRangeException.
            m_IdTipoRiga = int.Parse(values[0]);

            // Only 14 to 18 fields are accepted at this point; anything else raises a
            // FormatException that names the actual count.
            if (values.Length < 14 || values.Length > 18)
            {
                throw new FormatException(string.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), string.Format(Resources.LoadRowDatiParticellaLengthError, values.Length)));
            }
            
            // Exactly 18 selects the older layout. Any count from 14 to 17 goes to the newer
            // layout, which then rejects 14.
            if (values.Length == 18)
            {
                LoadValuesPregeo750(values, out needsMoreData);
            }
            else
            {
                LoadValuesPregeo760(values, out needsMoreData);
            }

            // Runs after both layouts. Null values pass through FormatEuro unchanged, whatever
            // FormatEuro returns for them.
            this.ParticellaStatoNuovoRedditoAgrario = DataTypeConverter.FormatEuro(ParticellaStatoNuovoRedditoAgrario);
            this.ParticellaStatoNuovoRedditoDominicale = DataTypeConverter.FormatEuro(ParticellaStatoNuovoRedditoDominicale); 

            //Validazioni sulle lettere
            if (!string.IsNullOrEmpty(ParticellaStatoVecchio.Identificativo))
            {
                // Only non-empty identifiers are validated, because blank parcels are allowed on
                // either side.
                DataTypeConverter.ValidateParticelleString(ParticellaStatoVecchio.Identificativo, m_IdTipoRiga, values, true);
            }

            if (!string.IsNullOrEmpty(ParticellaStatoNuovo.Identificativo))
            {
                DataTypeConverter.ValidateParticelleString(ParticellaStatoNuovo.Identificativo, m_IdTipoRiga, values, true);
            }

            // Returns this same instance, so callers get the object they called LoadRiga on.
            return this;
        }

        #endregion

        #region "Private methods"

        /// <summary>
        /// Newer layout: index 1 is the sottotipo, 2 the block, 3 to 6 the old parcel, 7 and 8 the
        /// previous tipo, 9 to 14 the new parcel. Fields after index 14 are ignored.
        /// </summary>
        void LoadValuesPregeo760(string[] values, out bool needsMoreData)
        {
            // Verifica dimensione con campi obbligatori
            if (values.Length < 15)
            {
                throw new FormatException(string.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), string.Format(Resources.LoadRowDatiParticella76LengthError, values.Length)));
            }

            needsMoreData = false;
            // An exact, untrimmed comparison, so " 1" or "01" is rejected.
            if (!values[1].Equals("1")) // F.2. Sottotipo Riga, é diverso da 1
            {
                throw new FormatException(string.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), Resources.LoadRowDatiParticella76TypeError));
            }

            // A blank block field becomes 1 instead of null.
            this.NumeroBlocco = DataTypeConverter.ConvertToIntNullableAndSpaces(values[2], m_IdTipoRiga, values) ?? 1;
            ParticellaStatoVecchio.Identificativo = values[3].Trim();
            ParticellaStatoVecchio.Coltura = DataTypeConverter.ConvertToIntNullableAndSpaces(values[4], m_IdTipoRiga, values);
            ParticellaStatoVecchio.Classe = DataTypeConverter.ConvertToIntNullableAndSpaces(values[5], m_IdTipoRiga, values);
            ParticellaStatoVecchio.Superficie = DataTypeConverter.ConvertToIntNullableAndSpaces(values[6], m_IdTipoRiga, values);
            AnnoTipoPrecedente = DataTypeConverter.ConvertToIntNullableAndSpaces(values[7], m_IdTipoRiga, values);
            NumeroProtTipoPrecedente = DataTypeConverter.ConvertToIntNullableAndSpaces(values[8], m_IdTipoRiga, values);
            ParticellaStatoNuovo.Identificativo = values[9].Trim();
            // The new coltura is stored as the raw display text with no trimming, while the old
            // coltura is parsed as an int.
            ParticellaStatoNuovo.ColturaDisplayValue = values[10];
            ParticellaStatoNuovo.Classe = DataTypeConverter.ConvertToIntNullableAndSpaces(values[11], m_IdTipoRiga, values);
            ParticellaStatoNuovo.Superficie = DataTypeConverter.ConvertToIntNullableAndSpaces(values[12], m_IdTipoRiga, values);
            ParticellaStatoNuovo.RedditoDominicale = DataTypeConverter.ConvertToDoubleNullableAndSpaces(values[13], m_IdTipoRiga, values);
            ParticellaStatoNuovo.RedditoAgrario = DataTypeConverter.ConvertToDoubleNullableAndSpaces(values[14], m_IdTipoRiga, values);
        }

        /// <summary>
        /// Older layout, reached only with 18 fields, so the 16-field check cannot fail when called
        /// from LoadRiga. Indexes 16 and 17 are ignored.
        /// </summary>
        void LoadValuesPregeo750(string[] values, out bool needsMoreData)
        {
            // Verifica dimensione con campi obbligatori
            if (values.Length < 16)
            {
                throw new FormatException(string.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), string.Format(Resources.LoadRowDatiParticella75LengthError, values.Length)));
            }

            needsMoreData = false;
            // This layout has no block field, so the block is fixed at 1.
            NumeroBlocco = 1;
            // F.2. Sottotipo Riga, se é 1 ce ne sono altri 3 
            if (!string.IsNullOrEmpty(values[1]) && values[1].Equals("1"))
            {
                needsMoreData = true;
            }

            ParticellaStatoVecchio.Identificativo = values[2].Trim();
            ParticellaStatoVecchio.Coltura = DataTypeConverter.ConvertToIntNullableAndSpaces(values[3], m_IdTipoRiga, values);
            ParticellaStatoVecchio.Classe = DataTypeConverter.ConvertToIntNullableAndSpaces(values[4], m_IdTipoRiga, values);
            // The surface is spread over three fields that are joined as text before parsing: "1",
            // "23" and "45" become "12345", which parses to 12345. A blank part just drops out of
            // the joined text.
            ParticellaStatoVecchio.Superficie = DataTypeConverter.ConvertToIntNullableAndSpaces(values[5] + values[6] + values[7], m_IdTipoRiga, values);
            ParticellaStatoNuovo.Identificativo = values[8].Trim();
            ParticellaStatoNuovo.ColturaDisplayValue = values[9];
            ParticellaStatoNuovo.Classe = DataTypeConverter.ConvertToIntNullableAndSpaces(values[10], m_IdTipoRiga, values);
            ParticellaStatoNuovo.Superficie = DataTypeConverter.ConvertToIntNullableAndSpaces(values[11] + values[12] + values[13], m_IdTipoRiga, values);
            ParticellaStatoNuovo.RedditoDominicale = DataTypeConverter.ConvertToDoubleNullableAndSpaces(values[14], m_IdTipoRiga, values);
            ParticellaStatoNuovo.RedditoAgrario = DataTypeConverter.ConvertToDoubleNullableAndSpaces(values[15], m_IdTipoRiga, values);

            // Runs after parsing, on the already trimmed identifiers, so the validation in
            // LoadRiga sees the converted values.
            ParticellaStatoVecchio.Identificativo = DataTypeConverter.ApplyTemporaryParcelConversionFromPregeo750(ParticellaStatoVecchio.Identificativo);
            ParticellaStatoNuovo.Identificativo = DataTypeConverter.ApplyTemporaryParcelConversionFromPregeo750(ParticellaStatoNuovo.Identificativo); 
        }

        #endregion
    }
}
