using System;
using AxMapWinGIS;
using MapWinGIS;
using System.Collections;
using System.IO;

namespace MapWinGisIT
{
    /// <summary>
    /// Classe di supporto per le  funzioni più usate nel software
    /// </summary>
    public class Support
    {
        /// <summary>
        /// Converte il codice RGB (si intende il codice RGB come valore intero in quanto il codice restituito dalle funzioni di MapWinGis è uint) nel formato usato per le lettura
        /// </summary>
        /// <param name="R"></param>
        /// <param name="G"></param>
        /// <param name="B"></param>
        /// <returns></returns>
        public static uint RGB(Byte R, Byte G, Byte B)
        {
            // Packs colour as 0x00BBGGRR, the Win32 COLORREF order MapWinGIS uses. Example: R=255,
            // G=0, B=0 gives 255.
            return (uint)((uint)B << 16) + ((uint)G << 8) + (uint)R;
        }

        /// <summary>
        /// restituisce il codice RGB dei tre colori Rosso, Verde, Blu separati nell'array restituito
        /// </summary>
        /// <param name="Ucolor"></param>
        /// <returns></returns>
        public static int[] RGB(uint Ucolor)
        {
            int[] col = new int[3];
            // Unpacks into [R, G, B] order by subtracting out the higher bytes, the inverse of
            // RGB(R, G, B).
            col[2] = (int)Ucolor >> 16;
            col[1] = (int)((uint)Ucolor - (col[2] << 16)) >> 8;
            col[0] = (int)Ucolor - (col[2] << 16) - (col[1] << 8);
            return col;
        }

        /// <summary>
        /// trasforma un uint che rappresenta un colore in formato nativo Win32 in un c# Color
        /// </summary>
        /// <param name="Ucolor"></param>
        /// <returns></returns>
        public static System.Drawing.Color UintToColor(uint Ucolor)
        {
            return System.Drawing.ColorTranslator.FromWin32((int)Ucolor);
        }

        /// <summary>
        /// elimina uno shapefile e tutti i files associati
        /// </summary>
        /// <param name="ShapeFileName"></param>
        public static void DeleteShapeFile(string ShapeFileName)
        {           
            // All sidecar files share the base name, so only the directory and name without
            // extension are kept.
            string fileSenzaExt = Path.GetDirectoryName(ShapeFileName) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(ShapeFileName);
            string[] ext = { "dbf", "shp", "shx", "sbn", "sbx", "shp.xml"};
            foreach (string ex in ext)
            {
                string temp = fileSenzaExt + "." + ex;
                if (File.Exists(temp) == true)
                    File.Delete(temp);
            }
        }

