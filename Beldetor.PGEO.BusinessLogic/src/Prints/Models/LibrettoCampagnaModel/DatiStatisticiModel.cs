/*
 * Fills the single-record "DatiStatistici" region from two optional header rows. Riga0 supplies
 * presentation and cadastral fields, and Riga9 supplies the Quota, precision, Est, version and
 * comment fields. GetValueExecute runs a Riga0 switch first, then a Riga9 switch over names that
 * do not overlap. The municipality name is looked up through the ILibrettoBL service obtained in
 * the constructor. MoveNextExecute indexes nothing, so the record count comes from the inherited
 * IsEof.
 */
using System.Collections.Generic;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.Base.Agent.Configuration;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.DAT;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoCampagnaModel
{
    internal class DatiStatisticiModel : FieldMergingCallback
    {
        #region Private Fields

		private Riga0 datiStatistici;
		private Riga9 quotePrecisioni;
        /// <summary>
        /// Used only to resolve ComCatNome.
        /// </summary>
        private ILibrettoBL librettoBL;

        #endregion

        #region Constructors

        public DatiStatisticiModel(Riga0 datiStatistici, Riga9 quotePrecisioni, List<Paragraph> notMergedParagraphs)
        {
            this.datiStatistici = datiStatistici;
            this.quotePrecisioni = quotePrecisioni;
            // The model is empty only when both rows are missing. With just one row present, the
            // other row's fields simply yield no value.
            IsEmpty = this.datiStatistici == null && this.quotePrecisioni == null;
            RecordIndex = -1;
            NotMergedParagraphs = notMergedParagraphs;
            // Resolved here, so each instance calls the agent configuration once, even when no
            // ComCatNome field is merged.
            librettoBL = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();
        }

        #endregion

        #region Override Methods

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            // When datiStatistici is null, switching on null sends every name to default. That
            // clears fieldValue, so only the Riga9 switch below can supply a value.
            switch (datiStatistici != null ? fieldName : null)
            {
                case "DataPresentazione":
					// Every header field dereferences datiStatistici, so these cases are reached
					// only when it is present.
					fieldValue = datiStatistici.DataPresentazione.ToShortDateString();
                    break;
                case "ComCatCode":
					fieldValue = datiStatistici.CodiceComuneId;
                    break;
                case "ComCatNome":
                    // Passes the municipality code; the printed value is whatever the service's
                    // cached lookup returns for it.
                    fieldValue = librettoBL.ReadComuneCatastaleByIdWithCache(datiStatistici.CodiceComuneId);
                    break;
                case "Centin":
					fieldValue = datiStatistici.CentinaiaPFAsString;
                    break;
                case "Part":
					fieldValue = datiStatistici.Particelle;
                    break;
                case "Tecnico":
					fieldValue = datiStatistici.TecnicoRedattore;
                    break;
                case "Qualifica":
					fieldValue = datiStatistici.Qualifica;
                    break;
                case "Provincia":
					fieldValue = datiStatistici.Provincia;
                    break;
                default:
                    // Clearing here makes a name that neither switch knows return false instead of
                    // echoing the caller's value.
                    fieldValue = null;
                    break;
            }

            // Runs for every field name. Its six names differ from the Riga0 ones, so a value set
            // above is never overwritten.
            if (quotePrecisioni != null)
            {
                switch (fieldName)
                {
                    case "Quota":
                        fieldValue = quotePrecisioni.Quota;
                        break;
                    case "PrecisioneLin":
                        fieldValue = quotePrecisioni.PrecisioneLineare;
                        break;
                    case "PrecisioneAng":
                        fieldValue = quotePrecisioni.PrecisioneAngolare;
                        break;
                    case "Est":
                        fieldValue = quotePrecisioni.EstMedia;
                        break;
                    case "VersionTrac":
                        fieldValue = quotePrecisioni.Versione;
                        break;
                    case "Commenti":
                        fieldValue = quotePrecisioni.Error;
                        break;
                }
            }

            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof) {
				// Only datiStatistici is dropped at Eof. Later reads then fall to default, while
				// Riga9 fields still resolve.
				datiStatistici = null;
                return false;
            }

            return true;
        }

        protected override string MergedDataSourceName
        {
            get { return "DatiStatistici"; }
        }

        #endregion
    }
}
