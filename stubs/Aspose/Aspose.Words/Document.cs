// Stand-in for Aspose.Words: the document model (nodes, sections, bookmarks) over a .docx held by DocumentFormat.OpenXml.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Aspose.Words.Reporting;
using Aspose.Words.Saving;
using Aspose.Words.Settings;
using Aspose.Words.Tables;
using A = DocumentFormat.OpenXml.Drawing;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words
{
    public enum NodeType { Paragraph, Table }
    public enum PaperSize { A3, A4 }
    public enum SectionStart { NewPage }
    public enum ParagraphAlignment { Justify }
    public enum LineSpacingRule { AtLeast }
    public enum ImportFormatMode { UseDestinationStyles }
    public enum SaveFormat { Pdf, Doc }

    public static class ControlChar { public const string PageBreak = "\f"; }

    public static class ConvertUtil { public static double PixelToPoint(double pixels) => pixels * 72 / 96; }

    public class License
    {
        public void SetLicense(string licenseName) =>
            throw new InvalidOperationException("No licence can be set: this is a stand-in for Aspose.Words and holds no licence.");
    }

    public class Node
    {
        internal OpenXmlElement E;
        internal Document D;
        internal Node() { }
        internal Node(OpenXmlElement e, Document d) { E = e; D = d; }
        public Node ParentNode => D.Wrap(E.Parent);
        public Node PreviousSibling
        {
            get
            {
                var e = E.PreviousSibling();
                while (e is W.BookmarkStart || e is W.BookmarkEnd || e is W.ProofError) e = e.PreviousSibling();
                return D.Wrap(e);
            }
        }
        public Range Range => new Range(E);
        public void Remove() { if (E.Parent != null) E.Remove(); }
        public Node GetAncestor(Type type)
        {
            for (var e = E.Parent; e != null; e = e.Parent) { var n = D.Wrap(e); if (type.IsInstanceOfType(n)) return n; }
            return null;
        }
    }

    public class Body : Node
    {
        internal Body(OpenXmlElement e, Document d) : base(e, d) { }
        public int Count => E.ChildElements.Count(c => !(c is W.SectionProperties));
        public bool HasChildNodes => Count > 0;
        public Paragraph FirstParagraph => E.Elements<W.Paragraph>().Select(p => new Paragraph(p, D)).FirstOrDefault();
    }

    public class Run : Node
    {
        internal Run(OpenXmlElement e, Document d) : base(e, d) { }
        public string Text
        {
            get => string.Concat(E.ChildElements.Select(c => c is W.Text t ? t.Text : c is W.TabChar ? "\t"
                : c is W.Break b ? (b.Type != null && b.Type.Value == W.BreakValues.Page ? ControlChar.PageBreak : "\v") : ""));
            set
            {
                foreach (var c in E.ChildElements.Where(c => c is W.Text || c is W.TabChar || c is W.Break).ToList()) c.Remove();
                foreach (var part in System.Text.RegularExpressions.Regex.Split(value ?? "", "([\t\v\f])").Where(s => s.Length > 0))
                    E.AppendChild(part == "\t" ? new W.TabChar() : part == "\v" ? new W.Break() : part == "\f" ? new W.Break { Type = W.BreakValues.Page }
                        : (OpenXmlElement)new W.Text(part) { Space = SpaceProcessingModeValues.Preserve });
            }
        }
    }

    public class Paragraph : Node
    {
        internal Paragraph(OpenXmlElement e, Document d) : base(e, d) { }
        public ParagraphFormat ParagraphFormat => new ParagraphFormat { P = (W.Paragraph)E };
        public IEnumerable<Run> Runs => E.Elements<W.Run>().Select(r => new Run(r, D)).ToList();
        public int Count => E.ChildElements.Count(c => !(c is W.ParagraphProperties));
        public bool HasChildNodes => Count > 0;
    }

    public class ParagraphFormat
    {
        internal W.Paragraph P;
        private bool pageBreakBefore;
        public bool PageBreakBefore
        {
            get => P == null ? pageBreakBefore : P.ParagraphProperties?.PageBreakBefore is W.PageBreakBefore b && (b.Val == null || b.Val.Value);
            set
            {
                if (P == null) { pageBreakBefore = value; return; }
                var pp = P.ParagraphProperties ?? P.PrependChild(new W.ParagraphProperties());
                pp.PageBreakBefore = value ? new W.PageBreakBefore() : null;
            }
        }
        public bool NoSpaceBetweenParagraphsOfSameStyle { get; set; }
        public double LineSpacing { get; set; }
        public LineSpacingRule LineSpacingRule { get; set; }
        public bool SpaceAfterAuto { get; set; }
        public bool SpaceBeforeAuto { get; set; }
        public bool WidowControl { get; set; }
        public bool KeepTogether { get; set; }
        public bool KeepWithNext { get; set; }
        public ParagraphAlignment Alignment { get; set; }
    }

    public class NodeCollection : IEnumerable<Node>
    {
        private readonly List<Node> nodes;
        internal NodeCollection(IEnumerable<Node> n) { nodes = n.ToList(); }
        public IEnumerator<Node> GetEnumerator() => nodes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => nodes.GetEnumerator();
    }

    public class Range
    {
        private readonly OpenXmlElement e;
        internal Range(OpenXmlElement e) { this.e = e; }
        public BookmarkCollection Bookmarks => new BookmarkCollection(e);
    }

    public class BookmarkCollection
    {
        private readonly OpenXmlElement e;
        internal BookmarkCollection(OpenXmlElement e) { this.e = e; }
        public Bookmark this[string name]
        {
            get
            {
                var s = e.Descendants<W.BookmarkStart>().FirstOrDefault(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase));
                return s == null ? null : new Bookmark(s);
            }
        }
        public void Remove(string name) => this[name]?.Remove();
        public void Clear()
        {
            foreach (var s in e.Descendants<W.BookmarkStart>().ToList()) new Bookmark(s).Remove();
            foreach (var x in e.Descendants<W.BookmarkEnd>().ToList()) x.Remove();
        }
    }

    public class Bookmark
    {
        private readonly W.BookmarkStart s;
        internal Bookmark(W.BookmarkStart s) { this.s = s; }
        private List<OpenXmlElement> Span()
        {
            var all = s.Ancestors().Last().Descendants().ToList();
            int a = all.IndexOf(s);
            var end = all.Skip(a).OfType<W.BookmarkEnd>().FirstOrDefault(x => x.Id?.Value == s.Id?.Value);
            return all.GetRange(a, (end == null ? a : all.IndexOf(end)) - a + 1);
        }
        public string Text
        {
            set
            {
                foreach (var r in Span().OfType<W.Run>().ToList()) if (r.Parent != null) r.Remove();
                if (!string.IsNullOrEmpty(value)) s.InsertAfterSelf(new W.Run(new W.Text(value) { Space = SpaceProcessingModeValues.Preserve }));
            }
        }
        public void Remove()
        {
            if (s.Parent == null) return;
            Span().LastOrDefault(x => x is W.BookmarkEnd)?.Remove();
            s.Remove();
        }
    }

    public class PageSetup
    {
        private readonly W.Body body;
        internal PageSetup(W.Body b) { body = b; }
        public SectionStart SectionStart { get; set; }
        public PaperSize PaperSize
        {
            set
            {
                uint w = value == PaperSize.A3 ? 16838u : 11906u, h = value == PaperSize.A3 ? 23811u : 16838u;
                var s = Size;
                bool land = s.Orient != null && s.Orient.Value == W.PageOrientationValues.Landscape;
                s.Width = land ? h : w; s.Height = land ? w : h;
            }
        }
        private W.PageSize Size
        {
            get
            {
                var sp = body.Elements<W.SectionProperties>().LastOrDefault() ?? body.AppendChild(new W.SectionProperties());
                return sp.GetFirstChild<W.PageSize>() ?? sp.PrependChild(new W.PageSize());
            }
        }
    }

    public class HeaderFooterCollection
    {
        // Headers and footers are not drawn by this stand-in's renderer, so linking them changes nothing.
        public void LinkToPrevious(bool isLinkToPrevious) { }
    }

    public class Section : Node
    {
        internal Section(W.Body e, Document d) : base(e, d) { }
        public PageSetup PageSetup => new PageSetup((W.Body)E);
        public Body Body => new Body(E, D);
        public HeaderFooterCollection HeadersFooters { get; } = new HeaderFooterCollection();
        public int Count => 1 + E.Elements<W.SectionProperties>().SelectMany(s => s.ChildElements).Count(c => c is W.HeaderReference || c is W.FooterReference);
        public new void Remove() { foreach (var c in E.ChildElements.Where(c => !(c is W.SectionProperties)).ToList()) c.Remove(); }
    }

    public class Document : Node
    {
        internal WordprocessingDocument Pkg;
        internal MainDocumentPart Main => Pkg.MainDocumentPart;
        internal W.Body BodyE => Main.Document.Body;

        public Document()
        {
            var ms = new MemoryStream();
            Pkg = WordprocessingDocument.Create(ms, WordprocessingDocumentType.Document);
            Pkg.AddMainDocumentPart().Document = new W.Document(new W.Body(new W.Paragraph()));
            Init();
        }
        public Document(string fileName) : this(new MemoryStream(File.ReadAllBytes(fileName))) { }
        public Document(Stream stream)
        {
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            ms.Position = 0;
            Pkg = WordprocessingDocument.Open(ms, true);
            Init();
        }
        private void Init()
        {
            E = Main.Document; D = this;
            MailMerge = new MailMerge(this);
            MailMerge.Simplify(E);
        }

        public MailMerge MailMerge { get; private set; }
        public MailMergeSettings MailMergeSettings { get; } = new MailMergeSettings();
        public ViewOptions ViewOptions { get; } = new ViewOptions();
        public Section FirstSection => new Section(BodyE, this);
        public Section LastSection => FirstSection;

        public void EnsureMinimum()
        {
            if (Main.Document.Body == null) Main.Document.AppendChild(new W.Body());
            if (!BodyE.Elements<W.Paragraph>().Any()) BodyE.PrependChild(new W.Paragraph());
        }

        public NodeCollection GetChildNodes(NodeType nodeType, bool isDeep)
        {
            var all = isDeep ? E.Descendants() : E.ChildElements;
            return new NodeCollection(all.Where(e => nodeType == NodeType.Table ? e is W.Table : e is W.Paragraph).Select(Wrap));
        }

        public void Save(Stream stream, SaveOptions saveOptions)
        {
            if (saveOptions.SaveFormat != SaveFormat.Pdf)
                throw new NotSupportedException("This stand-in for Aspose.Words saves PDF only, not " + saveOptions.SaveFormat + ".");
            PdfRenderer.Save(this, stream, (saveOptions as PdfSaveOptions)?.EmbedFullFonts == true);
        }

        // Layout is computed when saving, so there is no cached layout to rebuild here.
        public void UpdatePageLayout() { }

        public void AppendDocument(Document srcDoc, ImportFormatMode importFormatMode)
        {
            EnsureMinimum();
            var sp = BodyE.Elements<W.SectionProperties>().LastOrDefault();
            void Add(OpenXmlElement c) { if (sp != null) sp.InsertBeforeSelf(c); else BodyE.AppendChild(c); }
            if (BodyE.ChildElements.Any(c => !(c is W.SectionProperties)))
                Add(new W.Paragraph(new W.Run(new W.Break { Type = W.BreakValues.Page })));
            foreach (var e in srcDoc.BodyE.ChildElements.Where(x => !(x is W.SectionProperties)))
            {
                var c = e.CloneNode(true);
                foreach (var b in c.Descendants<A.Blip>().Where(b => b.Embed != null))
                    b.Embed = AddImage(((ImagePart)srcDoc.Main.GetPartById(b.Embed)).GetStream().ReadAllBytes());
                Add(c);
            }
        }

        internal string AddImage(byte[] bytes)
        {
            string type = bytes.Length > 1 && bytes[0] == 0xFF && bytes[1] == 0xD8 ? "image/jpeg" : bytes.Length > 1 && bytes[0] == 'B' && bytes[1] == 'M' ? "image/bmp"
                : bytes.Length > 1 && bytes[0] == 'G' && bytes[1] == 'I' ? "image/gif" : "image/png";
            var part = Main.AddImagePart(type);
            using (var ms = new MemoryStream(bytes)) part.FeedData(ms);
            return Main.GetIdOfPart(part);
        }

        internal Node Wrap(OpenXmlElement e) =>
            e == null ? null : e is W.Paragraph ? new Paragraph(e, this) : e is W.Table ? new Table(e, this) : e is W.TableRow ? new Row(e, this)
            : e is W.TableCell ? new Cell(e, this) : e is W.Body ? new Body(e, this) : e is W.Run ? new Run(e, this) : e == E ? this : new Node(e, this);
    }

    internal static class StreamExt
    {
        internal static byte[] ReadAllBytes(this Stream s) { using (s) using (var ms = new MemoryStream()) { s.CopyTo(ms); return ms.ToArray(); } }
    }
}