        /// <summary>
        /// controlla se esiste uno shape file
        /// </summary>
        /// <param name="ShapeFileName"></param>
        public static bool ShapeExist(string ShapeFileName)
        {
            // The shapefile counts as present if any one of its component files exists, not only
            // the .shp.
            string[] ext = { "dbf", "shp", "shx", "sbn", "sbx", "shp.xml" };
            if (!Directory.Exists(Path.GetDirectoryName(ShapeFileName)))            
                return false;
            string fileSenzaExt = Path.GetDirectoryName(ShapeFileName) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(ShapeFileName);
            foreach (string ex in ext)
            {
                string temp = fileSenzaExt + "." + ex;
                if (File.Exists(temp) == true)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// restituisce l'handle che identifica un layer data il suo nome
        /// </summary>
        /// <returns></returns>
        public static int LayerKeyToLayerHandle(AxMap Map, string Key)
        {
            // Linear scan by key; the first match wins and -1 means no layer has that key.
            for (int i = 0; i < Map.NumLayers; i++)
            {
                if (Map.get_LayerKey(Map.get_LayerHandle(i)) == Key)
                    return Map.get_LayerHandle(i);
            }
            return -1;
        }

        //calcola l'estensione dei punti utilizzata nell'inserimento rapido dei punti
        public static Extents ExtentPunti(AxMap Map, int LayerSel)
        {
            Shapefile Punti = (Shapefile)Map.get_GetObject(LayerSel);
            Point AngoloSinB = new PointClass();
            Point AngoloDxA = new PointClass();
            // Start values for the min/max search; the max corner starting at 0 assumes positive
            // coordinates.
            AngoloSinB.x = 1e10;
            AngoloSinB.y = 1e10;
            AngoloDxA.x = 0;
            AngoloDxA.y = 0;
            for (int i = 0; i < Punti.NumShapes; i++)
            {
                // Only shapes whose attribute in field 3 is zero take part in the extent.
                if ((int)Punti.get_CellValue(3, i) == 0)
                {
                    Point Point1 = Punti.get_Shape(i).get_Point(0);
                    if (Point1.x > AngoloDxA.x) AngoloDxA.x = Point1.x;
                    if (Point1.y > AngoloDxA.y) AngoloDxA.y = Point1.y;
                    if (Point1.x < AngoloSinB.x) AngoloSinB.x = Point1.x;
                    if (Point1.y < AngoloSinB.y) AngoloSinB.y = Point1.y;
                }
            }
            Extents esteY = new ExtentsClass();
            // Pads each side by a twentieth of the span. Example: a 1000-unit wide set gets 50
            // units of margin left and right.
            double deltaX = (AngoloDxA.x - AngoloSinB.x) / 20;
            double deltaY = (AngoloDxA.y - AngoloSinB.y) / 20;
            esteY.SetBounds(AngoloSinB.x - deltaX, AngoloSinB.y - deltaY, 0,
            AngoloDxA.x + deltaX, AngoloDxA.y + deltaY, 0);
            return esteY;
        }

        //restituisce l'estensione di due layers
        public static Extents AddExtent(MapWinGIS.Extents extent1, MapWinGIS.Extents extent2)
        {
            double xMin = 0;
            double yMin = 0;
            double xMax = 0;
            double yMax = 0;
            if (extent1 != null)
            {
                xMin = extent1.xMin;
                yMin = extent1.yMin;
                xMax = extent1.xMax;
                yMax = extent1.yMax;
            }
            // A zero bound in extent1 counts as unset and is taken from extent2, so a real bound
            // of exactly 0 is overwritten; a null extent1 yields extent2 alone.
            if (xMin == 0)
                xMin = extent2.xMin;
            if (yMin == 0)
                yMin = extent2.yMin;
            if (xMax == 0)
                xMax = extent2.xMax;
            if (yMax == 0)
                yMax = extent2.yMax;
            if (extent2.xMin < xMin)
                xMin = extent2.xMin;
            if (extent2.yMin < yMin)
                yMin = extent2.yMin;
            if (extent2.xMax > xMax)
                xMax = extent2.xMax;
            if (extent2.yMax > yMax)
                yMax = extent2.yMax;

            Extents ret = new ExtentsClass();
            ret.SetBounds(xMin, yMin, 0, xMax, yMax, 0);
            return ret;
        }

        /// <summary>
        /// Restituisce il centro di un estensione
        /// </summary>
        /// <param name="extents"></param>
        /// <returns></returns>
        public static Point ExtentsCenter(Extents extents)
        {
            Point ret = new PointClass();
            ret.x = extents.xMin + (extents.xMax - extents.xMin) / 2;
            ret.y = extents.yMin + (extents.yMax - extents.yMin) / 2;
            return ret;
        }

        /// <summary>
        /// Calcola l'angolo dato dalle coordinate passate in esame.
        /// Restituisce un array in cui nel
        /// [0] è contenuto il grado dell'angolo
        /// [1] sono contenuti i minuti
        /// [2] sono contenuti i secondi
        /// [3] sono contenuti i gradi centesimali
        /// [4] l'angolo in radianti
        /// </summary>
        /// <param name="X0"></param>
        /// <param name="Y0"></param>
        /// <param name="X1"></param>
        /// <param name="Y1"></param>
        /// <param name="X2"></param>
        /// <param name="Y2"></param>
        /// <returns></returns>
        public static double[] Angle(double X0, double Y0, double X1, double Y1, double X2, double Y2)
        {
            double dista = Distance(X0, Y0, X2, Y2);
            double dist1 = Distance(X0, Y0, X1, Y1);
            double dist2 = Distance(X1, Y1, X2, Y2);

            double[] ret = new double[5];
            //calcola l'angolo in radianti
            double Angolo = Math.Acos((Math.Pow(dist1, 2) + Math.Pow(dist2, 2) - Math.Pow(dista, 2)) / (2 * dist1 * dist2));            
            //calcola gradi sessadecimali
            double grads = Angolo * 180 / Math.PI;
            // Splits degrees into degrees, minutes and seconds. Example: 30.5 degrees gives 30,
            // 30, 0.
            ret[0] = Math.Truncate(grads);
            //calcola minuti sessadecimali
            double mins = (grads - ret[0]) * 60;
            ret[1] = Math.Truncate(mins);
            //calcola secondi sessadecimali
            ret[2] = Math.Round((mins - ret[1]) * 60,2);
            //calcola gradi centesimali
            ret[3] = Math.Round(Angolo * 200 / Math.PI,3);
            //salva angolo in radianti
            ret[4] = Angolo; 

            return ret;
        }

        /// <summary>
        /// Calcola la distanza data tra due coordinate XY
        /// </summary>
        /// <param name="X1"></param>
        /// <param name="Y1"></param>
        /// <param name="X2"></param>
        /// <param name="Y2"></param>
        /// <returns></returns>
        public static double Distance(double X1, double Y1, double X2, double Y2)
        {
            return Math.Sqrt(Math.Pow(X1 - X2, 2) + Math.Pow(Y1 - Y2, 2));
        }

        /// <summary>
        /// Distanza data da un array di dati di Coordinate
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        /// <returns></returns>
        public static double Distance(ArrayList X, ArrayList Y)
        {
            double ret = 0;
            // Sums the lengths of consecutive segments of an open polyline; fewer than two points
            // give 0. Items must be boxed doubles or the casts throw.
            for (int i = 0; i < X.Count - 1; i++)
            {
                ret += Math.Sqrt(Math.Pow((double)X[i] - (double)X[i + 1], 2) + Math.Pow((double)Y[i] - (double)Y[i + 1], 2));
            }
            return ret;
        }

        /// <summary>
        /// Calcola l'area e il perimetro di un poligono definito da array di coordinate XY
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        /// <returns></returns>
        public static double[] CalcolaShape(ArrayList X, ArrayList Y)
        {
            double[] ret = new double[2];

            Shape shp = new ShapeClass();
            shp = CreateShape(X, Y);
            Utils ut = new UtilsClass();
            ret[0] = MapWinGeoProc.Utils.Area(ref shp);
            ret[1] = ut.get_Perimeter(shp);
            return ret;
        }

        /// <summary>
        /// Calcola l'area e il perimetro di un poligono definito da array di coordinate XY più le attuali coordinate del mouse
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        /// <param name="mouseX"></param>
        /// <param name="mouseY"></param>
        /// <returns></returns>
        public static double[] CalcolaShape(ArrayList X, ArrayList Y, double mouseX, double mouseY)
        {
            // The mouse point is appended only to build the shape and then removed, so the
            // caller's lists are left as they were.
            X.Add(mouseX);
            Y.Add(mouseY);
            Shape shp = new ShapeClass();
            shp = CreateShape(X, Y);
            X.RemoveAt(X.Count - 1);
            Y.RemoveAt(Y.Count - 1);
            Utils ut = new UtilsClass();
            double[] ret = new double[2];
            ret[0] = MapWinGeoProc.Utils.Area(ref shp);
            ret[1] = ut.get_Perimeter(shp);
            return ret;
        }

        /// <summary>
        /// Crea una shape di tipo Poligono
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        /// <returns></returns>
        public static Shape CreateShape(ArrayList X, ArrayList Y)
        {
            Shape shp = new ShapeClass();
            shp.Create(ShpfileType.SHP_POLYGON);
            int Parti = 0;
            int index = 0;
            // Each point goes in at the next index; the first point is then repeated to close the
            // ring, as polygon parts require. Example: 3 points give 4 vertices.
            shp.InsertPart(Parti, ref index);
            for (int i = 0; i < X.Count; i++)
            {
                Point p = new PointClass();
                p.x = (double)X[i];
                p.y = (double)Y[i];
                shp.InsertPoint(p, ref Parti);
                Parti += 1;
            }
            Point p1 = new PointClass();
            p1.x = (double)X[0];
            p1.y = (double)Y[0];
            shp.InsertPoint(p1, ref Parti);
            return shp;
        }

        /// <summary>
        /// Disegna un arco
        /// </summary>
        public static void Arc(AxMap Map, int LayerHandle, uint colore, int raggio, int centerX, int centerY, int Xmin, int Ymin, int Xmax, int Ymax)
        {
            // All four limits zero means a full circle; otherwise they give the two endpoints of
            // the arc.
            if ((Xmin != 0 || Ymin != 0 || Xmax != 0 || Ymax != 0))
            {
                // Sign of the cross product of the endpoint line and the centre; when negative the
                // endpoints are swapped so the arc is always taken on the same side.
                double DF = (((Xmax - Xmin) * (centerY - Ymin)) - ((Ymax - Ymin) * (centerX - Xmin)));
                if (DF < 0)
                {
                    int xx = Xmin, yy = Ymin;
                    Xmin = Xmax;
                    Ymin = Ymax;
                    Xmax = xx;
                    Ymax = yy;
                }
                // Endpoints are made relative to the centre so drawPixel can compare them with
                // offsets.
                Xmin = Xmin - centerX;
                Ymin = Ymin - centerY;
                Xmax = Xmax - centerX;
                Ymax = Ymax - centerY;
            }

            int x, y, d, deltaE, deltaSE;
            x = 0;
            y = raggio;
            // Midpoint circle algorithm on integers: d is the decision value, deltaE and deltaSE
            // its increments for an east or south-east step.
            d = 1 - raggio;
            deltaE = 3;
            deltaSE = 5 - (raggio << 1);
            Set8PixelLimited(Map, LayerHandle, colore, x, y, centerX, centerY, Xmin, Ymin, Xmax, Ymax);
            // Walks one octant from the top until x meets y; the other seven come from symmetry.
            while (y > x)
            {
                if (d < 0)
                {
                    d += deltaE;
                    deltaE += 2;
                    deltaSE += 2;
                    x++;
                }
                else
                {
                    d += deltaSE;
                    deltaE += 2;
                    deltaSE += 4;
                    x++;
                    y--;
                }
                Set8PixelLimited(Map, LayerHandle, colore, x, y, centerX, centerY, Xmin, Ymin, Xmax, Ymax);
            }
        }

        /// <summary>
        /// disegna i pixel dell'arco
        /// </summary>
        private static void Set8PixelLimited(AxMap Map, int LayerHandle, uint colore, int x, int y, int centerX, int centerY, int Xmin, int Ymin, int Xmax, int Ymax)
        {
            drawPixel(Map, LayerHandle, colore, x, y, centerX, centerY, Xmin, Ymin, Xmax, Ymax);
            drawPixel(Map, LayerHandle, colore, x, -y, centerX, centerY, Xmin, Ymin, Xmax, Ymax);
            drawPixel(Map, LayerHandle, colore, -x, y, centerX, centerY, Xmin, Ymin, Xmax, Ymax);
            drawPixel(Map, LayerHandle, colore, -x, -y, centerX, centerY, Xmin, Ymin, Xmax, Ymax);
            drawPixel(Map, LayerHandle, colore, y, x, centerX, centerY, Xmin, Ymin, Xmax, Ymax);
            drawPixel(Map, LayerHandle, colore, y, -x, centerX, centerY, Xmin, Ymin, Xmax, Ymax);
            drawPixel(Map, LayerHandle, colore, -y, x, centerX, centerY, Xmin, Ymin, Xmax, Ymax);
            drawPixel(Map, LayerHandle, colore, -y, -x, centerX, centerY, Xmin, Ymin, Xmax, Ymax);
        }

        /// <summary>
        /// disegna un pixel
        /// </summary>
        private static void drawPixel(AxMap Map, int LayerHandle, uint colore, int x, int y, int centerX, int centerY, int Xmin, int Ymin, int Xmax, int Ymax)
        {
            // Cross products test that the offset lies between the start and end directions; only
            // those pixels are drawn for an arc.
            int n1 = y * Xmin - x * Ymin;
            int n2 = y * Xmax - x * Ymax;
            bool cerchio = Xmin == 0 && Ymin == 0 && Xmax == 0 && Ymax == 0;
            if (cerchio || (n1 > 0 && n2 < 0))
            {
                double proj_x = 0;
                double proj_y = 0;
                // Screen pixels are turned into map coordinates because DrawPointEx draws in
                // projection units.
                Map.PixelToProj(x + centerX, y + centerY, ref proj_x, ref proj_y);
                Map.DrawPointEx(LayerHandle, proj_x, proj_y, 1, colore);
            }
        }

        /// <summary>
        /// Disegna un cerchio
        /// </summary>
        /// <param name="colore"></param>
        /// <param name="raggio"></param>
        /// <param name="center_x"></param>
        /// <param name="center_y"></param>
        public static void DrawCircle(AxMap Map, int LayerHandle, uint colore, int raggio, int centerX, int centerY)
        {
            // Zero limits make drawPixel skip the sector test and draw the whole circle.
            Arc(Map, LayerHandle, colore, raggio, centerX, centerY, 0, 0, 0, 0);
        }
    }
}
