/*
 * Top-level mail-merge source "RisultatiCoordinate" whose single record is an Elaborazione passed
 * as objectToPrint. At construction it queues bookmark names for template tables whose backing
 * collections are null or empty. During the merge it fills header fields from ReportPrintData, the
 * clock and the elaboration. It also supplies child sources for the Errors, Esito, Punti,
 * Raffronto and CoppiePF regions over the elaboration's collections. FillTablesToDeleteDictionary
 * and the null-Testi branches of GetChildDataSourceExecute handle the same missing data, and
 * objectToPrint must be null or an Elaborazione because the cast throws otherwise.
 */
using System;
using System.Collections.Generic;
using Aspose.Words.Reporting;
using Beldetor.PGEO.Transversal.Printing;
using Aspose.Words;
using IT.JALNORIA.Libretto.ELAB;
using Beldetor.PGEO.BusinessLogic.Prints.Models.Errors;
using Beldetor.PGEO.BusinessLogic.Prints.Models.RisultatiParzialiModel;
using Beldetor.PGEO.BusinessLogic.Prints.Models.SuperficiContorniModel;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.RisultatiCoordinateModel
{
    class RisultatiCoordinateModel : FieldMergingCallback
    {
        Elaborazione libretto;
        ReportPrintData reportPrintData;

        public RisultatiCoordinateModel(object objectToPrint, ReportPrintData reportPrintData, List<Paragraph> notMergedParagraphs)
        {
            libretto = (Elaborazione)objectToPrint;
            IsEmpty = libretto == null;
            RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
            this.reportPrintData = reportPrintData;
            // FillTablesToDeleteDictionary dereferences libretto, so it runs only for a source
            // that is not empty.
            if (!IsEmpty)
                this.FillTablesToDeleteDictionary();
        }

        void FillTablesToDeleteDictionary()
        {
            // Testi null, list null and list empty are tested in that order; short-circuiting
            // keeps a null Testi from being dereferenced.
            if ((libretto.Testi == null) || (libretto.Testi.tRaffrontoCoordinateGPS == null) || (libretto.Testi.tRaffrontoCoordinateGPS.Count == 0))
            {
                _tablesToDelete.Add("RaffrontoBookmark");
            }
            if ((libretto.CoppiePF == null) || (libretto.CoppiePF.Count == 0))
            {
                _tablesToDelete.Add("CoppiePFBookmark");
            }
            if ((libretto.Errori == null) || (libretto.Errori.Count == 0))
            {
                _tablesToDelete.Add("ErrorsBookmark");
            }
            if ((libretto.Testi == null) || (libretto.Testi.Esito == null) || (libretto.Testi.Esito.Count == 0))
            {
                _tablesToDelete.Add("EsitoBookmark");
            }
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            switch (tableName)
            {
                case "Errors":
                    return new ErrorsModel(libretto.Errori, this.NotMergedParagraphs);
                case "Esito":
                    // When Testi is null the case breaks to the final return null; EsitoBookmark
                    // was already queued in the constructor for that condition.
                    if (libretto.Testi != null)
                        return new TextListModel("Esito", libretto.Testi.Esito, this.NotMergedParagraphs);
                    break;
                case "Punti":
                    // Punti and CoppiePF children are created even for null lists, and those
                    // children then report themselves empty.
                    return new PuntiModel(libretto.CoordinatePunti, this.NotMergedParagraphs);
                case "Raffronto":
                    if (libretto.Testi != null)
                        return new RaffrontoModel(libretto.Testi.tRaffrontoCoordinateGPS, this.NotMergedParagraphs);
                    break;
                case "CoppiePF":
                    return new CoppiePFModel(libretto.CoppiePF, this.NotMergedParagraphs);

            }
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
                    // Protocol and year are joined by a slash, e.g. Protocollo 42 and Anno 7 give
                    // "42/7".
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
                    // Only 'G' produces the UTM reference text; any other value sets null, so the
                    // field is reported as not merged.
                    fieldValue = libretto.Cartografia == 'G' ? Properties.Resources.SistemaDiRiferimentoUTM : null;
                    break;
                default:
                    // Unknown names clear fieldValue, so they always return false here.
                    fieldValue = null;
                    break;

            }
            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof)
            {
                // The elaboration is the only record and no index is read; the reference is
                // dropped once the inherited IsEof reports the end.
                libretto = null;
                return false;
            }
            return true;
        }

        protected override string MergedDataSourceName
        {
            get { return "RisultatiCoordinate"; }
        }
    }
}
