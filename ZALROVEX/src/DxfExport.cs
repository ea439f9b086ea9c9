/*
 * Builds an AutoCAD 12 DXF drawing from a survey Geometry and writes it to the given file. It
 * registers three line types and a set of named layers first, then turns points, polyline
 * segments, survey schemes, fiducial triangles, station links and error ellipses into entities on
 * those layers. Scheme, triangle and link vertices are found by matching point names against
 * dati.Punti.Lista, so every name they use must exist there. Finally it sets the active viewport
 * from the point extents and returns an empty string, or the exception message if any step fails.
 */
using System;
using System.Text;
using WW.Cad.IO;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using System.Drawing;
using WW.Math;
using IT.JALNORIA.Libretto.ELAB;

namespace ZALROVEX
{
    /// <summary>
    /// Classe per la scrittura di file in formato DXF
    /// </summary>
    public class DxfExport
    {
        /// <summary>
        /// Funzione che scrive in formato DXF un file con i punti e le poligonali
        /// </summary>
        /// <param name="dati">Dati da scrivere</param>
        /// <param name="FileName">File in cui scrivere i dati</param>
        /// <returns>stringa vuota se tutto ok, il messaggio di errore altrimenti</returns>
        public static string GeometryToDxf(Geometry dati, string FileName)
        {
            // Everything, including resource lookups and the file write, runs inside this try, so
            // the method never throws: callers must test the returned string, where empty means
            // success.
            try
            {
                // The model targets the AutoCad12 DXF format, and all layers, line types and
                // entities below are added to this single model before it is written.
                DxfModel model = new DxfModel(DxfVersion.AutoCad12);

                //
                // AGGIUNGO I VARI TIPI DI CARATTERE DELLE LINEE
                //
                DxfLineType lt;
                // Pattern values follow the DXF convention: positive is a dash length, negative a
                // gap, and zero a dot. A single positive element gives a continuous line.
                lt = new DxfLineType("lsNone", "None", new double[] { 1 });
                model.LineTypes.Add(lt);
                // These three names are the keys that later lookups on model.LineTypes rely on,
                // both the fixed "lsDashed" lookups and the ones built from the stipple enum's
                // name.
                lt = new DxfLineType("lsDashed", "Dashed", new double[] { 1.2, -.5 });
                model.LineTypes.Add(lt);
                lt = new DxfLineType("lsDotted", "Dotted", new double[] { 0, -.3 });
                model.LineTypes.Add(lt);
                //
                // AGGIUNGO I VARI LAYER
                //
                DxfLayer lyrPunti = new DxfLayer(IT.JALNORIA.ResourceManager.ResourceManager.GetString("DxfLyrNamePunti"));
                // Layer names come from localized resources, so the names in the output file
                // depend on the resource set in use.
                model.Layers.Add(lyrPunti);
                DxfLayer lyrPuntiFiduciali = new DxfLayer(IT.JALNORIA.ResourceManager.ResourceManager.GetString("DxfLyrNamePuntiFiduciali"));
                lyrPuntiFiduciali.Color = System.Drawing.Color.Red;
                model.Layers.Add(lyrPuntiFiduciali);
                DxfLayer lyrPuntiVertice = new DxfLayer(IT.JALNORIA.ResourceManager.ResourceManager.GetString("DxfLyrNamePuntiVertice"));
                model.Layers.Add(lyrPuntiVertice);
                DxfLayer lyrLabel = new DxfLayer(IT.JALNORIA.ResourceManager.ResourceManager.GetString("DxfLyrNameLabel"));
                model.Layers.Add(lyrLabel);
                DxfLayer lyrVettori = new DxfLayer(IT.JALNORIA.ResourceManager.ResourceManager.GetString("DxfLyrNameVettori"));
                model.Layers.Add(lyrVettori);
                DxfLayer lyrSchemaRilievo = new DxfLayer(IT.JALNORIA.ResourceManager.ResourceManager.GetString("DxfLyrNameSchema"));
                // Layer colours for the scheme layers come from the same uint colour constants
                // held on Geometry, converted to System.Drawing colours.
                lyrSchemaRilievo.Color = MapWinGisIT.Support.UintToColor(Geometry.ColorSchemaRilievo);
                model.Layers.Add(lyrSchemaRilievo);
                DxfLayer lyrSegStaz = new DxfLayer(IT.JALNORIA.ResourceManager.ResourceManager.GetString("DxfLyrNameSequenzaCelerimetrica"));
                model.Layers.Add(lyrSegStaz);
                DxfLayer lyrSchemaRilievoPF = new DxfLayer(IT.JALNORIA.ResourceManager.ResourceManager.GetString("DxfLyrNameSchemaPF"));
                lyrSchemaRilievoPF.Color = MapWinGisIT.Support.UintToColor(Geometry.ColorSchemaRilievoTriangolazione);
                model.Layers.Add(lyrSchemaRilievoPF);
                DxfLayer lyrEllissi = new DxfLayer(IT.JALNORIA.ResourceManager.ResourceManager.GetString("DxfLyrEllissi"));
                model.Layers.Add(lyrEllissi);
                //
                // AGGIUNGO I SINGOLI PUNTI E LE POLIGONALI 
                //
                // PUNTI
                foreach (Punto p in dati.Punti.Lista)
                {
                    Point2D PuntoDxf = new Point2D(p.x, p.y);
                    DxfPoint dxfPunto = new DxfPoint(PuntoDxf);
                    // Only points of type Rilievo go on the plain points layer; every other type,
                    // including Noto, lands on the red fiducial layer.
                    if (p.Tipo == Punto.TipoPunto.Rilievo)
                        dxfPunto.Layer = lyrPunti;
                    else
                        dxfPunto.Layer = lyrPuntiFiduciali;
                    model.Entities.Add(dxfPunto);
                    // Stampo il nome del punto
                    PuntoDxf.X += 0.2;
                    PuntoDxf.Y += 0.2;
                    DxfText dxfNome = new DxfText(p.Nome, new Point3D(PuntoDxf, 0.0), 1);
                    dxfNome.Layer = lyrLabel;
                    // Label text is red only for known points; other labels take the label layer's
                    // colour.
                    if (p.Tipo == Punto.TipoPunto.Noto)
                        dxfNome.Color = Color.Red;
                    model.Entities.Add(dxfNome);
                    // Se il punto rappresenta un vertice di poligonale lo marco esplicitamente
                    if (p.IsPuntoVertice)
                    {
                        // Vertex points get an extra circle of radius 1 on their own layer so they
                        // stand out from ordinary points.
                        double raggio = 1.0;
                        DxfCircle dxfCerchio = new DxfCircle(new Point3D(p.x, p.y, 0.0), raggio);
                        dxfCerchio.Layer = lyrPuntiVertice;
                        model.Entities.Add(dxfCerchio);
                    }
                }
                // POLIGONALI
                foreach (PoligonaleGIS poly in dati.Poligonali.Lista)
                {
                    // Each shape in ShapePolyline is one segment, and only its first two points
                    // are read as the segment's start and end.
                    for (int i = 0; i < poly.ShapePolyline.Count; i++)
                    {
                        MapWinGIS.Shape sv = (MapWinGIS.Shape)poly.ShapePolyline.GetByIndex(i);
                        Point2D Start = new Point2D(sv.get_Point(0).x, sv.get_Point(0).y);
                        Point2D End = new Point2D(sv.get_Point(1).x, sv.get_Point(1).y);
                        // Segment i joins vertex i to vertex i+1, so for segment 0 the type is
                        // read from Vertici[1]; Vertici therefore needs one more entry than
                        // ShapePolyline has shapes.
                        string strTipoLinea = PoligonaleGIS.StringToTipoLinea(poly.Vertici[i + 1].TipoLinea); // il tipo linea del segmento è quello del suo vertice finale
                        uint tipoLinea = PoligonaleGIS.TipoLineaToColore(strTipoLinea);
                        MapWinGIS.tkLineStipple tipoStile = PoligonaleGIS.TipoLineaToStileLinea(strTipoLinea);
                        DxfLine dxfPoly = new DxfLine(Start, End);
                        dxfPoly.Layer = lyrVettori;
                        dxfPoly.Color = MapWinGisIT.Support.UintToColor(tipoLinea);
                        // The line type is looked up by the stipple enum value's name, which has
                        // to match one of the three names registered above.
                        dxfPoly.LineType = model.LineTypes[tipoStile.ToString()];
                        model.Entities.Add(dxfPoly);
                    }
                }
                // SCHEMA DEL RILIEVO: one polyline per scheme, as the map's layer draws them
                foreach (SchemaRilievo Schema in dati.DatiElaborazione.SchemaRilievo)
                {
                    DxfPolyline2D dxfSchema = new DxfPolyline2D();
                    dxfSchema.Layer = lyrSchemaRilievo;
                    // The entity colour is set explicitly here from the same constant as the layer
                    // colour, using a Win32 colour conversion.
                    dxfSchema.Color = ColorTranslator.FromWin32((int)Geometry.ColorSchemaRilievo);
                    dxfSchema.LineType = model.LineTypes["lsDashed"];
                    foreach (string NomePunto in Schema.Punti)
                    {
                        // Find returns null when no point has this name, and reading p.x then
                        // throws; the catch turns that into the returned message and nothing is
                        // written.
                        Punto p = dati.Punti.Lista.Find(delegate(Punto p1) { return (p1.Nome == NomePunto); });
                        DxfVertex2D Vertice = new DxfVertex2D(p.x, p.y);
                        dxfSchema.Vertices.Add(Vertice);
                    }
                    // Schemes with no point names would give an empty polyline, so they are left
                    // out of the model.
                    if (dxfSchema.Vertices.Count > 0)
                        model.Entities.Add(dxfSchema);
                }
                // TRIANGOLAZIONI PUNTI FIDUCIALI
                foreach (TriangoloPF Triangolo in dati.DatiElaborazione.TriangolazioniPF)
                {
                    DxfPolyline2D dxfTriangolo = new DxfPolyline2D();
                    dxfTriangolo.Layer = lyrSchemaRilievoPF;
                    foreach (PuntoFiducialeRilevato PuntoT in Triangolo.Punti)
                    {
                        Punto p = dati.Punti.Lista.Find(delegate(Punto p1) { return (p1.Nome == PuntoT.Nome); });
                        DxfVertex2D Vertice = new DxfVertex2D(p.x, p.y);
                        dxfTriangolo.Vertices.Add(Vertice);
                    }
                    // Closing the polyline joins the last vertex back to the first, so three
                    // fiducial points draw a full triangle without repeating the first one.
                    dxfTriangolo.Closed = true;
                    if (dxfTriangolo.Vertices.Count > 0)
                        model.Entities.Add(dxfTriangolo);
                }
                // SEGMENTI STAZIONE-STAZIONE E STAZIONE-PUNTONOTO
                foreach (SegmentoOsservazioni Segmento in dati.DatiElaborazione.CollegamentiStazioneStazione)
                {
                    // Each station link becomes a separate two-vertex dashed polyline on the
                    // celerimetric sequence layer.
                    DxfPolyline2D dxfCelStaz = new DxfPolyline2D();
                    dxfCelStaz.Layer = lyrSegStaz;
                    dxfCelStaz.Color = MapWinGisIT.Support.UintToColor(Geometry.ColorSegStazioneStazione);
                    dxfCelStaz.LineType = model.LineTypes["lsDashed"];
                    Punto p1 = dati.Punti.Lista.Find(delegate(Punto p) { return (p.Nome == Segmento.PuntoInizio); });
                    Punto p2 = dati.Punti.Lista.Find(delegate(Punto p) { return (p.Nome == Segmento.PuntoFine); });
                    dxfCelStaz.Vertices.Add(new DxfVertex2D(p1.x, p1.y));
                    dxfCelStaz.Vertices.Add(new DxfVertex2D(p2.x, p2.y));
                    model.Entities.Add(dxfCelStaz);
                }
                // Links from a station to a known point use the same layer and line type as
                // station links and differ only in colour.
                foreach (SegmentoOsservazioni Segmento in dati.DatiElaborazione.CollegamentiStazionePuntoNoto)
                {
                    DxfPolyline2D dxfCelStaz = new DxfPolyline2D();
                    dxfCelStaz.Layer = lyrSegStaz;
                    dxfCelStaz.Color = MapWinGisIT.Support.UintToColor(Geometry.ColorSegStazionePtNoto);
                    dxfCelStaz.LineType = model.LineTypes["lsDashed"];
                    Punto p1 = dati.Punti.Lista.Find(delegate(Punto p) { return (p.Nome == Segmento.PuntoInizio); });
                    Punto p2 = dati.Punti.Lista.Find(delegate(Punto p) { return (p.Nome == Segmento.PuntoFine); });
                    dxfCelStaz.Vertices.Add(new DxfVertex2D(p1.x, p1.y));
                    dxfCelStaz.Vertices.Add(new DxfVertex2D(p2.x, p2.y));
                    model.Entities.Add(dxfCelStaz);
                }
                // ELLISSI ERRORI, se ci sono errori in ascissa e ordinata stampo un'ellisse, altrimenti lascio perdere il punto (non metto nessun simbolo)
                foreach (Punto p in dati.PuntiSchema.Lista)
                {
                    // The factor enlarges the major axis only; the minor axis is given as a ratio,
                    // so it scales with it. For sqmx 0.02 and sqmy 0.01 the major axis vector is
                    // (2, 0, 0) and the ratio is 0.5.
                    double scala = 100; // ingrandimento per rendere visibile l'ellisse
                    // A zero deviation on either axis means no ellipse at all, which also keeps
                    // the ratio below from dividing by zero.
                    if (p.sqmx != 0 && p.sqmy != 0)
                    {
                        Point3D centro = new Point3D(p.x, p.y, 0.0);
                        Vector3D maggiore;
                        double rapportoMinMag;
                        // The larger deviation sets the major axis direction: along X when sqmx is
                        // larger, otherwise along Y. Equal values take the Y branch with ratio 1,
                        // which draws a circle.
                        if (p.sqmx > p.sqmy)
                        {
                            maggiore = new Vector3D(p.sqmx * scala, 0.0, 0.0);
                            rapportoMinMag = p.sqmy / p.sqmx;
                        }
                        else
                        {
                            maggiore = new Vector3D(0.0, p.sqmy * scala, 0.0);
                            rapportoMinMag = p.sqmx / p.sqmy;
                        }
                        DxfEllipse dxfEllisse = new DxfEllipse(centro, maggiore, rapportoMinMag);
                        dxfEllisse.Layer = lyrEllissi;
                        model.Entities.Add(dxfEllisse);
                    }
                }
                // METTO IN ORDINE LE VIEWPORT PER MOSTRARE TUTTO
                DxfVPort vp = new DxfVPort("*ACTIVE");
                // The view is fitted to the points' extents only; polyline segments or ellipses
                // reaching outside them can fall outside the initial view.
                MapWinGIS.Extents e = dati.Punti.Extents;
                MapWinGIS.Point pc = MapWinGisIT.Support.ExtentsCenter(e);
                vp.Target = new Point3D(pc.x, pc.y, 0);
                // For extents x 0..200 and y 0..100 the target is the centre (100, 50), the height
                // is 100 and the aspect ratio is 2, so the whole area fits the view.
                vp.Height = e.yMax - e.yMin;
                vp.AspectRatio = (e.xMax - e.xMin) / (e.yMax - e.yMin);
                model.VPorts.Add(vp);

                // Nothing reaches disk until this call; if any earlier step throws, no file is
                // written by this method.
                DxfWriter.WriteDxf(FileName, model, false);
                return string.Empty;
            }
            catch (Exception e)
            {
                // Only the message is returned, so the exception type and stack trace are not
                // passed on to the caller.
                return e.Message;
            }
        }
    }
}
