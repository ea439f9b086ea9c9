/*
 * Top-level data source "LibrettoCampagna" for the field-booklet print. The constructor extracts
 * the booklet's contour rows, its Riga8 rows, and its alignment groups (each Riga4 with the Riga5
 * rows directly after it). It then marks bookmarked tables for deletion when their data is
 * missing. GetChildDataSourceExecute builds the matching child model over those lists or over the
 * booklet's header rows, always passing the shared NotMergedParagraphs list, and passing the
 * document to the survey section. Top-level fields come from the clock, the ReportPrintData and
 * the booklet's presentation data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beldetor.PGEO.Transversal.Printing;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.DAT;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoCampagnaModel
{
    internal class LibrettoCampagnaModel : FieldMergingCallback
    {
        #region Private Fields

        private Libretto libretto;
        private ReportPrintData reportPrintData;
        /// <summary>
        /// These three lists stay null for a null booklet, which FillTablesToDeleteDictionary
        /// treats the same as empty.
        /// </summary>
        private List<Riga7_Contorno> righe7Contorno = null;
        private List<Riga8> righe8 = null;
        private List<RigheLibrettoAllineamento> righeAlleniamento = null;
        private Document document;

        #endregion

        #region Constructors

        public LibrettoCampagnaModel(
            object objectToPrint, 
            ReportPrintData reportPrintData, 
            List<Paragraph> notMergedParagraphs, 
            Document document)
        {
            // The cast throws if the object is not a Libretto. The row lists below are read only
            // for a booklet that is not empty.
            this.libretto = (Libretto)objectToPrint;
            IsEmpty = this.libretto == null;
            RecordIndex = -1;
            NotMergedParagraphs = notMergedParagraphs;
            this.reportPrintData = reportPrintData;
            this.document = document;
            if (!IsEmpty)
            {
                // Both filters keep the rows in booklet order.
                this.righe7Contorno = this.libretto.RigheLibretto.Where(x => x is Riga7_Contorno).Cast<Riga7_Contorno>().ToList();
                this.righe8 = this.libretto.RigheLibretto.Where(x => x is Riga8).Cast<Riga8>().ToList();
                GetRigheAllineamento();
            }
            // Runs even for a null booklet, so in that case all three tables are marked for
            // deletion.
            FillTablesToDeleteDictionary();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Each Riga4 starts a group, and the Riga5 rows directly after it join that group. Rows
        /// between groups are skipped. Example: [Riga4 A, Riga5, Riga5, Riga1, Riga5, Riga4 B]
        /// gives A with two Riga5 rows and B with none. The Riga5 after Riga1 is dropped.
        /// </summary>
        private void GetRigheAllineamento()
        {
            int i = 0;
            righeAlleniamento = new List<RigheLibrettoAllineamento>();
            while (i < this.libretto.RigheLibretto.Count)
            {
                if (this.libretto.RigheLibretto[i] is Riga4)
                {
                    righeAlleniamento.Add(new RigheLibrettoAllineamento((Riga4)this.libretto.RigheLibretto[i], new List<Riga5>()));
                    i++;
                    // The flag turns true on the first row that is not a Riga5. That stops the
                    // inner loop without consuming the row, so if it is a Riga4 it starts the next
                    // group.
                    bool isRiga5 = false;
                    while (!isRiga5 && i < this.libretto.RigheLibretto.Count)
                    {
                        if (this.libretto.RigheLibretto[i] is Riga5)
                        {
                            righeAlleniamento[righeAlleniamento.Count - 1].Righe5.Add((Riga5)this.libretto.RigheLibretto[i]);
                            i++;
                        }
                        else
                            isRiga5 = true;
                    }
                }
                else
                    i++;
            }
        }

        private void FillTablesToDeleteDictionary()
        {
            // Each missing or empty list adds its table's bookmark name to the inherited
            // _tablesToDelete collection.
            if (righe8 == null || righe8.Count == 0)
                _tablesToDelete.Add("EstrattoTAFBookmark");
            if (righe7Contorno == null || righe7Contorno.Count == 0)
                _tablesToDelete.Add("DefinizioneContronoBookmark");
            if (righeAlleniamento == null || righeAlleniamento.Count == 0)
                _tablesToDelete.Add("AllineamentiBookmark");
        }

        #endregion

        #region Override Methods

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            switch (tableName)
            {
                case "DatiStatistici":
                    // Either header row may be null; DatiStatisticiModel treats the source as
                    // empty only when both are.
                    return new DatiStatisticiModel(libretto.DatiStatistici, libretto.QuotePrecisioni, NotMergedParagraphs);
                case "Contorni":
                    return new ContorniModel(righe7Contorno, NotMergedParagraphs);
                case "Rilievo":
                    // Gets the document so that RilievoModel can remove bookmarks or delete
                    // station tables record by record.
                    return new RilievoModel(libretto.RigheLibrettoWithoutRow0andRow9, NotMergedParagraphs, document);
                case "EstrattoTAF":
                    return new EstrattoTAFModel(righe8, NotMergedParagraphs);
                case "Allineamenti":
                    return new AllineamentiModel(righeAlleniamento, NotMergedParagraphs);
            }

            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "Date":
                    // Date and Time are read from the clock at merge time and formatted with the
                    // current culture.
                    fieldValue = System.DateTime.Now.ToShortDateString();
                    break;
                case "Time":
                    fieldValue = System.DateTime.Now.ToShortTimeString();
                    break;
                case "Version":
                    fieldValue = reportPrintData.Version;
                    break;
                case "Office":
                    fieldValue = reportPrintData.Office;
                    break;
                case "Libretto":
                    // Formats as protocol, slash, presentation year, for example "123/" followed
                    // by the year. Without presentation data the field keeps the caller's value.
                    if(this.libretto.DatiStatistici != null)
                        fieldValue = string.Format("{0}/{1}", this.libretto.DatiStatistici.ProtocolloPresentazione, this.libretto.DatiStatistici.DataPresentazione.Year);
                    break;
                case "CodRis":
                    fieldValue = reportPrintData.CRC;
                    break;
                default:
                    fieldValue = null;
                    break;
            }

            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof) {
                // Eof comes from the inherited IsEof; at that point the booklet reference is
                // dropped.
                libretto = null;
                return false;
            }

            return true;
        }

        protected override string MergedDataSourceName
        {
            get { return "LibrettoCampagna"; }
        }

        #endregion
    }
}
