/*
 * Value type pairing a vertex's point name with the colour and line-type code of its contour;
 * Colore and TipoLinea decode that code through StringUtils.
 */
using System;
using Beldetor.PGEO.Common.Helpers;

namespace IT.JALNORIA.Libretto.DAT.Righe
{
    public struct VerticeContorno
    {
        private String m_NomePunto;
       

        private String m_ColoreTipoLinea;

        public String NomePunto
        {
            get { return m_NomePunto; }
            set { m_NomePunto = value; }
        }

        public String ColoreTipoLinea 
        {
            get { return m_ColoreTipoLinea; }
            set { m_ColoreTipoLinea = value; }
        }

        public String Colore
        {
            get { return StringUtils.DecodeColoreTipoLineaGetC(ColoreTipoLinea); }
        }

        public String TipoLinea
        {
            get { return StringUtils.DecodeColoreTipoLineaGetTL(ColoreTipoLinea); }
        }

        public VerticeContorno(string nomePunto, string coloreTipoLinea)
        {
            m_NomePunto = nomePunto;
            m_ColoreTipoLinea = coloreTipoLinea;
        }

        /// <summary>
        /// Starts with an empty code; Riga7_Contorno.LoadRiga sets the code on the vertices it
        /// stores in ListaVertici.
        /// </summary>
        public VerticeContorno(string nomePunto)
            : this(nomePunto, "")
        {

        }

        public override string ToString()
        {
            // Right-aligns the name in 18 characters, then appends the code: PF01 gets 14 leading
            // spaces. Longer names are not cut.
            return NomePunto.PadLeft(18) + ColoreTipoLinea; //invariata spaziatura a 20 char occorrenze di colore
        }

        /// <summary>
        /// Same effect as the NomePunto setter. On a struct held in a list, the change applies only
        /// to the copy unless it is written back.
        /// </summary>
        public void CambiaNomePunto(string newNome)
        {
            m_NomePunto = newNome;
        }
    }


}
