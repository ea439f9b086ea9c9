/*
 * Runs interactive angle, distance and area measurements on the map control through its mouse-move
 * and mouse-up events. A Start method selects the tool, sets a cross cursor, creates the point
 * lists and requests a new spatially referenced drawing layer in place of the previous one, so one
 * must run before the mouse handlers touch the lists. Each mouse-up turns the click, or the
 * snapped vertex, into map coordinates, appends it, draws it and raises the matching event; a
 * right click ends distance and area runs. Each mouse-move draws a temporary GDI preview to the
 * cursor and raises live values.
 */
using System;
using System.Collections.Generic;
using AxMapWinGIS;
using MapWinGIS;
using System.Collections;
using System.Drawing;
using static MapWinGisIT.MapWinGisIT;

namespace MapWinGisIT
{
    public class Misure
    {
        #region FIELDS
        /// <summary>
        /// Riferimento all'oggetto MapWinGIS.
        /// </summary>
        private MapWinGisIT m_MapIT;

        /// <summary>
        /// Handle of the drawing layer that holds the current measurement's points, lines and
        /// polygon. A value of -1 means no layer has been created yet, so the Start methods skip
        /// clearing it.
        /// </summary>
        private int LayerMeasureHandle = -1;

        /// <summary>
        /// Colore per la misura.
        /// </summary>
        private uint MeasureColor = Support.RGB(255, 0, 0);

        /// <summary>
        /// Secondo colore per la misura.
        /// </summary>
        private uint MeasureColor2 = Support.RGB(255, 255, 0);

        /// <summary>
        /// Dimensione dei punti per la misura.
        /// </summary>
        private int MeasurePointWidth = 5;

        /// <summary>
        /// Dimensione delle linee per la misura.
        /// </summary>
        private int MeasureLineWidth = 2;

        /// <summary>
        /// Colore per la misura dinamica.
        /// </summary>
        private Color MeasureDinamicColor = Color.FromArgb(0, 0, 255);

        /// <summary>
        /// Dimensione del colore per la misura dinamica.
        /// </summary>
        private int MesaureDinamicWidth = 1;

        /// <summary>
        /// Coordinate dei vertici.
        /// </summary>
        private ArrayList PointsMeasureX;
        /// <summary>
        /// Parallel lists of boxed doubles in map units. Index i in both lists is the same vertex,
        /// so every add and clear is done on both together, and every read needs a (double) cast.
        /// They stay null until a Start method creates them.
        /// </summary>
        private ArrayList PointsMeasureY; // punti per la misura

        /// <summary>
        /// Misure Angolari in gradi primi e secondi. E in centesimali.
        /// </summary>
        private double[] angolo;

        /// <summary>
        /// Misura di distanze.
        /// </summary>
        private double distanza;

        /// <summary>
        /// Misura di distanze.
        /// </summary>
        private double distanzaMouse;

        #endregion

        #region EVENTS
        /// <summary>
        /// Evento AngleChangedEvent.
        /// </summary>
        public event AngleChangedEventHandler AngleChangedEvent;

        /// <summary>
        /// Evento DistanceChangedEvent.
        /// </summary>
        public event DistanceChangedEventHandler DistanceChangedEvent;

        /// <summary>
        /// Evento AreaChangedEvent.
        /// </summary>
        public event AreaChangedEventHandler AreaChangedEvent;
        #endregion //EVENTS

        #region COSTRUTTORE
        /// <summary>
        /// Costurttore.
        /// </summary>
        /// <param name="Map">Riferimento all'oggetto MapWindGis.</param>
        public Misure(MapWinGisIT Map)
        {
            // Keeps the owning map wrapper, whose MapMain control, selected tool, snap setting and
            // snap result are read by every handler.
            m_MapIT = Map;

            // Both handlers stay subscribed for the object's lifetime and dispatch on
            // toolSelected, so switching tools needs no re-subscription.
            m_MapIT.MapMain.MouseMoveEvent += new _DMapEvents_MouseMoveEventHandler(MapMain_MouseMoveEvent);
            m_MapIT.MapMain.MouseUpEvent += new _DMapEvents_MouseUpEventHandler(MapMain_MouseUpEvent);

        }
        #endregion

