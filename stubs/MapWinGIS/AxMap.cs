// Stands in for AxMapWinGIS (the ActiveX host of the MapWinGIS map control): a plain UserControl that
// paints shapefile layers, images, labels and drawings with System.Drawing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using MapWinGIS;
using E = MapWinGIS.Extents;

namespace AxMapWinGIS
{
    public delegate void _DMapEvents_MouseMoveEventHandler(object sender, _DMapEvents_MouseMoveEvent e);
    public delegate void _DMapEvents_MouseUpEventHandler(object sender, _DMapEvents_MouseUpEvent e);
    public delegate void _DMapEvents_OnDrawBackBufferEventHandler(object sender, _DMapEvents_OnDrawBackBufferEvent e);
    // button: 1 left, 2 right, 4 middle; shift: 1 Shift, 2 Ctrl, 4 Alt.
    public class _DMapEvents_MouseMoveEvent { public short button, shift; public int x, y; public _DMapEvents_MouseMoveEvent(short button, short shift, int x, int y) { this.button = button; this.shift = shift; this.x = x; this.y = y; } }
    public class _DMapEvents_MouseUpEvent { public short button, shift; public int x, y; public _DMapEvents_MouseUpEvent(short button, short shift, int x, int y) { this.button = button; this.shift = shift; this.x = x; this.y = y; } }
    // No device context here fits an int: backBuffer is 0 (callers then draw through CreateGraphics), raised once the map is painted.
    public class _DMapEvents_OnDrawBackBufferEvent { public int backBuffer; public _DMapEvents_OnDrawBackBufferEvent(int backBuffer) { this.backBuffer = backBuffer; } }

    public class AxMap : UserControl, ISupportInitialize
    {
        class Sty { public uint? LC, PC; public tkLineStipple? LS; public float? LW, PS; public tkPointType? PT; public bool? Vis; public int? Img; }
        class Lbl { public string T; public uint C; public double X, Y, R; public tkHJustification J; }
        class Lay
        {
            public int H = -1, LabOff; public object O; public string Key = ""; public bool Vis = true, LabVis = true, Coll, Fill = true; public float Tr = 1;
            public Sty D = new Sty { LC = 0, PC = 0xFF, LS = tkLineStipple.lsNone, LW = 1, PS = 5, Vis = true, Img = 0 };
            public Dictionary<Shape, Sty> S = new Dictionary<Shape, Sty>(); public List<Lbl> L = new List<Lbl>(); public List<Bitmap> Imgs = new List<Bitmap>();
        }
        class Drw { public int H, Off; public List<Action<Graphics>> I = new List<Action<Graphics>>(); }

        readonly List<Lay> ls = new List<Lay>(); readonly List<Drw> ds = new List<Drw>();
        int nextL, nextD, rev, w = 1, h = 1; double cx, cy, u = 1; double[] req = { 0, 0, 1, 1 };
        object key; Bitmap buf; System.Drawing.Point down; Size pan; Rectangle? box; tkCursorMode cm = tkCursorMode.cmNone; tkCursor mc;

        public event EventHandler ExtentsChanged;
        public event _DMapEvents_MouseMoveEventHandler MouseMoveEvent;
        public event _DMapEvents_MouseUpEventHandler MouseUpEvent;
        public event _DMapEvents_OnDrawBackBufferEventHandler OnDrawBackBuffer;

        public AxMap() { SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true); BackColor = Color.White; }
        public void BeginInit() { }
        public void EndInit() { }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AxHost.State OcxState { get; set; }
        public int ExtentHistory { get; } = 20;
        /// <summary>
        /// Never read here: the map is always painted from the cached bitmap buf, whatever
        /// DoubleBuffer holds, while in MapWinGIS this property switches double buffering.
        /// </summary>
        public bool DoubleBuffer { get; set; }
        public bool SendOnDrawBackBuffer { get; set; }
        public bool MultilineLabels { get; set; }
        public tkCursorMode CursorMode { get => cm; set { cm = value; Cur(); } }
        public tkCursor MapCursor { get => mc; set { mc = value; Cur(); } }
        void Cur() => Cursor = mc == tkCursor.crsrArrow ? Cursors.Arrow : mc == tkCursor.crsrCross || cm == tkCursorMode.cmZoomIn || cm == tkCursorMode.cmZoomOut ? Cursors.Cross
            : cm == tkCursorMode.cmPan ? Cursors.Hand : Cursors.Default;
        /// <summary>
        /// Empty here, so locking has no effect and each change invalidates the control at once. In
        /// MapWinGIS a locked map holds off redrawing until it is unlocked.
        /// </summary>
        public void LockWindow(tkLockMode LockMode) { }
        public void Redraw() => Ch();
        void Ch() { rev++; Invalidate(); }

