/*
 * Walks a list of booklet rows under the region name "RigheLibretto", but maps no fields and opens
 * no nested regions. The region therefore repeats once per row, while each field's outcome depends
 * only on the value the caller passes in.
 */
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.DAT;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoCampagnaModel
{
    internal class RigheLibrettoModel : FieldMergingCallback
    {
        #region Private Fields

        private List<RigaLibretto> righe;
        private RigaLibretto currentRiga;

        #endregion

        #region Constructors

        public RigheLibrettoModel(List<RigaLibretto> righe, List<Paragraph> notMergedParagraphs)
        {
            this.righe = righe;
            // A null list ends at once; an empty list ends through the count check.
            IsEmpty = this.righe == null;
            RecordIndex = -1;
            NotMergedParagraphs = notMergedParagraphs;
        }

        #endregion

        #region Override Methods

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            // No field name is mapped: the result is true only when the caller already supplied a
            // non-null value.
            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof) {
                currentRiga = null;
                return false;
            }

            // The selected row is not read by any field; the index must already be past -1 here.
            currentRiga = righe[RecordIndex];

            return true;
        }

        protected override bool IsEof
        {
            get {
                if (IsEmpty) return true;
                return RecordIndex >= righe.Count;
            }
        }

        protected override string MergedDataSourceName
        {
            get { return "RigheLibretto"; }
        }

        #endregion
    }
}
