/*
 * Edits one booklet object held in ActualLoadedLibrettoDat and shows its rows in three grids: the
 * booklet rows on the first tab, and the division overview parcel data and surface movements on
 * the second. Assigning a booklet subscribes this form to its property changes, rebinds every grid
 * through Rebind, rebuilds the operation-type list and updates the menus. Commands act on the part
 * given by SelectionPart, which combines the selected tab with the flag that each second-tab grid
 * sets when it is entered. New rows on the second tab go into the booklet through its Append
 * methods and then all grids are rebound. The business logic interface is fetched from the agent
 * configuration on first use and reused after that.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using Beldetor.PGEO.Entities;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.Base.Entities;
using Beldetor.PGEO.WinForms.Utilities;
using Beldetor.PGEO.Common.Exceptions;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Diagnostics;
using Aspose.Pdf.Kit;
using IT.JALNORIA.Libretto.DAT;
using Beldetor.PGEO.WinForms.Properties;
using Beldetor.PGEO.Common;
using Beldetor.PGEO.WinForms.Forms.DivisionOverView;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.Base.Agent.Configuration;
using Loc = Beldetor.PGEO.Common.Properties.Resources;
#endregion

namespace Beldetor.PGEO.WinForms.Forms.Booklet
{
    #region Enum
    /// <summary>
    /// Names the grid that selection, copy, paste and menu logic apply to; Booklet is 0 and the
    /// other two follow as 1 and 2.
    /// </summary>
    public enum SelectionPart
    {
        Booklet = 0,
        MovimentoSuperficie,
        DivisionOverview
    }
    #endregion

    public partial class FormBooklet : Form
    {
        // Column indexes of the division-overview grid.
        public const int CELLINDEXDivisionOverviewParticellaStatoVecchioColtura = 2;
        /// <summary>
        /// Crop combo of the new state; SetDivisionOverviewCells picks its list from the new parcel
        /// identifier, as it does for column 2 with the old one.
        /// </summary>
        public const int CELLINDEXDivisionOverviewParticellaStatoNuovoColtura = 8;
        public const int CELLINDEXDivisionOverviewParticellaStatoNuovoSuperficie = 10;
        public const int CELLINDEXDivisionOverviewParticellaStatoNuovoRedditoDominicale = 11;
        public const int CELLINDEXDivisionOverviewParticellaStatoNuovoRedditoAgrario = 12;

        /// <summary>
        /// Changed only through ActualLoadedLibrettoDat, so the PropertyChanged handler moves with
        /// the booklet.
        /// </summary>
        private IT.JALNORIA.Libretto.DAT.Libretto actualLoadedLibrettoDat;
        /// <summary>
        /// Stays null until the LibrettoBL getter first runs, then holds the agent it returned.
        /// </summary>
        private ILibrettoBL librettoBL;
        private string currentFileNameWithoutPath;
        /// <summary>
        /// One selection list per SelectionPart, filled through SetCurrentSelectedRows;
        /// CurrentSelectedRowsCount and currentSelectedRigasIdBooklet read them.
        /// </summary>
        private List<RigaLibretto> currentSelectedRigasBooklet = new List<RigaLibretto>(), currentSelectedRigasMovimentoSuperficie = new List<RigaLibretto>(), currentSelectedRigasDivisionOverview = new List<RigaLibretto>();
        /// <summary>
        /// One copied-rows list per part; a non-empty list for the current part enables Paste.
        /// </summary>
        private List<RigaLibretto> currentCopiedRigasBooklet = new List<RigaLibretto>(), currentCopiedRigasMovimentoSuperficie = new List<RigaLibretto>(), currentCopiedRigasDivisionOverview = new List<RigaLibretto>();
        /// <summary>
        /// isInSelectOtherRowsModeBooklet is true only inside Rebind; movimentoSuperFiciEntered
        /// tells the two second-tab grids apart; initializationHasFinished turns true at the end of
        /// Load.
        /// </summary>
        private bool isInSelectOtherRowsModeBooklet, movimentoSuperFiciEntered, initializationHasFinished;
        private int selectionCountBooklet;
        private string LastFindText;
        private int LastPositionFound = -1;

        public event EventHandler RecentBookletChanged;
        public StartForm parentForm;
        /// <summary>
        /// Old protocol year and number and the office code, sent as the old values to
        /// UpdateDATStatoVecchio in btnUpdate_Click.
        /// </summary>
        public int protocolYear, protocolNumber, officeCode;

        /// <summary>
        /// Builds only the designer controls; a booklet arrives later through
        /// ActualLoadedLibrettoDat, LoadLibretto or CreateNewLibrettoInstance.
        /// </summary>
        public FormBooklet()
        {
            InitializeComponent();
        }

        public IT.JALNORIA.Libretto.DAT.Libretto ActualLoadedLibrettoDat
        {
            get { return actualLoadedLibrettoDat; }
            set
            {
                // The old booklet is unsubscribed first; otherwise its changes would keep updating
                // this form's menus after it is replaced.
                if (actualLoadedLibrettoDat != null)
                    actualLoadedLibrettoDat.PropertyChanged -= LibrettoDat_PropertyChanged;
                actualLoadedLibrettoDat = value;
                // Null is set while the form closes: the grids keep what they show.
                if (value != null)
                {
                    value.PropertyChanged += LibrettoDat_PropertyChanged;
                    InitializeGridView();
                }
                // Also runs for null, so the operation types fall back to codes 1 to 3;
                // CheckMenuItemsForLibretto does nothing without a booklet.
                RefreshBindingSourceTipo();
                CheckMenuItemsForLibretto();
            }
        }

        protected ILibrettoBL LibrettoBL
        {
            // Fetched from the "blSection" agent on first access and cached in librettoBL for
            // every later call.
            get { return librettoBL ?? (librettoBL = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>()); }
        }

        /// <summary>The first tab shows the booklet, the second the division overview and the surface movements.</summary>
        public SelectionPart SelectionPart
        {
            // Example: on the second tab, after the movements grid was last entered, this gives
            // MovimentoSuperficie; if the overview grid was entered last, or neither has been
            // entered yet, it gives DivisionOverview.
            get { return tabControlMain.SelectedTab == tabPage1 ? SelectionPart.Booklet : movimentoSuperFiciEntered ? SelectionPart.MovimentoSuperficie : SelectionPart.DivisionOverview; }
            set
            {
                // DivisionOverview and MovimentoSuperficie both select tabPage2; the next line
                // records which of the two was asked for.
                tabControlMain.SelectedTab = value == SelectionPart.Booklet ? tabPage1 : tabPage2;
                movimentoSuperFiciEntered = value == SelectionPart.MovimentoSuperficie;
                SetVisibleMenuItems(value);
            }
        }

        public string CurrentFileNameWithoutPath
        {
            get { return currentFileNameWithoutPath; }
            // The chained assignment also puts the name in the window caption.
            set { currentFileNameWithoutPath = Text = value; }
        }

        /// <summary>Row type of the first selected booklet row, -1 with none.</summary>
        private int currentSelectedRigasIdBooklet
        {
            // Only the first selected row counts; a type of 0 or 9 here disables Copy, Cut and
            // Delete in CheckMenuItemsForLibretto.
            get { return currentSelectedRigasBooklet.Count > 0 ? currentSelectedRigasBooklet[0].IdTipoRiga : -1; }
        }

        private int CurrentSelectedRowsCount
        {
            // Count of the selection list that belongs to the current part.
            get { return (SelectionPart == SelectionPart.Booklet ? currentSelectedRigasBooklet : SelectionPart == SelectionPart.MovimentoSuperficie ? currentSelectedRigasMovimentoSuperficie : currentSelectedRigasDivisionOverview).Count; }
        }

        private int CurrentCopiedRowsCount
        {
            get { return (SelectionPart == SelectionPart.Booklet ? currentCopiedRigasBooklet : SelectionPart == SelectionPart.MovimentoSuperficie ? currentCopiedRigasMovimentoSuperficie : currentCopiedRigasDivisionOverview).Count; }
        }

        /// <summary>True when a row of the booklet or of its division overview holds a field error.</summary>
        public bool HasErrors
        {
            get
            {
                // False without a booklet; otherwise it scans the booklet rows, the parcel data
                // and the surface movements, stopping at the first row that reports errors.
                return ActualLoadedLibrettoDat != null && (ActualLoadedLibrettoDat.RigheLibretto.Exists(r => r.HasErrors())
                    || ActualLoadedLibrettoDat.ProspettoDivisioneDatiParticelle.Exists(r => r.HasErrors()) || ActualLoadedLibrettoDat.ProspettoDivisioneMovimentiSuperfici.Exists(r => r.HasErrors()));
            }
        }

        private void SetVisibleMenuItems(SelectionPart part)
        {
            bool booklet = part == SelectionPart.Booklet;
            // Commands that work on booklet rows are hidden while a second-tab grid is active.
            foreach (MenuItem item in new MenuItem[] { menuItemInsert, menuItemModify, menuItemsComment, menuItemsUncomment, menuItemReplace, menuItemGotoRow })
                item.Visible = booklet;
            // Insert row is offered only on the second tab, where Load turns off adding rows
            // through the grid.
            menuItemInsertRow.Visible = !booklet;
            // The calculation items and their separator belong only to the division overview.
            menuItemLastSeparator.Visible = menuItemCalcRiga.Visible = menuItemCalcModel.Visible = part == SelectionPart.DivisionOverview;
            CheckMenuItemsForLibretto();
            // Rebuilds the merged menu of the hosting StartForm so the new visibility shows;
            // nothing is merged when the parent is of another type.
            if (MdiParent is StartForm main)
                main.MergeShownMenu();
        }

        public void ShowDatiStatisticiNullError()
        {
            MessageBox.Show(Resources.DatiStatisticiNullError, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>Selects the row with this index in the grid of the current part.</summary>
        public void SelectRowWithIndex(int index)
        {
            // Picks the grid that matches SelectionPart and lets CommonUtils select the row there.
            CommonUtils.SelectRowWithIndex(SelectionPart == SelectionPart.Booklet ? dataGridViewBooklet : SelectionPart == SelectionPart.MovimentoSuperficie ? dataGridViewMovimenti : dataGridViewDivisionOverview, index);
        }

        private void setFunctionScavalco(bool isScavalco)
        {
            gbxScavalco.Visible = isScavalco;
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            string error;
            // The form's protocol fields are the old values and the two text boxes the new ones,
            // with the same office code for both; on success the booklet is reloaded by its
            // database id, otherwise the error from the out parameter is shown.
            if (BlAgentConfigurationSection.GetAgent("blSection").Get<IScavalchiBL>().UpdateDATStatoVecchio(protocolYear, protocolNumber, officeCode, int.Parse(txbProtocolYear.Text), int.Parse(txbProtocolNumber.Text), officeCode, out error))
                LoadLibretto(ActualLoadedLibrettoDat.IdInDatabase);
            else
                MessageBox.Show(error, Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void menuItemPrintOriginalBooklet_Click(object sender, EventArgs e)
        {
            PrintActualLoadedLibretto();
        }

        private void dataGridViewBooklet_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            CheckMenuItemsForLibretto();
        }

        private void dataGridViewBooklet_MouseClick(object sender, MouseEventArgs e)
        {
            // Only a right click opens the context menu, placed at the click point inside the
            // booklet grid.
            if (e.Button == MouseButtons.Right)
                contextMenu.Show(dataGridViewBooklet, e.Location);
        }

        private void tabControlMain_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // The division overview needs the statistical data (row 0) of the booklet.
            if (e.TabPage == tabPage2 && (ActualLoadedLibrettoDat == null || ActualLoadedLibrettoDat.DatiStatistici == null))
            {
                e.Cancel = true;
                // The cancel above keeps the first tab in view while the warning explains why.
                ShowDatiStatisticiNullError();
            }
        }

        private void tabControlMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ends any edit in progress in all three grids before the menus switch to the new tab.
            dataGridViewBooklet.EndEdit();
            dataGridViewDivisionOverview.EndEdit();
            dataGridViewMovimenti.EndEdit();
            SetVisibleMenuItems(SelectionPart);
        }

        #region Events
        void FormBooklet_Load(object sender, EventArgs e)
        {
            // Static flag on the booklet class, so it applies to every booklet this process loads.
            IT.JALNORIA.Libretto.DAT.Libretto.IsCentralDatabaseUsed = LibrettoBL.IsCentralOracleDatabaseUsed();

            // Starts on the booklet tab; the setter also sets the menu visibility.
            this.SelectionPart = SelectionPart.Booklet;
            // The header panels stand in for the hidden column headers, so they are placed to the
            // grid's column widths.
            ResizePanelsMovimentoSuperficie();
            dataGridViewMovimenti.ColumnHeadersVisible = false;
            // Mono's grid adds a bound row twice and fails when its new row is entered: rows come in through Insert row.
            dataGridViewMovimenti.AllowUserToAddRows = dataGridViewDivisionOverview.AllowUserToAddRows = false;
            // Mono's grid deletes its selected rows on Delete even when KeyDown has handled it: rows go through Delete rows.
            dataGridViewMovimenti.AllowUserToDeleteRows = dataGridViewDivisionOverview.AllowUserToDeleteRows = false;
            // Handlers for the movements grid are wired here rather than in the designer.
            dataGridViewMovimenti.CellEndEdit += new DataGridViewCellEventHandler(dataGridViewMovimenti_CellEndEdit);
            dataGridViewMovimenti.CellValidated += new DataGridViewCellEventHandler(dataGridViewMovimenti_CellValidated);
            dataGridViewMovimenti.DefaultValuesNeeded += new DataGridViewRowEventHandler(dataGridViewMovimenti_DefaultValuesNeeded);
            dataGridViewMovimenti.SelectionChanged += new EventHandler(dataGridViewMoviments_SelectionChanged);
            dataGridViewMovimenti.KeyDown += new KeyEventHandler(dataGridViewMovimenti_KeyDown);
            dataGridViewMovimenti.DataError += new DataGridViewDataErrorEventHandler(dataGridViewMovimenti_DataError);
            dataGridViewMovimenti.Enter += new EventHandler(dataGridViewMovimenti_Enter);

            // Rows created through the binding source go into the booklet first; see
            // bindingSourceMovement_AddingNew.
            bindingSourceMovement.AddingNew += new AddingNewEventHandler(bindingSourceMovement_AddingNew);
            // At this point a booklet may not be assigned yet, which gives only the three base
            // operation types.
            RefreshBindingSourceTipo();
            ResizePanelsDivisionOverView();
            List<IntWithString> allForestColturList = new List<IntWithString>();
            List<IntWithString> forestColturReducedList = new List<IntWithString>();
            List<IntWithString> allAgrColturList = new List<IntWithString>();
            List<IntWithString> agrColturReducedList = new List<IntWithString>();

            List<IntWithString> allColturList = new List<IntWithString>();

            // Choice with id -1 added to three of the five lists: the full list, the full
            // new-state list for building parcels and the new-state list for land parcels.
            IntWithString firstColtura = new IntWithString(-1, Loc.DeadPARTICELLA);
            allAgrColturList.Add(firstColtura);
            forestColturReducedList.Add(firstColtura);

            allColturList.Add(firstColtura);

            foreach (Colture c in LibrettoBL.ReadAllColtures())
            {
                // Ids are padded to two digits, so id 5 with name N is shown as "05    -   N".
                string id = (c.Id).ToString().PadLeft(2, '0');
                 // Reads the name property whose suffix is the current UI culture's two-letter
                 // language code.
                 string denominazione = EntityHelper.GetPropertyValue<string>(c, "Denominazione" + Localization.GetCurrentUICultureTwoLetterISOLanguageName());
                 IntWithString newColtura = new IntWithString((Convert.ToInt32(c.Id)), string.Format("{0}    -   {1}", id, denominazione));
                 // A crop with no parcel type goes into none of the lists.
                 if (c.TipoParticella != null)
                 {
                     // Types starting with E, F, B or G, in any case, go into the full list; any
                     // other letter goes nowhere.
                     if (c.TipoParticella.ToUpper().StartsWith("E") || c.TipoParticella.ToUpper().StartsWith("F") ||
                         c.TipoParticella.ToUpper().StartsWith("B") || c.TipoParticella.ToUpper().StartsWith("G"))
                     {
                         allColturList.Add(newColtura);
                     }

                     // E and B crops go into both building-parcel lists; F and G crops into both
                     // land-parcel lists.
                     if (c.TipoParticella.ToUpper().StartsWith("E") || c.TipoParticella.ToUpper().StartsWith("B"))
                     {
                         allAgrColturList.Add(newColtura);
                         allForestColturList.Add(newColtura);
                     }
                     else if (c.TipoParticella.ToUpper().StartsWith("F") || c.TipoParticella.ToUpper().StartsWith("G"))
                     {
                         forestColturReducedList.Add(newColtura);
                         agrColturReducedList.Add(newColtura);
                     }
                 }
            }
            // The -1 choice ends up only in the new-state lists (NuovoE, NuovoF) and the full
            // list; the old-state lists VecchioE and VecchioF never offer it.
            bindingSourceColturaNuovoE.DataSource = allAgrColturList;
            bindingSourceColturaVecchioE.DataSource = allForestColturList;
            bindingSourceColturaNuovoF.DataSource = forestColturReducedList;
            bindingSourceColturaVecchioF.DataSource = agrColturReducedList;
            bindingSourceColtura.DataSource = allColturList;
            dataGridViewDivisionOverview.ColumnHeadersVisible = false;
            // Handlers for the division overview grid, wired like the movements grid above.
            dataGridViewDivisionOverview.CellBeginEdit += new DataGridViewCellCancelEventHandler(DataGridViewDivisionOverview_CellBeginEdit);
            dataGridViewDivisionOverview.CellEndEdit += new DataGridViewCellEventHandler(dataGridViewDivisionOverview_CellEndEdit);
            dataGridViewDivisionOverview.CellValidated += new DataGridViewCellEventHandler(dataGridViewDivisionOverview_CellValidated);
            dataGridViewDivisionOverview.DefaultValuesNeeded += new DataGridViewRowEventHandler(dataGridViewDivisionOverview_DefaultValuesNeeded);
            dataGridViewDivisionOverview.SelectionChanged += new EventHandler(dataGridViewDivisionOverview_SelectionChanged);
            dataGridViewDivisionOverview.DataError += new DataGridViewDataErrorEventHandler(dataGridViewDivisionOverview_DataError);
            dataGridViewDivisionOverview.KeyDown += new KeyEventHandler(dataGridViewDivisionOverview_KeyDown);
            dataGridViewDivisionOverview.CellEnter += new DataGridViewCellEventHandler(dataGridViewDivisionOverview_CellEnter);
            dataGridViewDivisionOverview.Enter += new EventHandler(dataGridViewDivisionOverview_Enter);

            bindingSourceProspettoDivisione.AddingNew += new AddingNewEventHandler(bindingSourceProspettoDivisione_AddingNew);

            // Cancel-state menu is shown only when the central database is in use.
            SetFunctionsEnabled(LibrettoBL.IsCentralOracleDatabaseUsed());

            #region Debug
            // The debug buttons are hidden and their panel collapsed to zero height.
            buttonDebug.Visible = false;
            buttonDebugDIV.Visible = false;
            buttonDebugMov.Visible = false;
            panelDebug.Height = 0;
            #endregion

            initializationHasFinished = true;
        }


        private void RefreshBindingSourceTipo()
        {
            // Codes 1 to 3 are always offered; 4 to 8 are added only with the central database and
            // a loaded booklet whose QuotePrecisioni marks a notification paper.
            BindingList<IntWithString> list = new BindingList<IntWithString>();
            list.Add(new IntWithString(1, Loc.CedeAInserire2ParticellaEM));
            list.Add(new IntWithString(2, Loc.OperazioneSuDirittoDiSuperficie));
            list.Add(new IntWithString(3, Loc.OperazioneInternaAllaParticella));
            if (LibrettoBL.IsCentralOracleDatabaseUsed()
                && ActualLoadedLibrettoDat != null && ActualLoadedLibrettoDat.QuotePrecisioni != null
                && ActualLoadedLibrettoDat.QuotePrecisioni.IsNotificationPaper)
            {
                list.Add(new IntWithString(4, Loc.VariazioneDiCultura));
                list.Add(new IntWithString(5, Loc.CorrezioneErroriCalcoloSuperficie));
                list.Add(new IntWithString(6, Loc.AltraOperazione));
                list.Add(new IntWithString(7, Loc.RicalcoloPerRilievoExNovo));
                list.Add(new IntWithString(8, Loc.AltraOperazioneCatasto));
            }

            // A new list is bound each time, so the choices follow the booklet now loaded.
            bindingSourceTipo.DataSource = list;
        }

        private void SetFunctionsEnabled(bool officeVersion)
        {
            menuItemSetStateToCancelled.Visible = officeVersion;
            // Forwarding stays hidden whatever the database.
            menuItemInoltra.Visible = false;
        }

        void dataGridViewDivisionOverview_Enter(object sender, EventArgs e)
        {
            // SelectionPart reads this flag to tell the overview grid from the movements grid on
            // the shared tab.
            movimentoSuperFiciEntered = false;
            SetVisibleMenuItems(SelectionPart.DivisionOverview);
        }

        void dataGridViewMovimenti_Enter(object sender, EventArgs e)
        {
            movimentoSuperFiciEntered = true;
            SetVisibleMenuItems(SelectionPart.MovimentoSuperficie);
        }

        void FormBooklet_FormClosing(object sender, FormClosingEventArgs e)
        {
            // CheckEdits returns true when the user cancels the save prompt, which stops the form
            // from closing.
            e.Cancel = CheckEdits();

            if (!e.Cancel)
            {
                // The lock is released only when the form really closes.
                RemoveLockFromLibretto();
            }
        }

        /// <summary>
        /// True means the caller must stop, as when the user answered Cancel to the save prompt.
        /// </summary>
        public bool CheckEdits()
        {
            if (CheckIfChangesThenSave() == DialogResult.Cancel)
            {
                return true;
            }
            return false;
        }



        void FormBooklet_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The setter unsubscribes from the booklet and empties the operation types; the grids
            // are left as they are.
            ActualLoadedLibrettoDat = null;
        }
        #endregion


        #region Metodi

        void CreateNewLibrettoInstance(bool showRow0Form)
        {
            // Assigned through the property so the handler, grids and menus are set up for the
            // empty booklet.
            ActualLoadedLibrettoDat = new IT.JALNORIA.Libretto.DAT.Libretto();

            CurrentFileNameWithoutPath = Resources.Untitled;

            if (showRow0Form)
            {
                ShowFormRow0();
            }

            // Impostazione iniziale del Libretto nuovo a ToBeInserted dopo ShowFormRow0()
            // se no lo metterebbe a Dirty.
            ActualLoadedLibrettoDat.Status = EntityStatus.ToBeInsertedOrUpdated;
        }



        /// <summary>
        /// Returns true only when the business logic returns a booklet, or when one of the catch
        /// branches opens the text editor and the user confirms it; a locked booklet shows the lock
        /// owner and returns false.
        /// </summary>
        public bool LoadLibretto(long id)
        {
            bool result = false;
            IT.JALNORIA.Libretto.DAT.Libretto loadedLibretto = null;

            try
            {
                loadedLibretto = LibrettoBL.LoadBooklet(id, true);
                if (loadedLibretto != null)
                    result = true;
            }
            catch (LibrettoIsUnparsable lEx)
            {
                Logger.Write("Libretto is unparsable " + lEx.Message.ToString());
                MessageBox.Show(string.Format(Resources.LibrettoIsUnparsable, lEx.ToString()), Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The raw text carried by the exception goes to the editor, which saves and
                // reloads it when confirmed.
                return ShowEditor(lEx.LibrettoText, id);
            }
            catch (LibrettoIsLockedException ex)
            {
                Logger.Write("Libretto is locked " + ex.ToString());
                MessageBox.Show(string.Format(Resources.LibrettoIsLOCKEDFrom0CanNotBeModified, ex.Username), Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (FormatException ex)
            {
                Logger.Write(ex.ToString());

                MultilineMessageBox.Show(string.Format(Resources.CouldNotOpenBookletFollowingExceptionOccured0, ex.Message.ToString()),
                                               Resources.MessageBoxCaptionError);
                // The stored binary content is read as UTF-8 text, so the user can correct it in
                // the editor.
                StreamReader stream = new StreamReader(new MemoryStream(LibrettoBL.ReadBinaryById(id).Dat), System.Text.Encoding.UTF8);
                
                return ShowEditor(stream.ReadToEnd(), id);
            }

            if (loadedLibretto != null)
            {
                // The lock on the booklet being replaced is released before the new one is
                // assigned.
                LibrettoBL.RemoveLockFromLibretto(ActualLoadedLibrettoDat);
                ActualLoadedLibrettoDat = loadedLibretto;
                SetNewCurrentFileNameWithoutPath();

                // The setter above has already bound the grids for the new booklet.
                InitializeGridView();
            }

            return result;
        }

        /// <summary>
        /// On OK the edited text is parsed, saved, the stored record is marked as a valid DAT and
        /// persisted, then the booklet is reloaded; it returns true on OK even when saving failed,
        /// and false on Cancel.
        /// </summary>
        public bool ShowEditor(string librettoText, long id)
        {
            EditBookletText editBookletText = new EditBookletText(LibrettoBL);
            editBookletText.LibrettoText = librettoText;

            if (editBookletText.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The text is encoded as ASCII, so any character outside ASCII becomes '?'
                    // before parsing.
                    IT.JALNORIA.Libretto.DAT.Libretto newLibretto = new IT.JALNORIA.Libretto.DAT.Libretto(new ASCIIEncoding().GetBytes(editBookletText.LibrettoText));

                    LibrettoBL.SaveBooklet(newLibretto, true, false);

                    // Set Datavalid
                    Beldetor.PGEO.Entities.Libretto libretto = LibrettoBL.ReadLibrettoById(id);
                    libretto.DatValido = true;
                    ValidationError error = new ValidationError();
                    // The validation error returned through the out parameter is not read
                    // afterwards.
                    LibrettoBL.PersistLibretto(libretto, true, out error);
                }
                catch (Exception ex)
                {
                    Logger.Write(ex.ToString());
                    MultilineMessageBox.Show(ex.ToString(), Resources.MessageBoxCaptionError);
                }

                // Load the new Libretto (can be erroneus)
                LoadLibretto(id);
                return true;
            }
            return false;
        }

        private void CheckMenuItemsForLibretto()
        {
            if (ActualLoadedLibrettoDat != null)
            {
                // Save is enabled whenever the booklet's status is anything other than None.
                menuItemSave.Enabled = (ActualLoadedLibrettoDat.Status != EntityStatus.None);

                int selected = CurrentSelectedRowsCount;
                SelectionPart currSelectPart = this.SelectionPart;
                // Example: on the booklet tab with the first selected row of type 9, Copy, Cut and
                // Delete stay off even if other rows are selected; on the second tab any selection
                // turns them on.
                menuItemCopy.Enabled = selected > 0 && (currSelectPart != SelectionPart.Booklet || (currentSelectedRigasIdBooklet != 0 && currentSelectedRigasIdBooklet != 9));
                menuItemCut.Enabled = selected > 0 && (currSelectPart != SelectionPart.Booklet || (currentSelectedRigasIdBooklet != 0 && currentSelectedRigasIdBooklet != 9));
                menuItemDelete.Enabled = selected > 0 && (currSelectPart != SelectionPart.Booklet || (currentSelectedRigasIdBooklet != 0 && currentSelectedRigasIdBooklet != 9));
                menuItemPaste.Enabled = CurrentCopiedRowsCount > 0;
                // The toolbar paste button mirrors the menu item.
                menuItemToolStripPaste.Enabled = menuItemPaste.Enabled;
            }
        }

        /// <summary>
        /// Any property change of the booklet refreshes the menu state.
        /// </summary>
        void LibrettoDat_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckMenuItemsForLibretto();
        }



        private void InitializeGridView(SelectionPart part)
        {
            if (part == SelectionPart.Booklet)
            {
                // Scroll position and current row are taken before the rebind and restored
                // afterwards.
                int firstRowIx = dataGridViewBooklet.FirstDisplayedScrollingRowIndex;
                int currRowIx = CommonUtils.GetCurrentSelectedRowIndex(dataGridViewBooklet, false, true);

                // Caso particolare: l'ultima riga clickata è IdTipoRiga = 9 e il datasource sta per
                // essere reinizializzato (bindingSource.DataSource = null), pertanto la selezione viene persa.
                // Soluzione: posizionamento corretto sulla riga successiva a quella iniziale.

                if (currRowIx == 1 && dataGridViewBooklet.Rows.Count > 2)
                {
                    RigaLibretto righaLibretto = dataGridViewBooklet.Rows[currRowIx].DataBoundItem as RigaLibretto;
                    if (righaLibretto != null && righaLibretto.IdTipoRiga == 9)
                    {
                        currRowIx++;
                    }
                }



                // Rebinding makes new grid rows, so the current row is found again by index.
                Rebind(dataGridViewBooklet, bindingSourceLibretto, "RigheLibretto");

                if (currRowIx < dataGridViewBooklet.Rows.Count)
                {
                    RigaLibretto rigaLibretto = dataGridViewBooklet.Rows[currRowIx].DataBoundItem as RigaLibretto;
                    // When the row at that index is a multi-row, the selection moves one row on.
                    if (rigaLibretto != null && rigaLibretto.IsMultiRiga)
                    {
                        currRowIx++;
                    }
                }

                // An index past the end is clamped, e.g. 12 with 10 rows becomes 9.
                if (currRowIx > 0 && currRowIx > dataGridViewBooklet.Rows.Count)
                    currRowIx = dataGridViewBooklet.Rows.Count - 1;

                // A scroll index out of range falls back to 0, which the check below then leaves
                // unapplied.
                if (firstRowIx >= dataGridViewBooklet.Rows.Count)
                    firstRowIx = 0;

                CommonUtils.SelectRowWithIndex(dataGridViewBooklet, currRowIx);
                if (firstRowIx > 0)
                    dataGridViewBooklet.FirstDisplayedScrollingRowIndex = firstRowIx;
            }
            else if (part == SelectionPart.MovimentoSuperficie)
            {
                int firstRowIx = dataGridViewMovimenti.FirstDisplayedScrollingRowIndex;
                int currRowIx = CommonUtils.GetCurrentSelectedRowIndex(dataGridViewMovimenti, false, true);

                Rebind(dataGridViewMovimenti, bindingSourceMovement, "ProspettoDivisioneMovimentiSuperfici");
                // After rebinding, the row above the previous current one is selected, e.g. 3
                // becomes 2; row 0 stays 0.
                if (currRowIx > 0)
                    currRowIx--;

                CommonUtils.SelectRowWithIndex(dataGridViewMovimenti, currRowIx);
                if (firstRowIx > 0 && firstRowIx < dataGridViewMovimenti.Rows.Count)
                    dataGridViewMovimenti.FirstDisplayedScrollingRowIndex = firstRowIx;

                // The new rows carry no read-only flags yet, so each row's second parcel and
                // surface cells are set again.
                foreach (DataGridViewRow row in dataGridViewMovimenti.Rows)
                {
                    SetMovimentiCells(row.Index);
                }
            }
            else
            {
                // DivisionOverview

                int firstRowIx = dataGridViewDivisionOverview.FirstDisplayedScrollingRowIndex;
                int currRowIx = CommonUtils.GetCurrentSelectedRowIndex(dataGridViewDivisionOverview, false, true);

                // Same restore steps as the movements grid, with the crop lists reapplied to each
                // row below.
                Rebind(dataGridViewDivisionOverview, bindingSourceProspettoDivisione, "ProspettoDivisioneDatiParticelle");
                if (currRowIx > 0) 
                    currRowIx--;

                CommonUtils.SelectRowWithIndex(dataGridViewDivisionOverview, currRowIx);
                if (firstRowIx > 0 && firstRowIx < dataGridViewDivisionOverview.Rows.Count)
                    dataGridViewDivisionOverview.FirstDisplayedScrollingRowIndex = firstRowIx;

                foreach (DataGridViewRow row in dataGridViewDivisionOverview.Rows)
                {
                    SetDivisionOverviewCells(row.Index);
                }

            }
        }

        /// <summary>
        /// Binds the source to the member of the booklet again (the member is a new copy of the list each time). The grid lets
        /// go of the source meanwhile, its selection emptied without the booklet grid's selection of whole blocks, which would
        /// leave Mono a selected row that the grid no longer holds: Mono keeps the grid's rows and current cell across a replaced
        /// list, which fails on a shorter one, and its columns lose their bound properties.
        /// </summary>
        private void Rebind(DataGridView grid, BindingSource source, string member)
        {
            isInSelectOtherRowsModeBooklet = true;
            grid.ClearSelection();
            // The grid lets go of the source before the source changes, so it never shows the
            // source while its member is being swapped.
            grid.DataSource = null;
            source.DataSource = null;
            // The member is set while the source is null, so it is resolved only once, against the
            // booklet set next.
            source.DataMember = member;
            source.DataSource = ActualLoadedLibrettoDat;
            grid.DataSource = source;
            // The flag is cleared only after the grid is bound again.
            isInSelectOtherRowsModeBooklet = false;
        }

        private void InitializeGridView()
        {
            // Rebinds all three grids in a row: booklet, division overview, then surface
            // movements.
            InitializeGridView(SelectionPart.Booklet);
            InitializeGridView(SelectionPart.DivisionOverview);
            InitializeGridView(SelectionPart.MovimentoSuperficie);
        }

        /// <summary>
        /// Toolbar buttons and the menu items below share the same methods: rows 0 and 9 open their
        /// forms, rows 1 to 8 open a form and append the row.
        /// </summary>
        void toolStripButtonRow0_Click(object sender, EventArgs e)
        {
            ShowFormRow0();
        }
        void toolStripButtonRow9_Click(object sender, EventArgs e)
        {
            ShowFormRow9();
        }


        void toolStripButtonRow1_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow1();
        }

        void toolStripButtonRow1Gps_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow1GPS();
        }

        void toolStripButtonRow2_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow2();
        }

        void toolStripButtonRow2GPS_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow2GPS();
        }

        void toolStripButtonRow3_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow3();
        }

        void toolStripButtonRow4_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow4();
        }

        void toolStripButtonRow5_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow5();
        }

        void toolStripButtonRow6_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow6();
        }

        void toolStripButtonRow7_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow7();
        }

        void toolStripButtonRow8_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow8();
        }


        /// <summary>
        /// Menu items for row 0 and 9 open their forms like the toolbar buttons.
        /// </summary>
        void menuItemLine0_Click(object sender, EventArgs e)
        {
            ShowFormRow0();
        }
        void menuItemLine9_Click(object sender, EventArgs e)
        {
            ShowFormRow9();
        }


        void menuItemLine1_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow1();
        }

        void menuItemLine1GPS_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow1GPS();
        }

        void menuItemLine2_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow2();
        }

        void menuItemLine2GPS_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow2GPS();
        }

        void menuItemLine3_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow3();
        }

        void menuItemLine4_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow4();
        }
        void menuItemLine5_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow5();
        }

        void menuItemLine6_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow6();
        }

        void menuItemLine7_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow7();
        }

        void menuItemLine8_Click(object sender, EventArgs e)
        {
            ShowFormAndAppendRow8();
        }

        void menuItemNew_Click(object sender, EventArgs e)
        {
            // Creates a new booklet, passing true.
            CreateNewBooklet(true);
        }

        void menuItemOPen_Click(object sender, EventArgs e)
        {
            OpenBooklet();
        }


        void menuItemSave_Click(object sender, EventArgs e)
        {
            SaveBooklet();
        }

        void menuItemSaveAs_Click(object sender, EventArgs e)
        {
            // Nothing happens unless CheckBooklet(false) passes.
            if (CheckBooklet())
            {
                SaveAsBooklet saveAs = new SaveAsBooklet();
                // The dialog gets the current protocol and the year of the presentation date.
                saveAs.ActualProtNr = ActualLoadedLibrettoDat.DatiStatistici.ProtocolloPresentazione;
                saveAs.ActualYear = ActualLoadedLibrettoDat.DatiStatistici.DataPresentazione.Year;
                if (saveAs.ShowDialog() == DialogResult.OK)
                {
                    // The lock on the current record is released first; if that fails, nothing is
                    // changed.
                    if (RemoveLockFromLibretto())
                    {
                        ActualLoadedLibrettoDat.DatiStatistici.ProtocolloPresentazione = saveAs.NewProtNr;
                        ActualLoadedLibrettoDat.Stato = enumStato.ST_PRESENTATO; // Il nuovo libretto viene salvato come 'Presentato'
                        
                        // Caption follows the new protocol before the confirmation; a No answer
                        // leaves the new protocol and state in memory without saving.
                        SetNewCurrentFileNameWithoutPath();

                        if (MessageBox.Show(string.Format(Resources.AreYouSureToSaveAs, ActualLoadedLibrettoDat.DatiStatistici.DisplayValue),
                                            Resources.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                        {
                            SaveBooklet();
                        }
                    }
                }
            }
        }


        private void menuItemPrintLibrCampa_Click(object sender, EventArgs e)
        {
                PrintLibrettoCampagnia();
        }

        private void menuItemPrintLibrettoNumerato_Click(object sender, EventArgs e)
        {
                PrintLibrettoEnumerated();
        }

        void menuItemClose_Click(object sender, EventArgs e)
        {
            CloseBooklet();
        }

        void menuItemExportDat_Click(object sender, EventArgs e)
        {
            Export(false);
        }

        void menuItemImportPdf_Click(object sender, EventArgs e)
        {
            Import();
        }

        void menuItemExportPdf_Click(object sender, EventArgs e)
        {
            Export(true);
        }

        void menuItemCut_Click(object sender, EventArgs e)
        {
            // Rows are deleted only when the copy succeeded.
            if (CopySelectedRows())
            {
                DeleteSelectedRows();
            }
        }

        void menuItemCopy_Click(object sender, EventArgs e)
        {
            CopySelectedRows();
        }

        void menuItemPaste_Click(object sender, EventArgs e)
        {
            PasteSelectedRows();
        }

        void menuItemDelete_Click(object sender, EventArgs e)
        {
            // Rows are removed only after the message box is confirmed.
            ShowDeleteMessageBox();
           
        }

        void menuItemModify_Click(object sender, EventArgs e)
        {
            OpenFormAndModify();
        }

        void menuItemsComment_Click(object sender, EventArgs e)
        {
            CommentSelectedRows(true);
        }

        void menuItemsUncomment_Click(object sender, EventArgs e)
        {
            CommentSelectedRows(false);
        }

        void menuItemFind_Click(object sender, EventArgs e)
        {
            ShowFindForm();
        }

        void menuItemFindNext_Click(object sender, EventArgs e)
        {
            SearchNext();
        }

        void menuItemReplace_Click(object sender, EventArgs e)
        {
            ShowFindAndReplaceForm();
        }

        void menuItemGotoRow_Click(object sender, EventArgs e)
        {
            ShowGotoRowForm();
        }

        void menuItemInsert_Click(object sender, EventArgs e)
        {


        }




        #endregion

        private void menuItemInsertRow_Click(object sender, EventArgs e)
        {
            InsertNewRow();
        }

        /// <summary>
        /// Inserisce una nuova riga vuota.
        /// </summary>
        private void InsertNewRow()
        {
            // Acts only on the second tab; on the booklet tab nothing is inserted.
            if (this.SelectionPart == SelectionPart.DivisionOverview)
            {
                // A cell that cannot end its edit blocks the insert.
                if (dataGridViewDivisionOverview.EndEdit())
                {
                    List<RigaLibretto> list = new List<RigaLibretto>();

                    DatiParticelle employee = new DatiParticelle();
                    list.Add(employee);

                    // The empty row is added through the booklet at the selected row's index, as
                    // Load turns off adding rows in the grid.
                    ActualLoadedLibrettoDat.AppendRowsToDatiParticelle(list, CommonUtils.GetCurrentSelectedRowIndex(dataGridViewDivisionOverview, true, false));

                    // All three grids are rebound, not only the one that got the row.
                    InitializeGridView();
                }
            }
            else if (this.SelectionPart == SelectionPart.MovimentoSuperficie)
            {
                if (dataGridViewMovimenti.EndEdit())
                {                  
                    List<RigaLibretto> list = new List<RigaLibretto>();
                    MovimentiSuperfici employee = new MovimentiSuperfici();
                    list.Add(employee);

                    // Same insert for the movements grid, at its selected row's index.
                    ActualLoadedLibrettoDat.AppendRowsToMovimentiSuperfici(list, CommonUtils.GetCurrentSelectedRowIndex(dataGridViewMovimenti, true, false));

                    InitializeGridView();
                }
            }
        }


        public bool CheckBooklet()
        {
            // Calls the overload with false.
            return CheckBooklet(false);
        }

        private void menuItemSetStateToCancelled_Click(object sender, EventArgs e)
        {
            SetStateLibrettoToCancelled();
        }

        private void menuItemCalcRiga_Click(object sender, EventArgs e)
        {
            // After the recalculation each row's crop lists are set again.
            CalculateRedditiForRiga();
            foreach (DataGridViewRow row in dataGridViewDivisionOverview.Rows)
            {
                SetDivisionOverviewCells(row.Index);
            }
        }
        private void menuItemCalcModel_Click(object sender, EventArgs e)
        {
            // Same as the per-row calculation, for the model.
            CalculateRedditiForModello();
            foreach (DataGridViewRow row in dataGridViewDivisionOverview.Rows)
            {
                SetDivisionOverviewCells(row.Index);
            }
        }

        private void menuItemInoltra_Click(object sender, EventArgs e)
        {
        }

        private void menuItemCloseLibretto_Click(object sender, EventArgs e)
        {
            CloseBooklet();
        }

        private void menuItemPrintProspettoDivisione_Click(object sender, EventArgs e)
        {
            PrintProspettoDivisione();
        }

        #region Division overview and surface movements
        private void ResizePanelsMovimentoSuperficie()
        {
            // Grid columns 0 to 4 sit under panels Pre1, Pre2, Pre3, Pre4 and Pre6; panel2 then
            // spans from Pre1 to Pre6.
            AlignHeaders(dataGridViewMovimenti, panelPre1, panelPre2, panelPre3, panelPre4, panelPre6);
            SpanHeader(panel2, panelPre1, panelPre6);
        }

        private void ResizePanelsDivisionOverView()
        {
            // Thirteen panels for columns 0 to 12: Pre1 to Pre7 over 0 to 6 and Nuovo1 to Nuovo6
            // over 7 to 12, so crop column 8 is under Nuovo2 and columns 11 and 12 under Nuovo5
            // and Nuovo6.
            AlignHeaders(dataGridViewDivisionOverview, panelPre1DivisionOverview, panelPre2DivisionOverview, panelPre3DivisionOverview, panelPre4DivisionOverview, panelPre5DivisionOverview, panelPre6DivisionOverview, panelPre7DivisionOverview,
                panelNuovo1DivisionOverview, panelNuovo2DivisionOverview, panelNuovo3DivisionOverview, panelNuovo4DivisionOverview, panelNuovo5DivisionOverview, panelNuovo6DivisionOverview);
            // Group headers span their panels: old state over columns 1 to 4, old type over 5 and
            // 6, new state over 7 to 10, new incomes over 11 and 12.
            SpanHeader(panel1, panelPre1DivisionOverview, panelPre1DivisionOverview);
            SpanHeader(panelPreStatoDivisionOverview, panelPre2DivisionOverview, panelPre5DivisionOverview);
            SpanHeader(panelPreTipoDivisionOverview, panelPre6DivisionOverview, panelPre7DivisionOverview);
            SpanHeader(panelNuovoStatoDivisionOverview, panelNuovo1DivisionOverview, panelNuovo4DivisionOverview);
            SpanHeader(panelNuovoRedditiDivisionOverview, panelNuovo5DivisionOverview, panelNuovo6DivisionOverview);
            // Centres the divider on the old/new boundary, e.g. Left 500 and width 6 put it at
            // 497.
            panelDividerDivisionOverview.Left = panelNuovo1DivisionOverview.Left - panelDividerDivisionOverview.Width / 2;
        }

        /// <summary>Puts each header panel over the grid column of the same position.</summary>
        private static void AlignHeaders(DataGridView grid, params Panel[] panels)
        {
            // Panels start right of the row headers when these are shown; the grid must have at
            // least as many columns as panels given.
            int x = grid.RowHeadersVisible ? grid.RowHeadersWidth : 0;
            for (int i = 0; i < panels.Length; i++)
            {
                panels[i].Left = x;
                panels[i].Width = grid.Columns[i].Width;
                x += grid.Columns[i].Width;
            }
        }

        private static void SpanHeader(Panel header, Panel first, Panel last)
        {
            header.Left = first.Left;
            // Width runs from the first panel's left edge to the last one's right edge, e.g. 40
            // and 300 give 260.
            header.Width = last.Right - first.Left;
        }

        /// <summary>Second parcel and surface belong only to a movement of type 1.</summary>
        private void SetMovimentiCells(int rowIndex)
        {
            // An index outside the grid, such as -1 from a header event, or a row bound to another
            // type leaves the cells as they are.
            MovimentiSuperfici movement = rowIndex >= 0 && rowIndex < dataGridViewMovimenti.Rows.Count ? dataGridViewMovimenti.Rows[rowIndex].DataBoundItem as MovimentiSuperfici : null;
            if (movement != null)
                dataGridViewMovimenti.Rows[rowIndex].Cells[3].ReadOnly = dataGridViewMovimenti.Rows[rowIndex].Cells[4].ReadOnly = movement.TipoOperazione != 1;
        }

        /// <summary>The crops offered for a parcel follow its type: building parcels (E, B) or land parcels (F, G).</summary>
        private void SetDivisionOverviewCells(int rowIndex)
        {
            DatiParticelle dati = rowIndex >= 0 && rowIndex < dataGridViewDivisionOverview.Rows.Count ? dataGridViewDivisionOverview.Rows[rowIndex].DataBoundItem as DatiParticelle : null;
            // Indexes outside the grid or rows not bound to parcel data are skipped.
            if (dati == null)
                return;
            DataGridViewRow row = dataGridViewDivisionOverview.Rows[rowIndex];
            SetColturaCell(row.Cells[CELLINDEXDivisionOverviewParticellaStatoVecchioColtura], dati.ParticellaStatoVecchioIdentificativo, bindingSourceColturaVecchioE, bindingSourceColturaVecchioF);
            SetColturaCell(row.Cells[CELLINDEXDivisionOverviewParticellaStatoNuovoColtura], dati.ParticellaStatoNuovoIdentificativo, bindingSourceColturaNuovoE, bindingSourceColturaNuovoF);
        }

        private void SetColturaCell(DataGridViewCell cell, string parcel, BindingSource building, BindingSource land)
        {
            // Only the first letter, upper-cased, counts: "f12" gives F and the land-parcel list;
            // null or empty gives the full list.
            string type = string.IsNullOrEmpty(parcel) ? string.Empty : parcel.Substring(0, 1).ToUpper();
            object crops = type == "E" || type == "B" ? building : type == "F" || type == "G" ? land : bindingSourceColtura;
            // The source is reassigned only when it differs, so an unchanged cell is not rebound.
            if (((DataGridViewComboBoxCell)cell).DataSource != crops)
                ((DataGridViewComboBoxCell)cell).DataSource = crops;
        }

        private void MarkEdited()
        {
            // Any cell edit marks the booklet Updated, a status that leaves Save enabled.
            if (ActualLoadedLibrettoDat != null)
                ActualLoadedLibrettoDat.Status = EntityStatus.Updated;
        }

        void dataGridViewMovimenti_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            MarkEdited();
            // Operation type may have changed, so the second parcel and surface cells are set
            // again.
            SetMovimentiCells(e.RowIndex);
        }

        void dataGridViewMovimenti_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // Repaints the row after validation so changed values show.
            dataGridViewMovimenti.InvalidateRow(e.RowIndex);
        }

        void dataGridViewMovimenti_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            // A new row takes its first column from the row above; the first row gets 1.
            e.Row.Cells[0].Value = e.Row.Index > 0 ? dataGridViewMovimenti.Rows[e.Row.Index - 1].Cells[0].Value : 1;
        }

        void dataGridViewMoviments_SelectionChanged(object sender, EventArgs e)
        {
            // The movements selection list is refreshed before the menus are checked.
            SetCurrentSelectedRows(SelectionPart.MovimentoSuperficie);
            CheckMenuItemsForLibretto();
        }

        void dataGridViewMovimenti_KeyDown(object sender, KeyEventArgs e)
        {
            GridKeyDown(e);
        }

        void dataGridViewMovimenti_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            GridDataError(dataGridViewMovimenti, e);
        }

        /// <summary>A row added in the grid goes into the booklet, since the grid shows a copy of its list.</summary>
        void bindingSourceMovement_AddingNew(object sender, AddingNewEventArgs e)
        {
            MovimentiSuperfici movement = new MovimentiSuperfici();
            ActualLoadedLibrettoDat.AppendRowToMovimentiSuperfici(movement);
            // The grid gets the same object the booklet now holds, so edits in the grid land in
            // the booklet.
            e.NewObject = movement;
        }

        void DataGridViewDivisionOverview_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Before an edit starts the crop combos get the list that matches the row's parcel
            // types.
            SetDivisionOverviewCells(e.RowIndex);
        }

        void dataGridViewDivisionOverview_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            MarkEdited();
            // A changed parcel identifier switches the crop list of its row.
            SetDivisionOverviewCells(e.RowIndex);
        }

        void dataGridViewDivisionOverview_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            dataGridViewDivisionOverview.InvalidateRow(e.RowIndex);
        }

        void dataGridViewDivisionOverview_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            // Same default as in the movements grid: the row above's first column, or 1.
            e.Row.Cells[0].Value = e.Row.Index > 0 ? dataGridViewDivisionOverview.Rows[e.Row.Index - 1].Cells[0].Value : 1;
        }

        void dataGridViewDivisionOverview_SelectionChanged(object sender, EventArgs e)
        {
            // The overview selection list is refreshed before the menus are checked.
            SetCurrentSelectedRows(SelectionPart.DivisionOverview);
            CheckMenuItemsForLibretto();
        }

        void dataGridViewDivisionOverview_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            GridDataError(dataGridViewDivisionOverview, e);
        }

        void dataGridViewDivisionOverview_KeyDown(object sender, KeyEventArgs e)
        {
            GridKeyDown(e);
        }

        void dataGridViewDivisionOverview_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Entering a cell also sets the crop lists, so the combo is right before any edit.
            SetDivisionOverviewCells(e.RowIndex);
        }

        void bindingSourceProspettoDivisione_AddingNew(object sender, AddingNewEventArgs e)
        {
            DatiParticelle dati = new DatiParticelle();
            // Appended to the booklet so the row exists there, as for surface movements.
            ActualLoadedLibrettoDat.AppendRowToDatiParticelle(dati);
            e.NewObject = dati;
        }

        private void GridKeyDown(KeyEventArgs e)
        {
            // Delete asks before removing rows and Insert adds an empty row; any other key returns
            // before Handled is set and stays with the grid.
            if (e.KeyCode == Keys.Delete)
                ShowDeleteMessageBox();
            else if (e.KeyCode == Keys.Insert)
                InsertNewRow();
            else
                return;
            e.Handled = true;
        }

        /// <summary>A value the cell cannot take is shown on the cell instead of an exception.</summary>
        private static void GridDataError(DataGridView grid, DataGridViewDataErrorEventArgs e)
        {
            // Keeps the grid from raising the exception; the message goes on the cell only when
            // both indexes point at a real cell.
            e.ThrowException = false;
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                grid.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = e.Exception.Message;
        }
        #endregion
    }
}
