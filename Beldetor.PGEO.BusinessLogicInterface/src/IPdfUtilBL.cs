namespace Beldetor.PGEO.BusinessLogicInterface
{
    using System.Collections.Generic;
    using IT.JALNORIA.Libretto.DAT;
    using Beldetor.Base.BusinessLogic.Rules;
    using Beldetor.PGEO.Transversal.Additional;

    /// <summary>Manages the creation and the reading of the PDF files</summary>
    public interface IPdfUtilBL
    {
        /// <summary>Extracts the attached files from the pdf.</summary>
        /// <param name="filename">The file name.</param>
        /// <param name="librettoByteArray">The libretto byte array.</param>        
        /// <param name="prospettoByteArray">The prospetto divisione storico byte array.</param>
        /// <param name="relationTechnicByteArray">Il relation techinca byte array.</param>
        /// <param name="mapExtractByteArray">Il map extract byte array.</param>
        /// <param name="traceGpsByteArray">Il Trace GPS byte array.</param>
        /// <param name="sketchImageArray">schetch image filenames concatenate by #.</param>
        /// <param name="esenzioneByteArray">The Esenzione byte array.</param>
        void GetFilesFromPdf(
            string filename,
            out byte[] librettoByteArray,
            out byte[] prospettoByteArray,
            out byte[] relationTechnicByteArray,
            out byte[] mapExtractByteArray,
            out byte[] traceGpsByteArray,
            out byte[] sketchImageArray,
            out byte[] esenzioneByteArray);

        /// <summary>
        /// Create a Libretto report in PDF format
        /// </summary>
        /// <param name="fileName">pdf file name</param>
        /// <param name="path">file path</param>
        /// <param name="librettoToSave">Libretto class</param>
        /// <param name="relazioneTech">file of the relation tech if there is one, string empty else</param>
        /// <param name="mapExtract">file of the map extract if there is one, string empty else</param>
        /// <param name="traceGps">file of the trace gps if there is one, string empty else</param>
        /// <param name="sketchFiles">file of the sketch files if there is ones, string empty else</param>
        /// <param name="esenzione">file of the esenzione if there is one, string empty else</param>
        /// <returns>A string with the file path</returns>
        string CreateLibrettoPdf(string fileName, string path, Libretto librettoToSave, string relazioneTech, string mapExtract, string traceGps, List<string> sketchFiles, string esenzione);

        /// <summary>
        /// Create a Monografia report in PDF format
        /// </summary>
        /// <param name="filePath">file path</param>
        /// <param name="fiducialPointInfo">info for FiducialPoint</param>
        /// <param name="province">the id of current province</param>
        /// <param name="folder">folder for the document</param>
        /// <returns>Return the folder of the the file created in PDF</returns>
        string CreateMonografiaPdf(string filePath, FiducialPointAdditionalInfo fiducialPointInfo, string province, string folder = null);

        /// <summary>imports the monografia pdf.</summary>
        /// <param name="inputPdfFilename">The input PDF path.</param>
        /// <param name="outPutDirectory">Directory of Images.</param>
        /// <param name="img01FileName">image path 01</param>
        /// <param name="img02FileName">image path 02</param>
        /// <param name="img03FileName">image path 03</param>
        /// <returns>The Validation error.</returns>
        ValidationError ImportMonografiaPdf(string inputPdfFilename, string outPutDirectory, out string img01FileName, out string img02FileName, out string img03FileName);

        /// <summary>
        /// Get the file name of the dat and write the file on the disk
        /// </summary>
        /// <param name="libretto">pdf file bytes</param>
        /// <param name="dataPresentazioneProtocolo">date string</param>
        /// <param name="description">description of the file</param>
        /// <param name="filePath">path of the file</param>
        /// <returns></returns>
        string GetDatFileName(byte[] libretto, string dataPresentazioneProtocolo, out string description, out string filePath);

        /// <summary>
        /// Get the file name of the file on the plain file system
        /// </summary>
        /// <param name="file">the file path</param>
        /// <param name="dataPresentazioneProtocolo">date string</param>
        /// <param name="description">description of the file</param>        
        /// <returns></returns>
        string GetRelazioneTecnicaFileName(string file, string dataPresentazioneProtocolo, out string description);

        /// <summary>
        /// Get the file name of the file on the plain file system
        /// </summary>
        /// <param name="file">the file path</param>
        /// <param name="dataPresentazioneProtocolo">date string</param>
        /// <param name="description">description of the file</param>
        /// <returns></returns>
        string GetMapExtractFileName(string file, string dataPresentazioneProtocolo, out string description);

        /// <summary>
        /// Get the file name of the file on the plain file system
        /// </summary>
        /// <param name="file">the file path</param>
        /// <param name="dataPresentazioneProtocolo">date string</param>
        /// <param name="description">description of the file</param>
        /// <returns></returns>
        string GetTraceGpsFileName(string file, string dataPresentazioneProtocolo, out string description);

        /// <summary>
        /// Get the file name and the description from the file path
        /// </summary>
        /// <param name="file">the file path</param>
        /// <param name="dataPresentazioneProtocolo">date string</param>
        /// <param name="description">description of the file</param>
        /// <param name="filesCounter">The files counter.</param>
        /// <returns></returns>
        string GetSketchFileName(string file, int filesCounter, string dataPresentazioneProtocolo, out string description);

        /// <summary>
        /// Get the file name of the file on the plain file system
        /// </summary>
        /// <param name="file">the file path</param>
        /// <param name="dataPresentazioneProtocolo">date string</param>
        /// <param name="description">description of the file</param>
        /// <returns></returns>
        string GetEsenzioneFileName(string file, string dataPresentazioneProtocolo, out string description);

        /// <summary>Gets the name of the monografia sketch image file.</summary>
        /// <param name="file">The file.</param>
        /// <param name="description">The description.</param>
        /// <returns>the sketch image path</returns>
        string GetMonografiaSketchImageFileName(string file, out string description);

        /// <summary>Gets the name of the monografia main image file.</summary>
        /// <param name="file">The file.</param>
        /// <param name="description">The description.</param>
        /// <returns>the main image path</returns>
        string GetMonografiaMainImageFileName(string file, out string description);

        /// <summary>Gets the name of the monografia general image file.</summary>
        /// <param name="file">The file.</param>
        /// <param name="description">The description.</param>
        /// <returns>general image path</returns>
        string GetMonografiaGeneralImageFileName(string file, out string description);
    }
}
