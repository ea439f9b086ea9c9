/*
 * Feeds the booklet's text rows to the RigheLibretto template region, one record per RigaLibretto,
 * each printed through its ToString with an optional 3-digit sequence prefix. LibrettoModel
 * creates it on demand with the booklet's row list, the numbering flag and the shared list of
 * paragraphs that were not merged. MoveNextExecute loads currentRiga at RecordIndex, and
 * GetValueExecute reads that row, so a value can only be produced after a successful move.
 */
using Beldetor.PGEO.Transversal.Printing;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.DAT;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Transactions;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoModel
{
    /// <summary>
    /// Mail-merge source with one text line per booklet row. Each line can optionally carry a
    /// sequence number.
    /// </summary>
    internal class RigheLibrettoModel : FieldMergingCallback
    {
        private List<RigaLibretto> righe;
        private RigaLibretto currentRiga;
        private bool enumerated;

        /// <summary>
        /// A null list sets IsEmpty. RecordIndex starts at -1, before the first row.
        /// </summary>
        public RigheLibrettoModel(List<RigaLibretto> righe, bool enumerated, List<Paragraph> notMergedParagraphs)
        {
            this.righe = righe;
            this.IsEmpty = (this.righe == null);
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
            this.enumerated = enumerated;
        }

        #region Protected MailMergeClass override
        /// <summary>
        /// A null row list counts as ended at once. Otherwise the end is when RecordIndex reaches
        /// Count, so a list of 2 rows serves indexes 0 and 1 and ends at 2. Testing IsEmpty first
        /// keeps Count from being read on a null list.
        /// </summary>
        protected override bool IsEof
        {
            get
            {
                return ((this.IsEmpty == true)
                                || ((this.IsEmpty == false)
                                    && (this.RecordIndex >= this.righe.Count)));
            }
        }

        protected override string MergedDataSourceName
        {
            get
            {
                return "RigheLibretto";
            }
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(String tableName)
        {
            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            // Only the Riga field is handled. Any other field name leaves fieldValue as the caller
            // passed it, and the return value follows that.
            if (fieldName == "Riga")
            {
                // When enumerated, the row is numbered from 1 and padded to 3 digits, for example
                // "007> text". Numbers above 999 are not cut and just print wider.
                fieldValue = (this.enumerated == true) ? String.Format("{0}> {1}", (this.RecordIndex + 1).ToString().PadLeft(3, '0'), this.currentRiga.ToString()) : this.currentRiga.ToString();
            }

            return (fieldValue != null);
        }

        protected override bool MoveNextExecute()
        {
            if (this.IsEof == true)
            {
                this.currentRiga = null;
                return false;
            }
            else
            {
                // IsEof has just checked that RecordIndex is below Count, so this index is in
                // range.
                this.currentRiga = this.righe[this.RecordIndex];
                return true;
            }
        }
        #endregion
    }
}
