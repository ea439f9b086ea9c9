/*
 * Prints the particle rows of a division statement, one DatiParticelle per record, showing each
 * particle's previous and new state side by side. Crop codes are turned into localized names
 * through the crop list the caller passes in. The two income figures are printed with two
 * decimals. MoveNextExecute sets the current row that GetValueExecute reads, and there are no
 * nested regions.
 */
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal.Printing;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.DAT;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Transactions;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.ProspettoDivisioneModel
{
    internal class ProspettoModel : FieldMergingCallback
    {
        private List<DatiParticelle> datiRows;
        private DatiParticelle currentDatiRow;
        /// <summary>
        /// Lookup table of crops with Italian and German names, searched by Id.
        /// </summary>
        private IList<Colture> coltureList;
        
        public ProspettoModel(List<DatiParticelle> datiRows, IList<Colture> coltureList, List<Paragraph> notMergedParagraphs)
        {
            this.datiRows = datiRows;
            this.IsEmpty = (this.datiRows == null);
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
            this.coltureList = coltureList;
        }

        #region Protected MailMergeClass override
        /// <summary>
        /// A null list counts as empty; otherwise the end is reached when RecordIndex equals Count.
        /// </summary>
        protected override bool IsEof
        {
            get
            {
                return ((this.IsEmpty == true)
                                || ((this.IsEmpty == false)
                                    && (this.RecordIndex >= this.datiRows.Count)));
            }
        }

        protected override string MergedDataSourceName
        {
            get
            {
                return "Prospetto";
            }
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(String tableName)
        {
            return null;
        }

        /// <summary>
        /// Most fields pass the raw value. Names outside the switch leave fieldValue as it came in.
        /// </summary>
        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "BloccoPrec":
                    fieldValue = this.currentDatiRow.NumeroBlocco;
                    break;
                case "PartPrec":
                    fieldValue = this.currentDatiRow.ParticellaStatoVecchioIdentificativo;
                    break;
                case "ColtPrec":
                    // Crop fields always yield a string, possibly empty, so they are reported as
                    // found even when no crop matches.
                    fieldValue = GetColturaString(this.currentDatiRow.ParticellaStatoVecchioColtura);
                    break;
                case "ClasPrec":
                    fieldValue = this.currentDatiRow.ParticellaStatoVecchioClasse;
                    break;
                case "SupPrec":
                    fieldValue = this.currentDatiRow.ParticellaStatoVecchioSuperficie;
                    break;
                case "AnnoPrec":
                    fieldValue = this.currentDatiRow.AnnoTipoPrecedente;
                    break;
                case "ProtPrec":
                    fieldValue = this.currentDatiRow.NumeroProtTipoPrecedente;
                    break;
                case "PartNuov":
                    fieldValue = this.currentDatiRow.ParticellaStatoNuovoIdentificativo;
                    break;
                case "ColtNuov":
                    fieldValue = GetColturaString(this.currentDatiRow.ParticellaStatoNuovoColtura);
                    break;
                case "ClasNuov":
                    fieldValue = this.currentDatiRow.ParticellaStatoNuovoClasse;
                    break;
                case "SupNuov":
                    fieldValue = this.currentDatiRow.ParticellaStatoNuovoSuperficie;
                    break;
                case "Dominic":
                    // Incomes are formatted to two decimals in the invariant culture, e.g. 12.5
                    // prints as "12.50" with a dot whatever the user's locale.
                    fieldValue = String.Format(CultureInfo.InvariantCulture, "{0:0.00}", this.currentDatiRow.ParticellaStatoNuovoRedditoDominicale);
                    break;
                case "Agrar":
                    fieldValue = String.Format(CultureInfo.InvariantCulture, "{0:0.00}", this.currentDatiRow.ParticellaStatoNuovoRedditoAgrario);
                    break;
            }

            return (fieldValue != null);
        }

        /// <summary>
        /// Returns an empty string for a null id or an id not in the list. When ids are duplicated,
        /// the first match is used.
        /// </summary>
        private string GetColturaString(int? coltura)
        {
            if (!coltura.HasValue)
            {
                return "";
            }

            string coltureResult = "";

            var colture = this.coltureList.FirstOrDefault(x => x.Id == coltura);

            if (colture != null)
            {
                // The Italian name is chosen only when the current UI language code, upper-cased,
                // equals IT. Any other language gets DenominazioneDe.
                if (Beldetor.PGEO.Common.Helpers.Localization.GetCurrentUICultureTwoLetterISOLanguageName().ToUpper().Equals("IT"))
                {
                    coltureResult = colture.DenominazioneIt;
                }
                else
                {
                    coltureResult = colture.DenominazioneDe;
                }
            }
            return coltureResult;
        }

        protected override bool MoveNextExecute()
        {
            if (this.IsEof == true)
            {
                this.currentDatiRow = null;
                return false;
            }
            else
            {
                // RecordIndex must already point at the row to read when this runs.
                this.currentDatiRow = this.datiRows[this.RecordIndex];
                return true;
            }
        }
        #endregion
    }
}