        // Layers: handles 0, 1, 2... in add order, never reused; position 0 is drawn first (bottom).
        Lay L(int hd) => ls.FirstOrDefault(l => l.H == hd) ?? new Lay();
        Lay W(int hd) { Ch(); return L(hd); }
        public int NumLayers => ls.Count;
        public int AddLayer(object Object, bool Visible)
        {
            var l = new Lay { H = nextL++, O = Object, Vis = Visible }; ls.Add(l); Ch();
            if (ls.Count == 1) Zoom(LayExt(l));
            return l.H;
        }
        public void RemoveLayer(int LayerHandle) { ls.Remove(L(LayerHandle)); Ch(); }
        public void RemoveAllLayers() { ls.Clear(); Ch(); }
        public int get_LayerHandle(int LayerPosition) => LayerPosition >= 0 && LayerPosition < ls.Count ? ls[LayerPosition].H : -1;
        public int get_LayerPosition(int LayerHandle) => ls.FindIndex(l => l.H == LayerHandle);
        public object get_GetObject(int LayerHandle) => L(LayerHandle).O;
        public string get_LayerKey(int LayerHandle) => L(LayerHandle).Key;
        public void set_LayerKey(int LayerHandle, string Key) => L(LayerHandle).Key = Key;
        public bool MoveLayer(int InitialPosition, int TargetPosition)
        {
            if (InitialPosition < 0 || InitialPosition >= ls.Count || TargetPosition < 0 || TargetPosition >= ls.Count) return false;
            var l = ls[InitialPosition]; ls.RemoveAt(InitialPosition); ls.Insert(TargetPosition, l); Ch(); return true;
        }
        public bool MoveLayerBottom(int InitialPosition) => MoveLayer(InitialPosition, 0);
        public void set_LayerVisible(int LayerHandle, bool v) => W(LayerHandle).Vis = v;
        public void set_LayerLabelsVisible(int LayerHandle, bool v) => W(LayerHandle).LabVis = v;
        public void set_LayerLabelsOffset(int LayerHandle, int v) => W(LayerHandle).LabOff = v;
        /// <summary>
        /// Ignored here: labels keep one size at every zoom, while MapWinGIS grows and shrinks them
        /// with the map scale when this is set.
        /// </summary>
        public void set_LayerLabelsScale(int LayerHandle, bool v) { }
        public void set_UseLabelCollision(int LayerHandle, bool v) => W(LayerHandle).Coll = v;
        public void set_ShapeLayerFillTransparency(int LayerHandle, float v) => W(LayerHandle).Tr = v;
        public void set_ShapeLayerDrawFill(int LayerHandle, bool v) => W(LayerHandle).Fill = v;
        public void set_ShapeLayerLineColor(int LayerHandle, uint v) => W(LayerHandle).D.LC = v;
        public void set_ShapeLayerLineStipple(int LayerHandle, tkLineStipple v) => W(LayerHandle).D.LS = v;
        public void set_ShapeLayerLineWidth(int LayerHandle, float v) => W(LayerHandle).D.LW = v;
        public void set_ShapeLayerPointColor(int LayerHandle, uint v) => W(LayerHandle).D.PC = v;
        public void set_ShapeLayerPointSize(int LayerHandle, float v) => W(LayerHandle).D.PS = v;
        public void set_ShapeLayerPointType(int LayerHandle, tkPointType v) => W(LayerHandle).D.PT = v;

