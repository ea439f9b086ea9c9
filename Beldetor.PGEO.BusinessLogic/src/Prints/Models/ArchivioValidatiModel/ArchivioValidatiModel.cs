/*
 * Supplies the merge data for the validated archive report from an ArchivioLibretti. The header
 * shows the print date, time, version and office, a title built from a resource text and the sort
 * order, and each filter value the archive was searched with. The "Libretti" region is delegated
 * to this namespace's LibrettiModel over LibrettiArchInfo. The archive object is therefore the
 * single record, and its list feeds the child rows.
 */
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.OUT;
using Beldetor.PGEO.BusinessLogic.Properties;
using Beldetor.PGEO.Transversal.Printing;
using System;
using System.Collections.Generic;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.ArchivioValidatiModel
{
    class ArchivioValidatiModel : FieldMergingCallback
    {
        private ArchivioLibretti _archivio;
        private ReportPrintData _reportPrintData;

        public ArchivioValidatiModel(object objectToPrint, ReportPrintData reportPrintData, List<Paragraph> notMergedParagraphs)
        {
            _archivio = (ArchivioLibretti)objectToPrint;
            // IsEmpty reflects only a null archive; an archive whose list is empty is not flagged
            // here.
            IsEmpty = _archivio == null;
            RecordIndex = -1;
            NotMergedParagraphs = notMergedParagraphs;
            _reportPrintData = reportPrintData;
            FillTablesToDeleteDictionary();
        }

        private void FillTablesToDeleteDictionary()
        {
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            if (tableName == "Libretti")
                return new LibrettiModel(_archivio.LibrettiArchInfo, NotMergedParagraphs);

            return null;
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

                case "Title":
                    // The title joins the resource text and Ordinamento with one space; with a
                    // sort value "X" it becomes the resource text followed by " X".
                    fieldValue = string.Format("{0} {1}", Resources.ValidatedTipesArchiveTitle, _archivio.Ordinamento);
                    break;

                case "Protocollo":
                    // Filter values are passed through unchanged. A null filter value makes the
                    // method return false, so that field is reported as not found.
                    fieldValue = _archivio.Filter.Protocollo;
                    break;

                case "Anno":
                    fieldValue = _archivio.Filter.Year;
                    break;

                case "Comune":
                    fieldValue = _archivio.Filter.Comune;
                    break;

                case "TechRed":
                    fieldValue = _archivio.Filter.TecnicoRedatore;
                    break;

                case "TechInc":
                    fieldValue = _archivio.Filter.TecnicoIncaricato;
                    break;

                case "Attendibilita":
                    fieldValue = _archivio.Filter.Attendibilita;
                    break;

                case "Particelle":
                    fieldValue = _archivio.Filter.Particelle;
                    break;

                default:
                    fieldValue = null;
                    break;
            }

            // Every field not listed above is set to null and so reported as not found.
            return ((fieldValue != null) ? true : false);
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof)
            {
                // At the end the archive is released and false is returned. Otherwise true is
                // returned without moving anything, since there is only one record.
                _archivio = null;
                return false;
            }

            return true;
        }

        protected override string MergedDataSourceName
        {
            get 
            {
                return "Archivio";
            }
        }
    }
}
