/*
 * Lists the booklet's Riga8 rows in the "EstrattoTAF" region, one record per row. MoveNextExecute
 * selects the row at RecordIndex. GetValueExecute maps the point id, the north and east
 * coordinates with two decimals, and the reliability. It adds a note only for rows that are
 * Riga8_PuntoFiduciale.
 */
using System.Collections.Generic;
using System.Globalization;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.DAT;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoCampagnaModel
{
    internal class EstrattoTAFModel : FieldMergingCallback
    {
        #region Private Fields

        private List<Riga8> righe;
        private Riga8 currentRiga;

        #endregion

        #region Constructors

        public EstrattoTAFModel(List<Riga8> righe, List<Paragraph> notMergedParagraphs)
        {
            this.righe = righe;
            // A null list makes IsEof true at once; an empty list ends through the count check.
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
            switch (fieldName)
            {
                case "Punto":
                    fieldValue = currentRiga.IdentificativoPunto;
                    break;
                case "Nord":
                    // InvariantCulture keeps a dot as the decimal separator whatever the thread
                    // culture. For example, 5012345.678 prints as "5012345.68".
                    fieldValue = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", currentRiga.CoordinataNord);
                    break;
                case "Est":
                    fieldValue = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", currentRiga.CoordinataEst);
                    break;
                case "Att":
                    fieldValue = currentRiga.Attendibilita;
                    break;
                case "Nota":
                    // Other Riga8 rows carry no note, so for them fieldValue stays as passed in.
                    if (currentRiga is Riga8_PuntoFiduciale)
                        fieldValue = ((Riga8_PuntoFiduciale) currentRiga).Nota;
                    break;
            }

            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof) {
                currentRiga = null;
                return false;
            }

            // The index must already have been moved past its starting -1, or this lookup throws.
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
            get { return "EstrattoTAF"; }
        }

        #endregion
    }
}
