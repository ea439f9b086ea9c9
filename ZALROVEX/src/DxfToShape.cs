/*
 * Converts a DXF drawing into four shapefiles written side by side in one output folder, then
 * shows them as layers on a MapWinGIS map. ConvertToShp checks the inputs and reads the whole DXF
 * model once. It then runs CreatePolygon, CreateLine, CreatePoint and CreateText in that order,
 * stopping at the first one that returns a message; each makes one pass over the entities, writes
 * its own file and closes it. The four steps share the loaded model, the output path and name, the
 * overwrite flag and a running extent that the Extent property pads. Load must come after a
 * conversion: it reopens the written files, adds the non-empty ones as layers, colors them from
 * their COLOR field, turns text into labels and keeps the layer handles that Visible toggles.
 */
using System;
using System.IO;
using System.Drawing;
using WW.Cad.Model.Entities;
using WW.Cad.IO;

using MapWinGIS;
using MapWinGisIT;
using Point = MapWinGIS.Point;

namespace ZALROVEX
{
    /// <summary>
    /// The public methods return error text as a string, with String.Empty meaning success;
    /// ConvertToShp and Load also turn any exception into its message.
    /// </summary>
    class DxfToShape
    {

        #region "Constanti e variabili Funzione"

        /// <summary>
        /// Source DXF path, kept from the last ConvertToShp call.
        /// </summary>
        private string m_FileName;
        /// <summary>
        /// Output folder with a trailing separator; every shapefile path is this folder plus the
        /// output name plus one of the Shp suffixes, e.g. C:\out\ + map + Poly.shp.
        /// </summary>
        private string m_OutputPath;
        /// <summary>
        /// Bare output name with no folder or extension, set by ConvertToShp.
        /// </summary>
        private string m_OutputName;
        /// <summary>
        /// When true, CheckOverwrite deletes an existing output shapefile. When false, an existing
        /// one ends the conversion with a message.
        /// </summary>
        private bool m_Overwrite;

        /// <summary>
        /// Model read once by ConvertToShp; each Create method iterates all of its entities and
        /// picks the ones it needs by EntityType.
        /// </summary>
        WW.Cad.Model.DxfModel m_DxfModel;

        /// <summary>
        /// Map the layers were added to; it stays null until Load reaches its end, so before that
        /// Visible only records the value.
        /// </summary>
        AxMapWinGIS.AxMap m_Mappa;

        /// <summary>
        /// Created by the Create methods and closed in their finally blocks; Load later reopens
        /// these same objects from the written files, so they are null until ConvertToShp has
        /// reached the matching step.
        /// </summary>
        Shapefile m_ShapeFilePoly = null;
        Shapefile m_ShapeFileLine = null;
        Shapefile m_ShapeFilePoint = null;
        Shapefile m_ShapeFileText = null;

        private bool m_Visible;

        /// <summary>
        /// Layer handles set by Load; -1 means the layer was not added, either because Load has not
        /// run or because its file held no shapes. Visible and the reordering in Load skip such
        /// layers.
        /// </summary>
        private int m_handle_Poly = -1;
        private int m_handle_Line = -1;
        private int m_handle_Point = -1;
        private int m_handle_Text = -1;

        /// <summary>
        /// Suffixes appended directly to the output name, so an output name of map gives
        /// mapPoly.shp, mapLine.shp, mapPoint.shp and mapText.shp.
        /// </summary>
        private const string ShpPoly = "Poly.shp";
        private const string ShpLine = "Line.shp";
        private const string ShpPoint = "Point.shp";
        private const string ShpText = "Text.shp";

        /// <summary>
        /// Union of the four shapefiles' extents, grown through Support.AddExtent after each Create
        /// step finishes editing; read by Extent.
        /// </summary>
        private Extents m_extent;

        #endregion

        #region "Property"
        public string Name
        {
            get { return m_OutputName; }
        }

        public bool Visible
        {
            
            get { return m_Visible; }
            set
            {
                // The flag is stored even when no map is set yet, so the value survives until Load
                // assigns the map.
                m_Visible = value;
                // Once Load has set the map, the value goes to every layer whose handle is not -1.
                if (m_Mappa != null)
                {
                    if (m_handle_Poly != -1)
                        m_Mappa.set_LayerVisible(m_handle_Poly, m_Visible);
                    if (m_handle_Line != -1)
                        m_Mappa.set_LayerVisible(m_handle_Line, m_Visible);
                    if (m_handle_Point != -1)
                        m_Mappa.set_LayerVisible(m_handle_Point, m_Visible);
                    if (m_handle_Text != -1)
                        m_Mappa.set_LayerVisible(m_handle_Text, m_Visible);
                }
            }
        }

        public Extents Extent
        {
            get { 
                  // Pads the accumulated extent by 5% of its width and height on each side: for
                  // xMin 0 and xMax 100 the pad is 5, giving -5 to 105.
                  double coef = 0.05;
                  double x = (m_extent.xMax - m_extent.xMin) * coef;
                  double y = (m_extent.yMax - m_extent.yMin) * coef;

                  Extents ext = new Extents();
                  // A new Extents object is returned, so callers never change m_extent; the Z
                  // bounds are set to 0.
                  ext.SetBounds(m_extent.xMin-x, m_extent.yMin-y, 0, m_extent.xMax+x, m_extent.yMax+y, 0);

                  return ext; 
                }
        }
        #endregion