namespace Aspose.Words.Settings
{
    public enum ViewType { PageLayout }
    public class ViewOptions { public ViewType ViewType { get; set; } }
    public class MailMergeSettings { public bool DoNotSupressBlankLines { get; set; } }
}

namespace Aspose.Words.Saving
{
    public class SaveOptions
    {
        public SaveFormat SaveFormat { get; set; }
        public bool PrettyFormat { get; set; }
    }
    public class DocSaveOptions : SaveOptions { public DocSaveOptions() { SaveFormat = SaveFormat.Doc; } }
    public class PdfSaveOptions : SaveOptions
    {
        public bool EmbedFullFonts { get; set; }
        public int BookmarksOutlineLevel { get; set; }
        public int JpegQuality { get; set; } = 95;
    }
}

namespace Aspose.Words.Fields
{
    public class Field
    {
        internal W.SimpleField F;
        private readonly Document d;
        internal Field(W.SimpleField f, Document d) { F = f; this.d = d; }
        public FieldStart Start => new FieldStart((Paragraph)d.Wrap(F.Ancestors<W.Paragraph>().FirstOrDefault()));
        public void Remove() { if (F.Parent != null) F.Remove(); }
    }
    public class FieldStart
    {
        internal FieldStart(Paragraph p) { ParentParagraph = p; }
        public Paragraph ParentParagraph { get; }
    }
}

