/*
 * Drives the Poligonali merge region, with one record per traverse listed in
 * testi.testaPoligonali.Poligonali. For each traverse, MoveNextExecute loads the PoligonaleOut and
 * picks its calculation tables from testi.tPoligonali by position. GetValueExecute prints the
 * traverse header fields. GetChildDataSourceExecute builds nested models for the vertices, the
 * four groups of observed fiducial points and the calculations. Both current fields are set
 * together on each move and cleared together at the end.
 */
using Beldetor.PGEO.Transversal.Printing;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.ELAB;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Transactions;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.PolygonsCalculationModel
{
    internal class PolygonalModel : FieldMergingCallback
    {
        private Testi testi;
        private PoligonaleOut currentPoligonaleOut;
        /// <summary>
        /// Calculation tables belonging to the current traverse, taken from testi.tPoligonali. This
        /// is never null while a record is current, though it may be empty.
        /// </summary>
        private List<TablesPoligonali> currentTablesPoligonali;

        public PolygonalModel(Testi testi, List<Paragraph> notMergedParagraphs)
        {
            this.testi = testi;
            this.IsEmpty = (this.testi == null);
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
        }

        #region Protected MailMergeClass override
        protected override bool IsEof
        {
            get
            {
                // The end is counted from the traverse list inside testaPoligonali. A null
                // testaPoligonali counts as no traverses; when present, its list must be non-null.
                return ((this.IsEmpty == true)
                                || (this.testi.testaPoligonali == null)
                                || ((this.IsEmpty == false)
                                    && (this.RecordIndex >= this.testi.testaPoligonali.Poligonali.Count)));
            }
        }

        protected override string MergedDataSourceName
        {
            get
            {
                return "Poligonali";
            }
        }

        /// <summary>
        /// Each call builds a fresh child model over the current traverse. It relies on
        /// MoveNextExecute having set currentPoligonaleOut and currentTablesPoligonali.
        /// </summary>
        protected override IMailMergeDataSource GetChildDataSourceExecute(String tableName)
        {
            switch (tableName)
            {
                case "Vertici":
                    {
                        return new VertecesModel(this.currentPoligonaleOut.Vertici, this.NotMergedParagraphs);
                    }
                // The same PFOsservatiModel type serves four regions. The name passed in equals
                // the case label, so each child reports the region it was built for.
                case "PFOsservatiPrimoVert":
                    {
                        return new PFOsservatiModel("PFOsservatiPrimoVert", this.currentPoligonaleOut.PuntiFiducialiOsservatiPrimoVert, this.NotMergedParagraphs);
                    }
                case "PFOsservatiSecVert":
                    {
                        return new PFOsservatiModel("PFOsservatiSecVert", this.currentPoligonaleOut.PuntiFiducialiOsservatiSecVert, this.NotMergedParagraphs);
                    }
                case "PFOsservatiPenultimo":
                    {
                        return new PFOsservatiModel("PFOsservatiPenultimo", this.currentPoligonaleOut.PuntiFiducialiOsservatiPenultimo, this.NotMergedParagraphs);
                    }
                case "PFOsservatiUltimo":
                    {
                        return new PFOsservatiModel("PFOsservatiUltimo", this.currentPoligonaleOut.PuntiFiducialiOsservatiUltimo, this.NotMergedParagraphs);
                    }
                // An empty currentTablesPoligonali gives a CalcoliModel that is not empty but ends
                // at its first move, so the region prints no records.
                case "Calcoli":
                    {
                        return new CalcoliModel(this.currentTablesPoligonali, this.NotMergedParagraphs);
                    }
            }
            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                // Values are passed as they are. A name outside the switch leaves fieldValue as it
                // came in, and the result depends on that value.
                case "Numero":
                    fieldValue = this.currentPoligonaleOut.Nr;
                    break;
                case "NumeroVertici":
                    fieldValue = this.currentPoligonaleOut.NVertici;
                    break;
                case "PuntoAttaccoIniziale":
                    fieldValue = this.currentPoligonaleOut.PuntoAttaccoIniziale;
                    break;
                case "SecondoVertice":
                    fieldValue = this.currentPoligonaleOut.SecondoVertice;
                    break;
                case "PenultimoVertice":
                    fieldValue = this.currentPoligonaleOut.PenultimoVertice;
                    break;
                case "PuntoAttaccoFinale":
                    fieldValue = this.currentPoligonaleOut.PuntoAttaccoFinale;
                    break;
            }

            return (fieldValue != null);
        }

        protected override bool MoveNextExecute()
        {
            if (this.IsEof == true)
            {
                this.currentPoligonaleOut = null;
                this.currentTablesPoligonali = null;
                return false;
            }
            else
            {
                this.currentPoligonaleOut = this.testi.testaPoligonali.Poligonali[this.RecordIndex];
                this.currentTablesPoligonali = new List<TablesPoligonali>();

                // Traverse k owns entries 2k and 2k+1 of tPoligonali: record 0 takes 0 and 1,
                // record 1 takes 2 and 3. Indexes past the end are skipped, so with 3 entries
                // record 1 gets only entry 2. A null tPoligonali gives an empty list.
                for (int i = (this.RecordIndex * 2); i <= ((this.RecordIndex * 2) + 1); i++)
                {
                    if ((this.testi.tPoligonali != null) && (i < this.testi.tPoligonali.Count))
                    {
                        this.currentTablesPoligonali.Add(this.testi.tPoligonali[i]);
                    }
                }

                return true;
            }
        }
        #endregion
    }
}
