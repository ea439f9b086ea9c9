/*
 * Feeds the "Contorni" merge region with one record per contour. The flat Riga7_Contorno list is
 * cut into groups, each starting at a row with IsFirstRiga set. MoveNextExecute gathers one group
 * into currentContorno and remembers its first row. GetValueExecute reads the vertex count from
 * that first row, and the nested "RigheContorno" region gets a child source over the group.
 */
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.DAT;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoCampagnaModel
{
    internal class ContorniModel : FieldMergingCallback
    {
        #region Private Fields

        private List<Riga7_Contorno> righeContorni;
        private Riga7_Contorno firstRiga;
        /// <summary>
        /// This one list is reused for every record: it is cleared and refilled on each move.
        /// </summary>
        private List<Riga7_Contorno> currentContorno;

        #endregion

        #region Constructors

        public ContorniModel(List<Riga7_Contorno> righeContorni, List<Paragraph> notMergedParagraphs)
        {
            this.righeContorni = righeContorni;
            IsEmpty = this.righeContorni == null;
            RecordIndex = -1;
            NotMergedParagraphs = notMergedParagraphs;
            currentContorno = new List<Riga7_Contorno>();
        }

        #endregion

        #region Override Methods

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            if (tableName == "RigheContorno")
                return new RigheContornoModel(currentContorno, NotMergedParagraphs);
            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            if (fieldName == "NumVert")
                fieldValue = firstRiga.NumeroVertici;

            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof) {
                firstRiga = null;
                return false;
            }

            currentContorno.Clear();
            // Takes rows forward from RecordIndex until the next IsFirstRiga row or the end of the
            // list. Example: flags [T,F,F,T,F] with RecordIndex 0 gather rows 0–2 and stop with
            // the index at 3.
            do
            {
                // If the group's starting row lacks IsFirstRiga, as when the list begins with such
                // a row, firstRiga keeps its previous value, which for the first group is null.
                if (righeContorni[RecordIndex].IsFirstRiga)
                    firstRiga = righeContorni[RecordIndex];
                currentContorno.Add(righeContorni[RecordIndex]);
                RecordIndex++;
            } while (RecordIndex < righeContorni.Count && !righeContorni[RecordIndex].IsFirstRiga);

            // Steps back onto the group's last row, so a single advance lands on the next group's
            // first row. In the example the index goes 3 → 2, and the next advance reaches row 3.
            RecordIndex--;

            return true;
        }

        protected override bool IsEof
        {
            get {
                if (IsEmpty) return true;
                return RecordIndex >= righeContorni.Count;
            }
        }

        protected override string MergedDataSourceName
        {
            get { return "Contorni"; }
        }

        #endregion
    }
}
