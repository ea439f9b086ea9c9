/*
 * Supplies the Aspose.Words region mail merge with data for a single named region.
 * ExecuteWithRegions asks GetDataSource for each region name it meets. Only the name stored at
 * construction gets an answer: a model that the model factory builds from the stored object, print
 * data, report type, shared not-merged paragraph list and target document.
 */
using System;
using System.Collections.Generic;
using Aspose.Words.Reporting;
using Beldetor.PGEO.BusinessLogic.Prints.Models;
using Beldetor.PGEO.BusinessLogicInterface.Prints;
using Beldetor.PGEO.Transversal.Printing;
using Aspose.Words;

namespace Beldetor.PGEO.BusinessLogic.Prints
{
    internal class MailMergeDataSourceRoot : IMailMergeDataSourceRoot
    {
        /// <summary>
        /// The only region name answered. The match in GetDataSource uses string ==, so it is exact
        /// and case-sensitive.
        /// </summary>
        private string tableName;
        private ModelFactory modelFactory;
        private Object objectToPrint;
        private ReportPrintData reportPrintData;
        private ReportType reportType;
        private List<Paragraph> notMergedParagraphs;
        private Document document;

        public MailMergeDataSourceRoot(string tableName, ModelFactory modelFactory, Object objectToPrint, ReportPrintData reportPrintData, ReportType reportType, List<Paragraph> notMergedParagraphs, Document document)
        {
            this.tableName = tableName;
            this.modelFactory = modelFactory;
            this.objectToPrint = objectToPrint;
            this.reportPrintData = reportPrintData;
            this.reportType = reportType;
            this.notMergedParagraphs = notMergedParagraphs;
            this.document = document;
        }

        public IMailMergeDataSource GetDataSource(string tableName)
        {
            if (this.tableName == tableName)
            {
                // A new model is built on each matching call rather than reused.
                return modelFactory.GetModel(objectToPrint, reportPrintData, reportType, notMergedParagraphs, document);
            }
            else
            {
                // Null tells the merge engine that this root has no data for that region name.
                return null;
            }
        }
    }
}
