/*
 * Reads a list of base points that can span several rows. The first row carries the declared count
 * and up to ten names. Later rows of the same type with a count field of "0" add names through
 * AppendMoreData. The first row of any other kind closes the group by comparing the collected
 * total with the declared count. ListaVertici holds only the first row's names, and those are what
 * ToString writes, while internListaVertici gathers the names from every row.
 */
using System;
using System.Collections.Generic;
using IT.JALNORIA.Libretto.Properties;
using Beldetor.PGEO.Common.Helpers;

namespace IT.JALNORIA.Libretto.DAT
{
    /// <summary>
    /// 3	Riga definizione punti base
    /// </summary>
    public class Riga3 : RigaLibretto
    {

        #region Properties Class

        public static class Properties
        {
			public const string NumeroVertici = "NumeroVertici";
			public const string ListaVertici = "ListaVertici";
		}

		#endregion Properties Class

		#region Proprietà

		private List<string> m_ListaVertici;
		public List<string> ListaVertici
		{
			get { return m_ListaVertici; }
			set { m_ListaVertici = value; }
		}

		protected int m_NumeroVertici;
		public int NumeroVertici
		{
			get { return m_NumeroVertici; }
			set { m_NumeroVertici = value; }
		}

		#endregion Proprietà

		//elenco di punti letti
		private List<string> internListaVertici = new List<string>();

        ///<summary>
        ///Costruttore
        ///</summary>
        public Riga3()
        {
			m_IdTipoRiga = 3;
			ListaVertici = new List<string>();
        }

		public override string ToString()
		{
			List<string> values = new List<string>();
			values.Add(IdTipoRiga.ToString());
			values.Add(NumeroVertici.ToString());
			foreach (string s in ListaVertici)
			{
				values.Add(s);
			}
			values.Add("");

			return string.Join(RigaLibretto.DELIMITER, values.ToArray());
		}

		public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
		{
			needsMoreData = false;
			m_IdTipoRiga = int.Parse(values[0]);
			#region Controlli
			if (values.Length < 4)
				throw new FormatException(String.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), String.Format(Resources.LoadRowRiga3LengthError, values.Length - 1)));
			#endregion Controlli
			m_NumeroVertici = int.Parse(values[1]);
			// The loop stops before the last element, which is the empty field after the trailing
			// delimiter.
			for (int i = 2; i < values.Length - 1; i++)
			{
				ListaVertici.Add(values[i]);
			}
			// Seeds the running list with the first row's names so the final count check can
			// include them.
			internListaVertici.AddRange(ListaVertici);

			// Eleven or more names always fail. Exactly ten pass only when the declared count is 0
			// or at least 10. Fewer than nine must equal the declared count unless it is 0.
			// Exactly nine names pass regardless of a non-zero count.
			if (ListaVertici.Count > 10)
				throw new FormatException(string.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), Resources.LoadRowRiga7ContVerticiError));
			if (ListaVertici.Count == 10 && NumeroVertici < 10 && NumeroVertici != 0)
				throw new FormatException(string.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), Resources.LoadRowRiga7ContVerticiError));
			if (ListaVertici.Count < 9 && NumeroVertici != 0 && ListaVertici.Count != NumeroVertici)
				throw new FormatException(string.Format(Resources.LoadRowError, m_IdTipoRiga, string.Join("|", values), Resources.LoadRowRiga7ContVerticiError));

			foreach (string vertice in ListaVertici)
			{
				DataTypeConverter.ValidateFiducialPointString(vertice, m_IdTipoRiga, values);
			}

			return this;
		}

		public override void AppendMoreData(string[] values, out bool needsMoreData)
		{

			// A continuation row has the same type and "0" in the count field. Its names, except
			// the trailing empty field, are added only to internListaVertici.
			if (values[0] == this.IdTipoRiga.ToString() && values[1] == "0")
			{
				needsMoreData = true;
				for (int i = 2; i < values.Length - 1; i++)
				{
					internListaVertici.Add(values[i]);
				}
			}
			else
			{
				needsMoreData = false;
				// Any other row closes the group. With a declared count of 12, ten names followed
				// by two passes, while ten followed by one throws.
				if (internListaVertici.Count != this.NumeroVertici)
					throw new FormatException(String.Format(Resources.LoadRowError, m_IdTipoRiga, this.ToString(), Resources.LoadRowRiga3VerticiError));
			}
		}

		public override bool IsFirstRiga
		{
			// A declared count of zero marks a continuation row rather than the start of a group.
			get { return m_NumeroVertici > 0; }
		}

		public override bool IsMultiRiga
		{
			get { return true; }
		}
    }
}
