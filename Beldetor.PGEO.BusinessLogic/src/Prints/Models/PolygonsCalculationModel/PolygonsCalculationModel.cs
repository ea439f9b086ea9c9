/*
 * Supplies the root data for the polygon calculation report from an Elaborazione. Header fields
 * come from it and from ReportPrintData. Nested regions for errors, outcome text, the traverse
 * preamble and the traverses are each handed to their own model. Before the merge, the constructor
 * lists the bookmarks of sections that have nothing to show. The NotMergedParagraphs list is
 * shared with every child model.
 */
using Beldetor.Authentication;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.Entities;
using IT.JALNORIA.Libretto.ELAB;
using Beldetor.PGEO.Transversal.Printing;
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.Words;
using Beldetor.Base.Agent.Configuration;
using Aspose.Words.Reporting;
using System.Transactions;
using System.Drawing.Imaging;
using System.Collections.Concurrent;
using Beldetor.PGEO.BusinessLogic.Prints.Models.Errors;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.PolygonsCalculationModel
{
    internal class PolygonsCalculationModel : FieldMergingCallback
    {
        /// <summary>
        /// The elaboration being printed; set to null once the single record is finished.
        /// </summary>
        private Elaborazione libretto;
        private ReportPrintData reportPrintData;

        public PolygonsCalculationModel(object objectToPrint, ReportPrintData reportPrintData, List<Paragraph> notMergedParagraphs)
        {
            // A null object is allowed. FillTablesToDeleteDictionary then removes every section,
            // as there is nothing to show.
            this.libretto = (Elaborazione)objectToPrint;
            this.IsEmpty = (this.libretto == null);
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
            this.reportPrintData = reportPrintData;
            
            this.FillTablesToDeleteDictionary();
        }

        /// <summary>
        /// Each section's bookmark is marked for deletion when its data is missing or empty. The
        /// check walks each link of the chain, from libretto down to the list.
        /// </summary>
        private void FillTablesToDeleteDictionary()
        {
            if ((this.libretto == null) || (this.libretto.Errori == null) || (this.libretto.Errori.Count == 0))
            {
                this._tablesToDelete.Add("ErrorsBookmark");
            }

            if ((this.libretto == null) || (this.libretto.Testi == null) || (this.libretto.Testi.Esito == null) || (this.libretto.Testi.Esito.Count == 0))
            {
                this._tablesToDelete.Add("EsitoBookmark");
            }

            // The calculation section stays only when at least one table has more than 2 rows. If
            // every table has 2 rows or fewer, or all tables are null, CalcoliBookmark is deleted.
            if ((this.libretto == null) || (this.libretto.Testi == null) || (this.libretto.Testi.tPoligonali == null) || (this.libretto.Testi.tPoligonali.Count == 0) || 
                !this.libretto.Testi.tPoligonali.Any(x => (x.tablePoligonali != null) && (x.tablePoligonali.Rows.Count > 2)))
            {
                this._tablesToDelete.Add("CalcoliBookmark");
            }
        }

        #region Protected MailMergeClass override
        protected override string MergedDataSourceName
        {
            get
            {
                return "PolygonsCalculation";
            }
        }

        /// <summary>
        /// Esito and TestaPoligonaliPreambolo fall through to null when their source objects are
        /// missing. Poligonali passes Testi even when it is null, which gives an empty
        /// PolygonalModel.
        /// </summary>
        protected override IMailMergeDataSource GetChildDataSourceExecute(String tableName)
        {
            switch (tableName)
            {
                case "Errors":
                    {
                        return new ErrorsModel(this.libretto.Errori, this.NotMergedParagraphs);
                    }
                case "Esito":
                    {
                        if (this.libretto.Testi != null)
                        {
                            return new TextListModel("Esito", this.libretto.Testi.Esito, this.NotMergedParagraphs);
                        }
                        break;
                    }
                case "TestaPoligonaliPreambolo":
                    {
                        if ((this.libretto.Testi != null) && (this.libretto.Testi.testaPoligonali != null))
                        {
                            return new TextListModel("TestaPoligonaliPreambolo", this.libretto.Testi.testaPoligonali.Preambolo, this.NotMergedParagraphs);
                        }
                        break;
                    }
                case "Poligonali":
                    {
                        return new PolygonalModel(this.libretto.Testi, this.NotMergedParagraphs);
                    }
            }
            return null;
        }

        /// <summary>
        /// Date and Time reflect the moment of the merge, formatted in the current culture.
        /// </summary>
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
                    fieldValue = this.reportPrintData.Version;
                    break;

                case "Office":
                    fieldValue = this.reportPrintData.Office;
                    break;

                case "Libretto":
                    // Protocol and year joined by a slash, e.g. Protocollo 12 with Anno A prints
                    // "12/A".
                    fieldValue = String.Format("{0}/{1}", this.libretto.Protocollo, this.libretto.Anno);
                    break;

                case "CodRis":
                    fieldValue = this.reportPrintData.CRC;
                    break;

                default:
                    fieldValue = null;
                    break;
            }

            return (fieldValue != null);
        }

        /// <summary>
        /// There is no IsEof override here, so the inherited check decides when the single record
        /// ends.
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
