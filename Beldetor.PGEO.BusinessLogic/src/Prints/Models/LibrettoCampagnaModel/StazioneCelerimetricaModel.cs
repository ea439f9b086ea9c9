/*
 * Single-record source for the "StazioneCel" region, created by RilievoModel for one
 * Riga1_Celerimetrica station. GetValueExecute maps Stazione, Altezza and Nota from the station
 * row. The nested "Osservazioni" region gets a child source over the station's Riga2_Celerimetrica
 * rows.
 */
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.DAT;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoCampagnaModel
{
    internal class StazioneCelerimetricaModel : FieldMergingCallback
    {
        #region Private Fields

        private Riga1_Celerimetrica riga1;
        private List<Riga2_Celerimetrica> righe2;
        private List<Riga2> currentRiga2;

        #endregion

        #region Constructors

        public StazioneCelerimetricaModel(Riga1_Celerimetrica riga1, List<Riga2_Celerimetrica> righe2, List<Paragraph> notMergedParagraphs)
        {
            this.riga1 = riga1;
            this.righe2 = righe2;
            // Only the station row decides emptiness; the observation list is passed to the child
            // unchanged, even if null.
            IsEmpty = this.riga1 == null;
            RecordIndex = -1;
            NotMergedParagraphs = notMergedParagraphs;
        }

        #endregion

        #region Override Methods

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            if (tableName == "Osservazioni")
                return new StazioneCelOsservazioniModel(righe2, NotMergedParagraphs);

            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "Stazione":
                    fieldValue = riga1.NomeStazione;
                    break;
                case "Altezza":
                    fieldValue = riga1.AltezzaStrumentale;
                    break;
                case "Nota":
                    fieldValue = riga1.Nota;
                    break;
                default:
                    // Unknown names return false instead of the caller's value.
                    fieldValue = null;
                    break;
            }

            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof) {
                // The record count comes from the inherited IsEof; at its end the station row is
                // dropped.
                riga1 = null;
                return false;
            }

            return true;
        }

        protected override string MergedDataSourceName
        {
            get { return "StazioneCel"; }
        }

        #endregion
    }
}
