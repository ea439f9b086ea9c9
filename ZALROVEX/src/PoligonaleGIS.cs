using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IT.JALNORIA.Libretto.ELAB;

namespace ZALROVEX
{
    /// <summary>
    /// Classe per la gestione dell'oggetto poligonale in ambiente GIS
    /// </summary>
    public class PoligonaleGIS 
    {
        /// <summary>
        /// Evento di cambiamento dati dell'origine vettoriale
        /// </summary>
        public event DataChangedEventHandler DataChangedEvent;
        /// <summary>
        /// Evento di ridisegna elemnto di calcolo area
        /// </summary>
        public event AreaVettChangedEventHandler AreaVettChangedEvent;
        /// <summary>
        /// Evento di ridisegno elemento di calcolo distanza
        /// </summary>
        public event DistanceVettChangedEventHandler DistanceVettChangedEvent;
        private SortedList m_ShapePolyline;
        private Poligonale m_Poligonale;
        private Punti m_PuntiLibretto;
        private int m_ShapeFileIndex;
        private MapWinGisIT.MapWinGisIT m_Mappa;
        private MapWinGIS.Shapefile m_ShapeFile;
        private string m_Nome;
        private bool m_isEdit;
        private bool m_isNew;
        private double distanza;

        /// <summary>
        /// Metodo di istanzazizone di nuova poligonale (da vettorializzare)
        /// </summary>
        /// <param name="Nome">Etichetta stringa dell'entià</param>
        /// <param name="Mappa">Oggetto mappa associato</param>
        /// <param name="ShapeFileIndex">indice dello shapfile in mappa</param>
        /// <param name="punti">Oggetto punto nuovo da vettorializzare</param>
        public PoligonaleGIS(string Nome, MapWinGisIT.MapWinGisIT Mappa, int ShapeFileIndex, Punti punti)
        {
            Logger.WriteLine(string.Format(
                "Istanzio PoligonaleGIS per vettorializzazione, layer index:{0}", ShapeFileIndex));
            m_Nome = Nome;
            m_Mappa = Mappa;
            m_ShapeFileIndex = ShapeFileIndex;
            // The layer is looked up through position and handle, so ShapeFileIndex must match a
            // layer already loaded on the map.
            m_ShapeFile =
                (MapWinGIS.Shapefile)m_Mappa.MapMain.get_GetObject(m_Mappa.MapMain.get_LayerHandle(
                m_Mappa.MapMain.get_LayerPosition(m_ShapeFileIndex)));
            m_PuntiLibretto = punti;
            m_isNew = true;
        }
        
        /// <summary>
        /// Metodo di eliminazione forzata dell'elemento poligonale e delle geometrie del dato
        /// </summary>
        public void Delete()
        {
            DeleteGeometrie();
            
            m_Mappa = null;
            m_ShapeFileIndex = -1;
            m_ShapeFile = null;
            m_Poligonale = null;
        }
        
        /// <summary>
        /// Metodo di costruzione di oggetto poligonale di appoggio
        /// </summary>
        /// <param name="Nome">Etihetta stringa dell'entità</param>
        /// <param name="Mappa">Oggetto GIS contenete i dati</param>
        /// <param name="ShapeFileIndex">Indice dello shape file in mappa</param>
        /// <param name="poligonale">Dato poligonale da vettorializzare</param>
        /// <param name="punti">Oggetto punto nuovo da vettorializzare</param>
        public PoligonaleGIS(string Nome, MapWinGisIT.MapWinGisIT Mappa, int ShapeFileIndex, 
            Poligonale poligonale, Punti punti)
            :this( Nome,  Mappa,  ShapeFileIndex, punti)
        {
            // A polyline built from existing data is not new: StartEditing skips showing the
            // layer, opening the shapefile for edit and resetting the indicators.
            m_isNew = false;
            try
            {
                m_PuntiLibretto = punti;
                Logger.WriteLine(string.Format("Istanzio PoligonaleGIS {0}", Nome));
                // StartEditing replaces m_Poligonale with an empty one, so the given polyline is
                // assigned only afterwards.
                StartEditing();
                m_Poligonale = poligonale;
                string s = CreateGeometrie();
                // A non-empty string from CreateGeometrie means a segment failed; it is turned
                // into an exception so the catch closes editing and rethrows with context.
                if (s != string.Empty)
                {
                    throw new Exception(IT.JALNORIA.ResourceManager.ResourceManager.GetString("ErrPtPoligonale") + s);
                }
                Logger.WriteLine(string.Format("PoligonaleGIS {0}, valore EditOk:{1}", Nome, true));
                StopEditing(true);
            }
            catch (Exception ex)
            {
                StopEditing(false);
                throw new Exception(IT.JALNORIA.ResourceManager.ResourceManager.GetString("ErrPoligonaleGIS") + ex.Message);
            }
        }

