/*
 * Supplies Aspose.Words mail-merge data for a report built from an ElencoAttiValidati list. Header
 * fields come from the list and from ReportPrintData. The "Libretti" region is handed to a
 * LibrettiModel, which walks each Libretto in the list. The whole list counts as one record, so
 * region rows come from the child model created on request.
 */
using Aspose.Words;
using Aspose.Words.Reporting;
using Beldetor.PGEO.Transversal.Printing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.ArchivioAttiValidatiModel
{
    class ArchivioAttiValidatiModel : FieldMergingCallback
    {
        private ElencoAttiValidati _elencoAtti;
        private ReportPrintData _reportPrintData;

        public ArchivioAttiValidatiModel(object objectToPrint, ReportPrintData reportPrintData, List<Paragraph> notMergedParagraphs)
        {
            _elencoAtti = (ElencoAttiValidati)objectToPrint;
            // A null objectToPrint only sets IsEmpty, but the cast above throws if a non-null
            // object of another type is passed.
            IsEmpty = _elencoAtti == null;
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
                return new LibrettiModel(_elencoAtti.Libretti.ToList(), NotMergedParagraphs);

            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "Date":
                    // Date and Time are read from the clock on each request, so fields merged at
                    // different moments can differ.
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

                case "Anno":
                    fieldValue = _elencoAtti.Anno;
                    break;

                default:
                    fieldValue = null;
                    break;
            }

            // Any name not matched above is set to null, so returning false tells the merge this
            // source has no value for that field.
            return ((fieldValue != null) ? true : false);
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof)
            {
                // At the end the list is dropped and false is returned. Otherwise true is returned
                // with nothing advanced, since the whole list is the single record.
                _elencoAtti = null;
                return false;
            }

            return true;
        }

        protected override string MergedDataSourceName
        {
            get 
            {
                return "ElencoTipiValidati";
            }
        }
    }
}
