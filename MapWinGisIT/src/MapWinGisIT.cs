/*
 * A Windows Forms user control that hosts a MapWinGIS ActiveX map. It adds mouse-wheel zoom that
 * leans toward the cursor, a selected-tool property whose change event sets the map's cursor mode,
 * and its own back/forward list of map extents. The constructor creates the map first, then builds
 * the Snap and Misure helpers from the map and from this control, and finally seeds the history
 * with the current extents. ChangeExtend records an extents change in the history, and ZoomPrev
 * and ZoomNext set a flag so that their own moves are not recorded.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using IT.JALNORIA.ResourceManager;
namespace MapWinGisIT
{
    public class MapWinGisIT : UserControl
    {
        /// <summary>
        /// Holds MapWinGIS.Extents objects, and currentExtent indexes the one on screen; entries
        /// after that index are the forward history that ZoomNext walks.
        /// </summary>
        ArrayList ExtentHistory;
        int currentExtent = 0;
        /// <summary>
        /// Set by ZoomPrev and ZoomNext so that the next ChangeExtend call leaves the history as it
        /// is.
        /// </summary>
        bool manualChangeExtend = false;
        public AxMapWinGIS.AxMap MapMain;
        Snap m_Snap = null;
        Misure m_Misure = null;
        /// <summary>
        /// Fraction by which the mouse wheel shrinks or grows the visible half-width and
        /// half-height at each step.
        /// </summary>
        double m_MouseWheelZoomFactor = 0.2;

        public event ToolGISITChangedEventHandler ToolGISITChangedEvent;

        public MapWinGisIT.ToolsIT toolSelected = ToolsIT.Nessuno;
        private MapWinGisIT.ToolsGISIT m_toolGisSelected = ToolsGISIT.Nessuno;
        
        public enum ToolsGISIT
        {
            Nessuno,
            ZoomIn,
            ZoomOut,
            ZoomLayer,
            ZoomMax,
            Pan,
            ZoomPrev,
            ZoomNext,
            Ellissi,
            Stampa,
            /// <summary>
            /// These alias members share the numeric values of the names above, so either spelling
            /// compares equal.
            /// </summary>
            ToolsGISITNone = Nessuno,
            ToolsGISITInZoom = ZoomIn,
            ToolsGISITOutZoom = ZoomOut,
            ToolsGISITZoomLayer = ZoomLayer,
            ToolsGISITZoomAll = ZoomMax,
            ToolsGISITPan = Pan,
            ToolsGISITPrev = ZoomPrev,
            ToolsGISITNext = ZoomNext
        }

        public enum ToolsIT
        {
            Nessuno,
            MisuraDistanza,
            MisuraArea,
            MisuraAngolo,
            Snap,
            ToolsITVector,
            ToolsITNone = Nessuno
        }

        /// <summary>
        /// AGGIUNTA VARIABILI PER GESTIRE I PUNTI SNAP
        /// </summary>
        public bool UseSnap = false;
        public List<string> listaSnap = new List<string>();

        public MapWinGisIT()
        {
            InitializeComponent();

            m_Snap = new Snap(MapMain);

            m_Misure = new Misure(this);

            // Dichiara un Event Handler per gestire il cambiamento di tool
            ToolGISITChangedEvent += new ToolGISITChangedEventHandler(Mappa_ToolGISITChangedEvent);

            // MapMain.ExtentHistory is an int here; it sets the list's initial capacity and is
            // also the length cap checked in ChangeExtend.
            ExtentHistory = new ArrayList(MapMain.ExtentHistory);
            ExtentHistory.Add(MapMain.Extents);
        }

        #region gestione rotella 

        /// <summary>
        /// zooma con il mouse
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            double xmin, ymin, xmax, ymax, w, h;
            // Width and Height are ints, so the halving truncates before the result is stored as a
            // double.
            w = this.MapMain.Width / 2;
            h = this.MapMain.Height / 2;

            double zoomRateo = this.MouseWheelZoomFactor;

            // Zoom In
            if (e.Delta > 0)
            {
                zoomRateo = 1 - zoomRateo;
            }

            // Zoom Out
            else
            {
                zoomRateo = zoomRateo + 1;
            }
            
            w = w * zoomRateo;
            h = h * zoomRateo;
            // The new centre is e.X/4 + 3W/8. With W=800, factor 0.2, cursor at x=400 and zoom in,
            // w becomes 400*0.8=320 and the centre is 100+300=400, giving pixels 80..720; with the
            // cursor at x=0 the centre is 300, a quarter of the way toward it.
            double divider = 4;
            xmin = (e.X / divider + (MapMain.Width - MapMain.Width / divider) / 2 - w);
            ymin = (e.Y / divider + (MapMain.Height - MapMain.Height / divider) / 2 - h);
            xmax = (e.X / divider + (MapMain.Width - MapMain.Width / divider) / 2 + w);
            ymax = (e.Y / divider + (MapMain.Height - MapMain.Height / divider) / 2 + h);
            // PixelToProj converts each pixel corner to map coordinates, writing the result back
            // into the same variables.
            MapMain.PixelToProj(xmin, ymin, ref xmin, ref ymin);
            MapMain.PixelToProj(xmax, ymax, ref xmax, ref ymax);
            MapWinGIS.Extents ex = new MapWinGIS.Extents();
            ex.SetBounds(xmin, ymin, 0, xmax, ymax, 0);
            MapMain.Extents = ex;

        }
        #endregion

        #region proprietà pubbliche

        public Snap Snap
        {
            get
            {
                return m_Snap;
            }
        }

        public Misure Misure
        {
            get
            {
                return m_Misure;
            }
        }

        public ToolsGISIT toolGisSelected
        {
            get { return m_toolGisSelected; }
            // The event fires on every assignment, even when the value is unchanged; the
            // constructor's subscription makes the map cursor follow the new tool.
            set
            {
                m_toolGisSelected = value;
                ToolGISITEventArgs e = new ToolGISITEventArgs(m_toolGisSelected);
                if (ToolGISITChangedEvent != (null))
                    ToolGISITChangedEvent(this, e);
            }
        }

        /// <summary>
        /// restirtuisce la scala corrente
        /// </summary>
        public int GetScale(bool stampa)
        {
            return Scala.GetScale(MapMain, stampa);
        }

        /// <summary>
        /// setta la scala
        /// </summary>
        /// <param name="scala"></param>
        public void SetScale(int scala, bool stampa)
        {
            Scala.SetScale(scala, MapMain, stampa);
        }

        /// <summary>
        /// proprietà per regolare lo zoom con la rotellina del mouse
        /// </summary>
        public double MouseWheelZoomFactor
        {
            set
            {
                m_MouseWheelZoomFactor = value;
            }
            get
            {
                return m_MouseWheelZoomFactor;
            }
        }

        #endregion

        public void ZoomPrev()
        {
            // currentExtent > 0 already implies at least two entries, so stepping back stays
            // inside the list.
            if (currentExtent > 0 && ExtentHistory.Count > 0)
            {
                manualChangeExtend = true;
                currentExtent--;
                MapMain.Extents = (MapWinGIS.Extents)ExtentHistory[currentExtent];
            }
        }

        public void ZoomNext()
        {
            if (currentExtent < ExtentHistory.Count - 1)
            {
                manualChangeExtend = true;
                currentExtent++;
                MapMain.Extents = (MapWinGIS.Extents)ExtentHistory[currentExtent];
            }
        }

        public void ChangeExtend()
        {
            if (manualChangeExtend)
            {
                // e' un cambio manual de tracciato quindi skippo la registrazione
                manualChangeExtend = false;
            }
            else
            {
                // Drops the forward entries before recording. For example, with 5 entries and
                // currentExtent 2, this removes the 2 entries starting at index 3.
                ExtentHistory.RemoveRange(currentExtent + 1, ExtentHistory.Count - currentExtent - 1);
                // Once the list reaches the map's history length, the oldest entry is dropped so
                // the new one fits.
                if (ExtentHistory.Count == MapMain.ExtentHistory) ExtentHistory.RemoveAt(0);
                ExtentHistory.Add(MapMain.Extents);
                currentExtent = ExtentHistory.Count - 1;
            }
        }

        public void Mappa_ToolGISITChangedEvent(object sender, ToolGISITEventArgs e)
        {
            // Only ZoomIn, ZoomOut and Pan get a cursor mode; every other tool, including
            // ZoomLayer, ZoomMax and Stampa, clears the mode to cmNone.
            switch (e.ToolGISIT)
            {
                case ToolsGISIT.ZoomIn:
                    MapMain.CursorMode = MapWinGIS.tkCursorMode.cmZoomIn;
                    break;
                case ToolsGISIT.ZoomOut:
                    MapMain.CursorMode = MapWinGIS.tkCursorMode.cmZoomOut;
                    break;
                case ToolsGISIT.Pan:
                    MapMain.CursorMode = MapWinGIS.tkCursorMode.cmPan;
                    break;
                default:
                    MapMain.CursorMode = MapWinGIS.tkCursorMode.cmNone;
                    break;
            }

        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione componenti

        /// <summary>
        /// Designer-generated code that creates MapMain and restores its ActiveX state from the
        /// resources. The constructor calls it before anything touches MapMain.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapWinGisIT));
            this.MapMain = new AxMapWinGIS.AxMap();
            ((System.ComponentModel.ISupportInitialize)(this.MapMain)).BeginInit();
            this.SuspendLayout();
            // 
            // MapMain
            // 
            this.MapMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MapMain.Enabled = true;
            this.MapMain.Location = new System.Drawing.Point(0, 0);
            this.MapMain.Name = "MapMain";
            this.MapMain.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("MapMain.OcxState")));
            this.MapMain.Size = new System.Drawing.Size(722, 519);
            this.MapMain.TabIndex = 0;
            // 
            // MapWinGisIT
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MapMain);
            this.Name = "MapWinGisIT";
            this.Size = new System.Drawing.Size(722, 519);
            ((System.ComponentModel.ISupportInitialize)(this.MapMain)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
