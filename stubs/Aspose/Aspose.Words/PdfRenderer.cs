// Stand-in for Aspose.Words: a plain PDF renderer through PDFsharp (paragraphs as wrapped lines, tables as rows of cells, inline images).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using Aspose.Words.Fonts;
using Aspose.Words.Tables;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words
{
    internal class PdfRenderer
    {
        private class Tok { public string S; public XFont F; public XImage I; public double Wd, H; public bool Br, Pb; }

        private readonly Document d;
        private readonly bool full;
        private readonly PdfDocument pdf = new PdfDocument();
        private readonly Dictionary<string, XFont> fonts = new Dictionary<string, XFont>();
        private XGraphics g;
        private double pw = 595.3, ph = 841.9, ml = 72, mr = 72, mt = 72, mb = 72;

        private PdfRenderer(Document d, bool full) { this.d = d; this.full = full; }

        internal static void Save(Document d, Stream s, bool embedFullFonts)
        {
            if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new FontResolver();
            var r = new PdfRenderer(d, embedFullFonts);
            var sp = d.BodyE.Elements<W.SectionProperties>().LastOrDefault();
            var sz = sp?.GetFirstChild<W.PageSize>();
            var m = sp?.GetFirstChild<W.PageMargin>();
            if (sz?.Width != null) { r.pw = sz.Width.Value / 20.0; r.ph = sz.Height.Value / 20.0; }
            if (m != null) { r.mt = (m.Top?.Value ?? 1440) / 20.0; r.mb = (m.Bottom?.Value ?? 1440) / 20.0; r.ml = (m.Left?.Value ?? 1440) / 20.0; r.mr = (m.Right?.Value ?? 1440) / 20.0; }
            r.NewPage();
            // Only body content is laid out here: headers, footers and footnotes are never drawn,
            // and the page size and margins of the last section are used on every page, whereas
            // Aspose applies each section's own page setup.
            r.Blocks(d.BodyE.ChildElements, r.ml, r.pw - r.ml - r.mr, r.mt, true, true);
            r.g.Dispose();
            r.pdf.Save(s, false);
        }

        private double NewPage()
        {
            g?.Dispose();
            var p = pdf.AddPage();
            p.Width = XUnit.FromPoint(pw); p.Height = XUnit.FromPoint(ph);
            g = XGraphics.FromPdfPage(p);
            return mt;
        }

        /// <summary>Lays out block elements from y down; draws them when draw is set; starts new pages only when brk is set.</summary>
        private double Blocks(IEnumerable<OpenXmlElement> els, double x, double w, double y, bool draw, bool brk)
        {
            foreach (var e in els.ToList())
            {
                if (e is W.Paragraph p)
                {
                    y = Para(p, x, w, y, draw, brk);
                    if (brk && p.ParagraphProperties?.SectionProperties != null) y = NewPage();
                }
                else if (e is W.Table t) y = Table(t, x, w, y, draw, brk);
                else if (e is W.SdtBlock sb && sb.SdtContentBlock != null) y = Blocks(sb.SdtContentBlock.ChildElements, x, w, y, draw, brk);
            }
            return y;
        }

        private double Para(W.Paragraph p, double x, double w, double y, bool draw, bool brk)
        {
            var pp = p.ParagraphProperties;
            if (brk && pp?.PageBreakBefore is W.PageBreakBefore pb && (pb.Val == null || pb.Val.Value) && y > mt) y = NewPage();
            // Only spacing before and after is applied here: the paragraph's line-spacing rule and
            // its indents are ignored, so every line starts at x, unlike Aspose, which honours
            // both.
            y += Twips(pp?.SpacingBetweenLines?.Before?.Value);
            string jc = pp?.Justification?.Val?.InnerText ?? "";
            var line = new List<Tok>();
            double lw = 0;
            var mark = Font(p, null);
            void Flush()
            {
                double asc = line.Count == 0 ? mark.Size * 0.9 : line.Max(t => t.I != null ? t.H : t.F.Size * 0.9);
                double lh = Math.Max(asc, 0) + (line.Count == 0 ? mark.GetHeight() - mark.Size * 0.9 : line.Max(t => t.I != null ? 0 : t.F.GetHeight() - t.F.Size * 0.9));
                if (brk && y + lh > ph - mb && y > mt) y = NewPage();
                if (draw)
                {
                    // Only "center", "right" and "end" move a line. Justified ("both") and
                    // distributed paragraphs are drawn left-aligned here, whereas Aspose stretches
                    // those lines to the full width.
                    double used = line.Sum(t => t.Wd), cx = x + (jc == "center" ? (w - used) / 2 : jc == "right" || jc == "end" ? w - used : 0);
                    foreach (var t in line)
                    {
                        if (t.I != null) g.DrawImage(t.I, cx, y + asc - t.H, t.Wd, t.H);
                        else if (t.S.Trim().Length > 0) g.DrawString(t.S, t.F, XBrushes.Black, cx, y + asc);
                        cx += t.Wd;
                    }
                }
                y += lh;
                line.Clear(); lw = 0;
            }
            foreach (var t in Tokens(p, w))
            {
                if (t.Br || t.Pb) { Flush(); if (t.Pb && brk) y = NewPage(); continue; }
                if (lw + t.Wd > w && line.Count > 0 && t.S?.Trim() != "") Flush();
                line.Add(t); lw += t.Wd;
            }
            Flush();
            return y + Twips(pp?.SpacingBetweenLines?.After?.Value);
        }

        private static double Twips(string v) => double.TryParse(v, out double t) ? t / 20 : 0;

        private IEnumerable<Tok> Tokens(W.Paragraph p, double w)
        {
            foreach (var run in p.Descendants<W.Run>().Where(r => r.Ancestors<W.Paragraph>().First() == p))
            {
                var f = Font(p, run);
                foreach (var c in run.ChildElements)
                {
                    // A tab becomes four spaces measured in the run's font rather than a move to
                    // the next tab stop, which is how Aspose places tabbed text.
                    if (c is W.Text t)
                        foreach (var word in Regex.Split(t.Text, "(?<= )").Where(s => s.Length > 0)) yield return Text(word, f);
                    else if (c is W.TabChar) yield return Text("    ", f);
                    else if (c is W.Break b) yield return new Tok { Br = true, Pb = b.Type != null && b.Type.Value == W.BreakValues.Page };
                    else if (c is W.FieldChar fc && fc.FormFieldData?.GetFirstChild<W.CheckBox>() is W.CheckBox cb)
                        yield return Text((cb.GetFirstChild<W.Checked>()?.Val?.Value ?? cb.GetFirstChild<W.DefaultCheckBoxFormFieldState>()?.Val?.Value ?? false) ? "[X]" : "[ ]", f);
                    else if (c is W.Drawing dr && Image(dr, w) is Tok img) yield return img;
                }
            }
        }

        private Tok Text(string s, XFont f) => new Tok { S = s, F = f, Wd = g.MeasureString(s, f).Width };

        /// <summary>An inline picture at its set size, scaled down to fit the available width and page height.</summary>
        private Tok Image(W.Drawing dr, double w)
        {
            var id = dr.Descendants<A.Blip>().FirstOrDefault()?.Embed?.Value;
            var ext = dr.Descendants<DW.Extent>().FirstOrDefault();
            if (id == null || ext == null || !(d.Main.GetPartById(id) is ImagePart part)) return null;
            var bytes = part.GetStream().ReadAllBytes();
            XImage img;
            try { img = XImage.FromStream(new MemoryStream(bytes)); }
            catch (Exception)
            {
                var png = new MemoryStream();
                using (var im = System.Drawing.Image.FromStream(new MemoryStream(bytes))) im.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                png.Position = 0;
                img = XImage.FromStream(png);
            }
            double iw = ext.Cx.Value / 12700.0, ih = ext.Cy.Value / 12700.0, k = Math.Min(1, Math.Min(w / iw, (ph - mt - mb) / ih));
            return new Tok { I = img, Wd = iw * k, H = ih * k };
        }

        private double Table(W.Table t, double x, double w, double y, bool draw, bool brk)
        {
            var rows = t.Elements<W.TableRow>().ToList();
            int cols = rows.Select(r => (r.TableRowProperties?.GetFirstChild<W.GridBefore>()?.Val?.Value ?? 0) + r.Elements<W.TableCell>().Sum(CellFormat.Span)).DefaultIfEmpty(1).Max();
            var grid = CellFormat.Grid(t);
            if (grid.Length < cols || grid.Sum() <= 0) grid = Enumerable.Repeat(w / Math.Max(cols, 1), cols).ToArray();
            double k = Math.Min(1, w / grid.Sum());
            var tb = t.GetFirstChild<W.TableProperties>();
            // Borders become one 0.5 pt black rectangle around each cell whenever the table has a
            // style or any visible border. Aspose draws each side with its own width, colour and
            // style, and also paints cell shading, which is never drawn here.
            bool borders = tb?.TableStyle != null || (tb?.TableBorders?.ChildElements.Any(b => b is W.BorderType bt && bt.Val != null
                && bt.Val.Value != W.BorderValues.None && bt.Val.Value != W.BorderValues.Nil) ?? false);
            var pen = new XPen(XColors.Black, 0.5);
            foreach (var row in rows)
            {
                var cells = row.Elements<W.TableCell>().Select(c =>
                {
                    int i = CellFormat.GridIndex(c), n = CellFormat.Span(c);
                    double cx = x + grid.Take(i).Sum() * k, cw = grid.Skip(i).Take(n).Sum() * k;
                    return new { c, cx, cw, l = CellFormat.Pad(c, "left"), r = CellFormat.Pad(c, "right"), tp = CellFormat.Pad(c, "top"), bp = CellFormat.Pad(c, "bottom") };
                }).ToList();
                double h = (row.TableRowProperties?.GetFirstChild<W.TableRowHeight>()?.Val?.Value ?? 0) / 20.0;
                // A row is measured as one block and moved whole to the next page, so a row taller
                // than a page runs past the bottom margin. Aspose can break a row across pages.
                foreach (var c in cells) h = Math.Max(h, Blocks(c.c.ChildElements, c.cx + c.l, c.cw - c.l - c.r, 0, false, false) + c.tp + c.bp);
                if (brk && y + h > ph - mb && y > mt) y = NewPage();
                if (draw)
                    foreach (var c in cells)
                    {
                        Blocks(c.c.ChildElements, c.cx + c.l, c.cw - c.l - c.r, y + c.tp, true, false);
                        if (borders) g.DrawRectangle(pen, c.cx, y, c.cw, h);
                    }
                y += h;
            }
            return y;
        }

        /// <summary>Font from the document defaults, the paragraph style chain, the run style and the run's own properties.</summary>
        private XFont Font(W.Paragraph p, W.Run r)
        {
            string fam = "Arial";
            double size = 10;
            bool bold = false, italic = false;
            void Apply(OpenXmlElement rp)
            {
                if (rp == null) return;
                if (rp.GetFirstChild<W.RunFonts>()?.Ascii?.Value is string a) fam = a;
                if (double.TryParse(rp.GetFirstChild<W.FontSize>()?.Val?.Value, out double hs)) size = hs / 2;
                if (rp.GetFirstChild<W.Bold>() is W.Bold b) bold = b.Val == null || b.Val.Value;
                if (rp.GetFirstChild<W.Italic>() is W.Italic i) italic = i.Val == null || i.Val.Value;
            }
            var styles = d.Main.StyleDefinitionsPart?.Styles;
            IEnumerable<W.Style> Chain(string id, W.StyleValues type)
            {
                var st = styles?.Elements<W.Style>().FirstOrDefault(s => id != null ? s.StyleId == id : s.Type?.Value == type && s.Default?.Value == true);
                var list = new List<W.Style>();
                for (int n = 0; st != null && n < 10; n++)
                {
                    list.Insert(0, st);
                    var bid = st.BasedOn?.Val?.Value;
                    st = bid == null ? null : styles.Elements<W.Style>().FirstOrDefault(s => s.StyleId == bid);
                }
                return list;
            }
            Apply(styles?.DocDefaults?.RunPropertiesDefault?.RunPropertiesBaseStyle);
            foreach (var s in Chain(p.ParagraphProperties?.ParagraphStyleId?.Val?.Value, W.StyleValues.Paragraph)) Apply(s.StyleRunProperties);
            if (r?.RunProperties?.RunStyle?.Val?.Value is string rs) foreach (var s in Chain(rs, W.StyleValues.Character)) Apply(s.StyleRunProperties);
            Apply(r?.RunProperties);
            string key = fam + "|" + size + "|" + bold + "|" + italic;
            if (!fonts.TryGetValue(key, out var font))
                fonts[key] = font = new XFont(fam, size, (bold ? XFontStyleEx.Bold : 0) | (italic ? XFontStyleEx.Italic : 0),
                    new XPdfFontOptions(PdfFontEncoding.Unicode, full ? PdfFontEmbedding.EmbedCompleteFontFile : PdfFontEmbedding.TryComputeSubset));
            return font;
        }
    }

    /// <summary>
    /// Fonts from the FontSettings folders, then Debian's Liberation fonts. A family is matched by file name
    /// (e.g. LiberationSans-Bold.ttf); common Windows families map to their Liberation equivalents.
    /// </summary>
    internal class FontResolver : IFontResolver
    {
        private const string Liberation = "/usr/share/fonts/truetype/liberation";
        private static readonly Dictionary<string, string> Alias = new Dictionary<string, string>
        {
            ["arial"] = "liberationsans", ["helvetica"] = "liberationsans", ["calibri"] = "liberationsans", ["verdana"] = "liberationsans", ["tahoma"] = "liberationsans",
            ["timesnewroman"] = "liberationserif", ["times"] = "liberationserif", ["cambria"] = "liberationserif", ["couriernew"] = "liberationmono", ["courier"] = "liberationmono",
            ["arialnarrow"] = "liberationsansnarrow",
        };

        private static string Norm(string s) => new string(s.ToLowerInvariant().Where(char.IsLetterOrDigit).ToArray());

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            var files = FontSettings.Sources.OfType<FolderFontSource>().Where(s => Directory.Exists(s.Folder))
                .SelectMany(s => Directory.GetFiles(s.Folder, "*.*", s.ScanSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                .Concat(Directory.Exists(Liberation) ? Directory.GetFiles(Liberation) : new string[0])
                .Where(f => f.EndsWith(".ttf", StringComparison.OrdinalIgnoreCase))
                .Select(f => { var n = Path.GetFileNameWithoutExtension(f).Split('-'); return new { f, fam = Norm(n[0]), style = n.Length > 1 ? Norm(n[1]) : "regular" }; }).ToList();
            string want = Norm(familyName);
            var fam = files.Where(x => x.fam == want).ToList();
            if (fam.Count == 0 && Alias.TryGetValue(want, out string a)) fam = files.Where(x => x.fam == a).ToList();
            if (fam.Count == 0) fam = files.Where(x => x.fam == "liberationsans").ToList();
            if (fam.Count == 0) fam = files;
            string style = (bold ? "bold" : "") + (italic ? "italic" : "");
            var hit = fam.FirstOrDefault(x => x.style == (style == "" ? "regular" : style) || style == "italic" && x.style == "oblique");
            if (hit != null) return new FontResolverInfo(hit.f);
            var reg = fam.FirstOrDefault(x => x.style == "regular") ?? fam.FirstOrDefault();
            return reg == null ? null : new FontResolverInfo(reg.f, bold, italic);
        }

        public byte[] GetFont(string faceName) => File.ReadAllBytes(faceName);
    }
}
