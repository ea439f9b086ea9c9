/*
 * Lists the Riga5 rows of one alignment group in the "PuntiFiduciali" region; AllineamentiModel
 * creates one instance per group. MoveNextExecute selects the row at RecordIndex. GetValueExecute
 * maps Punto, Dist, Squadro and Desc from the row's NomePunto, DistanzaProgressiva, Squadro and
 * Nota.
 */
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.DAT;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoCampagnaModel
{
    internal class PuntiFiducialiModel : FieldMergingCallback
    {
        #region Private Fields

        private List<Riga5> puntiFiduciali;
        private Riga5 currentPuntoFiduciale;

        #endregion

        #region Constructors

        public PuntiFiducialiModel(List<Riga5> puntiFiduciali, List<Paragraph> notMergedParagraphs)
        {
            this.puntiFiduciali = puntiFiduciali;
            // A Riga4 with no following Riga5 rows brings an empty, non-null list, which ends
            // through the count check instead.
            IsEmpty = this.puntiFiduciali == null;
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
            switch (fieldName)
            {
                case "Punto":
                    fieldValue = currentPuntoFiduciale.NomePunto;
                    break;
                case "Dist":
                    fieldValue = currentPuntoFiduciale.DistanzaProgressiva;
                    break;
                case "Squadro":
                    fieldValue = currentPuntoFiduciale.Squadro;
                    break;
                case "Desc":
                    fieldValue = currentPuntoFiduciale.Nota;
                    break;
            }

            // Names not listed leave fieldValue as passed in, so the caller's value decides the
            // result.
            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof) {
                currentPuntoFiduciale = null;
                return false;
            }

            // Reads without advancing; the index must already be past its starting -1.
            currentPuntoFiduciale = puntiFiduciali[RecordIndex];

            return true;
        }

        protected override bool IsEof
        {
            get {
                if (IsEmpty) return true;
                return RecordIndex >= puntiFiduciali.Count;
            }
        }

        protected override string MergedDataSourceName
        {
            get { return "PuntiFiduciali"; }
        }

        #endregion
    }
}
