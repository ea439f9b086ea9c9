/*
 * Builds, from one survey computation result (dati), a set of point, polyline and polygon
 * shapefiles in a temporary Shape folder, and adds each one to a MapWinGIS map as a keyed layer.
 * The constructor runs the builders in a fixed order. CreateShapePunti fills the shared m_Punti
 * list and marks vertex points; the observation, schema and triangle builders then look up
 * coordinates in that list by point name, and the vertex builder reads the marks. Each builder
 * opens an edit session, inserts fields and shapes, styles its layer, stops editing and moves the
 * layer, returning an empty string or a library error message. CaricaAllineamento later appends
 * points to the point layer, and CloseShapeFile closes all six shapefiles.
 */
using AxMapWinGIS;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.ELAB;
using IT.JALNORIA.ResourceManager;
using MapWinGisIT;
using MapWinGIS;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ELAB = IT.JALNORIA.Libretto.ELAB;

namespace ZALROVEX
{
    /// <summary>
    /// An instance owns the six Shapefile objects its constructor creates. After construction a
    /// caller may add points with CaricaAllineamento, and must call CloseShapeFile to close the
    /// files, since no other method here closes them.
    /// </summary>
    public class Geometry
    {
        /// <summary>
        /// Eleven label colours, one per library index. They are indexed with the same indiceLib as
        /// NomeFile and NomeFileVertice, so indiceLib must be valid for all three arrays. The
        /// getter builds a new array on each read, so writing into the returned array changes
        /// nothing stored.
        /// </summary>
        public static uint[] ColoreFile
        {
            get
            {
                return new uint[] { Support.RGB((byte)0, (byte)0, (byte)0),    //Nero
                                    Support.RGB((Byte)132, (Byte)0, (Byte)168), //fucsia
                                    Support.RGB((Byte)0, (Byte)77, (Byte)168), //blu
                                    Support.RGB((Byte)38, (Byte)115, (Byte)0), //verde
		                            Support.RGB((Byte)255, (Byte)85, (Byte)0), //arancio
		                            Support.RGB((Byte)137, (Byte)112, (Byte)68), //marrone
		                            Support.RGB((Byte)137, (Byte)68, (Byte)101),  //rosa
		                            Support.RGB((Byte)102, (Byte)119, (Byte)205),  //azzurro
		                            Support.RGB((Byte)92, (Byte)137, (Byte)68), //verde oliva
		                            Support.RGB((Byte)245, (Byte)122, (Byte)122), //rosa acceso
		                            Support.RGB((Byte)104, (Byte)104, (Byte)104)}; //grigio
                                        
            }
        }

        /// <summary>
        /// Folder, with a trailing separator, where every shapefile of this instance is written.
        /// </summary>
        public string ShpPath { get { return ShapePath; } }

        /// <summary>
        /// Set in the constructor to the same temp-folder path that ClearShape computes. The
        /// builders append a layer name and ".shp" directly to it, which only works because the
        /// path ends with a directory separator.
        /// </summary>
        private string ShapePath = string.Empty;
        /// <summary>
        /// Folder of the point images, under the application base directory. It is set before the
        /// builders run because CreateShapePunti and CreateShapePuntiVertice open their images from
        /// it.
        /// </summary>
        private string ImagePath = string.Empty;

        /// <summary>
        /// Survey-point bitmaps, chosen by indiceLib in CreateShapePunti: index 0 gives
        /// PuntiRilievo.bmp and index 3 gives PuntiRilievo3.bmp. An index outside 0 to 10 throws
        /// IndexOutOfRangeException.
        /// </summary>
        private string[] NomeFile = { "PuntiRilievo.bmp",
                                      "PuntiRilievo1.bmp",
                                      "PuntiRilievo2.bmp",
                                      "PuntiRilievo3.bmp",
                                      "PuntiRilievo4.bmp",
                                      "PuntiRilievo5.bmp",
                                      "PuntiRilievo6.bmp",
                                      "PuntiRilievo7.bmp",
                                      "PuntiRilievo8.bmp",
                                      "PuntiRilievo9.bmp",
                                      "PuntiRilievo10.bmp" };

        /// <summary>
        /// PNG images for the vertex layer, indexed the same way as NomeFile.
        /// </summary>
        private string[] NomeFileVertice = { "PuntiVertice.png",
                                      "PuntiVertice1.png",
                                      "PuntiVertice2.png",
                                      "PuntiVertice3.png",
                                      "PuntiVertice4.png",
                                      "PuntiVertice5.png",
                                      "PuntiVertice6.png",
                                      "PuntiVertice7.png",
                                      "PuntiVertice8.png",
                                      "PuntiVertice9.png",
                                      "PuntiVertice10.png" };

        /// <summary>
        /// Computation result read by every builder. Its lists (CoordinatePunti, PFRilevati,
        /// Poligonali, SchemaRilievo, the two collegamenti lists and TriangolazioniPF) decide what
        /// ends up on the map.
        /// </summary>
        private ELAB.Elaborazione dati;
        /// <summary>
        /// Stored and exposed through DatiLibretto; no method here reads it.
        /// </summary>
        private IT.JALNORIA.Libretto.DAT.Libretto libretto;


        /// <summary>
        /// Sets up names and lists, then builds every layer on MapMain.MapMain; only the polyline
        /// builder receives the wrapper itself. numLib picks the bitmap and label colour for survey
        /// points and vertices, so it must be in 0 to 10. Any exception is rethrown after the
        /// logger is finalized.
        /// </summary>
        public Geometry(MapWinGisIT.MapWinGisIT MapMain, IT.JALNORIA.Libretto.ELAB.Elaborazione datiout, IT.JALNORIA.Libretto.DAT.Libretto datiLibretto, int numLib)
        {
            try
            {
                // Paired with Logger.Finalize in the finally block, so the log is closed whether
                // construction succeeds or throws.
                Logger.Init();
                ShapePath = Path.Combine(Path.GetTempPath(), "Shape") + Path.DirectorySeparatorChar;
                Logger.WriteLine("valorizzazione variabile dati con classe Elaborazione");
                // Must be assigned before m_Nome below, which reads Anno and Protocollo from it.
                dati  = datiout;
                Logger.WriteLine("valorizzazione variabile libretto con classe Libretto");
                libretto = datiLibretto;
                ImagePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images") + Path.DirectorySeparatorChar;
                Logger.WriteLine("ImagePath impostata su " + ImagePath);
                Logger.WriteLine("Crazione classe Punti ");
                // The three lists start empty here. CreateShapePunti and the later builders add to
                // them, and the Punti, Poligonali and PuntiSchema properties expose them.
                m_Punti = new Punti();
                m_Punti.Lista = new List<Punto>();
                Logger.WriteLine("Crazione classe PoligonaliGIS ");
                m_Poligonali = new PoligonaliGIS();
                m_Poligonali.Lista = new List<PoligonaleGIS>();
                Logger.WriteLine("Crazione classe PuntiSchema ");
                m_PuntiSchema = new Punti();
                m_PuntiSchema.Lista = new List<Punto>();
                // Base of every file name and layer key. Anno A and Protocollo P give "A_P", so
                // the point layer key is "A_PPoint" and its file is A_PPoint.shp. Two instances
                // for the same pair therefore use the same files and layer keys.
                m_Nome = dati.Anno.ToString() + "_" + dati.Protocollo.ToString();
                Logger.WriteLine("Impostazione variabile m_Nome:" + m_Nome);
                // Display form, with the two parts swapped and joined by a slash: Protocollo P and
                // Anno A give "P/A".
                m_NomeVisualizzato = dati.Protocollo.ToString() + "/" + dati.Anno.ToString();
                Logger.WriteLine("Impostazione variabile m_NomeVisualizzato:" + m_NomeVisualizzato);
                m_LayerNamePoint = m_Nome + "Point";
                Logger.WriteLine("Impostazione variabile m_LayerNamePoint:" + m_LayerNamePoint);
                m_LayerNamePointVertex = m_Nome + "Vertex";
                Logger.WriteLine("Impostazione variabile m_LayerNamePointVertex:" + m_LayerNamePointVertex);
                m_LayerNamePoly = m_Nome + "Poly";
                Logger.WriteLine("Impostazione variabile m_LayerNamePoly:" + m_LayerNamePoly);
                m_LayerNameSchema = m_Nome + "Schema";
                Logger.WriteLine("Impostazione variabile m_LayerNameSchema:" + m_LayerNameSchema);
                m_LayerNameTriPF = m_Nome + "TriPF";
                Logger.WriteLine("Impostazione variabile m_LayerNameTriPF:" + m_LayerNameTriPF);
                m_LayerNameOsservazioni = m_Nome + "Oss";
                Logger.WriteLine("Impostazione variabile m_LayerNameOsservazioni:" + m_LayerNameOsservazioni);
                Logger.WriteLine("Invocazione CreateShapePunti per numLib:" + numLib.ToString());
                // Must run first. It fills m_Punti and sets IsPuntoVertice;
                // CreateShapePuntiVertice reads these flags, and the observation, schema and
                // triangle builders find their coordinates in m_Punti.
                CreateShapePunti(MapMain.MapMain, numLib);
                Logger.WriteLine("Invocazione CreateShapePoligonali ");
                // Receives the MapWinGisIT wrapper rather than the AxMap, and passes m_Punti on to
                // each PoligonaleGIS.
                CreateShapePoligonali(MapMain);
                Logger.WriteLine("Invocazione CreateShapePuntiVertice per numLib:" + numLib.ToString());
                // Emits only the points whose IsPuntoVertice flag is set by the time it runs.
                CreateShapePuntiVertice(MapMain.MapMain, numLib);
                Logger.WriteLine("Invocazione CreateShapeOsservazioni");
                // The remaining builders each call MoveLayer on their new layer, which shifts the
                // layers already placed. Reordering these calls therefore changes the final layer
                // order on the map.
                CreateShapeOsservazioni(MapMain.MapMain);
                Logger.WriteLine("Invocazione CreateShapeSchemaRilievo");
                CreateShapeSchemaRilievo(MapMain.MapMain);
                Logger.WriteLine("Invocazione CreateShapeTriPF");
                CreateShapeTriPF(MapMain.MapMain);
            }
            catch (Exception ex)
            {
                // Whatever a builder threw reaches the caller; the finally block runs as the
                // exception leaves.
                throw ex;
            }
            finally
            {
                Logger.Finalize();
            }
        }

