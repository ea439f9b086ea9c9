/*
 * Two mail-merge sources for the contours-and-areas report. SuperficiContorniModel takes one
 * Elaborazione as its single record and fills header fields from ReportPrintData, the clock and
 * the elaboration. It hands the "Aree" child region an AreeModel over libretto.Aree. AreeModel
 * yields one row per Area, with its reference row, a 1-based sequence number and the area at two
 * decimals. When there are no areas, the "NoPoligoniChiusi" field carries a resource message
 * instead.
 */
using System;
using System.Collections.Generic;
using Aspose.Words.Reporting;
using Beldetor.PGEO.Transversal.Printing;
using Aspose.Words;
using System.Resources;
using IT.JALNORIA.Libretto.ELAB;
using Beldetor.PGEO.BusinessLogic.Prints.Models.RisultatiCoordinateModel;
using System.Globalization;
using Beldetor.PGEO.BusinessLogic.Prints.Models.Errors;
using Beldetor.PGEO.BusinessLogic.Prints.Models.RisultatiParzialiModel;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.SuperficiContorniModel
{
    /// <summary>
    /// Child source for the "Aree" region: RecordIndex selects the current Area, IsEof stops at the
    /// list count, and a null list makes the source empty.
    /// </summary>
    class AreeModel : FieldMergingCallback
    {
        List<Area> aree;
        Area currentArea;

        public AreeModel(List<Area> aree, List<Paragraph> notMergedParagraphs)
        {
            this.aree = aree;
            IsEmpty = this.aree == null;
            RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "Riga":
                    fieldValue = currentArea.RigaRiferimento;
                    break;
                case "Num":
                    // Taken from the position rather than from the Area, so numbering is 1-based
                    // and follows list order: RecordIndex 0 prints 1, RecordIndex 4 prints 5.
                    fieldValue = RecordIndex + 1;
                    break;
                case "Area":
                    // Invariant culture with two decimals, e.g. 1234.5 becomes "1234.50".
                    fieldValue = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", currentArea.AreaAssociata);
                    break;
            }

            // Unmatched names keep the incoming fieldValue.
            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof)
            {
                currentArea = null;
                return false;
            }
            // RecordIndex must be within 0..Count-1, since IsEof guards only the upper end.
            currentArea = aree[RecordIndex];
            return true;
        }

        protected override bool IsEof
        {
            get
            {
                if (IsEmpty)
                {
                    return true;
                }
                return RecordIndex >= aree.Count;
            }
        }

        protected override string MergedDataSourceName
        {
            get { return "Aree"; }
        }
    }

    /// <summary>
    /// Single-record source whose record is the Elaborazione cast from objectToPrint; a null object
    /// marks it empty.
    /// </summary>
    class SuperficiContorniModel : FieldMergingCallback
    {
        Elaborazione libretto;
        ReportPrintData reportPrintData;

        public SuperficiContorniModel(object objectToPrint, ReportPrintData reportPrintData, List<Paragraph> notMergedParagraphs)
        {
            libretto = (Elaborazione)objectToPrint;
            IsEmpty = libretto == null;
            RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
            this.reportPrintData = reportPrintData;
            this.FillTablesToDeleteDictionary();
        }

        /// <summary>
        /// Queues nothing, so every bookmarked table of this report is kept.
        /// </summary>
        void FillTablesToDeleteDictionary()
        {
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            // The child shares NotMergedParagraphs with this model; any other region name gets no
            // source.
            if (tableName == "Aree")
                return new AreeModel(libretto.Aree, this.NotMergedParagraphs);
            else
                return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "Date":
                    fieldValue = DateTime.Now.ToShortDateString();
                    break;
                case "Time":
                    fieldValue = DateTime.Now.ToShortTimeString();
                    break;
                case "Version":
                    fieldValue = reportPrintData.Version;
                    break;
                case "Office":
                    fieldValue = reportPrintData.Office;
                    break;
                case "Libretto":
                    // e.g. Protocollo 42 and Anno 7 render as "42/7".
                    fieldValue = string.Format("{0}/{1}", libretto.Protocollo, libretto.Anno);
                    break;
                case "CodRis":
                    fieldValue = reportPrintData.CRC;
                    break;
                case "NoPoligoniChiusi":
                    // With at least one area the case breaks without assigning, so fieldValue
                    // keeps its incoming value. With a null or empty list the
                    // ProcessingNoClosedPolygons text is set, so zero areas print that message.
                    if ((libretto.Aree != null) && (libretto.Aree.Count != 0))
                        break;
                    fieldValue = Properties.Resources.ProcessingNoClosedPolygons;
                    break;
                default:
                    // Unknown names clear fieldValue and return false.
                    fieldValue = null;
                    break;
            }
            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof)
            {
                // The elaboration is dropped once the inherited IsEof reports the end; until then
                // the single record stays current.
                libretto = null;
                return false;
            }
            return true;
        }

        protected override string MergedDataSourceName
        {
            get { return "SuperficiContorni"; }
        }
    }
}