        #region " Public function "

        //Funzione principale per convertire il Dxf.
        public string ConvertToShp(string FileName, string OutputPath, string OutputName, bool Overwrite)
        {
            // controllo se esiste il file sorgente
            if (!File.Exists(FileName))
                return String.Format(IT.JALNORIA.ResourceManager.ResourceManager.GetString("ErrDxfFileNotExist"), FileName);

            // controllo se l'estensione è .DXF
            if (!Path.GetExtension(FileName).Equals(".DXF", StringComparison.InvariantCultureIgnoreCase))
                return String.Format(IT.JALNORIA.ResourceManager.ResourceManager.GetString("ErrDxfExtension"), FileName);

            // controllo se esiste la cartella di output
            if (!Directory.Exists(OutputPath))
                return String.Format(IT.JALNORIA.ResourceManager.ResourceManager.GetString("ErrDxfOutputPath"), OutputPath);

            // An empty message means a step succeeded; each Create result is tested before the
            // next step runs.
            string msg = string.Empty;

            // Exceptions from DxfReader or any shapefile step are caught below, and their message
            // is returned instead of being thrown.
            try
            {
                // aggiungo il carattere finale al path se non esiste
                OutputPath = Path.GetFullPath(OutputPath) + Path.DirectorySeparatorChar;

                // come percorso di uscita è prevista solo una directory, quindi
                // controllo se in outputname ci è passato un path e se presente lo elimino.
                OutputName = Path.GetFileNameWithoutExtension(OutputName);

                // The normalized values are stored because the Create methods and Load build their
                // file paths from them; for example, an OutputName of C:\tmp\map.shp has become
                // map.
                m_FileName = FileName;
                m_OutputPath = OutputPath;
                m_OutputName = OutputName;
                m_Overwrite = Overwrite;

                // carico il dxf in memoria
                m_DxfModel = DxfReader.ReadDxf(m_FileName);

                // Creo lo shape
                msg = CreatePolygon();
                // The steps run in a fixed order: polygons, lines, points, then text. If a step
                // fails, the files already written stay on disk and the later ones are not
                // written.
                if (msg != String.Empty)
                {
                    return msg;
                }
                msg = CreateLine();
                if (msg != String.Empty)
                {
                    return msg;
                }

                msg = CreatePoint();
                if (msg != String.Empty)
                {
                    return msg;
                }

                // Text is written last, so its extent is the final one folded into m_extent.
                msg = CreateText();
                if (msg != String.Empty)
                {
                    return msg;
                }

                // All four files now exist, though any of them may hold zero shapes.
                return String.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        // Carica lo shape in mappa.
        public string Load(AxMapWinGIS.AxMap Mappa)
        {

            // Open is called on the Shapefile objects that ConvertToShp created, so a conversion
            // must run before Load.
            try
            {

                // POINT
                m_ShapeFilePoint.Open(m_OutputPath + m_OutputName + ShpPoint, null);
                // A layer is added only when its file holds shapes, so an empty file leaves its
                // handle at -1.
                if (m_ShapeFilePoint.NumShapes > 0)
                {
                    m_handle_Point = Mappa.AddLayer(m_ShapeFilePoint, true);
                    Mappa.set_LayerKey(m_handle_Point, "DxfPoint");
                }


                // POLY
                m_ShapeFilePoly.Open(m_OutputPath + m_OutputName + ShpPoly, null);
                if (m_ShapeFilePoly.NumShapes > 0)
                {
                    m_handle_Poly = Mappa.AddLayer(m_ShapeFilePoly, true);
                    Mappa.set_LayerKey(m_handle_Poly, "DxfPoly");
                    // Each polygon's outline color comes from its COLOR cell at field 1, the hex
                    // string written by CreatePolygon.
                    for (int i = 0; i < m_ShapeFilePoly.NumShapes; i++)
                    {
                        Mappa.set_ShapeLineColor(m_handle_Poly, i, HtmlToUintNoWhite(m_ShapeFilePoly.get_CellValue(1, i).ToString()));

                    }

                }
      

                // LINE
                m_ShapeFileLine.Open(m_OutputPath + m_OutputName + ShpLine, null);
                if (m_ShapeFileLine.NumShapes > 0)
                {
                    m_handle_Line = Mappa.AddLayer(m_ShapeFileLine, true);
                    Mappa.set_LayerKey(m_handle_Line, "DxfLine");
                    // The same per-shape coloring as for polygons, reading field 1 written by
                    // CreateLine.
                    for (int i = 0; i < m_ShapeFileLine.NumShapes; i++)
                    { 
                        Mappa.set_ShapeLineColor(m_handle_Line,i,HtmlToUintNoWhite(m_ShapeFileLine.get_CellValue(1,i).ToString())); 
                    }

                }


                // TEXT
                m_ShapeFileText.Open(m_OutputPath + m_OutputName + ShpText, null);
                if (m_ShapeFileText.NumShapes > 0)
                {
                    m_handle_Text = Mappa.AddLayer(m_ShapeFileText, true);
                    Mappa.set_LayerKey(m_handle_Text, "DxfFileText");

                    Mappa.MultilineLabels = true;

                    // Each text point becomes a label: field 1 gives the string, field 4 the color
                    // and the shape's only vertex the anchor.
                    for (int i = 0; i < m_ShapeFileText.NumShapes; i++)
                    {
                        string Testo = m_ShapeFileText.get_CellValue(1, i).ToString();
                        double x = m_ShapeFileText.get_Shape(i).get_Point(0).x;
                        double y = m_ShapeFileText.get_Shape(i).get_Point(0).y;
                        // Field 2 (ANGLE, in degrees) is the label's rotation, the last argument
                        // of AddLabelEx.
                        double rotazione = Convert.ToDouble(m_ShapeFileText.get_CellValue(2, i));
                        
                        Mappa.AddLabelEx(m_handle_Text, Testo, HtmlToUintNoWhite(m_ShapeFileText.get_CellValue(4, i).ToString()), x, y, tkHJustification.hjLeft, rotazione);                        
                        // The point itself is hidden, so only the label is drawn at that spot.
                        Mappa.set_ShapeVisible(m_handle_Text, i, false);
                    }
                    // The layer-wide label options are set once, after all labels exist, with
                    // label collision turned on for this layer.
                    Mappa.set_LayerLabelsOffset(m_handle_Text, 10);
                    Mappa.set_LayerLabelsScale(m_handle_Text, false);
                    Mappa.set_UseLabelCollision(m_handle_Text, true);
                }

                // Visible starts as true because every AddLayer call above passes true.
                m_Visible = true;
                m_Mappa = Mappa;

                // Each present layer is moved to position 0 in turn, ending with Poly at 0, then
                // Line, Point and Text; with all four present they end at positions 0, 1, 2 and 3.
                if (m_handle_Text!=-1)
                    Mappa.MoveLayer(Mappa.get_LayerPosition(m_handle_Text), 0);
                if (m_handle_Point != -1)
                    Mappa.MoveLayer(Mappa.get_LayerPosition(m_handle_Point), 0);
                if (m_handle_Line != -1)
                    Mappa.MoveLayer(Mappa.get_LayerPosition(m_handle_Line), 0);
                if (m_handle_Poly != -1)
                    Mappa.MoveLayer(Mappa.get_LayerPosition(m_handle_Poly), 0);

                return string.Empty;
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Returns success without releasing anything; CloseShapeFile is the method that closes the
        /// files.
        /// </summary>
        public string Close()
        {
            return String.Empty;
        }

        public string CloseShapeFile()
        {
            // Closes the files in polygon, line, point, text order and returns the error text of
            // the first failure, leaving the remaining files unclosed. All four objects must
            // exist, so ConvertToShp must have created them.
            if (!m_ShapeFilePoly.Close())
            {
                return m_ShapeFilePoly.get_ErrorMsg(m_ShapeFilePoly.LastErrorCode);
            }
            if (!m_ShapeFileLine.Close())
            {
                return m_ShapeFileLine.get_ErrorMsg(m_ShapeFileLine.LastErrorCode);
            }
            if (!m_ShapeFilePoint.Close())
            {
                return m_ShapeFilePoint.get_ErrorMsg(m_ShapeFilePoint.LastErrorCode);
            }
            if (!m_ShapeFileText.Close())
            {
                return m_ShapeFileText.get_ErrorMsg(m_ShapeFileText.LastErrorCode);
            }
            return string.Empty;
        }

        #endregion

        #region " Private "

        // Crea lo shape delle polyline e le Circle chiuse
        private string CreatePolygon()
        {
            // controllo se outputFile esiste e se ci dobbiamo scrivere sopra
            // solo il nome senza estensione
            string outputFile = m_OutputPath + m_OutputName + ShpPoly;

            // Writes closed POLYLINE and LWPOLYLINE entities and every CIRCLE as polygons, with ID
            // at field 0 and COLOR at field 1, the index Load reads. The overwrite check runs
            // before the try, so a refusal returns before any Shapefile object is made.
            string msg = CheckOverwrite(outputFile);
            if (msg != String.Empty)
                return msg;

            try
            {
                // A fresh object replaces the field on each conversion, and Load later reopens
                // this same object.
                m_ShapeFilePoly = new Shapefile();

                if (!m_ShapeFilePoly.CreateNew(outputFile, ShpfileType.SHP_POLYGON))
                {
                    return m_ShapeFilePoly.get_ErrorMsg(m_ShapeFilePoly.LastErrorCode);
                }

                // inizio la modifica dello shape
                if (!m_ShapeFilePoly.StartEditingShapes(true, null))
                {
                    return m_ShapeFilePoly.get_ErrorMsg(m_ShapeFilePoly.LastErrorCode);
                }

                // creo la struttura della tabella degli attributi
                msg = CreateFieldID(m_ShapeFilePoly, 0);
                if (msg != String.Empty)
                {
                    return msg;
                }
                msg = CreateFieldColor(m_ShapeFilePoly, 1);
                if (msg != String.Empty)
                {
                    return msg;
                }

                //Carico le polyline e le circle
                foreach (DxfEntity DxfEnt in m_DxfModel.Entities)
                {
                    // Only these three types are considered here; open polylines fail the Closed
                    // test below and are written by CreateLine instead.
                    if (DxfEnt.EntityType == "POLYLINE" || DxfEnt.EntityType == "LWPOLYLINE" || DxfEnt.EntityType == "CIRCLE")
                    {
                        bool HasPoint = false;

                        Shape shape = new Shape();
                        shape.ShapeType = ShpfileType.SHP_POLYGON;

                        switch (DxfEnt.EntityType)
                        {
                            case "POLYLINE":
                                // The as cast leaves POLYLINE entities of other classes null, and
                                // CreateLine uses the same cast, so those entities land in neither
                                // file.
                                DxfPolyline2D Polyline = DxfEnt as DxfPolyline2D;
                                if (Polyline != null && Polyline.Closed)
                                {
                                    AddPointPolyline(Polyline, shape);
                                    HasPoint = true;
                                }
                                break;

                            case "LWPOLYLINE":
                                DxfLwPolyline PolylineLW = (DxfLwPolyline)DxfEnt;
                                if (PolylineLW.Closed)
                                {
                                    AddPointPolyline(PolylineLW, shape);
                                    HasPoint = true;
                                }
                                break;

                            case "CIRCLE":
                                DxfCircle Circle = (DxfCircle)DxfEnt;
                                // Circles are always written, approximated by one vertex per
                                // degree.
                                CircleToPoligon(Circle, shape);
                                HasPoint = true;
                                break;
                        }

                        // HasPoint stays false for open polylines, which then add no record to
                        // this file.
                        if (HasPoint)
                        {
                            // aggiungo lo shape alla tabella degli attributi
                            int shapeIndex = m_ShapeFilePoly.NumShapes;
                            // Inserting at NumShapes appends the shape, and the index is also
                            // stored as the ID, so IDs run 0, 1, 2 in insertion order.
                            if (!m_ShapeFilePoly.EditInsertShape(shape, ref shapeIndex))
                            {
                                return m_ShapeFilePoly.get_ErrorMsg(m_ShapeFilePoly.LastErrorCode);
                            }
                            if (!m_ShapeFilePoly.EditCellValue(0, shapeIndex, shapeIndex))
                            {
                                return m_ShapeFilePoly.get_ErrorMsg(m_ShapeFilePoly.LastErrorCode);
                            }
                            // The color is stored as an HTML hex string of the entity's RGB, e.g.
                            // #FF0000 for pure red, and Load parses it back with
                            // ColorTranslator.FromHtml.
                            if (!m_ShapeFilePoly.EditCellValue(1, shapeIndex, ColorTranslator.ToHtml(NoAlpha(DxfEnt.Color))))
                            {
                                return m_ShapeFilePoly.get_ErrorMsg(m_ShapeFilePoly.LastErrorCode);
                            }

                        }
                    }


                }

                // chiudo le modifiche
                if (!m_ShapeFilePoly.StopEditingShapes(true, true, null))
                {
                    return m_ShapeFilePoly.get_ErrorMsg(m_ShapeFilePoly.LastErrorCode);
                }

                // The shapefile's extent is folded into the shared extent only after editing
                // stops.
                m_extent = Support.AddExtent(m_extent, m_ShapeFilePoly.Extents);

                return string.Empty;
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                // The file is closed on every exit path, including early error returns, so Load
                // must reopen it from disk.
                if (m_ShapeFilePoly != null)
                {
                    m_ShapeFilePoly.Close();
                }

            }
        }

        // Crea lo shape delle polyline aperte e le line
        private string CreateLine()
        {
            // controllo se outputFile esiste e se ci dobbiamo scrivere sopra
            // solo il nome senza estensione
            string outputFile = m_OutputPath + m_OutputName + ShpLine;

            // Writes open POLYLINE and LWPOLYLINE entities, every LINE as a two-point segment and
            // every ARC as a polyline with one vertex per degree, using the same ID and COLOR
            // layout as CreatePolygon.
            string msg = CheckOverwrite(outputFile);
            if (msg != String.Empty)
                return msg;

            try
            {
                m_ShapeFileLine = new Shapefile();

                if (!m_ShapeFileLine.CreateNew(outputFile, ShpfileType.SHP_POLYLINE))
                {
                    return m_ShapeFileLine.get_ErrorMsg(m_ShapeFileLine.LastErrorCode);
                }

                // inizio la modifica dello shape
                if (!m_ShapeFileLine.StartEditingShapes(true, null))
                {
                    return m_ShapeFileLine.get_ErrorMsg(m_ShapeFileLine.LastErrorCode);
                }

                // creo la struttura della tabella degli attributi
                msg = CreateFieldID(m_ShapeFileLine, 0);
                if (msg != String.Empty)
                {
                    return msg;
                }
                msg = CreateFieldColor(m_ShapeFileLine, 1);
                if (msg != String.Empty)
                {
                    return msg;
                }
                //Carico le polyline aperte, le line e gli arc
                foreach (DxfEntity DxfEnt in m_DxfModel.Entities)
                {
                    // POINT, TEXT and CIRCLE entities fall outside this filter and are handled by
                    // the other Create methods.
                    if (DxfEnt.EntityType == "POLYLINE" || DxfEnt.EntityType == "LWPOLYLINE" || DxfEnt.EntityType == "LINE" || DxfEnt.EntityType == "ARC")
                    {
                        bool HasPoint = false;
                        Shape shape = new Shape();
                        shape.ShapeType = ShpfileType.SHP_POLYLINE;

                        switch (DxfEnt.EntityType)
                        {
                            case "LINE":
                                // A LINE becomes vertex 0 at its start and vertex 1 at its end;
                                // only X and Y are used.
                                int shapeLinepointIndex = 0;
                                DxfLine line = (DxfLine)DxfEnt;

                                Point startPoint = new Point();
                                startPoint.x = line.Start.X;
                                startPoint.y = line.Start.Y;
                                shape.InsertPoint(startPoint, ref shapeLinepointIndex);

                                shapeLinepointIndex = 1;
                                Point endPoint = new Point();
                                endPoint.x = line.End.X;
                                endPoint.y = line.End.Y;
                                shape.InsertPoint(endPoint, ref shapeLinepointIndex);

                                HasPoint = true;
                                break;
                            case "POLYLINE":

                                //Cerco le polyline non chiuse
                                DxfPolyline2D Polyline = DxfEnt as DxfPolyline2D;
                                // This open test mirrors the closed test in CreatePolygon, so each
                                // 2D polyline lands in exactly one of the two files.
                                if (Polyline != null && !Polyline.Closed)
                                {
                                    AddPointPolyline(Polyline, shape);
                                    HasPoint = true;
                                }
                                break;
                            case "LWPOLYLINE":
                                //Cerco le polyline non chiuse
                                DxfLwPolyline PolylineLW = (DxfLwPolyline)DxfEnt;
                                if (!PolylineLW.Closed)
                                {
                                    AddPointPolyline(PolylineLW, shape);
                                    HasPoint = true;
                                }
                                break;
                            case "ARC":
                                DxfArc arco = (DxfArc)DxfEnt;
                                // Arcs are always written, whatever their span.
                                ArcToPolyline(arco, shape);
                                HasPoint = true;
                                break;
                        }

                        if (HasPoint)
                        {
                            // aggiungo lo shape alla tabella degli attributi
                            int shapeIndex = m_ShapeFileLine.NumShapes;
                            // The same append-and-ID scheme as in the polygon file.
                            if (!m_ShapeFileLine.EditInsertShape(shape, ref shapeIndex))
                            {
                                return m_ShapeFileLine.get_ErrorMsg(m_ShapeFileLine.LastErrorCode);
                            }
                            if (!m_ShapeFileLine.EditCellValue(0, shapeIndex, shapeIndex))
                            {
                                return m_ShapeFileLine.get_ErrorMsg(m_ShapeFileLine.LastErrorCode);
                            }
                            if (!m_ShapeFileLine.EditCellValue(1, shapeIndex, ColorTranslator.ToHtml(NoAlpha(DxfEnt.Color))))
                            {
                                return m_ShapeFileLine.get_ErrorMsg(m_ShapeFileLine.LastErrorCode);
                            }
                        }
                    }


                }

                // chiudo le modifiche
                if (!m_ShapeFileLine.StopEditingShapes(true, true, null))
                {
                    return m_ShapeFileLine.get_ErrorMsg(m_ShapeFileLine.LastErrorCode);
                }

                m_extent = Support.AddExtent(m_extent, m_ShapeFileLine.Extents);

                return string.Empty;
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                if (m_ShapeFileLine != null)
                {
                    m_ShapeFileLine.Close();
                }
            }
        }

        // Crea lo shape dei punti
        private string CreatePoint()
        {
            // controllo se outputFile esiste e se ci dobbiamo scrivere sopra
            // solo il nome senza estensione
            string outputFile = m_OutputPath + m_OutputName + ShpPoint;

            // Writes each POINT entity as a single-vertex point shape at its X and Y, with ID at
            // field 0 and COLOR at field 1.
            string msg = CheckOverwrite(outputFile);
            if (msg != String.Empty)
                return msg;

            try
            {
                m_ShapeFilePoint = new Shapefile();

                if (!m_ShapeFilePoint.CreateNew(outputFile, ShpfileType.SHP_POINT))
                {
                    return m_ShapeFilePoint.get_ErrorMsg(m_ShapeFilePoint.LastErrorCode);
                }

                // inizio la modifica dello shape
                if (!m_ShapeFilePoint.StartEditingShapes(true, null))
                {
                    return m_ShapeFilePoint.get_ErrorMsg(m_ShapeFilePoint.LastErrorCode);
                }

                // creo la struttura della tabella degli attributi
                msg = CreateFieldID(m_ShapeFilePoint, 0);
                if (msg != String.Empty)
                {
                    return msg;
                }
                msg = CreateFieldColor(m_ShapeFilePoint, 1);
                if (msg != String.Empty)
                {
                    return msg;
                }

                // Here the index is tracked by hand instead of read from NumShapes.
                int shapeIndex = 0;
                //Carico i point
                foreach (DxfEntity DxfEnt in m_DxfModel.Entities)
                {
                    // Every POINT entity is written; nothing is filtered out beyond the type test.
                    if (DxfEnt.EntityType == "POINT")
                    {

                        Shape shape = new Shape();
                        shape.ShapeType = ShpfileType.SHP_POINT;

                        DxfPoint Point = (DxfPoint)DxfEnt;

                        Point p = new Point();
                        p.x = Point.Position.X;
                        p.y = Point.Position.Y;
                        int pointIndex = 0;
                        // Inserting at index 0 makes the position the shape's only vertex.
                        shape.InsertPoint(p, ref pointIndex);

                        // aggiungo lo shape alla tabella degli attributi
                        if (!m_ShapeFilePoint.EditInsertShape(shape, ref shapeIndex))
                        {
                            return m_ShapeFilePoint.get_ErrorMsg(m_ShapeFilePoint.LastErrorCode);
                        }
                        if (!m_ShapeFilePoint.EditCellValue(0, shapeIndex, shapeIndex))
                        {
                            return m_ShapeFilePoint.get_ErrorMsg(m_ShapeFilePoint.LastErrorCode);
                        }
                        if (!m_ShapeFilePoint.EditCellValue(1, shapeIndex, ColorTranslator.ToHtml(NoAlpha(DxfEnt.Color))))
                        {
                            return m_ShapeFilePoint.get_ErrorMsg(m_ShapeFilePoint.LastErrorCode);
                        }

                        // The counter advances only after all three calls succeed, so IDs stay 0,
                        // 1, 2 with no gaps.
                        shapeIndex = shapeIndex + 1;

                    }


                }

                // chiudo le modifiche
                if (!m_ShapeFilePoint.StopEditingShapes(true, true, null))
                {
                    return m_ShapeFilePoint.get_ErrorMsg(m_ShapeFilePoint.LastErrorCode);
                }

                m_extent = Support.AddExtent(m_extent, m_ShapeFilePoint.Extents);

                return string.Empty;
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                if (m_ShapeFilePoint != null)
                {
                    m_ShapeFilePoint.Close();
                }

            }
        }

        // Crea lo shape dei testi
        private string CreateText()
        {
            // controllo se outputFile esiste e se ci dobbiamo scrivere sopra
            // solo il nome senza estensione
            string outputFile = m_OutputPath + m_OutputName + ShpText;

            // Writes each TEXT entity as a point with five attributes in a fixed order: ID 0, TEXT
            // 1, ANGLE 2, FONTHEIGHT 3, COLOR 4. Load reads fields 1, 2 and 4 by these indexes, so
            // reordering the CreateField calls would mislabel the text layer.
            string msg = CheckOverwrite(outputFile);
            if (msg != String.Empty)
                return msg;

            try
            {
                m_ShapeFileText = new Shapefile();

                if (!m_ShapeFileText.CreateNew(outputFile, ShpfileType.SHP_POINT))
                {
                    return m_ShapeFileText.get_ErrorMsg(m_ShapeFileText.LastErrorCode);
                }

                // inizio la modifica dello shape
                if (!m_ShapeFileText.StartEditingShapes(true, null))
                {
                    return m_ShapeFileText.get_ErrorMsg(m_ShapeFileText.LastErrorCode);
                }

                // creo la struttura della tabella degli attributi
                msg = CreateFieldID(m_ShapeFileText, 0);
                if (msg != String.Empty)
                {
                    return msg;
                }
                msg = CreateFieldText(m_ShapeFileText, 1);
                if (msg != String.Empty)
                {
                    return msg;
                }
                msg = CreateFieldAngle(m_ShapeFileText, 2);
                if (msg != String.Empty)
                {
                    return msg;
                }
                msg = CreateFieldFontHeight(m_ShapeFileText, 3);
                if (msg != String.Empty)
                {
                    return msg;
                }
                msg = CreateFieldColor(m_ShapeFileText, 4);
                if (msg != String.Empty)
                {
                    return msg;
                }

                int shapeIndex = 0;
                //Carico i text
                foreach (DxfEntity DxfEnt in m_DxfModel.Entities)
                {
                    if (DxfEnt.EntityType == "TEXT")
                    {

                        Shape shape = new Shape();
                        shape.ShapeType = ShpfileType.SHP_POINT;

                        DxfText Point = (DxfText)DxfEnt;

                        Point p = new Point();
                        // The label anchor is taken from AlignmentPoint1.
                        p.x = Point.AlignmentPoint1.X;
                        p.y = Point.AlignmentPoint1.Y;
                        int pointIndex = 0;
                        shape.InsertPoint(p, ref pointIndex);

                        // aggiungo lo shape alla tabella degli attributi
                        if (!m_ShapeFileText.EditInsertShape(shape, ref shapeIndex))
                        {
                            return m_ShapeFileText.get_ErrorMsg(m_ShapeFileText.LastErrorCode);
                        }
                        if (!m_ShapeFileText.EditCellValue(0, shapeIndex, shapeIndex))
                        {
                            return m_ShapeFileText.get_ErrorMsg(m_ShapeFileText.LastErrorCode);
                        }
                        if (!m_ShapeFileText.EditCellValue(1, shapeIndex, Point.Text))
                        {
                            return m_ShapeFileText.get_ErrorMsg(m_ShapeFileText.LastErrorCode);
                        }
                        // The entity rotation goes through RadiantToDegree, so π/2 is stored as
                        // 90.
                        if (!m_ShapeFileText.EditCellValue(2, shapeIndex, RadiantToDegree(Point.Rotation)))
                        {
                            return m_ShapeFileText.get_ErrorMsg(m_ShapeFileText.LastErrorCode);
                        }
                        if (!m_ShapeFileText.EditCellValue(3, shapeIndex, Point.Height))
                        {
                            return m_ShapeFileText.get_ErrorMsg(m_ShapeFileText.LastErrorCode);
                        }
                        if (!m_ShapeFileText.EditCellValue(4, shapeIndex, ColorTranslator.ToHtml(NoAlpha(DxfEnt.Color))))
                        {
                            return m_ShapeFileText.get_ErrorMsg(m_ShapeFileText.LastErrorCode);
                        }
                        shapeIndex = shapeIndex + 1;

                    }


                }

                // chiudo le modifiche
                if (!m_ShapeFileText.StopEditingShapes(true, true, null))
                {
                    return m_ShapeFileText.get_ErrorMsg(m_ShapeFileText.LastErrorCode);
                }

                // The text extent covers only the anchor points, not the drawn label text.
                m_extent = Support.AddExtent(m_extent, m_ShapeFileText.Extents);

                return string.Empty;
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                if (m_ShapeFileText != null)
                {
                    m_ShapeFileText.Close();
                }

            }
        }

        // controlla se il file è gia esistente e ci dobbiamo scrivere sopra
        private string CheckOverwrite(string OutputFile)
        {
            // With overwrite on, an existing shapefile is removed through Support.DeleteShapeFile
            // so the file can be created again. With it off, an existing file yields an Italian
            // message that makes the caller stop; an empty return lets the caller proceed.
            if (m_Overwrite)
                Support.DeleteShapeFile(OutputFile);
            else
            {
                if (Support.ShapeExist(OutputFile))
                {
                    return String.Format("Lo shape file {0} esiste già ", OutputFile);
                }
            }

            return String.Empty;
        }

        // Aggiunge le coordinate della polyline allo shape (tipo 2D)
        private void AddPointPolyline(DxfPolyline2D Polyline, Shape shape)
        {
            // Copies each vertex's X and Y in order, inserting at i and then advancing it, so
            // vertex k of the polyline becomes point k of the shape.
            int i = 0;
            foreach (DxfVertex2D ver in Polyline.Vertices)
            {
                Point p = new Point();
                p.x = ver.X;
                p.y = ver.Y;
                shape.InsertPoint(p, ref i);
                i++;
            }

        }

        // Aggiunge le coordinate della polyline allo shape (tipo light weight)
        private void AddPointPolyline(DxfLwPolyline Polyline, Shape shape)
        {
            // The same copy as the 2D overload, for lightweight polyline vertices.
            int i = 0;
            foreach (DxfLwPolyline.Vertex ver in Polyline.Vertices)
            {
                Point p = new Point();
                p.x = ver.X;
                p.y = ver.Y;
                shape.InsertPoint(p, ref i);
                i++;
            }

        }

        // Crea l'header degli attributi: id
        private string CreateFieldID(Shapefile shapeFile, int fldIndex)
        {
            // Inserts an integer ID field of width 8 at fldIndex and returns the library's error
            // text if the insert fails.
            Field oField = new Field();
            oField = new Field();

            oField.Name = "ID";
            oField.Type = FieldType.INTEGER_FIELD;
            oField.Width = 8;

            if (!shapeFile.EditInsertField(oField, ref fldIndex, null))
            {
                return shapeFile.get_ErrorMsg(shapeFile.LastErrorCode);
            }
            return String.Empty;
        }

        // Crea l'header degli attributi: color
        private string CreateFieldColor(Shapefile shapeFile, int fldIndex)
        {
            // COLOR is a 20-character string field, enough for the seven-character hex form the
            // Create methods write.
            Field oField = new Field();
            oField = new Field();

            oField.Name = "COLOR";
            oField.Type = FieldType.STRING_FIELD;
            oField.Width = 20;

            if (!shapeFile.EditInsertField(oField, ref fldIndex, null))
            {
                return shapeFile.get_ErrorMsg(shapeFile.LastErrorCode);
            }
            return String.Empty;
        }

        // Crea l'header degli attributi: testo
        private string CreateFieldText(Shapefile shapeFile, int fldIndex)
        {
            // TEXT gets width 100 for the label string copied from each TEXT entity.
            Field oField = new Field();
            oField = new Field();

            oField.Name = "TEXT";
            oField.Type = FieldType.STRING_FIELD;
            oField.Width = 100;

            if (!shapeFile.EditInsertField(oField, ref fldIndex, null))
            {
                return shapeFile.get_ErrorMsg(shapeFile.LastErrorCode);
            }
            return String.Empty;
        }

        // Crea l'header degli attributi: Angolo
        private string CreateFieldAngle(Shapefile shapeFile, int fldIndex)
        {
            // ANGLE receives the degree value computed by RadiantToDegree.
            Field oField = new Field();
            oField = new Field();

            oField.Name = "ANGLE";
            oField.Type = FieldType.DOUBLE_FIELD;
            // Wide enough for a signed angle in degrees, or a height, with four decimals.
            oField.Width = 10;
            oField.Precision = 4;

            if (!shapeFile.EditInsertField(oField, ref fldIndex, null))
            {
                return shapeFile.get_ErrorMsg(shapeFile.LastErrorCode);
            }
            return String.Empty;
        }

        // Crea l'header degli attributi: Altezza testo
        private string CreateFieldFontHeight(Shapefile shapeFile, int fldIndex)
        {
            Field oField = new Field();
            oField = new Field();

            oField.Name = "FONTHEIGHT";
            oField.Type = FieldType.DOUBLE_FIELD;
            oField.Width = 10;
            oField.Precision = 4;

            if (!shapeFile.EditInsertField(oField, ref fldIndex, null))
            {
                return shapeFile.get_ErrorMsg(shapeFile.LastErrorCode);
            }
            return String.Empty;
        }

        // trasforma un angolo da radianti a degree
        private double RadiantToDegree(double Radiant)
        {
            // Multiplies by 180/π, so π/2 gives 90 and π gives 180.
            return 180 / Math.PI * Radiant;
        }

        // toglie l'alpha da un colore
        private Color NoAlpha(Color colore)
        {
            // Rebuilds the color with alpha fixed at 255 and the same R, G and B, so the stored
            // hex string depends only on RGB.
            return System.Drawing.Color.FromArgb(255, colore.R, colore.G, colore.B);
        }

        // converte un colore html in uint, sostituendo il bianco con il nero
        private uint HtmlToUintNoWhite(string colore)
        {
            // Parses the stored hex color and replaces pure white (255, 255, 255) with black
            // before Support.RGB turns the components into the map's color value; #FFFFFF becomes
            // black while #FEFFFF is kept.
            Color c = System.Drawing.ColorTranslator.FromHtml(colore);

            if (c.R == 255 && c.G == 255 & c.B == 255)
                c = System.Drawing.Color.FromArgb(255, 0, 0, 0);

            return Support.RGB(c.R, c.G, c.B);
        }

        // trasporma il cerchio in un poligono
        private void CircleToPoligon(DxfCircle circle, Shape shape)
        {
            // Samples the circle counterclockwise from angle 0 in one-degree steps of π/180,
            // appending each point. Radius 2 at center (10, 5) gives (12, 5) first and (10, 7)
            // after 90 steps. Because Inc is added again and again, floating-point rounding
            // decides whether the sample at exactly 2π is included.
            int index = 0;
            double Inc = 1 * Math.PI / 180;
            for (double i = 0; i <= 2 * Math.PI; i = i + Inc)
            {
                Point p = new Point();
                p.x = circle.Radius * (double)Math.Cos((double)i) + circle.Center.X;
                p.y = circle.Radius * (double)Math.Sin((double)i) + circle.Center.Y;
                shape.InsertPoint(p, ref index);
                index++;
            }
        }

        // trasforma l'arco in una polyline
        private void ArcToPolyline(DxfArc arc, Shape shape)
        {

            // Angles are turned into whole degrees by truncating and adding 1, so a start of π/2
            // gives 91 and an end of π gives 181.
            int StartAngleCor = (int)RadiantToDegree(arc.StartAngle) + 1;
            int EndAngleCor = (int)RadiantToDegree(arc.EndAngle) + 1;

            int ingresso;
            int cont = 0;
            double rad;
            double NumGrad = 1 * Math.PI / 180;
            

            // Walks one degree at a time from StartAngleCor, wrapping from past 360 back to 0, and
            // stops after writing the point at EndAngleCor. With 91 and 181 that is 91 points;
            // with start 351 and end 11 it visits 351 to 360, then 0 to 11.
            for (ingresso = StartAngleCor; ; ingresso++)
            {

                if (ingresso > 360)
                    ingresso = 0;
                // cont counts the inserted points and also serves as the insert index; if
                // EndAngleCor is never reached, the loop ends once 1001 points are written.
                if (cont > 1000)
                    break;

                Point p = new Point();


                rad = ingresso * NumGrad;
                p.x = arc.Radius * (double)Math.Cos((double)rad) + arc.Center.X;
                p.y = arc.Radius * (double)Math.Sin((double)rad) + arc.Center.Y;
                shape.InsertPoint(p, ref cont);

                if (ingresso == EndAngleCor)
                    break;



                cont = cont + 1;

            }

        }

        #endregion

    }

}
