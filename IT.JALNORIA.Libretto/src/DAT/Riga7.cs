using System;
using System.Collections.Generic;
using Beldetor.PGEO.Common.Helpers;
using IT.JALNORIA.Libretto.Properties;
using IT.JALNORIA.Libretto.DAT.Righe;
using IT.JALNORIA.Util;

namespace IT.JALNORIA.Libretto.DAT
{
    /// <summary>
    /// 7	Riga definizione vertici del contorno
	/// 7	PD o PV o PS
	/// 7	<gruppo1>|<tipocontorno>|<puntokm>|<nv>|[<vert1>|[<vert1>|...[<vert10>|<seg>|]]] 
	///			<gruppo1> è il nome del campione
	///			<tipocontorno> ‘RG’
	///			<puntokm> nome del punto km
	///			<nv> numero di vertici del contorno <= 10
	///			<vert1> nome del primo vertice
	///			....
	///			<vert10> nome del decimo vertice
	///			<seg> se Nv <10 indicazione del segno
    /// </summary>
    public class Riga7 : RigaLibretto
    {

        #region Properties Class

        public static class Properties
        {
            public const string NumeroVertici = "NumeroVertici";
            public const string ListaVertici = "ListaVertici";
        }

        #endregion Properties Class

        #region Proprietà

        private List<VerticeContorno> m_ListaVertici;
        public List<VerticeContorno> ListaVertici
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

		///<summary>
        ///Costruttore
        ///</summary>
        public Riga7()
        {
            m_IdTipoRiga = 7;
			ListaVertici = new List<VerticeContorno>();
        }

		public override IRigaLibretto LoadRiga(string[] values, out bool needsMoreData)
		{
			needsMoreData = false;
			m_IdTipoRiga = int.Parse(values[0]);

			// The next-to-last element is the last field before the closing delimiter. PD, PV or
			// PS there marks an isolated point, and anything else is read as a contour.
			if (values[values.Length - 2].Equals("PD") ||
				values[values.Length - 2].Equals("PV") ||
				values[values.Length - 2].Equals("PS"))
				return new Riga7_PuntoIsolato().LoadRiga(values, out needsMoreData);
			return new Riga7_Contorno().LoadRiga(values, out needsMoreData);
		}

		/// <summary>
		/// This rewrites each vertex name in place with the completed point name built from the
		/// given hundreds and municipality.
		/// </summary>
		public void CompletaNomePunti(int centinaia, string comune)
		{
			foreach (VerticeContorno vertice in ListaVertici)
			{
				vertice.CambiaNomePunto(IT.JALNORIA.Util.Util.pfcompleto(vertice.NomePunto, centinaia, comune));
			}
		}
	}
}