        /// <summary>
        /// Numero dei vertici dell'entità poligonale
        /// </summary>
        public int VerticiCount
        {
            get
            {
                // Vertici stays null only if the polyline was built outside StartEditing;
                // m_Poligonale itself must not be null.
                if (m_Poligonale.Vertici == null)
                    return 0;
                else
                    return m_Poligonale.Vertici.Count;
            }
        }
        
        /// <summary>
        /// Lista dei vertici dell'entità poligonale
        /// </summary>
        public List<Vertice> Vertici
        {
            get
            {
                return m_Poligonale.Vertici;
            }
        }
        
        /// <summary>
        /// Lista degli indici delle geometrie associate
        /// </summary>
        public SortedList ShapePolyline
        {
            get { return m_ShapePolyline; }
        }
        
        /// <summary>
        /// Proprietà indicante che il dato è nuovo
        /// </summary>
        public bool IsNew
        {
            get { return this.m_isNew; }
            set { this.m_isNew = value; }
        }
        
        /// <summary>
        /// Proprietà indicante che il dato è giomfalemte in editing
        /// </summary>
        public bool IsEditing
        {
            get { return this.m_isEdit; }
        }

        /// <summary>
        /// Indica se il poligono è chiuso
        /// </summary>
        public bool IsPolygon
        {
            get
            {
                // A closed shape needs at least four vertices, first and last sharing a name, e.g.
                // A-B-C-A; three vertices can never count as closed.
                if (m_Poligonale.Vertici.Count < 4)//Anche se noon è chiuso, Il 4 o il 5 dovrebbe avere un riferimento
                    return false;
                else
                    return (m_Poligonale.Vertici[0].Nome == m_Poligonale.Vertici[m_Poligonale.Vertici.Count - 1].Nome);
            }
        }

        /// <summary>
        /// Inizializza l'editing del dato
        /// </summary>
        public void StartEditing()
        {
            if (m_isNew)
            {
                m_Mappa.MapMain.CursorMode = MapWinGIS.tkCursorMode.cmNone;
                //Forzo lo shape alla visione, quest'oggetto deve diventare visibile
                m_Mappa.MapMain.set_LayerVisible(m_ShapeFileIndex, true);
            }

            // Starting an edit drops every vertex and the record of segment indices, but the
            // shapes already in the shapefile are not deleted here.
            m_ShapePolyline = new SortedList(); //Lista degli indici delle geometire
            m_Poligonale = new Poligonale();
            m_Poligonale.Vertici = new List<Vertice>();

            // Only a new polyline opens the shapefile for editing; a polyline built from existing
            // data relies on the shapefile being in edit mode already.
            if (m_isNew)
                if (!m_ShapeFile.EditingShapes)
                    if (!m_ShapeFile.StartEditingShapes(true, null))
                        throw new Exception(IT.JALNORIA.ResourceManager.ResourceManager.GetString("ErrPolGISAddPoint") 
                            + m_ShapeFile.get_ErrorMsg(m_ShapeFile.LastErrorCode));

            m_isEdit = true;

            if (m_isNew)
            {
                // Zero area and zero distance clear the indicators left by the previous survey.
                if (AreaVettChangedEvent != null)//Elimino il precedente punto indicatore della posizione del nuovo rilievo
                    AreaVettChangedEvent(this, new MapWinGisIT.AreaEventArgs(0, 0));

                if (DistanceVettChangedEvent != null)//Elimino il precedente punto indicatore della posizione del nuovo rilievo
                    DistanceVettChangedEvent(this, new MapWinGisIT.DistanceEventArgs(0, 0));
            }
        }

