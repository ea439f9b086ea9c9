/*
 * Shows local booklets, passed in with their binary data and kept only for the current UI
 * language, beside booklets read through LibrettoBL, split into three grids: locals with no
 * existing match, existing booklets with no local match, and conflicts where both share year and
 * protocol. Each grid is rebuilt by its own Refresh method, on load, when its filter control asks,
 * and after a copy. In the conflicts grid the user may renumber a local protocol, which rewrites
 * the in-memory Libretto and its binary payloads. Export runs on a BackgroundWorker that copies
 * every flagged booklet, counting inserts and updates, under a lock file taken before it starts
 * and released when it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Entities;
using System.Threading;
using Beldetor.PGEO.WinForms.Utilities;
using Beldetor.Base.Agent.Configuration;
using IT.JALNORIA.Libretto.ELAB;


namespace Beldetor.PGEO.WinForms.Forms.Options
{
    /// <summary>
    /// Form che gestisce la copia dei libretti da un DB pgeorifaz locale
    /// ad un db mdb remoto.
    /// </summary>
    public partial class RecordsExportForm : Form
    {               
        #region Private members
        /// <summary>
        /// Backing field for LibrettoBL; stays null until the getter first runs.
        /// </summary>
        private ILibrettoBL _LibrettoBL;

        /// <summary>
        /// Keys are the caller's Libretto objects; the change handler and the worker find a key
        /// through originalLibrettiLocaliList, which yields these same instances, and then index
        /// this dictionary with it.
        /// </summary>
        private Dictionary<Libretto, Binary> originalLibrettiLocali;
        /// <summary>
        /// Deferred Where/Select query over the dictionary, so the language filter runs again on
        /// every enumeration.
        /// </summary>
        private IEnumerable<Libretto> originalLibrettiLocaliList;
        /// <summary>
        /// Wrappers shared by all three grids: the Export, Conflict and protocol values edited in
        /// any grid live on these same objects. The worker removes each booklet from here once it
        /// is copied.
        /// </summary>
        private List<LibrettoExport> allLibrettiLocali;
        /// <summary>
        /// Index of the checkbox column, first in both the export grid and the conflicts grid as
        /// laid out by the designer.
        /// </summary>
        private const int EXPORT_COLUMN_INDEX = 0;
        /// <summary>
        /// Index in the conflicts grid of the ProtocolLocal column, the only local column there
        /// that is not read-only.
        /// </summary>
        private const int PROTOCOL_LOCAL_COLUMN_INDEX = 2;
        /// <summary>
        /// False while the conflicts grid is being rebound, so CellValueChanged ignores the events
        /// raised by binding.
        /// </summary>
        private bool gridViewConflictsLoaded;
        /// <summary>
        /// Snapshot taken on Export click; the worker walks this list by index.
        /// </summary>
        private List<LibrettoExport> librettiToExport;
        private string remoteMdbDirectory;
        private SortableBindingList<LibrettoExport> conflictLibretti;
        /// <summary>
        /// Incremented by the worker and shown in the completion message.
        /// </summary>
        private int inserted;
        private int updated;
        /// <summary>
        /// Rows collected on MouseDown and selected again on MouseUp.
        /// </summary>
        private List<DataGridViewRow> dataGridViewBookletsToCopySelectedRows;
        private List<DataGridViewRow> dataGridViewConflictsSelectedRows;
        /// <summary>
        /// Set by AcquireMsAccessDbLock; an empty value means there is no lock to release.
        /// </summary>
        private string lockFileFullPath = string.Empty;

        /// <summary>
        /// Created on first use from the "blSection" agent configuration, then reused.
        /// </summary>
        protected ILibrettoBL LibrettoBL
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                if (_LibrettoBL == null)
                {
                    _LibrettoBL = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();
                }
                return _LibrettoBL;
            }
        }

        void librettiLocaliFilterBookletsControl_OnRefreshLibrettiRequested()
        {
            RefreshLibrettiLocali();
        }

        /// <summary>
        /// Keeps the filtered locals for which GetExistingLibretto returns null, marks each for
        /// export and binds them. Every refresh sets Export back to true for the rows it shows,
        /// replacing any earlier unchecking.
        /// </summary>
        private void RefreshLibrettiLocali()
        {
            IEnumerable<LibrettoExport> librettai = GetLocalLibrettiWithFilter(librettiLocaliFilterBookletsControl);

            SortableBindingList<LibrettoExport> temp = new SortableBindingList<LibrettoExport>();
            foreach (LibrettoExport lib in librettai)
            {
                // YearLocal is cast to short for the lookup; ProtocolLocal and YearLocal must have
                // values here, since .Value is read without a check.
                Libretto lok = LibrettoBL.GetExistingLibretto(lib.ProtocolLocal.Value, (short)lib.YearLocal.Value);
                if (lok == null)
                {
                    lib.Export = true;
                    temp.Add(lib);
                }
            }

            // Without this the grid would add columns of its own; the designer columns bind
            // through their DataPropertyName.
            this.dataGridViewBookletsToCopy.AutoGenerateColumns = false;
            this.dataGridViewBookletsToCopy.DataSource = temp;
            // The Booklet resource is used for exactly 1 and Booklets for any other count,
            // including 0.
            this.localLibrettiCountLabel.Text = String.Format("{0} {1}", temp.Count,
                temp.Count == 1 ? Properties.Resources.Booklet : Properties.Resources.Booklets);
        }

        void librettiRemotiFilterBookletsControl_RefreshLibrettiRequested()
        {
            RefreshLibrettiRemoti();
        }

        /// <summary>
        /// Reads booklets through ReadLibrettiByFilter using the year, protocol, ComCat and
        /// province from the remote filter control, and keeps those with no local counterpart.
        /// </summary>
        private void RefreshLibrettiRemoti()
        {
            long tot;


            IList<Beldetor.PGEO.Entities.Libretto> librettiRAll =
                LibrettoBL.ReadLibrettiByFilter(null, 
                librettiRemotiFilterBookletsControl.Year, 
                librettiRemotiFilterBookletsControl.Protocol, 
                null, null, 
                librettiRemotiFilterBookletsControl.ComCat, 
                librettiRemotiFilterBookletsControl.Province,
                null, null, null, null,
                false, false, true, null, null, null, out tot);

            SortableBindingList<LibrettoExport> temp = new SortableBindingList<LibrettoExport>();
            foreach (Libretto libR in librettiRAll)
            {
                // The match is against every local booklet, ignoring the local filter, so a
                // booklet sharing year and protocol with any local is left out here; such a pair
                // belongs to the conflicts grid instead.
                LibrettoExport libE = allLibrettiLocali.FirstOrDefault(x => x.YearLocal == libR.ProtocolloAnno &&
                    x.ProtocolLocal == libR.ProtocolloNumero);
                if (libE == null)
                    temp.Add(new LibrettoExport(null, libR));
            }

            this.dataGridViewExistingBooklets.AutoGenerateColumns = false;
            this.dataGridViewExistingBooklets.DataSource = temp;
            this.remoteLibrettiCountLabel.Text = String.Format("{0} {1}", temp.Count,
                temp.Count == 1 ? Properties.Resources.Booklet : Properties.Resources.Booklets);
        }

        void conflittiFilterBookletsControl_RefreshLibrettiRequested()
        {
            RefreshLibrettiInConflict();
        }

        /// <summary>
        /// Pairs each filtered local with the booklet GetExistingLibretto finds for its protocol
        /// and year; only pairs with a match are listed, with the matched booklet's data filled
        /// into the wrapper.
        /// </summary>
        private void RefreshLibrettiInConflict()
        {
            gridViewConflictsLoaded = false;
            IEnumerable<LibrettoExport> librettai = GetLocalLibrettiWithFilter(conflittiFilterBookletsControl);

            conflictLibretti = new SortableBindingList<LibrettoExport>();
            foreach (LibrettoExport locale in librettai)
            {
                Libretto remoto = LibrettoBL.GetExistingLibretto(locale.ProtocolLocal.Value, (short)locale.YearLocal.Value);
                if (remoto != null)
                {
                    locale.FillFromRemoteLibretto(remoto);
                    locale.Conflict = true;
                    conflictLibretti.Add(locale);
                }
            }

            this.dataGridViewConflicts.AutoGenerateColumns = false;
            this.dataGridViewConflicts.DataSource = conflictLibretti;
            this.conflictsCountLabel.Text = String.Format("{0} {1}", conflictLibretti.Count,
                conflictLibretti.Count == 1 ? Properties.Resources.Booklet : Properties.Resources.Booklets);

            // Set only once binding is done, so later edits by the user reach CellValueChanged.
            gridViewConflictsLoaded = true;
        }

        #endregion Private members

        /// <summary>
        /// Costruttore VUOTO e PRIVATO a lui: previene l'utilizzo del costruttore di default.
        /// </summary>
        private RecordsExportForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Costruttore del controllo.
        /// </summary>
        /// <param name="libretti">Libretti locali con i relativi dati binari.</param>
        /// <param name="remoteMdbDirectory">Directory del db mdb remoto.</param>
        public RecordsExportForm(Dictionary<Libretto, Binary> libretti, string remoteMdbDirectory)
            : this()
        {
            #region Libretti locali
            // Two-letter UI language upper-cased, for example "IT"; a booklet is kept only when
            // its Lingua, upper-cased, is equal to it.
            string language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToUpper();
            this.originalLibrettiLocali = libretti;            
            this.originalLibrettiLocaliList = this.originalLibrettiLocali
                .Where(x => x.Key.Lingua.ToUpper() == language.ToUpper())
                .Select(pair => pair.Key);
            // One wrapper per kept booklet, built with the local booklet only; these instances are
            // then used for the rest of the form's life.
            this.allLibrettiLocali = new List<LibrettoExport>();
            foreach (Libretto libretto in this.originalLibrettiLocaliList)
            {
                LibrettoExport temp = new LibrettoExport(libretto, null);
                this.allLibrettiLocali.Add(temp);
            }
            #endregion

            this.remoteMdbDirectory = remoteMdbDirectory;

            gridViewConflictsLoaded = false;
        }

        #region Form Events

        private void RecordsCopyForm_Load(object sender, EventArgs e)
        {
            // Columns 1 to 5 are the local half of the conflicts grid and are shown in blue,
            // columns 6 to 10 the remote half in dark green, the same colours as the local and
            // remote labels in the status strip.
            for (int i = 1; i <= 5; i++)
            {
                dataGridViewConflicts.Columns[i].HeaderCell.Style.ForeColor = Color.Blue;
            }
            for (int i = 6; i <= 10; i++)
            {
                dataGridViewConflicts.Columns[i].HeaderCell.Style.ForeColor = Color.DarkGreen;
            }
            // Header cell colours only show once visual styles are turned off for the headers.
            dataGridViewConflicts.EnableHeadersVisualStyles = false;

            // The locals are loaded first; the other two refreshes then read the same wrappers.
            RefreshLibrettiLocali();
            RefreshLibrettiRemoti();
            RefreshLibrettiInConflict();            
        }

        /// <summary>
        /// Applies each filter that has a value as another Where on the full local list; a filter
        /// left empty adds no condition. The query is deferred, so filter values are read when the
        /// caller enumerates it.
        /// </summary>
        private IEnumerable<LibrettoExport> GetLocalLibrettiWithFilter(FilterBookletsControl filterControl)
        {            
            IEnumerable<LibrettoExport> result = allLibrettiLocali;
            if (filterControl.Year.HasValue)
            {
                result = result.Where(x => x.YearLocal == filterControl.Year.Value);
            }

            if (filterControl.Protocol.HasValue)
            {
                result = result.Where(x => x.ProtocolLocal == filterControl.Protocol.Value);
            }

            if (!String.IsNullOrEmpty(filterControl.Province))
            {
                // Province is compared after upper-casing both sides, so "mi" matches "MI".
                result = result.Where(x => x.ProvinceLocal.ToUpper() == filterControl.Province.ToUpper());
            }

            if (filterControl.ComCat.HasValue)
            {
                result = result.Where(x => x.ComCatLocal == filterControl.ComCat.Value);
            }

            return result;
        }
                
        /// <summary>
        /// Applies a protocol number typed into a conflict row. A cleared cell gets the original
        /// number back. A number already used by an existing booklet of the same year, or by
        /// another local booklet, is refused with a message and the original restored. Otherwise
        /// the new number is written into the Libretto and its binary payloads.
        /// </summary>
        private void dataGridViewConflicts_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!gridViewConflictsLoaded) return;

            // The row item is read before the column test, so this cast runs for an edit in any
            // column.
            LibrettoExport changedRecord = (LibrettoExport)dataGridViewConflicts.Rows[e.RowIndex].DataBoundItem;

            if (e.ColumnIndex != PROTOCOL_LOCAL_COLUMN_INDEX) return;;

            // Looked up by Id in the language-filtered list; originalRecord holds the number to
            // restore on refusal and is the object renumbered on success.
            Libretto originalRecord =
                originalLibrettiLocaliList.FirstOrDefault(x => x.Id == changedRecord.IdLocal);
            if (!changedRecord.ProtocolLocal.HasValue)
            {
                changedRecord.ProtocolLocal = originalRecord.ProtocolloNumero;
                return;
            }
            // For example, renumbering local 2020/15 to 16 is refused when GetExistingLibretto
            // returns a booklet for protocol 16 of year 2020.
            if (LibrettoBL.GetExistingLibretto(changedRecord.ProtocolLocal.Value, (short)changedRecord.YearLocal.Value) != null)
            {
                MessageBox.Show(Properties.Resources.ProtocolAlreadyPresentInRemoteBooklets,
                    Properties.Resources.MessageBoxCaptionError);
                changedRecord.ProtocolLocal = originalRecord.ProtocolloNumero;
                return;
            }
            // The edited booklet is left out by IdLocal, so keeping its own number is not counted
            // as a clash.
            if (allLibrettiLocali.FirstOrDefault(x => x.IdLocal != changedRecord.IdLocal
                && x.ProtocolLocal == changedRecord.ProtocolLocal && x.YearLocal == changedRecord.YearLocal) != null)
            {
                MessageBox.Show(Properties.Resources.ProtocolAlreadyPresentInLocalBooklets,
                    Properties.Resources.MessageBoxCaptionError);
                changedRecord.ProtocolLocal = originalRecord.ProtocolloNumero;
                return;
            }

            // The new number is written into the caller's Libretto object, the same instance the
            // worker later copies.
            originalRecord.ProtocolloNumero = changedRecord.ProtocolLocal.Value;
            Binary originalRecordBytes = originalLibrettiLocali[originalRecord];
            // When the binary holds an elaboration, its protocol is set and it is written back
            // into Out.
            Elaborazione elab = LibrettoBL.GetElabFromBinary(changedRecord.IdLocal.Value, originalRecordBytes);

            if (elab != null)
            {
                elab.Protocollo = changedRecord.ProtocolLocal.Value;
                originalRecordBytes.Out = elab.SerializeAsByteArray();
            }

            // The Dat payload carries the protocol in its statistics and, when an APR section
            // exists, again in its first statistics row; Apr is re-serialized from that section
            // and Dat from the whole booklet.
            if (originalRecordBytes.Dat != null)
            {
                IT.JALNORIA.Libretto.DAT.Libretto locLib = new IT.JALNORIA.Libretto.DAT.Libretto(originalRecordBytes.Dat);
                locLib.DatiStatistici.ProtocolloPresentazione = changedRecord.ProtocolLocal.Value;
                if (locLib.APRArcInfo != null)
                {
                    locLib.APRArcInfo.DatiStatistici.DatRiga0.ProtocolloPresentazione = changedRecord.ProtocolLocal.Value;
                    originalRecordBytes.Apr = locLib.APRArcInfo.SerializeAsByteArray();
                }
                originalRecordBytes.Dat = locLib.SerializeLibrettoAsByteArray();
            }

            // The row now takes part in the export, has no remote side, and ProtocolUpdated makes
            // the worker persist it a second time after the insert.
            changedRecord.Conflict = false;
            changedRecord.Export = true;
            changedRecord.ClearRemoteLibretto();
            changedRecord.ProtocolUpdated = true;

            // The local list is refreshed first, so the renumbered booklet, now without a remote
            // match, shows up as new; the conflicts list then drops it. Both once the cell edit has
            // ended: rebinding the grid inside its own commit fails under Mono.
            BeginInvoke((MethodInvoker)delegate { RefreshLibrettiLocali(); RefreshLibrettiInConflict(); });
        }

        /// <summary>
        /// Asks for confirmation only when at least one conflict row is flagged, since those
        /// overwrite an existing booklet.
        /// </summary>
        private void buttonExport_Click(object sender, EventArgs e)
        {
            IEnumerable<LibrettoExport> temp = conflictLibretti.Where(x => x.Export);
            if (temp != null && temp.Count() > 0)
            {
                if (MessageBox.Show(Properties.Resources.OverwriteRemoteBookletNotification,
                    Properties.Resources.MessageBoxCaptionNotification, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                {
                    return;
                }
            }
            librettiToExport = new List<LibrettoExport>();
            // Every flagged local counts, even one hidden by the current grid filters.
            librettiToExport.AddRange(allLibrettiLocali.Where(x => x.Export));

            if (this.librettiToExport.Count > 0)
            {
                // The bar runs from 1 to the count, for example 1 to 4 for four booklets, and
                // moves one step per copied booklet.
                this.progressBarCopy.Minimum = 1;
                this.progressBarCopy.Maximum = librettiToExport.Count;

                this.buttonClose.Enabled = false;
                this.buttonCancel.Enabled = true;

                // The lock is taken before the worker starts; if it cannot be taken, the export
                // does not start.
                if (MsAccessUtils.AcquireMsAccessDbLock(LibrettoBL, out lockFileFullPath) == false) return;

                this.backgroundWorkerCopyRecords.RunWorkerAsync();
            }
        }
             
        /// <summary>
        /// Runs on the worker thread. Each booklet is copied with its binary; a one-item result
        /// from InsertLibrettiMSAccess counts as an insert, otherwise a one-item libReturned counts
        /// as an update, and any other outcome counts as neither.
        /// </summary>
        private void backgroundWorkerCopyRecords_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                for (int i = 0; i < this.librettiToExport.Count; ++i)
                {
                    List<Libretto> detail = new List<Libretto>();
                    IList<Libretto> libReturned;
                    IList<Beldetor.Base.BusinessLogic.Rules.ValidationError> validationErrors;

                    // Found by Id among the language-filtered originals, then used as the key to
                    // fetch its binary.
                    Libretto toCopy = originalLibrettiLocaliList
                        .FirstOrDefault(x => x.Id == librettiToExport[i].IdLocal);
                    Binary binaryToCopy = this.originalLibrettiLocali[toCopy];
                    if (LibrettoBL.InsertLibrettiMSAccess(toCopy,
                        binaryToCopy, true, detail, out libReturned, out validationErrors).Count == 1)
                    {
                        this.inserted++;
                    }
                    else if (libReturned != null && libReturned.Count == 1)
                    {
                        this.updated++;
                    }

                    Beldetor.Base.BusinessLogic.Rules.ValidationError validationError;
                    // Viene fatto un ulteriore update in MS Access SOLO se l'utente ha modificato il protocollo    
                    if (this.librettiToExport[i].ProtocolUpdated)
                    {                        
                        // The two persist calls run between ResetDb and SetDb; the finally puts
                        // the remote directory back even when a persist throws, so the next
                        // booklet is copied to the same place.
                        MsAccessUtils.ResetDb();
                        try
                        {
                            LibrettoBL.PersistLibretto(toCopy, true, out validationError);
                            LibrettoBL.PersistBinary(binaryToCopy, true, out validationError);
                        }
                        finally
                        {
                            MsAccessUtils.SetDb(this.remoteMdbDirectory);
                        }
                    }

                    // Removal from the local list makes the copied booklet leave the grids at the
                    // next refresh.
                    this.allLibrettiLocali.Remove(librettiToExport[i]);

                    this.backgroundWorkerCopyRecords.ReportProgress(i);

                    // Cancellation is checked only after a booklet is fully done, so the booklet
                    // in progress always finishes.
                    if (this.backgroundWorkerCopyRecords.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                }
            }
            finally
            {
                // Runs however the loop ends, normally, by cancellation or by an exception, so the
                // lock taken on Export click is released.
                if (!String.IsNullOrEmpty(lockFileFullPath))
                {
                    LibrettoBL.UnlockMsAccessDb(lockFileFullPath);
                }
            }
        }

        /// <summary>
        /// Restores the buttons and rebuilds all three grids from the shrunken local list. An error
        /// shows its message; otherwise the counts are shown, also after a cancelled run, where
        /// they cover only the booklets done before stopping.
        /// </summary>
        private void backgroundWorkerCopyRecords_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.buttonCancel.Enabled = false;
            this.buttonClose.Enabled = true;

            RefreshLibrettiLocali();
            RefreshLibrettiRemoti();
            RefreshLibrettiInConflict();

            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, Properties.Resources.MessageBoxCaptionError);
                return;
            }

            MessageBox.Show(string.Format(Beldetor.PGEO.WinForms.Properties.Resources.FinishCopyBookletsMessage,
                this.inserted, this.updated),
                Beldetor.PGEO.WinForms.Properties.Resources.FinishCopyBookletsWindowTitle);
        }

        /// <summary>
        /// One step per ReportProgress call, which the worker makes once per booklet.
        /// </summary>
        private void backgroundWorkerCopyRecords_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.progressBarCopy.PerformStep();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// CancelAsync only asks the worker to stop; while it is busy, its own finally releases the
        /// lock, so the lock is released here only when no copy is running.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.backgroundWorkerCopyRecords.CancelAsync();
            if (!this.backgroundWorkerCopyRecords.IsBusy && !String.IsNullOrEmpty(lockFileFullPath))
            {
                LibrettoBL.UnlockMsAccessDb(lockFileFullPath);
            }
            this.buttonClose.Enabled = true;
        }
        #endregion Form Events

        #region Multiple Records Selection
        private void dataGridViewBookletsToCopy_MouseDown(object sender, MouseEventArgs e)
        {
            MultipleRecordsChangeExport(e, dataGridViewBookletsToCopy, out dataGridViewBookletsToCopySelectedRows);
        }

        /// <summary>
        /// http://stackoverflow.com/questions/183701/datagridview-checkbox-noticing-changes-to-multiple-selected-rows
        /// </summary>
        /// <param name="e"></param>
        /// <param name="gridView"></param>
        private void MultipleRecordsChangeExport(MouseEventArgs e, DataGridView gridView, 
            out List<DataGridViewRow> selectedRows)
        {
            selectedRows = new List<DataGridViewRow>();
            DataGridView.HitTestInfo hti = gridView.HitTest(e.X, e.Y);
            if (hti.ColumnIndex == EXPORT_COLUMN_INDEX && hti.RowIndex >= 0)
            {
                if (gridView.SelectedRows.Count > 1 &&
                    gridView.SelectedRows.Contains(gridView.Rows[hti.RowIndex]))
                {
                    // ContentBounds is relative to the cell, so the click must land on the
                    // checkbox itself, not just inside the cell.
                    int mouseX = e.X - hti.ColumnX;  //mouse position relative to cell
                    int mouseY = e.Y - hti.RowY;

                    if (gridView.Rows[hti.RowIndex].Cells[hti.ColumnIndex].ContentBounds.Contains(mouseX, mouseY))
                    {
                        LibrettoExport x = (LibrettoExport)gridView.Rows[hti.RowIndex].DataBoundItem;
                        foreach (DataGridViewRow selRow in gridView.SelectedRows)
                        {
                            LibrettoExport y = (LibrettoExport)selRow.DataBoundItem;
                            if (y != x)
                            {
                                y.Export = !x.Export;
                            }
                            selectedRows.Add(selRow);
                        }
                    }
                }
            }
        }

        private void dataGridViewConflicts_MouseDown(object sender, MouseEventArgs e)
        {
            MultipleRecordsChangeExport(e, dataGridViewConflicts, out dataGridViewConflictsSelectedRows);
        }

        private void dataGridViewBookletsToCopy_MouseUp(object sender, MouseEventArgs e)
        {
            DataGridViewMouseUp(dataGridViewBookletsToCopySelectedRows, dataGridViewBookletsToCopy);
        }

        /// <summary>
        /// EndEdit commits the clicked checkbox, then the rows kept by MouseDown are selected
        /// again, since the click leaves only the clicked row selected.
        /// </summary>
        private void DataGridViewMouseUp(List<DataGridViewRow> selectedRows, DataGridView dataGridView)
        {
            if (selectedRows != null && selectedRows.Count > 0)
            {
                dataGridView.EndEdit();
                foreach (DataGridViewRow selRow in selectedRows)
                {
                    selRow.Selected = true;
                }
                selectedRows.Clear();
            }
        }

        private void dataGridViewConflicts_MouseUp(object sender, MouseEventArgs e)
        {
            DataGridViewMouseUp(dataGridViewConflictsSelectedRows, dataGridViewConflicts);
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Dispose filter control.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components is only set by designer code that uses it; with no such components it
            // stays null and only the base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose
    }
}
