// Stand-in for Wout Ware CadLib (WW.Cad.IO): DxfReader reads ASCII DXF, DxfWriter writes ASCII DXF R12 (AC1009).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.Math;

namespace WW.Cad.IO
{
    /// <summary>AutoCAD Color Index: 1-9 fixed, 10-249 24 hues x 5 values x full/half saturation, 250-255 greys.</summary>
    static class Aci
    {
        static readonly Color[] table = Build();

        static Color[] Build()
        {
            var t = new Color[256];
            int[] fixd = { 0, 0xFF0000, 0xFFFF00, 0x00FF00, 0x00FFFF, 0x0000FF, 0xFF00FF, 0xFFFFFF, 0x808080, 0xC0C0C0 };
            int[] value = { 255, 204, 153, 127, 76 }, grey = { 51, 91, 132, 173, 214, 255 };
            for (int i = 0; i < 10; i++) t[i] = Color.FromArgb(255, Color.FromArgb(fixd[i]));
            for (int i = 10; i < 250; i++)
            {
                double h = (i / 10 - 1) / 4.0, f = h - (int)h, s = i % 2 == 1 ? 0.5 : 1, v = value[i % 10 / 2];
                int V = (int)v, p = (int)(v * (1 - s)), q = (int)(v * (1 - s * f)), u = (int)(v * (1 - s * (1 - f)));
                int[] rgb = new[] { new[] { V, u, p }, new[] { q, V, p }, new[] { p, V, u }, new[] { p, q, V }, new[] { u, p, V }, new[] { V, p, q } }[(int)h];
                t[i] = Color.FromArgb(rgb[0], rgb[1], rgb[2]);
            }
            for (int i = 250; i < 256; i++) t[i] = Color.FromArgb(grey[i - 250], grey[i - 250], grey[i - 250]);
            return t;
        }

        internal static Color ToColor(int index) => table[System.Math.Abs(index) % 256];

        /// <summary>Nearest index 1-255 by RGB distance.</summary>
        internal static int FromColor(Color c) => Enumerable.Range(1, 255).OrderBy(i =>
            (table[i].R - c.R) * (table[i].R - c.R) + (table[i].G - c.G) * (table[i].G - c.G) + (table[i].B - c.B) * (table[i].B - c.B)).First();
    }

    public static class DxfReader
    {
        sealed class Rec
        {
            public string Type;
            public List<KeyValuePair<int, string>> Pairs = new List<KeyValuePair<int, string>>();
            public string S(int code) => Pairs.FirstOrDefault(p => p.Key == code).Value;
            public IEnumerable<double> All(int code) => Pairs.Where(p => p.Key == code).Select(p => Num(p.Value));
            public double D(int code) => Num(S(code) ?? "0");
            public int I(int code, int none) => S(code) == null ? none : (int)Num(S(code));
            public Point3D P(int code) => new Point3D(D(code), D(code + 10), D(code + 20));
            public Color Color(int none)
            {
                if (S(420) != null) return System.Drawing.Color.FromArgb(255, System.Drawing.Color.FromArgb(I(420, 0)));
                int aci = I(62, none);
                return aci == 0 || aci == 256 ? System.Drawing.Color.Empty : Aci.ToColor(aci);
            }
        }

        static double Num(string s) => double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
        static double Rad(double deg) => deg * System.Math.PI / 180;

        static DxfLayer Layer(DxfModel model, string name)
        {
            name = name ?? "0";
            if (!model.Layers.Contains(name)) model.Layers.Add(new DxfLayer(name));
            return model.Layers[name];
        }

