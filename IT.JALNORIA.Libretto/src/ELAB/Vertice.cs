/*
 * Plain holder for a vertex's name, line type and two short codes, each behind a get/set property
 * with no checks. Nome starts as an empty string, TipoLinea starts null and both shorts start at
 * 0.
 */
using IT.JALNORIA.ResourceManager;


namespace IT.JALNORIA.Libretto.ELAB
{
    public class Vertice
    {
        private string m_Nome = string.Empty;
        private string m_TipoLinea;
        private short m_CodicePuntoIsolato;
        private short m_IdentificativoVertice;

        public string Nome
        {
            get { return m_Nome; }
            set { m_Nome = value; }
        }

        public string TipoLinea
        {
            get { return m_TipoLinea; }
            set { m_TipoLinea = value; }
        }

        public short CodicePuntoIsolato
        {
            get { return m_CodicePuntoIsolato; }
            set { m_CodicePuntoIsolato = value; }
        }

        public short IdentificativoVertice
        {
            get { return m_IdentificativoVertice; }
            set { m_IdentificativoVertice = value; }
        }
    }
}
