using System.Collections.Generic;
using MapWinGisIT;
using IT.JALNORIA.Libretto.ELAB;

namespace ZALROVEX
{
    /// <summary>
    /// Struttura dati per la gestione della lista delle entità delle poligonali da vettorializzare
    /// </summary>
    public struct PoligonaliGIS
    {
        private List<PoligonaleGIS> m_Poligonali;

        /// <summary>
        /// Lista delle poligonali nuove e di appoggio
        /// </summary>
        public List<PoligonaleGIS> Lista
        {
            get { return m_Poligonali; }
            set { m_Poligonali = value; }
        }

        /// <summary>
        /// Costruttore di una nuova lista
        /// </summary>
        /// <returns>Oggetto nuova poligonale</returns>
        public static PoligonaliGIS newPoligonali()
        {
            return new PoligonaliGIS { Lista = new List<PoligonaleGIS>() };
        }

        /// <summary>
        /// Dato che contiene un dato nuovo se almeno in una poligonale è in stato di nuovo
        /// </summary>
        public bool HasNew
        {
            get
            {
                // Lista must be assigned first; newPoligonali creates it empty, while a default
                // struct leaves it null and the foreach throws.
                foreach (PoligonaleGIS item in Lista)
                {
                    if (item.IsNew == true)
                        return true; //Indica che esiste almeno un dato in fase di vestizioone non effettuata
                }
                return false;
            }
        }

        /// <summary>
        /// Evento di vestizionde delle linee poligonali
        /// </summary>
        public void Vesti()
        {
            // Styles every polyline; each item applies colour and dash per segment from its own
            // vertices.
            foreach (PoligonaleGIS item in Lista)
                item.VestiLinea();
        }

    }
}
