/*
 * Top-level mail-merge source "PuntiFiduciali" whose single record is the whole list of
 * PuntoFiduciale passed as objectToPrint. Header fields come from ReportPrintData and the clock.
 * The "PuntiFiducialiList" child region gets a PuntiFiducialiListModel over the same list. The
 * name of the cadastral municipality is looked up through ILibrettoBL by parsing
 * ReportPrintData.Filter as an integer. objectToPrint must be null or an IList<PuntoFiduciale>,
 * because the cast throws for any other type.
 */
using System;
using System.Collections.Generic;
using Aspose.Words.Reporting;
using Beldetor.PGEO.Transversal.Printing;
using Aspose.Words;
using System.Resources;
using System.Collections;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Common;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.BusinessLogic.Prints.Models.RisultatiParzialiModel;
using IT.JALNORIA.Libretto.ELAB;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.PuntiFiducialiModel
{
    class PuntiFiducialiModel : FieldMergingCallback
    {
        IList<PuntoFiduciale> puntiFiduciali;
        ReportPrintData reportPrintData;
        ILibrettoBL librettoBL;

        public PuntiFiducialiModel(object objectToPrint, ReportPrintData reportPrintData, List<Paragraph> notMergedParagraphs)
        {
            puntiFiduciali = (IList<PuntoFiduciale>)objectToPrint;
            IsEmpty = puntiFiduciali == null;
            RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
            this.reportPrintData = reportPrintData;
            this.FillTablesToDeleteDictionary();
            librettoBL = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();
        }

        void FillTablesToDeleteDictionary()
        {
            // Replaces _tablesToDelete with a new empty list, so no bookmarked table is queued for
            // deletion in this report.
            _tablesToDelete = new List<string>();
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            // The child shares this model's NotMergedParagraphs list and the same point list.
            if (tableName == "PuntiFiducialiList")
                return new PuntiFiducialiListModel(puntiFiduciali, this.NotMergedParagraphs);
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
                case "ComCatNome":
                    // Filter must be integer text, because Int32.Parse throws otherwise;
                    // ComCatCode prints the same string without parsing it.
                    fieldValue = librettoBL.ReadComuneCatastaleByIdWithCache(Int32.Parse(reportPrintData.Filter));
                    break;
                case "ComCatCode":
                    fieldValue = reportPrintData.Filter;
                    break;
                // There is no assignment here: the incoming fieldValue is kept, and the return
                // tells whether it is non-null.
                case "RifSis":
                    break;
                default:
                    fieldValue = null;
                    break;

            }
            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof)
            {
                // No row is chosen by index; the list itself is the record, and it is released
                // once the inherited IsEof reports the end.
                puntiFiduciali = null;
                return false;
            }
            return true;
        }

        protected override string MergedDataSourceName
        {
            get { return "PuntiFiduciali"; }
        }
    }
}
