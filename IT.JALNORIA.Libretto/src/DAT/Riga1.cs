/*
 * Parses and writes type-1 station rows in two variants. Riga1.LoadRiga only dispatches: it
 * returns a new Riga1_Celerimetrica or Riga1_GPS that loads the row, so callers must use the
 * returned object rather than the instance they called. Riga1_Celerimetrica holds an optional
 * AltezzaStrumentale and a note. Riga1_GPS holds geocentric X, Y, Z coordinates and an antenna
 * height, asks for a follow-up row and stores it as a Riga6_GPS through AppendMoreData.
 * RigaElaborazione gives each variant's processing line; for GPS this is a Riga8_PuntoNoto built
 * from coordinates converted to UTM.
 */
using System;
using System.Collections.Generic;

using Beldetor.PGEO.Common.Helpers;
using IT.JALNORIA.Libretto.Properties;

namespace IT.JALNORIA.Libretto.DAT
{
    public class Riga1 : RigaLibretto
    {
        public static class Properties
        {
            public const string NomeStazione = "NomeStazione";
            public const string Nota = "Nota";
        }

        private string m_NomeStazione = string.Empty;
        public string NomeStazione
        {
            get { return m_NomeStazione; }
            set { m_NomeStazione = value; }
        }

        private string m_Nota = string.Empty;
        public string Nota
        {
            get { return m_Nota; }
            set { m_Nota = value; }
        }

        public Riga1()
            : base()
        {
            m_IdTipoRiga = 1;
        }

        public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
        {
            needsMoreData = false;
            m_IdTipoRiga = int.Parse(values[0]);
            // Rows with fewer than five fields are always Celerimetrica. Longer rows are GPS when
            // the third field contains a comma, as in an "X,Y,Z" triple, and Celerimetrica
            // otherwise.
            if (values.Length < 5)
                return new Riga1_Celerimetrica().LoadRiga(values, out needsMoreData);
            else if (values[2].Contains(","))
                return new Riga1_GPS().LoadRiga(values, out needsMoreData);
            else
                return new Riga1_Celerimetrica().LoadRiga(values, out needsMoreData);
        }
    }

    public class Riga1_Celerimetrica : Riga1
    {
        public new static class Properties
        {
            public const string NomeStazione = "NomeStazione";
            public const string Nota = "Nota";
            public const string AltezzaStrumentale = "AltezzaStrumentale";
        }

        private decimal? m_AltezzaStrumentale;
        public decimal? AltezzaStrumentale
        {
            get { return m_AltezzaStrumentale; }
            set { m_AltezzaStrumentale = value; }
        }

        public Riga1_Celerimetrica()
            : base()
        {
            m_IdTipoRiga = 1;
        }

        public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
        {
            needsMoreData = false;
            m_IdTipoRiga = int.Parse(values[0]);

            // Three to five fields are accepted, and what the third field means depends on the
            // count, as traced in the branches below.
            if (values.Length < 3 || values.Length > 5)
                throw new FormatException(string.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), string.Format(Resources.LoadRowRiga1CelLengthError, values.Length - 1)));

