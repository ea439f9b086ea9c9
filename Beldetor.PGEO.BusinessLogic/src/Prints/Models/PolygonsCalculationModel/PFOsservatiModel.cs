/*
 * Lists observed fiducial points for a merge region whose name the caller supplies, so one class
 * can serve several regions that share the same fields. Each record exposes Punto as is. Direzione
 * and Distanza are formatted with the resource format n4d in the invariant culture. There are no
 * nested regions.
 */
using Beldetor.PGEO.Transversal.Printing;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.ELAB;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text;
using System.Transactions;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.PolygonsCalculationModel
{
    internal class PFOsservatiModel : FieldMergingCallback
    {
        private List<PuntoFiducialeOsservato> pfOsservati;
        private PuntoFiducialeOsservato currentPFOsservato;
        /// <summary>
        /// Returned as MergedDataSourceName, so it must match the region name used in the template.
        /// </summary>
        private string mergedDataSourceName;

        public PFOsservatiModel(string mergedDataSourceName, List<PuntoFiducialeOsservato> pfOsservati, List<Paragraph> notMergedParagraphs)
        {
            this.mergedDataSourceName = mergedDataSourceName;
            this.pfOsservati = pfOsservati;
            this.IsEmpty = (this.pfOsservati == null);
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
        }

        #region Protected MailMergeClass override
        /// <summary>
        /// A null list is empty; otherwise the end is reached when RecordIndex equals Count.
        /// </summary>
        protected override bool IsEof
        {
            get
            {
                return ((this.IsEmpty == true)
                                || ((this.IsEmpty == false)
                                    && (this.RecordIndex >= this.pfOsservati.Count)));
            }
        }

        protected override string MergedDataSourceName
        {
            get
            {
                return this.mergedDataSourceName;
            }
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(String tableName)
        {
            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                // Direction and distance use the invariant culture so the decimal separator stays
                // fixed. Names outside the switch leave fieldValue as it came in.
                case "Direzione":
                    fieldValue = String.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n4d"), this.currentPFOsservato.Direzione);
                    break;
                case "Distanza":
                    fieldValue = String.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n4d"), this.currentPFOsservato.Distanza);
                    break;
                case "Punto":
                    fieldValue = this.currentPFOsservato.Punto;
                    break;
            }

            return (fieldValue != null);
        }

        protected override bool MoveNextExecute()
        {
            if (this.IsEof == true)
            {
                this.currentPFOsservato = null;
                return false;
            }
            else
            {
                // Sets the point that GetValueExecute reads, so fields must only be read after a
                // successful move.
                this.currentPFOsservato = this.pfOsservati[this.RecordIndex];
                return true;
            }
        }
        #endregion
    }
}
