/*
 * Top-level mail-merge source "RisultatiParziali" over a single Elaborazione passed as
 * objectToPrint. It works like RisultatiCoordinateModel but has no CoppiePF region. The
 * constructor queues bookmark names for the Errors, Esito, coordinate and Raffronto tables when
 * their collections are null or empty. GetChildDataSourceExecute then serves ErrorsModel,
 * TextListModel, PuntiModel and RaffrontoModel over those collections, and GetValueExecute fills
 * header fields from ReportPrintData, the clock and the elaboration. The elaboration stays the
 * only record until the inherited IsEof ends it.
 */
using System;
using System.Collections.Generic;
using Aspose.Words.Reporting;
using Beldetor.PGEO.Transversal.Printing;
using Aspose.Words;
using System.Resources;
using IT.JALNORIA.Libretto.ELAB;
using Beldetor.PGEO.BusinessLogic.Prints.Models.RisultatiCoordinateModel;
using Beldetor.PGEO.BusinessLogic.Prints.Models.Errors;
using Beldetor.PGEO.BusinessLogic.Prints.Models.SuperficiContorniModel;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.RisultatiParzialiModel
{
    class RisultatiParzialiModel : FieldMergingCallback
    {
        Elaborazione libretto;
        ReportPrintData reportPrintData;

        public RisultatiParzialiModel(object objectToPrint, ReportPrintData reportPrintData, List<Paragraph> notMergedParagraphs)
        {
            libretto = (Elaborazione)objectToPrint;
            IsEmpty = libretto == null;
            RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
            this.reportPrintData = reportPrintData;
            // This runs inside the constructor and reads libretto directly, so it runs only
            // when the source is not empty.
            if (!IsEmpty)
                this.FillTablesToDeleteDictionary();
        }

        void FillTablesToDeleteDictionary()
        {
            if ((libretto.Errori == null) || (libretto.Errori.Count == 0))
            {
                _tablesToDelete.Add("ErrorsBookmark");
            }
            if ((libretto.Testi == null) || (libretto.Testi.Esito == null) || (libretto.Testi.Esito.Count == 0))
            {
                _tablesToDelete.Add("EsitoBookmark");
            }
            // CoordinatePunti feeds the Punti region, but a missing or empty list is queued under
            // the name CoordinateBookmark.
            if ((libretto.CoordinatePunti == null) || (libretto.CoordinatePunti.Count == 0))
            {
                _tablesToDelete.Add("CoordinateBookmark");
            }
            // Short-circuit order keeps a null Testi from being dereferenced.
            if ((libretto.Testi == null) || (libretto.Testi.tRaffrontoCoordinateGPS == null) || (libretto.Testi.tRaffrontoCoordinateGPS.Count == 0))
            {
                _tablesToDelete.Add("RaffrontoBookmark");
            }
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            switch (tableName)
            {
                case "Errors":
                    return new ErrorsModel(libretto.Errori, this.NotMergedParagraphs);
                case "Esito":
                    // With no Testi the case breaks to the final return null; the constructor
                    // already queued EsitoBookmark for that case.
                    if (libretto.Testi != null)
                        return new TextListModel("Esito", libretto.Testi.Esito, this.NotMergedParagraphs);
                    break;
                case "Punti":
                    // A null CoordinatePunti still yields a PuntiModel, which marks itself empty.
                    return new PuntiModel(libretto.CoordinatePunti, this.NotMergedParagraphs);
                case "Raffronto":
                    if (libretto.Testi != null)
                        return new RaffrontoModel(libretto.Testi.tRaffrontoCoordinateGPS, this.NotMergedParagraphs);
                    break;

            }
            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "Date":
                    // Date and time are read separately from DateTime.Now at merge time, in the
                    // current culture's short formats.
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
                case "ElabDate":
                    fieldValue = libretto.DataElaborazione;
                    break;
                case "ElabTime":
                    fieldValue = libretto.OraElaborazione;
                    break;
                case "RifSis":
                    // For any Cartografia other than 'G' the result is null, so the method reports
                    // the field as unmerged.
                    fieldValue = libretto.Cartografia=='G' ? Properties.Resources.SistemaDiRiferimentoUTM : null;
                    break;
                default:
                    // Any other name clears fieldValue, so unknown fields return false.
                    fieldValue = null;
                    break;

            }
            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof)
            {
                // The elaboration serves as the single record and is released once the inherited
                // IsEof reports the end.
                libretto = null;
                return false;
            }
            return true;
        }

        protected override string MergedDataSourceName
        {
            get { return "RisultatiParziali"; }
        }
    }
}
