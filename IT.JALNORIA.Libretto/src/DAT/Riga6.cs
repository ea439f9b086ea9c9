/*
 * Reads type 6 rows, where one type number covers several kinds of row. LoadRiga hands header,
 * particle, surface-movement and GPS rows to their own classes. Only when none of these matches
 * does it keep the row as a free comment in Nota, with every field after the type joined together
 * without separators. ToString writes that note back as a single field.
 */
using System;
using System.Collections.Generic;
using Beldetor.PGEO.Common.Helpers;
using IT.JALNORIA.Util;
using IT.JALNORIA.Libretto.Properties;

namespace IT.JALNORIA.Libretto.DAT
{
    /// <summary>
    /// 6	Riga contenente commenti liberi
    /// </summary>
    public class Riga6 : RigaLibretto
    {

        #region Properties Class

        public static class Properties
        {
			public const string Nota = "Nota";
		}

		#endregion Properties Class

		#region Proprietà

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
        public Riga6()
        {
            m_IdTipoRiga = 6;
        }

		/// <summary>
		/// Type 6 carries several kinds of row. The order of the checks decides which one wins, so
		/// a note beginning with "TNBZ_F" or "TNBZ_M", or a long row, never becomes a plain comment.
		/// </summary>
		public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
		{
			needsMoreData = false;
			m_IdTipoRiga = int.Parse(values[0]);
			// Two fields means a type and a single value with no trailing delimiter. Only the
			// exact header text of Intestazione1 is accepted, and anything else throws.
			if (values.Length == 2)
			{
				if (values[1].Equals(new Intestazione1().Intestazione))
					return new Intestazione1().LoadRiga(values, out needsMoreData);
				throw new FormatException(String.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), String.Format(Resources.LoadRowRiga6Value1Error, new Intestazione1().Intestazione)));
			}
			if (values[1].Equals("TNBZ_F") || values[1].Equals("TNBZ_M"))
				return new Intestazione2().LoadRiga(values, out needsMoreData);
			if (values.Length > 14)
				return new DatiParticelle().LoadRiga(values, out needsMoreData);
			// Seven or eight fields are split by the second field: "L1" or "L2" selects the GPS
			// variant, and any other value selects surface movements.
			if (values.Length == 7 || values.Length == 8)
			{
				if (values[1] == "L1" ||
					values[1] == "L2")
					return new Riga6_GPS().LoadRiga(values, out needsMoreData);
				return new MovimentiSuperfici().LoadRiga(values, out needsMoreData);
			}
			// The header test ignores case and only needs the field to contain the header text.
			// Such a row must then have exactly three fields.
			if (values[1].ToUpper().Contains(IT.JALNORIA.Libretto.Properties.Resources.ProspettoHeader.ToUpper()))
			{
				if(values.Length != 3)
					throw new FormatException(String.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), String.Format(Resources.LoadRowRiga6LengthError, values.Length - 1)));
				return new Intestazione1().LoadRiga(values, out needsMoreData);
			}
			// Fields are joined with nothing between them, so ["6","a","b",""] gives Nota "ab".
			// The original split into fields cannot be recovered from the note.
			List<string> appoList = new List<string>(values);
			appoList.RemoveAt(0);
			this.Nota = string.Join("", appoList.ToArray());
			return this;
		}

		public override string ToString()
		{
			List<string> values = new List<string>();
			values.Add(IdTipoRiga.ToString());
			values.Add(m_Nota);
			values.Add("");

			return string.Join(RigaLibretto.DELIMITER, values.ToArray());
		}
	}
}