        /// <summary>
        /// Empties the shared temp Shape folder by deleting it with everything under it and
        /// creating it again. It is static, so it can run without an instance. Only IOException is
        /// caught and logged; other exceptions, such as UnauthorizedAccessException, reach the
        /// caller.
        /// </summary>
        public static void ClearShape()
        {
            string ShapePath = Path.Combine(Path.GetTempPath(), "Shape") + Path.DirectorySeparatorChar;
            try
            {
                if (Directory.Exists(ShapePath))
                {
                    Directory.Delete(ShapePath, true);
                }

                // Created even when the folder did not exist before, so the builders can write
                // into it afterwards. If the delete throws, this line is skipped because both
                // steps share one try block.
                Directory.CreateDirectory(ShapePath);
            }
            catch (IOException e)
            {
                Logger.WriteLine(string.Format("ClearShape, shape:{0} errore:{1} ", ShapePath, e.Message));
            }
        }

        /// <summary>
        /// Line and point colour of the survey-schema layer in CreateShapeSchemaRilievo.
        /// ColorSchemaRilievoTriangolazione outlines the triangles in CreateShapeTriPF.
        /// </summary>
        public static uint ColorSchemaRilievo = Support.RGB((Byte)128, (Byte)0, (Byte)0);
        public static uint ColorSchemaRilievoTriangolazione = Support.RGB((Byte)0, (Byte)255, (Byte)0);
        public static uint ColorVettoriRosso = Support.RGB((Byte)255, (Byte)0, (Byte)0);
        public static uint ColorVettoriVerde = Support.RGB((Byte)0, (Byte)255, (Byte)0);
        public static uint ColorVettoriNero = Support.RGB((Byte)0, (Byte)0, (Byte)0);

        /// <summary>
        /// Colours of the observation layer in CreateShapeOsservazioni: station-to-station segments
        /// use the first, and station-to-known-point segments use the second.
        /// </summary>
        public static uint ColorSegStazioneStazione = Support.RGB((Byte)128, (Byte)0, (Byte)0);
        public static uint ColorSegStazionePtNoto = Support.RGB((Byte)0, (Byte)255, (Byte)0);

        /// <summary>
        /// Registry of every named point placed on the point layer except GPS stations, each stored
        /// with its shape index. Other builders find points here by Nome, and CaricaAllineamento
        /// appends to it. When names repeat, List.Find returns the entry added first.
        /// </summary>
        private Punti m_Punti;
        public Punti Punti
        {
            get
            {
                return m_Punti;
            }
        }
        private PoligonaliGIS m_Poligonali;
        public PoligonaliGIS Poligonali
        {
            get
            {
                return m_Poligonali;
            }
        }
        /// <summary>
        /// Points used by the schema and triangle layers. A point is added once per use, so a point
        /// in two schemas or two triangles appears twice.
        /// </summary>
        private Punti m_PuntiSchema;
        public Punti PuntiSchema
        {
            get
            {
                return m_PuntiSchema;
            }
        }
        private string m_Nome;
        public string Nome
        {
            get
            {
                return m_Nome;
            }
        }
        private string m_NomeVisualizzato;
        public string NomeVisualizzato
        {
            get
            {
                return m_NomeVisualizzato;
            }
        }
        public ELAB.Elaborazione DatiElaborazione
        {
            get
            {
                return dati;
            }
        }
        public IT.JALNORIA.Libretto.DAT.Libretto DatiLibretto
        {
            get
            {
                return libretto;
            }
        }
        /// <summary>
        /// Layer keys are set on the map with set_LayerKey. Callers can turn a key back into a
        /// layer handle, as CaricaAllineamento does for the point layer.
        /// </summary>
        private string m_LayerNamePoint;
        public string LayerNamePoint
        {
            get
            {
                return m_LayerNamePoint;
            }
        }
        private string m_LayerNamePointVertex;
        public string LayerNamePointVertex
        {
            get
            {
                return m_LayerNamePointVertex;
            }
        }
        private string m_LayerNamePoly;
        public string LayerNamePoly
        {
            get
            {
                return m_LayerNamePoly;
            }
        }

        private string m_LayerNameSchema;
        public string LayerNameSchema
        {
            get
            {
                return m_LayerNameSchema;
            }
        }

        private string m_LayerNameTriPF;
        public string LayerNameTriPF
        {
            get
            {
                return m_LayerNameTriPF;
            }
        }

        private string m_LayerNameOsservazioni;
        public string LayerNameOsservazioni
        {
            get
            {
                return m_LayerNameOsservazioni;
            }
        }

        // SHAPEFILE PER I PUNTI
        private Shapefile m_ShapeFilePunti;
        /// <summary>
        /// One Shapefile per layer, each assigned at the start of its builder before any early
        /// return. CloseShapeFile dereferences all six.
        /// </summary>
        private Shapefile m_ShapeFilePuntiVertice;
        // SHAPEFILE PER LE POLIGONALI
        private Shapefile m_ShapeFilePolyline;
        // SHAPEFILE PER LO SCHEMA DI RILIEVO
        private Shapefile m_ShapeFileSchemaRilievo;
        // SHAPEFILE PER LA TRIANGOLAZIONE DEI PUNTI FIDUCIALI
        private Shapefile m_ShapeFileTriPF;
        // SHAPEFILE PER COLLEGAMENTO STAZIONE-PUNTO-STAZIONE TRA PUNTI DI STAZIONE
        private Shapefile m_ShapeFileOsservazioni;

