/*
 * Supplies the "Allineamenti" merge region, one record per alignment group: a Riga4 header plus
 * the Riga5 rows that follow it, already paired up as RigheLibrettoAllineamento. MoveNextExecute
 * selects the current group. GetValueExecute reads the header's fields from that group. A nested
 * "PuntiFiduciali" region gets a child source over the same group's Riga5 rows.
 */
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Reporting;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoCampagnaModel
{
    internal class AllineamentiModel : FieldMergingCallback
    {
        #region Private Fields

        private List<RigheLibrettoAllineamento> righe;
        private RigheLibrettoAllineamento currentRiga;

        #endregion

        #region Constructors

        public AllineamentiModel(List<RigheLibrettoAllineamento> righe, List<Paragraph> notMergedParagraphs)
        {
            this.righe = righe;
            // A null list counts as empty, so IsEof is true at once. An empty but non-null list
            // instead reaches Eof through the count check.
            IsEmpty = this.righe == null;
            RecordIndex = -1;
            NotMergedParagraphs = notMergedParagraphs;
        }

        #endregion

        #region Override Methods

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            // Uses the group chosen by the last MoveNextExecute. Before any move currentRiga is
            // null, and reading Righe5 would throw.
            if (tableName == "PuntiFiduciali")
                return new PuntiFiducialiModel(currentRiga.Righe5, NotMergedParagraphs);
            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "Origine":
                    fieldValue = currentRiga.Riga4.IdentificativoOrigine;
                    break;
                case "Orient":
                    fieldValue = currentRiga.Riga4.IdentificativoOrientamento;
                    break;
                case "Ang":
                    fieldValue = currentRiga.Riga4.Angolo;
                    break;
                case "Nota":
                    fieldValue = currentRiga.Riga4.Nota;
                    break;
            }

            // A name not listed leaves fieldValue as passed in, so the result then depends on the
            // caller's value. A listed field whose property is null reports false.
            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof) {
                currentRiga = null;
                return false;
            }

            // Reads the row at RecordIndex without moving the index. Because the index starts at
            // -1, it must be advanced before this runs, or the list lookup throws.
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
            get { return "Allineamenti"; }
        }

        #endregion
    }
}
