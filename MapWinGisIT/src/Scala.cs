using System;
using System.Drawing;

namespace MapWinGisIT
{
    /// <summary>
    /// ScaleTool: Utility per la gestione della Scala
    /// </summary>
    internal class Scala
    {
        /// <summary>
        /// Restituisce la scala
        /// </summary>
        /// <param name="Map"></param>
        /// <param name="stampa"></param>
        /// <returns></returns>
        internal static int GetScale(AxMapWinGIS.AxMap Map, bool stampa)
        {
            double wScreenPixels = Map.Width;  //-->Larghezza mappa in Pixel
            double dpi;
            if (stampa)
            {
                // Printing assumes a fixed 200 dpi instead of the display's, so the same map gives
                // a different scale for print than for screen.
                dpi = 200;
            }
            else            
                dpi = Graphics.FromHwnd(IntPtr.Zero).DpiX;//-->Ottiene DPI del Display
            double wInches = wScreenPixels / dpi;      //-->Larghezza mappa in inches
            // 0.0254 metres per inch. Example: 960 px at 96 dpi is 10 inches, 0.254 m; a 2540-unit
            // extent then gives scale 10000.
            double wMeters = wInches * 0.0254;          //--->Larghezza mappa in metri

            MapWinGIS.Extents vis = Map.Extents;
            double Wproj = vis.xMax - vis.xMin;         //-->Larghezza mappa in unità proiettuali (dovrebbero essere metri)       
            // Assumes projection units are metres; in other units the ratio is not a map scale.
            double sca = Wproj / wMeters;
            return Convert.ToInt32(sca);
        }

        /// <summary>
        /// Imposta la scala della mappa
        /// </summary>
        /// <param name="Scale"></param>
        /// <param name="Map"></param>
        /// <param name="stampa"></param>
        internal static void SetScale(int Scale, AxMapWinGIS.AxMap Map, bool stampa)
        {
            double wScreenPixels = Map.Width;  //-->Larghezza mappa in Pixel
            double dpi;
            if (stampa)
            {
                dpi = 200;
            }
            else            
                dpi = Graphics.FromHwnd(IntPtr.Zero).DpiX;//-->Ottiene gli DPI del Display
            
            double wInches = wScreenPixels / dpi;      //-->Larghezza mappa in inches
            double wMeters = wInches * 0.0254;          //--->Larghezza mappa in metri

            MapWinGIS.Extents vis = Map.Extents;
            // Inverse of GetScale: the new ground width is the physical map width times the scale
            // denominator.
            double Wproj = wMeters * Scale;
            //This is based on matching the heights and widths:
            double Hproj = Wproj * (vis.yMax - vis.yMin) / (vis.xMax - vis.xMin);

            //Get the centroid so that the scalebar shoots out from the center of the map:
            MapWinGIS.Point pt = new MapWinGIS.PointClass();
            // The new extents keep the current centre, so changing scale zooms about the middle of
            // the view.
            pt.x = (vis.xMax + vis.xMin) / 2;
            pt.y = (vis.yMax + vis.yMin) / 2;

            // Height follows the current aspect ratio, so the map is not stretched when the
            // extents are replaced.
            vis.SetBounds(
                pt.x - Wproj / 2, pt.y - Hproj / 2, 0,
                pt.x + Wproj / 2, pt.y + Hproj / 2, 0
                );
            // Assigning back is what applies the change; editing vis alone does not move the map.
            Map.Extents = vis;
        }
    }
}