        // Per-shape styles follow the shape object, so they move with it when shapes before it are deleted.
        Sty S(int hd, int i)
        {
            var l = W(hd); var s = (l.O as Shapefile)?.get_Shape(i);
            if (s == null) return new Sty();
            if (!l.S.TryGetValue(s, out var st)) l.S[s] = st = new Sty();
            return st;
        }
        public void set_ShapeLineColor(int LayerHandle, int Shape, uint v) => S(LayerHandle, Shape).LC = v;
        public void set_ShapeLineStipple(int LayerHandle, int Shape, tkLineStipple v) => S(LayerHandle, Shape).LS = v;
        public void set_ShapeLineWidth(int LayerHandle, int Shape, float v) => S(LayerHandle, Shape).LW = v;
        public void set_ShapePointColor(int LayerHandle, int Shape, uint v) => S(LayerHandle, Shape).PC = v;
        public void set_ShapePointSize(int LayerHandle, int Shape, float v) => S(LayerHandle, Shape).PS = v;
        public void set_ShapePointType(int LayerHandle, int Shape, tkPointType v) => S(LayerHandle, Shape).PT = v;
        public void set_ShapeVisible(int LayerHandle, int Shape, bool v) => S(LayerHandle, Shape).Vis = v;
        public void set_ShapePointImageListID(int LayerHandle, int Shape, int v) => S(LayerHandle, Shape).Img = v;
        // Returns the index of the symbol in the layer's image list; its corner colour is drawn transparent.
        public int set_UDPointImageListAdd(int LayerHandle, object newValue)
        {
            var l = W(LayerHandle); var b = (newValue as MapWinGIS.Image)?.B; Bitmap c = null;
            if (b != null) { c = new Bitmap(b); c.MakeTransparent(c.GetPixel(0, 0)); }
            l.Imgs.Add(c); return l.Imgs.Count - 1;
        }
        public void AddLabel(int LayerHandle, string Text, uint Color, double x, double y, tkHJustification hJustification) => AddLabelEx(LayerHandle, Text, Color, x, y, hJustification, 0);
        public void AddLabelEx(int LayerHandle, string Text, uint Color, double x, double y, tkHJustification hJustification, double Rotation) =>
            W(LayerHandle).L.Add(new Lbl { T = Text, C = Color, X = x, Y = y, J = hJustification, R = Rotation });

        // View: the requested extents are fitted into the control, keeping their centre and aspect.
        void Fit(double[] r, int pw, int ph)
        {
            w = Math.Max(pw, 1); h = Math.Max(ph, 1); cx = (r[0] + r[2]) / 2; cy = (r[1] + r[3]) / 2;
            u = Math.Max((r[2] - r[0]) / w, (r[3] - r[1]) / h); if (!(u > 0)) u = 1;
        }
        void Fit() => Fit(req, Width, Height);
        public E Extents
        {
            get { Fit(); var e = new E(); e.SetBounds(cx - w * u / 2, cy - h * u / 2, 0, cx + w * u / 2, cy + h * u / 2, 0); return e; }
            set { req = new[] { value.xMin, value.yMin, value.xMax, value.yMax }; Ch(); ExtentsChanged?.Invoke(this, EventArgs.Empty); }
        }
        void Set(double x0, double y0, double x1, double y1) { var e = new E(); e.SetBounds(x0, y0, 0, x1, y1, 0); Extents = e; }
        public void PixelToProj(double pixelX, double pixelY, ref double projX, ref double projY) { Fit(); projX = cx + (pixelX - w / 2.0) * u; projY = cy - (pixelY - h / 2.0) * u; }
        public void ProjToPixel(double projX, double projY, ref double pixelX, ref double pixelY) { Fit(); pixelX = (projX - cx) / u + w / 2.0; pixelY = h / 2.0 - (projY - cy) / u; }
        PointF P(double x, double y) => new PointF((float)((x - cx) / u + w / 2.0), (float)(h / 2.0 - (y - cy) / u));
        E LayExt(Lay l) => l.O is Shapefile s && s.NumShapes > 0 ? s.Extents : l.O is MapWinGIS.Image i && i.B != null ? i.E : null;
        void Zoom(E e) { if (e != null) { double px = (e.xMax - e.xMin) * 0.02, py = (e.yMax - e.yMin) * 0.02; Set(e.xMin - px, e.yMin - py, e.xMax + px, e.yMax + py); } }
        public void ZoomToLayer(int LayerHandle) => Zoom(LayExt(L(LayerHandle)));
        public void ZoomToMaxVisibleExtents()
        {
            var es = ls.Where(l => l.Vis).Select(LayExt).Where(e => e != null).ToList();
            if (es.Count > 0) { var e = new E(); e.SetBounds(es.Min(x => x.xMin), es.Min(x => x.yMin), 0, es.Max(x => x.xMax), es.Max(x => x.yMax), 0); Zoom(e); }
        }

