/*
 * Serves as the base form for query screens. Subclasses add filter controls through AddFilter and
 * its helpers, then override Search to fetch booklets with Read and display them with ShowRows.
 * They override Print and use PrintHeader for the common header data. Print stays disabled until
 * the first ShowRows call. After each binding, every column header is replaced by the resource
 * string named like the column. The business-logic agent is fetched on first use and then reused.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal.Printing;
using IT.JALNORIA.Libretto.DAT;
using Libretto = Beldetor.PGEO.Entities.Libretto;

namespace Beldetor.PGEO.WinForms.Forms.Interrogation
{
    /// <summary>
    /// A query screen of the office (central) mode: filter fields on top, Search lists the booklets of the office that
    /// the filter selects, Print prints them. Grid columns are named after resource keys, which give their headers.
    /// </summary>
    public class InterrogationForm : Form
    {
        protected FlowLayoutPanel panelFilter;
        protected FlowLayoutPanel panelButtons;
        protected DataGridView dataGridView;
        protected Button buttonSearch;
        protected Button buttonPrint;
        /// <summary>
        /// Null until LibrettoBL is first read, then holds the agent for the life of the form.
        /// </summary>
        private ILibrettoBL librettoBL;

        public InterrogationForm()
        {
            InitializeComponent();
        }

        protected ILibrettoBL LibrettoBL
        {
            get { return librettoBL ?? (librettoBL = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>()); }
        }

        /// <summary>Template set of the prints: the office's province (offices 1xx are in Trento, 2xx in Bolzano).</summary>
        protected string Province
        {
            get { return LibrettoBL.OfficeId < 200 ? "TN" : "BZ"; }
        }

        /// <summary>
        /// The grid is added before both panels, so the panels claim the top and bottom edges and
        /// the grid fills the space left. Enter runs Search.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelFilter = new FlowLayoutPanel();
            this.panelButtons = new FlowLayoutPanel();
            this.dataGridView = new DataGridView();
            this.buttonSearch = new Button();
            this.buttonPrint = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // panelFilter
            this.panelFilter.AutoSize = true;
            this.panelFilter.Dock = DockStyle.Top;
            this.panelFilter.Name = "panelFilter";
            // panelButtons
            this.panelButtons.AutoSize = true;
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.FlowDirection = FlowDirection.RightToLeft;
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Controls.Add(this.buttonPrint);
            this.panelButtons.Controls.Add(this.buttonSearch);
            // buttonSearch
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Text = Properties.Resources.buttonTextSearch;
            this.buttonSearch.Click += new EventHandler(this.buttonSearch_Click);
            // buttonPrint
            this.buttonPrint.Enabled = false;
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.Text = Properties.Resources.Print;
            this.buttonPrint.Click += new EventHandler(this.buttonPrint_Click);
            // dataGridView
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridView.Dock = DockStyle.Fill;
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.dataGridView_DataBindingComplete);
            // InterrogationForm
            this.AcceptButton = this.buttonSearch;
            this.ClientSize = new Size(800, 500);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.panelFilter);
            this.Controls.Add(this.panelButtons);
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>Adds a labelled filter field.</summary>
        protected T AddFilter<T>(string label, T control) where T : Control
        {
            // The top margin lowers the label to sit beside its control in the flow.
            this.panelFilter.Controls.Add(new Label { Text = label, AutoSize = true, Margin = new Padding(6, 7, 0, 0) });
            this.panelFilter.Controls.Add(control);
            return control;
        }

        /// <summary>A comune picker (first entry: all) filled from the catalogue.</summary>
        protected ComboBox AddComuneFilter()
        {
            ComboBox combo = AddFilter(Properties.Resources.Comune, new ComboBox { Name = "comboBoxComune", DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 });
            // The catalogue is read on Load, not at construction, so building a subclass does not
            // call the business layer.
            this.Load += delegate { combo.DataSource = LibrettoBL.GetComuniCatastaliListForDataSource(null); };
            return combo;
        }

        protected static long? SelectedComune(ComboBox combo)
        {
            ComuneCatastale comune = combo.SelectedItem as ComuneCatastale;
            // Yields null when the selection is not a ComuneCatastale or has a negative Id.
            return comune == null || comune.Id < 0 ? (long?)null : comune.Id;
        }

        protected string ComuneName(long id)
        {
            ComuneCatastale comune = LibrettoBL.ReadComuneCatastaleByIdWithCache(id);
            // A comune missing from the catalogue is shown by its numeric id.
            return comune == null ? id.ToString() : comune.DenominazioneLocalized;
        }

        /// <summary>The number in a filter field: null when empty; false, with a message, when it is no number.</summary>
        protected static bool ReadNumber(TextBox box, out int? value)
        {
            int number;
            value = null;
            // For example, "  " returns true with null, "12" returns true with 12, and "1x" shows
            // a message, focuses the box and returns false, so the caller should stop searching.
            if (box.Text.Trim().Length == 0)
                return true;
            if (int.TryParse(box.Text.Trim(), out number))
            {
                value = number;
                return true;
            }
            MessageBox.Show(Properties.Resources.NotAValidNumberInt32, Properties.Resources.MessageBoxCaptionError);
            box.Focus();
            return false;
        }

        protected static string ReadText(TextBox box)
        {
            // A blank or whitespace-only field gives null; otherwise the text is returned trimmed.
            return box.Text.Trim().Length == 0 ? null : box.Text.Trim();
        }

        /// <summary>The booklets of this office in a state, by the given filter values.</summary>
        protected IList<Libretto> Read(short? year, int? protocol, long? comune, enumStato state, string tecnicoRedattore = null, string tecnicoIncaricato = null)
        {
            long count;
            // The search is always limited to this office. The state is passed as its numeric
            // value, and the total count is discarded.
            return LibrettoBL.ReadLibrettiByFilter(tecnicoRedattore, year, protocol, tecnicoIncaricato, null, comune, null, LibrettoBL.OfficeId, null, (long)state, null, false, false, false, null, null, null, out count);
        }

        /// <summary>The parcels (previous and new state) that a booklet treats.</summary>
        protected static IEnumerable<string> Parcels(IT.JALNORIA.Libretto.DAT.Libretto dat)
        {
            // Both old and new identifiers are taken, with null treated as empty, blanks dropped
            // and duplicates removed. For example, old "12" and new "12" and " 13" give "12" and
            // "13".
            return dat.ProspettoDivisioneDatiParticelle.SelectMany(p => new[] { p.ParticellaStatoVecchioIdentificativo, p.ParticellaStatoNuovoIdentificativo })
                .Select(p => (p ?? "").Trim()).Where(p => p.Length > 0).Distinct();
        }

        protected void ShowRows<T>(IEnumerable<T> rows)
        {
            // The rows are copied into a list before binding. Binding fires DataBindingComplete,
            // which sets the headers.
            this.dataGridView.DataSource = rows.ToList();
            this.buttonPrint.Enabled = true;
        }

        protected ReportPrintData PrintHeader()
        {
            // The print title is the form's caption, and the time is formatted as day.month.year
            // hours:minutes.
            return new ReportPrintData { Version = ContextInfo.AppVersion, Office = ContextInfo.WorkOffice, Province = this.Province, Title = this.Text, PrintTime = DateTime.Now.ToString("dd.MM.yyyy HH:mm") };
        }

        /// <summary>
        /// The default does nothing, so a subclass that does not override Search leaves the grid
        /// empty.
        /// </summary>
        protected virtual void Search() { }

        protected virtual void Print() { }

        private void buttonSearch_Click(object sender, EventArgs e)
        {
            this.Search();
        }

        private void buttonPrint_Click(object sender, EventArgs e)
        {
            this.Print();
        }

        private void dataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            foreach (DataGridViewColumn column in this.dataGridView.Columns)
                column.HeaderText = Properties.Resources.ResourceManager.GetString(column.Name) ?? column.Name;
        }
    }
}
