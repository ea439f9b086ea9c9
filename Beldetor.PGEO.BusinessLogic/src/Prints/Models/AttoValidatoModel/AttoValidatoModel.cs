/*
 * Builds the merge data for a validated act report from an AttoValidatoPrintingData. Header values
 * come from ReportPrintData and from the act's statistics. Three regions are served by child
 * models: observed points from ArcInfo, boundary rows (Riga7_Contorno) and TAF extract rows
 * (Riga8), both split out of the LibrettoDAT rows. The constructor fills the row lists before
 * calling FillTablesToDeleteDictionary, which reads them to queue in _tablesToDelete the bookmarks
 * of sections without data.
 */
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.OUT;
using IT.JALNORIA.ResourceManager;
using Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoCampagnaModel;
using Beldetor.PGEO.BusinessLogic.Properties;
using Beldetor.PGEO.Transversal.Printing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.AttoValidatoModel
{
    class AttoValidatoModel : FieldMergingCallback
    {
        private AttoValidatoPrintingData _attoValidato;
        private ReportPrintData _reportPrintData;

        private List<Riga7_Contorno> _righe7Contorno;
        private List<Riga8> _righe8;

        public AttoValidatoModel(object objectToPrint, ReportPrintData reportPrintData, List<Paragraph> notMergedParagraphs)
        {
            // A null object only sets IsEmpty; the row lists then stay null and every table is
            // queued for removal.
            _attoValidato = (AttoValidatoPrintingData)objectToPrint;
            IsEmpty = _attoValidato == null;

            if (_attoValidato != null && _attoValidato.LibrettoDAT != null)
            {
                // The same row list is filtered twice by runtime type, keeping order, so each
                // child region sees only its own kind of row.
                _righe7Contorno = _attoValidato.LibrettoDAT.RigheLibretto.Where(x => x is Riga7_Contorno).Cast<Riga7_Contorno>().ToList();
                _righe8 = _attoValidato.LibrettoDAT.RigheLibretto.Where(x => x is Riga8).Cast<Riga8>().ToList();
            }

            RecordIndex = -1;
            NotMergedParagraphs = notMergedParagraphs;
            _reportPrintData = reportPrintData;
            FillTablesToDeleteDictionary();
        }

        private void FillTablesToDeleteDictionary()
        {            
            // The coordinates bookmark is queued when there is no act, no ArcInfo, or a null or
            // empty point list.
            if (_attoValidato == null || _attoValidato.ArcInfo == null || _attoValidato.ArcInfo.PuntiOsservati == null || _attoValidato.ArcInfo.PuntiOsservati.Count == 0)
            {
                _tablesToDelete.Add("CoordinateBookmark");
            }

            // The lists are set whenever the act and LibrettoDAT are non-null, so the
            // short-circuit keeps Count() from running on a null list.
            if (_attoValidato == null || _attoValidato.LibrettoDAT == null || _righe7Contorno.Count() == 0)
            {
                _tablesToDelete.Add("DefinizioneContronoBookmark");
            }

            // Testing the list itself covers both a missing act and a missing LibrettoDAT, because
            // in both cases the list stays null.
            if (_righe8 == null || _righe8.Count == 0)
            {
                _tablesToDelete.Add("EstrattoTAFBookmark");
            }
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            switch (tableName)
            {
                case "Punti":
                    return new PuntiModel(_attoValidato.ArcInfo.PuntiOsservati, NotMergedParagraphs);

                case "Contorni":
                    // ContorniModel comes from the LibrettoCampagnaModel namespace, so boundary
                    // rows are printed through that report's model.
                    return new Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoCampagnaModel.ContorniModel(_righe7Contorno, NotMergedParagraphs);
                    
                case "EstrattoTAF":
                    return new EstrattoTAFModel(_righe8, NotMergedParagraphs);

                default:
                    return null;
            }
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "Date":
                    fieldValue = DateTime.Now.ToShortDateString();
                    break;

                case "Time":
                    fieldValue = DateTime.Now.ToShortTimeString();
                    break;

                case "Version":
                    fieldValue = _reportPrintData.Version;
                    break;

                case "Office":
                    fieldValue = _reportPrintData.Office;
                    break;

                case "Libretto":
                    // Without LibrettoDAT or its statistics, the case breaks early and leaves
                    // fieldValue as the caller passed it.
                    if (_attoValidato.LibrettoDAT == null || _attoValidato.LibrettoDAT.DatiStatistici == null) break;
                    // Prints the protocol number and the presentation year separated by a slash:
                    // protocol 57 presented in year Y prints as "57/Y".
                    fieldValue = string.Format("{0}/{1}", _attoValidato.LibrettoDAT.DatiStatistici.ProtocolloPresentazione, _attoValidato.LibrettoDAT.DatiStatistici.DataPresentazione.Year);
                    break;

                case "CodRis":
                    fieldValue = _reportPrintData.CRC;
                    break;

                default:
                    fieldValue = null;
                    break;
            }

            return ((fieldValue != null) ? true : false);
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof)
            {
                // At the end the act is dropped and false is returned. Otherwise true is returned,
                // since the act is the only record.
                _attoValidato = null;
                return false;
            }

            return true;
        }

        protected override string MergedDataSourceName
        {
            get 
            {
                return "AttoValidato";
            }
        }
    }
}