        // Drawing layers, in map coordinates; DrawPolygon draws on the newest one.
        public int NewDrawing(tkDrawReferenceList Projection) { ds.Add(new Drw { H = nextD }); return nextD++; }
        public void ClearDrawing(int DrawHandle) { ds.RemoveAll(d => d.H == DrawHandle); Ch(); }
        public void ClearDrawings() { ds.Clear(); Ch(); }
        /// <summary>
        /// The Projection given to NewDrawing is ignored, so every drawing is placed in map
        /// coordinates through P. MapWinGIS reads the coordinates of a screen-referenced drawing
        /// list as pixels instead.
        /// </summary>
        void Dr(int hd, Action<Drw, Graphics> a) { var d = ds.FirstOrDefault(x => x.H == hd); if (d != null) { d.I.Add(g => a(d, g)); Ch(); } }
        static Color C(uint c) => ColorTranslator.FromWin32((int)c);
        public void DrawPointEx(int LayerHandle, double x, double y, int pixelSize, uint Color) =>
            Dr(LayerHandle, (d, g) => { var p = P(x, y); using (var b = new SolidBrush(C(Color))) g.FillRectangle(b, p.X - pixelSize / 2f, p.Y - pixelSize / 2f, pixelSize, pixelSize); });
        public void DrawLineEx(int LayerHandle, double x1, double y1, double x2, double y2, int pixelWidth, uint Color) =>
            Dr(LayerHandle, (d, g) => { using (var p = new Pen(C(Color), pixelWidth)) g.DrawLine(p, P(x1, y1), P(x2, y2)); });
        public void DrawCircleEx(int LayerHandle, double x, double y, double pixelRadius, uint Color, bool fill) => Dr(LayerHandle, (d, g) =>
        {
            var p = P(x, y); float r = (float)pixelRadius; var rc = new RectangleF(p.X - r, p.Y - r, 2 * r, 2 * r);
            using (var b = new SolidBrush(C(Color))) using (var pn = new Pen(b)) if (fill) g.FillEllipse(b, rc); else g.DrawEllipse(pn, rc);
        });
        public void DrawPolygon(ref object xPoints, ref object yPoints, int numPoints, uint Color, bool fill)
        {
            var xs = (double[])xPoints; var ys = (double[])yPoints;
            Dr(ds.Count > 0 ? ds[ds.Count - 1].H : -1, (d, g) =>
            {
                var pts = Enumerable.Range(0, numPoints).Select(i => P(xs[i], ys[i])).ToArray();
                using (var b = new SolidBrush(C(Color))) using (var pn = new Pen(b)) if (fill) g.FillPolygon(b, pts); else g.DrawPolygon(pn, pts);
            });
        }
        public void AddDrawingLabel(int DrawHandle, string Text, uint Color, double x, double y, tkHJustification hJustification) =>
            Dr(DrawHandle, (d, g) => Txt(g, Text, Color, P(x, y), hJustification, 0, d.Off, null));
        public void set_DrawingLabelsOffset(int DrawHandle, int v) { var d = ds.FirstOrDefault(x => x.H == DrawHandle); if (d != null) { d.Off = v; Ch(); } }

        // The layer with handle ClippingLayerNbr gives the area; the image is pWidth pixels wide.
        public object SnapShot2(int ClippingLayerNbr, double Zoom, double pWidth)
        {
            var l = ls.FirstOrDefault(x => x.H == ClippingLayerNbr); var e = l == null ? null : LayExt(l); int pw = (int)pWidth;
            if (e == null || pw <= 0 || e.xMax <= e.xMin) return null;
            int ph = (int)(pw * (e.yMax - e.yMin) / (e.xMax - e.xMin)); if (ph <= 0) return null;
            var bmp = new Bitmap(pw, ph);
            using (var g = Graphics.FromImage(bmp)) { Fit(new[] { e.xMin, e.yMin, e.xMax, e.yMax }, pw, ph); Render(g); }
            return new MapWinGIS.Image(bmp);
        }