            NomeStazione = values[1];
            if (values.Length > 3)
            {
                // Five fields: the fourth is the note, and the third must be a number or empty,
                // where empty leaves AltezzaStrumentale null; any other text throws.
                if (values.Length > 4)
                {
                    Nota = values[3];
                    if (DataTypeConverter.IsNumeric(values[2], System.Globalization.NumberStyles.Number))
                        AltezzaStrumentale = DataTypeConverter.ConvertToDecimal(values[2], m_IdTipoRiga, values);
                    else if (!string.IsNullOrEmpty(values[2]))
                        throw new FormatException(string.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), string.Format(Resources.LoadRowRiga1CelAltezzaStrumentaleError, values[2])));
                }
                else
                {
                    // Four fields: an integer third field becomes the height through decimal.Parse
                    // in the current culture, and anything else becomes the note. So "1|S1|2|"
                    // sets the height to 2, while "1|S1|A|" sets Nota to "A".
                    if (DataTypeConverter.IsNumeric(values[2], System.Globalization.NumberStyles.Integer))
                        AltezzaStrumentale = decimal.Parse(values[2]);
                    else
                        Nota = values[2];
                }
            }
            else
            {
                // Three fields: the same choice between height and note is made, with the height
                // converted through ConvertToInt.
                if (DataTypeConverter.IsNumeric(values[2], System.Globalization.NumberStyles.Integer))
                    AltezzaStrumentale = (decimal)DataTypeConverter.ConvertToInt(values[2], m_IdTipoRiga, values);
                else
                    Nota = values[2];
            }

            // The station name is validated last, after every field has been assigned.
            DataTypeConverter.ValidateFiducialPointString(NomeStazione, m_IdTipoRiga, values);

            return this;
        }

        public override string ToString()
        {
            List<string> Items = new List<string>();

            Items.Add(IdTipoRiga.ToString());
            Items.Add(NomeStazione);
            // A height is written in the invariant culture; a null height gives an empty field.
            if (AltezzaStrumentale.HasValue)
                Items.Add(AltezzaStrumentale.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            else
                Items.Add(AltezzaStrumentale.ToString());
            // The note slot is also written, possibly empty, when the height text fails the
            // integer check, e.g. 1.5. The row then has five fields, so LoadRiga takes the branch
            // that accepts decimals instead of reading 1.5 as a note.
            if (!string.IsNullOrEmpty(Nota) || (AltezzaStrumentale.HasValue && !DataTypeConverter.IsNumeric(Items[2], System.Globalization.NumberStyles.Integer)))
                Items.Add(Nota);
            Items.Add("");

            return string.Join("|", Items.ToArray());
        }

        /// <summary>
        /// The processing line leaves out the height and keeps only the type, the station name and
        /// a non-empty note.
        /// </summary>
        public override string RigaElaborazione()
        {
            List<string> Items = new List<string>();

            Items.Add(IdTipoRiga.ToString());
            Items.Add(NomeStazione);
            if (!string.IsNullOrEmpty(Nota))
                Items.Add(Nota);
            Items.Add("");

            return string.Join("|", Items.ToArray());
        }
    }

    public class Riga1_GPS : Riga1
    {
        public new static class Properties
        {
            public const string NomeStazione = "NomeStazione";
            public const string Nota = "Nota";

            public const string CoordinataX = "CoordinataX";
            public const string CoordinataY = "CoordinataY";
            public const string CoordinataZ = "CoordinataZ";
            public const string AltezzaAntenna = "AltezzaAntenna";
            public const string DatiRilievo = "DatiRilievo";
        }

        private decimal m_CoordinataX;
        public decimal CoordinataX
        {
            get { return m_CoordinataX; }
            set { m_CoordinataX = value; }
        }

        private decimal m_CoordinataY;
        public decimal CoordinataY
        {
            get { return m_CoordinataY; }
            set { m_CoordinataY = value; }
        }

        private decimal m_CoordinataZ;
        public decimal CoordinataZ
        {
            get { return m_CoordinataZ; }
            set { m_CoordinataZ = value; }
        }

        private decimal m_AltezzaAntenna;
        public decimal AltezzaAntenna
        {
            get { return m_AltezzaAntenna; }
            set { m_AltezzaAntenna = value; }
        }

        private Riga6_GPS m_DatiRilievo;
        public Riga6_GPS DatiRilievo
        {
            get { return m_DatiRilievo; }
            set { m_DatiRilievo = value; }
        }

        private string m_Nota;
        public string Nota
        {
            get { return m_Nota; }
            set { m_Nota = value; }
        }

        /// <summary>
        /// These properties read and write through DatiRilievo, which the constructor creates and
        /// AppendMoreData replaces. Values set before AppendMoreData runs are therefore lost.
        /// </summary>
        public string TipoRicevitore
        {
            get { return DatiRilievo.TipoRicevitore; }
            set { DatiRilievo.TipoRicevitore = value; }
        }

        public DateTime DataInizio
        {
            get { return DatiRilievo.DataInizio; }
            set { DatiRilievo.DataInizio = value; }
        }

        public DateTime DataFine
        {
            get { return DatiRilievo.DataFine; }
            set { DatiRilievo.DataFine = value; }
        }

        public string MetodoRilievo
        {
            get { return DatiRilievo.MetodoRilievo; }
            set { DatiRilievo.MetodoRilievo = value; }
        }

        public int ValoreDOP
        {
            get { return DatiRilievo.ValoreDOP; }
            set { DatiRilievo.ValoreDOP = value; }
        }

        private string m_TipoDOP = string.Empty;
        public string TipoDOP
        {
            get { return DatiRilievo.TipoDOP; }
            set { DatiRilievo.TipoDOP = value; }
        }

        /// <summary>
        /// Marks the row as the start of a multi-row record. LoadRiga reports needsMoreData as
        /// true, and AppendMoreData consumes the follow-up row.
        /// </summary>
        public override bool IsFirstRiga { get { return true; } }
        public override bool IsMultiRiga { get { return true; } }

        public Riga1_GPS()
            : base()
        {
            m_IdTipoRiga = 1;
            DatiRilievo = new Riga6_GPS();
        }

        public override string ToString()
        {
            List<string> Items = new List<string>();

            Items.Add(IdTipoRiga.ToString());
            Items.Add(NomeStazione);
            // Coordinates are written in the invariant culture, so the decimal separator is a
            // point and never mixes with the commas between coordinates.
            Items.Add(CoordinataX.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + CoordinataY.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + CoordinataZ.ToString(System.Globalization.CultureInfo.InvariantCulture));
            Items.Add(AltezzaAntenna.ToString(System.Globalization.CultureInfo.InvariantCulture));
            Items.Add(Nota);
            // Six items, the exact count LoadRiga requires.
            Items.Add("");

            return string.Join("|", Items.ToArray());
        }

        public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
        {
            needsMoreData = true;
            m_IdTipoRiga = int.Parse(values[0]);

            if (values.Length != 6)
                throw new FormatException(string.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), string.Format(Resources.LoadRowRiga1GPSLengthError, values.Length - 1)));

            NomeStazione = values[1];

            // The antenna height is converted before the coordinates, so a bad height is reported
            // first.
            AltezzaAntenna = DataTypeConverter.ConvertToDecimal(values[3], m_IdTipoRiga, values);

            // The third field must hold exactly two commas and split into three parts. Each part
            // is converted separately, with the part array and "," passed to ConvertToDecimal in
            // place of the full row.
            if (values[2].ContainsCount(",") != 2)
                throw new FormatException(string.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), Resources.LoadRowRiga1GPSCoordinatesError));
            string[] coordsWGS84 = values[2].Split(new char[] { ',' });
            if (coordsWGS84.Length != 3)
                throw new FormatException(string.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), Resources.LoadRowRiga1GPSCoordinatesError));
            CoordinataX = DataTypeConverter.ConvertToDecimal(coordsWGS84[0], m_IdTipoRiga, coordsWGS84, ",");
            CoordinataY = DataTypeConverter.ConvertToDecimal(coordsWGS84[1], m_IdTipoRiga, coordsWGS84, ",");
            CoordinataZ = DataTypeConverter.ConvertToDecimal(coordsWGS84[2], m_IdTipoRiga, coordsWGS84, ",");

            DataTypeConverter.ValidateFiducialPointString(NomeStazione, m_IdTipoRiga, values);

            // Nota is taken from the fifth field without any check.
            Nota = values[4];

            return this;
        }

        public override string RigaElaborazione()
        {
            Riga8_PuntoNoto Riga8_PuntoNoto = new Riga8_PuntoNoto();
            Riga8_PuntoNoto.IdentificativoPunto = NomeStazione;
            // The geocentric X, Y, Z go through double into a UTM conversion, and only East and
            // North are kept, with Attendibilita fixed at 5.
            Beldetor.PGEO.Common.Helpers.CoordinateSystem.UTM utm = Beldetor.PGEO.Common.Helpers.GPSConverter.GeocentricToUTM(new Beldetor.PGEO.Common.Helpers.CoordinateSystem.Geocentric(Convert.ToDouble(CoordinataX), Convert.ToDouble(CoordinataY), Convert.ToDouble(CoordinataZ)));
            Riga8_PuntoNoto.CoordinataEst = Convert.ToDecimal(utm.Est);
            Riga8_PuntoNoto.CoordinataNord = Convert.ToDecimal(utm.Nord);
            Riga8_PuntoNoto.Attendibilita = 5;

            // "GPS|" is appended after the Riga8_PuntoNoto text.
            return string.Format("{0}GPS|", Riga8_PuntoNoto.ToString());
        }

        public override void AppendMoreData(string[] values, out bool needsMoreData)
        {
            // The follow-up row is loaded into a fresh Riga6_GPS, whose LoadRiga sets
            // needsMoreData. It replaces DatiRilievo only after loading succeeds, so a throwing
            // row leaves the previous data in place.
            Riga6_GPS Riga6_GPS = new Riga6_GPS();
            Riga6_GPS.LoadRiga(values, out needsMoreData);
            DatiRilievo = Riga6_GPS;
        }
    }
}
