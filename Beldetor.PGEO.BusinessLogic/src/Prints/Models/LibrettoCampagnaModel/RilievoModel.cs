/*
 * Drives the "Rilievo" region with one record per Riga1 station row, which is either
 * Riga1_Celerimetrica or Riga1_GPS. MoveNextExecute selects the station and collects the Riga2
 * rows that reference it from the full row list. When the merge opens a nested "StazioneCel" or
 * "StazioneGPS" region, the region matching the current station type gets a child source. The
 * other region's bookmarked table is deleted from the document, so each record keeps only the
 * table for its station type.
 */
using System.Collections.Generic;
using System.Linq;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.DAT;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoCampagnaModel
{
    internal class RilievoModel : FieldMergingCallback
    {
        #region Private Fields

        private List<Riga1> righe1Libretto;
        private Riga1_Celerimetrica currentRiga1Celemetrica;
        private List<Riga2_Celerimetrica> currentRighe2Celerimetriche;
        private Riga1_GPS currentRiga1GPS;
        private List<Riga2_GPS> currentRighe2GPS;
        private IList<RigaLibretto> allRigheLibretto;
        private Document document;

        #endregion

        #region Constructors

        public RilievoModel(IList<RigaLibretto> allRigheLibretto, List<Paragraph> notMergedParagraphs, Document document)
        {
            this.allRigheLibretto = allRigheLibretto;
            // Where and ToList return a list even with no matches. A booklet without Riga1 rows
            // therefore ends through the count check rather than through IsEmpty.
            righe1Libretto = allRigheLibretto.Where(x => x is Riga1).Cast<Riga1>().ToList();
            IsEmpty = righe1Libretto == null;
            RecordIndex = -1;
            NotMergedParagraphs = notMergedParagraphs;
            this.document = document;
        }

        #endregion

        #region Override Methods

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            switch (tableName)
            {
                case "StazioneCel":
                    if (currentRiga1Celemetrica != null)
                    {
                        // For a matching station, the table stays for merging and only its
                        // bookmark is removed.
                        document.Range.Bookmarks.Remove("StazioneCelerimetricBookmark");
                        return new StazioneCelerimetricaModel(currentRiga1Celemetrica, currentRighe2Celerimetriche, NotMergedParagraphs);
                    }
                    // With no matching station, the table found through the bookmark is deleted
                    // and no child source is returned.
                    PrintUtils.SearchAndDeleteNode(document, NodeType.Table, "StazioneCelerimetricBookmark");
                    break;
                case "StazioneGPS":
                    if (currentRiga1GPS != null)
                    {
                        document.Range.Bookmarks.Remove("StazioneGPSBookmark");
                        return new StazioneGPSModel(currentRiga1GPS, currentRighe2GPS, NotMergedParagraphs);
                    }
                    PrintUtils.SearchAndDeleteNode(document, NodeType.Table, "StazioneGPSBookmark");
                    break;
            }

            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof)
            {
                // Both stations are cleared at Eof, so nested requests after the last record take
                // the delete branch.
                currentRiga1Celemetrica = null;
                currentRiga1GPS = null;
                return false;
            }

            Riga1 riga1 = righe1Libretto[RecordIndex];

            if (riga1 is Riga1_Celerimetrica)
            {
                currentRiga1Celemetrica = (Riga1_Celerimetrica)riga1;
                // Matches by reference, so observation rows go only to the exact station object
                // they point to. Each station rescans the whole row list, so the cost is stations
                // × rows.
                currentRighe2Celerimetriche = allRigheLibretto.Where(x => x is Riga2_Celerimetrica
                    && object.ReferenceEquals(((Riga2_Celerimetrica)x).Riga1CelerimetricaReference, currentRiga1Celemetrica)).Cast<Riga2_Celerimetrica>().ToList();
                // Clearing the GPS station makes this record's "StazioneGPS" request delete its
                // table.
                currentRiga1GPS = null;
            }
            else if (riga1 is Riga1_GPS)
            {
                currentRiga1GPS = (Riga1_GPS)riga1;
                currentRighe2GPS = allRigheLibretto.Where(x => x is Riga2_GPS && object.ReferenceEquals(((Riga2_GPS)x).Riga1GPS, currentRiga1GPS)).Cast<Riga2_GPS>().ToList();
                // Likewise, clearing the Riga1_Celerimetrica station here makes this record's
                // "StazioneCel" request delete that table.
                currentRiga1Celemetrica = null;
            }

            return true;
        }

        protected override bool IsEof
        {
            get { 
                if (IsEmpty) return true;
                return RecordIndex >= righe1Libretto.Count;
            }
        }

        protected override string MergedDataSourceName
        {
            get { return "Rilievo"; }
        }

        #endregion
    }
}
