using System;
using System.Drawing;
using MapWindow.Interfaces;

namespace ZALROVEX
{
    /// <summary>
    /// Disegna la barra di scala dell'estensione corrente della mappa.
    /// </summary>
    public class ScaleBarUtility
    {
        /// <summary>
        /// Barra di lunghezza tonda (1, 2 o 5 per 10^n unità) larga al più maxWidth pixel, con la sua etichetta.
        /// </summary>
        public Image GenerateScaleBar(AxMapWinGIS.AxMap map, UnitOfMeasure mapUnits, UnitOfMeasure displayUnits, int maxWidth, Color backColor, Color foreColor)
        {
            MapWinGIS.Extents ext = map.Extents;
            double unitaPixel = (ext.xMax - ext.xMin) / Math.Max(map.Width, 1);
            double lunghezza = Math.Pow(10, Math.Floor(Math.Log10(unitaPixel * (maxWidth - 10))));
            foreach (double f in new double[] { 5, 2 })
                if (lunghezza * f / unitaPixel <= maxWidth - 10) { lunghezza *= f; break; }
            int larghezza = Math.Max(1, (int)(lunghezza / unitaPixel));
            Bitmap bmp = new Bitmap(maxWidth, 30);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Pen pen = new Pen(foreColor, 2))
            using (Brush brush = new SolidBrush(foreColor))
            using (Font font = new Font(FontFamily.GenericSansSerif, 8))
            {
                g.Clear(backColor);
                g.DrawLine(pen, 5, 24, 5 + larghezza, 24);
                g.DrawLine(pen, 5, 18, 5, 28);
                g.DrawLine(pen, 5 + larghezza, 18, 5 + larghezza, 28);
                g.DrawString(lunghezza + " m", font, brush, 5, 2);
            }
            return bmp;
        }
    }
}
