/*
 * Maps a report type to the Aspose mail-merge callback that fills its Word template, and
 * separately to the path of that template file. GetModel builds one model per call, handing it the
 * object to print, the print data and the list for paragraphs left unmerged; a few models also get
 * the open Document. GetTemplateName picks a Trento or Bolzano template set from the province and,
 * for Bolzano only, from the calling thread's UI language. It then resolves the path against the
 * folder of the executing assembly. The class has no fields, so the two methods share no state and
 * can be called in either order.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Aspose.Words;
using Beldetor.PGEO.BusinessLogic.Prints.Models.ArchivioAttiValidatiModel;
using Beldetor.PGEO.BusinessLogic.Prints.Models.ArchivioValidatiModel;
using Beldetor.PGEO.BusinessLogic.Prints.Models.AttoValidatoModel;
using Beldetor.PGEO.BusinessLogic.Prints.Models.ElencoParticelleTrattateModel;
using Beldetor.PGEO.BusinessLogic.Prints.Models.ExportMonografiaModel;
using Beldetor.PGEO.BusinessLogic.Prints.Models.ExportPdfModel;
using Beldetor.PGEO.BusinessLogic.Prints.Models.GraficaModel;
using Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoCampagnaModel;
using Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoModel;
using Beldetor.PGEO.BusinessLogic.Prints.Models.PolygonsCalculationModel;
using Beldetor.PGEO.BusinessLogic.Prints.Models.ProspettoDivisioneModel;
using Beldetor.PGEO.BusinessLogic.Prints.Models.PuntiFiducialiModel;
using Beldetor.PGEO.BusinessLogic.Prints.Models.RisultatiCoordinateModel;
using Beldetor.PGEO.BusinessLogic.Prints.Models.RisultatiParzialiModel;
using Beldetor.PGEO.BusinessLogic.Prints.Models.SuperficiContorniModel;
using Beldetor.PGEO.BusinessLogicInterface.Prints;
using Beldetor.PGEO.Common.Exceptions;
using Beldetor.PGEO.Transversal.Printing;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models {
	/// <summary>
	/// Has no fields, so each call builds a fresh model and one instance can serve any number of
	/// prints.
	/// </summary>
	public class ModelFactory {

		/// <summary>
		/// Returns null for any report type not listed.
		/// </summary>
		public FieldMergingCallback GetModel(object objectToPrint, ReportPrintData reportPrintData, ReportType reportType, List<Paragraph> notMergedParagraphs, Document document) {
			// Starts as null and the switch has no default branch, so an unmatched report type
			// falls straight through to the return.
			FieldMergingCallback model = null;
			switch(reportType) {
				case ReportType.CalcoloPoligonali:
					// Most models take the same three arguments (object, print data, unmerged
					// paragraphs); the cases below that differ pass an extra document, a flag or a
					// name.
					model = new PolygonsCalculationModel.PolygonsCalculationModel(objectToPrint, reportPrintData, notMergedParagraphs);
					break;
				case ReportType.RisultatiCoordinate:
					model = new RisultatiCoordinateModel.RisultatiCoordinateModel(objectToPrint, reportPrintData, notMergedParagraphs);
					break;
				case ReportType.RisultatiParziali:
					model = new RisultatiParzialiModel.RisultatiParzialiModel(objectToPrint, reportPrintData, notMergedParagraphs);
					break;
				case ReportType.ProspettoDellaDivisione:
					// ProspettoDellaDivisione and others below are built without reportPrintData.
					model = new ProspettoDivisioneModel.ProspettoDivisioneModel(objectToPrint, notMergedParagraphs, null);
					break;
				case ReportType.LibrettoOriginale:
					// The two booklet variants share one model; the bool and the name select
					// numbered or original layout.
					model = new LibrettoModel.LibrettoModel(objectToPrint, reportPrintData, notMergedParagraphs, false, "LibrettoOriginale", null);
					break;
				case ReportType.LibrettoNumerato:
					model = new LibrettoModel.LibrettoModel(objectToPrint, reportPrintData, notMergedParagraphs, true, "LibrettoNumerato", null);
					break;
				case ReportType.ListaDeiPuntiFiduciali:
					model = new PuntiFiducialiModel.PuntiFiducialiModel(objectToPrint, reportPrintData, notMergedParagraphs);
					break;
				case ReportType.LibrettoDiCampagna:
					// This case, ExportPdf and ElencoParticelleTrattate are the only three that
					// receive the Document itself.
					model = new LibrettoCampagnaModel.LibrettoCampagnaModel(objectToPrint, reportPrintData, notMergedParagraphs, document);
					break;
				case ReportType.SuperficiEContorni:
					model = new SuperficiContorniModel.SuperficiContorniModel(objectToPrint, reportPrintData, notMergedParagraphs);
					break;
				case ReportType.ExportMonografia:
					model = new ExportMonografiaModel.ExportMonografiaModel(objectToPrint, notMergedParagraphs);
					break;
				case ReportType.StampaGraficaA4:
					// The A4 and A3 graphic prints share GraficaModel and differ only in the
					// string passed as the third argument.
					model = new GraficaModel.GraficaModel(objectToPrint, notMergedParagraphs, "A4Grafica");
					break;
				case ReportType.StampaGraficaA3:
					model = new GraficaModel.GraficaModel(objectToPrint, notMergedParagraphs, "A3GraficaVert");
					break;
				case ReportType.ExportPdf:
					model = new ExportPdfModel.ExportPdfModel(objectToPrint, notMergedParagraphs, document);
					break;
				// ArchivioTipiValidati maps to ArchivioValidatiModel, while ArchivioAttiValidati
				// below maps to the separate ArchivioAttiValidatiModel; the two similar names are
				// not interchangeable.
				case ReportType.ArchivioTipiValidati:
					model = new ArchivioValidatiModel.ArchivioValidatiModel(objectToPrint, reportPrintData, notMergedParagraphs);
					break;
				case ReportType.ElencoParticelleTrattate:
					model = new ElencoParticelleTrattateModel.ElencoParticelleTrattateModel(objectToPrint, reportPrintData, notMergedParagraphs, document);
					break;
				case ReportType.ArchivioAttiValidati:
					model = new ArchivioAttiValidatiModel.ArchivioAttiValidatiModel(objectToPrint, reportPrintData, notMergedParagraphs);
					break;
				case ReportType.AttoValidato:
					model = new AttoValidatoModel.AttoValidatoModel(objectToPrint, reportPrintData, notMergedParagraphs);
					break;
			}

			return model;
		}

		/// <summary>
		/// Only "TN" selects the Trento set, always in Italian; every other province uses Bolzano
		/// templates, German when the UI language is DE and Italian for any other language.
		/// </summary>
		public string GetTemplateName(ReportType reportType, string province) {
			// Taken from the calling thread's UI culture, so a background thread with a different
			// culture picks another template.
			string language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToUpper();
			// Every path below is written with backslashes, and the final Split on '\\' followed
			// by Path.Combine rejoins the pieces with the platform separator. For example,
			// Templates\Trento\Italiano\Atto_validato_tn_A4.docx becomes the three folders plus
			// the file name under the assembly folder.
			string templateName = string.Empty;

			// The comparison is exact and case-sensitive, so "tn", " TN" or null all take the
			// Bolzano branch. Inside the Trento branch the language is never read.
			if(province == "TN") {
				switch(reportType) {
					case ReportType.CalcoloPoligonali:
						templateName = @"Templates\Trento\Italiano\Calcolo_poligonali_tn_A4.docx";
						break;
					case ReportType.RisultatiCoordinate:
						templateName = @"Templates\Trento\Italiano\Risultati_coordinate_tn_A4.docx";
						break;
					case ReportType.RisultatiParziali:
						templateName = @"Templates\Trento\Italiano\Risultati_parziali_tn_A4.docx";
						break;
					case ReportType.ProspettoDellaDivisione:
						templateName = @"Templates\Trento\Italiano\Prospetto_della_divisione_tn_A4.docx";
						break;
					case ReportType.LibrettoOriginale:
						templateName = @"Templates\Trento\Italiano\Libretto_originale_tn_A4.docx";
						break;
					case ReportType.LibrettoNumerato:
						templateName = @"Templates\Trento\Italiano\Libretto_numerato_tn_A4.docx";
						break;
					case ReportType.ListaDeiPuntiFiduciali:
						templateName = @"Templates\Trento\Italiano\Lista_dei_punti_fiduciali_tn_A4.docx";
						break;
					case ReportType.LibrettoDiCampagna:
						templateName = @"Templates\Trento\Italiano\Libretto_di_campagna_tn_A4.docx";
						break;
					case ReportType.ExportMonografia:
						templateName = @"Templates\Trento\Italiano\Export_monografia_tn_A4.docx";
						break;
					case ReportType.SuperficiEContorni:
						templateName = @"Templates\Trento\Italiano\Superfici_e_contorni_tn_A4.docx";
						break;
					case ReportType.StampaGraficaA4:
						templateName = @"Templates\Trento\Italiano\Stampa_grafica_tn_A4.docx";
						break;
					case ReportType.StampaGraficaA3:
						// Across all three template sets, StampaGraficaA3 is the only report type
						// whose template is not an A4 layout.
						templateName = @"Templates\Trento\Italiano\Stampa_grafica_tn_A3-vert.docx";
						break;
					case ReportType.ExportPdf:
						templateName = @"Templates\Trento\Italiano\Menu_export_PDF_Prospetto_della_divisione_tn_A4.docx";
						break;
					case ReportType.ArchivioTipiValidati:
						templateName = @"Templates\Trento\Italiano\Archivio_tipi_validati_tn_A4.docx";
						break;
					case ReportType.ElencoParticelleTrattate:
						templateName = @"Templates\Trento\Italiano\Elenco_particelle_trattate_tn_A4.docx";
						break;
					case ReportType.ArchivioAttiValidati:
						templateName = @"Templates\Trento\Italiano\Archivio_atti_validati_tn_A4.docx";
						break;
					case ReportType.AttoValidato:
						templateName = @"Templates\Trento\Italiano\Atto_validato_tn_A4.docx";
						break;
				}
			} else {
				// The two-letter code is upper-cased first, so any German culture (de-DE, de-AT,
				// de-CH) gives "DE". Italian, English or any other UI language falls to the
				// Italian Bolzano set.
				if(language == "DE") {
					switch(reportType) {
						case ReportType.CalcoloPoligonali:
						// Several German file names contain non-ASCII letters such as ü and ä, so
						// the files on disk must carry exactly these names for the path to
						// resolve.
						templateName = @"Templates\Bolzano\Tedesco\Berechnung_Poligonzüge_bz_A4.docx";
						break;
					case ReportType.RisultatiCoordinate:
						templateName = @"Templates\Bolzano\Tedesco\Ergebnisse_Koordinaten_bz_A4.docx";
						break;
					case ReportType.RisultatiParziali:
						templateName = @"Templates\Bolzano\Tedesco\Teilbearbeitung_bz_A4.docx";
						break;
					case ReportType.ProspettoDellaDivisione:
						templateName = @"Templates\Bolzano\Tedesco\Teilungsübersicht_bz_A4.docx";
						break;
					case ReportType.LibrettoOriginale:
						templateName = @"Templates\Bolzano\Tedesco\Originales_Feldarbeitsregister_bz_A4.docx";
						break;
					case ReportType.LibrettoNumerato:
						templateName = @"Templates\Bolzano\Tedesco\Nummeriertes_Registerbz_A4.docx";
						break;
					case ReportType.ListaDeiPuntiFiduciali:
						templateName = @"Templates\Bolzano\Tedesco\Liste-der-Festpunkte_bz_A4.docx";
						break;
					case ReportType.LibrettoDiCampagna:
						templateName = @"Templates\Bolzano\Tedesco\Feldrarbeitsegister_bz_A4.docx";
						break;
					case ReportType.ExportMonografia:
						templateName = @"Templates\Bolzano\Tedesco\Monographie_bz_A4.docx";
						break;
					case ReportType.SuperficiEContorni:
						templateName = @"Templates\Bolzano\Tedesco\Flächen_und_Umrisse_bz_A4.docx";
						break;
					case ReportType.StampaGraficaA4:
						templateName = @"Templates\Bolzano\Tedesco\Druck_Grafik_bz_A4.docx";
						break;
					case ReportType.StampaGraficaA3:
						templateName = @"Templates\Bolzano\Tedesco\Druck_Grafik_bz_A3-vert.docx";
						break;
					case ReportType.ExportPdf:
						templateName = @"Templates\Bolzano\Tedesco\Menu_Export_PDF_Teilungsübersicht_bz_A4.docx";
						break;
					case ReportType.ArchivioTipiValidati:
						templateName = @"Templates\Bolzano\Tedesco\Archive_bestätigten_Teilungspläne_bz_A4.docx";
						break;
					case ReportType.ElencoParticelleTrattate:
						templateName = @"Templates\Bolzano\Tedesco\Liste-der-behandelten-Parzellen_bz_A4.docx";
						break;
					case ReportType.ArchivioAttiValidati:
						templateName = @"Templates\Bolzano\Tedesco\Archive-der-bestätigten-Akten_bz_A4.docx";
						break;
					case ReportType.AttoValidato:
						templateName = @"Templates\Bolzano\Tedesco\Bestätigte_Akte_bz_A4.docx";
						break;
					}
				} else {
					// This set mirrors the Trento Italian file names, with the _bz suffix in place
					// of _tn and the Bolzano folder in place of the Trento one.
					switch(reportType) {
						case ReportType.CalcoloPoligonali:
							templateName = @"Templates\Bolzano\Italiano\Calcolo_poligonali_bz_A4.docx";
							break;
						case ReportType.RisultatiCoordinate:
							templateName = @"Templates\Bolzano\Italiano\Risultati_coordinate_bz_A4.docx";
							break;
						case ReportType.RisultatiParziali:
							templateName = @"Templates\Bolzano\Italiano\Risultati_parziali_bz_A4.docx";
							break;
						case ReportType.ProspettoDellaDivisione:
							templateName = @"Templates\Bolzano\Italiano\Prospetto_della_divisione_bz_A4.docx";
							break;
						case ReportType.LibrettoOriginale:
							templateName = @"Templates\Bolzano\Italiano\Libretto_originale_bz_A4.docx";
							break;
						case ReportType.LibrettoNumerato:
							templateName = @"Templates\Bolzano\Italiano\Libretto_numerato_bz_A4.docx";
							break;
						case ReportType.ListaDeiPuntiFiduciali:
							templateName = @"Templates\Bolzano\Italiano\Lista_dei_punti_fiduciali_bz_A4.docx";
							break;
						case ReportType.LibrettoDiCampagna:
							templateName = @"Templates\Bolzano\Italiano\Libretto_di_campagna_bz_A4.docx";
							break;
						case ReportType.ExportMonografia:
							templateName = @"Templates\Bolzano\Italiano\Export_monografia_bz_A4.docx";
							break;
						case ReportType.SuperficiEContorni:
							templateName = @"Templates\Bolzano\Italiano\Superfici_e_contorni_bz_A4.docx";
							break;
						case ReportType.StampaGraficaA4:
							templateName = @"Templates\Bolzano\Italiano\Stampa_grafica_bz_A4.docx";
							break;
						case ReportType.StampaGraficaA3:
							templateName = @"Templates\Bolzano\Italiano\Stampa_grafica_bz_A3-vert.docx";
							break;
						case ReportType.ExportPdf:
							templateName = @"Templates\Bolzano\Italiano\Menu_export_PDF_Prospetto_della_divisione_bz_A4.docx";
							break;
						case ReportType.ArchivioTipiValidati:
							templateName = @"Templates\Bolzano\Italiano\Archivio_tipi_validati_bz_A4.docx";
							break;
						case ReportType.ElencoParticelleTrattate:
							templateName = @"Templates\Bolzano\Italiano\Elenco_particelle_trattate_bz_A4.docx";
							break;
						case ReportType.ArchivioAttiValidati:
							templateName = @"Templates\Bolzano\Italiano\Archivio_atti_validati_bz_A4.docx";
							break;
						case ReportType.AttoValidato:
							templateName = @"Templates\Bolzano\Italiano\Atto_validato_bz_A4.docx";
							break;
					}
				}
			}
			// Resolved against the folder of this assembly; an unlisted report type leaves the
			// name empty and returns the folder itself.
			return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Path.Combine(templateName.Split('\\')));
		}
	}
}
