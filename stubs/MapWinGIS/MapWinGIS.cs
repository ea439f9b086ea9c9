// Stands in for MapWinGIS (the COM types of MapWinGIS.ocx), MapWinGeoProc and MapWindow.Interfaces:
// an in-memory shapefile model; a shapefile saved by StopEditingShapes is kept per full path for reopening.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace MapWinGIS
{
    public enum ShpfileType { SHP_POINT = 1, SHP_POLYLINE = 3, SHP_POLYGON = 5 }
    public enum FieldType { STRING_FIELD, INTEGER_FIELD, DOUBLE_FIELD }
    public enum ImageType { BITMAP_FILE, ECW_FILE, JPEG_FILE, JPEG2000_FILE, TIFF_FILE, PNG_FILE }
    public enum tkCursorMode { cmZoomIn, cmZoomOut, cmPan, cmNone }
    public enum tkCursor { crsrMapDefault, crsrArrow, crsrCross }
    public enum tkLineStipple { lsNone, lsDotted, lsDashed }
    public enum tkPointType { ptDiamond, ptImageList }
    public enum tkHJustification { hjLeft, hjCenter }
    public enum tkDrawReferenceList { dlSpatiallyReferencedList }
    public enum SelectMode { INTERSECTION }
    public enum tkLockMode { lmUnlock }

    public class Point { public double x { get; set; } public double y { get; set; } }
    public class PointClass : Point { }

    public class Extents
    {
        double[] b = new double[4];
        public double xMin => b[0]; public double yMin => b[1]; public double xMax => b[2]; public double yMax => b[3];
        /// <summary>
        /// The z bounds passed in are dropped in this stub, unlike MapWinGIS, whose Extents also
        /// keeps zMin and zMax.
        /// </summary>
        public void SetBounds(double xMin, double yMin, double zMin, double xMax, double yMax, double zMax) =>
            b = new[] { Math.Min(xMin, xMax), Math.Min(yMin, yMax), Math.Max(xMin, xMax), Math.Max(yMin, yMax) };
        internal static Extents Of(IEnumerable<Point> ps)
        {
            var l = ps.ToList(); var e = new Extents();
            if (l.Count > 0) e.SetBounds(l.Min(p => p.x), l.Min(p => p.y), 0, l.Max(p => p.x), l.Max(p => p.y), 0);
            return e;
        }
    }
    public class ExtentsClass : Extents { }

    public class Shape
    {
        internal List<Point> P = new List<Point>(); internal List<int> Parts = new List<int>(); ShpfileType t;
        public string Key { get; set; } = "";
        public ShpfileType ShapeType { get => t; set => Create(value); }
        public bool Create(ShpfileType type) { t = type; P.Clear(); Parts.Clear(); Shapefile.Rev++; return true; }
        // An index past the end appends; the caller's index is left as it was.
        public bool InsertPoint(Point p, ref int PointIndex) { P.Insert(Clamp(PointIndex, P.Count), p); Shapefile.Rev++; return true; }
        public bool InsertPart(int PointIndex, ref int PartIndex) { Parts.Insert(Clamp(PartIndex, Parts.Count), PointIndex); return true; }
        public Point get_Point(int i) => i >= 0 && i < P.Count ? P[i] : null;
        internal static int Clamp(int i, int n) => i < 0 ? 0 : i > n ? n : i;
        internal IEnumerable<Point[]> Rings()
        {
            var s = Parts.Where(i => i > 0 && i < P.Count).Distinct().OrderBy(i => i).ToList(); s.Insert(0, 0);
            for (int k = 0; k < s.Count; k++) yield return P.Skip(s[k]).Take((k + 1 < s.Count ? s[k + 1] : P.Count) - s[k]).ToArray();
        }
    }
    public class ShapeClass : Shape { }

    public class Field { public string Name { get; set; } public FieldType Type { get; set; } public int Width { get; set; } public int Precision { get; set; } }

    public interface IShapefile
    {
        bool EditingShapes { get; }
        int LastErrorCode { get; }
        bool StopEditingShapes(bool ApplyChanges = true, bool StopEditShapes = true, object cBack = null);
        bool Close();
        string get_ErrorMsg(int ErrorCode);
    }

    public class Shapefile : IShapefile
    {
        class Data
        {
            public List<Shape> S = new List<Shape>(); public List<Field> F = new List<Field>(); public List<List<object>> R = new List<List<object>>();
            public Data Copy() => new Data { S = new List<Shape>(S), F = new List<Field>(F), R = R.Select(r => new List<object>(r)).ToList() };
        }
        static readonly Dictionary<string, Data> Store = new Dictionary<string, Data>();
        static readonly string[] Msg = { "No error", "Index out of bounds", "Cannot open the shapefile", "The shapefile is not in editing mode" };
        internal static int Rev;
        Data d = new Data(); int err;

        public string Filename { get; private set; } = "";
        public bool EditingShapes { get; private set; }
        public int LastErrorCode => err;
        public string get_ErrorMsg(int ErrorCode) => ErrorCode >= 0 && ErrorCode < Msg.Length ? Msg[ErrorCode] : "Error " + ErrorCode;
        public int NumShapes => d.S.Count;
        public Shape get_Shape(int i) => i >= 0 && i < d.S.Count ? d.S[i] : null;
        public Extents Extents => Extents.Of(d.S.SelectMany(s => s.P));
        bool Fail(int e) { err = e; return false; }
        bool Edit(int e = 0) => EditingShapes ? e == 0 || Fail(e) : Fail(3);

        public bool CreateNew(string ShapefileName, ShpfileType ShapefileType) { Filename = ShapefileName; d = new Data(); EditingShapes = true; Rev++; return true; }
        public bool Open(string ShapefileName, object cBack = null)
        {
            Filename = ShapefileName; EditingShapes = false; Rev++;
            try { d = Load(ShapefileName); return true; } catch { d = new Data(); return Fail(2); }
        }
        public bool Close() { d = new Data(); EditingShapes = false; Rev++; return true; }
        /// <summary>
        /// StartEditTable is ignored here, and the field and cell edits below check only
        /// EditingShapes in this stub, whereas MapWinGIS has a separate table editing mode for
        /// them.
        /// </summary>
        public bool StartEditingShapes(bool StartEditTable = true, object cBack = null) { EditingShapes = true; return true; }
        public bool StopEditingShapes(bool ApplyChanges = true, bool StopEditShapes = true, object cBack = null)
        {
            if (ApplyChanges) Store[Path.GetFullPath(Filename)] = d.Copy();
            else try { d = Load(Filename); } catch { d = new Data(); }
            if (StopEditShapes) EditingShapes = false;
            Rev++; return true;
        }
        public bool EditInsertField(Field NewField, ref int FieldIndex, object cBack = null)
        {
            if (!Edit()) return false;
            int k = Shape.Clamp(FieldIndex, d.F.Count); d.F.Insert(k, NewField); foreach (var r in d.R) r.Insert(k, null); return true;
        }
        public bool EditInsertShape(Shape Shape, ref int ShapeIndex)
        {
            if (!Edit()) return false;
            int k = Shape.Clamp(ShapeIndex, d.S.Count); d.S.Insert(k, Shape); d.R.Insert(k, d.F.Select(f => (object)null).ToList()); Rev++; return true;
        }
        public bool EditDeleteShape(int ShapeIndex)
        {
            if (!Edit(ShapeIndex < 0 || ShapeIndex >= d.S.Count ? 1 : 0)) return false;
            d.S.RemoveAt(ShapeIndex); d.R.RemoveAt(ShapeIndex); Rev++; return true;
        }
        public bool EditCellValue(int FieldIndex, int ShapeIndex, object newVal)
        {
            if (!Edit(ShapeIndex < 0 || ShapeIndex >= d.R.Count || FieldIndex < 0 || FieldIndex >= d.F.Count ? 1 : 0)) return false;
            d.R[ShapeIndex][FieldIndex] = newVal; return true;
        }
        public object get_CellValue(int FieldIndex, int ShapeIndex) =>
            ShapeIndex >= 0 && ShapeIndex < d.R.Count && FieldIndex >= 0 && FieldIndex < d.F.Count ? d.R[ShapeIndex][FieldIndex] : null;
        // Indices of the shapes whose bounds meet the box widened by Tolerance; always an array, maybe empty.
        public bool SelectShapes(Extents BoundBox, double Tolerance, SelectMode SelectMode, ref object Result)
        {
            var r = Enumerable.Range(0, d.S.Count).Where(i =>
            {
                if (d.S[i].P.Count == 0) return false;
                var e = Extents.Of(d.S[i].P);
                return e.xMin <= BoundBox.xMax + Tolerance && e.xMax >= BoundBox.xMin - Tolerance && e.yMin <= BoundBox.yMax + Tolerance && e.yMax >= BoundBox.yMin - Tolerance;
            }).ToArray();
            Result = r; return r.Length > 0;
        }

        // A saved copy of this path, else the .shp/.dbf files on disk.
        static Data Load(string f)
        {
            if (Store.TryGetValue(Path.GetFullPath(f), out var s)) return s.Copy();
            var d = new Data();
            using (var r = new BinaryReader(File.OpenRead(f)))
                for (r.BaseStream.Position = 100; r.BaseStream.Position + 12 <= r.BaseStream.Length;)
                {
                    var h = r.ReadBytes(8); long end = r.BaseStream.Position + 2L * (h[4] << 24 | h[5] << 16 | h[6] << 8 | h[7]);
                    var sh = new Shape(); int t = r.ReadInt32() % 10; sh.ShapeType = (ShpfileType)t;
                    if (t == 1) sh.P.Add(new Point { x = r.ReadDouble(), y = r.ReadDouble() });
                    else if (t == 3 || t == 5)
                    {
                        r.ReadBytes(32); int np = r.ReadInt32(), n = r.ReadInt32();
                        for (int k = 0; k < np; k++) sh.Parts.Add(r.ReadInt32());
                        for (int k = 0; k < n; k++) sh.P.Add(new Point { x = r.ReadDouble(), y = r.ReadDouble() });
                    }
                    d.S.Add(sh); r.BaseStream.Position = end;
                }
            var dbf = Path.ChangeExtension(f, ".dbf");
            if (File.Exists(dbf))
                using (var r = new BinaryReader(File.OpenRead(dbf)))
                {
                    var h = r.ReadBytes(32); int n = BitConverter.ToInt32(h, 4), hl = BitConverter.ToInt16(h, 8), rl = BitConverter.ToInt16(h, 10);
                    var enc = Encoding.GetEncoding(28591);
                    for (byte[] b; r.BaseStream.Position + 32 <= hl && (b = r.ReadBytes(32))[0] != 0x0D;)
                        d.F.Add(new Field
                        {
                            Name = enc.GetString(b, 0, 11).TrimEnd('\0', ' '), Width = b[16], Precision = b[17],
                            Type = b[11] == 'F' || b[11] == 'N' && b[17] > 0 ? FieldType.DOUBLE_FIELD : b[11] == 'N' && b[16] < 10 ? FieldType.INTEGER_FIELD : FieldType.STRING_FIELD
                        });
                    r.BaseStream.Position = hl;
                    for (int i = 0; i < n && i < d.S.Count; i++)
                    {
                        var b = r.ReadBytes(rl); int o = 1; var row = new List<object>();
                        foreach (var fd in d.F)
                        {
                            var v = enc.GetString(b, o, Math.Min(fd.Width, b.Length - o)).Trim(); o += fd.Width;
                            row.Add(fd.Type == FieldType.INTEGER_FIELD && int.TryParse(v, out var iv) ? iv
                                : fd.Type == FieldType.DOUBLE_FIELD && double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var dv) ? dv : (object)v);
                        }
                        d.R.Add(row);
                    }
                }
            while (d.R.Count < d.S.Count) d.R.Add(d.F.Select(x => (object)null).ToList());
            return d;
        }
    }
    public class ShapefileClass : Shapefile { }

    public class Image
    {
        internal Bitmap B; double x0, y0, dx = 1, dy = 1;
        public Image() { }
        internal Image(Bitmap b) { B = b; }
        public string Filename { get; private set; } = "";
        internal Extents E { get { var e = new Extents(); e.SetBounds(x0, y0, 0, x0 + B.Width * dx, y0 + B.Height * dy, 0); return e; } }
        // Placed by its world file (.jgw, .tfw, .jpgw, .wld ...) when there is one, else at 0,0 with 1 unit per pixel.
        public bool Open(string ImageFileName, ImageType fileType, bool InRam, object cBack = null)
        {
            Filename = ImageFileName;
            try
            {
                B = new Bitmap(ImageFileName);
                var x = Path.GetExtension(ImageFileName);
                var w = new[] { x.Length > 2 ? "." + x[1] + x[x.Length - 1] + "w" : ".w", x + "w", ".wld" }.Select(e => Path.ChangeExtension(ImageFileName, e)).FirstOrDefault(File.Exists);
                if (w != null)
                {
                    var v = File.ReadAllLines(w).Take(6).Select(s => double.Parse(s.Trim(), CultureInfo.InvariantCulture)).ToArray();
                    dx = v[0]; dy = -v[3]; x0 = v[4] - dx / 2; y0 = v[5] + dy / 2 - B.Height * dy;
                }
                return true;
            }
            catch { return false; }
        }
        public bool Save(string ImageFileName)
        {
            var x = Path.GetExtension(ImageFileName).ToLowerInvariant();
            try
            {
                B.Save(ImageFileName, x == ".bmp" ? ImageFormat.Bmp : x == ".jpg" || x == ".jpeg" ? ImageFormat.Jpeg : x == ".gif" ? ImageFormat.Gif
                    : x == ".tif" || x == ".tiff" ? ImageFormat.Tiff : ImageFormat.Png);
                return true;
            }
            catch { return false; }
        }
        public bool Close() { B?.Dispose(); B = null; return true; }
    }
    public class ImageClass : Image { }

    public class Utils
    {
        public double get_Perimeter(Shape Shape) => Shape.Rings().Sum(r =>
            r.Zip(r.Skip(1).Concat(Shape.ShapeType == ShpfileType.SHP_POLYGON ? r.Take(1) : r.Take(0)), (a, b) => Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y))).Sum());
    }
    public class UtilsClass : Utils { }
}

namespace MapWinGeoProc
{
    public static class Utils
    {
        // Shoelace area over all rings; holes run the other way and are subtracted.
        public static double Area(ref MapWinGIS.Shape shape) =>
            Math.Abs(shape.Rings().Sum(r => r.Zip(r.Skip(1).Concat(r.Take(1)), (a, b) => a.x * b.y - b.x * a.y).Sum())) / 2;
    }
}

namespace MapWindow.Interfaces
{
    public enum UnitOfMeasure { Meters }
}
