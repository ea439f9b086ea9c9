/*
 * Shows the processing of one booklet in six read-only tabs, and drives saving, printing, the GIS
 * view and the roto-translation from a toolbar. Setting ActualLoadedLibrettoDat runs Process,
 * which validates and processes the booklet, keeps the result in elab and fills the tabs through
 * ShowResults. Every toolbar action except Process and roto-translation first passes Ready. Ready
 * refuses when there is no result, or when toReprocess is set because the GIS view has appended
 * rows to the booklet. The GIS view is an MDI child of this form's parent: its save event appends
 * rows, raises OnUpdateLibretto, has a matching booklet form store the booklet, and can reprocess
 * and reopen the view. While the view is editing, its editing events keep the toolbar disabled.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Beldetor.Base.Agent.Configuration;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.Base.Entities;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.BusinessLogicInterface.Prints;
using Beldetor.PGEO.WinForms.Forms.Booklet;
using Beldetor.PGEO.WinForms.Forms.Printing;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.ELAB;
using IT.JALNORIA.RotoTraslazione;
using ZALROVEX;
using Libretto = IT.JALNORIA.Libretto.DAT.Libretto;

namespace Beldetor.PGEO.WinForms.Forms.Processing
{
    /// <summary>
    /// Processes the booklet and shows its original text, its results and its partial results; saves and prints the
    /// result, opens the GIS view (an MDI child beside this form) and the roto-translation.
    /// </summary>
    public class FormProcessing : Form
    {
        /// <summary>
        /// Signature for OnUpdateLibretto: the sender is this form, and the args carry the booklet
        /// after the GIS rows were appended to it.
        /// </summary>
        public delegate void UpdateLibrettoEventHandler(Form sender, BookletEventArgs e);

        /// <summary>Raised when rows from the GIS view have been added to the booklet.</summary>
        public event UpdateLibrettoEventHandler OnUpdateLibretto;

        /// <summary>
        /// The booklet being processed; it is set only through ActualLoadedLibrettoDat.
        /// </summary>
        private Libretto libretto;
        /// <summary>
        /// The current result. Process sets it, and a save replaces it with the stored copy. It is
        /// null from the start of Process until processing returns, so if processing throws, Ready
        /// keeps refusing.
        /// </summary>
        private Elaborazione elab;
        /// <summary>Set when the booklet got rows after its processing: the result no longer matches it.</summary>
        private bool toReprocess;
        /// <summary>
        /// The single GIS view this form keeps; OpenGis replaces it only once it is disposed.
        /// </summary>
        private FrmMain gis;
        private ToolStrip toolStrip = new ToolStrip();
        /// <summary>
        /// ShowResults fills these text boxes, except the original text, which Process fills, and
        /// the partial text, which follows the list selection.
        /// </summary>
        private TextBox textBoxOriginal = TextArea(), textBoxResults = TextArea(), textBoxCoordinates = TextArea(), textBoxPolygons = TextArea(), textBoxAreas = TextArea(), textBoxPartial = TextArea();
        /// <summary>
        /// Holds each partial result's number in the order of elab.RisultatiElaborazioniParziali,
        /// so a selected index points into that list.
        /// </summary>
        private ListBox listBoxPartial = new ListBox { Dock = DockStyle.Left, Width = 80 };

        /// <summary>
        /// Looked up again from the "blSection" agent configuration on every read.
        /// </summary>
        private static ILibrettoBL LibrettoBL { get { return BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>(); } }

        public FormProcessing()
        {
            // Only builds the tabs and the toolbar; nothing is processed until a booklet is
            // assigned.
            Text = Properties.Resources.Elaborazione;
            ClientSize = new Size(800, 600);
            TabControl tabControl = new TabControl { Dock = DockStyle.Fill };
            tabControl.TabPages.Add(Page(Properties.Resources.ProcessingOriginalDataTitle, textBoxOriginal));
            tabControl.TabPages.Add(Page(Properties.Resources.ParteRisultati, textBoxResults));
            tabControl.TabPages.Add(Page(Properties.Resources.CoordinatesOfPoints, textBoxCoordinates));
            tabControl.TabPages.Add(Page(Properties.Resources.Poligonali, textBoxPolygons));
            tabControl.TabPages.Add(Page(Properties.Resources.SuperficiEContorni, textBoxAreas));
            tabControl.TabPages.Add(Page(Properties.Resources.RisultatiParziali, textBoxPartial, listBoxPartial));
            // A cleared selection gives -1, which empties the text instead of indexing the list.
            listBoxPartial.SelectedIndexChanged += (s, e) => textBoxPartial.Text = listBoxPartial.SelectedIndex < 0 ? "" : elab.RisultatiElaborazioniParziali[listBoxPartial.SelectedIndex].Testo;
            ToolStripDropDownButton print = new ToolStripDropDownButton(Properties.Resources.Print) { Name = "toolStripButtonPrint" };
            // Each print entry passes null when Ready refuses, and Print then does nothing. Only
            // the partial report also needs the choice made through Partial.
            print.DropDownItems.Add(Properties.Resources.CalcoloPoligonali, null, (s, e) => Print(ReportType.CalcoloPoligonali, Ready() ? elab : null));
            print.DropDownItems.Add(Properties.Resources.RisultatiCoordinate, null, (s, e) => Print(ReportType.RisultatiCoordinate, Ready() ? elab : null));
            print.DropDownItems.Add(Properties.Resources.RisultatiParziali, null, (s, e) => Print(ReportType.RisultatiParziali, Ready() ? Partial() : null));
            print.DropDownItems.Add(Properties.Resources.SuperficiEContorni, null, (s, e) => Print(ReportType.SuperficiEContorni, Ready() ? elab : null));
            // Save asks for confirmation before storing, and GIS needs a current result. Process
            // and roto-translation run without Ready.
            toolStrip.Items.AddRange(new ToolStripItem[] {
                new ToolStripButton(Properties.Resources.buttonTextProcess, null, (s, e) => Process(), "toolStripButtonProcess"),
                new ToolStripButton(Properties.Resources.buttonTextSave, null, (s, e) => { if (Ready() && MessageBox.Show(Properties.Resources.SaveAllResultsFromElaboration, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) Save(elab); }, "toolStripButtonSave"),
                print,
                new ToolStripButton("GIS", null, (s, e) => { if (Ready()) OpenGis(); }, "toolStripButtonGis"),
                new ToolStripButton(Properties.Resources.Rototraslazione, null, (s, e) => RotoTranslate(), "toolStripButtonRotoTranslate") });
            Controls.Add(tabControl);
            // Added after the fill-docked tab control, so the toolbar is docked first and the tabs
            // fill only the space left below it.
            Controls.Add(toolStrip);
        }

        /// <summary>The booklet to process; StartForm sets it after showing the form, and sets null before closing it.</summary>
        public Libretto ActualLoadedLibrettoDat
        {
            get { return libretto; }
            // Assigning a booklet processes it at once. Assigning null only drops the reference
            // and keeps the tabs as they are.
            set
            {
                libretto = value;
                if (libretto != null)
                    Process();
            }
        }

        private static TextBox TextArea()
        {
            // Monospaced, unwrapped and scrollable both ways, so each line of text stays on one
            // line with fixed character widths.
            return new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9) };
        }

        /// <summary>
        /// The list on the partial page is added after its text box, so it docks left first and the
        /// fill text box takes the rest.
        /// </summary>
        private static TabPage Page(string title, params Control[] controls)
        {
            TabPage page = new TabPage(title);
            page.Controls.AddRange(controls);
            return page;
        }

        private void Process()
        {
            // Cleared first, so if validation or processing throws, the form holds no result and
            // Ready refuses every action.
            elab = null;
            // A fresh processing matches the booklet again, which lifts the block set by a GIS
            // save.
            toReprocess = false;
            textBoxOriginal.Text = LibrettoBL.GetBookletText(libretto);
            Libretto preElaborato;
            // checked first, as the booklet is on saving: the check links each reading to its station
            LibrettoBL.ValidateLibrettoCustom(libretto);
            // The pre-processed booklet returned through the out parameter is not kept by this
            // form.
            elab = LibrettoBL.ElaborazioneCompletaDat(libretto, out preElaborato);
            ShowResults();
        }

        private void ShowResults()
        {
            // Passed by reference so GetProcessedResults can set it.
            EventLogEntryType level = EventLogEntryType.Information;
            textBoxResults.Text = LibrettoBL.GetProcessedResults(elab, ref level);
            textBoxCoordinates.Text = LibrettoBL.GetProcessedCoordinates(elab);
            textBoxPolygons.Text = LibrettoBL.GetProcessedPolygons(elab);
            textBoxAreas.Text = LibrettoBL.GetProcessedAreas(elab);
            // Rebuilt from the current result so that indexes stay aligned with
            // RisultatiElaborazioniParziali. The old partial text is cleared, since no entry is
            // selected.
            listBoxPartial.Items.Clear();
            foreach (RisultatiParziali partial in elab.RisultatiElaborazioniParziali)
                listBoxPartial.Items.Add(partial.Numero);
            textBoxPartial.Text = "";
        }

        /// <summary>A result to work on: there is one, and it matches the booklet.</summary>
        private bool Ready()
        {
            // No result gives the first warning and a stale result gives the second; only a
            // current result gives null. Ready returns true only then, and every refusing call
            // shows its warning.
            string message = elab == null ? Properties.Resources.NoElabResults : toReprocess ? Properties.Resources.ReelaborateLibrettoToProceed : null;
            if (message != null)
                MessageBox.Show(message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return message == null;
        }

        /// <summary>The partial result chosen in the list; the only one (or the whole result) needs no choice.</summary>
        private Elaborazione Partial()
        {
            // A null Elaborazioni is treated as one part, the whole result. For example, with
            // three parts and the second one selected, index 1 is returned. The list index is
            // applied to Elaborazioni, so both lists are taken to share the same order.
            List<Elaborazione> partials = elab.Elaborazioni ?? new List<Elaborazione> { elab };
            if (partials.Count == 1)
                return partials[0];
            if (listBoxPartial.SelectedIndex < 0)
            {
                MessageBox.Show(Properties.Resources.SelectPartialResultToProceed, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            return partials[listBoxPartial.SelectedIndex];
        }

        private void Print(ReportType reportType, Elaborazione result)
        {
            // A null result means Ready or Partial has already refused and warned. The print
            // header always comes from the booklet, not from the result.
            if (result != null)
                PrintingUtils.Print(reportType, result, ObjectConverter.GetReportPrintDataHeader(libretto), libretto.ProvId, null);
        }

        /// <summary>Stores the result with the booklet and shows it as stored.</summary>
        private void Save(Elaborazione result)
        {
            // The stored result is keyed by the booklet's presentation protocol and presentation
            // year; the year is cast to short.
            int protocol = libretto.DatiStatistici.ProtocolloPresentazione;
            short year = (short)libretto.DatiStatistici.DataPresentazione.Year;
            ValidationError error = LibrettoBL.SaveProcessed(protocol, year, result);
            // Loaded back after saving; on success the form adopts this stored copy rather than
            // the result it passed in.
            Elaborazione stored = LibrettoBL.LoadProcessed(protocol, year);
            // An error, or finding nothing stored, leaves elab and the tabs unchanged.
            if (error != null || stored == null)
            {
                MessageBox.Show(Properties.Resources.SaveError, Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // From here the tabs show the stored result. When the save came from roto-translation,
            // this replaces the processing result.
            elab = stored;
            ShowResults();
            MessageBox.Show(Properties.Resources.ElaborationSavedSuccessfully, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>One GIS view at a time: an open one is closed first (unless its user keeps it).</summary>
        private void OpenGis()
        {
            // The view can cancel its own closing; if it is still not disposed afterwards, it
            // stays open and no second view is opened.
            if (gis != null && !gis.IsDisposed)
            {
                gis.Close();
                if (!gis.IsDisposed)
                    return;
            }
            // Shares this form's MDI parent, so it opens as a sibling window holding the booklet
            // and the current result.
            gis = new FrmMain(libretto, elab) { MdiParent = MdiParent };
            gis.SaveLibrettoEvent += Gis_SaveLibretto;
            gis.OverLoadLibrettoEvent += Gis_OverLoadLibretto;
            // The toolbar is disabled while the GIS view is editing, so nothing can be
            // reprocessed, saved or printed during an edit.
            gis.StartEditingEvent += () => toolStrip.Enabled = false;
            gis.CancelEditingEvent += () => toolStrip.Enabled = true;
            gis.Show();
        }

        /// <summary>
        /// Handles rows saved in the GIS view: appends them to the booklet, marks it Modified,
        /// notifies subscribers, and asks a booklet form holding this same object to store it.
        /// </summary>
        private void Gis_SaveLibretto(List<RigaLibretto> righe, bool reload)
        {
            LibrettoBL.AppendGISUpdates(libretto, righe);
            // Marked Modified after the rows are appended and before subscribers or the booklet
            // form see the booklet.
            libretto.Status = EntityStatus.Modified;
            if (OnUpdateLibretto != null)
                OnUpdateLibretto(this, new BookletEventArgs(libretto));
            // the main window hands the booklet to its booklet form as stored: the form stores it
            if (MdiParent != null)
                foreach (Form child in MdiParent.MdiChildren)
                    if (child is FormBooklet && ((FormBooklet)child).ActualLoadedLibrettoDat == libretto)
                        ((FormBooklet)child).SaveBooklet(false, false);
            // Set after the append, so the shown result counts as stale until Process runs; with
            // reload, Process runs at once.
            toReprocess = true;
            if (reload)
            {
                // Reprocesses first, so OpenGis closes the current view and opens a new one on the
                // fresh result. If the close is refused, the old view stays.
                Process();
                OpenGis();
            }
        }

        /// <summary>Another booklet picked from the archive is processed and laid over the GIS view.</summary>
        private void Gis_OverLoadLibretto()
        {
            OpenBooklet openBooklet = new OpenBooklet();
            // The dialog offers only booklets in the states listed by
            // AllowedStates.LibrettoStatesToOpen; any answer other than OK loads nothing.
            openBooklet.StatusSelectable = AllowedStates.LibrettoStatesToOpen;
            if (openBooklet.ShowDialog(this) == DialogResult.OK)
            {
                // checked first, as the booklet form does: the check links each reading to its station
                Libretto other = LibrettoBL.LoadBooklet(openBooklet.IdToLoad, false), preElaborato;
                LibrettoBL.ValidateLibrettoCustom(other);
                // Only the processed result of the other booklet goes to the view; this form's own
                // booklet and result are left as they are.
                gis.ReadLibretto(LibrettoBL.ElaborazioneCompletaDat(other, out preElaborato));
            }
        }

        private void RotoTranslate()
        {
            FormRotoTraslate formRotoTraslate = new FormRotoTraslate(libretto);
            // The dialog saves through this form's Save, so its result is stored under this
            // booklet's protocol and year and then shown here.
            formRotoTraslate.OnSave += (sender, e) => Save(e.Elab);
            formRotoTraslate.ShowDialog(this);
        }
    }
}
