/*
 * Snaps the mouse to the nearest point feature across a chosen set of shapefile layers. Setting
 * LayerName resolves each layer key to its shapefile; SnapVertex then converts a pixel position to
 * map coordinates and builds a square search box of PixelTolerance pixels around it. It picks the
 * closest first vertex among the shapes inside that box, draws the box and a dot on the hit, and
 * raises PointFoundedEvent. FoundPoint, FoundShapeID and Layer expose the result of the last call.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using AxMapWinGIS;
using MapWinGIS;
using System.Drawing;
using IT.JALNORIA.ResourceManager;

namespace MapWinGisIT
{
    public class Snap
    {
        /// <summary>
        /// Raised at the end of every SnapVertex call, including when nothing was found.
        /// </summary>
        public event PointFoundedEventHandler PointFoundedEvent;

        private AxMap m_Map = null;
        /// <summary>
        /// Side of the search square in pixels; SnapVertex uses half of it, rounded down, on each
        /// side.
        /// </summary>
        private int m_PixelTolerance = 10;
        private System.Drawing.Color m_SquareColor = Color.FromArgb(0, 0, 255);
        private int m_SquareWidth = 1;
        private System.Drawing.Color m_FoundPointColor = Color.FromArgb(255, 0, 0);
        private int m_FoundPointWidth = 8;
        private MapWinGIS.Point m_FoundPoint = null;
        private int m_FoundShapeID = -1;
        /// <summary>
        /// Only the setter of LayerName rebuilds m_ShapePunti, so editing the list returned by the
        /// getter does not change which shapefiles are searched.
        /// </summary>
        private List<String> m_LayerName = new List<string>();
        /// <summary>
        /// May hold fewer entries than m_LayerName, because names that resolve to no object are
        /// skipped.
        /// </summary>
        private List<Shapefile> m_ShapePunti = new List<Shapefile>();
        /// <summary>
        /// Handle of the layer that holds the found point, looked up again from its key.
        /// </summary>
        private int m_Layer = -1;
        private string nome = "";

        public Snap(AxMap Map)
        {
            m_Map = Map;
        }

        public List<String> LayerName
        {
            set
            {
                // Keys are matched against the map's layer keys; SnapVertex later matches them
                // against shapefile names, so a key should equal its file name without extension.
                m_LayerName = value;
                m_ShapePunti.Clear();
                foreach (String name in m_LayerName)
                {
                    Shapefile sf = (Shapefile)m_Map.get_GetObject(Support.LayerKeyToLayerHandle(m_Map, name));
                    if (sf != null)
                        m_ShapePunti.Add(sf);
                }
            }
            get { return m_LayerName; }
        }

        public int PixelTolerance
        {
            get { return m_PixelTolerance; }
            set { m_PixelTolerance = value; }
        }

        public System.Drawing.Color SquareColor
        {
            get { return m_SquareColor; }
            set { m_SquareColor = value; }
        }

        public int SquareWidth
        {
            get { return m_SquareWidth; }
            set { m_SquareWidth = value; }
        }

        public System.Drawing.Color FoundPointColor
        {
            get { return m_FoundPointColor; }
            set { m_FoundPointColor = value; }
        }

        public int FoundPointWidth
        {
            get { return m_FoundPointWidth; }
            set { m_FoundPointWidth = value; }
        }

        /// <summary>
        /// Null after a SnapVertex call that found nothing.
        /// </summary>
        public MapWinGIS.Point FoundPoint
        {
            get { return m_FoundPoint; }
        }

        /// <summary>
        /// Shape index within its shapefile, or -1 when nothing was found.
        /// </summary>
        public int FoundShapeID
        {
            get { return m_FoundShapeID; }
        }
        public int Layer
        {
            get { return m_Layer; }
        }

        /// <summary>
        /// SnapVertex: Aggancio del mouse sul Vertice di un elemento puntiforme
        /// </summary>
        /// <param name="pixelX"></param>
        /// <param name="pixelY"></param>
        internal void SnapVertex(int pixelX, int pixelY)
        {
            if (m_ShapePunti == null)
                throw new Exception(ResourceManager.GetString("ErrSnapVertex"));

            // Results are cleared first so that a search with no hit leaves them at null and -1.
            m_FoundPoint = null;
            m_FoundShapeID = -1;
            int tmp_ShapeID = -1;
            int ShapeID = -1;
            double X = 0; //-->Punto corrente del mouse nel sistema di riferimento del progetto
            double Y = 0;

            // Cursor position in map coordinates, the origin for every distance below.
            m_Map.PixelToProj(pixelX, pixelY, ref X, ref Y);
            Extents box = new ExtentsClass();                   //--->BoundingBox per la selezioni di punti all'interno
            double Xmin = 0;
            double Ymin = 0;
            double Xmax = 0;
            double Ymax = 0;
            // With tolerance 10 the box runs from pixelX-5 to pixelX+6 and from pixelY-5 to
            // pixelY+7.
            m_Map.PixelToProj(pixelX - PixelTolerance / 2, pixelY - PixelTolerance / 2, ref Xmin, ref Ymin);
            m_Map.PixelToProj(pixelX + PixelTolerance / 2 + 1, pixelY + PixelTolerance / 2 + 2, ref Xmax, ref Ymax);
            box.SetBounds(Xmin, Ymin, 0, Xmax, Ymax, 0);
            double pixelXmin = 0;
            double pixelYmin = 0;
            double pixelXmax = 0;
            double pixelYmax = 0;
            // Corners are converted back to pixels so the drawn rectangle matches the box used for
            // selection.
            m_Map.ProjToPixel(Xmin, Ymin, ref pixelXmin, ref pixelYmin);
            m_Map.ProjToPixel(Xmax, Ymax, ref pixelXmax, ref pixelYmax);
            object shapeIndices = null;
            int[] shapes;
            // Best distance over all layers, while minDist tracks the best within the current
            // layer.
            double minDistance = 1e+10;

            foreach (Shapefile shape in m_ShapePunti)
            {
                shape.SelectShapes(box, 0, SelectMode.INTERSECTION, ref shapeIndices);
                shapes = (int[])shapeIndices;
                m_Map.Refresh();

                if (shapes.Length > 0)
                {
                    double minDist = 1e+10;
                    double dist = 0;

                    for (int i = 0; i < shapes.Length; i++)
                    {
                        // Each candidate is measured from its first vertex, which is the point
                        // itself for a point shape.
                        dist = Support.Distance(X, Y, shape.get_Shape(shapes[i]).get_Point(0).x, shape.get_Shape(shapes[i]).get_Point(0).y);
                        if (dist < minDist)
                        {
                            minDist = dist;
                            tmp_ShapeID = shapes[i];
                            // A candidate becomes the overall result only if it also beats the
                            // best of earlier layers; on a tie the earlier shape stays.
                            if (minDist < minDistance)
                            {
                                minDistance = minDist;
                                ShapeID = tmp_ShapeID;
                                m_FoundPoint = shape.get_Shape(ShapeID).get_Point(0);
                                m_FoundShapeID = ShapeID;
                                // If no key matches the file name, nome is null and the handle
                                // lookup yields -1.
                                nome = m_LayerName.Find(s => s == Path.GetFileNameWithoutExtension(shape.Filename));
                                m_Layer = Support.LayerKeyToLayerHandle(m_Map, nome);
                            }
                        }
                    }
                }
            }

            // Drawn straight on the control's surface, so the square and dot are an overlay that
            // the next repaint clears.
            using (Graphics g = m_Map.CreateGraphics())
            using (Pen borderPen = new Pen(SquareColor, SquareWidth))
            {
                g.DrawRectangle(borderPen, (int)pixelXmin, (int)pixelYmin, (int)(pixelXmax - pixelXmin), (int)(pixelYmax - pixelYmin));
                if (m_FoundPoint != null)
                {
                    double X1 = 0;
                    double Y1 = 0;
                    m_Map.ProjToPixel(m_FoundPoint.x, m_FoundPoint.y, ref X1, ref Y1);
                    // Shifts the dot by half its width to center it: width 8 moves it 4 pixels
                    // left and up.
                    X1 -= FoundPointWidth / 2;
                    Y1 -= FoundPointWidth / 2;
                    using (SolidBrush brush = new SolidBrush(FoundPointColor))
                        g.FillEllipse(brush, (int)X1, (int)Y1, FoundPointWidth, FoundPointWidth);
                }
            }

            // ShapeID is -1 when no shape was inside the box.
            PointFoundedEventArgs e = new PointFoundedEventArgs(ShapeID);
            if (PointFoundedEvent != null)
                PointFoundedEvent.Invoke(this, e);

            shapes = null;
            shapeIndices = null;
        }
    }

    public delegate void PointFoundedEventHandler(object sender, PointFoundedEventArgs e);
    /// <summary>
    /// Carries the index of the snapped shape, or -1, to PointFoundedEvent handlers.
    /// </summary>
    public class PointFoundedEventArgs : EventArgs
    {
        private int m_ShapeID;
        public PointFoundedEventArgs(int ShapeID)
        {
            m_ShapeID = ShapeID;
        }

        public int ShapeID
        {
            get { return m_ShapeID; }
        }
    }
}
