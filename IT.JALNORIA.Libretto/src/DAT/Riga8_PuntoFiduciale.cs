/*
 * Parses and writes a type 8 fiducial point row holding an identifier, north and east coordinates,
 * an integer reliability and an optional note. The copy constructor takes the shared fields from
 * any Riga8. LoadRiga reads 6 or 7 fields and validates the identifier after the numbers are
 * parsed. ToString writes the fields in the same order and ends the row with a delimiter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Beldetor.PGEO.Common.Helpers;
using IT.JALNORIA.Util;
using IT.JALNORIA.Libretto.Properties;

namespace IT.JALNORIA.Libretto.DAT
{
    /// <summary>
    /// 8	Riga definizione dati di un punto Noto o Fiduciale.
    /// </summary>
    public class Riga8_PuntoFiduciale : Riga8
    {
        #region Properties Class

        public new static class Properties
        {
            public const string IdentificativoPunto = "IdentificativoPunto";
            public const string CoordinataNord = "CoordinataNord";
            public const string CoordinataEst = "CoordinataEst";
            public const string Attendibilita = "Attendibilita";
            public const string Nota = "Nota";
        }

        #endregion Properties Class

        #region Proprietà

        string m_Nota = string.Empty;
        public string Nota
        {
            get { return m_Nota; }
            set { m_Nota = value; }
        }

        #endregion Proprietà

        ///<summary>
        ///Costruttore
        ///</summary>
        public Riga8_PuntoFiduciale()
        {
            m_IdTipoRiga = 8;
        }

        ///<summary>
        ///Costruttore
        ///</summary>
        public Riga8_PuntoFiduciale(Riga8 riga8)
        {
            // Only these four fields are copied, so Nota, QuotaElissoidica and Punto_GPS keep
            // their defaults. The type number comes from the implicit Riga8 constructor.
            this.Attendibilita = riga8.Attendibilita;
            this.CoordinataEst = riga8.CoordinataEst;
            this.CoordinataNord = riga8.CoordinataNord;
            this.IdentificativoPunto = riga8.IdentificativoPunto;
        }

		public override string ToString()
		{
			List<string> values = new List<string>();
			values.Add(IdTipoRiga.ToString());
			values.Add(IdentificativoPunto);
			values.Add(CoordinataNord.ToString(CultureInfo.InvariantCulture));
			values.Add(CoordinataEst.ToString(CultureInfo.InvariantCulture));
			values.Add(Attendibilita.ToString());
			values.Add(Nota);
			values.Add("");

			return String.Join("|", values.ToArray());
		}

		public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
		{
			needsMoreData = false;
			// The count includes the type field and the trailing empty field. With six fields,
			// index 5 is that empty field, so Nota becomes "". With seven fields, index 5 is a
			// real note.
			if ((values.Length < 6) || (values.Length > 7))
				throw new FormatException(String.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), String.Format(Resources.LoadRowRiga8PFLengthError, values.Length - 1)));

			IdentificativoPunto = values[1];
			CoordinataNord = DataTypeConverter.ConvertToDecimal(values[2], m_IdTipoRiga, values);
			CoordinataEst = DataTypeConverter.ConvertToDecimal(values[3], m_IdTipoRiga, values);
			// Reliability must parse as an integer, while both coordinates must parse as decimals.
			Attendibilita = DataTypeConverter.ConvertToInt(values[4], m_IdTipoRiga, values);
			if (values.Length > 5)
				Nota = values[5];

			// The identifier is checked only after every numeric field has converted.
			DataTypeConverter.ValidateFiducialPointString(IdentificativoPunto, m_IdTipoRiga, values);

			return this;
		}
	}
}
