/*
 * Parses and writes a type 5 row: a point name, a progressive distance and a Squadro value, both
 * decimals, and an optional note. LoadRiga uses the same rules as type 4. It accepts 5 or 6 fields
 * including the trailing empty one, rebuilds a 4-field row as a type 6 comment row, and throws for
 * any other length. The point name is validated last. ToString writes the decimals with the
 * invariant culture in the same field order.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Common.Helpers;
using IT.JALNORIA.Util;
using IT.JALNORIA.Libretto.Properties;
using System.Globalization;

namespace IT.JALNORIA.Libretto.DAT
{
    /// <summary>
    /// 5	Coordinate di un punto del contorno o di un contorno aperto nel sistema di piazzamento
    /// </summary>
    public class Riga5 : RigaLibretto
    {

        #region Properties Class

        public static class Properties
        {
			public const string NomePunto = "NomePunto";
			public const string DistanzaProgressiva = "DistanzaProgressiva";
			public const string Squadro = "Squadro";
			public const string Nota = "Nota";
		}

		#endregion Properties Class

		#region Proprietà

		private string m_NomePunto = string.Empty;
		public string NomePunto
		{
			get { return m_NomePunto; }
			set { m_NomePunto = value; }
		}

		private decimal m_DistanzaProgressiva;
		public decimal DistanzaProgressiva
		{
			get { return m_DistanzaProgressiva; }
			set { m_DistanzaProgressiva = value; }
		}

		private decimal m_Squadro;
		public decimal Squadro
		{
			get { return m_Squadro; }
			set { m_Squadro = value; }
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
        public Riga5()
        {
            m_IdTipoRiga = 5;
        }

		public override string ToString()
		{
			List<string> values = new List<string>();
			values.Add(IdTipoRiga.ToString());
			values.Add(NomePunto);
			// The invariant culture always writes a period as the decimal mark, whatever the
			// machine's culture.
			values.Add(DistanzaProgressiva.ToString(CultureInfo.InvariantCulture));
			values.Add(Squadro.ToString(CultureInfo.InvariantCulture));
			values.Add(Nota);
			values.Add("");

			return string.Join(RigaLibretto.DELIMITER, values.ToArray());
		}

		public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
		{
			needsMoreData = false;
			m_IdTipoRiga = int.Parse(values[0]);
			if(values.Length < 5 || values.Length > 6)
			{
				// The pipes become '!', so "5|P1|12.5|3" turns into "6|5!P1!12.5!3|" and is kept
				// as a comment. A Riga6 is returned instead of a Riga5.
				if(values.Length == 4)//errore per colpa di PGPF
				{
					string appo = values[0] + "|" + values[1] + "|" + values[2] + "|" + values[3];
					string newstring = "6|" + appo.Replace('|', '!') + "|";
					bool needsMore;
					return (Riga6)new Riga6().LoadRiga(newstring.Split(RigaLibretto.DELIMITERCHAR), out needsMore);
				}
				else
					throw new FormatException(String.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), String.Format(Resources.LoadRowRiga5LengthError, values.Length - 1)));
			}
			NomePunto = values[1];
			// Both distances must convert to decimals, or the converter reports the row.
			DistanzaProgressiva = DataTypeConverter.ConvertToDecimal(values[2], m_IdTipoRiga, values);
			Squadro = DataTypeConverter.ConvertToDecimal(values[3], m_IdTipoRiga, values);
			// With five fields, index 4 is the trailing empty field, so it is not read as a note.
			if (values.Length == 6)
				Nota = values[4];

			DataTypeConverter.ValidateFiducialPointString(NomePunto, m_IdTipoRiga, values);

			return this;
		}

	}
}
