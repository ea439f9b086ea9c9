/*
 * Iterates the parcel rows of one libretto for the "Particelle" region, one DatiParticelle at a
 * time. Every row also reads the libretto's shared Riga0 statistics: the year comes from the
 * presentation date and the protocol from the presentation protocol. Each parcel is shown by its
 * old-state identifier when present, otherwise by its new-state one. The status fields show a
 * resource text only when the matching identifier is filled. The model has no child regions.
 */
using System;
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.DAT;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.ElencoParticelleTrattateModel
{
    /// <summary>
    /// Leaf data source; currentParticella is set in MoveNextExecute and read by the Get helpers.
    /// </summary>
    internal class ParticelleModel : FieldMergingCallback
    {
        private List<DatiParticelle> datiParticelle;

        private DatiParticelle currentParticella;

        private String filterParticella;

        private Riga0 datiStatistici;

        public ParticelleModel(List<DatiParticelle> datiParticelle, Riga0 datiStatistici, List<Paragraph> notMergedParagraphs, String filterParticella)
        {
            this.datiParticelle = datiParticelle;
            this.filterParticella = filterParticella;
            this.datiStatistici = datiStatistici;
            // A null or empty list is treated as empty, so IsEof is true before any element is
            // read.
            this.IsEmpty = (this.datiParticelle == null || this.datiParticelle.Count == 0);
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            return null;
        }

        /// <summary>
        /// Field names not in the switch leave fieldValue unchanged. The helpers dereference
        /// currentParticella, so they need a current record.
        /// </summary>
        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "Particella": fieldValue = this.GetParticella(); break;
                case "Anno": fieldValue = this.GetAnno(); break;
                case "StatusPrev": fieldValue = this.GetStatusPrev(); break;
                case "StatusNuov": fieldValue = this.GetStatusNuov(); break;
                case "Protocollo": fieldValue = this.GetProtocollo(); break;
            }
            return fieldValue != null;
        }

        /// <summary>
        /// Example: old identifier "" and new "A1" gives "A1"; old "B2" gives "B2" whatever the new
        /// one holds.
        /// </summary>
        private object GetParticella()
        {
            return (String.IsNullOrEmpty(this.currentParticella.ParticellaStatoVecchioIdentificativo) ? this.currentParticella.ParticellaStatoNuovoIdentificativo : this.currentParticella.ParticellaStatoVecchioIdentificativo);
        }

        /// <summary>
        /// Uses the year of DataPresentazione, the same for every parcel of the libretto; null when
        /// there are no statistics, so the field is not merged.
        /// </summary>
        private object GetAnno()
        {
            return (this.datiStatistici == null ? null : (object)this.datiStatistici.DataPresentazione.Year);
        }

        /// <summary>
        /// StatusPrev and StatusNuov can both be set when a parcel has both an old and a new
        /// identifier.
        /// </summary>
        private object GetStatusPrev()
        {
            return (String.IsNullOrEmpty(this.currentParticella.ParticellaStatoVecchioIdentificativo) ? null : (object)Beldetor.PGEO.BusinessLogic.Properties.Resources.ParticellaStatusPrev);
        }

        private object GetStatusNuov()
        {
            return (String.IsNullOrEmpty(this.currentParticella.ParticellaStatoNuovoIdentificativo) ? null : (object)Beldetor.PGEO.BusinessLogic.Properties.Resources.ParticellaStatusNew);
        }

        /// <summary>
        /// Like Anno, taken from the shared statistics and null when they are missing.
        /// </summary>
        private object GetProtocollo()
        {
            return (this.datiStatistici == null ? null : (object)this.datiStatistici.ProtocolloPresentazione);
        }

        protected override bool MoveNextExecute()
        {
            if (this.IsEof)
            {
                this.currentParticella = null;
                return false;
            }

            // RecordIndex was advanced before this call; starting from -1, the first record is
            // element 0.
            this.currentParticella = this.datiParticelle[this.RecordIndex];
            return true;
        }

        /// <summary>
        /// The end is reached when the index reaches Count, or at once when the list is empty.
        /// </summary>
        protected override bool IsEof
        {
            get
            {
                if (this.IsEmpty)
                {
                    return true;
                }

                return this.RecordIndex >= this.datiParticelle.Count;
            }
        }

        protected override string MergedDataSourceName
        {
            get { return "Particelle"; }
        }
    }
}