namespace Aspose.Words.Tables
{
    public class Table : Node { internal Table(OpenXmlElement e, Document d) : base(e, d) { } }

    public class Row : Node
    {
        internal Row(OpenXmlElement e, Document d) : base(e, d) { }
        public RowFormat RowFormat => new RowFormat { R = (W.TableRow)E };
    }

    public class RowFormat
    {
        internal W.TableRow R;
        public bool AllowBreakAcrossPages { get; set; }
        public bool HeadingFormat { get; set; }
        public double Height => (R?.TableRowProperties?.GetFirstChild<W.TableRowHeight>()?.Val?.Value ?? 0) / 20.0;
    }

    public class Cell : Node
    {
        internal Cell(OpenXmlElement e, Document d) : base(e, d) { }
        public CellFormat CellFormat => new CellFormat((W.TableCell)E);
        public Row ParentRow => D.Wrap(E.Parent) as Row;
    }

    public class CellFormat
    {
        private readonly W.TableCell c;
        internal CellFormat(W.TableCell c) { this.c = c; }
        private W.TableCellProperties Pr => c.TableCellProperties ?? c.PrependChild(new W.TableCellProperties());

        internal static double Pad(W.TableCell cell, string side)
        {
            string alt = side == "left" ? "start" : side == "right" ? "end" : side;
            foreach (var holder in new OpenXmlElement[] { cell.TableCellProperties?.TableCellMargin, cell.Ancestors<W.Table>().First().GetFirstChild<W.TableProperties>()?.TableCellMarginDefault })
            {
                var m = holder?.ChildElements.FirstOrDefault(x => x.LocalName == side || x.LocalName == alt);
                var w = m?.GetAttributes().FirstOrDefault(a => a.LocalName == "w").Value;
                if (w != null && double.TryParse(w, out double v)) return v / 20;
            }
            return side == "left" || side == "right" ? 5.4 : 0;
        }
        private void SetPad(string side, double v)
        {
            var mar = Pr.TableCellMargin ?? (Pr.TableCellMargin = new W.TableCellMargin());
            foreach (var x in mar.ChildElements.Where(x => x.LocalName == side || x.LocalName == (side == "left" ? "start" : "end")).ToList()) x.Remove();
            string tw = ((int)(v * 20)).ToString();
            mar.AppendChild(side == "left" ? new W.LeftMargin { Width = tw, Type = W.TableWidthUnitValues.Dxa } : side == "right" ? new W.RightMargin { Width = tw, Type = W.TableWidthUnitValues.Dxa }
                : side == "top" ? new W.TopMargin { Width = tw, Type = W.TableWidthUnitValues.Dxa } : (OpenXmlElement)new W.BottomMargin { Width = tw, Type = W.TableWidthUnitValues.Dxa });
        }
        public double LeftPadding { get => Pad(c, "left"); set => SetPad("left", value); }
        public double RightPadding { get => Pad(c, "right"); set => SetPad("right", value); }
        public double TopPadding { get => Pad(c, "top"); set => SetPad("top", value); }
        public double BottomPadding { get => Pad(c, "bottom"); set => SetPad("bottom", value); }
        public bool WrapText { get => Pr.NoWrap == null; set => Pr.NoWrap = value ? null : new W.NoWrap(); }

