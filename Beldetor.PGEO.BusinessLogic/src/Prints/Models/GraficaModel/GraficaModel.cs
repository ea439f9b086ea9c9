/*
 * Fills the graphics print of a libretto from a single LibrettoGraphicsData. Header fields are the
 * date, time, version and office. The cadastral municipality is shown both as its code and as a
 * name read through the business-logic agent's cached lookup. The four frame coordinates are
 * formatted with the "n3d" resource format under the invariant culture, north as Y and east as X.
 * The region name is whatever report name the caller passes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.OUT;
using IT.JALNORIA.ResourceManager;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Common.Helpers;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.GraficaModel
{
    internal class GraficaModel : FieldMergingCallback
    {
        private LibrettoGraphicsData graphicsData;

        private ILibrettoBL librettoBL;

        private string reportName;

        /// <summary>
        /// objectToPrint must be a LibrettoGraphicsData or null, because the cast throws for any
        /// other type.
        /// </summary>
        public GraficaModel(object objectToPrint, List<Paragraph> notMergedParagraphs, string reportName)
        {
            this.graphicsData = (LibrettoGraphicsData)objectToPrint;
            this.IsEmpty = (this.graphicsData == null);
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
            this.librettoBL = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();
            this.reportName = reportName;
            this.FillTablesToDeleteDictionary();
        }

        private void FillTablesToDeleteDictionary()
        {
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            return null;
        }

        /// <summary>
        /// Returns true only for a non-null value; names not listed set null.
        /// </summary>
        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "Date": fieldValue = DateTime.Now.ToShortDateString(); break;

                case "Time": fieldValue = DateTime.Now.ToShortTimeString(); break;

                case "Version": fieldValue = ContextInfo.AppVersion; break;

                case "Office": fieldValue = ContextInfo.WorkOffice; break;

                case "Libretto": fieldValue = this.graphicsData.Libretto; break;

                case "Particelle": fieldValue = this.graphicsData.Particelle; break;

                case "CCCod":
                    fieldValue = this.graphicsData.ComCat;
                    break;
                // ComCat must hold an integer string, since int.Parse throws FormatException
                // otherwise and ArgumentNullException on null.
                case "CCName":

                    fieldValue = librettoBL.ReadComuneCatastaleByIdWithCache(int.Parse(this.graphicsData.ComCat));
                    break;
                case "Scala": fieldValue = this.graphicsData.Scala; break;

                // The invariant culture makes the decimal separator a dot whatever the machine's
                // culture.
                case "BSNord": fieldValue = string.Format(CultureInfo.InvariantCulture, ResourceManager.GetString("n3d"), this.graphicsData.RiquadroPuntoBassoSinistra.Y); break;

                case "BSEst": fieldValue = string.Format(CultureInfo.InvariantCulture, ResourceManager.GetString("n3d"), this.graphicsData.RiquadroPuntoBassoSinistra.X); break;

                case "ADNord": fieldValue = string.Format(CultureInfo.InvariantCulture, ResourceManager.GetString("n3d"), this.graphicsData.RiquadroPuntoAltoDestra.Y); break;

                case "ADEst": fieldValue = string.Format(CultureInfo.InvariantCulture, ResourceManager.GetString("n3d"), this.graphicsData.RiquadroPuntoAltoDestra.X); break;

                // Only the file path is returned here, as the field's value.
                case "ImagineGrafica": fieldValue = this.graphicsData.ImageFilePath; break;

                default: fieldValue = null; break;
            }
            return fieldValue != null;
        }

        /// <summary>
        /// At the base IsEof the data is cleared and false returned.
        /// </summary>
        protected override bool MoveNextExecute()
        {
            if (this.IsEof)
            {
                this.graphicsData = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Set in the constructor, so one class can serve templates whose region names differ.
        /// </summary>
        protected override string MergedDataSourceName
        {
            get { return this.reportName; }
        }
    }
}