        /// <summary>
        /// Metodo per azzerare la misura.
        /// </summary>
        public void ClearMisure()
        {
            // Removes everything drawn for the current measurement and returns the map to no tool
            // and the default cursor. The point lists are left as they are; the next Start call
            // replaces them, because toolSelected is no longer a measurement tool and the
            // early-return guards do not fire.
            m_MapIT.MapMain.ClearDrawing(LayerMeasureHandle);
            m_MapIT.toolSelected = ToolsIT.Nessuno;
            m_MapIT.MapMain.MapCursor = tkCursor.crsrMapDefault;
        }

        /// <summary>
        /// Gestione dell'evento MouseMove sulla mappa.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">_DmapEvents_OnMouseMove</param>
        public void MapMain_MouseMoveEvent(object sender, AxMapWinGIS._DMapEvents_MouseMoveEvent e)
        {
            // xMap/yMap receive the cursor position in map units; the scr pairs receive the pixel
            // positions of stored vertices.
            double xMap = 0, yMap = 0, scrXtemp = 0, scrYtemp = 0, ScrXtemp2 = 0, scrYtemp2 = 0;
            m_MapIT.MapMain.PixelToProj(e.x, e.y, ref xMap, ref yMap);
            
            // While the map is in a zoom, pan or any other cursor mode, no preview is drawn.
            if (m_MapIT.MapMain.CursorMode != tkCursorMode.cmNone) return;

            // The preview is painted straight onto the control surface, not onto the measurement
            // layer, so it lasts only until the next repaint.
            System.Drawing.Graphics graph = m_MapIT.MapMain.CreateGraphics();
            Pen pen = new Pen(MeasureDinamicColor, MesaureDinamicWidth);
                       
            if (m_MapIT.toolSelected != ToolsIT.Nessuno)
            {
                if (m_MapIT.UseSnap)
                {
                    // With snapping on, the measured position jumps to the vertex found near the
                    // cursor. The preview lines below still end at the raw mouse pixel.
                    m_MapIT.Snap.SnapVertex(e.x, e.y);
                    if (m_MapIT.Snap.FoundPoint != null)
                    {
                        xMap = m_MapIT.Snap.FoundPoint.x;
                        yMap = m_MapIT.Snap.FoundPoint.y;
                    }
                }
            }

            // Exceptions raised while previewing are caught and ignored; the finally block still
            // disposes the pen and graphics.
            try
            {
                switch (m_MapIT.toolSelected)
                {
                    case ToolsIT.Snap:
                        break;
                    case ToolsIT.MisuraAngolo:
                        // The preview starts after the first click and stops once all three angle
                        // points exist.
                        if (PointsMeasureX.Count > 0)
                        {
                            if (PointsMeasureX.Count < 3)
                            {
                                // Refresh repaints the map, wiping the previous rubber band before
                                // the new one is drawn. It is skipped when the snap holds a found
                                // point.
                                if (m_MapIT.Snap.FoundPoint == null) m_MapIT.MapMain.Refresh();
                                // The last stored vertex, converted from map units to pixels, is
                                // the fixed end of the rubber band.
                                m_MapIT.MapMain.ProjToPixel(
                                   (double)PointsMeasureX[PointsMeasureX.Count - 1]
                                    ,
                                    (double)PointsMeasureY[PointsMeasureX.Count - 1]
                                    ,
                                    ref scrXtemp,
                                    ref scrYtemp);
                                graph.DrawLine(pen, (int)scrXtemp, (int)scrYtemp, e.x, e.y);
                                // This is the distance in map units from the last vertex to the
                                // cursor position, which may be snapped. The total slot of the
                                // event is 0 because angle mode keeps no running length.
                                distanzaMouse = Support.Distance(
                                    (double)PointsMeasureX[PointsMeasureX.Count - 1],
                                    (double)PointsMeasureY[PointsMeasureX.Count - 1],
                                    xMap,
                                    yMap);
                                DistanceEventArgs distanceEventArgs = new DistanceEventArgs(distanzaMouse,0);
                                if (DistanceChangedEvent != null) DistanceChangedEvent(this, distanceEventArgs);

                                // Once the first arm is fixed, the cursor acts as the third point.
                                // This gives a live angle from Support.Angle and a preview arc
                                // centred on vertex 1.
                                if (PointsMeasureX.Count == 2)
                                {
                                    angolo = new double[4];
                                    angolo = Support.Angle(
                                        (double)PointsMeasureX[0],
                                        (double)PointsMeasureY[0],
                                        (double)PointsMeasureX[1],
                                        (double)PointsMeasureY[1],
                                        xMap,
                                        yMap);
                                    // The coordinates passed here are mouse pixels, because
                                    // DrawAngleArc works entirely in screen space.
                                    DrawAngleArc(graph, (float)e.x, (float)e.y);

                                    // Slots 0 to 3 map to degrees, minutes, seconds and centesimal
                                    // value. Degrees and minutes are truncated by the int cast.
                                    AngleEventArgs angleEventArgs = new AngleEventArgs((int)angolo[0], (int)angolo[1], angolo[2], angolo[3]);
                                    if (AngleChangedEvent != null) AngleChangedEvent(this, angleEventArgs);

                                }
                            }
                        }
                        break;
                    case ToolsIT.MisuraDistanza:
                        // The preview starts after the first click and continues for every later
                        // vertex, since a distance run has no point limit.
                        if (PointsMeasureX.Count > 0)
                        {
                            if (m_MapIT.Snap.FoundPoint == null) m_MapIT.MapMain.Refresh();
                            m_MapIT.MapMain.ProjToPixel(
                                (double)PointsMeasureX[PointsMeasureX.Count - 1]
                                ,
                                (double)PointsMeasureY[PointsMeasureX.Count - 1]
                                ,
                                ref scrXtemp,
                                ref scrYtemp);
                            graph.DrawLine(pen, (int)scrXtemp, (int)scrYtemp, e.x, e.y);
                            distanzaMouse = Support.Distance(
                                (double)PointsMeasureX[PointsMeasureX.Count - 1],
                                (double)PointsMeasureY[PointsMeasureX.Count - 1],
                                xMap,
                                yMap);
                            // The total adds the pending segment to the clicked length. For
                            // example, 120 map units already clicked and a cursor 30 units from
                            // the last vertex give Distance 30 and TotalDistance 150.
                            DistanceEventArgs distanceEventArgs = new DistanceEventArgs(distanzaMouse,distanza+distanzaMouse);
                            if (DistanceChangedEvent != null) DistanceChangedEvent(this, distanceEventArgs);
                        }
                        break;
                    case ToolsIT.MisuraArea:
                        // Two preview lines are drawn, one from the last vertex and one from the
                        // first vertex to the cursor, so the shape appears closed through the
                        // cursor.
                        if (PointsMeasureX.Count > 0)
                        {
                            if (m_MapIT.Snap.FoundPoint == null) m_MapIT.MapMain.Refresh();
                            m_MapIT.MapMain.ProjToPixel(
                                (double)PointsMeasureX[PointsMeasureX.Count - 1]
                                ,
                                (double)PointsMeasureY[PointsMeasureX.Count - 1]
                                ,
                                ref scrXtemp,
                                ref scrYtemp);

                            m_MapIT.MapMain.ProjToPixel(
                                (double)PointsMeasureX[0]
                                ,
                                (double)PointsMeasureY[0]
                                ,
                                ref ScrXtemp2,
                                ref scrYtemp2);
                            graph.DrawLine(pen, (int)scrXtemp, (int)scrYtemp, e.x, e.y);
                            graph.DrawLine(pen, (int)ScrXtemp2, (int)scrYtemp2, e.x, e.y);
                            // From two stored vertices on, adding the cursor as an extra vertex
                            // gives at least three corners. Support.CalcolaShape returns area in
                            // slot 0 and perimeter in slot 1, which are read into AreaEventArgs in
                            // that order.
                            if (PointsMeasureX.Count > 1)
                            {
                                double[] area = new double[2];
                                area = Support.CalcolaShape(PointsMeasureX, PointsMeasureY, xMap, yMap);
                                AreaEventArgs areaEventArgs = new AreaEventArgs(area[0], area[1]);
                                if (AreaChangedEvent != null) AreaChangedEvent(this, areaEventArgs);
                            }
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                pen.Dispose();
                graph.Dispose();
            }
        }

        /// <summary>
        /// Gestione Evento MouseUp sulla mappa.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">_DMapEvents_OnMouseMove</param>
        public void MapMain_MouseUpEvent(object sender, AxMapWinGIS._DMapEvents_MouseUpEvent e)
        {
            // Every mouse button adds a point through the tool's Misure method. The right button
            // (button 2) additionally closes distance and area runs, after that point has been
            // added.
            switch (m_MapIT.toolSelected)
            {
                case ToolsIT.MisuraAngolo:
                    MisureAngle(e.x, e.y);
                    break;
                case ToolsIT.MisuraDistanza:
                    MisureDistance(e.x, e.y);
                    if (e.button == 2)
                    {
                        // The final total is recomputed over the whole stored polyline by
                        // Support.Distance rather than taken from the running sum. It is reported
                        // with a segment value of 0.
                        distanza = Support.Distance(PointsMeasureX,PointsMeasureY);
                        DistanceEventArgs distanceEventArgs = new DistanceEventArgs(0, distanza);
                        if (DistanceChangedEvent != null) DistanceChangedEvent(this, distanceEventArgs);
                        // Emptying the lists makes the next click start a fresh run through
                        // StartDistanceMisure, which also clears this finished drawing; until then
                        // the drawing stays visible.
                        PointsMeasureX.Clear();
                        PointsMeasureY.Clear();
                    }
                    break;
                case ToolsIT.MisuraArea:
                    MisureArea(e.x, e.y);
                    if (e.button == 2)
                    {
                        // A polygon needs at least three vertices; with fewer, the partial sketch
                        // is erased instead.
                        if (PointsMeasureX.Count > 2)
                        {
                            // Draws the closing edge from the last vertex back to the first.
                            m_MapIT.MapMain.DrawLineEx(LayerMeasureHandle, (double)PointsMeasureX[0], (double)PointsMeasureY[0], (double)PointsMeasureX[PointsMeasureX.Count - 1], (double)PointsMeasureY[PointsMeasureY.Count - 1], MeasureLineWidth, MeasureColor);
                            // The arrays get one extra slot so the ring repeats its first vertex
                            // at the end. For example, three clicks give [x0, x1, x2, x0] and a
                            // point count of 4 for DrawPolygon.
                            double[] tempX = new double[PointsMeasureX.Count + 1];
                            double[] tempY = new double[PointsMeasureY.Count + 1];
                            PointsMeasureX.CopyTo(tempX);
                            PointsMeasureY.CopyTo(tempY);
                            tempX[PointsMeasureX.Count] = (double)PointsMeasureX[0];
                            tempY[PointsMeasureY.Count] = (double)PointsMeasureY[0];
                            // DrawPolygon takes the arrays as object by reference, so they are
                            // boxed into locals first.
                            object xArray = (object)tempX;
                            object yArray = (object)tempY;
                            // The closed ring is drawn filled, using the second measurement
                            // colour.
                            m_MapIT.MapMain.DrawPolygon(ref xArray, ref yArray, PointsMeasureX.Count + 1, MeasureColor2, true);
                            double[] area = new double[2];
                            // Area and perimeter of the finished ring are computed from the stored
                            // vertices alone.
                            area = Support.CalcolaShape(PointsMeasureX, PointsMeasureY);
                            AreaEventArgs areaEventArgs = new AreaEventArgs(area[0], area[1]);
                            if (AreaChangedEvent != null) AreaChangedEvent(this, areaEventArgs);
                        }
                        else
                        {
                            m_MapIT.MapMain.ClearDrawing(LayerMeasureHandle);
                        }
                        // As with distance, empty lists make the next click begin a new area and
                        // clear this drawing.
                        PointsMeasureX.Clear();
                        PointsMeasureY.Clear();
                    }
                    break;
            }

        }

        /// <summary>
        /// Gestion delle misure angolari.
        /// </summary>
        /// <param name="pixelX">Coordinata Pixel X del punto del mouse sulla mappa.</param>
        /// <param name="pixelY">Coordinata Pixel Y del punto del mouse sulla mappa.</param>
        private void MisureAngle(double pixelX, double pixelY)
        {
            if (m_MapIT.MapMain.CursorMode != tkCursorMode.cmNone) return; 
            // After a completed angle, the next click calls StarAngleMisure, whose guard lets it
            // reset because the count is 3. This click then becomes point 0 of a new angle on a
            // fresh layer.
            if (PointsMeasureX.Count == 3) StarAngleMisure();
            
            MapWinGIS.Point P = new MapWinGIS.Point();
            // With snapping on, a click that found no snapped vertex is ignored; otherwise the
            // clicked pixel is converted to map units.
            if (m_MapIT.UseSnap)
            {
                if (m_MapIT.Snap.FoundPoint == null) return;
                P = m_MapIT.Snap.FoundPoint;
            }
            else
            {
                double xMap = 0, yMap = 0;
                m_MapIT.MapMain.PixelToProj(pixelX, pixelY, ref xMap, ref yMap);
                P.x = xMap;
                P.y = yMap;
            }

            // The point is drawn in map units on the spatially referenced layer, so it stays in
            // place when the map is zoomed or panned.
            m_MapIT.MapMain.DrawPointEx(LayerMeasureHandle, P.x, P.y, MeasurePointWidth, MeasureColor);

            // Click 1 only stores the point, and click 2 stores the vertex and draws the first
            // arm. Click 3 draws the second arm from the vertex, computes the angle, raises the
            // event and adds the arc.
            if (PointsMeasureX.Count == 0)
            {
                PointsMeasureX.Add(P.x);
                PointsMeasureY.Add(P.y);
            }
            else if (PointsMeasureX.Count == 1)
            {
                PointsMeasureX.Add(P.x);
                PointsMeasureY.Add(P.y);
                m_MapIT.MapMain.DrawLineEx(LayerMeasureHandle, (double)PointsMeasureX[0], (double)PointsMeasureY[0], (double)P.x, (double)P.y, MeasureLineWidth, MeasureColor);
            }
            else if (PointsMeasureX.Count == 2)
            {
                PointsMeasureX.Add(P.x);
                PointsMeasureY.Add(P.y);
                m_MapIT.MapMain.DrawLineEx(LayerMeasureHandle, (double)PointsMeasureX[1], (double)PointsMeasureY[1], (double)P.x, (double)P.y, MeasureLineWidth, MeasureColor);
                angolo = new double[4];
                angolo = Support.Angle(
                    (double)PointsMeasureX[0],
                    (double)PointsMeasureY[0],
                    (double)PointsMeasureX[1],
                    (double)PointsMeasureY[1],
                    (double)PointsMeasureX[2],
                    (double)PointsMeasureY[2]);
                AngleEventArgs angleEventArgs = new AngleEventArgs((int)angolo[0], (int)angolo[1], angolo[2], angolo[3]);
                if (AngleChangedEvent != null) AngleChangedEvent(this, angleEventArgs);

                // The pixel parameters are reused to hold the vertex's screen position, which is
                // the centre of the arc.
                m_MapIT.MapMain.ProjToPixel((double)PointsMeasureX[1], (double)PointsMeasureY[1], ref pixelX, ref pixelY);
                double scrXtemp1 = 0, scrYtemp1 = 0;
                m_MapIT.MapMain.ProjToPixel((double)PointsMeasureX[0], (double)PointsMeasureY[0], ref scrXtemp1,  ref scrYtemp1);
                double scrXtemp2 = 0, scrYtemp2 = 0;
                m_MapIT.MapMain.ProjToPixel((double)PointsMeasureX[2], (double)PointsMeasureY[2], ref scrXtemp2, ref scrYtemp2);

                // Support.Arc adds the arc to the drawing layer. DrawAngleArc with null graphics
                // only computes the radius: one third of the shorter pixel distance from the
                // vertex to point 0 or to point 2, or 1 if point 2 is under 5 pixels away.
                Support.Arc(
                    m_MapIT.MapMain,
                    LayerMeasureHandle,
                    MeasureColor,
                    DrawAngleArc( null,scrXtemp2, scrYtemp2),
                    (int)pixelX,
                    (int)pixelY,
                    (int)scrXtemp1,
                    (int)scrYtemp1,
                    (int)scrXtemp2,
                    (int)scrYtemp2);
            }
        }

        /// <summary>
        /// Gestion delle misure di distanza.
        /// </summary>
        /// <param name="pixelX">Coordinata Pixel X del punto del mouse sulla mappa.</param>
        /// <param name="pixelY">Coordinata Pixel Y del punto del mouse sulla mappa.</param>
        private void MisureDistance(double pixelX, double pixelY)
        {
            if (m_MapIT.MapMain.CursorMode != tkCursorMode.cmNone) return; 
            // The first click of a run resets the lists and the layer, clearing any finished
            // previous measurement.
            if (PointsMeasureX.Count == 0) StartDistanceMisure();

            MapWinGIS.Point P = new MapWinGIS.Point();
            if (m_MapIT.UseSnap)
            {
                // With snapping on and no vertex found, the click adds nothing, but a reset done
                // just before by StartDistanceMisure still stands.
                if (m_MapIT.Snap.FoundPoint == null) return;
                P = m_MapIT.Snap.FoundPoint;
            }
            else
            {
                double xMap = 0, yMap = 0;
                m_MapIT.MapMain.PixelToProj(pixelX, pixelY, ref xMap, ref yMap);
                P.x = xMap;
                P.y = yMap;
            }

            m_MapIT.MapMain.DrawPointEx(LayerMeasureHandle, P.x, P.y, MeasurePointWidth, MeasureColor);

            PointsMeasureX.Add(P.x);
            PointsMeasureY.Add(P.y);
            int pointCount = PointsMeasureX.Count;
            // Each new vertex adds its segment length to the running total. For example, segments
            // of 5 and 5 map units give totals of 0, 5 and 10 after the first three clicks.
            if (pointCount > 1)
            {
                m_MapIT.MapMain.DrawLineEx(LayerMeasureHandle, (double)PointsMeasureX[pointCount - 2], (double)PointsMeasureY[pointCount - 2], (double)P.x, (double)P.y, MeasureLineWidth, MeasureColor);
                distanza = distanza + Support.Distance((double)PointsMeasureX[pointCount - 2], (double)PointsMeasureY[pointCount - 2], P.x, P.y); 
            }
            else
            {
                // The first vertex of a run restarts the total at 0.
                distanza = 0;
            }
            // The segment slot is 0 because the clicked point closes the pending segment, and
            // TotalDistance carries the running sum.
            DistanceEventArgs distanceEventArgs = new DistanceEventArgs( 0, distanza);
            if (DistanceChangedEvent != null) DistanceChangedEvent(this,distanceEventArgs);
       }

        /// <summary>
        /// Gestini delle misure di area.
        /// </summary>
        /// <param name="pixelX">Coordinata Pixel X del punto del mouse sulla mappa.</param>
        /// <param name="pixelY">Coordinata Pixel Y del punto del mouse sulla mappa.</param>
        private void MisureArea(double pixelX, double pixelY)
        {
            if (m_MapIT.MapMain.CursorMode != tkCursorMode.cmNone) return; 
            // The first click of a run resets the lists and the layer, clearing any finished area
            // drawing.
            if (PointsMeasureX.Count == 0) StartAreaMisure();

            MapWinGIS.Point P = new MapWinGIS.Point();
            if (m_MapIT.UseSnap)
            {
                // With snapping on, a click that found no vertex adds nothing.
                if (m_MapIT.Snap.FoundPoint == null) return;
                P = m_MapIT.Snap.FoundPoint;
            }
            else
            {
                double xMap = 0, yMap = 0;
                m_MapIT.MapMain.PixelToProj(pixelX, pixelY, ref xMap, ref yMap);
                P.x = xMap;
                P.y = yMap;
            }

            m_MapIT.MapMain.DrawPointEx(LayerMeasureHandle, P.x, P.y, MeasurePointWidth, MeasureColor);

            // The first vertex is only stored, and the second draws the first edge. From the third
            // on, each click draws an edge from the previous vertex and reports area and perimeter
            // of the stored vertices.
            if (PointsMeasureX.Count == 0)
            {
                PointsMeasureX.Add(P.x);
                PointsMeasureY.Add(P.y);
            }
            else if (PointsMeasureX.Count == 1)
            {
                PointsMeasureX.Add(P.x);
                PointsMeasureY.Add(P.y);
                m_MapIT.MapMain.DrawLineEx(
                    LayerMeasureHandle,
                    (double)PointsMeasureX[0],
                    (double)PointsMeasureY[0],
                    (double)P.x,
                    (double)P.y,
                    MeasureLineWidth,
                    MeasureColor);
            }
            else if (PointsMeasureX.Count > 1)
            {
                PointsMeasureX.Add(P.x);
                PointsMeasureY.Add(P.y);
                // Count - 2 is the previous vertex, because the new one has already been appended.
                m_MapIT.MapMain.DrawLineEx(
                    LayerMeasureHandle,
                    (double)PointsMeasureX[PointsMeasureX.Count - 2],
                    (double)PointsMeasureY[PointsMeasureX.Count - 2],
                    (double)P.x,
                    (double)P.y,
                    MeasureLineWidth,
                    MeasureColor); 
                double[] area = new double[2];
                area = Support.CalcolaShape(PointsMeasureX, PointsMeasureY);
                AreaEventArgs areaEventArgs = new AreaEventArgs(area[0], area[1]);
                if (AreaChangedEvent != null) AreaChangedEvent(this, areaEventArgs);
            }
        }

        public void StarAngleMisure()
        {
            // Cursor and mode are set before the guard, so even a call that keeps the current
            // measurement puts the map back into measuring state.
            m_MapIT.MapMain.MapCursor = tkCursor.crsrCross;
            m_MapIT.MapMain.CursorMode = tkCursorMode.cmNone;
            // While the angle tool is active with fewer than three points, the existing points are
            // kept. A different tool or a completed angle starts over.
            if (this.m_MapIT.toolSelected == ToolsIT.MisuraAngolo && PointsMeasureX.Count < 3) return;

            this.m_MapIT.toolSelected = ToolsIT.MisuraAngolo;
            // Capacity 3 matches the three points of an angle.
            PointsMeasureX = new ArrayList(3);
            PointsMeasureY = new ArrayList(3);

            // Only one measurement layer exists at a time: the old one is cleared before a new one
            // is requested.
            if (LayerMeasureHandle != -1) m_MapIT.MapMain.ClearDrawing(LayerMeasureHandle);
            // The layer is spatially referenced, so everything drawn on it uses map coordinates.
            LayerMeasureHandle = m_MapIT.MapMain.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);

            // Aggiorna i campi
            if (AngleChangedEvent != null) AngleChangedEvent(this, new AngleEventArgs(0,0,0,0));
        }

        public void StartDistanceMisure()
        {
            m_MapIT.MapMain.MapCursor = tkCursor.crsrCross;
            m_MapIT.MapMain.CursorMode = tkCursorMode.cmNone;
            // A run holding exactly one point is kept. With the tool not yet active, or with any
            // other count, the lists and layer start over.
            if (m_MapIT.toolSelected == ToolsIT.MisuraDistanza && PointsMeasureX.Count == 1) return;

            m_MapIT.toolSelected = ToolsIT.MisuraDistanza;
            PointsMeasureX = new ArrayList();
            PointsMeasureY = new ArrayList();

            if (LayerMeasureHandle != -1) m_MapIT.MapMain.ClearDrawing(LayerMeasureHandle);
            LayerMeasureHandle = m_MapIT.MapMain.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);

            // Aggiorna i campi
            if (DistanceChangedEvent != null) DistanceChangedEvent(this, new DistanceEventArgs(0, 0));
        }

