/*
 * Prints two kinds of report to PDF through a print manager taken from configuration, then embeds
 * related files in the printed PDF as attachments. Each attachment is tagged with a fixed
 * description string, and the read methods later pick attachments out by that description. For the
 * libretto report, the serialized libretto is written to a temporary .dat file, attached together
 * with any optional files, and the temporary file is then deleted. For the monografia report, up
 * to three images are attached. ImportMonografiaPdf writes those images back to disk and reports a
 * missing sketch or main image as a violated rule.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Beldetor.PGEO.Transversal;
using Beldetor.PGEO.Transversal.Printing;
using Beldetor.PGEO.Transversal.Additional;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.BusinessLogicInterface.Prints;

using Aspose.Pdf.Kit;
using Aspose.Pdf;
using IT.JALNORIA.Libretto.DAT;
using Libretto = IT.JALNORIA.Libretto.DAT.Libretto;
using IT.JALNORIA.Libretto.OUT;
using IT.JALNORIA.ResourceManager;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.Base.Agent.Configuration;

namespace Beldetor.PGEO.BusinessLogic
{
	/// <summary>
	/// Holds no instance state, so every method depends only on its arguments, the temp folder and
	/// the configured print manager.
	/// </summary>
	public class PdfUtilBL : IPdfUtilBL
	{
		#region Constants

		//Nomi file da salvare insired il libretto
		private const string NAMELibrettoInPdfFile = "{lib}.{fileType}";
		/// <summary>
		/// Name patterns for files attached inside the libretto PDF: {lib} becomes the libretto
		/// display string and {fileType} becomes the extension without its dot, so
		/// "{lib}_rel.{fileType}" with "ABC" and ".pdf" gives "ABC_rel.pdf".
		/// </summary>
		private const string NAMEProspettoInPdfFile = "{lib}_prospetto.{fileType}";
		private const string NAMERelationTechnicInPdfFile = "{lib}_rel.{fileType}";
		private const string NAMEMapInPdfFile = "{lib}_map.{fileType}";
		private const string NAMETraceGpsRinexInPdfFile = "{lib}_rinex.{fileType}";
		private const string NAMESketchInPdfFile = "{lib}_schizzo.{fileType}";
		private const string NAMEEsenzioneInPdfFile = "{lib}_ese.{fileType}";

		//Nomi file da salvare insiered nella monografia
		private const string NAMEMonografiaSketchImage = "img01.{fileType}";
		/// <summary>
		/// These names have no {lib} placeholder, so an image's name depends only on its extension,
		/// e.g. "img02.jpg".
		/// </summary>
		private const string NAMEMonografiaMainImage = "img02.{fileType}";
		private const string NAMEMonografiaGeneralImage = "img03.{fileType}";

		//descrizioni
		private const string DESCLibrettoInPdfFile = "Libretto";
		/// <summary>
		/// Descriptions are stored with each attachment and are the keys the read methods switch
		/// on, so changing one stops older PDFs from being read back into that slot.
		/// </summary>
		private const string DESCProspettoInPdfFile = "Prospetto";
		private const string DESCRelationTechnicInPdfFile = "Relazione";
		private const string DESCMapInPdfFile = "Map";
		private const string DESCTraceGpsRinexInPdfFile = "RinexGps";
		private const string DESCSketchInPdfFile = "Schizzo";
		private const string DESCEsenzioneInPdfFile = "Esenzione";

		/// <summary>
		/// Matched by ImportMonografiaPdf and written by AddImageFileAttachments; the two must stay
		/// equal.
		/// </summary>
		private const string DESCMonografiaSketchImage = "img01";
		private const string DESCMonografiaMainImage = "img02";
		private const string DESCMonografiaGeneralImage = "img03";

		/// <summary>
		/// Status condition given to both missing-image rules in ImportMonografiaPdf.
		/// </summary>
		private const EntityStatusCondition ImageRuleStatusCondition = (EntityStatusCondition)251;

		/// <summary>
		/// Strips one leading dot so that ".jpg" and "jpg" both give "img01.jpg"; an empty
		/// extension, which Path.GetExtension returns for a file without one, leaves a name ending
		/// in a dot, e.g. "img01.".
		/// </summary>
		private string GetFileName(string filePattern, string extension)
		{
			if (extension.StartsWith("."))
				extension = extension.Substring(1);

			return filePattern.Replace("{fileType}", extension);
		}

		/// <summary>
		/// {fileType} is replaced before {lib}, so a display string that itself contains
		/// "{fileType}" is inserted as is.
		/// </summary>
		private string GetFileName(string filePattern, string extension, string librettoDisplay)
		{
			return GetFileName(filePattern, extension).Replace("{lib}", librettoDisplay);
		}

		#endregion

		#region Methods

		#region Create pdf

		#region Interface methods

		/// <summary>
		/// Writes the serialized libretto to the temp folder under "&lt;display&gt;.dat", returns
		/// that bare name and gives the full path through filePath; the caller must delete the file
		/// afterwards.
		/// </summary>
		public string GetDatFileName(byte[] libretto, string dataPresentazioneProtocolo, out string description, out string filePath)
		{
			description = DESCLibrettoInPdfFile;
			string displayFilename = GetFileName(NAMELibrettoInPdfFile, "dat", dataPresentazioneProtocolo);
			filePath = Path.Combine(Path.GetTempPath(), displayFilename);

			// FileMode.OpenOrCreate does not truncate, so without this delete a longer earlier
			// file would leave its trailing bytes after the new content.
			if (File.Exists(filePath))
				File.Delete(filePath);

			using (FileStream fileStream = new FileStream(filePath, FileMode.OpenOrCreate))
			{
				fileStream.Write(libretto, 0, libretto.Length);
				fileStream.Flush();
				fileStream.Close();
			}

			return displayFilename;
		}

		/// <summary>
		/// Builds only the name used inside the PDF; the extension comes from the source file,
		/// whose path is left unchanged.
		/// </summary>
		public string GetRelazioneTecnicaFileName(string file, string dataPresentazioneProtocolo, out string description)
		{
			description = DESCRelationTechnicInPdfFile;
			return GetFileName(NAMERelationTechnicInPdfFile, Path.GetExtension(file), dataPresentazioneProtocolo);
		}

		public string GetMapExtractFileName(string file, string dataPresentazioneProtocolo, out string description)
		{
			description = DESCMapInPdfFile;
			return GetFileName(NAMEMapInPdfFile, Path.GetExtension(file), dataPresentazioneProtocolo);
		}

		public string GetTraceGpsFileName(string file, string dataPresentazioneProtocolo, out string description)
		{
			description = DESCTraceGpsRinexInPdfFile;			
			return GetFileName(NAMETraceGpsRinexInPdfFile, Path.GetExtension(file), dataPresentazioneProtocolo);
		}

		/// <summary>
		/// Names the sketch attachment for position filesCounter in the sketch list.
		/// </summary>
		public string GetSketchFileName(string file, int filesCounter, string dataPresentazioneProtocolo, out string description)
		{
			description = DESCSketchInPdfFile;

			string namepattern = NAMESketchInPdfFile;

			// The first sketch (counter 0) gets no suffix; later ones get the 1-based position in
			// two digits, so counter 2 with ".png" and "X" gives "X_schizzo-03.png".
			if (filesCounter > 0)
				namepattern = NAMESketchInPdfFile.Replace(".{fileType}", "-" + (filesCounter + 1).ToString("00") + ".{fileType}");

			return GetFileName(namepattern, Path.GetExtension(file), dataPresentazioneProtocolo);
		}

		public string GetEsenzioneFileName(string file, string dataPresentazioneProtocolo, out string description)
		{
			description = DESCEsenzioneInPdfFile;
			return GetFileName(NAMEEsenzioneInPdfFile, Path.GetExtension(file), dataPresentazioneProtocolo);
		}

		/// <summary>
		/// Returns the XML text produced by the print, not the PDF path. Attachments are added in a
		/// fixed order: the .dat file first, then any non-empty optional files and each sketch.
		/// sketchFiles must not be null, because its Count is read.
		/// </summary>
		public string CreateLibrettoPdf(string fileName, string path, Libretto librettoToSave, string relazioneTech, string mapExtract, string traceGps, List<string> sketchFiles, string esenzione)
		{
			// The province is derived from the libretto's comune id and passed to the print
			// manager.
			string province = Province.GetProvinceIdByComuneId(librettoToSave.ComuId);

			//creo il pdf
			var report = new LibrettoExportPdf { 
													LibrettoDAT = librettoToSave, 
													TechRelation = relazioneTech 
												};

			// Resolved from the "blSection" agent configuration on every call.
			IPrintManager printManager = BlAgentConfigurationSection.GetAgent("blSection").Get<IPrintManager>();

			var xmlTextOut = string.Empty;

			// returnFile is the printed PDF and receives every attachment below.
			var returnFile = printManager.Print(ReportType.Libretto, report, null, province, out xmlTextOut, fileName, path, false);

			//Aggiungo il dat e tutti gli allegati al pdf
			string selectedDescription = string.Empty;
			string selectedFileName = string.Empty;

			// Every attachment name is built from this one display string, so all of them share
			// its prefix.
			string dataPresentazioneProtocolo = librettoToSave.DatiStatistici.DataPresentazioneProtocolloDisplayString;

			//Prendo il nome del filename da aggiungere come allegato e memorizzo nella stessa variabile il filename dell'allgato
			string datFilePath = string.Empty;
			// datFilePath is the temporary file on disk, while selectedFileName is the name the
			// attachment carries inside the PDF.
			selectedFileName = GetDatFileName(librettoToSave.SerializeLibrettoAsByteArray(), dataPresentazioneProtocolo, out selectedDescription, out datFilePath);
			var datFilename = selectedFileName;
			printManager.AddAttachmentToPdf(returnFile, datFilePath, selectedFileName, selectedDescription);

			if (!string.IsNullOrEmpty(relazioneTech))
			{
				//Prendo il nome del filename da aggiungere come allegato e memorizzo nella stessa variabile il filename dell'allgato
				selectedFileName = GetRelazioneTecnicaFileName(relazioneTech, dataPresentazioneProtocolo, out selectedDescription);
				printManager.AddAttachmentToPdf(returnFile, relazioneTech, selectedFileName, selectedDescription);
			}

			if (!string.IsNullOrEmpty(mapExtract))
			{
				//Prendo il nome del filename da aggiungere come allegato e memorizzo nella stessa variabile il filename dell'allgato
				selectedFileName = GetMapExtractFileName(mapExtract, dataPresentazioneProtocolo, out selectedDescription);
				printManager.AddAttachmentToPdf(returnFile, mapExtract, selectedFileName, selectedDescription);
			}

			if (!string.IsNullOrEmpty(traceGps))
			{
				//Prendo il nome del filename da aggiungere come allegato e memorizzo nella stessa variabile il filename dell'allgato
				selectedFileName = GetTraceGpsFileName(traceGps, dataPresentazioneProtocolo, out selectedDescription);
				printManager.AddAttachmentToPdf(returnFile, traceGps, selectedFileName, selectedDescription);
			}

			// Sketches are numbered by list index, so the list order decides the suffix each
			// sketch gets.
			for (int i = 0; i < sketchFiles.Count; i++)
			{
				//Prendo il nome del filename da aggiungere come allegato e memorizzo nella stessa variabile il filename dell'allgato
				selectedFileName = GetSketchFileName(sketchFiles[i], i, dataPresentazioneProtocolo, out selectedDescription);
				printManager.AddAttachmentToPdf(returnFile, sketchFiles[i], selectedFileName, selectedDescription);
			}

			if (!string.IsNullOrEmpty(esenzione))
			{
				//Prendo il nome del filename da aggiungere come allegato e memorizzo nella stessa variabile il filename dell'allgato
				selectedFileName = GetEsenzioneFileName(esenzione, dataPresentazioneProtocolo, out selectedDescription);
				printManager.AddAttachmentToPdf(returnFile, esenzione, selectedFileName, selectedDescription);
			}

			// Rebuilds the same temp path that GetDatFileName produced, because the same folder
			// and name are used, and removes the .dat file once it is embedded.
			string datFileToBeDeleted = Path.Combine(Path.GetTempPath(), datFilename);
			if (File.Exists(datFileToBeDeleted))
			{
				File.Delete(datFileToBeDeleted);
			}

			return xmlTextOut;
		}

		#endregion

		#endregion

		#region Get files from pdf

		#region Interface methods

		/// <summary>
		/// Each out array stays null when the PDF has no attachment with the matching description,
		/// and descriptions not listed are ignored. If several attachments share a description, as
		/// several sketches do, only the last one read is kept.
		/// </summary>
		public void GetFilesFromPdf(
			string filename,
			out byte[] librettoByteArray,
			out byte[] prospettoByteArray,
			out byte[] relationTechnicByteArray,
			out byte[] mapExtractByteArray,
			out byte[] traceGpsByteArray,
			out byte[] sketchImageArray,
			out byte[] esenzioneByteArray)
		{

			//init
			librettoByteArray = null;
			prospettoByteArray = null;
			mapExtractByteArray = null;
			relationTechnicByteArray = null;
			traceGpsByteArray = null;
			sketchImageArray = null;
			esenzioneByteArray = null;

			PdfExtractor pdfExtractor = new PdfExtractor();
			pdfExtractor.BindPdf(filename);
			pdfExtractor.ExtractAttachment();
			pdfExtractor.GetAttachNames();

			var listOfAttachmentInfo = pdfExtractor.GetAttachmentInfo();

			foreach (AttachmentInfo info in listOfAttachmentInfo)
			{
				// The whole attachment stream is copied into a new array before the description is
				// checked.
				var arrayStream = info.AttachmentStream.ToArray();

				// Matching is by description, not by file name, so attachment names can vary
				// without affecting which slot is filled.
				switch (info.DescriptionInfo)
				{
					case DESCLibrettoInPdfFile:
						librettoByteArray = arrayStream;
						break;
					case DESCMapInPdfFile:
						mapExtractByteArray = arrayStream;
						break;
					case DESCProspettoInPdfFile:
						prospettoByteArray = arrayStream;
						break;
					case DESCRelationTechnicInPdfFile:
						relationTechnicByteArray = arrayStream;
						break;
					case DESCTraceGpsRinexInPdfFile:
						traceGpsByteArray = arrayStream;
						break;
					case DESCSketchInPdfFile:
						sketchImageArray = arrayStream;
						break;
					case DESCEsenzioneInPdfFile:
						esenzioneByteArray = arrayStream;
						break;
				}
			}
		}

		#endregion

		#endregion

		#region Monografia

		#region Get Image Filename

		#region Interface methods

		/// <summary>
		/// Returns a full temp path, but no file is created there; AddImageFileAttachments uses
		/// only its file name part.
		/// </summary>
		public string GetMonografiaSketchImageFileName(string file, out string description)
		{
			description = DESCMonografiaSketchImage;
			return Path.Combine(Path.GetTempPath(), GetFileName(NAMEMonografiaSketchImage, Path.GetExtension(file)));
		}

		public string GetMonografiaMainImageFileName(string file, out string description)
		{
			description = DESCMonografiaMainImage;
			return Path.Combine(Path.GetTempPath(), GetFileName(NAMEMonografiaMainImage, Path.GetExtension(file)));
		}

		public string GetMonografiaGeneralImageFileName(string file, out string description)
		{
			description = DESCMonografiaGeneralImage;
			return Path.Combine(Path.GetTempPath(), GetFileName(NAMEMonografiaGeneralImage, Path.GetExtension(file)));
		}

		#endregion

		#endregion

		#region Extract

		#region Interface methods

		/// <summary>
		/// Throws ArgumentException when the input file or the output directory is missing.
		/// Otherwise it returns a ValidationError holding zero, one or two violated rules. The out
		/// names stay empty for images that were not found, and a missing general image adds no
		/// rule.
		/// </summary>
		public ValidationError ImportMonografiaPdf(string inputPdfFilename, string outPutDirectory, out string img01FileName, out string img02FileName, out string img03FileName)
		{
			img01FileName = string.Empty;
			img02FileName = string.Empty;
			img03FileName = string.Empty;
			var validationErrrorLst = new ValidationError { ViolatedRules = new List<IBusinessRule>() };

			if (!File.Exists(inputPdfFilename))
				throw new ArgumentException("Input pdf filename not found!");

			if (!Directory.Exists(outPutDirectory))
				throw new ArgumentException("Output directory not found!");

			bool hasSketchImage = false;
			bool hasMainImage = false;

			PdfExtractor pdfExtractor = new PdfExtractor();
			pdfExtractor.BindPdf(inputPdfFilename);
			pdfExtractor.ExtractAttachment();
			var attachNamesList = pdfExtractor.GetAttachNames();
			var listOfAttachmentInfo = pdfExtractor.GetAttachmentInfo();

			// With no attachment names the loop is skipped, and both the sketch and main image
			// rules are added below.
			if (attachNamesList.Count != 0)
			{
				foreach (AttachmentInfo info in listOfAttachmentInfo)
				{
					// A fresh timestamp down to ten-thousandths of a second prefixes each written
					// file, so repeated imports into the same directory get distinct names.
					string tickStamp = DateTime.Now.ToString("yyyy.MM.dd-HH.mm.ss-ffff-");

					switch (info.DescriptionInfo)
					{
						case DESCMonografiaSketchImage:
							{
								byte[] imageByteArray = info.AttachmentStream.ToArray();
								// The extension comes from the attachment's stored file name,
								// giving a path such as <outPutDirectory>/<tickStamp>img01.jpg.
								string imagePath = Path.Combine(outPutDirectory, tickStamp + GetFileName(NAMEMonografiaSketchImage, Path.GetExtension(info.FileName)));
								File.WriteAllBytes(imagePath, imageByteArray);
								hasSketchImage = true;
								img01FileName = imagePath;
							}
							break;
						case DESCMonografiaMainImage:
							{
								byte[] imageByteArray = info.AttachmentStream.ToArray();
								string imagePath = Path.Combine(outPutDirectory, tickStamp + GetFileName(NAMEMonografiaMainImage, Path.GetExtension(info.FileName)));
								File.WriteAllBytes(imagePath, imageByteArray);
								hasMainImage = true;
								img02FileName = imagePath;
							}
							break;
						case DESCMonografiaGeneralImage:
							{
								byte[] imageByteArray = info.AttachmentStream.ToArray();
								string imagePath = Path.Combine(outPutDirectory, tickStamp + GetFileName(NAMEMonografiaGeneralImage, Path.GetExtension(info.FileName)));
								File.WriteAllBytes(imagePath, imageByteArray);
								img03FileName = imagePath;
							}
							break;
					}
				}
			}


			// Each missing required image adds its own rule, identified by a resource key and
			// backed by the project's resource manager.
			if (!hasMainImage || !hasSketchImage)
			{
				if (!hasSketchImage)
					validationErrrorLst.AddViolatedRule(new CustomBusinessRule("SketchImageNotFound", typeof(File), new string[0], ImageRuleStatusCondition, Properties.Resources.ResourceManager));

				if (!hasMainImage)
					validationErrrorLst.AddViolatedRule(new CustomBusinessRule("MainImageNotFound", typeof(File), new string[0], ImageRuleStatusCondition, Properties.Resources.ResourceManager));
			}

			return validationErrrorLst;
		}

		#endregion

		#endregion

		#region Create pdf

		#region Interface methods

		/// <summary>
		/// Prints the control-point report to fileName and then attaches up to three images to the
		/// printed file.
		/// </summary>
		public string CreateMonografiaPdf(string fileName, FiducialPointAdditionalInfo fiducialPointInfo, string province, string folder = null)
		{
			string xmlOut;
			// Resolved from the "blSection" agent configuration on every call; folder may be null
			// and is passed to Print unchanged.
			IPrintManager printManager = BlAgentConfigurationSection.GetAgent("blSection").Get<IPrintManager>();

			//creo il pdf
			string pdfFile = printManager.Print(ReportType.Monografia, fiducialPointInfo, null, province, out xmlOut, fileName, folder, false);

			//aggiungo tutte le immagini da un file pdf
			AddImageFileAttachments(pdfFile, printManager, fiducialPointInfo);

			// Returns the XML text from the print, not the path of the PDF.
			return xmlOut;
		}

		#endregion

		#region Auxiliar methods

		/// <summary>
		/// Skips any image whose source filename is null or empty; each attached image uses the
		/// fixed img0N name and the description that ImportMonografiaPdf looks for.
		/// </summary>
		private void AddImageFileAttachments(string filePath, IPrintManager printManager, FiducialPointAdditionalInfo fiducialPointInfo)
		{
			string imagePath, description;

			if (!string.IsNullOrEmpty(fiducialPointInfo.ImageSketchFilename))
			{
				imagePath = GetMonografiaSketchImageFileName(fiducialPointInfo.ImageSketchFilename, out description);
				// The source file supplies the content, while only the file name part of the temp
				// path becomes the attachment's name inside the PDF.
				printManager.AddAttachmentToPdf(filePath, fiducialPointInfo.ImageSketchFilename, Path.GetFileName(imagePath), description);
			}

			if (!string.IsNullOrEmpty(fiducialPointInfo.ImageMainFilename))
			{
				imagePath = GetMonografiaMainImageFileName(fiducialPointInfo.ImageMainFilename, out description);
				printManager.AddAttachmentToPdf(filePath, fiducialPointInfo.ImageMainFilename, Path.GetFileName(imagePath), description);
			}

			if (!string.IsNullOrEmpty(fiducialPointInfo.ImageGeneralFilename))
			{
				imagePath = GetMonografiaGeneralImageFileName(fiducialPointInfo.ImageGeneralFilename, out description);
				printManager.AddAttachmentToPdf(filePath, fiducialPointInfo.ImageGeneralFilename, Path.GetFileName(imagePath), description);
			}
		}

		#endregion

		#endregion

		#endregion

		#endregion
	}
}
