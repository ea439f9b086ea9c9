/*
 * Mail-merge child source "CoppiePF", built by RisultatiCoordinateModel from the elaboration's
 * CoppiePF list, with one record per CoppiaPF. The two point names go out as stored. The distance,
 * Sqm and difference values are formatted in invariant culture with a format string fetched by the
 * key "n3d" from IT.JALNORIA's ResourceManager. RecordIndex selects the current pair, IsEof stops
 * at the list count, and a null list gives an empty source.
 */
using System.Collections.Generic;
using System.Text;
using Aspose.Words.Reporting;
using Beldetor.PGEO.Transversal.Printing;
using Aspose.Words;
using IT.JALNORIA.Libretto.ELAB;
using System.Globalization;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.RisultatiCoordinateModel
{
    class CoppiePFModel : FieldMergingCallback
    {
        List<CoppiaPF> coppiePF;
        CoppiaPF currentCoppia;

        public CoppiePFModel(List<CoppiaPF> coppiePF, List<Paragraph> notMergedParagraphs)
        {
            this.coppiePF = coppiePF;
            IsEmpty = this.coppiePF == null;
            RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(string tableName)
        {
            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            switch (fieldName)
            {
                case "PF1":
                    fieldValue = currentCoppia.PF1;
                    break;
                case "PF2":
                    fieldValue = currentCoppia.PF2;
                    break;                
                case "DistTaf":
                    // The format string is looked up again for every field of every record;
                    // changing that resource changes each numeric column here, in PuntiModel and
                    // in RaffrontoModel.
                    fieldValue = string.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n3d"), currentCoppia.DistanzaDaTAF);
                    break;
                case "DistMisur":
                    fieldValue = string.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n3d"), currentCoppia.DistanzaMisurata);
                    break;
                case "Sqm":
                    fieldValue = string.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n3d"), currentCoppia.Sqm);
                    break;
                case "Dif":
                    fieldValue = string.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n3d"), currentCoppia.Differenza);
                    break;
            }

            // Names without a case leave fieldValue unchanged, so the return depends on what was
            // passed in.
            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof)
            {
                currentCoppia = null;
                return false;
            }
            // Indexing needs RecordIndex in 0..Count-1, and IsEof checks only the upper bound.
            currentCoppia = coppiePF[RecordIndex];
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
                return RecordIndex >= coppiePF.Count;
            }
        }
        protected override string MergedDataSourceName
        {
            get { return "CoppiePF"; }
        }
    }
}
