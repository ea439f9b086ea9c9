using System.Collections.Generic;
using MapWinGisIT;
using IT.JALNORIA.Libretto.ELAB;
using System.Windows.Forms;

namespace ZALROVEX
{
    /// <summary>
    /// Classe per i rilievi gestisce il punto geometricamente
    /// </summary>
    public class Punto
    {
        /// <summary>
        /// Tipo di punto finque supportati dalla gestione GIS
        /// </summary>
        public enum TipoPunto
        {
            /// <summary>
            /// Punto Fiduciale
            /// </summary>
            Fiduciale,
            /// <summary>
            /// Punto di Rilievo
            /// </summary>
            Rilievo,
            /// <summary>
            /// Punto di Squadro
            /// </summary>
            Squadro,
            /// <summary>
            /// Punto Noto (i punti fiduciali)
            /// </summary>
            Noto = Fiduciale
        }

        private TipoPunto m_Tipo;
        private string m_Nome;
        private int m_ShapeID;
        private double m_x;
        private double m_y;
        private double m_sqm_x;
        private double m_sqm_y;
        private double m_progressiva;
        private double m_squadro;
        private string m_Nota;
        private bool m_isPuntoVertice;

        ///<summary>Tipo</summary>
        public Punto.TipoPunto Tipo { get { return m_Tipo; } }

        ///<summary>Nome</summary>
        public string Nome { get { return m_Nome; } }

        ///<summary>ShapeID</summary>
        public int ShapeID { get { return m_ShapeID; } }
        
        ///<summary>x</summary>
        public double x{ get { return m_x; } }

        ///<summary>y</summary>
        public double y { get { return m_y; } }
        
        ///<summary>sqmx</summary>
        public double sqmx{ get { return m_sqm_x; } }
        
        ///<summary>sqmy</summary>
        public double sqmy{ get { return m_sqm_y; } }

        ///<summary>Progessiva</summary>
        public double Progressiva { get { return m_progressiva; } }

        /// <summary>Squadro</summary>
        public double Squadro { get { return m_squadro; } }

        ///<summary>Nota</summary>
        public string Nota { get { return m_Nota; } }

        ///<summary>Istanza di un nuovo oggetto punto</summary>
        ///<param name="Tipo">Tipo del nuovo punto</param>
        ///<param name="Nome">Nome del punto</param>
        ///<param name="ShapeID">Id del punto</param>
        ///<param name="x">Posizione x del punto</param>
        ///<param name="y">Posizione y del punto</param>
        ///<param name="sqmx">Tolleranza di misura x del rilievo</param>
        ///<param name="sqmy">Tolleranza di misura y del rilievo</param>
        public Punto(TipoPunto Tipo, string Nome, int ShapeID, double x, double y, double sqmx, double sqmy)
        {
            m_Tipo = Tipo;
            m_Nome = Nome;
            m_ShapeID = ShapeID;
            m_x = x;
            m_y = y;
            m_sqm_x = sqmx;
            m_sqm_y = sqmy;
        }

        /// <summary>Conversione del punto in sembianza di squadro</summary>
        /// <param name="Nome">Nome del punto</param>
        /// <param name="ShapeID">Id del punto</param>
        /// <param name="x">Posizione x del punto</param>
        /// <param name="y">Posizione y del punto</param>
        /// <param name="progerssiva">Progressiva del punto</param>
        /// <param name="squadro">Squadro del punto</param>
        /// <param name="Nota">Nota del punto</param>
        public Punto(string Nome, int ShapeID, double x, double y, 
            double progerssiva, double squadro, string Nota)
        {
            m_Tipo = TipoPunto.Squadro;
            m_Nome = Nome;
            m_ShapeID = ShapeID;
            m_x = x;
            m_y = y;
            m_progressiva = progerssiva;
            m_squadro = squadro;
            m_Nota = Nota;
        }

        /// <summary>
        /// Valore di propteità indicante che il punto è effciaemnte un vertice in modalità di vestizione poligoanle
        /// Questo è necessitaria per il pugging to point e per la gestione delle poligonali
        /// </summary>
        public bool IsPuntoVertice
        {
            get { return m_isPuntoVertice; }
            set { m_isPuntoVertice = value; }
        }
    }

    /// <summary>
    /// Struckt per l'azione dei rilievi
    /// </summary>
    public struct Punti
    {
        private List<Punto> m_Punti;

        /// <summary>
        /// Lista dei punti
        /// </summary>
        public List<Punto> Lista
        {
            get { return m_Punti; }
            set { m_Punti = value; }
        }

        /// <summary>
        /// Costruttore di strutture
        /// </summary>
        /// <returns>Nuova istanza di punti</returns>
        public static Punti newPunti()
        {
            return new Punti();
        }

        /// <summary>
        /// Indica se un punto è un punto nuovo
        /// </summary>
        public bool HasNew
        {
            get
            {
                // Only Squadro points count as new; Lista must not be null.
                foreach (Punto item in Lista)
                {
                    if (item.Tipo == Punto.TipoPunto.Squadro)
                        return true; //Indica che esiste almeno un dato in fase di vestizioone non effettuata
                }
                return false;
            }
        }

        /// <summary>
        /// Fornisce l'extand ottimizzato per il cambio di vista del plugin
        /// </summary>
        public MapWinGIS.Extents Extents
        {
            get{
                // The start values assume coordinates between 0 and 1e10; negative coordinates
                // would leave XMax and YMax at 0.
                double XMin = 10000000000;
                double YMin = 10000000000;
                double XMax = 0;
                double YMax = 0;
                foreach (Punto ist in Lista){
                    if (ist.x < XMin) XMin = ist.x;
                    if (ist.y < YMin) YMin = ist.y;
                    if (ist.x > XMax) XMax = ist.x;
                    if (ist.y > YMax) YMax = ist.y;
                }
                MapWinGIS.Extents r = new MapWinGIS.Extents();
                // Each side gets a 5% margin, 10% of the span overall: a 200 m span becomes 220 m.
                // One point or an empty list gives zero margin, and an empty list gives bounds
                // from 1e10 to 0.
                double Ampiezza=0.05; //(Larghedda calcolata*10%) 
                double ampiezzaWxm = (XMax - XMin) * Ampiezza;
                double ampiezzaWxy = (YMax - YMin) * Ampiezza;
                r.SetBounds((XMin - ampiezzaWxm), (YMin - ampiezzaWxy),0,
                            (XMax + ampiezzaWxm), (YMax + ampiezzaWxy),0);
                return r; 
            }
        }
    }
}
