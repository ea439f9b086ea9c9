/*
 * Serves a report of processed parcels as nested mail-merge data sources:
 * ElencoParticelleTrattateModel holds one ParcelsListPrintingData and fills header fields, and
 * LibrettiModel walks its libretti one by one. For the "Libretti" region the outer model creates a
 * LibrettiModel, passing the parcel identifier as a filter. For each libretto, the "Particelle"
 * region gets a ParticelleModel built from that libretto's parcel data and statistics. All levels
 * share the same notMergedParagraphs list. Each model starts at RecordIndex -1 and clears its
 * current record once IsEof reports the end.
 */
using System;
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.OUT;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.Transversal.Printing;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.ElencoParticelleTrattateModel
{
    /// <summary>
    /// Outer data source for the "ElencoParticelle" region. It does not override IsEof, so the base
    /// class decides when its single data object is used up.
    /// </summary>
    internal class ElencoParticelleTrattateModel : FieldMergingCallback
    {
        private ParcelsListPrintingData parcelsListPrintingData;

        private ReportPrintData reportPrintData;

        private ILibrettoBL librettoBL;

        private Document document;

        /// <summary>
        /// objectToPrint must be a ParcelsListPrintingData or null, because the cast throws for any
        /// other type; null marks the source as empty.
        /// </summary>
        public ElencoParticelleTrattateModel(object objectToPrint, ReportPrintData reportPrintData, List<Paragraph> notMergedParagraphs, Document document)
        {
            this.parcelsListPrintingData = (ParcelsListPrintingData)objectToPrint;
            this.IsEmpty = (this.parcelsListPrintingData == null);
            // The business-logic agent is resolved here and not per field, so ComuneName lookups
            // in GetValueExecute reuse one instance.
            this.librettoBL = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();
            // Starting at -1 means no record is current until the first advance.
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
            this.reportPrintData = reportPrintData;
            this.document = document;
            this.FillTablesToDeleteDictionary();
        }

        private void FillTablesToDeleteDictionary()
        {
        }

        /// <summary>
        /// Only the "Libretti" region gets a child source; any other name returns null, so that
        /// region has no data from this model.
        /// </summary>
        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            if (tableName == "Libretti")
            {
                // Particella is handed down as the filter value, together with the same libretti
                // list, paragraph list and business-logic agent.
                return new LibrettiModel(this.parcelsListPrintingData.Libretti, this.NotMergedParagraphs, this.librettoBL, this.parcelsListPrintingData.Particella, this.document);
            }
            return null;
        }

        /// <summary>
        /// Returns true only when a non-null value was produced. Date and Time use DateTime.Now,
        /// formatted with the current culture at merge time.
        /// </summary>
        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "Date": fieldValue = DateTime.Now.ToShortDateString(); break;

                case "Time": fieldValue = DateTime.Now.ToShortTimeString(); break;

                // Version and Office come from the ReportPrintData given to the constructor.
                case "Version": fieldValue = this.reportPrintData.Version; break;

                case "Office": fieldValue = this.reportPrintData.Office; break;

                case "ComuneCode":
                    fieldValue = parcelsListPrintingData.ComuneId;
                    break;

                // The name is looked up only when ComuneId has a value. Otherwise fieldValue keeps
                // what was passed in, and the return value depends on it.
                case "ComuneName":
                    if (parcelsListPrintingData.ComuneId.HasValue)
                        fieldValue = this.librettoBL.ReadComuneCatastaleByIdWithCache(parcelsListPrintingData.ComuneId.Value);
                    break;

                case "Anno": fieldValue = this.parcelsListPrintingData.Anno; break;

                case "Particella": fieldValue = this.parcelsListPrintingData.Particella; break;

                default: fieldValue = null; break;
            }
            return fieldValue != null;
        }

        /// <summary>
        /// Only when the base IsEof reports the end is the data object cleared and false returned;
        /// otherwise the single record stays current.
        /// </summary>
        protected override bool MoveNextExecute()
        {
            if (this.IsEof)
            {
                this.parcelsListPrintingData = null;
                return false;
            }

            return true;
        }

        protected override string MergedDataSourceName
        {
            get { return "ElencoParticelle"; }
        }
    }

    /// <summary>
    /// Child data source for "Libretti" that iterates a list of libretti and exposes the current
    /// one to its own "Particelle" child region.
    /// </summary>
    internal class LibrettiModel : FieldMergingCallback
    {
        private List<IT.JALNORIA.Libretto.DAT.Libretto> libretti;

        private ILibrettoBL librettoBL;

        private IT.JALNORIA.Libretto.DAT.Libretto currentLibrettoDAT;

        private String filterParticella;

        private Document document;

        public LibrettiModel(List<IT.JALNORIA.Libretto.DAT.Libretto> libretti, List<Paragraph> notMergedParagraphs, ILibrettoBL librettoBL, string filterParticella, Document document)
        {
            this.libretti = libretti;
            this.filterParticella = filterParticella;
            // A null or empty list counts as empty, so IsEof is true straight away and
            // MoveNextExecute never indexes the list.
            this.IsEmpty = (this.libretti == null || this.libretti.Count == 0);
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
            this.librettoBL = librettoBL;
            this.document = document;
        }

        /// <summary>
        /// The child is built only while a libretto is current; before the first advance, or after
        /// the end, this returns null.
        /// </summary>
        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            if (tableName == "Particelle" && this.currentLibrettoDAT != null)
            {
                return new ParticelleModel(this.currentLibrettoDAT.ProspettoDivisioneDatiParticelle, this.currentLibrettoDAT.DatiStatistici, this.NotMergedParagraphs, this.filterParticella);
            }
            return null;
        }

        /// <summary>
        /// Sets no field of its own, so the result depends only on the value passed in.
        /// </summary>
        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (this.IsEof)
            {
                this.currentLibrettoDAT = null;
                return false;
            }
            // Reads the list at the already advanced RecordIndex, which IsEof has checked is below
            // Count.
            this.currentLibrettoDAT = this.libretti[this.RecordIndex];
            return true;
        }

        /// <summary>
        /// Example: with 2 libretti, indexes 0 and 1 are valid and index 2 gives end of data.
        /// </summary>
        protected override bool IsEof
        {
            get
            {
                if (this.IsEmpty)
                {
                    return true;
                }

                return this.RecordIndex >= this.libretti.Count;
            }
        }

        protected override string MergedDataSourceName
        {
            get { return "Libretti"; }
        }
    }
}
