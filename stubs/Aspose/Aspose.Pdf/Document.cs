// Stand-in for Aspose.Pdf: a PDF document whose pages can be appended to another, through PDFsharp.
using System;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace Aspose.Pdf
{
    public class License
    {
        public void SetLicense(string licenseName) =>
            throw new InvalidOperationException("No licence can be set: this is a stand-in for Aspose.Pdf and holds no licence.");
    }

    public class Document
    {
        internal readonly byte[] Bytes;
        internal readonly PdfDocument Pdf;

        public Document(string filename)
        {
            Bytes = File.ReadAllBytes(filename);
            Pdf = PdfReader.Open(new MemoryStream(Bytes), PdfDocumentOpenMode.Modify);
            Pages = new PageCollection(this);
        }

        public PageCollection Pages { get; }

        public void Save(string outputFileName) => Pdf.Save(outputFileName);
    }

    public class PageCollection
    {
        private readonly Document doc;
        internal PageCollection(Document doc) { this.doc = doc; }

        /// <summary>Appends every page of the other document, as it was read from its file.</summary>
        public void Add(PageCollection pages)
        {
            var src = PdfReader.Open(new MemoryStream(pages.doc.Bytes), PdfDocumentOpenMode.Import);
            foreach (PdfPage page in src.Pages) doc.Pdf.AddPage(page);
        }
    }
}
