/*
 * Parses and writes a type 4 orientation row holding an origin identifier, an orientation
 * identifier, an integer angle and an optional note. LoadRiga accepts 5 or 6 fields, counting the
 * trailing empty one. A 4-field row is rebuilt as a type 6 comment row that keeps the original
 * text, and any other length throws. Both identifiers are validated after all fields are read, and
 * ToString writes them back in the same order with a trailing delimiter.
 */
using System;
using System.Collections.Generic;
using IT.JALNORIA.Util;
using IT.JALNORIA.Libretto.Properties;
using Beldetor.PGEO.Common.Helpers;

namespace IT.JALNORIA.Libretto.DAT
{
    /// <summary>
    /// 4	Riga contenente l’orientamento del cerchio azimutale
    /// </summary>
    public class Riga4 : RigaLibretto
    {

        #region Properties Class

        public static class Properties
        {
			public const string IdentificativoOrigine = "IdentificativoOrigine";
			public const string IdentificativoOrientamento = "IdentificativoOrientamento";
			public const string Angolo = "Angolo";
			public const string Nota = "Nota";
		}

		#endregion Properties Class

		#region Proprietà

		private string m_IdentificativoOrigine = string.Empty;
		public string IdentificativoOrigine
		{
			get { return m_IdentificativoOrigine; }
			set { m_IdentificativoOrigine = value; }
		}

		private string m_IdentificativoOrientamento = string.Empty;
		public string IdentificativoOrientamento
		{
			get { return m_IdentificativoOrientamento; }
			set { m_IdentificativoOrientamento = value; }
		}

		private int m_Angolo;
		public int Angolo
		{
			get { return m_Angolo; }
			set { m_Angolo = value; }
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
        public Riga4()
        {
            m_IdTipoRiga = 4;
        }

		public override string ToString()
		{
			List<string> values = new List<string>();
			values.Add(IdTipoRiga.ToString());
			values.Add(IdentificativoOrigine);
			values.Add(IdentificativoOrientamento);
			values.Add(Angolo.ToString());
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
				// The four fields are joined and their '|' characters become '!', so the whole row
				// ends up in one field. "4|A|B|90" becomes "6|4!A!B!90|". A Riga6 is returned
				// instead of a Riga4.
				if(values.Length == 4)//errore per colpa di PGPF
				{
					string appo = values[0] + "|" + values[1] + "|" + values[2] + "|" + values[3];
					string newstring = "6|" + appo.Replace('|', '!') + "|";
					bool needsMore;
					return (Riga6)new Riga6().LoadRiga(newstring.Split(RigaLibretto.DELIMITERCHAR), out needsMore);
				}
				else
					throw new FormatException(String.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), String.Format(Resources.LoadRowRiga4LengthError, values.Length - 1)));
			}
			IdentificativoOrigine = values[1];
			IdentificativoOrientamento = values[2];
			// The angle must parse as an integer.
			Angolo = DataTypeConverter.ConvertToInt(values[3], m_IdTipoRiga, values);
			// With five fields, index 4 is the trailing empty field, so the note is read only when
			// six are present.
			if (values.Length == 6)
				Nota = values[4];

			DataTypeConverter.ValidateFiducialPointString(IdentificativoOrigine, m_IdTipoRiga, values);
			DataTypeConverter.ValidateFiducialPointString(IdentificativoOrientamento, m_IdTipoRiga, values);

			return this;
		}

	}
}