        /// <summary>Reads layers and the entities POINT, LINE, ARC, CIRCLE, TEXT, POLYLINE, LWPOLYLINE, ELLIPSE; others are skipped.
        /// An entity without its own colour (BYLAYER/BYBLOCK) takes its layer's.</summary>
        public static DxfModel ReadDxf(string fileName)
        {
            byte[] bytes = File.ReadAllBytes(fileName);
            string text;
            try { text = new UTF8Encoding(false, true).GetString(bytes); }
            catch (DecoderFallbackException) { text = Encoding.GetEncoding(1252).GetString(bytes); }
            string[] lines = text.Split('\n');
            var recs = new List<Rec>();
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                // Only ASCII group pairs are parsed: a binary DXF, which CadLib also reads, makes
                // int.Parse throw here.
                int code = int.Parse(lines[i].Trim(), CultureInfo.InvariantCulture);
                string value = lines[i + 1].TrimEnd('\r');
                if (code == 0) recs.Add(new Rec { Type = value.Trim() });
                else if (recs.Count > 0) recs[recs.Count - 1].Pairs.Add(new KeyValuePair<int, string>(code, value));
            }
            var model = new DxfModel(DxfVersion.AutoCad12);
            string section = null;
            DxfPolyline2D polyline = null;
            foreach (Rec r in recs)
            {
                // Sections other than TABLES and ENTITIES are ignored, so BLOCKS content, which
                // CadLib loads into its model, is dropped, and INSERT entities fall to the default
                // case.
                if (r.Type == "SECTION") section = r.S(2)?.Trim();
                else if (r.Type == "ENDSEC") section = null;
                else if (section == "TABLES" && r.Type == "LAYER") Layer(model, r.S(2)).Color = r.Color(7);
                else if (section == "ENTITIES" && r.Type == "VERTEX") polyline?.Vertices.Add(new DxfVertex2D(r.D(10), r.D(20)));
                else if (section == "ENTITIES")
                {
                    polyline = null;
                    DxfEntity e;
                    switch (r.Type)
                    {
                        case "POINT": e = new DxfPoint(new Point2D()) { Position = r.P(10) }; break;
                        case "LINE": e = new DxfLine(new Point2D(), new Point2D()) { Start = r.P(10), End = r.P(11) }; break;
                        case "CIRCLE": e = new DxfCircle(r.P(10), r.D(40)); break;
                        case "ARC": e = new DxfArc { Center = r.P(10), Radius = r.D(40), StartAngle = Rad(r.D(50)), EndAngle = Rad(r.D(51)) }; break;
                        case "TEXT": e = new DxfText(r.S(1) ?? "", r.P(10), r.D(40)) { Rotation = Rad(r.D(50)) }; break;
                        case "POLYLINE": e = polyline = new DxfPolyline2D { Closed = (r.I(70, 0) & 1) != 0 }; break;
                        case "LWPOLYLINE":
                            var lw = new DxfLwPolyline { Closed = (r.I(70, 0) & 1) != 0 };
                            lw.Vertices.AddRange(r.All(10).Zip(r.All(20), (x, y) => new DxfLwPolyline.Vertex(x, y)));
                            e = lw; break;
                        case "ELLIPSE": e = new DxfEllipse(r.P(10), new Vector3D(r.D(11), r.D(21), r.D(31)), r.D(40)); break;
                        default: continue;
                    }
                    e.Layer = Layer(model, r.S(8));
                    e.OwnColor = r.Color(256);
                    model.Entities.Add(e);
                }
            }
            return model;
        }
    }

    public static class DxfWriter
    {
        /// <summary>Writes ASCII DXF R12: HEADER, TABLES (VPORT, LTYPE, LAYER), ENTITIES. R12 has neither LWPOLYLINE nor ELLIPSE:
        /// both are written as 2D POLYLINEs (an ellipse as 72 points). Colours go to the nearest colour index.</summary>
        public static void WriteDxf(string fileName, DxfModel model, bool binary)
        {
            // CadLib can also write binary DXF; this stub throws instead.
            if (binary) throw new NotSupportedException("Binary DXF is not supported.");
            using (var w = new StreamWriter(fileName, false, Encoding.GetEncoding(1252)) { NewLine = "\r\n" })
            {
                void G(int code, object v)
                {
                    w.WriteLine(code.ToString(CultureInfo.InvariantCulture).PadLeft(3));
                    w.WriteLine(v is double d ? d.ToString("0.0###############", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture));
                }
                void P(int code, Point3D p) { G(code, p.X); G(code + 10, p.Y); G(code + 20, p.Z); }
                string N(string name) => Regex.Replace(name, @"[^\w$-]", "_");
                void Head(DxfEntity e, string type)
                {
                    G(0, type); G(8, N(e.Layer?.Name ?? "0"));
                    if (e.LineType != null) G(6, N(e.LineType.Name));
                    if (!e.OwnColor.IsEmpty) G(62, Aci.FromColor(e.OwnColor));
                }
                void Poly(DxfEntity e, bool closed, IEnumerable<(double X, double Y)> points)
                {
                    Head(e, "POLYLINE"); G(66, 1); P(10, new Point3D()); G(70, closed ? 1 : 0);
                    foreach (var p in points) { G(0, "VERTEX"); G(8, N(e.Layer?.Name ?? "0")); P(10, new Point3D(p.X, p.Y, 0)); }
                    G(0, "SEQEND"); G(8, N(e.Layer?.Name ?? "0"));
                }
                double Deg(double rad) => rad * 180 / System.Math.PI;

                G(0, "SECTION"); G(2, "HEADER");
                G(9, "$ACADVER"); G(1, "AC" + (int)model.Version); G(9, "$DWGCODEPAGE"); G(3, "ANSI_1252");
                G(0, "ENDSEC"); G(0, "SECTION"); G(2, "TABLES");
                G(0, "TABLE"); G(2, "VPORT"); G(70, model.VPorts.Count);
                foreach (DxfVPort v in model.VPorts)
                {
                    G(0, "VPORT"); G(2, v.Name); G(70, 0); G(10, 0.0); G(20, 0.0); G(11, 1.0); G(21, 1.0); G(12, 0.0); G(22, 0.0);
                    P(16, new Point3D(0, 0, 1)); P(17, v.Target); G(40, v.Height); G(41, v.AspectRatio); G(42, 50.0);
                }
                G(0, "ENDTAB");
                var lineTypes = model.LineTypes.ToList();
                if (!model.LineTypes.Contains("CONTINUOUS")) lineTypes.Insert(0, new DxfLineType("CONTINUOUS", "Solid line", new double[0]));
                G(0, "TABLE"); G(2, "LTYPE"); G(70, lineTypes.Count);
                foreach (DxfLineType t in lineTypes)
                {
                    G(0, "LTYPE"); G(2, N(t.Name)); G(70, 0); G(3, t.Description ?? ""); G(72, 65); G(73, t.Pattern.Length); G(40, t.Pattern.Sum(System.Math.Abs));
                    foreach (double x in t.Pattern) G(49, x);
                }
                G(0, "ENDTAB");
                var layers = model.Layers.ToList();
                if (!model.Layers.Contains("0")) layers.Insert(0, new DxfLayer("0"));
                G(0, "TABLE"); G(2, "LAYER"); G(70, layers.Count);
                foreach (DxfLayer l in layers) { G(0, "LAYER"); G(2, N(l.Name)); G(70, 0); G(62, Aci.FromColor(l.Color)); G(6, "CONTINUOUS"); }
                G(0, "ENDTAB"); G(0, "ENDSEC");
                G(0, "SECTION"); G(2, "ENTITIES");
                foreach (DxfEntity e in model.Entities)
                {
                    switch (e)
                    {
                        case DxfPoint p: Head(e, "POINT"); P(10, p.Position); break;
                        case DxfLine l: Head(e, "LINE"); P(10, l.Start); P(11, l.End); break;
                        case DxfCircle c: Head(e, "CIRCLE"); P(10, c.Center); G(40, c.Radius); break;
                        case DxfArc a: Head(e, "ARC"); P(10, a.Center); G(40, a.Radius); G(50, Deg(a.StartAngle)); G(51, Deg(a.EndAngle)); break;
                        case DxfText t: Head(e, "TEXT"); P(10, t.AlignmentPoint1); G(40, t.Height); G(1, t.Text ?? ""); G(50, Deg(t.Rotation)); break;
                        case DxfPolyline2D pl: Poly(e, pl.Closed, pl.Vertices.Select(v => (v.X, v.Y))); break;
                        case DxfLwPolyline lw: Poly(e, lw.Closed, lw.Vertices.Select(v => (v.X, v.Y))); break;
                        case DxfEllipse el:
                            Vector3D m = el.MajorAxisEndPoint;
                            Poly(e, true, Enumerable.Range(0, 72).Select(k => (System.Math.Cos(k * System.Math.PI / 36), System.Math.Sin(k * System.Math.PI / 36)))
                                .Select(cs => (el.Center.X + m.X * cs.Item1 - el.AxisRatio * m.Y * cs.Item2, el.Center.Y + m.Y * cs.Item1 + el.AxisRatio * m.X * cs.Item2)));
                            break;
                    }
                }
                G(0, "ENDSEC"); G(0, "EOF");
            }
        }
    }
}