        /// <summary>Width from the cell's own width in twips, else from the table grid columns it spans.</summary>
        public double Width
        {
            get
            {
                var w = c.TableCellProperties?.TableCellWidth;
                if (w?.Type != null && w.Type.Value == W.TableWidthUnitValues.Dxa && double.TryParse(w.Width, out double tw)) return tw / 20;
                var grid = Grid(c.Ancestors<W.Table>().First());
                int i = GridIndex(c), n = Span(c);
                return grid.Skip(i).Take(n).Sum();
            }
        }
        internal static double[] Grid(W.Table t) =>
            t.GetFirstChild<W.TableGrid>()?.Elements<W.GridColumn>().Select(g => double.TryParse(g.Width, out double v) ? v / 20 : 0).ToArray() ?? new double[0];
        internal static int Span(W.TableCell c) => c.TableCellProperties?.GridSpan?.Val?.Value ?? 1;
        internal static int GridIndex(W.TableCell c) =>
            (((W.TableRow)c.Parent).TableRowProperties?.GetFirstChild<W.GridBefore>()?.Val?.Value ?? 0) + c.ElementsBefore().OfType<W.TableCell>().Sum(Span);
    }
}

namespace Aspose.Words.Drawing
{
    public enum ShapeType { TextBox }
    public class TextBox
    {
        public double InternalMarginTop { get; set; }
        public double InternalMarginLeft { get; set; }
        public double InternalMarginBottom { get; set; }
        public double InternalMarginRight { get; set; }
    }
    // Text boxes are not part of this stand-in's model: no node ever has a Shape ancestor, so images go into table cells.
    public class Shape : Node
    {
        private Shape() { }
        public ShapeType ShapeType { get; }
        public double Width { get; }
        public double Height { get; }
        public TextBox TextBox { get; }
    }
}

namespace Aspose.Words.Fonts
{
    public abstract class FontSourceBase { }
    public class FolderFontSource : FontSourceBase
    {
        internal readonly string Folder;
        internal readonly bool ScanSubfolders;
        public FolderFontSource(string folderPath, bool scanSubfolders)
        {
            Folder = folderPath.Replace('\\', Path.DirectorySeparatorChar);
            ScanSubfolders = scanSubfolders;
        }
    }
    public static class FontSettings
    {
        internal static FontSourceBase[] Sources = new FontSourceBase[0];
        public static FontSourceBase[] GetFontsSources() => (FontSourceBase[])Sources.Clone();
        public static void SetFontsSources(FontSourceBase[] sources) => Sources = (FontSourceBase[])sources.Clone();
    }
}