        /// <summary>
        ///  CHIUDE LE SHAPE
        /// </summary>
        public string CloseShapeFile()
        {
            // PUNTI
            if ((m_ShapeFilePunti as MapWinGIS.IShapefile).EditingShapes && !(m_ShapeFilePunti as MapWinGIS.IShapefile).StopEditingShapes(false, true, null))
                return (m_ShapeFilePunti as MapWinGIS.IShapefile).get_ErrorMsg((m_ShapeFilePunti as MapWinGIS.IShapefile).LastErrorCode);
            // This point is reached only after any edit session left open on the point file, for
            // example by CaricaAllineamento, has been stopped above. Each Close is checked in
            // turn; the method returns at the first failure with that file's library message, and
            // the files after it stay open.
            if (!(m_ShapeFilePunti as MapWinGIS.IShapefile).Close())
                return (m_ShapeFilePunti as MapWinGIS.IShapefile).get_ErrorMsg((m_ShapeFilePunti as MapWinGIS.IShapefile).LastErrorCode);

            // There is no edit check for the vertex file: CreateShapePuntiVertice already stopped
            // its editing, and nothing in this class restarts it.
            if (!(m_ShapeFilePuntiVertice as MapWinGIS.IShapefile).Close())
                return (m_ShapeFilePuntiVertice as MapWinGIS.IShapefile).get_ErrorMsg((m_ShapeFilePuntiVertice as MapWinGIS.IShapefile).LastErrorCode);

            // POLIGONALE
            if ((m_ShapeFilePolyline as MapWinGIS.IShapefile).EditingShapes && !(m_ShapeFilePolyline as MapWinGIS.IShapefile).StopEditingShapes(false, true, null))
                return (m_ShapeFilePolyline as MapWinGIS.IShapefile).get_ErrorMsg((m_ShapeFilePolyline as MapWinGIS.IShapefile).LastErrorCode);
            // The polyline file is closed the same way as the point file, after any edit session
            // still open on it is stopped.
            if (!(m_ShapeFilePolyline as MapWinGIS.IShapefile).Close())
                return (m_ShapeFilePolyline as MapWinGIS.IShapefile).get_ErrorMsg((m_ShapeFilePolyline as MapWinGIS.IShapefile).LastErrorCode);

            // SCHEMA RILIEVO
            if (!(m_ShapeFileSchemaRilievo as MapWinGIS.IShapefile).Close())
                return (m_ShapeFileSchemaRilievo as MapWinGIS.IShapefile).get_ErrorMsg((m_ShapeFileSchemaRilievo as MapWinGIS.IShapefile).LastErrorCode);

            // OSSERVAZIONI -- RAGGIUNDIBILITA'
            if (!(m_ShapeFileOsservazioni as MapWinGIS.IShapefile).Close())
                return (m_ShapeFileOsservazioni as MapWinGIS.IShapefile).get_ErrorMsg((m_ShapeFileOsservazioni as MapWinGIS.IShapefile).LastErrorCode);

            // TRIANGOLAZIONE P.F.
            if (!(m_ShapeFileTriPF as MapWinGIS.IShapefile).Close())
                return (m_ShapeFileTriPF as MapWinGIS.IShapefile).get_ErrorMsg((m_ShapeFileTriPF as MapWinGIS.IShapefile).LastErrorCode);

            // An empty string means all six files closed.
            return string.Empty;
        }

        /// <summary>
        /// Builds the point layer in three passes over dati. First come the survey points, then the
        /// fiducial points, which continue the same row counter, and finally flags are set on the
        /// m_Punti entries that are polygonal vertices. Returns an empty string or the first
        /// library error. An indiceLib outside 0 to 10 throws from the NomeFile lookup instead.
        /// </summary>
        private string CreateShapePunti(AxMap MapMain, int indiceLib)
        {
            // CREA LA SHAPE DEI PUNTI
            m_ShapeFilePunti = new Shapefile();
            string ShapeName = ShapePath + m_LayerNamePoint + ".shp";
            Logger.WriteLine("nome shape CreateShapePunti: " + ShapeName);

            // CANCELLAZIONE PREVENTIVA
            Logger.WriteLine("Cancellazione preventiva shapefile");
            // Cleared first because the path depends only on Anno and Protocollo, and an earlier
            // instance may have used it.
            Support.DeleteShapeFile(ShapeName);

            Logger.WriteLine("Creazione shape file");
            if (!m_ShapeFilePunti.CreateNew(ShapeName, MapWinGIS.ShpfileType.SHP_POINT))
                return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);

            Logger.WriteLine("Inizio editing");
            // The edit session opened here stays open through all three passes and ends at
            // StopEditingShapes near the end of the method.
            if (!m_ShapeFilePunti.StartEditingShapes(true, null))
                return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);

