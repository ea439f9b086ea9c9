/*
 * Serves one mail-merge row per PuntoFiduciale for the "PuntiFiducialiList" region, which
 * PuntiFiducialiModel creates as its child over the same list. Each record's numeric coordinates
 * are written as two-decimal text in invariant culture. The reliability description comes from an
 * ILibrettoBL that is taken from the "blSection" agent configuration when the model is built.
 * MoveNextExecute picks the current point by RecordIndex and IsEof ends at the list count; a null
 * list makes the source empty.
 */
using System.Collections.Generic;
using Aspose.Words.Reporting;
using Beldetor.PGEO.Transversal.Printing;
using Aspose.Words;
using System.Resources;
using System.Collections;
using System.Globalization;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Common;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.BusinessLogic.Prints.Models.RisultatiParzialiModel;
using IT.JALNORIA.Libretto.ELAB;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.PuntiFiducialiModel
{
    class PuntiFiducialiListModel : FieldMergingCallback
    {
        IList<PuntoFiduciale> punti;
        PuntoFiduciale currentPunto;
        ILibrettoBL librettoBL;

        public PuntiFiducialiListModel(IList<PuntoFiduciale> punti, List<Paragraph> notMergedParagraphs)
        {
            this.punti = punti;
            IsEmpty = this.punti == null;
            RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
            // Resolved once per instance, so every "Desc" field of this source goes through the
            // same business-logic object.
            librettoBL = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "Nome":
                    fieldValue = currentPunto.Name;
                    break;
                case "Nord":
                    // Invariant culture fixes "." as the decimal separator whatever the thread
                    // culture, e.g. 1234.5 becomes "1234.50".
                    fieldValue = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", currentPunto.YUtm);
                    break;
                case "Est":
                    fieldValue = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", currentPunto.XUtm);
                    break;
                case "QuotaOrt":
                    fieldValue = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", currentPunto.ZUtm);
                    break;
                case "QuotaEllis":
                    fieldValue = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", currentPunto.ZEllissoidica);
                    break;
                case "Demolito":
                    // An empty string is still non-null, so for points with no demolition date the
                    // field merges as blank instead of being reported as missing.
                    fieldValue = currentPunto.DataDemolizione != null ? Properties.Resources.PFDemolito : string.Empty;
                    break;
                case "Att":
                    fieldValue = currentPunto.AtteId;
                    break;
                case "Desc":
                    // Calls the business layer for every record that uses this field; nothing is
                    // cached here.
                    fieldValue = GetAttendibilitaString(currentPunto.AtteId);
                    break;

            }

            // Unlisted names keep the incoming fieldValue, and the return reports whether that
            // value is non-null.
            return fieldValue != null;
        }

        private string GetAttendibilitaString(long id)
        {
            return librettoBL.ReadAttendibilitaPFs(id).ToString();
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof)
            {
                currentPunto = null;
                return false;
            }
            currentPunto = punti[RecordIndex];
            return true;
        }

        protected override bool IsEof
        {
            get
            {
                if (IsEmpty)
                {
                    return true;
                }
                return RecordIndex >= punti.Count;
            }
        }
        protected override string MergedDataSourceName
        {
            get { return "PuntiFiducialiList"; }
        }
    }
}
