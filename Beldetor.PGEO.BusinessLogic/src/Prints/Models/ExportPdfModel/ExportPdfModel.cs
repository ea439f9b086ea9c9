/*
 * Top-level data source for the "ExportPDF" report over one LibrettoExportPdf. It provides no
 * fields of its own; it only hands out child sources for the nested regions. "LibrettoOriginale"
 * and "LibrettoOriginaleParteMisure" get a LibrettoModel, and "ProspettoDivisione" gets a
 * ProspettoDivisioneModel, all built from the same LibrettoDAT. Each child gets the shared
 * _tablesToDelete collection. After each request, any queued entries are searched for in the
 * document and deleted.
 */
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.OUT;
using Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoModel;
using Beldetor.PGEO.BusinessLogic.Prints.Models.ProspettoDivisioneModel;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.ExportPdfModel
{
    internal class ExportPdfModel : FieldMergingCallback
    {
        private LibrettoExportPdf libretto;

        private Document document;

        /// <summary>
        /// objectToPrint must be a LibrettoExportPdf or null; the Document is kept so that queued
        /// nodes can be removed from it.
        /// </summary>
        public ExportPdfModel(object objectToPrint, List<Paragraph> notMergedParagraphs, Document document)
        {
            this.libretto = (LibrettoExportPdf)objectToPrint;
            this.document = document;
            this.IsEmpty = (this.libretto == null);
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
            this.FillTablesToDeleteDictionary();
        }

        private void FillTablesToDeleteDictionary()
        {
        }

        /// <summary>
        /// Region names not listed return null, so those regions get no data. The delete pass still
        /// runs whenever the collection is not empty.
        /// </summary>
        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            FieldMergingCallback result = null;

            switch (tableName)
            {
                case "LibrettoOriginale":
                    result = new LibrettoModel.LibrettoModel(libretto.LibrettoDAT, null, this.NotMergedParagraphs, false, "LibrettoOriginale", _tablesToDelete);
                    break;

                case "LibrettoOriginaleParteMisure":
                    result = new LibrettoModel.LibrettoModel(libretto.LibrettoDAT, null, this.NotMergedParagraphs, false, "LibrettoOriginale", _tablesToDelete);
                    break;

                case "ProspettoDivisione":
                    result = new ProspettoDivisioneModel.ProspettoDivisioneModel(libretto.LibrettoDAT, this.NotMergedParagraphs, _tablesToDelete);
                    break;
            }

            // The collection was passed to the child constructors above, so entries they add are
            // handled in this same call.
            if (_tablesToDelete.Count > 0)
            {
                this.SearchAndDeleteNodes(this.document);
            }
            return result;
        }

        /// <summary>
        /// Always sets null and returns false, so no top-level field is merged from this model.
        /// </summary>
        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            fieldValue = null;

            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (this.IsEof)
            {
                this.libretto = null;
                return false;
            }
            return true;
        }

        protected override string MergedDataSourceName
        {
            get { return "ExportPDF"; }
        }
    }
}
