/*
 * Turns each traverse vertex into one table row of the Vertici region, with the vertex name
 * between the backward and forward sighted points. PolygonalModel creates it for the current
 * traverse and passes that traverse's Vertici list. MoveNextExecute loads currentVertice at
 * RecordIndex, and GetValueExecute formats its fields. Azimuth and distance cells go through
 * GetValueForPunto, so what they print depends on whether the matching point name is set.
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
using Beldetor.PGEO.BusinessLogic.Properties;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.PolygonsCalculationModel
{
    /// <summary>
    /// Mail-merge source with one row per traverse vertex, showing the backward and forward sight
    /// from each vertex.
    /// </summary>
    internal class VertecesModel : FieldMergingCallback
    {
        /// <summary>
        /// Null when no vertex list was given, and IsEmpty is then true.
        /// </summary>
        private List<VerticeOut> vertici;
        /// <summary>
        /// The row that GetValueExecute reads. It is set on each successful move and cleared at the
        /// end.
        /// </summary>
        private VerticeOut currentVertice;

        public VertecesModel(List<VerticeOut> vertici, List<Paragraph> notMergedParagraphs)
        {
            this.vertici = vertici;
            this.IsEmpty = (this.vertici == null);
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
        }

        #region Protected MailMergeClass override
        /// <summary>
        /// With 4 vertices, indexes 0 to 3 are served and RecordIndex 4 ends the merge. Testing
        /// IsEmpty first keeps Count from being read on a null list.
        /// </summary>
        protected override bool IsEof
        {
            get
            {
                return ((this.IsEmpty == true)
                                || ((this.IsEmpty == false)
                                    && (this.RecordIndex >= this.vertici.Count)));
            }
        }

        protected override string MergedDataSourceName
        {
            get
            {
                return "Vertici";
            }
        }

        /// <summary>
        /// Vertex rows contain no nested regions, so every region name gets null.
        /// </summary>
        protected override IMailMergeDataSource GetChildDataSourceExecute(String tableName)
        {
            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                // Point names are passed as they are. A null point therefore returns false, while
                // its azimuth and distance cells get an empty string and return true.
                case "PunInd":
                    fieldValue = this.currentVertice.PuntoIndietro;
                    break;
                case "AzInd":
                    // Azimuth and distance print only when the matching point name is present.
                    // With no point the cell is blank.
                    fieldValue = GetValueForPunto(this.currentVertice.AzimutIndietro, this.currentVertice.PuntoIndietro);
                    break;
                case "DisInd":
                    fieldValue = GetValueForPunto(this.currentVertice.DistanzaIndietro, this.currentVertice.PuntoIndietro);
                    break;
                case "Nome":
                    fieldValue = this.currentVertice.Nome;
                    break;
                case "PunAv":
                    fieldValue = this.currentVertice.PuntoAvanti;
                    break;
                case "AzAv":
                    fieldValue = GetValueForPunto(this.currentVertice.AzimutAvanti, this.currentVertice.PuntoAvanti);
                    break;
                case "DisAv":
                    fieldValue = GetValueForPunto(this.currentVertice.DistanzaAvanti, this.currentVertice.PuntoAvanti);
                    break;
            }

            return (fieldValue != null);
        }

        /// <summary>
        /// Formats a measured value for a sighted point. An empty or null point gives an empty
        /// string, -1.0 prints the resource text ProcessingAbsence, and any other value uses the
        /// "n4d" format with the invariant culture.
        /// </summary>
        private string GetValueForPunto(double parameter, string punto)
        {
            // Starts empty so that a missing point name still yields a non-null value. That value
            // counts as handled and prints as a blank cell.
            string result = "";

            if (!string.IsNullOrEmpty(punto))
            {
                // For example, a forward distance of -1.0 with PuntoAvanti set prints
                // ProcessingAbsence, while the same -1.0 with no PuntoAvanti prints nothing. The
                // exact comparison only matches a value stored as exactly -1.0.
                result = (parameter == -1.0d) ? Resources.ProcessingAbsence : String.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n4d"), parameter);
            }

            return result;
        }

        protected override bool MoveNextExecute()
        {
            if (this.IsEof == true)
            {
                this.currentVertice = null;
                return false;
            }
            else
            {
                // IsEof has just checked that RecordIndex is below Count, so this index is in
                // range.
                this.currentVertice = this.vertici[this.RecordIndex];
                return true;
            }
        }
        #endregion
    }
}
