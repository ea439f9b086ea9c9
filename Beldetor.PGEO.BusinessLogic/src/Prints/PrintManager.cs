/*
 * Turns a business object into a PDF report and offers two PDF post-processing steps. Print picks
 * and creates the output folder, then has PrintDocument open the report template and run an
 * Aspose.Words region mail merge with a model from ModelFactory. It saves the result as PDF under
 * a name taken from the template and, by default, a timestamp. The chosen folder is kept in a
 * field that the save methods read, so they work only after Print has set it. AddAttachmentToPdf
 * and ConcatenatePdfDocuments rewrite an existing PDF file with Aspose.Pdf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.Pdf.Kit;
using Aspose.Words;
using Beldetor.PGEO.BusinessLogic.Prints.Models;
using Beldetor.PGEO.BusinessLogicInterface.Prints;
using Beldetor.PGEO.Transversal.Printing;
using System.IO;

namespace Beldetor.PGEO.BusinessLogic.Prints
{
    public class PrintManager : IPrintManager
    {
        /// <summary>
        /// Output folder for the current Print call; it is set at the start of Print and read by
        /// SaveToPdf and SaveToWord.
        /// </summary>
        private string folder;

        public PrintManager()
        {
        }

        /// <summary>
        /// Returns the full path of the saved PDF. It returns null when no document was produced or
        /// when any step threw, and in the second case error carries the exception message.
        /// </summary>
        public String Print(ReportType reportType, Object objectToPrint, ReportPrintData reportPrintData, String provId, out string error, string outputFileName = null, string folder = null, bool addTimeStamp = true)
        {
            error = null;
            try
            {
                String ret = null;
                // A null or empty folder falls back to the reports subfolder named in settings,
                // under the user's application data folder.
                this.folder = string.IsNullOrEmpty(folder) ?  Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Properties.Settings.Default.ReportsLocationFolder) : folder;
                if (!Directory.Exists(this.folder))
                {
                    // CreateDirectory also creates any missing parent folders.
                    Directory.CreateDirectory(this.folder);
                }

                string templateName;
                Aspose.Words.Document document = PrintDocument(objectToPrint, reportPrintData, reportType, provId, out templateName);
                if (document != null)
                {
                    // A caller-supplied name wins; otherwise the PDF is named after the template,
                    // so a template "Report.docx" gives "Report.pdf".
                    if (string.IsNullOrEmpty(outputFileName) && !string.IsNullOrEmpty(templateName))
                    {
                        outputFileName = string.Format("{0}.pdf", Path.GetFileNameWithoutExtension(templateName));
                    }

                    // The stamp goes between the name and the extension, so "Libretto.pdf" becomes
                    // "Libretto_ddMMyyyy_HHmmss.pdf" with the current time filled in.
                    if (addTimeStamp)
                    {
                        outputFileName = string.Format("{0}_{1}{2}", Path.GetFileNameWithoutExtension(outputFileName), DateTime.Now.ToString("ddMMyyyy_HHmmss"), Path.GetExtension(outputFileName));
                    }
                    SaveToPdf(outputFileName, document);
                    // Built the same way SaveToPdf builds its file path, so the returned path
                    // points at the file just written.
                    ret = Path.Combine(this.folder, outputFileName);
                }

                return ret;
            }
            catch (Exception ex)
            {
                // Exceptions from folder creation, template processing or saving all end here, so
                // callers must check for a null return and read error.
                error = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Writes the document as PDF into the current folder; FileMode.Create overwrites any file
        /// with the same name.
        /// </summary>
        private void SaveToPdf(string outputFileName, Document document)
        {
            Aspose.Words.Saving.PdfSaveOptions options = new Aspose.Words.Saving.PdfSaveOptions();
            // Whole fonts are embedded instead of subsets, and images keep the highest JPEG
            // quality, which favours fidelity over file size.
            options.EmbedFullFonts = true;
            // Level 0 keeps the Word bookmarks out of the PDF outline.
            options.BookmarksOutlineLevel = 0;
            options.SaveFormat = Aspose.Words.SaveFormat.Pdf;
            options.PrettyFormat = true;
            options.JpegQuality = 100;
            using (FileStream fileStream = new FileStream(Path.Combine(folder, outputFileName), FileMode.Create))
            {
                document.Save(fileStream, options);
                fileStream.Close();
            }
        }

        /// <summary>
        /// Works like SaveToPdf but writes the binary Word .doc format; the caller supplies the
        /// file name including its extension.
        /// </summary>
        private void SaveToWord(string outputFileName, Document document)
        {
            Aspose.Words.Saving.DocSaveOptions options = new Aspose.Words.Saving.DocSaveOptions();
            options.SaveFormat = Aspose.Words.SaveFormat.Doc;
            options.PrettyFormat = true;
            using (FileStream fileStream = new FileStream(Path.Combine(folder, outputFileName), FileMode.Create))
            {
                document.Save(fileStream, options);
                fileStream.Close();
            }
        }

        /// <summary>
        /// Builds the merged document and returns the template name so Print can derive the output
        /// file name. The steps run in a fixed order: merge, then node and paragraph removal, then
        /// field deletion, then layout cleanup, so each later step works on already merged content.
        /// </summary>
        private Document PrintDocument(object objectToPrint, ReportPrintData reportPrintData, ReportType reportType, String provId, out string templateName)
        {
            Document ret = null;
            templateName = null;
            try
            {
                ModelFactory modelFactory = new ModelFactory();

                List<Paragraph> notMergedParagraphs = new List<Paragraph>();

                // Only the Pregeo10Pdf report is laid out on A3; every other report type uses A4.
                Aspose.Words.PaperSize paperSize = reportType == ReportType.Pregeo10Pdf
                    ? PaperSize.A3
                    : PaperSize.A4;

                templateName = modelFactory.GetTemplateName(reportType, provId);
                ret = PrintUtils.OpenWordsDocument(templateName, paperSize);

                // The model also serves as the field-merging callback. It receives the same
                // paragraph list and document that the region data source gets below, so any
                // paragraph placed in the list during the merge is removed afterwards.
                FieldMergingCallback fmc = modelFactory.GetModel(objectToPrint, reportPrintData, reportType, notMergedParagraphs,ret);
                PrintUtils.SetMailMergeCleanupOptions(ret);
                // The root answers only for the region name that the callback model reports in
                // TableName.
                MailMergeDataSourceRoot mailMergeDataSourceRoot = new MailMergeDataSourceRoot(fmc.TableName, modelFactory, objectToPrint, reportPrintData, reportType, notMergedParagraphs, ret);

                // The callback has to be attached before ExecuteWithRegions runs, or fields would
                // merge without it.
                ret.MailMerge.FieldMergingCallback = fmc;
                ret.MailMerge.ExecuteWithRegions(mailMergeDataSourceRoot);

                fmc.SearchAndDeleteNodes(ret);

                foreach (Paragraph p in notMergedParagraphs)
                {
                    // Paragraphs that are already detached from the tree, for example removed
                    // along with a parent, are skipped.
                    if (p.ParentNode != null)
                    {
                        p.Remove();
                    }
                }

                // Removes merge fields still left after the merge, so no unfilled field reaches
                // the PDF.
                ret.MailMerge.DeleteFields();

                // Tidies the layout and drops bookmarks only once all content changes are done.
                PrintUtils.RemoveMultipleEmptyParagraphsBetweenTables(ret);
                PrintUtils.RemoveMultipleEmptyLinesBetweenTables(ret);
                PrintUtils.ClearDocumentBookmarks(ret);
            }
            catch (Exception) { throw; }

            return ret;
        }



        /// <summary>
        /// Embeds a file as a document attachment in an existing PDF and overwrites that PDF with
        /// the result.
        /// </summary>
        public void AddAttachmentToPdf(string pdfFilePath, string fileToBeAttachedPath, string attachedFileName, string fileDescription)
        {
            Aspose.Pdf.Kit.License license = new Aspose.Pdf.Kit.License();
            // The license path is relative, so it resolves against the current working directory.
            license.SetLicense(Path.Combine("Templates", "Aspose.Total.lic"));
            PdfContentEditor pdfContentEditor = new PdfContentEditor();

            byte[] bytes = null;
            // The edited PDF is saved to memory first because the source file is still open for
            // reading; it is written back only after the input stream is closed.
            using (FileStream pdfInputStream = new FileStream(pdfFilePath, FileMode.Open))
            {
                pdfContentEditor.BindPdf(pdfInputStream);
                using (FileStream fileStream = new FileStream(fileToBeAttachedPath, FileMode.Open))
                {
                    pdfContentEditor.AddDocumentAttachment(fileStream, attachedFileName, fileDescription);
                    using (MemoryStream memstr = new MemoryStream())
                    {
                        pdfContentEditor.Save(memstr);
                        memstr.Close();
                        // ToArray still works on a closed MemoryStream, so the bytes survive the
                        // Close call above.
                        bytes = memstr.ToArray();
                    }
                }

                pdfInputStream.Close();
            }

            if (bytes != null)
            {
                File.WriteAllBytes(pdfFilePath, bytes);
            }
        }

        /// <summary>
        /// Appends every page of the source PDF after the destination's pages and saves over the
        /// destination file; the source file is only read.
        /// </summary>
        public void ConcatenatePdfDocuments(string destinationFilePath, string sourceFilePath)
        {
            Aspose.Pdf.License license = new Aspose.Pdf.License();
            license.SetLicense(Path.Combine("Templates", "Aspose.Total.lic"));

            Aspose.Pdf.Document destinationPdfDocument = new Aspose.Pdf.Document(destinationFilePath);
            Aspose.Pdf.Document sourcePdfDocument = new Aspose.Pdf.Document(sourceFilePath);

            destinationPdfDocument.Pages.Add(sourcePdfDocument.Pages);
            destinationPdfDocument.Save(destinationFilePath);
        }
    }
}
