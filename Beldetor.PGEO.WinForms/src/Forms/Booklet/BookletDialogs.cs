/*
 * Defines the small dialogs of the booklet editor, all built on FieldsDialog with named fields
 * read and written through its string indexer and an overridable Accept. OpenBooklet searches
 * stored booklets through the business logic and returns the chosen one's id and protocol.
 * SaveAsBooklet checks a new protocol number against the actual one and the year's existing
 * booklets. EditBookletText re-reads hand-corrected raw text and lists its errors. The find,
 * replace and go-to-row dialogs only validate their input.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Beldetor.Base.Agent.Configuration;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.WinForms.Properties;
using Beldetor.PGEO.WinForms.Utilities;
using IT.JALNORIA.Libretto.DAT;

namespace Beldetor.PGEO.WinForms.Forms.Booklet
{
    /// <summary>Searches the stored booklets (year, protocol, technician) among those in the selectable states and picks one.</summary>
    public class OpenBooklet : FieldsDialog
    {
        /// <summary>
        /// Read-only, with one full row selected at a time; each row's Tag holds its booklet for
        /// Accept.
        /// </summary>
        private readonly DataGridView grid = new DataGridView { Size = new Size(640, 300), ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, MultiSelect = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        /// <summary>
        /// Defaults to the states allowed for opening; StatusSelectable replaces the list, and it
        /// takes effect from the next Search.
        /// </summary>
        private List<enumStato> statusSelectable = AllowedStates.LibrettoStatesToOpen;
        /// <summary>
        /// isDelete is passed on to ReadLibrettiByFilter.
        /// </summary>
        public bool isDelete, isScavalco;
        /// <summary>
        /// Filled by Accept, together with the protocol fields and the office code.
        /// </summary>
        public long IdToLoad;
        public int officeCode, protocolYear, protocolNumber;

        public OpenBooklet() : base(Resources.SelectLibretto)
        {
            AddField("Year", Resources.Year);
            AddField("Protocol", Resources.Protocollo);
            AddField("TecnicoCompilatore", Resources.TecnicoRedattore);
            // Each click searches again with the current field values.
            Add("buttonSearch", string.Empty, new Button { Text = Resources.buttonTextSearch }).Click += delegate { Search(); };
            // A double click closes the dialog only when Accept finds a selected booklet.
            Add("dataGridViewLibretti", Resources.LibrettosFound, grid).CellDoubleClick += delegate { if (Accept()) DialogResult = DialogResult.OK; };
            grid.Columns.Add("Year", Resources.Year);
            grid.Columns.Add("Protocol", Resources.Protocollo);
            grid.Columns.Add("TecnicoCompilatore", Resources.TecnicoRedattore);
            grid.Columns.Add("Comune", Resources.Comune);
            grid.Columns.Add("Provincia", Resources.ProvinciaDiAppartenenza);
            grid.Columns.Add("Stato", Resources.Stato);
        }

        public List<enumStato> StatusSelectable
        {
            set { statusSelectable = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Searching on load fills the grid before the user types any filter.
            Search();
        }

        /// <summary>Lists the booklets matching the filter whose state is selectable.</summary>
        public void Search()
        {
            ILibrettoBL bl = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();
            short year;
            int number;
            long count;
            // An empty technician becomes null, meaning no filter; otherwise it is upper-cased.
            string technician = this["TecnicoCompilatore"];
            // A year that does not parse as short, or a protocol that does not parse as int, also
            // becomes null; for example, Year "abc" searches all years.
            IList<Beldetor.PGEO.Entities.Libretto> found = bl.ReadLibrettiByFilter(technician.Length > 0 ? technician.ToUpper() : null, short.TryParse(this["Year"], out year) ? year : (short?)null,
                int.TryParse(this["Protocol"], out number) ? number : (int?)null, null, null, null, null, null, null, null, null, false, isDelete, false, null, null, null, out count);
            // Rows are rebuilt from scratch on every search.
            grid.Rows.Clear();
            // Keeps only booklets whose StatId, read as enumStato, is selectable. They are listed
            // by newest protocol year first, then by highest number.
            foreach (Beldetor.PGEO.Entities.Libretto libretto in found.Where(l => statusSelectable.Contains((enumStato)(int)l.StatId)).OrderByDescending(l => l.ProtocolloAnno).ThenByDescending(l => l.ProtocolloNumero))
            {
                // Town and state names come from the business logic's cached lookups, one call per
                // row; the province id is shown as stored.
                int index = grid.Rows.Add(libretto.ProtocolloAnno, libretto.ProtocolloNumero, libretto.TecnicoCompilatore, bl.ReadComuneCatastaleByIdWithCache(libretto.ComuId), libretto.ProvId, bl.ReadStatoLibrettoByIdFromCache(libretto.StatId));
                grid.Rows[index].Tag = libretto;
            }
        }

        protected override bool Accept()
        {
            // With no current row, or a row without a booklet tag, the output fields are left
            // untouched.
            Beldetor.PGEO.Entities.Libretto libretto = grid.CurrentRow == null ? null : grid.CurrentRow.Tag as Beldetor.PGEO.Entities.Libretto;
            if (libretto == null)
            {
                MessageBox.Show(this, Resources.SelectLibretto, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            IdToLoad = libretto.Id;
            protocolYear = libretto.ProtocolloAnno;
            protocolNumber = libretto.ProtocolloNumero;
            // A booklet without an office gets office code 0.
            officeCode = (int)libretto.UffiId.GetValueOrDefault();
            return true;
        }
    }

    /// <summary>Asks the new protocol number of a booklet saved under another number: greater than the actual one and free in its year.</summary>
    public class SaveAsBooklet : FieldsDialog
    {
        /// <summary>
        /// Lower bound for the new number, kept apart from the editable text.
        /// </summary>
        private int actualProtNr;

        public SaveAsBooklet() : base(Resources.PleaseInsertANewProtNumberActualIs)
        {
            AddField("ActualProtNr", Resources.PleaseInsertANewProtNumberActualIs).ReadOnly = true;
            AddField("NewProtNr", Resources.Protocollo);
        }

        public int ActualProtNr
        {
            // Shows the actual number and proposes the next one; for example, 41 shows 41 and
            // proposes 42.
            set { actualProtNr = value; this["ActualProtNr"] = value.ToString(); this["NewProtNr"] = (value + 1).ToString(); }
        }

        /// <summary>
        /// Must be set before Accept; it is cast to short for the lookup.
        /// </summary>
        public int ActualYear { get; set; }

        /// <summary>
        /// Set only when Accept succeeds.
        /// </summary>
        public int NewProtNr { get; private set; }

        protected override bool Accept()
        {
            int number;
            string error = null;
            // A non-number, or any number not above the actual one, fails before the lookup; with
            // actual 41, entering 41 is rejected.
            if (!int.TryParse(this["NewProtNr"], out number) || number <= actualProtNr)
                error = Resources.InsertProtNumberGreaterThanActualNumber;
            else if (BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>().GetExistingLibretto(number, (short)ActualYear) != null)
                error = Resources.PleaseSelectAnotherProtocolNr;
            // Only the first failing check is reported.
            if (error != null)
            {
                MessageBox.Show(this, error, Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            NewProtNr = number;
            return true;
        }
    }

    /// <summary>The raw text of a booklet that cannot be read, to be corrected by hand; Check reads it and lists its errors.</summary>
    public class EditBookletText : FieldsDialog
    {
        /// <summary>
        /// Supplied by the caller and used only by Check.
        /// </summary>
        private readonly ILibrettoBL librettoBL;
        private readonly TextBox text = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Size = new Size(760, 480), Font = new Font(FontFamily.GenericMonospace, 9F) };

        public EditBookletText(ILibrettoBL librettoBL) : base(Resources.Libretto)
        {
            this.librettoBL = librettoBL;
            Add("textBoxLibretto", string.Empty, text);
            // Check only reports: it neither changes the text nor closes the dialog.
            Add("buttonCheck", string.Empty, new Button { Text = Resources.buttonTextCheck }).Click += delegate { Check(); };
        }

        public string LibrettoText
        {
            get { return text.Text; }
            set { text.Text = value; }
        }

        private void Check()
        {
            try
            {
                StringBuilder errors = new StringBuilder();
                // The text is turned into bytes with the system's default ANSI code page, and the
                // raw booklet is built from them.
                foreach (ValidationError error in librettoBL.ValidateLibrettoCustom(new IT.JALNORIA.Libretto.DAT.Libretto(Encoding.Default.GetBytes(LibrettoText))))
                    if (ValidationError.HasViolatedRules(error, RuleType.BussinessRule))
                        errors.Append(StringUtils.GetFormatedString(string.Empty, error, Resources.ResourceManager));
                // Only nodes with business-rule violations are listed, each formatted with the
                // form's resources; with none, the success message is shown.
                MultilineMessageBox.Show(errors.Length > 0 ? Resources.FollowingErrorsWereFoundInTheLibretto + Environment.NewLine + errors : Resources.OperationCorrectlyCompleted, Resources.Information);
            }
            catch (FormatException ex)
            {
                // Only a FormatException is caught and shown as its message; other exceptions
                // propagate.
                MultilineMessageBox.Show(ex.Message, Resources.MessageBoxCaptionError);
            }
        }
    }

    /// <summary>Asks the text to find in the booklet.</summary>
    public class FormFind : FieldsDialog
    {
        public FormFind() : base(Resources.Find)
        {
            AddField("TextToFind", Resources.Find);
        }

        public string TextToFind
        {
            get { return this["TextToFind"]; }
            set { this["TextToFind"] = value; }
        }

        protected override bool Accept()
        {
            // Only the empty string is refused; spaces alone are accepted.
            if (TextToFind.Length > 0)
                return true;
            MessageBox.Show(this, Resources.PleaseInsertAValue, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }
    }

    /// <summary>Asks the text to find and the text that replaces it in every row.</summary>
    public class FormFindAndReplace : FormFind
    {
        public FormFindAndReplace()
        {
            // Replaces the title set by the base constructor.
            Text = Resources.Replace;
            AddField("TextToReplace", Resources.ReplaceWith);
        }

        public string TextToReplace
        {
            // Accept checks only the text to find, so the replacement may be empty.
            get { return this["TextToReplace"]; }
        }
    }

    /// <summary>Asks the number (from 1) of the row to go to.</summary>
    public class FormGotoRow : FieldsDialog
    {
        public FormGotoRow() : base(Resources.GoToRow)
        {
            AddField("ActualRow", Resources.Riga);
        }

        /// <summary>
        /// Set before showing; left at 0, every row number is refused.
        /// </summary>
        public int MaxRow { get; set; }

        public int ActualRow
        {
            // Returns 0 when the text does not parse, a value Accept never lets through.
            get { int row; return int.TryParse(this["ActualRow"], out row) ? row : 0; }
            set { this["ActualRow"] = value.ToString(); }
        }

        protected override bool Accept()
        {
            int row;
            // Checks parsing, then the lower bound, then MaxRow. With MaxRow 120, 0 reports
            // "greater than 0" and 121 reports "smaller than 121".
            string error = !int.TryParse(this["ActualRow"], out row) ? Resources.NotAValidNumberInt32 : row < 1 ? Resources.NumberMustBeGreaterThan + " 0" : row > MaxRow ? Resources.NumberMustBeSmallerThan + " " + (MaxRow + 1) : null;
            if (error == null)
                return true;
            MessageBox.Show(this, error, Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
    }
}