        /// <summary>
        /// Termina la sessione di editing dismonta paraggi vari
        /// </summary>
        /// <param name="SaveChanges">Va solo per parte di storyboard, forse è un fossile</param>
        public void StopEditing(bool SaveChanges)
        {
            try
            {
                Logger.WriteLine(string.Format("StopEditing per poligonale: {0}", m_Nome));
                // Cleared first, so AddPoint refuses points even if raising an event below throws.
                m_isEdit = false;

                if (m_isNew)
                {
                    Logger.WriteLine(string.Format("Sgancia gli eventi della gestione poligonale: {0}", m_Nome));

                    // Listeners get a null EventArgs; handlers must not read it.
                    if (DataChangedEvent != null)
                        DataChangedEvent(this, null);

                    if (AreaVettChangedEvent != null)//Elimino il precedente punto indicatore della posizione del nuovo rilievo
                        AreaVettChangedEvent(this, new MapWinGisIT.AreaEventArgs(0, 0));

                    if (DistanceVettChangedEvent != null)//Elimino il precedente punto indicatore della posizione del nuovo rilievo
                        DistanceVettChangedEvent(this, new MapWinGisIT.DistanceEventArgs(0, 0));
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLine(string.Format("Errore in StopEditing -->{0}", ex.Message));
                // Rethrowing with "throw ex" restarts the stack trace at this line.
                throw ex;
            }


        }

        /// <summary>
        /// Aggiunge un nuovo punto alla poligonale, lo segna come punto di aggancio se è un punto già presente 
        /// se è un punto nuovo crea le geometrie
        /// </summary>
        /// <param name="NomePunto">Nome del punto da inserire nella poligonale</param>
        /// <param name="IdentificativoVertice">Valore intero per ordinare la poligonale</param>
        /// <param name="tipoLinea">STringa di tipo linea</param>
        /// <returns></returns>
        public string AddPoint(string NomePunto, int IdentificativoVertice, string tipoLinea)
        {
            if (!IsEditing)
                return IT.JALNORIA.ResourceManager.ResourceManager.GetString("ErrPolGISAddPointEd");
            // A closed shape takes no more points.
            if (IsPolygon)
                return IT.JALNORIA.ResourceManager.ResourceManager.GetString("ErrPolGISAddPointChi");

            try
            {
                Vertice v = new Vertice();
                v.TipoLinea = tipoLinea;
                v.IdentificativoVertice = (short)IdentificativoVertice;
                v.Nome = NomePunto;
                // A repeated name is only allowed to close the shape: at least three vertices must
                // exist and the name must match the first vertex.
                if (m_Poligonale.Vertici.Find(delegate(Vertice vertice) { return vertice.Nome == NomePunto; }) != null)
                {
                    if (m_Poligonale.Vertici.Count < 3)
                        return IT.JALNORIA.ResourceManager.ResourceManager.GetString("ErrPolGISVett3");
                    else if (m_Poligonale.Vertici[0].Nome != NomePunto)
                        return IT.JALNORIA.ResourceManager.ResourceManager.GetString("ErrPolGISVett1");
                }
                m_Poligonale.Vertici.Add(v);
                // Every added point rebuilds all segments from scratch.
                string s = CreateGeometrie();
                if (s != string.Empty)
                {
                    m_Poligonale.Vertici.Remove(v);
                    CreateGeometrie();
                    return s;
                }
                //Calcola la distanza del punto aggiunto
                if (m_Poligonale.Vertici.Count > 1)
                {
                    // Names are trimmed before matching; a vertex name missing from the survey
                    // points gives a null Punto and the catch turns the error into a message.
                    Punto pPartenza = m_PuntiLibretto.Lista.Find(delegate(Punto p) { return p.Nome == m_Poligonale.Vertici[m_Poligonale.Vertici.Count - 2].Nome.Trim(); });
                    Punto pArrivo = m_PuntiLibretto.Lista.Find(delegate(Punto p) { return p.Nome == m_Poligonale.Vertici[m_Poligonale.Vertici.Count - 1].Nome.Trim(); });
                    distanza = MapWinGisIT.Support.Distance(pPartenza.x, pPartenza.y, pArrivo.x, pArrivo.y);
                }
                else
                    distanza = 0;
                
                // Distance is the last segment only, 0 for the first point.
                MapWinGisIT.DistanceEventArgs de = new MapWinGisIT.DistanceEventArgs(distanza, 0);

                if (DistanceVettChangedEvent != null)
                    DistanceVettChangedEvent(this, de);

                //se il poligono è chiuso calcola l'area
                if (IsPolygon)
                {
                    ArrayList xx = new ArrayList();
                    ArrayList yy = new ArrayList();
                    Punto tmp;
                    // The closing vertex repeats the first, so it is left out of the area input:
                    // A-B-C-D-A gives four coordinate pairs.
                    for (int VertexIndex = 0; VertexIndex < m_Poligonale.Vertici.Count - 1; VertexIndex++)
                    {
                        tmp = m_PuntiLibretto.Lista.Find(delegate(Punto p) { return p.Nome == m_Poligonale.Vertici[VertexIndex].Nome.Trim(); });
                        xx.Add(tmp.x); //Rry
                        yy.Add(tmp.y); //Rrx
                    }
                    double[] ss = new double[2];
                    ss = MapWinGisIT.Support.CalcolaShape(xx, yy);
                    MapWinGisIT.AreaEventArgs ae = new MapWinGisIT.AreaEventArgs(ss[0], ss[1]);
                    if (AreaVettChangedEvent != null)
                        AreaVettChangedEvent(this, ae);
                }

                if (DataChangedEvent != null)
                    DataChangedEvent(this, null);


                return string.Empty;
            }
            catch (Exception ex)
            {
                return IT.JALNORIA.ResourceManager.ResourceManager.GetString("ErrPolGISAddPoint") + ex.Message;
            }
        }

        /// <summary>
        /// Rimuove un punto dalla poligonale
        /// </summary>
        /// <param name="IdentificativoVertice">Valore intero da eliminare alle spalle del Nome</param>
        /// <returns></returns>
        public string RemovePoint(int IdentificativoVertice)
        {
            // Index 0 is never removed, so the first vertex of the polyline cannot be removed;
            // out-of-range indices are ignored with no error.
            if (m_Poligonale.Vertici.Count > IdentificativoVertice && IdentificativoVertice > 0)
            {
                m_Poligonale.Vertici.RemoveAt(IdentificativoVertice);
                string s = CreateGeometrie();
                if (s != string.Empty)
                    return s;
                if (DataChangedEvent != null)
                    DataChangedEvent(this, null);
            }
            return string.Empty;
        }

        private string DeleteGeometrie()
        {
            Logger.WriteLine(string.Format(
                "DeleteGeometrie per PoligonaleGIS {0}, m_ShapePolyline.Count: {1}", m_Nome, m_ShapePolyline.Count));
            if (m_ShapePolyline.Count > 0)
            {
                Logger.WriteLine(string.Format(
                    "DeleteGeometrie per PoligonaleGIS {0}, eseguo cancellazione", m_Nome));
                // Deleting from the highest shape index down keeps the lower recorded indices
                // valid while the shapefile shifts.
                for (int i = m_ShapePolyline.Count - 1; i >= 0; i--)
                    if (!m_ShapeFile.EditDeleteShape((int)m_ShapePolyline.GetKey(i)))
                        return IT.JALNORIA.ResourceManager.ResourceManager.GetString("ErrDelFeat") + m_ShapeFile.get_ErrorMsg(m_ShapeFile.LastErrorCode);
                // The list is cleared only when every deletion succeeded; on failure it keeps the
                // indices for a retry.
                m_ShapePolyline.Clear();
            }
            return string.Empty;
        }

                private string CreateGeometrie()
        {
                try
                {
                    Logger.WriteLine(string.Format(
                        "CreateGeometrie INIZIO per PoligonaleGIS {0} ------------------------------------", m_Nome));
                    string s = DeleteGeometrie();
                    if (s != string.Empty)
                        return s;

                    // Under two vertices there is no segment, but the old segments are already
                    // gone.
                    if (m_Poligonale.Vertici.Count < 2)
                        return string.Empty;

                    // One two-point polyline per consecutive vertex pair: n vertices give n-1
                    // shapes, each appended at the current end of the shapefile.
                    for (int VertexIndex = 0; VertexIndex < m_Poligonale.Vertici.Count - 1; VertexIndex++)
                    {
                        Logger.WriteLine(string.Format(
                            "CreateGeometrie per PoligonaleGIS {0} cerca primo punto {1} con nome {2}", m_Nome, VertexIndex, m_Poligonale.Vertici[VertexIndex].Nome.Trim()));
                        Punto p1 = m_PuntiLibretto.Lista.Find(delegate(Punto p) { return p.Nome == m_Poligonale.Vertici[VertexIndex].Nome.Trim(); });

                        Logger.WriteLine(string.Format(
                            "CreateGeometrie per PoligonaleGIS {0} cerca secondo punto {1} con nome {2}", m_Nome, VertexIndex + 1, m_Poligonale.Vertici[VertexIndex + 1].Nome.Trim()));
                        Punto p2 = m_PuntiLibretto.Lista.Find(delegate(Punto p) { return p.Nome == m_Poligonale.Vertici[VertexIndex + 1].Nome.Trim(); });

                        MapWinGIS.Point pp = new MapWinGIS.Point();
                        pp.x = p1.x;
                        pp.y = p1.y;
                        MapWinGIS.Point pp2 = new MapWinGIS.Point();
                        pp2.x = p2.x;
                        pp2.y = p2.y;
                        MapWinGIS.Shape shp = new MapWinGIS.Shape();
                        shp.ShapeType = MapWinGIS.ShpfileType.SHP_POLYLINE;
                        int index = 0;
                        shp.InsertPoint(pp, ref index);
                        index = 1;
                        shp.InsertPoint(pp2, ref index);

                        index = 0;
                        index = m_ShapeFile.NumShapes ;

                        //Iserisce la plolilinea
                        if (!m_ShapeFile.EditInsertShape(shp,ref index))
                            return IT.JALNORIA.ResourceManager.ResourceManager.GetString("ErrInsFeat") + m_ShapeFile.get_ErrorMsg(m_ShapeFile.LastErrorCode);

                        //Inserisce il nome/label alla geomtria
                        string label = m_Nome + VertexIndex.ToString();
                        Logger.WriteLine(string.Format(
                            "CreateGeometrie per PoligonaleGIS {0}, ShapeIndex {1} imposto nome: {2}", 
                            m_Nome, 
                            index, 
                            label));
                        // Field 0 of the attribute table holds the label.
                        if (!m_ShapeFile.EditCellValue(0, index, label))
                            return IT.JALNORIA.ResourceManager.ResourceManager.GetString("ErrInsAtt") + m_ShapeFile.get_ErrorMsg(m_ShapeFile.LastErrorCode);

                        //Compila la chiave della geometria per res ricercabile, forse non serve
                        shp.Key = index.ToString();
                        Logger.WriteLine(string.Format(
                            "CreateGeometrie per PoligonaleGIS {0} aggiunta in ShapeIndex {1} del segmento corrente composto da punto:{2} e:{3}", 
                            m_Nome, 
                            index, 
                            p1.Nome, 
                            p2.Nome));
                        
                        //Aggiunge alla lista dei riferimenti alele geometrie la geometria appena insrita
                        m_ShapePolyline.Add(index, shp);
                    }
                    Logger.WriteLine(string.Format(
                        "CreateGeometrie FINE per PoligonaleGIS {0} ------------------------------------", m_Nome));
                    return string.Empty;
                }
            catch (Exception ex)
                {
                    return IT.JALNORIA.ResourceManager.ResourceManager.GetString("ErrPoligonaleGIS") + ex.Message;
                }

        }

        #region funzioni di vestizione

        /// <summary>
        /// Segment i takes its style from the line type of vertex i+1, its end point; the first
        /// vertex's line type is never used.
        /// </summary>
        public void VestiLinea()
        {
            //Determina la tipologia di vestizione dalla linea utlizzando uno degli indici degli shape
            if (m_Poligonale.Vertici.Count > 1)
            {
                Logger.WriteLine(string.Format(
                    "VestiLinea INIZIO per PoligonaleGIS:{0} ------------------------------------------", m_Nome));
                for (int SegmentoIndex = 0; SegmentoIndex < m_ShapePolyline.Count; SegmentoIndex++)
                {
                    Logger.WriteLine(string.Format(
                        "VestiLinea per PoligonaleGIS:{0} determinazione tipo linea per m_Poligonale.Vertici[SegmentoIndex + 1].TipoLinea", m_Nome));
                    // Assumes m_ShapePolyline.Count is Vertici.Count-1; a failed rebuild leaves
                    // fewer keys and only those segments get styled.
                    string tipoLinea = StringToTipoLinea((string)m_Poligonale.Vertici[SegmentoIndex + 1].TipoLinea);

                    Logger.WriteLine(string.Format(
                        "VestiLinea per PoligonaleGIS:{0} valore SegmentoIndex+1:{1}, Tipolinea:{2}", m_Nome, (SegmentoIndex + 1), tipoLinea));

                    int shapeIndex = (int)m_ShapePolyline.GetKey(SegmentoIndex);

                    Logger.WriteLine(string.Format(
                        "VestiLinea per PoligonaleGIS:{0} ShapeIndex:{1} TipoLineaToStileLinea(tipoLinea):{2}", m_Nome, shapeIndex, TipoLineaToStileLinea(tipoLinea)));
                    m_Mappa.MapMain.set_ShapeLineStipple(m_ShapeFileIndex, shapeIndex, 
                        TipoLineaToStileLinea(tipoLinea));

                    Logger.WriteLine(string.Format(
                        "VestiLinea per PoligonaleGIS:{0} ShapeIndex:{1} TipoLineaToColore(tipoLinea):{2}", m_Nome, shapeIndex, TipoLineaToColore(tipoLinea)));
                    m_Mappa.MapMain.set_ShapeLineColor(m_ShapeFileIndex, shapeIndex, 
                        TipoLineaToColore(tipoLinea));
                }
                Logger.WriteLine(string.Format(
                    "VestiLinea FINE per PoligonaleGIS:{0} ------------------------------------------", m_Nome));
            }
        }

        /// <summary>
        /// Converte i vlori di selezione di tipo linea in stringa di tipo linea
        /// </summary>
        /// <param name="Rosso">Flag indicante tipo rosso</param>
        /// <param name="Nero">Flag indicante tipo nero</param>
        /// <param name="Verde">Flag indicante tipo verde</param>
        /// <param name="Continua">Flag indicante tipo continua</param>
        /// <param name="Tratteggiata">Flag indicante tipo tratteggiata</param>
        /// <param name="Puntinata">Flag indicante tipo puntinata</param>
        /// <returns>Stringa di tipo linea</returns>
        public static string VestizioneToTipoLinea(bool Rosso, bool Nero, bool Verde, bool Continua, bool Tratteggiata, bool Puntinata)
        {
            // Checked in order, so a colour with several style flags takes the first style:
            // Rosso+Continua+Tratteggiata gives RC. No colour or no style falls back to RC.
            if (Rosso && Continua) return TipoLinea.RossoContinua;
            if (Rosso && Tratteggiata) return TipoLinea.RossoTratteggiata;
            if (Rosso && Puntinata) return TipoLinea.RossoPuntinata;
            if (Nero && Continua) return TipoLinea.NeroContinua;
            if (Nero && Tratteggiata) return TipoLinea.NeroTratteggiata;
            if (Nero && Puntinata) return TipoLinea.NeroPuntinata;
            if (Verde && Continua) return TipoLinea.VerdeContinua;
            if (Verde && Tratteggiata) return TipoLinea.VerdeTratteggiata;
            if (Verde && Puntinata) return TipoLinea.VerdePuntinata;
            return TipoLinea.RossoContinua;
        }

        /// <summary>
        /// Adeguamento dal formato della stinga ad una compatibile con la tipologia di speciifica JALNORIA  
        /// </summary>
        /// <param name="tipoLinea">stringa nel formato originale</param>
        /// <returns></returns>
        public static string StringToTipoLinea(string tipoLinea)
        {
            return tipoLinea;
        }

        /// <summary>
        /// Conversione della stringa di tipo linea in un colore direttamente utilizzabile dal plugin
        /// </summary>
        /// <param name="tipoLinea">stringa indicante il tipo linea nel formato di specifica JALNORIA</param>
        /// <returns>Colore effettivo del tipo linea vestito in ambiente GIS</returns>
        public static uint TipoLineaToColore(string tipoLinea)
        {
            // Any code outside the nine known ones, such as the test values "A" or "65", is drawn
            // red.
            if (tipoLinea == "NC" || tipoLinea == "NT" || tipoLinea == "NP")
                return Geometry.ColorVettoriNero;
            if (tipoLinea == "VC" || tipoLinea == "VT" || tipoLinea == "VP")
                return Geometry.ColorVettoriVerde;
            return Geometry.ColorVettoriRosso;
        }

        /// <summary>
        /// Trasfoma la stringa di tipo linea in un sitle di linea leggibile dal plugin GIS
        /// </summary>
        /// <param name="tipoLinea">Stringa di tipo linea secondo le specifiche JALNORIA</param>
        /// <returns>Stile linea interpretabile dal plugin nativo</returns>
        public static MapWinGIS.tkLineStipple TipoLineaToStileLinea(string tipoLinea)
        {
            if (tipoLinea == "RT" || tipoLinea == "NT" || tipoLinea == "VT")
                return MapWinGIS.tkLineStipple.lsDashed;
            if (tipoLinea == "RP" || tipoLinea == "NP" || tipoLinea == "VP")
                return MapWinGIS.tkLineStipple.lsDotted;
            // lsNone gives a solid line.
            return MapWinGIS.tkLineStipple.lsNone;
        }

        #region Tipi linea

        /// <summary>
        /// Elenco delle tipologie delle stringhe valori di tipo linea secondo lo standard di riferimento
        /// </summary>
        public static class TipoLinea
        {
            /// <summary>
            /// colore RossoContinua
            /// </summary>
            public const string RossoContinua = "RC";
            /// <summary>
            /// colore RossoTratteggiata
            /// </summary>
            public const string RossoTratteggiata = "RT";
            /// <summary>
            /// colore RossoPuntinata
            /// </summary>
            public const string RossoPuntinata = "RP";
            /// <summary>
            /// colore NeroContinua
            /// </summary>
            public const string NeroContinua = "NC";
            /// <summary>
            /// colore NeroTratteggiata
            /// </summary>
            public const string NeroTratteggiata = "NT";
            /// <summary>
            /// colore NeroPuntinata
            /// </summary>
            public const string NeroPuntinata = "NP";
            /// <summary>
            /// colore VerdeContinua
            /// </summary>
            public const string VerdeContinua = "VC";
            /// <summary>
            /// colore VerdeTratteggiata
            /// </summary>
            public const string VerdeTratteggiata = "VT";
            /// <summary>
            /// colore VerdePuntinata
            /// </summary>
            public const string VerdePuntinata = "VP";
        }

        #endregion

        #endregion   

    }

}
