using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Beldetor.PGEO.WinForms.Properties;
using IT.JALNORIA.Libretto.DAT;

namespace Beldetor.PGEO.WinForms.Forms.Booklet.Rows
{
    /// <summary>
    /// Dialog editing one booklet row: a labelled box per field of the row. OK writes the fields as DAT text and reads it
    /// back with the booklet's row classes, so a value they refuse keeps the dialog open with their message.
    /// </summary>
    public class FormRowBase : FieldsDialog
    {
        private readonly Type rowType;
        private List<RigaLibretto> createdRows = new List<RigaLibretto>();

        public FormRowBase() : this(typeof(RigaLibretto), string.Empty) { }

        protected FormRowBase(Type rowType, string title) : base(title)
        {
            this.rowType = rowType;
        }

        /// <summary>The row edited (set before showing) or created (after OK).</summary>
        public RigaLibretto RowCreated { get; set; }

        /// <summary>The rows of a block being modified (a station with its data, a polygon or contour over several rows).</summary>
        public List<RigaLibretto> RowsToModify { get; set; }

        public bool MultiRowsCreated
        {
            get { return createdRows.Count > 1; }
        }

        public List<RigaLibretto> GetMultiCreatedRows()
        {
            return createdRows;
        }

        /// <summary>Fills the named fields, in order, with the DAT fields of the row (null skips one).</summary>
        protected void ShowFields(RigaLibretto row, params string[] names)
        {
            string[] values = row.ToString().Split(RigaLibretto.DELIMITERCHAR);
            // An empty value of a new row leaves the form's default.
            for (int i = 0; i < names.Length && i + 1 < values.Length; i++)
                if (names[i] != null && (values[i + 1].Length > 0 || RowsToModify != null))
                    this[names[i]] = values[i + 1];
        }

        /// <summary>The DAT line of a row type with the named fields, in order.</summary>
        protected string Line(string type, params string[] names)
        {
            return type + RigaLibretto.DELIMITER + string.Join(RigaLibretto.DELIMITER, names.Select(n => this[n]).ToArray()) + RigaLibretto.DELIMITER;
        }

        protected static string Number(decimal value)
        {
            return decimal.Truncate(value).ToString(CultureInfo.InvariantCulture);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            List<RigaLibretto> rows = RowsToModify ?? (RowCreated == null ? null : new List<RigaLibretto> { RowCreated });
            if (rows != null && rows.Count > 0)
                ShowRows(rows);
        }

        /// <summary>Puts the values of the row (or block) into the fields.</summary>
        protected virtual void ShowRows(List<RigaLibretto> rows) { }

        /// <summary>The DAT lines of the rows the fields describe.</summary>
        protected virtual IEnumerable<string> RowLines()
        {
            return new string[0];
        }

        /// <summary>Reads the lines as the booklet reads its file: row classes and block checks decide what is valid.</summary>
        protected static List<RigaLibretto> ParseRows(IEnumerable<string> lines)
        {
            IT.JALNORIA.Libretto.DAT.Libretto libretto = new IT.JALNORIA.Libretto.DAT.Libretto(Encoding.Default.GetBytes(string.Join("\r\n", lines.ToArray())));
            List<RigaLibretto> rows = new List<RigaLibretto>();
            if (libretto.DatiStatistici != null)
                rows.Add(libretto.DatiStatistici);
            if (libretto.QuotePrecisioni != null)
                rows.Add(libretto.QuotePrecisioni);
            rows.AddRange(libretto.RigheLibrettoWithoutRow0andRow9);
            return rows;
        }

        protected override bool Accept()
        {
            try
            {
                List<RigaLibretto> rows = ParseRows(RowLines());
                if (rows.Count == 0 || !rowType.IsInstanceOfType(rows[0]))
                    throw new FormatException(Resources.WrongFormat);
                createdRows = rows;
                RowCreated = rows[0];
                return true;
            }
            catch (FormatException ex)
            {
                MessageBox.Show(this, ex.Message, Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