        void Render(Graphics g)
        {
            g.Clear(BackColor); g.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (var l in ls.Where(l => l.Vis))
                if (l.O is MapWinGIS.Image im && im.B != null)
                {
                    var e = im.E; var a = P(e.xMin, e.yMax); var b = P(e.xMax, e.yMin);
                    g.DrawImage(im.B, a.X, a.Y, b.X - a.X, b.Y - a.Y);
                }
                else if (l.O is Shapefile sf)
                    for (int i = 0; i < sf.NumShapes; i++) Draw(g, l, sf.get_Shape(i));
            var taken = new List<RectangleF>();
            foreach (var l in ls.Where(l => l.Vis && l.LabVis)) foreach (var b in l.L) Txt(g, b.T, b.C, P(b.X, b.Y), b.J, b.R, l.LabOff, l.Coll ? taken : null);
            foreach (var d in ds) foreach (var a in d.I) a(g);
        }
        void Draw(Graphics g, Lay l, Shape s)
        {
            l.S.TryGetValue(s, out var o); o = o ?? new Sty(); var d = l.D;
            if ((o.Vis ?? d.Vis) == false) return;
            var ls_ = o.LS ?? d.LS;
            // Only dashed and dotted stipples get their own dash style here; every other stipple
            // is drawn as a solid line, unlike MapWinGIS, which draws its other patterns too.
            using (var pen = new Pen(C(o.LC ?? d.LC.Value), o.LW ?? d.LW.Value) { DashStyle = ls_ == tkLineStipple.lsDashed ? DashStyle.Dash : ls_ == tkLineStipple.lsDotted ? DashStyle.Dot : DashStyle.Solid })
            using (var br = new SolidBrush(C(o.PC ?? d.PC.Value)))
                if (s.ShapeType == ShpfileType.SHP_POINT)
                {
                    var pt = o.PT ?? d.PT; float z = o.PS ?? d.PS.Value; int im = o.Img ?? d.Img.Value;
                    // Only ptDiamond and ptImageList get their own symbol. Every other point type,
                    // circles included, is filled as a square of side PS, whereas MapWinGIS draws
                    // the requested shape.
                    var bm = pt == tkPointType.ptImageList && im >= 0 && im < l.Imgs.Count ? l.Imgs[im] : null;
                    foreach (var q in s.P)
                    {
                        var p = P(q.x, q.y);
                        if (bm != null) g.DrawImage(bm, p.X - bm.Width / 2f, p.Y - bm.Height / 2f, bm.Width, bm.Height);
                        else if (pt == tkPointType.ptDiamond) g.FillPolygon(br, new[] { new PointF(p.X, p.Y - z / 2), new PointF(p.X + z / 2, p.Y), new PointF(p.X, p.Y + z / 2), new PointF(p.X - z / 2, p.Y) });
                        else g.FillRectangle(br, p.X - z / 2, p.Y - z / 2, z, z);
                    }
                }
                else if (s.ShapeType == ShpfileType.SHP_POLYLINE)
                    foreach (var r in s.Rings()) { if (r.Length > 1) g.DrawLines(pen, r.Select(q => P(q.x, q.y)).ToArray()); }
                else if (s.ShapeType == ShpfileType.SHP_POLYGON)
                    using (var path = new GraphicsPath())
                    {
                        foreach (var r in s.Rings()) if (r.Length > 2) path.AddPolygon(r.Select(q => P(q.x, q.y)).ToArray());
                        // The fill colour is fixed here, and only its alpha comes from Tr clamped
                        // to 0..1 (Tr 0.5 gives alpha 127). MapWinGIS fills with the layer's
                        // ShapeLayerFillColor, which this stub has no setter for.
                        if (l.Fill) using (var f = new SolidBrush(Color.FromArgb((int)(255 * Math.Max(0, Math.Min(1, l.Tr))), Color.LightGoldenrodYellow))) g.FillPath(f, path);
                        g.DrawPath(pen, path);
                    }
        }
        // Offset moves the label down (positive) or up; with collision on, a label meeting one already drawn is left out.
        void Txt(Graphics g, string t, uint c, PointF p, tkHJustification j, double rot, int off, List<RectangleF> taken)
        {
            // Labels always use the control's Font, while MapWinGIS can give each layer its own
            // label font.
            var sz = g.MeasureString(t, Font);
            // Only hjCenter shifts the box left by half its width; hjRight is placed like hjLeft,
            // starting at the point. MapWinGIS ends right-justified text at the point.
            var r = new RectangleF(p.X - (j == tkHJustification.hjCenter ? sz.Width / 2 : 0), p.Y + off - sz.Height / 2, sz.Width, sz.Height);
            if (taken != null) { if (taken.Any(r.IntersectsWith)) return; taken.Add(r); }
            var st = g.Save(); g.TranslateTransform(p.X, p.Y); g.RotateTransform((float)-rot); g.TranslateTransform(-p.X, -p.Y);
            using (var b = new SolidBrush(C(c))) g.DrawString(t, Font, b, r.Location);
            g.Restore(st);
        }

