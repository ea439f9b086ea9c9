/*
 * Mail-merge child source "Raffronto" that lists RaffrontoCoordinateGPS rows: GPS north and east,
 * the elaborated north and east, and sqm. All five numbers use the "n3d" format from IT.JALNORIA's
 * ResourceManager in invariant culture, while the point name is passed as is. The parent result
 * models create it only when libretto.Testi is non-null, and they queue "RaffrontoBookmark" for
 * deletion when the list is null or empty. RecordIndex picks the current row; IsEof ends at the
 * list count, or at once for a null list.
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
    class RaffrontoModel : FieldMergingCallback
    {
        List<RaffrontoCoordinateGPS> raffrontoCoords;
        RaffrontoCoordinateGPS currentCoord;

        public RaffrontoModel(List<RaffrontoCoordinateGPS> raffrontoCoords, List<Paragraph> notMergedParagraphs)
        {
            this.raffrontoCoords = raffrontoCoords;
            IsEmpty = this.raffrontoCoords == null;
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
                    fieldValue = currentCoord.NomePunto;
                    break;
                case "NordGPS":
                    // Invariant culture means the GPS and elaborated values print with the same
                    // decimal separator whatever the thread culture.
                    fieldValue = string.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n3d"), currentCoord.NordGPS);
                    break;
                case "EstGPS":
                    fieldValue = string.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n3d"), currentCoord.EstGPS);
                    break;
                case "NordElab":
                    fieldValue = string.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n3d"), currentCoord.NordELAB);
                    break;
                case "EstElab":
                    fieldValue = string.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n3d"), currentCoord.EstELAB);
                    break;
                case "Sqm":
                    fieldValue = string.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n3d"), currentCoord.sqm);
                    break;
            }

            // Unmatched names keep the incoming value, and the return reflects it.
            return fieldValue != null;
        }

        protected override bool MoveNextExecute()
        {
            if (IsEof)
            {
                currentCoord = null;
                return false;
            }
            // IsEof checks only the upper bound, so RecordIndex must not be negative here.
            currentCoord = raffrontoCoords[RecordIndex];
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
                return RecordIndex >= raffrontoCoords.Count;
            }
        }

        protected override string MergedDataSourceName
        {
            get { return "Raffronto"; }
        }
    }
}
