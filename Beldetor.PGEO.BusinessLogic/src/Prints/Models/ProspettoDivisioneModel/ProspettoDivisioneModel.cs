/*
 * Provides the root data for the division statement of a Libretto. It supplies header fields from
 * the libretto's DatiStatistici, a municipality name, and a CRC computed over the serialized
 * libretto, plus the nested Prospetto and Movimento regions. The constructor fetches two
 * business-logic services from the blSection agent configuration. These services supply the lookup
 * lists for the child models and the values of ComCatNome and CodRis. Sections without data are
 * marked for deletion only when a libretto is present.
 */
using Beldetor.Authentication;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.Entities;
using IT.JALNORIA.Libretto.DAT;
using Libretto = IT.JALNORIA.Libretto.DAT.Libretto;
using System;
using System.Collections.Generic;
using Aspose.Words;
using Beldetor.Base.Agent.Configuration;
using Aspose.Words.Reporting;
using System.Transactions;
using System.Drawing.Imaging;
using Beldetor.PGEO.Transversal.Printing;
using System.Collections.Concurrent;
using Beldetor.PGEO.BusinessLogic.Prints.Models.Errors;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.ProspettoDivisioneModel
{
    internal class ProspettoDivisioneModel : FieldMergingCallback
    {
        private Libretto libretto;
        /// <summary>
        /// Resolved once in the constructor and used only for the CodRis field.
        /// </summary>
        private ICrc32BL crc32BL;
        private ILibrettoBL librettoBL;

        public ProspettoDivisioneModel(object objectToPrint, List<Paragraph> notMergedParagraphs, List<string> tablesToDelete = null)
        {
            this.libretto = (Libretto)objectToPrint;
            this.IsEmpty = (this.libretto == null);
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;

            // A supplied list replaces the inherited one, so bookmark names added later are also
            // visible through the caller's list.
            if (tablesToDelete != null)
            {
                this._tablesToDelete = tablesToDelete;
            }

            this.crc32BL = BlAgentConfigurationSection.GetAgent("blSection").Get<ICrc32BL>();
            this.librettoBL = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();

            // With no libretto, no bookmark is marked and the list stays as it was passed in.
            if (!this.IsEmpty)
                this.FillTablesToDeleteDictionary();
        }

        /// <summary>
        /// Marks ProspettoBookmark and MovimentoBookmark when their lists are null or empty; these
        /// are the lists behind the two child regions.
        /// </summary>
        private void FillTablesToDeleteDictionary()
        {
            if ((this.libretto.ProspettoDivisioneDatiParticelle == null) || (this.libretto.ProspettoDivisioneDatiParticelle.Count == 0))
            {
                this._tablesToDelete.Add("ProspettoBookmark");
            }

            if ((this.libretto.ProspettoDivisioneMovimentiSuperfici == null) || (this.libretto.ProspettoDivisioneMovimentiSuperfici.Count == 0))
            {
                this._tablesToDelete.Add("MovimentoBookmark");
            }
        }

        #region Protected MailMergeClass override
        protected override string MergedDataSourceName
        {
            get
            {
                return "ProspettoDivisione";
            }
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(String tableName)
        {
            switch (tableName)
            {
                case "Prospetto":
                    {
                        // The full crop list is read on every request for this region.
                        // ProspettoModel uses it to turn crop ids into names.
                        return new ProspettoModel(this.libretto.ProspettoDivisioneDatiParticelle, this.librettoBL.ReadColtureFullList(), this.NotMergedParagraphs);
                    }
                case "Movimento":
                    {
                        // The operation types are read for this libretto and handed to
                        // MovimentoModel together with the surface movements.
                        return new MovimentoModel(this.libretto.ProspettoDivisioneMovimentiSuperfici, this.librettoBL.GetTipiOperazioniList(this.libretto), this.NotMergedParagraphs);
                    }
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

                // These fields read DatiStatistici directly, so it must be present whenever they
                // appear in the template.
                case "LibrettoNum":
                    fieldValue = this.libretto.DatiStatistici.ProtocolloPresentazione;
                    break;

                case "LibrettoDate":
                    fieldValue = this.libretto.DatiStatistici.DataPresentazione.ToShortDateString();
                    break;

                case "ComCatNome":
                    fieldValue = this.librettoBL.ReadComuneCatastaleByIdWithCache(this.libretto.DatiStatistici.CodiceComuneId);
                    break;

                case "ComCatCode":
                    fieldValue = this.libretto.DatiStatistici.CodiceComuneId;
                    break;

                case "CodRis":
                    // The checksum is computed here from the libretto's serialized bytes rather
                    // than taken from a ReportPrintData, which this class does not have.
                    fieldValue = this.crc32BL.ComputeHash(this.libretto.SerializeLibrettoAsByteArray());
                    break;

                default:
                    fieldValue = null;
                    break;
            }

            return (fieldValue != null);
        }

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
