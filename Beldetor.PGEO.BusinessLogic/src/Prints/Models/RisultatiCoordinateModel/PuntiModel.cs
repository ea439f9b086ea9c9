/*
 * Mail-merge child source "Punti", one record per CoordinatePunto, which both result models build
 * from the elaboration's CoordinatePunti. Coordinates use coordFormat, giving a sign and three
 * decimals. The two Sqm columns use the "n3d" resource format unless the value is the -1 marker.
 * The current record is taken at RecordIndex and the end check compares it with the list count; a
 * null list makes the source empty.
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
    class PuntiModel : FieldMergingCallback
    {
        List<CoordinatePunto> punti;
        CoordinatePunto currentPunto;
        /// <summary>
        /// Two sections: positives and zero get "+", negatives get "-". In invariant culture
        /// 12.3456 gives "+12.346" and -5.1 gives "-5.100".
        /// </summary>
        string coordFormat = @"{0:+0.000;-0.000}";

        public PuntiModel(List<CoordinatePunto> punti, List<Paragraph> notMergedParagraphs)
        {
            this.punti = punti;
            IsEmpty = this.punti == null;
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
                case "Nome":
                    fieldValue = currentPunto.NomePunto;
                    break;
                case "CoordNord":
                    fieldValue = string.Format(CultureInfo.InvariantCulture, coordFormat, currentPunto.CoordinataNord);
                    break;
                case "CoordEst":
                    fieldValue = string.Format(CultureInfo.InvariantCulture, coordFormat, currentPunto.CoordinataEst);
                    break;
                case "SqmNord":
                    // Only exactly -1 selects the SqmFixed resource text; every other value, other
                    // negatives included, is formatted as a number.
                    fieldValue = currentPunto.SqmCoordinataNord != -1 ? string.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n3d"), currentPunto.SqmCoordinataNord) : Properties.Resources.SqmFixed;
                    break;
                case "SqmEst":
                    fieldValue = currentPunto.SqmCoordinataEst != -1 ? string.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n3d"), currentPunto.SqmCoordinataEst) : Properties.Resources.SqmFixed;
                    break;
            }

            // Unmatched names keep the incoming fieldValue.
            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof)
            {
                currentPunto = null;
                return false;
            }
            // RecordIndex must lie in 0..Count-1 here, since IsEof guards only the upper end.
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
            get { return "Punti"; }
        }
    }
}
