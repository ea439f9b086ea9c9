// Stand-in for Aspose.Pdf.Kit: document-level file attachments (the catalog's EmbeddedFiles name tree) through PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;

namespace Aspose.Pdf.Kit
{
    public class License
    {
        public void SetLicense(string licenseName) =>
            throw new InvalidOperationException("No licence can be set: this is a stand-in for Aspose.Pdf.Kit and holds no licence.");
    }

    public class AttachmentInfo
    {
        public string FileName { get; internal set; }
        public string DescriptionInfo { get; internal set; }
        public MemoryStream AttachmentStream { get; internal set; }
    }

    public class PdfContentEditor
    {
        private PdfDocument pdf;

        public void BindPdf(Stream inputStream)
        {
            var ms = new MemoryStream();
            inputStream.CopyTo(ms);
            ms.Position = 0;
            pdf = PdfReader.Open(ms, PdfDocumentOpenMode.Modify);
        }

        /// <summary>Embeds the stream's bytes as a file named attachName with the description, keeping the name tree sorted.</summary>
        public void AddDocumentAttachment(Stream fileStream, string attachName, string description)
        {
            var bytes = new MemoryStream();
            fileStream.CopyTo(bytes);
            PdfDictionary Sub(PdfDictionary parent, string key)
            {
                var x = parent.Elements.GetDictionary(key);
                if (x == null) parent.Elements[key] = x = new PdfDictionary(pdf);
                return x;
            }
            var tree = Sub(Sub(pdf.Internals.Catalog, "/Names"), "/EmbeddedFiles");
            var names = tree.Elements.GetArray("/Names");
            if (names == null) tree.Elements["/Names"] = names = new PdfArray(pdf);

            var file = new PdfDictionary(pdf);
            file.Elements.SetName("/Type", "/EmbeddedFile");
            file.CreateStream(bytes.ToArray());
            var ef = new PdfDictionary(pdf);
            pdf.Internals.AddObject(file);
            ef.Elements["/F"] = file.Reference;
            var spec = new PdfDictionary(pdf);
            spec.Elements.SetName("/Type", "/Filespec");
            spec.Elements["/F"] = new PdfString(attachName);
            spec.Elements["/UF"] = new PdfString(attachName, PdfStringEncoding.Unicode);
            spec.Elements["/Desc"] = new PdfString(description ?? "", PdfStringEncoding.Unicode);
            spec.Elements["/EF"] = ef;
            pdf.Internals.AddObject(spec);

            int at = 0;
            while (at < names.Elements.Count && string.CompareOrdinal(names.Elements.GetString(at), attachName) <= 0) at += 2;
            names.Elements.Insert(at, new PdfString(attachName, PdfStringEncoding.Unicode));
            names.Elements.Insert(at + 1, spec.Reference);
        }

        public void Save(Stream outputStream) => pdf.Save(outputStream, false);
    }

    public class PdfExtractor
    {
        private string file;
        private List<AttachmentInfo> attachments = new List<AttachmentInfo>();

        public void BindPdf(string inputFile) => file = inputFile;

        /// <summary>Reads every file of the EmbeddedFiles name tree (with its kids) into memory.</summary>
        public void ExtractAttachment()
        {
            var pdf = PdfReader.Open(new MemoryStream(File.ReadAllBytes(file)), PdfDocumentOpenMode.Import);
            attachments = new List<AttachmentInfo>();
            void Walk(PdfDictionary node)
            {
                if (node == null) return;
                var kids = node.Elements.GetArray("/Kids");
                for (int i = 0; kids != null && i < kids.Elements.Count; i++) Walk(kids.Elements.GetDictionary(i));
                var names = node.Elements.GetArray("/Names");
                for (int i = 0; names != null && i + 1 < names.Elements.Count; i += 2)
                {
                    var spec = names.Elements.GetDictionary(i + 1);
                    var stream = spec?.Elements.GetDictionary("/EF")?.Elements.GetDictionary("/F")?.Stream;
                    if (stream == null) continue;
                    string Str(string key) => spec.Elements.ContainsKey(key) ? spec.Elements.GetString(key) : null;
                    attachments.Add(new AttachmentInfo
                    {
                        FileName = Str("/UF") ?? Str("/F") ?? names.Elements.GetString(i),
                        DescriptionInfo = Str("/Desc"),
                        AttachmentStream = new MemoryStream(stream.UnfilteredValue),
                    });
                }
            }
            Walk(pdf.Internals.Catalog.Elements.GetDictionary("/Names")?.Elements.GetDictionary("/EmbeddedFiles"));
        }

        public IList<string> GetAttachNames() => attachments.Select(a => a.FileName).ToList();

        public IList<AttachmentInfo> GetAttachmentInfo() => attachments.ToList();
    }
}
