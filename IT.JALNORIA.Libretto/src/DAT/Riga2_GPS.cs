/*
 * Parses and writes a type 2 GPS survey row. The row holds a point identifier, three
 * comma-separated vector components, a matrix of six or seven comma-separated values, a DOP field
 * shaped as a four-letter type, "=" and an integer, an antenna height and an optional note.
 * LoadRiga checks the field count and fills Componenti and Matrice through GetComponenti and
 * GetMatrices. It then reads the DOP, the height and the note, and validates the identifier last.
 * ToString writes the same layout back, and Clone relies on that by reparsing the text.
 * RigaElaborazione needs Riga1GPSReference set first, because it adds the components to that
 * point's X, Y, Z and turns the geocentric sum into a type 8 row in UTM.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IT.JALNORIA.Util;
using Beldetor.PGEO.Common.Helpers;
using IT.JALNORIA.Libretto.DAT.Righe;
using IT.JALNORIA.Libretto.Properties;
using System.Globalization;

namespace IT.JALNORIA.Libretto.DAT
{
	/// <summary>
	/// 2	Riga a 5 campi, quelli con coordinate non nulle al terzo e quarto campo.
	/// 2	Riga a 4 campi, se la terza è nulla o è numerica, se la quarta è nulla o non è un numero.
	/// 2	Riga a 7 campi se il quinto è numerico, e il sesto e il settimo coordinate, formatoGB altrimenti.
	/// 2	Riga a 8 campi, se l'ultimo campo è numerico o nullo.
	/// </summary>
	public class Riga2_GPS : Riga2
	{
		#region Properties Class

        public new static class Properties
        {
            public const string IdentificativoPunto = "IdentificativoPunto";
            public const string Componenti = "Componenti";
            public const string ValoreDOP = "ValoreDOP";
            public const string TipoDOP = "TipoDOP";
            public const string AltezzaAntenna = "AltezzaAntenna";
            public const string Matrice = "Matrice";
            public const string Nota = "Nota";
        }

		#endregion Properties Class

		#region Proprietà

        /// <summary>
        /// Holds three slots. GetComponenti fills them in order, and ToString and Componenti0..2
        /// read all three, so assigning a shorter array makes those members throw.
        /// </summary>
        private decimal[] m_Componenti = new decimal[3];
		public decimal[] Componenti
		{
			get { return m_Componenti; }
			set { m_Componenti = value; }
		}

        public decimal Componenti0 { get { return Componenti[0]; } set { Componenti[0] = value; } }
        public decimal Componenti1 { get { return Componenti[1]; } set { Componenti[1] = value; } }
        public decimal Componenti2 { get { return Componenti[2]; } set { Componenti[2] = value; } }

		private int m_ValoreDOP;
		public int ValoreDOP
		{
			get { return m_ValoreDOP; }
			set { m_ValoreDOP = value; }
		}

		private string m_TipoDOP = string.Empty;
		public string TipoDOP
		{
			get { return m_TipoDOP; }
			set { m_TipoDOP = value; }
		}

		private decimal m_AltezzaAntenna;
		public decimal AltezzaAntenna
		{
			get { return m_AltezzaAntenna; }
			set { m_AltezzaAntenna = value; }
		}

		/// <summary>
		/// Holds seven slots, and the seventh is optional on input. When only six values arrive,
		/// GetMatrices leaves slot 6 as it was, which is zero on a fresh instance.
		/// </summary>
		private decimal[] m_Matrice = new decimal[7];
		public decimal[] Matrice
		{
			get { return m_Matrice; }
			set { m_Matrice = value; }
		}

        public decimal Matrice0 { get { return Matrice[0]; } set { Matrice[0] = value; } }
        public decimal Matrice1 { get { return Matrice[1]; } set { Matrice[1] = value; } }
        public decimal Matrice2 { get { return Matrice[2]; } set { Matrice[2] = value; } }
        public decimal Matrice3 { get { return Matrice[3]; } set { Matrice[3] = value; } }
        public decimal Matrice4 { get { return Matrice[4]; } set { Matrice[4] = value; } }
        public decimal Matrice5 { get { return Matrice[5]; } set { Matrice[5] = value; } }
        public decimal Matrice6 { get { return Matrice[6]; } set { Matrice[6] = value; } }

		private Riga1_GPS _Riga1GPS;
        /// <summary>
        /// Read-only view of the same field that Riga1GPSReference sets.
        /// </summary>
        public Riga1_GPS Riga1GPS
        {
            get { return _Riga1GPS; }
        }
		public Riga1_GPS Riga1GPSReference
		{
			get { return _Riga1GPS; }
			set { _Riga1GPS = value; }
		}
		#endregion Proprietà

		/// <summary>
		/// Separates the values inside a single field such as the components or the matrix. Whole
		/// fields are separated by RigaLibretto.DELIMITER instead.
		/// </summary>
		private const string DELIMITER = ",";
		private const char DELIMITERCHAR = ',';

		///<summary>
		///Costruttore
		///</summary>
		public Riga2_GPS()
		{
            m_IdTipoRiga = 2;
		}

        public override RigaLibretto Clone()
        {
            bool needsMoreData;
            // Copies the row by reparsing its own text. The cast below throws if the parsed row is
            // not a Riga2_GPS. Index and the Riga1 link are not part of the text, so they are
            // copied by hand.
            RigaLibretto ris = new RigaLibretto().LoadRiga(this.ToString().Split(RigaLibretto.DELIMITERCHAR), out needsMoreData) as RigaLibretto;
            ris.Index = this.Index;
			((Riga2_GPS)ris).Riga1GPSReference = Riga1GPS;
            return ris;
        }

        public override string ToString() 
        {
            List<string> values = new List<string>();
            values.Add(IdTipoRiga.ToString());
            values.Add(IdentificativoPunto);

            #region Getting Componenti

            StringBuilder sbappo = new StringBuilder();
            for (int i = 0; i < 3; i++)
            {
                if (i != 0)
                    sbappo.Append(Riga2_GPS.DELIMITER);
                // The invariant culture always writes a period as the decimal mark, so it can
                // never be confused with the comma between components.
                sbappo.Append(Componenti[i].ToString(CultureInfo.InvariantCulture));
            }
            values.Add(sbappo.ToString());

            #endregion Getting Componenti

            #region Getting Matrice

            sbappo = new StringBuilder();
            // The first six values are always written, and the seventh only when it is non-zero.
            // For example 1,2,3,4,5,6,0 gives "1,2,3,4,5,6", while a last value of 7 gives
            // "1,2,3,4,5,6,7". A stored zero and a missing value therefore serialize the same way.
            for (int i = 0; i < 6; i++)
            {
                if (i != 0)
                    sbappo.Append(Riga2_GPS.DELIMITER);
                sbappo.Append(Matrice[i].ToString(CultureInfo.InvariantCulture));
            }
            if (Matrice[6] != 0)
            {
                sbappo.Append(Riga2_GPS.DELIMITER);
                sbappo.Append(Matrice[6].ToString(CultureInfo.InvariantCulture));
            }
            values.Add(sbappo.ToString());

            #endregion Getting Matrice

            // Rebuilds the "type=value" form that LoadRiga splits at the '=' sign.
            values.Add(TipoDOP + "=" + ValoreDOP.ToString());
            values.Add(AltezzaAntenna.ToString(CultureInfo.InvariantCulture));
            values.Add(Nota);

            // The empty last element makes the row end with a delimiter. That produces the
            // trailing empty field that LoadRiga's length check counts, so ToString always yields
            // 8 fields.
            values.Add("");

            return string.Join(RigaLibretto.DELIMITER, values.ToArray()); 
        }

        public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
        {
			needsMoreData = false;
            // The count includes the type field and the trailing empty field. Six is the shortest
            // accepted form. With eight fields, index 6 is read as the note; with seven, index 6
            // is ignored.
            if ((values.Length < 6) || (values.Length > 8))
                throw new FormatException(String.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), String.Format(Resources.LoadRowRiga2GPSLengthError, values.Length - 1)));

            IdentificativoPunto = values[1];

            GetComponenti(values[2], values);

            GetMatrices(values[3], values);

            // The '=' must sit at index 4, so the DOP type is exactly four characters. "PDOP=3"
            // gives TipoDOP "PDOP" and ValoreDOP 3, while "DOP=3", or a field with no '=' where
            // IndexOf returns -1, throws.
            int i = values[4].IndexOf("=");
            if (i != 4)
                throw new FormatException(String.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), String.Format(Resources.LoadRowRiga2GPSDOPError, values[4])));
            
            TipoDOP = values[4].Substring(0, i);
            ValoreDOP = DataTypeConverter.ConvertToInt(values[4].Substring(i + 1), m_IdTipoRiga, values);

            AltezzaAntenna = DataTypeConverter.ConvertToDecimal(values[5], m_IdTipoRiga, values);

            // Only an 8-field row carries a note, so Nota keeps its current value otherwise.
            if (values.Length == 8)
                Nota = values[6];

            DataTypeConverter.ValidateFiducialPointString(IdentificativoPunto, m_IdTipoRiga, values);

			return this;
        }

        private void GetMatrices(string p, string[] values)
        {
            string[] appo = p.Split(Riga2_GPS.DELIMITERCHAR);
            // A seventh value overwrites Matrice[6]; with six values, slot 6 keeps whatever it
            // held before.
            if ((appo.Length < 6) || (appo.Length > 7))
                throw new FormatException(String.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), String.Format(Resources.LoadRowRiga2GPSMatError, p)));

            for (int i = 0; i < appo.Length; i++)
            {
                Matrice[i] = DataTypeConverter.ConvertToDecimal(appo[i], m_IdTipoRiga, appo, DELIMITER);
            }
        }

        private void GetComponenti(string p, string[] values)
        {
            string[] appo = p.Split(Riga2_GPS.DELIMITERCHAR);
            // Exactly three values are required: "1.5,-2,0.3" passes, while "1.5,-2" throws.
            if (appo.Length != 3)
                throw new FormatException(String.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), String.Format(Resources.LoadRowRiga2GPSComError, p)));

            for (int i = 0; i < appo.Length; i++)
            {
                Componenti[i] = DataTypeConverter.ConvertToDecimal(appo[i], m_IdTipoRiga, appo, DELIMITER);
            }
        }

        public override string RigaElaborazione()
        {
            Riga8_PuntoNoto newRiga8 = new Riga8_PuntoNoto();
            newRiga8.IdentificativoPunto = IdentificativoPunto;
            // The reference origin comes only from Riga1GPSReference, and without it no absolute
            // position can be formed.
            if (_Riga1GPS == null)
                throw new FormatException(Resources.LoadRowRiga2GPSRiga1NotExistsError);
            // Each component is an offset added to the matching coordinate of the Riga1 point
            // before conversion. For example, a Riga1 X of 4500000 plus a component of 12.5 gives
            // 4500012.5.
            Beldetor.PGEO.Common.Helpers.CoordinateSystem.UTM coords = GPSConverter.GeocentricToUTM(new Beldetor.PGEO.Common.Helpers.CoordinateSystem.Geocentric(
                Convert.ToDouble(Componenti0 + _Riga1GPS.CoordinataX),
                Convert.ToDouble(Componenti1 + _Riga1GPS.CoordinataY),
                Convert.ToDouble(Componenti2 + _Riga1GPS.CoordinataZ)));
            newRiga8.CoordinataEst = Convert.ToDecimal(coords.Est);
            newRiga8.CoordinataNord = Convert.ToDecimal(coords.Nord);
            // Every GPS-derived point gets the fixed reliability value 5.
            newRiga8.Attendibilita = 5;
            // The text of the generated type 8 row is followed by "GPS|".
            return String.Format("{0}GPS|", newRiga8.ToString());
        }
	}
}
