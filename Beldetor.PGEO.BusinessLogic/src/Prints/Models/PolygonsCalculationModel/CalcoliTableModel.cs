/*
 * Feeds the rows of a calculation DataTable to the CalcoliTable merge region, exposing columns 1
 * to 8 as fields c1 to c8. Column 0 of each row holds a string of flag characters, one per data
 * column. MoveNextExecute loads the row and copies that string into firstColumnValues.
 * GetValueExecute then prints a column's value only when its flag is '0', and a dash placeholder
 * otherwise. A row must be loaded before any field is read.
 */
using Beldetor.PGEO.Transversal.Printing;
using Aspose.Words;
using Aspose.Words.Reporting;
using IT.JALNORIA.Libretto.DAT;
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text;
using System.Transactions;
using System.Collections.Generic;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.PolygonsCalculationModel
{
    internal class CalcoliTableModel : FieldMergingCallback
    {
        private DataTable dataTable;
        private DataRow currentRow;
        /// <summary>
        /// One flag per data column: index i controls field c(i+1), whose value is taken from
        /// column i+1.
        /// </summary>
        private char[] firstColumnValues;

        public CalcoliTableModel(DataTable dataTable, List<Paragraph> notMergedParagraphs)
        {
            this.dataTable = dataTable;
            this.IsEmpty = (this.dataTable == null);
            this.RecordIndex = -1;
            this.NotMergedParagraphs = notMergedParagraphs;
        }

        #region Protected MailMergeClass override
        /// <summary>
        /// Ends on a null table, or when RecordIndex reaches Rows.Count.
        /// </summary>
        protected override bool IsEof
        {
            get
            {
                return ((this.IsEmpty == true)
                                || ((this.IsEmpty == false)
                                    && (this.RecordIndex >= this.dataTable.Rows.Count)));
            }
        }

        protected override string MergedDataSourceName
        {
            get
            {
                return "CalcoliTable";
            }
        }

        protected override IMailMergeDataSource GetChildDataSourceExecute(String tableName)
        {
            return null;
        }

        protected override bool GetValueExecute(string fieldName, ref object fieldValue)
        {
            // Placeholders printed for hidden cells. The longer one is used for c1 and c4, the
            // shorter one for the others.
            const string valueNotWanted = "------------------";
            const string valueNotWanted2 = "----------------------";

            // Example: a column 0 value of "01000000" shows c1 and c3 to c8 and prints dashes for
            // c2. The flag string must be at least as long as the highest c field in the template,
            // or the array access fails. Field names outside c1 to c8 leave fieldValue as it came
            // in.
            switch (fieldName)
            {
                case "c1":
                    // c1 is printed raw. c2 and c3 use the resource format under n4d, and c4 to c8
                    // the one under n3d. All use the invariant culture, so the decimal separator
                    // does not follow the user's locale.
                    fieldValue = (this.firstColumnValues[0] == '0') ? this.currentRow[1] : valueNotWanted2;
                    break;

                case "c2":
                    fieldValue = (this.firstColumnValues[1] == '0') ? String.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n4d"), this.currentRow[2]) : valueNotWanted;
                    break;

                case "c3":
                    fieldValue = (this.firstColumnValues[2] == '0') ? String.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n4d"), this.currentRow[3]) : valueNotWanted;
                    break;

                case "c4":
                    fieldValue = (this.firstColumnValues[3] == '0') ? String.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n3d"), this.currentRow[4]) : valueNotWanted2;
                    break;

                case "c5":
                    fieldValue = (this.firstColumnValues[4] == '0') ? String.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n3d"), this.currentRow[5]) : valueNotWanted;
                    break;

                case "c6":
                    fieldValue = (this.firstColumnValues[5] == '0') ? String.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n3d"), this.currentRow[6]) : valueNotWanted;
                    break;

                case "c7":
                    fieldValue = (this.firstColumnValues[6] == '0') ? String.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n3d"), this.currentRow[7]) : valueNotWanted;
                    break;

                case "c8":
                    fieldValue = (this.firstColumnValues[7] == '0') ? String.Format(CultureInfo.InvariantCulture, IT.JALNORIA.ResourceManager.ResourceManager.GetString("n3d"), this.currentRow[8]) : valueNotWanted;
                    break;
            }

            return (fieldValue != null);
        }

        protected override bool MoveNextExecute()
        {
            if (this.IsEof == true)
            {
                this.currentRow = null;
                return false;
            }
            else
            {
                // The flags must be refreshed with each row, since GetValueExecute reads them for
                // the current row only.
                this.currentRow = this.dataTable.Rows[this.RecordIndex];
                
                this.FillFirstColumnValues();

                return true;
            }
        }

        /// <summary>
        /// Copies the text of column 0 character by character. A DBNull or empty cell gives an
        /// empty array.
        /// </summary>
        private void FillFirstColumnValues()
        {
            string boxValue = this.currentRow[0].ToString();
            this.firstColumnValues = new char[boxValue.Length];

            for (int i = 0; i < boxValue.Length; i++)
            {
                this.firstColumnValues[i] = boxValue[i];
            }
        }
        #endregion
    }
}