        public void StartAreaMisure()
        {
            m_MapIT.MapMain.MapCursor = tkCursor.crsrCross;
            m_MapIT.MapMain.CursorMode = tkCursorMode.cmNone;
            // A run holding exactly one point is kept. With the tool not yet active, or with any
            // other count, the lists and layer start over.
            if (m_MapIT.toolSelected == ToolsIT.MisuraArea && PointsMeasureX.Count == 1) return;

            m_MapIT.toolSelected = ToolsIT.MisuraArea;
            PointsMeasureX = new ArrayList();
            PointsMeasureY = new ArrayList();

            if (LayerMeasureHandle != -1) m_MapIT.MapMain.ClearDrawing(LayerMeasureHandle);
            LayerMeasureHandle = m_MapIT.MapMain.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);

            // Aggiorna i campi
            if (AreaChangedEvent != null) AreaChangedEvent(this, new AreaEventArgs(0, 0));
        }

        /// <summary>
        /// Returns the pixel radius of the arc marking the angle at vertex 1, and draws that arc
        /// when a Graphics is given. The radius is one third of the shorter of two pixel distances
        /// from the vertex: to point 0 and to the given pixel. For example, 90 and 60 pixels give
        /// 20. When the given pixel is under 5 pixels from the vertex, it returns 1 and draws
        /// nothing.
        /// </summary>
        private int DrawAngleArc(Graphics gr, double pixelXC, double pixelYC)
        {
            //pixelXC sui canvas è diverso da pixelX sul map
            double scrXtemp2 = 0, scrYtemp2 = 0;
            m_MapIT.MapMain.ProjToPixel((double)PointsMeasureX[1], (double)PointsMeasureY[1], ref scrXtemp2 , ref scrYtemp2);
            double scrXtemp1 = 0, scrYtemp1 = 0; 
            m_MapIT.MapMain.ProjToPixel((double)PointsMeasureX[0], (double)PointsMeasureY[0], ref scrXtemp1, ref scrYtemp1);
            double ScrDistance = Support.Distance(scrXtemp2, scrYtemp2, scrXtemp1, scrYtemp1);
            double MouseDistance = Support.Distance(scrXtemp2, scrYtemp2, pixelXC, pixelYC);
            double Radius = ScrDistance;
            if (MouseDistance < Radius) Radius = MouseDistance;
            if (MouseDistance < 5) return 1;
            Radius /= 3;
                     
            if (gr != null)
            {
              // Both directions are shifted so the vertex becomes the origin, as CalculateAngle
              // expects.
              scrXtemp1 -= scrXtemp2;
              scrYtemp1 -= scrYtemp2;
              pixelXC -= scrXtemp2;
              pixelYC -= scrYtemp2;
                
              // CalculateAngle gives a counter-clockwise angle with y up; subtracting from 360
              // turns it into the clockwise screen angle that Graphics.DrawArc uses.
              double Start = CalculateAngle(pixelXC, pixelYC,MouseDistance);
                Start = 360 - Start;
                double End = CalculateAngle(scrXtemp1, scrYtemp1,ScrDistance);
                End = 360 - End;
                // Sweep is normalised to 0–360, and if it is over 180 the arc starts from the
                // other arm, so the drawn sweep is at most 180. For example, Start 330 and End 270
                // give -60, then 300, so Start becomes 270 and Sweep 60.
                double Sweep = End-Start;
                if (Sweep < 0) Sweep = 360 + Sweep;
                if (Sweep > 180)
                {
                    Start = End;
                    Sweep = 360 - Sweep;
                }
                
                // This is the top-left corner of the square that bounds a circle of this radius
                // centred on the vertex.
                int XArc = (int)Math.Round(scrXtemp2 - Radius, 0);
                int YArc = (int)Math.Round(scrYtemp2 - Radius, 0);
                using (Pen pen = new Pen(MeasureDinamicColor, MesaureDinamicWidth))
                    gr.DrawArc(pen, XArc, YArc, (int)Radius * 2, (int)Radius * 2, (int)Start, (int)Sweep);
            }
            return (int)Radius;
        }

        /// <summary>
        /// Returns the direction of (X, Y) from the origin in degrees, counter-clockwise with y up,
        /// given the vector's length as Radius. Acos yields 0–180, and a point below the origin on
        /// screen (Y &gt; 0, X non-zero) is mirrored to 360 minus that value. For example, (1, 1)
        /// with Radius √2 gives 45, then 315. A ratio outside the domain of acos, such as one from
        /// a zero Radius, gives NaN, and the method returns 0.
        /// </summary>
        private double CalculateAngle(double X, double Y,double Radius)
        {
            double Angle = Math.Acos(X / Radius);
            if (double.IsNaN(Angle)) return 0;
            Angle = Angle * 180 / Math.PI;
            if (Y > 0 && X > 0) Angle = 360 - Angle;
            if (Y > 0 && X < 0) Angle = 360 - Angle;
            
            return Angle;
        }
    }
}
