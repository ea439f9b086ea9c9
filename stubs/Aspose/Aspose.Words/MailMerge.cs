// Stand-in for Aspose.Words: mail merge with regions (TableStart:X/TableEnd:X over paragraphs or table rows) and DocumentBuilder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using Aspose.Words.Fields;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words.Reporting
{
    public interface IMailMergeDataSource
    {
        string TableName { get; }
        bool MoveNext();
        bool GetValue(string fieldName, out object fieldValue);
        IMailMergeDataSource GetChildDataSource(string tableName);
    }

    public interface IMailMergeDataSourceRoot { IMailMergeDataSource GetDataSource(string tableName); }

    public interface IFieldMergingCallback
    {
        void FieldMerging(FieldMergingArgs args);
        void ImageFieldMerging(ImageFieldMergingArgs args);
    }

    [Flags]
    public enum MailMergeCleanupOptions { RemoveEmptyParagraphs = 1, RemoveUnusedRegions = 2, RemoveUnusedFields = 4, RemoveContainingFields = 8 }

    public class FieldMergingArgs
    {
        internal FieldMergingArgs(Document d, string docName, string name, Field f, object v) { Document = d; DocumentFieldName = docName; FieldName = name; Field = f; FieldValue = v; }
        public Document Document { get; }
        public string DocumentFieldName { get; }
        public string FieldName { get; }
        public Field Field { get; }
        public object FieldValue { get; set; }
    }

    public class ImageFieldMergingArgs : FieldMergingArgs
    {
        internal ImageFieldMergingArgs(Document d, string docName, string name, Field f, object v) : base(d, docName, name, f, v) { }
    }

    public class MailMerge
    {
        private readonly Document d;
        private HashSet<OpenXmlElement> skip, unused;
        private HashSet<W.Paragraph> touched;
        internal MailMerge(Document d) { this.d = d; }

        public IFieldMergingCallback FieldMergingCallback { get; set; }
        public MailMergeCleanupOptions CleanupOptions { get; set; }
        private bool Has(MailMergeCleanupOptions o) => (CleanupOptions & o) != 0;

        /// <summary>
        /// Each region asks the root (top level) or its parent's record (nested) for a source and repeats once per record.
        /// GetValue false leaves the field unmerged; the callbacks still see it, with a null value.
        /// </summary>
        public void ExecuteWithRegions(IMailMergeDataSourceRoot dataSourceRoot)
        {
            skip = new HashSet<OpenXmlElement>(); unused = new HashSet<OpenXmlElement>(); touched = new HashSet<W.Paragraph>();
            Merge(new List<OpenXmlElement> { d.BodyE }, null, dataSourceRoot);
            if (Has(MailMergeCleanupOptions.RemoveUnusedFields)) foreach (var f in unused) Drop(f);
            if (Has(MailMergeCleanupOptions.RemoveEmptyParagraphs))
                foreach (var p in touched.Where(p => p != null && Attached(p) && !(p.Parent is W.TableCell && p.Parent.Elements<W.Paragraph>().Count() == 1)))
                    if (!p.Descendants().Any(x => x is W.Text t && t.Text.Length > 0 || x is W.Drawing || x is W.SimpleField || x is W.FieldChar || x is W.TabChar)) p.Remove();
        }

        /// <summary>Removes every merge field left in the document.</summary>
        public void DeleteFields() { foreach (var f in Fields(new[] { d.BodyE }).ToList()) f.Remove(); }

        private void Merge(List<OpenXmlElement> scope, IMailMergeDataSource ds, IMailMergeDataSourceRoot root)
        {
            for (;;)
            {
                var all = Fields(scope.Where(Attached)).ToList();
                var f = all.FirstOrDefault(x => !skip.Contains(x));
                if (f == null) return;
                string n = Name(f);
                if (n.StartsWith("TableStart:", StringComparison.OrdinalIgnoreCase))
                {
                    string r = n.Substring(11);
                    var end = all.Skip(all.IndexOf(f) + 1).FirstOrDefault(x => Name(x).Equals("TableEnd:" + r, StringComparison.OrdinalIgnoreCase));
                    if (end == null) throw new InvalidOperationException("Mail merge region '" + r + "' is badly formed: TableStart:" + r + " has no TableEnd:" + r + ".");
                    var span = Span(f, end);
                    Region(span, r, ds == null ? root.GetDataSource(r) : ds.GetChildDataSource(r));
                }
                else if (ds == null || n.StartsWith("TableEnd:", StringComparison.OrdinalIgnoreCase)) skip.Add(f);
                else MergeField(f, n, ds);
            }
        }

        private void Region(List<OpenXmlElement> span, string r, IMailMergeDataSource ds)
        {
            if (!span.All(Attached)) return;
            var tmpl = span.Select(e => e.CloneNode(true)).ToList();
            var ph = new OpenXmlUnknownElement("w", "mergeRegion", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            span[0].InsertBeforeSelf(ph);
            foreach (var e in span) e.Remove();
            int n = 0;
            while (ds != null && ds.MoveNext())
            {
                var copy = tmpl.Select(e => e.CloneNode(true)).ToList();
                foreach (var e in copy) ph.InsertBeforeSelf(e);
                var fs = Fields(copy).ToList();
                Drop(fs.First(x => Name(x).Equals("TableStart:" + r, StringComparison.OrdinalIgnoreCase)));
                Drop(fs.Last(x => Name(x).Equals("TableEnd:" + r, StringComparison.OrdinalIgnoreCase)));
                Merge(copy, ds, null);
                n++;
            }
            if (n == 0 && !Has(MailMergeCleanupOptions.RemoveUnusedRegions))
                foreach (var e in tmpl) { ph.InsertBeforeSelf(e); skip.UnionWith(Fields(new[] { e })); }
            var parent = ph.Parent;
            ph.Remove();
            if (parent is W.Table t && t.Parent != null && !t.Elements<W.TableRow>().Any()) t.Remove();
        }

        private void MergeField(W.SimpleField f, string n, IMailMergeDataSource ds)
        {
            bool image = n.StartsWith("Image:", StringComparison.OrdinalIgnoreCase);
            string name = image ? n.Substring(6) : n;
            bool found = ds.GetValue(name, out object value);
            if (!found) value = null;
            touched.Add(f.Ancestors<W.Paragraph>().FirstOrDefault());
            var field = new Field(f, d);
            var args = image ? new ImageFieldMergingArgs(d, n, name, field, value) : new FieldMergingArgs(d, n, name, field, value);
            if (image) FieldMergingCallback?.ImageFieldMerging((ImageFieldMergingArgs)args); else FieldMergingCallback?.FieldMerging(args);
            if (f.Parent == null) return;
            if (!found) { skip.Add(f); unused.Add(f); return; }
            var rPr = f.Descendants<W.RunProperties>().FirstOrDefault();
            if (image)
            {
                var v = args.FieldValue;
                byte[] bytes = v as byte[] ?? (v is Stream s ? s.ReadAllBytes() : v is string path && path.Length > 0 ? File.ReadAllBytes(path) : null);
                if (bytes != null) f.InsertBeforeSelf(new W.Run(DocumentBuilder.Picture(d, bytes, -1, -1)));
            }
            else
            {
                var run = new W.Run(rPr?.CloneNode(true));
                var lines = Convert.ToString(args.FieldValue).Replace("\r\n", "\n").Split('\n', '\r');
                for (int i = 0; i < lines.Length; i++)
                {
                    if (i > 0) run.AppendChild(new W.Break());
                    run.AppendChild(new W.Text(lines[i]) { Space = SpaceProcessingModeValues.Preserve });
                }
                f.InsertBeforeSelf(run);
            }
            f.Remove();
        }

        private void Drop(OpenXmlElement f)
        {
            if (f.Parent == null) return;
            touched.Add(f.Ancestors<W.Paragraph>().FirstOrDefault());
            f.Remove();
        }

        /// <summary>The rows of one table holding both markers, else the sibling blocks from the start's to the end's paragraph.</summary>
        private static List<OpenXmlElement> Span(OpenXmlElement a, OpenXmlElement b)
        {
            foreach (var ra in a.Ancestors<W.TableRow>())
            {
                var rb = b.Ancestors<W.TableRow>().FirstOrDefault(x => x.Parent == ra.Parent);
                if (rb != null) return Siblings(ra, rb);
            }
            OpenXmlElement x0 = a.Ancestors<W.Paragraph>().First(), y0 = b.Ancestors<W.Paragraph>().First();
            var up = new HashSet<OpenXmlElement>(y0.Ancestors());
            while (!up.Contains(x0.Parent)) x0 = x0.Parent;
            while (y0.Parent != x0.Parent) y0 = y0.Parent;
            return Siblings(x0, y0);
        }

        private static List<OpenXmlElement> Siblings(OpenXmlElement a, OpenXmlElement b)
        {
            var list = new List<OpenXmlElement> { a };
            for (var e = a; e != b && e != null; ) { e = e.NextSibling(); if (e != null) list.Add(e); }
            return list;
        }

        private static bool Attached(OpenXmlElement e) => e is W.Document || e.Ancestors<W.Document>().Any();

        internal static IEnumerable<W.SimpleField> Fields(IEnumerable<OpenXmlElement> scope) =>
            scope.SelectMany(e => e is W.SimpleField s ? new[] { s } : e.Descendants<W.SimpleField>()).Where(f => Name(f) != null);

        /// <summary>Field name of a MERGEFIELD instruction, or null for any other field.</summary>
        internal static string Name(W.SimpleField f)
        {
            string s = (f.Instruction?.Value ?? "").Trim();
            if (!s.StartsWith("MERGEFIELD", StringComparison.OrdinalIgnoreCase)) return null;
            s = s.Substring(10).Trim();
            if (s.StartsWith("\"")) return s.Substring(1).Split('"')[0];
            return s.Split(' ', '\t')[0];
        }

        /// <summary>Turns complex MERGEFIELDs (fldChar runs within one paragraph) into simple fields so one form is merged.</summary>
        internal static void Simplify(OpenXmlElement root)
        {
            foreach (var p in root.Descendants<W.Paragraph>().ToList())
            {
                var runs = p.Elements<W.Run>().ToList();
                var open = new Stack<int>();
                for (int i = 0; i < runs.Count; i++)
                {
                    var fc = runs[i].GetFirstChild<W.FieldChar>()?.FieldCharType;
                    if (fc == null) continue;
                    if (fc.Value == W.FieldCharValues.Begin) open.Push(i);
                    else if (fc.Value == W.FieldCharValues.End && open.Count > 0)
                    {
                        int b = open.Pop();
                        if (open.Count > 0) continue;
                        var part = runs.GetRange(b, i - b + 1);
                        string instr = string.Concat(part.SelectMany(r => r.Elements<W.FieldCode>()).Select(c => c.Text));
                        var sf = new W.SimpleField { Instruction = instr };
                        if (Name(sf) == null) continue;
                        var rPr = part.FirstOrDefault(r => r.GetFirstChild<W.Text>() != null)?.RunProperties ?? runs[b].RunProperties;
                        sf.AppendChild(new W.Run(rPr?.CloneNode(true), new W.Text("«" + Name(sf) + "»")));
                        runs[b].InsertBeforeSelf(sf);
                        foreach (var r in part) r.Remove();
                    }
                }
            }
        }
    }
}

namespace Aspose.Words
{
    using Aspose.Words.Tables;

    public class DocumentBuilder
    {
        private readonly Document d;
        private OpenXmlElement parent, before;

        public DocumentBuilder(Document doc)
        {
            d = doc;
            doc.EnsureMinimum();
            parent = doc.BodyE.Descendants<W.Paragraph>().First();
            before = parent.ChildElements.FirstOrDefault(c => !(c is W.ParagraphProperties));
        }

        public ParagraphFormat ParagraphFormat { get; } = new ParagraphFormat();
        public RowFormat RowFormat { get; } = new RowFormat();
        public Paragraph CurrentParagraph => (Paragraph)d.Wrap(parent as W.Paragraph ?? parent.Ancestors<W.Paragraph>().First());

        public bool MoveToField(Field field, bool isAfter)
        {
            parent = field.F.Parent;
            before = isAfter ? field.F.NextSibling() : field.F;
            return true;
        }

        /// <summary>Moves to the first merge field of that name and deletes the field.</summary>
        public bool MoveToMergeField(string fieldName)
        {
            var f = Reporting.MailMerge.Fields(new[] { d.BodyE }).FirstOrDefault(x => string.Equals(Reporting.MailMerge.Name(x), fieldName, StringComparison.OrdinalIgnoreCase));
            if (f == null) return false;
            parent = f.Parent;
            before = f.NextSibling();
            f.Remove();
            return true;
        }

        private void Insert(OpenXmlElement e) { if (before != null) before.InsertBeforeSelf(e); else parent.AppendChild(e); }

        /// <summary>Inserts a FORMCHECKBOX form field; size 0 sizes it automatically.</summary>
        public void InsertCheckBox(string name, bool checkedValue, int size)
        {
            Insert(new W.Run(new W.FieldChar(new W.FormFieldData(new W.FormFieldName { Val = name }, new W.Enabled(),
                new W.CheckBox(size > 0 ? new W.FormFieldSize { Val = (size * 2).ToString() } : (OpenXmlElement)new W.AutomaticallySizeFormField(),
                    new W.DefaultCheckBoxFormFieldState { Val = checkedValue }))) { FieldCharType = W.FieldCharValues.Begin }));
            Insert(new W.Run(new W.FieldCode(" FORMCHECKBOX ") { Space = SpaceProcessingModeValues.Preserve }));
            Insert(new W.Run(new W.FieldChar { FieldCharType = W.FieldCharValues.End }));
        }

        /// <summary>Inserts an inline picture of the given size in points.</summary>
        public void InsertImage(byte[] imageBytes, double width, double height) => Insert(new W.Run(Picture(d, imageBytes, width, height)));

        /// <summary>The resolution read, else a BMP header's pixels per metre at that offset (Mono reads none from a BMP), else 96.</summary>
        private static double Dpi(byte[] b, float read, int at)
        {
            int ppm = b.Length > 46 && b[0] == 'B' && b[1] == 'M' ? BitConverter.ToInt32(b, at) : 0;
            return read > 0 ? read : ppm > 0 ? ppm * 0.0254 : 96;
        }

        /// <summary>An inline picture; a negative size takes the image's own size (at 96 dpi when it has no resolution).</summary>
        internal static W.Drawing Picture(Document d, byte[] bytes, double w, double h)
        {
            if (w < 0 || h < 0)
                using (var im = System.Drawing.Image.FromStream(new MemoryStream(bytes)))
                { w = im.Width * 72.0 / Dpi(bytes, im.HorizontalResolution, 38); h = im.Height * 72.0 / Dpi(bytes, im.VerticalResolution, 42); }
            string rid = d.AddImage(bytes);
            long cx = (long)(w * 12700), cy = (long)(h * 12700);
            int id = d.Main.Document.Descendants<W.Drawing>().Count() + 1;
            return new W.Drawing("<w:drawing xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><wp:inline xmlns:wp=\"http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing\">"
                + $"<wp:extent cx=\"{cx}\" cy=\"{cy}\"/><wp:docPr id=\"{id}\" name=\"Picture {id}\"/><a:graphic xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\">"
                + "<a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/picture\"><pic:pic xmlns:pic=\"http://schemas.openxmlformats.org/drawingml/2006/picture\">"
                + $"<pic:nvPicPr><pic:cNvPr id=\"{id}\" name=\"Picture {id}\"/><pic:cNvPicPr/></pic:nvPicPr><pic:blipFill><a:blip r:embed=\"{rid}\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"/>"
                + $"<a:stretch><a:fillRect/></a:stretch></pic:blipFill><pic:spPr><a:xfrm><a:off x=\"0\" y=\"0\"/><a:ext cx=\"{cx}\" cy=\"{cy}\"/></a:xfrm><a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom></pic:spPr>"
                + "</pic:pic></a:graphicData></a:graphic></wp:inline></w:drawing>");
        }
    }
}
