/*
 * Supplies the top-level mail-merge data for printing one Libretto with Aspose.Words. Header
 * fields come from the libretto and from ReportPrintData. The nested regions RigheLibretto and
 * TecnicoRedattore are each given their own model, built from parts of the same libretto. Before
 * the merge runs, the constructor decides which bookmarks to drop. The same NotMergedParagraphs
 * list is passed unchanged to every child model.
 */
using Beldetor.Authentication;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.Entities;
using IT.JALNORIA.Libretto.DAT;
using Libretto = IT.JALNORIA.Libretto.DAT.Libretto;
using System;
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Reporting;
using Beldetor.PGEO.Transversal.Printing;
using System.Drawing.Imaging;
using System.Transactions;
using System.Collections.Concurrent;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoModel
{
    internal class LibrettoModel : FieldMergingCallback
    {
        private Libretto libretto;
        private ReportPrintData reportPrintData;
        private bool enumerated;
        private string reportName;

        public LibrettoModel(object objectToPrint, ReportPrintData reportPrintData, List<Paragraph> notMergedParagraphs, bool enumerated, string reportName, List<string> tablesToDelete = null)
        {
            this.libretto = (Libretto)objectToPrint;
            this.IsEmpty = (this.libretto == null);
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
            this.reportPrintData = reportPrintData;
            this.enumerated = enumerated;
            this.reportName = reportName;

            // When tablesToDelete is given, that list object replaces the inherited one, so
            // bookmark names added later also end up in the caller's list.
            if (tablesToDelete != null)
            {
                this._tablesToDelete = tablesToDelete;
            }

            this.FillTablesToDeleteDictionary();
        }

        /// <summary>
        /// Marks TecnicoBookmark for deletion when there is no libretto or it has no
        /// DatiStatistici. Both the TecnicoRedattore region and the Libretto field read from
        /// DatiStatistici.
        /// </summary>
        private void FillTablesToDeleteDictionary()
        {
            if (this.libretto == null || this.libretto.DatiStatistici == null)
            {
                this._tablesToDelete.Add("TecnicoBookmark");
            }
        }

        #region Protected MailMergeClass override
        protected override string MergedDataSourceName
        {
            get
            {
                return this.reportName;
            }
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(String tableName)
        {
            switch (tableName)
            {
                case "RigheLibretto":
                    {
                        // The enumerated flag from the constructor is passed only to the rows
                        // model.
                        return new RigheLibrettoModel(this.libretto.RigheLibretto, this.enumerated, this.NotMergedParagraphs);
                    }
                case "TecnicoRedattore":
                    {
                        return new TecnicoRedattoreModel(this.libretto.DatiStatistici, this.NotMergedParagraphs);
                    }
            }
            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                // Date and Time are taken at the moment each field is merged and use the current
                // culture's short patterns.
                case "Date":
                    fieldValue = DateTime.Now.ToShortDateString();
                    break;

                case "Time":
                    fieldValue = DateTime.Now.ToShortTimeString();
                    break;

                case "Version":
                    fieldValue = this.reportPrintData.Version;
                    break;

                case "Office":
                    fieldValue = this.reportPrintData.Office;
                    break;

                // Prints the protocol and the presentation year, e.g. ProtocolloPresentazione 45
                // with a DataPresentazione in year Y gives "45/Y". Without DatiStatistici,
                // fieldValue is left as it came in.
                case "Libretto":
                    if (this.libretto.DatiStatistici != null)
                    {
                        fieldValue = String.Format("{0}/{1}", this.libretto.DatiStatistici.ProtocolloPresentazione, this.libretto.DatiStatistici.DataPresentazione.Year);
                    }
                    break;

                case "CodRis":
                    fieldValue = this.reportPrintData.CRC;
                    break;

                default:
                    fieldValue = null;
                    break;
            }

            // A false result tells the merge engine the field is unknown here. Every name outside
            // the switch is set to null first, so it reports false.
            return (fieldValue != null);
        }

        /// <summary>
        /// This class keeps the inherited IsEof, so that check decides when the single libretto
        /// record ends. At the end the libretto reference is dropped.
        /// </summary>
        protected override bool MoveNextExecute()
        {
            if (this.IsEof == true)
            {
                this.libretto = null;
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion
    }
}
