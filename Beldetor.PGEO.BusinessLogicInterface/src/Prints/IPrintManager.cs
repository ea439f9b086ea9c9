namespace Beldetor.PGEO.BusinessLogicInterface.Prints
{
    using Beldetor.PGEO.Transversal.Printing;

    /// <summary>
    /// Interface to Print Manager. The Print Manager defines the parameters to be used by the Report class.
    /// </summary>
    public interface IPrintManager
    {
        /// <summary>
        /// Prints the specified Report.
        /// </summary>
        /// <param name="reportType">Type of the report.</param>
        /// <param name="objectToPrint">The objectToPrint could be useless i n case of "monolitic" report (no interaction with the user - eg calculations button).</param>
        /// <param name="reportPrintData">The extra data required for the report (like title or advanced title).</param>
        /// <param name="provId">The prov id.</param>
        /// <param name="error">The error.</param>
        /// <param name="outputFileName">name of the output file to use if specified.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="addTimeStamp">Specify if add time to file name</param>
        /// <returns>
        /// The complete file name (with its path) for the Report generated. If null an error occured and cannot print
        /// the report. The error parameter contains the description of the problem
        /// </returns>
        string Print(ReportType reportType, object objectToPrint, ReportPrintData reportPrintData, string provId, out string error, string outputFileName = null, string folder = null, bool addTimeStamp = true);

        /// <summary>
        /// Method to add an attachment to Pdf file
        /// </summary>
        /// <param name="pdfFilePath">path of the pdf file</param>
        /// <param name="fileToBeAttachedPath">the file to be attached path</param>
        /// <param name="attachedFileName">The attached file.</param>
        /// <param name="fileDescription">The file description.</param>
        void AddAttachmentToPdf(string pdfFilePath, string fileToBeAttachedPath, string attachedFileName, string fileDescription);

        /// <summary>
        /// Concatenate PDF files (Pdf2 at the end of Pdf1)
        /// </summary>
        /// <param name="destinationFilePath">file path of the file 1</param>
        /// <param name="sourceFilePath">file path of the file 2</param>
        void ConcatenatePdfDocuments(string destinationFilePath, string sourceFilePath);
    }
}
