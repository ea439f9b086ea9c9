/*
 * Walks a list of TablesPoligonali as the Calcoli merge region, with one record per entry. For the
 * current entry it exposes three nested regions: the BeforeTable and AfterTable text lists and the
 * calculation DataTable. MoveNextExecute sets currentTable, which GetChildDataSourceExecute reads,
 * so child regions are only valid after a successful move.
 */
using Beldetor.PGEO.Transversal.Printing;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.ELAB;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Transactions;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.PolygonsCalculationModel
{
    internal class CalcoliModel : FieldMergingCallback
    {
        private List<TablesPoligonali> tables;
        private TablesPoligonali currentTable;

        public CalcoliModel(List<TablesPoligonali> tables, List<Paragraph> notMergedParagraphs)
        {
            this.tables = tables;
            this.IsEmpty = (this.tables == null);
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
        }

        #region Protected MailMergeClass override
        /// <summary>
        /// A null list is empty. A non-null list ends once RecordIndex reaches Count: with 2
        /// entries, indexes 0 and 1 are read and index 2 is the end. An empty list ends at once.
        /// </summary>
        protected override bool IsEof
        {
            get
            {
                return ((this.IsEmpty == true)
                                || ((this.IsEmpty == false)
                                    && (this.RecordIndex >= this.tables.Count)));
            }
        }

        protected override string MergedDataSourceName
        {
            get
            {
                return "Calcoli";
            }
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(String tableName)
        {
            switch (tableName)
            {
                case "BeforeTable":
                    {
                        return new TextListModel("BeforeTable", this.currentTable.BeforeTable, this.NotMergedParagraphs);
                    }
                case "AfterTable":
                    {
                        return new TextListModel("AfterTable", this.currentTable.AfterTable, this.NotMergedParagraphs);
                    }
                case "CalcoliTable":
                    {
                        return new CalcoliTableModel(this.currentTable.tablePoligonali, this.NotMergedParagraphs);
                    }
            }
            return null;
        }

        /// <summary>
        /// No field is set here, and the result only reflects the incoming fieldValue. All visible
        /// data in this region comes from the child regions.
        /// </summary>
        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            return (fieldValue != null);
        }

        protected override bool MoveNextExecute()
        {
            if (this.IsEof == true)
            {
                this.currentTable = null;
                return false;
            }
            else
            {
                // RecordIndex starts at -1 in the constructor, so it must already be advanced to
                // the record being read when this runs.
                this.currentTable = this.tables[this.RecordIndex];
                return true;
            }
        }
        #endregion
    }
}