            MapWinGIS.Field FLDField;
            Logger.WriteLine("Creazione campo NOME");
            // Attribute columns sit at fixed indexes 0 to 3: name, sqmx, sqmy and the fiducial
            // flag. Every EditCellValue below and in CaricaAllineamento writes by these numbers,
            // so inserting another field shifts their meaning.
            int FieldIdx = 0;
            FLDField = new MapWinGIS.Field();
            FLDField.Name = ResourceManager.GetString("Nome");
            FLDField.Type = MapWinGIS.FieldType.STRING_FIELD;
            // The name column holds at most 20 characters, the same width every layer here uses
            // for its name field.
            FLDField.Width = 20;
            if (!m_ShapeFilePunti.EditInsertField(FLDField, ref FieldIdx, null))
                return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);

            Logger.WriteLine("Creazione campo SQMX");
            FieldIdx = 1;
            FLDField = new MapWinGIS.Field();
            FLDField.Name = ResourceManager.GetString("sqmx");
            FLDField.Type = MapWinGIS.FieldType.DOUBLE_FIELD;
            // Six characters with four decimals for each standard deviation value.
            FLDField.Width = 6;
            FLDField.Precision = 4;
            if (!m_ShapeFilePunti.EditInsertField(FLDField, ref FieldIdx, null))
                return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);

            Logger.WriteLine("Creazione campo SQMY");
            FieldIdx = 2;
            FLDField = new MapWinGIS.Field();
            FLDField.Name = ResourceManager.GetString("sqmy");
            FLDField.Type = MapWinGIS.FieldType.DOUBLE_FIELD;
            FLDField.Width = 6;
            FLDField.Precision = 4;
            if (!m_ShapeFilePunti.EditInsertField(FLDField, ref FieldIdx, null))
                return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);

            Logger.WriteLine("Creazione campo FIDUCIALE");
            FieldIdx = 3;
            FLDField = new MapWinGIS.Field();
            FLDField.Name = ResourceManager.GetString("flagFiduciale");
            FLDField.Type = MapWinGIS.FieldType.INTEGER_FIELD;
            // One-digit integer: 0 for survey and alignment points, 1 for every fiducial point.
            FLDField.Width = 1;
            if (!m_ShapeFilePunti.EditInsertField(FLDField, ref FieldIdx, null))
                return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);

            int Layer;
            Logger.WriteLine("Aggiunta layer alla mappa");
            // Added visible. With the ptImageList point type, each point draws the image assigned
            // to it through set_ShapePointImageListID.
            Layer = MapMain.AddLayer(m_ShapeFilePunti, true);
            MapMain.set_LayerKey(Layer, m_LayerNamePoint);
            MapMain.set_ShapeLayerPointType(Layer, tkPointType.ptImageList);
            MapMain.set_ShapeLayerPointSize(Layer, 1);

            MapWinGIS.Image Img = new MapWinGIS.Image();
            // The survey bitmap depends on indiceLib, so points from different libraries differ by
            // image and, below, by the label colour ColoreFile[indiceLib].
            Img.Open(ImagePath + NomeFile[indiceLib], MapWinGIS.ImageType.BITMAP_FILE, true);
            int IdImg = MapMain.set_UDPointImageListAdd(Layer, Img);

            // row is the shape index and is shared by the survey and fiducial loops, so fiducial
            // points take the indexes right after the survey points. With 5 survey points, the
            // first fiducial point is row 5.
            int row = 0;
            Logger.WriteLine("Inizio cliclo creazione PuntoRilievo: foreach(CoordinatePunto PuntoRilievo in dati.CoordinatePunti)");
            foreach (IT.JALNORIA.Libretto.ELAB.CoordinatePunto PuntoRilievo in dati.CoordinatePunti)
            {
                int PointIndex = 0;
                MapWinGIS.Point PG = new MapWinGIS.Point();
                PG.x = PuntoRilievo.CoordinataEst;
                PG.y = PuntoRilievo.CoordinataNord;
                Logger.WriteLine(string.Format("Creazione punto PointIndex:{0}, x:{1}, y:{2}", row, PuntoRilievo.CoordinataEst, PuntoRilievo.CoordinataNord));
                Logger.WriteLine(string.Format("Creazione oggetto MapWinGIS.Shape per contenere punto:{0}", row));
                MapWinGIS.Shape Shp = new MapWinGIS.Shape();
                Shp.Create(MapWinGIS.ShpfileType.SHP_POINT);
                Shp.InsertPoint(PG, ref PointIndex);
                Logger.WriteLine(string.Format("Aggiunta punto:{0} allo shapefile", row));
                // row is passed by ref as the insertion position. The attribute writes, the image
                // id and the Punto stored below all use the same value as that shape's index.
                if (!m_ShapeFilePunti.EditInsertShape(Shp, ref row))
                    return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);
                Logger.WriteLine(string.Format("punto:{0}, scrittura NomePunto:{1}", row, PuntoRilievo.NomePunto));
                if (!m_ShapeFilePunti.EditCellValue(0, row, PuntoRilievo.NomePunto))
                    return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);
                Logger.WriteLine(string.Format("punto :{0}, PuntoRilievo.SqmCoordinataEst letta da oggetto: {1}", row, PuntoRilievo.SqmCoordinataEst));
                // A value of -1 is replaced with 0 before writing. The assignment changes the
                // CoordinatePunto object inside dati, so later readers of dati also see 0, and the
                // Punto added below carries 0.
                if (PuntoRilievo.SqmCoordinataEst == -1)
                {
                    PuntoRilievo.SqmCoordinataEst = 0;
                }
                Logger.WriteLine(string.Format("punto:{0}, scrittura SqmCoordinataEst:{1}", row, PuntoRilievo.SqmCoordinataEst));
                if (!m_ShapeFilePunti.EditCellValue(1, row, PuntoRilievo.SqmCoordinataEst))
                    return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);
                Logger.WriteLine(string.Format("punto :{0}, PuntoRilievo.SqmCoordinataNord letta da oggetto: {1}", row, PuntoRilievo.SqmCoordinataNord));
                if (PuntoRilievo.SqmCoordinataNord == -1)
                {
                    PuntoRilievo.SqmCoordinataNord = 0;
                }
                Logger.WriteLine(string.Format("punto:{0}, scrittura SqmCoordinataNord:{1}", row, PuntoRilievo.SqmCoordinataNord));
                if (!m_ShapeFilePunti.EditCellValue(2, row, PuntoRilievo.SqmCoordinataNord))
                    return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);

                // Survey point, so the fiducial flag column gets 0.
                if (!m_ShapeFilePunti.EditCellValue(3, row, 0))
                    return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);
                // Assigns the library bitmap to this shape; the image id must come from this same
                // layer's list.
                MapMain.set_ShapePointImageListID(Layer, row, IdImg);
                Logger.WriteLine(string.Format("Aggiunta punto: {0} a m_Punti.Lista", PuntoRilievo.NomePunto));
                m_Punti.Lista.Add(new Punto(Punto.TipoPunto.Rilievo, PuntoRilievo.NomePunto, row, PuntoRilievo.CoordinataEst, PuntoRilievo.CoordinataNord, PuntoRilievo.SqmCoordinataEst, PuntoRilievo.SqmCoordinataNord));
                // The label is placed at the point in the library's colour. The offset, scale and
                // collision settings at the end of the method apply to all labels of the layer.
                MapMain.AddLabel(Layer, PuntoRilievo.NomePunto, ColoreFile[indiceLib], PG.x, PG.y, tkHJustification.hjLeft);

                row++;
            }

            //Punti fiduciali
            MapWinGIS.Image ImgFiduciale = new MapWinGIS.Image();
            // Three more images join the same layer's list for the fiducial loop, each with its
            // own id.
            ImgFiduciale.Open(ImagePath + "PuntiFiduciali.bmp", MapWinGIS.ImageType.BITMAP_FILE, true);
            int IdImgFiduciale = MapMain.set_UDPointImageListAdd(Layer, ImgFiduciale);

            MapWinGIS.Image ImgPunti = new MapWinGIS.Image();
            ImgPunti.Open(ImagePath + "PuntiUtente.bmp", MapWinGIS.ImageType.BITMAP_FILE, true);
            int IdImgPunti = MapMain.set_UDPointImageListAdd(Layer, ImgPunti);

            MapWinGIS.Image ImgStGPS = new MapWinGIS.Image();
            ImgStGPS.Open(ImagePath + "PuntiStGPS.bmp", MapWinGIS.ImageType.BITMAP_FILE, true);
            int IdImgStGPS = MapMain.set_UDPointImageListAdd(Layer, ImgStGPS);

            Logger.WriteLine("Inizio ciclo creazione punti fiduciali");
            // Every fiducial point gets a shape, zero in both sqm columns and flag 1, whatever its
            // type.
            foreach (IT.JALNORIA.Libretto.ELAB.PuntoFiducialeRilevato PuntoT in dati.PFRilevati)
            {
                int PointIndex = 0;
                MapWinGIS.Point PG = new MapWinGIS.Point();
                PG.x = PuntoT.CoordinataEst;
                PG.y = PuntoT.CoordinataNord;
                MapWinGIS.Shape Shp = new MapWinGIS.Shape();
                Shp.Create(MapWinGIS.ShpfileType.SHP_POINT);
                Shp.InsertPoint(PG, ref PointIndex);
                if (!m_ShapeFilePunti.EditInsertShape(Shp, ref row))
                    return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);
                if (!m_ShapeFilePunti.EditCellValue(0, row, PuntoT.Nome))
                    return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);
                if (!m_ShapeFilePunti.EditCellValue(1, row, 0))
                    return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);
                if (!m_ShapeFilePunti.EditCellValue(2, row, 0))
                    return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);
                if (!m_ShapeFilePunti.EditCellValue(3, row, 1))
                    return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);

                // GPS stations stay out of m_Punti, so later name lookups do not find them, even
                // though they get a shape and a label here.
                if (PuntoT.TipoPuntoFiduciale != ELAB.PuntoFiducialeRilevato.TipiPuntoFiduciale.PuntoStazioneGPS)
                {
                    m_Punti.Lista.Add(new Punto(Punto.TipoPunto.Fiduciale, PuntoT.Nome, row, PuntoT.CoordinataEst, PuntoT.CoordinataNord, 0, 0));
                }

                uint color;
                // Picks image and label colour by type. User points and GPS stations get black
                // labels with their own images; every other type falls to default, with a red
                // label and the fiducial image.
                switch (PuntoT.TipoPuntoFiduciale)
                {

                    case ELAB.PuntoFiducialeRilevato.TipiPuntoFiduciale.PuntoUtente:
                        color = Support.RGB((Byte)0, (Byte)0, (Byte)0);
                        MapMain.set_ShapePointImageListID(Layer, row, IdImgPunti);
                        break;

                    case ELAB.PuntoFiducialeRilevato.TipiPuntoFiduciale.PuntoStazioneGPS:
                        color = Support.RGB((Byte)0, (Byte)0, (Byte)0);
                        MapMain.set_ShapePointImageListID(Layer, row, IdImgStGPS);
                        break;

                    default:
                        color = Support.RGB((Byte)255, (Byte)0, (Byte)0);
                        MapMain.set_ShapePointImageListID(Layer, row, IdImgFiduciale);
                        break;
                }

                // The label uses the colour chosen by the switch rather than ColoreFile, so
                // fiducial labels do not depend on indiceLib.
                MapMain.AddLabel(Layer, PuntoT.Nome, color, PG.x, PG.y, tkHJustification.hjLeft);
                row++;
            }

            // Verifica se è stato valorizzato il vertice 1 o l'ultimo vertice di ogni singola poligonale e imposta
            // il flag del vertice
            Logger.WriteLine("Impostazione flag punti vertice");
            // Runs after both point loops because it searches m_Punti, which now holds the survey
            // points and the non-GPS fiducial points.
            foreach (ELAB.Poligonale poli in dati.Poligonali)
            {
                foreach (ELAB.Vertice Vertex in poli.Vertici)
                {
                    // Only vertices whose TipoLinea is exactly "PV" or "PD" are flagged.
                    // CreateShapePuntiVertice then draws one marker for each flagged m_Punti
                    // entry.
                    if (Vertex.TipoLinea == "PV" || Vertex.TipoLinea == "PD")
                    {
                        Logger.WriteLine(string.Format("Impostazione punto vertice per punto: {0}", Vertex.Nome));
                        // Find returns null when no point in m_Punti has this name, for example a
                        // GPS station. Such a vertex is not flagged.
                        Punto PuntoVertice = m_Punti.Lista.Find(p => p.Nome == Vertex.Nome);
                        if (PuntoVertice != null)
                            PuntoVertice.IsPuntoVertice = true;
                    }
                }
            }

            // Layer-wide label settings, applied once after all labels exist.
            MapMain.set_LayerLabelsOffset(Layer, -5);
            MapMain.set_LayerLabelsScale(Layer, false);
            MapMain.set_UseLabelCollision(Layer, true);
            Logger.WriteLine("Fine editing m_ShapeFilePunti");
            // Saves shapes and attributes and ends the edit session. CaricaAllineamento reopens it
            // when it adds points.
            if (!m_ShapeFilePunti.StopEditingShapes(true, true, null))
                return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);
            Logger.WriteLine("CreateShapePunti --> MapMain.MoveLayer(Layer, 0)");
            MapMain.MoveLayer(Layer, 0);

            return string.Empty;
        }

        /// <summary>
        /// Draws a separate point layer with a marker for each m_Punti entry whose IsPuntoVertice
        /// is true, in list order. Its row counter starts at 0, so vertex shape indexes do not
        /// match the indexes stored in the Punto objects. Any exception, including a bad indiceLib,
        /// is logged and becomes the string "Errore".
        /// </summary>
        private string CreateShapePuntiVertice(AxMap MapMain, int indiceLib)
        {
            try
            {
                int row = 0;

                m_ShapeFilePuntiVertice = new Shapefile();
                string ShapeName = ShapePath + m_LayerNamePointVertex + ".shp";
                Support.DeleteShapeFile(ShapeName);
                Logger.WriteLine(string.Format("CreateShapePuntiVertice: Creazione punti vertice: {0}", ShapeName));
                if (!m_ShapeFilePuntiVertice.CreateNew(ShapeName, MapWinGIS.ShpfileType.SHP_POINT))
                    return (m_ShapeFilePuntiVertice as IShapefile).get_ErrorMsg((m_ShapeFilePuntiVertice as IShapefile).LastErrorCode);

                Logger.WriteLine(string.Format("CreateShapePuntiVertice: Inizio editing: {0}", ShapeName));
                if (!m_ShapeFilePuntiVertice.StartEditingShapes(true, null))
                    return (m_ShapeFilePuntiVertice as IShapefile).get_ErrorMsg((m_ShapeFilePuntiVertice as IShapefile).LastErrorCode);

                // CAMPO NOME
                MapWinGIS.Field FLDField;
                int FieldIdx = 0;
                FLDField = new MapWinGIS.Field();
                FLDField.Name = ResourceManager.GetString("Nome");
                FLDField.Type = MapWinGIS.FieldType.STRING_FIELD;
                FLDField.Width = 20;
                bool ris = m_ShapeFilePuntiVertice.EditInsertField(FLDField, ref FieldIdx, null);
                Logger.WriteLine(string.Format("CreateShapePuntiVertice: Inserito nome shape: {0}", FLDField.Name));
                if (!ris)
                    return m_ShapeFilePuntiVertice.get_ErrorMsg(m_ShapeFilePuntiVertice.LastErrorCode);

                int Layer;
                Layer = MapMain.AddLayer(m_ShapeFilePuntiVertice, true);
                Logger.WriteLine(string.Format("CreateShapePuntiVertice: Aggiunto layer: {0}", ShapeName));
                MapMain.set_LayerKey(Layer, m_LayerNamePointVertex);
                Logger.WriteLine(string.Format("CreateShapePuntiVertice: Set key layer: {0}", ShapeName));
                MapMain.set_ShapeLayerPointType(Layer, tkPointType.ptImageList);
                Logger.WriteLine(string.Format("CreateShapePuntiVertice: set_ShapeLayerPointType: {0}", ShapeName));
                MapMain.set_ShapeLayerPointSize(Layer, 1);
                Logger.WriteLine(string.Format("CreateShapePuntiVertice: set_ShapeLayerPointSize: {0}", ShapeName));

                MapWinGIS.Image Img = new MapWinGIS.Image();
                Logger.WriteLine(string.Format("CreateShapePuntiVertice: new Image: {0}", ShapeName));
                Logger.WriteLine(string.Format("indiceLib: {0}", indiceLib));
                Logger.WriteLine(string.Format("ImagePath: {0}", ImagePath));
                Logger.WriteLine(string.Format("NomeFileVertice[indiceLib]: {0}", NomeFileVertice[indiceLib]));
                // Opened as a PNG file, unlike the BMP images of the point layer.
                Img.Open(ImagePath + NomeFileVertice[indiceLib], MapWinGIS.ImageType.PNG_FILE, true);
                Logger.WriteLine(string.Format("Creata immagine per: {0}", ImagePath + NomeFileVertice[indiceLib]));
                Logger.WriteLine(string.Format("CreateShapePuntiVertice: Open: {0}", ShapeName));
                int IdImg = MapMain.set_UDPointImageListAdd(Layer, Img);
                Logger.WriteLine(string.Format("CreateShapePuntiVertice: set_UDPointImageListAdd: {0}", ShapeName));

                Logger.WriteLine("Inizio creazione punti vertice");
                // Iterates m_Punti as filled by CreateShapePunti; entries added later by
                // CaricaAllineamento never reach this layer.
                foreach (Punto Punti in this.Punti.Lista)
                {
                    if (Punti.IsPuntoVertice)
                    {
                        Logger.WriteLine(string.Format("Il punto: {0} è un vertice", Punti.Nome));
                        int PointIndex = 0;
                        MapWinGIS.Shape Shp = new MapWinGIS.Shape();
                        Shp.Create(MapWinGIS.ShpfileType.SHP_POINT);
                        MapWinGIS.Point PG = new MapWinGIS.Point();
                        PG.x = Punti.x;
                        PG.y = Punti.y;
                        Shp.InsertPoint(PG, ref PointIndex);
                        if (!m_ShapeFilePuntiVertice.EditInsertShape(Shp, ref row))
                            return m_ShapeFilePuntiVertice.get_ErrorMsg(m_ShapeFilePuntiVertice.LastErrorCode);
                        if (!m_ShapeFilePuntiVertice.EditCellValue(0, row, Punti.Nome))
                            return m_ShapeFilePuntiVertice.get_ErrorMsg(m_ShapeFilePuntiVertice.LastErrorCode);
                        // Every vertex gets the single image added above.
                        MapMain.set_ShapePointImageListID(Layer, row, IdImg);
                        row++;
                    }
                }

                if (!m_ShapeFilePuntiVertice.StopEditingShapes(true, true, null))
                    return m_ShapeFilePuntiVertice.get_ErrorMsg(m_ShapeFilePuntiVertice.LastErrorCode);

                // Placed at position 1 rather than 0; later MoveLayer calls in the constructor
                // shift it again.
                MapMain.MoveLayer(Layer, 1);

                return string.Empty;
            }
            catch (Exception ex)
            {
                // The message goes only to the log; the caller receives the fixed word.
                Logger.WriteLine("Errore: " + ex.Message);
                return "Errore";
            }
        }

        /// <summary>
        /// Creates the polyline file and layer, then gives the drawing of each polygonal to a
        /// PoligonaleGIS built with the map wrapper, the layer handle, the source Poligonale and
        /// m_Punti. Exceptions while building or dressing them are logged and swallowed. Editing is
        /// still stopped, and the method returns an empty string unless a library call fails.
        /// </summary>
        private string CreateShapePoligonali(MapWinGisIT.MapWinGisIT MapMain)
        {
            m_ShapeFilePolyline = new Shapefile();
            MapWinGIS.Field FLDField = new MapWinGIS.Field();

            string ShapeName;

            ShapeName = ShapePath + m_LayerNamePoly + ".shp";
            Support.DeleteShapeFile(ShapeName);
            Logger.WriteLine(string.Format("CreateShapePoligonali: Creazione poligonali: {0}", ShapeName));
            if (!m_ShapeFilePolyline.CreateNew(ShapeName, MapWinGIS.ShpfileType.SHP_POLYLINE))
                return m_ShapeFilePolyline.get_ErrorMsg(m_ShapeFilePolyline.LastErrorCode);

            Logger.WriteLine(string.Format("CreateShapePoligonali: Inizio editing: {0}", ShapeName));
            if (!m_ShapeFilePolyline.StartEditingShapes(true, null))
                return m_ShapeFilePolyline.get_ErrorMsg(m_ShapeFilePolyline.LastErrorCode);

            Logger.WriteLine("CreateShapePoligonali: Creazione campo Nome");
            int FieldIdx = 0;
            FLDField = new MapWinGIS.Field();
            FLDField.Name = ResourceManager.GetString("Nome");
            FLDField.Type = MapWinGIS.FieldType.STRING_FIELD;
            FLDField.Width = 20;
            Logger.WriteLine("CreateShapePoligonali: Aggiunta campo nome allo shape");
            if (!m_ShapeFilePolyline.EditInsertField(FLDField, ref FieldIdx, null))
                return m_ShapeFilePolyline.get_ErrorMsg(m_ShapeFilePolyline.LastErrorCode);

            int Layer;
            // AddLayer and set_LayerKey go through MapMain.MapMain because this method receives
            // the wrapper.
            Layer = MapMain.MapMain.AddLayer(m_ShapeFilePolyline, true);
            MapMain.MapMain.set_LayerKey(Layer, m_LayerNamePoly);

            System.Threading.Thread.Sleep(1000);
            try
            {
                int index = 0;
                Logger.WriteLine(string.Format("CreateShapePoligonali: Numero di poligonali da creare:{0}", dati.Poligonali.Count));
                foreach (IT.JALNORIA.Libretto.ELAB.Poligonale poli in dati.Poligonali)
                {
                    Logger.WriteLine(string.Format("CreateShapePoligonali: Istanziazione classe PoligonaleGIS:{0}", index.ToString()));
                    Logger.WriteLine(string.Format("CreateShapePoligonali: Oggetto IT.JALNORIA.Libretto.ELAB.Poligonale.ToString(): {0}", poli.ToString()));
                    // Each name is the "Poligonale" resource string plus a zero-based counter, so
                    // the first polygonal gets suffix 0 and the second suffix 1.
                    PoligonaleGIS p = new PoligonaleGIS(ResourceManager.GetString("Poligonale") + index.ToString(), MapMain, Layer, poli, m_Punti);
                    m_Poligonali.Lista.Add(p);
                    index++;
                }
                Logger.WriteLine("CreateShapePoligonali prima di invocazione m_Poligonali.Vesti()");
                // Runs only after every PoligonaleGIS is in the list. If a constructor throws, the
                // loop stops, the catch logs the error and Vesti is not called.
                m_Poligonali.Vesti();
            }
            catch (Exception ex)
            {
                Logger.WriteLine(string.Format("CreateShapePoligonali: errore:{0}", ex.Message));
            }
            Logger.WriteLine(string.Format("CreateShapePoligonali: stop editing: {0}", ShapeName));
            // Runs even after a logged exception, saving whatever shapes were written.
            if (!m_ShapeFilePolyline.StopEditingShapes(true, true, null))
                return m_ShapeFilePolyline.get_ErrorMsg(m_ShapeFilePolyline.LastErrorCode);
            MapMain.MapMain.MoveLayer(Layer, 0);

            return string.Empty;
        }

        /// <summary>
        /// Writes one polyline per SchemaRilievo through the points whose names it lists, each
        /// looked up in m_Punti, into a layer added hidden. Each point used is also added to
        /// m_PuntiSchema. Every listed name must exist in m_Punti: a missing one leaves PuntoT
        /// null, and reading PuntoT.x throws NullReferenceException up to the constructor.
        /// </summary>
        private string CreateShapeSchemaRilievo(AxMapWinGIS.AxMap MapMain)
        {
            m_ShapeFileSchemaRilievo = new Shapefile();
            MapWinGIS.Field FLDField = new MapWinGIS.Field();

            string ShapeName;

            ShapeName = ShapePath + m_LayerNameSchema + ".shp";
            Support.DeleteShapeFile(ShapeName);
            if (!m_ShapeFileSchemaRilievo.CreateNew(ShapeName, MapWinGIS.ShpfileType.SHP_POLYLINE))
                return m_ShapeFileSchemaRilievo.get_ErrorMsg(m_ShapeFileSchemaRilievo.LastErrorCode);

            if (!m_ShapeFileSchemaRilievo.StartEditingShapes(true, null))
                return m_ShapeFileSchemaRilievo.get_ErrorMsg(m_ShapeFileSchemaRilievo.LastErrorCode);

            int FieldIdx = 0;
            FLDField = new MapWinGIS.Field();
            FLDField.Name = ResourceManager.GetString("Nome");
            FLDField.Type = MapWinGIS.FieldType.STRING_FIELD;
            FLDField.Width = 20;
            if (!m_ShapeFileSchemaRilievo.EditInsertField(FLDField, ref FieldIdx, null))
                return m_ShapeFileSchemaRilievo.get_ErrorMsg(m_ShapeFileSchemaRilievo.LastErrorCode);

            int Layer;
            Layer = MapMain.AddLayer(m_ShapeFileSchemaRilievo, false);
            MapMain.set_LayerKey(Layer, m_LayerNameSchema);

            // row numbers the schema shapes from 0; PointIndex is reset for each schema.
            int row = 0, PointIndex = 0;
            foreach (ELAB.SchemaRilievo Schema in dati.SchemaRilievo)
            {
                MapWinGIS.Shape Shp = new MapWinGIS.Shape();
                Shp.ShapeType = MapWinGIS.ShpfileType.SHP_POLYLINE;
                PointIndex = 0;
                // PointIndex is both the position in Schema.Punti and the vertex position given to
                // InsertPoint, and it is advanced after each insert. The polyline therefore
                // follows the listed order: names A, B, C become vertices 0, 1, 2.
                while (PointIndex < Schema.Punti.Count)
                {
                    Punto PuntoT = m_Punti.Lista.Find(p => p.Nome == Schema.Punti[PointIndex]);
                    MapWinGIS.Point PG = new MapWinGIS.Point();
                    PG.x = PuntoT.x;
                    PG.y = PuntoT.y;
                    Shp.InsertPoint(PG, ref PointIndex);
                    // Added once per use, so points shared between schemas repeat in
                    // m_PuntiSchema.
                    m_PuntiSchema.Lista.Add(PuntoT);
                    PointIndex++;
                }
                if (!m_ShapeFileSchemaRilievo.EditInsertShape(Shp, ref row))
                    return ResourceManager.GetString("ErrInsFeat") + m_ShapeFileSchemaRilievo.get_ErrorMsg(m_ShapeFileSchemaRilievo.LastErrorCode);
                if (!m_ShapeFileSchemaRilievo.EditCellValue(0, row, ResourceManager.GetString("SchemaRilievo")))
                    return ResourceManager.GetString("ErrInsAtt") + m_ShapeFileSchemaRilievo.get_ErrorMsg(m_ShapeFileSchemaRilievo.LastErrorCode);

                // This layer-wide style is set inside the loop, so it is applied only when dati
                // has at least one schema. Each repetition sets the same values.
                MapMain.set_ShapeLayerLineColor(Layer, ColorSchemaRilievo);
                MapMain.set_ShapeLayerLineWidth(Layer, 1);
                MapMain.set_ShapeLayerLineStipple(Layer, tkLineStipple.lsNone);
                MapMain.set_ShapeLayerPointType(Layer, tkPointType.ptDiamond);
                MapMain.set_ShapeLayerPointSize(Layer, 15);
                MapMain.set_ShapeLayerPointColor(Layer, ColorSchemaRilievo);

                row++;
            }

            if (!m_ShapeFileSchemaRilievo.StopEditingShapes(true, true, null))
                return m_ShapeFileSchemaRilievo.get_ErrorMsg(m_ShapeFileSchemaRilievo.LastErrorCode);

            MapMain.MoveLayer(Layer, 1);

            return string.Empty;
        }

        /// <summary>
        /// Draws two-point polylines for observation links into one hidden layer: first all
        /// station-to-station segments, then all station-to-known-point segments. A segment is
        /// written only when both end names are found in m_Punti, so any segment with a GPS-station
        /// end is dropped.
        /// </summary>
        private string CreateShapeOsservazioni(AxMapWinGIS.AxMap MapMain)
        {
            m_ShapeFileOsservazioni = new Shapefile();
            MapWinGIS.Field FLDField = new MapWinGIS.Field();

            string ShapeName;

            ShapeName = ShapePath + m_LayerNameOsservazioni + ".shp";
            Support.DeleteShapeFile(ShapeName);
            if (!m_ShapeFileOsservazioni.CreateNew(ShapeName, MapWinGIS.ShpfileType.SHP_POLYLINE))
                return m_ShapeFileOsservazioni.get_ErrorMsg(m_ShapeFileOsservazioni.LastErrorCode);

            if (!m_ShapeFileOsservazioni.StartEditingShapes(true, null))
                return m_ShapeFileOsservazioni.get_ErrorMsg(m_ShapeFileOsservazioni.LastErrorCode);

            int FieldIdx = 0;
            FLDField = new MapWinGIS.Field();
            FLDField.Name = ResourceManager.GetString("Nome");
            FLDField.Type = MapWinGIS.FieldType.STRING_FIELD;
            FLDField.Width = 20;
            if (!m_ShapeFileOsservazioni.EditInsertField(FLDField, ref FieldIdx, null))
                return m_ShapeFileOsservazioni.get_ErrorMsg(m_ShapeFileOsservazioni.LastErrorCode);

            int Layer;
            Layer = MapMain.AddLayer(m_ShapeFileOsservazioni, false);
            MapMain.set_LayerKey(Layer, m_LayerNameOsservazioni);

            int row = 0;
            int PointIndex = 0;

            foreach (ELAB.SegmentoOsservazioni SegmentoStazioneStazione in dati.CollegamentiStazioneStazione)
            {

                MapWinGIS.Shape Shp = new MapWinGIS.Shape();
                Shp.ShapeType = MapWinGIS.ShpfileType.SHP_POLYLINE;
                // CreateShape becomes true when either end point is missing; the shape is inserted
                // only while it is still false.
                bool CreateShape = false;

                MapWinGIS.Point PGStart = new MapWinGIS.Point();
                PointIndex = 0;
                Punto PuntoT = m_Punti.Lista.Find(p => p.Nome == SegmentoStazioneStazione.PuntoInizio);
                if (PuntoT != null)
                {
                    PGStart.x = PuntoT.x;
                    PGStart.y = PuntoT.y;
                    Shp.InsertPoint(PGStart, ref PointIndex);
                }
                else
                {
                    CreateShape = true;
                }
                MapWinGIS.Point PGStop = new MapWinGIS.Point();
                // The end point goes in at position 1. If the start was missing, the shape is
                // discarded anyway.
                PointIndex = 1;
                PuntoT = m_Punti.Lista.Find(p => p.Nome == SegmentoStazioneStazione.PuntoFine);
                if (PuntoT != null)
                {
                    PGStop.x = PuntoT.x;
                    PGStop.y = PuntoT.y;
                    Shp.InsertPoint(PGStop, ref PointIndex);
                }
                else
                {
                    CreateShape = true;
                }

                // row advances only for inserted segments, so skipped segments leave no gap in the
                // shape indexes.
                if (!CreateShape)
                {
                    if (!m_ShapeFileOsservazioni.EditInsertShape(Shp, ref row))
                        return ResourceManager.GetString("ErrInsFeat") + m_ShapeFileOsservazioni.get_ErrorMsg(m_ShapeFileOsservazioni.LastErrorCode);
                    if (!m_ShapeFileOsservazioni.EditCellValue(0, row, ResourceManager.GetString("CollegamentiStazioneStazione")))
                        return ResourceManager.GetString("ErrInsAtt") + m_ShapeFileOsservazioni.get_ErrorMsg(m_ShapeFileOsservazioni.LastErrorCode);
                    row++;
                }

            }

            // The second pass continues the same row counter, so its shapes follow the
            // station-to-station ones.
            foreach (ELAB.SegmentoOsservazioni SegmentoStazionePtNoto in dati.CollegamentiStazionePuntoNoto)
            {

                MapWinGIS.Shape Shp = new MapWinGIS.Shape();
                Shp.ShapeType = MapWinGIS.ShpfileType.SHP_POLYLINE;
                bool CreateShape = false;

                MapWinGIS.Point PGStart = new MapWinGIS.Point();
                PointIndex = 0;
                Punto PuntoT = m_Punti.Lista.Find(p => p.Nome == SegmentoStazionePtNoto.PuntoInizio);
                if (PuntoT != null)
                {
                    PGStart.x = PuntoT.x;
                    PGStart.y = PuntoT.y;
                    Shp.InsertPoint(PGStart, ref PointIndex);
                }
                else
                {
                    CreateShape = true;
                }
                MapWinGIS.Point PGStop = new MapWinGIS.Point();
                PointIndex = 1;
                PuntoT = m_Punti.Lista.Find(p => p.Nome == SegmentoStazionePtNoto.PuntoFine);
                if (PuntoT != null)
                {
                    PGStop.x = PuntoT.x;
                    PGStop.y = PuntoT.y;
                    Shp.InsertPoint(PGStop, ref PointIndex);
                }
                else
                {
                    CreateShape = true;
                }

                if (!CreateShape)
                {
                    if (!m_ShapeFileOsservazioni.EditInsertShape(Shp, ref row))
                        return ResourceManager.GetString("ErrInsFeat") + m_ShapeFileOsservazioni.get_ErrorMsg(m_ShapeFileOsservazioni.LastErrorCode);
                    if (!m_ShapeFileOsservazioni.EditCellValue(0, row, ResourceManager.GetString("CollegamentiStazionePuntoNoto")))
                        return ResourceManager.GetString("ErrInsAtt") + m_ShapeFileOsservazioni.get_ErrorMsg(m_ShapeFileOsservazioni.LastErrorCode);
                    row++;
                }

            }

            // Styles shapes by position. The first CollegamentiStazioneStazione.Count shapes are
            // styled as station-to-station links and the following
            // CollegamentiStazionePuntoNoto.Count as station-to-known-point links. With 3 and 2
            // links, indexes 0 to 2 get ColorSegStazioneStazione and 3 to 4 get
            // ColorSegStazionePtNoto.
            int index = 0;
            for (index = 0; index < dati.CollegamentiStazioneStazione.Count; index++)
            {
                MapMain.set_ShapeLineColor(Layer, index, ColorSegStazioneStazione);
                MapMain.set_ShapeLineWidth(Layer, index, 1);
                MapMain.set_ShapeLineStipple(Layer, index, tkLineStipple.lsDashed);
                MapMain.set_ShapePointType(Layer, index, tkPointType.ptDiamond);
                MapMain.set_ShapePointSize(Layer, index, 15);
                MapMain.set_ShapePointColor(Layer, index, ColorSegStazioneStazione);
            }
            // Starts where the first loop ended; the upper bound is the sum of both counts.
            index = dati.CollegamentiStazioneStazione.Count;
            for (; index < dati.CollegamentiStazionePuntoNoto.Count + dati.CollegamentiStazioneStazione.Count; index++)
            {
                MapMain.set_ShapeLineColor(Layer, index, ColorSegStazionePtNoto);
                MapMain.set_ShapeLineWidth(Layer, index, 1);
                MapMain.set_ShapeLineStipple(Layer, index, tkLineStipple.lsDashed);
                MapMain.set_ShapePointType(Layer, index, tkPointType.ptDiamond);
                MapMain.set_ShapePointSize(Layer, index, 15);
                MapMain.set_ShapePointColor(Layer, index, ColorSegStazionePtNoto);
            }


            if (!m_ShapeFileOsservazioni.StopEditingShapes(true, true, null))
                return m_ShapeFileOsservazioni.get_ErrorMsg(m_ShapeFileOsservazioni.LastErrorCode);

            // Moved to position 0, like the point and triangle layers.
            MapMain.MoveLayer(Layer, 0);

            return string.Empty;
        }

        /// <summary>
        /// Draws each TriangoloPF as a polygon through its fiducial points, in a hidden layer.
        /// Coordinates come from m_Punti when the name is found there and from the point itself
        /// otherwise.
        /// </summary>
        private string CreateShapeTriPF(AxMapWinGIS.AxMap MapMain)
        {
            m_ShapeFileTriPF = new Shapefile();
            MapWinGIS.Field FLDField = new MapWinGIS.Field();

            string ShapeName;

            ShapeName = ShapePath + m_LayerNameTriPF + ".shp";
            Support.DeleteShapeFile(ShapeName);
            if (!m_ShapeFileTriPF.CreateNew(ShapeName, MapWinGIS.ShpfileType.SHP_POLYGON))
                return m_ShapeFileTriPF.get_ErrorMsg(m_ShapeFileTriPF.LastErrorCode);

            if (!m_ShapeFileTriPF.StartEditingShapes(true, null))
                return m_ShapeFileTriPF.get_ErrorMsg(m_ShapeFileTriPF.LastErrorCode);

            int FieldIdx = 0;
            FLDField = new MapWinGIS.Field();
            FLDField.Name = ResourceManager.GetString("Nome");
            FLDField.Type = MapWinGIS.FieldType.STRING_FIELD;
            FLDField.Width = 20;
            if (!m_ShapeFileTriPF.EditInsertField(FLDField, ref FieldIdx, null))
                return m_ShapeFileTriPF.get_ErrorMsg(m_ShapeFileTriPF.LastErrorCode);

            int Layer;
            // Added hidden, like the schema and observation layers.
            Layer = MapMain.AddLayer(m_ShapeFileTriPF, false);
            MapMain.set_LayerKey(Layer, m_LayerNameTriPF);

            int row = 0;
            foreach (ELAB.TriangoloPF Triangolo in dati.TriangolazioniPF)
            {
                int PointIndex = 0;
                MapWinGIS.Shape Shp = new MapWinGIS.Shape();
                Shp.ShapeType = MapWinGIS.ShpfileType.SHP_POLYGON;

                foreach (ELAB.PuntoFiducialeRilevato PuntoT in Triangolo.Punti)
                {
                    // A GPS station is never in m_Punti, so Find returns null; its own
                    // coordinates are then used and it is not added to m_PuntiSchema.
                    Punto Punto = m_Punti.Lista.Find(p => p.Nome == PuntoT.Nome);
                    MapWinGIS.Point PG = new MapWinGIS.Point();
                    PG.x = Punto != null ? Punto.x : PuntoT.CoordinataEst;
                    PG.y = Punto != null ? Punto.y : PuntoT.CoordinataNord;
                    // InsertPoint takes PointIndex by ref and the loop then advances it, so
                    // vertices follow the order of Triangolo.Punti.
                    Shp.InsertPoint(PG, ref PointIndex);
                    PointIndex++;
                    if (Punto != null)
                        m_PuntiSchema.Lista.Add(Punto);
                }
                if (!m_ShapeFileTriPF.EditInsertShape(Shp, ref row))
                    return ResourceManager.GetString("ErrInsFeat") + m_ShapeFileTriPF.get_ErrorMsg(m_ShapeFileTriPF.LastErrorCode);
                // The name is the "Triangolazione" resource string plus the row, so the third
                // triangle gets suffix 2.
                if (!m_ShapeFileTriPF.EditCellValue(0, row, ResourceManager.GetString("Triangolazione") + row.ToString()))
                    return ResourceManager.GetString("ErrInsAtt") + m_ShapeFileTriPF.get_ErrorMsg(m_ShapeFileTriPF.LastErrorCode);
                row++;
            }

            // Layer-wide style, set once after the loop. With fill turned off, only the triangle
            // outlines are drawn, in ColorSchemaRilievoTriangolazione.
            MapMain.set_ShapeLayerLineColor(Layer, ColorSchemaRilievoTriangolazione);
            MapMain.set_ShapeLayerLineWidth(Layer, 1);
            MapMain.set_ShapeLayerLineStipple(Layer, tkLineStipple.lsNone);
            MapMain.set_ShapeLayerDrawFill(Layer, false);

            if (!m_ShapeFileTriPF.StopEditingShapes(true, true, null))
                return m_ShapeFileTriPF.get_ErrorMsg(m_ShapeFileTriPF.LastErrorCode);

            MapMain.MoveLayer(Layer, 0);
            return string.Empty;
        }

        /// <summary>
        /// Appends the points of an Allineamento to the existing point layer and to m_Punti as
        /// survey points. They get image id 0 and label colour ColoreFile[0], whatever library
        /// index the layer was built with. The edit session is left open; CloseShapeFile stops it.
        /// Exceptions are logged and reported as "error"; library failures return their message.
        /// </summary>
        public string CaricaAllineamento(Allineamento CurAllinemanto, AxMap MapMain)
        {
            try
            {
                Logger.WriteLine(string.Format("CaricaAllineamento start editing con punto origine: {0}", CurAllinemanto.NomePuntoOrigine));
                // Editing restarts only when it is not already on, so repeated calls share one
                // session.
                if (!(m_ShapeFilePunti as MapWinGIS.IShapefile).EditingShapes)
                    if (!m_ShapeFilePunti.StartEditingShapes(true, null))
                        return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);

                // Starting at NumShapes appends after the existing shapes. With 12 shapes already,
                // the first new point gets index 12, and the Punto stored below keeps that index.
                int row = m_ShapeFilePunti.NumShapes;
                Logger.WriteLine(string.Format("CaricaAllineamento con punto origine: {0}, creo {1} punti", CurAllinemanto.NomePuntoOrigine, CurAllinemanto.Punti.Count));

                foreach (Punto Punto in CurAllinemanto.Punti)
                {
                    int PointIndex = 0;
                    MapWinGIS.Point PG = new MapWinGIS.Point();
                    PG.x = Punto.x;
                    PG.y = Punto.y;
                    MapWinGIS.Shape Shp = new MapWinGIS.Shape();
                    Shp.Create(MapWinGIS.ShpfileType.SHP_POINT);
                    Shp.InsertPoint(PG, ref PointIndex);
                    if (!m_ShapeFilePunti.EditInsertShape(Shp, ref row))
                        return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);
                    if (!m_ShapeFilePunti.EditCellValue(0, row, Punto.Nome))
                        return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);
                    // Unlike CreateShapePunti, sqm values are written as given, with no -1
                    // replacement.
                    if (!m_ShapeFilePunti.EditCellValue(1, row, Punto.sqmx))
                        return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);
                    if (!m_ShapeFilePunti.EditCellValue(2, row, Punto.sqmy))
                        return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);
                    if (!m_ShapeFilePunti.EditCellValue(3, row, 0))
                        return m_ShapeFilePunti.get_ErrorMsg(m_ShapeFilePunti.LastErrorCode);

                    // The point layer is found through its key, because the handle from
                    // CreateShapePunti is not kept.
                    int LayerHandle = Support.LayerKeyToLayerHandle(MapMain, m_LayerNamePoint);
                    // Image id 0 is used directly rather than an id returned by
                    // set_UDPointImageListAdd. The first image added to this layer in
                    // CreateShapePunti is the survey bitmap.
                    MapMain.set_ShapePointImageListID(LayerHandle, row, 0);

                    m_Punti.Lista.Add(new Punto(Punto.TipoPunto.Rilievo, Punto.Nome, row, Punto.x, Punto.y, Punto.sqmx, Punto.sqmy));
                    MapMain.AddLabel(LayerHandle, Punto.Nome, ColoreFile[0], PG.x, PG.y, tkHJustification.hjLeft);
                    // These layer-wide label settings are reapplied for each point with the same
                    // values.
                    MapMain.set_LayerLabelsOffset(LayerHandle, -5);
                    MapMain.set_LayerLabelsScale(LayerHandle, false);
                    MapMain.set_UseLabelCollision(LayerHandle, true);
                    row++;
                }

                Logger.WriteLine(string.Format("CaricaAllineamento con punto origine: {0} conclusa correttamente", CurAllinemanto.NomePuntoOrigine));
                return string.Empty;
            }
            catch (Exception ex)
            {
                // Points appended before the exception stay in the shapefile and in m_Punti.
                Logger.WriteLine(string.Format("CaricaAllineamento, errore:{0}", ex.Message));
                return "error";
            }
        }
    }
}