        protected override void OnPaintBackground(PaintEventArgs e) { }
        protected override void OnPaint(PaintEventArgs e)
        {
            Fit(); var k = (Shapefile.Rev, rev, cx, cy, u, w, h);
            if (buf == null || !k.Equals(key)) { buf?.Dispose(); buf = new Bitmap(w, h); using (var g = Graphics.FromImage(buf)) Render(g); key = k; }
            if (pan != Size.Empty) e.Graphics.Clear(BackColor);
            e.Graphics.DrawImage(buf, pan.Width, pan.Height);
            if (box is Rectangle bx) e.Graphics.DrawRectangle(Pens.Black, bx);
            base.OnPaint(e);
            if (SendOnDrawBackBuffer) OnDrawBackBuffer?.Invoke(this, new _DMapEvents_OnDrawBackBufferEvent(0));
        }
        protected override void OnResize(EventArgs e) { base.OnResize(e); Invalidate(); if (Width > 0 && Height > 0) ExtentsChanged?.Invoke(this, EventArgs.Empty); }

        static short Btn(MouseButtons b) => (short)((b & MouseButtons.Left) != 0 ? 1 : (b & MouseButtons.Right) != 0 ? 2 : (b & MouseButtons.Middle) != 0 ? 4 : 0);
        static short Shift() => (short)(((ModifierKeys & Keys.Shift) != 0 ? 1 : 0) | ((ModifierKeys & Keys.Control) != 0 ? 2 : 0) | ((ModifierKeys & Keys.Alt) != 0 ? 4 : 0));
        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); down = e.Location; }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left && cm == tkCursorMode.cmPan) { pan = new Size(e.X - down.X, e.Y - down.Y); Invalidate(); }
            if (e.Button == MouseButtons.Left && cm == tkCursorMode.cmZoomIn) { box = Rectangle.FromLTRB(Math.Min(e.X, down.X), Math.Min(e.Y, down.Y), Math.Max(e.X, down.X), Math.Max(e.Y, down.Y)); Invalidate(); }
            MouseMoveEvent?.Invoke(this, new _DMapEvents_MouseMoveEvent(Btn(e.Button), Shift(), e.X, e.Y));
        }
        // Left button: pan drags the view; zoom in takes a dragged box or halves the view about the click; zoom out doubles it.
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {
                double x = 0, y = 0, x0 = 0, y0 = 0; int dx = e.X - down.X, dy = e.Y - down.Y;
                PixelToProj(e.X, e.Y, ref x, ref y); PixelToProj(down.X, down.Y, ref x0, ref y0);
                if (cm == tkCursorMode.cmPan && (dx != 0 || dy != 0)) View(cx - dx * u, cy + dy * u, 1);
                else if (cm == tkCursorMode.cmZoomIn && Math.Abs(dx) > 4 && Math.Abs(dy) > 4) Set(Math.Min(x, x0), Math.Min(y, y0), Math.Max(x, x0), Math.Max(y, y0));
                else if (cm == tkCursorMode.cmZoomIn) View(x, y, 0.5);
                else if (cm == tkCursorMode.cmZoomOut) View(x, y, 2);
            }
            pan = Size.Empty; box = null; Invalidate();
            MouseUpEvent?.Invoke(this, new _DMapEvents_MouseUpEvent(Btn(e.Button), Shift(), e.X, e.Y));
        }
        void View(double x, double y, double f) { Fit(); double hw = w * u * f / 2, hh = h * u * f / 2; Set(x - hw, y - hh, x + hw, y + hh); }
    }
}
