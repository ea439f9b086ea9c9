/*
 * Main MDI window of a desktop booklet application. It hosts one booklet form, one
 * reference-points form and one processing form as maximized children, and its menus and toolbar
 * open, import, export, delete, validate or restore booklets through the booklet form. ShowForm
 * creates or reuses each child, and the FormClosed handlers of the booklet and processing forms
 * close each other and turn menu items back on, so the enabled state of Delete, Options, Validate
 * and Restore follows which children are open. Whether IsCentralOracleDatabaseUsed returns true
 * decides, in several places, which menu items show and whether a database lock is taken. Language
 * switching reapplies resources at run time, and MergeShownMenu rebuilds the merged MDI menu on
 * menu-bar clicks and Alt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.WinForms.Forms.Booklet;
using Beldetor.PGEO.WinForms.Forms.ReferencePoints;
using Beldetor.PGEO.WinForms.Forms.Processing;
using Beldetor.PGEO.WinForms.Test;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.WinForms.Utilities;
using System.Threading;
using System.Globalization;
using Beldetor.PGEO.WinForms.Forms.About;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.Entities;
using Beldetor.PGEO.WinForms.Forms.Interrogation;
using IT.JALNORIA.RelazioneTecnica;
using System.IO;
using IT.JALNORIA.Libretto.DAT;
using Beldetor.PGEO.WinForms.Forms.Options;

namespace Beldetor.PGEO.WinForms
{
	public class StartForm : Form
	{
        /// <summary>
        /// Bit ORed into the window class style in CreateParams; it is the Win32 class style that
        /// disables the window's Close command, so the title bar Close button is inactive and the
        /// program is left through the menu item handled by menuItem2_Click.
        /// </summary>
        private const int CP_NOCLOSE_BUTTON = 0x200;

        /// <summary>
        /// When true, StartForm_FormClosing asks the user to confirm leaving; ChangeLanguage sets
        /// it to false once a language switch is applied and nothing here sets it back, so from
        /// then on the window closes without asking.
        /// </summary>
        private bool askForClose = true;

		/// <summary>
		/// Each child form is kept as a single instance: ShowForm reuses the form in its field
		/// until that form is null or disposed, and formProcessing_FormClosed sets formProcessing
		/// and formBooklet back to null.
		/// </summary>
		private FormBooklet formBooklet;
		private FormReferencePoints formReferencePoints;
        private FormProcessing formProcessing;
		private MainMenu mainMenu1;
		private MenuItem menuItem1;
		private ToolStripButton toolStripButtonBooklet;
		private ToolStripButton toolStripButtonReferencePoints;
		private ToolStripButton toolStripButtonDivisionOverview;
        private ToolStripButton toolStripButton1;
        private ToolStrip toolStrip1;
		private MenuItem menuItem3;
		private MenuItem menuItem4;
		private MenuItem menuItem6;
		private MenuItem menuItem5;
		private MenuItem menuItem7;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel toolStripStatusLabel;
		private IContainer components;
        private System.Windows.Forms.Timer timerStatusBar;
        private MenuItem menuItem2;
        private MenuItem menuItemNewLibretto;
        private MenuItem menuItemOpenLibretto;
        private MenuItem menuItemImpExp;
        private MenuItem menuItemImport;
        private MenuItem menuItemExportDAT;
        private MenuItem menuItemExportPDF;
        private ToolStripButton toolStripButtonProcessing;
        private MenuItem menuItemTechnicalReport;
        private MenuItem menuItemValidateBooklet;
        private MenuItem menuItemRecentLibretti;
        private MenuItem menuItemRecentLib1;
        private MenuItem menuItemRecentLib2;
        private MenuItem menuItemRecentLib3;
        private MenuItem menuItemRecentLib4;
        private MenuItem menuItemRecentLib5;
        private MenuItem menuItem8;
        private MenuItem menuItem9;
        private MenuItem menuItemInterrogazioni;
        private MenuItem menuItemArchiviovalidati;
        private MenuItem menuItemElencoparticelletrattate;
        private MenuItem menuItemDettagliovalidati;
        private MenuItem menuItemElencoTipivalidatiedannullati;
        private MenuItem menuItemCambia;
        private MenuItem menuItemCambiaItal;
        private MenuItem menuItemCambiaTed;
        private ToolStripButton toolStripButton2;
        private MenuItem menuItemDelete;
        private MenuItem menuItemRestoreBooklet;
        private MenuItem menuItemExportAttachments;
        private MenuItem menuItemOptions;
        private MenuItem menuItemExportBooklets;
      
        /// <summary>
        /// Adds CP_NOCLOSE_BUTTON to the class style each time the window handle is created, so the
        /// setting also holds after a handle is recreated.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassStyle = cp.ClassStyle | CP_NOCLOSE_BUTTON;
                return cp;
            }
        }

        /// <summary>
        /// Mono shows a copy of the menus that it merged when the child was first activated (with the child's icon in front
        /// when the child is maximized), which does not follow later changes of their items: a click on the menu bar, Alt or a
        /// change of the items by the child merges them anew, so each item shows as its form has set it.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Non-client left click, which includes a click on the menu bar; the menu is rebuilt
            // before base.WndProc handles the click and opens it.
            const int WM_NCLBUTTONDOWN = 0xA1;
            if (m.Msg == WM_NCLBUTTONDOWN)
                MergeShownMenu();
            base.WndProc(ref m);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Any key combination containing Alt, alone or with another key, triggers the rebuild
            // before the key is processed, so the menu that Alt opens already shows the current
            // items.
            if ((keyData & Keys.Alt) != 0)
                MergeShownMenu();
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Both reflected members are non-public: if the ActiveMenu property is missing, shown is
        /// null and nothing happens, and if the ActiveTracker property is missing the tracker
        /// counts as inactive. Called from WndProc and ProcessCmdKey; being internal, it can also
        /// be called from elsewhere in the assembly.
        /// </summary>
        internal void MergeShownMenu()
        {
            // Not while a menu is open (Mono's tracker active, not only waiting after Alt): its items would lose their parent as it draws them.
            object tracker = typeof(Control).GetProperty("ActiveTracker", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(this);
            // The rebuild only runs when an MDI child is active and has its own Menu; with no
            // active child, or a child without a menu, nothing is changed.
            MainMenu shown = ActiveMdiChild != null && ActiveMdiChild.Menu != null && (tracker == null || !(bool)tracker.GetType().GetField("active", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tracker))
                ? typeof(Form).GetProperty("ActiveMenu", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(this) as MainMenu : null;
            if (shown != null)
            {
                // With a maximized child the first shown item is the child's icon item; it is kept
                // before Clear and put back at index 0, so the rebuilt menu has the same first
                // item as the first merge.
                MenuItem icon = ActiveMdiChild.WindowState == FormWindowState.Maximized ? shown.MenuItems[0] : null;
                shown.MenuItems.Clear();
                // The form's own menu is merged first and the child's second; the MergeOrder and
                // MergeType values set in InitializeComponent and in the child decide where each
                // child item lands.
                shown.MergeMenu(Menu);
                shown.MergeMenu(ActiveMdiChild.Menu);
                if (icon != null)
                    shown.MenuItems.Add(0, icon);
            }
        }

        /// <summary>
        /// Static, so one value is shared by every StartForm and readable from other code; in this
        /// class it is only set, to true, by menuItemScavalco_Click, and nothing here resets it.
        /// </summary>
        public static bool isScavalco;

        #region SERVICES

        private IScavalchiBL _ScavalchiBL = null;
        protected IScavalchiBL ScavalchiBL
        {
            [DebuggerStepThrough]
            get
            {
                // Lazy lookup: the first access asks the agent configured under the "blSection"
                // section for the IScavalchiBL implementation and caches it; later accesses return
                // the cached object.
                if (null == _ScavalchiBL)
                {
                    _ScavalchiBL =BlAgentConfigurationSection.GetAgent("blSection").Get<IScavalchiBL>();
                }
                return _ScavalchiBL;
            }
        }
        private ILibrettoBL _LibrettoBL = null;
        protected ILibrettoBL LibrettoBL
        {
            [DebuggerStepThrough]
            get
            {
                // Same lazy lookup and caching as ScavalchiBL, for ILibrettoBL; StartForm_Load and
                // several handlers fetch ILibrettoBL from the agent directly instead of using this
                // property.
                if (null == _LibrettoBL)
                {
                    _LibrettoBL = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();
                }
                return _LibrettoBL;
            }
        }
        #endregion

		public StartForm()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Gives other code access to the toolbar owned by this window.
        /// </summary>
        public ToolStrip MainToolStrip
        {
            get { return toolStrip1; }
        }

		/// <summary>
		/// Runs when the form is first loaded, after InitializeComponent: it hides the test button,
		/// clears the status label, adds the version suffix to the title and sets the
		/// mode-dependent menu items, then fills the recent booklet list from settings.
		/// </summary>
		private void StartForm_Load(object sender, System.EventArgs e)
		{
            toolStripButton1.Visible = false;
            // The designer gives the status label the stop image, so clearing here removes the
            // icon until an error is set.
            SetStatusBarError("");

            ILibrettoBL bl = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();
            // The title suffix and the Options item depend on the database mode: the central mode
            // hides Options, the other mode shows it.
            if (bl.IsCentralOracleDatabaseUsed())
            {
                this.Text += "  " + Properties.Resources.VersionCentral;
                this.menuItemOptions.Visible = false;
            }
            else
            {
                this.Text += "  " + Properties.Resources.VersionExternal;
                this.menuItemOptions.Visible = true;
            }
            this.SetFunctionsEnabled(bl.IsCentralOracleDatabaseUsed());
            RefreshRecentBookletsList();
            // Export booklets is enabled only while UserMSAccessPath in the shared settings is
            // null or empty; menuItemOptions_Click computes this again after the options dialog
            // closes.
            this.menuItemExportBooklets.Enabled = String.IsNullOrEmpty(Beldetor.PGEO.Transversal.Properties.Settings.Default.UserMSAccessPath);
        }

        /// <summary>
        /// The argument is the result of IsCentralOracleDatabaseUsed: in that mode Restore,
        /// Validate and the interrogation submenu are visible and Export booklets is hidden,
        /// otherwise the reverse. Only visibility is set here; Enabled is changed later by
        /// ShowForm, ShowFormBooklet and the close handlers.
        /// </summary>
        private void SetFunctionsEnabled(bool officeVersion)
        {
            this.menuItemRestoreBooklet.Visible = officeVersion;
            this.menuItemValidateBooklet.Visible = officeVersion;
            this.menuItemInterrogazioni.Visible = officeVersion;
            this.menuItemExportBooklets.Visible = !officeVersion;
        }
        /// <summary>
        /// Sets the status bar error.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="startTimer">if set to <c>true</c> [start timer].</param>
        public void SetStatusBarError(string errorMessage, bool startTimer)
        {
            // The timer interval is 5000 ms, so with startTimer true the message is cleared by
            // timerStatusBar_Tick about five seconds later; the timer is not stopped in this
            // class, so later ticks keep clearing the label every five seconds.
            if (startTimer)
            {
                timerStatusBar.Start();
            }
            this.SetStatusBarError(errorMessage);
        }
        /// <summary>
        /// Sets the status bar error.
        /// Il messaggio viene scritto con un'icona di errore
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        public void SetStatusBarError(string errorMessage)
        {
            // Null and empty both clear text and icon; any other text is shown with the stop
            // image, so this label only carries error messages.
            if (string.IsNullOrEmpty(errorMessage))
            {
                toolStripStatusLabel.Text = "";
                toolStripStatusLabel.Image = null;
            }
            else
            {
                this.toolStripStatusLabel.Text = errorMessage;
                this.toolStripStatusLabel.Image = Properties.Resources.stop;
            }
        }
        private void timerStatusBar_Tick(object sender, EventArgs e)
        {
            this.SetStatusBarError("");
        }
        /// <summary>
        /// The test button is hidden in StartForm_Load, so this dialog only opens if other code
        /// makes the button visible.
        /// </summary>
        private void toolStripButton1_Click(object sender, System.EventArgs e)
        {
            TestForm frm = new TestForm();
            frm.ShowDialog();
        }

        /// <summary>
        /// ShowFormBooklet runs first because it may create the form; SelectionPart is then set on
        /// the instance it leaves in formBooklet.
        /// </summary>
        private void toolStripButtonBooklet_Click(object sender, System.EventArgs e)
        {
            this.ShowFormBooklet();
            formBooklet.SelectionPart = SelectionPart.Booklet;
        }

        private void ShowFormBooklet()
        {
            // ShowForm returns either the existing form or a new one; removing the handler before
            // adding it leaves one formBooklet_FormClosed subscription however often this method
            // runs on the same form.
            formBooklet = ShowForm<FormBooklet>(formBooklet);
            formBooklet.FormClosed -= new FormClosedEventHandler(formBooklet_FormClosed);
            formBooklet.FormClosed += new FormClosedEventHandler(formBooklet_FormClosed);
            // When the processing form holds a loaded libretto, the booklet form takes over that
            // same object; if the booklet form was showing a libretto with a different
            // Identificativo, CheckIfChangesThenSave handles its pending changes before it is
            // replaced.
            if (formProcessing != null && formProcessing.ActualLoadedLibrettoDat != null)
            {
                if (formBooklet.ActualLoadedLibrettoDat.Identificativo != formProcessing.ActualLoadedLibrettoDat.Identificativo)
                {
                    formBooklet.CheckIfChangesThenSave();
                }
                formBooklet.ActualLoadedLibrettoDat = formProcessing.ActualLoadedLibrettoDat;
            }
            // Delete and Options stay disabled while the booklet form is open; the close handlers
            // enable Delete again, and Options only outside the central mode.
            menuItemDelete.Enabled = false;
            this.menuItemOptions.Enabled = false;
        }
        private void formBooklet_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the booklet form also closes the processing form, whose libretto reference
            // is cleared before Close.
            if (this.formProcessing != null)
            {
                this.formProcessing.ActualLoadedLibrettoDat = null;
                this.formProcessing.Close();
                this.formProcessing = null;
            }
            // Any open child of type ZALROVEX.FrmMain is closed together with the booklet form.
            foreach (Form child in this.MdiChildren)
            {
                if (child is ZALROVEX.FrmMain)
                {
                    child.Close();
                }
            }
           
            // Re-enables what ShowFormBooklet and ShowForm disabled: Validate and Restore in the
            // central mode, Options in the other mode, and Delete in both.
            if (BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>().IsCentralOracleDatabaseUsed())
            {
                menuItemValidateBooklet.Enabled = true;
                menuItemRestoreBooklet.Enabled = true;
            }
            else
            {
                menuItemOptions.Enabled = true;
            }
            menuItemDelete.Enabled = true;
        }
        private void formProcessing_FormClosed(object sender, FormClosedEventArgs e)
        {
            // formProcessing is cleared before the booklet form is closed: that Close raises
            // formBooklet_FormClosed, which then finds no processing form and does not try to
            // close it a second time.
            formProcessing = null;
            // With a booklet form present, its own close handler closes the ZALROVEX.FrmMain
            // children and re-enables the items, so the else branch repeats that work only when no
            // booklet form exists.
            if (formBooklet != null)
            {
                formBooklet.ActualLoadedLibrettoDat = null;
                formBooklet.Close();
                formBooklet = null;
            }
            else
            {
                foreach (Form child in this.MdiChildren)
                {
                    if (child is ZALROVEX.FrmMain)
                    {
                        child.Close();
                    }
                }
               
                // se oracle nascondi pulsanti validazione e ripristina
                if (BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>().IsCentralOracleDatabaseUsed())
                {
                    menuItemValidateBooklet.Enabled = true;
                    menuItemRestoreBooklet.Enabled = true;
                }
                else
                {
                    menuItemOptions.Enabled = true;
                }
            }
            menuItemDelete.Enabled = true;
        }

        private void toolStripButtonDivisionOverview_Click(object sender, System.EventArgs e)
        {
            this.ShowFormBooklet();
            // The division overview needs DatiStatistici; without them the booklet part is shown
            // instead, together with the form's own error message.
            if (formBooklet.ActualLoadedLibrettoDat.DatiStatistici != null)
            {
                formBooklet.SelectionPart = SelectionPart.DivisionOverview;
            }
            else
            {
                formBooklet.SelectionPart = SelectionPart.Booklet;
                formBooklet.ShowDatiStatisticiNullError();
            }
        }

		private void toolStripButtonReferencePoints_Click(object sender, System.EventArgs e)
		{
            // Reference points open when there is no booklet form or the booklet form reports no
            // errors through HasErrors.
            if (formBooklet == null || (formBooklet != null && !formBooklet.HasErrors))
            {
                formReferencePoints = ShowForm<FormReferencePoints>(formReferencePoints);
            }
		}

        private void toolStripButtonProcessing_Click(object sender, System.EventArgs e)
        {
            // Processing needs an open booklet form without errors; when its libretto is null or
            // isTecnicoRedattoreCompiled returns false, TecnicoRedattoreNullError is shown, while
            // an absent or erroneous booklet form makes the click do nothing.
            if (formBooklet != null && !formBooklet.HasErrors)
            {
                if (formBooklet.ActualLoadedLibrettoDat != null && formBooklet.ActualLoadedLibrettoDat.isTecnicoRedattoreCompiled())
                {

                    formProcessing = ShowForm<FormProcessing>(formProcessing);
                    if (formBooklet != null && formBooklet.ActualLoadedLibrettoDat != null)
                    {
                        // CheckEdits runs on the booklet form before its libretto object is handed
                        // to the processing form, which then shares it; the booklet form is
                        // hidden, not closed, and ShowForm makes it visible again later.
                        formBooklet.CheckEdits();
                        formProcessing.OnUpdateLibretto += new FormProcessing.UpdateLibrettoEventHandler(formProcessing_OnUpdateLibretto);
                        formProcessing.FormClosed += new FormClosedEventHandler(formProcessing_FormClosed);
                        formProcessing.ActualLoadedLibrettoDat = formBooklet.ActualLoadedLibrettoDat;
                        formBooklet.Visible = false;
                    }
                }
                else
                {
                         MessageBox.Show(Properties.Resources.TecnicoRedattoreNullError, Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void formProcessing_OnUpdateLibretto(Form sender, Beldetor.PGEO.WinForms.Forms.Processing.BookletEventArgs e)
        {
            // Handles the processing form's update event: a booklet form showing another libretto
            // first handles its own pending changes, then the processing libretto is marked
            // Unmodified and the same object is given to the booklet form.
            if (formBooklet != null && formBooklet.ActualLoadedLibrettoDat != null)
            {
                if (formBooklet.ActualLoadedLibrettoDat.Identificativo != formProcessing.ActualLoadedLibrettoDat.Identificativo)
                {
                    formBooklet.CheckIfChangesThenSave();
                }
                formProcessing.ActualLoadedLibrettoDat.Status = EntityStatus.Unmodified;
                formBooklet.ActualLoadedLibrettoDat = formProcessing.ActualLoadedLibrettoDat;
            }
        }

		/// <summary>
		/// Returns a usable instance of T: a null or disposed form is replaced by a new one, any
		/// other form is reused as it is. The returned form is always made visible and brought to
		/// the front, and in the central mode Validate and Restore are disabled until a close
		/// handler enables them again.
		/// </summary>
		private T ShowForm<T>(T form) where T : Form, new()
		{
			if (form == null || form.IsDisposed)
			{
				form = new T();
				// A form that is itself an MDI container cannot be an MDI child, so only other
				// forms get this window as MdiParent.
				if (!form.IsMdiContainer)
				{
					form.MdiParent = this;
				}
				form.Show();
				form.WindowState = FormWindowState.Maximized;
				// A new booklet form starts with an empty booklet from CreateNewBooklet(false),
				// marked Original; its RecentBookletChanged event refreshes this window's recent
				// list, and parentForm gives it a reference back to this window.
				if (form is FormBooklet)
				{
					FormBooklet bookletForm = form as FormBooklet;
					bookletForm.CreateNewBooklet(false);
					bookletForm.ActualLoadedLibrettoDat.Status = EntityStatus.Original;
                    bookletForm.RecentBookletChanged += new EventHandler(temp_RecentBookletChanged);
                    bookletForm.parentForm = this;
				}
			}
			// Visible is set again for reused forms, since the processing button hides the booklet
			// form.
			form.Visible = true;
			form.BringToFront();
            if (BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>().IsCentralOracleDatabaseUsed())
            {
                menuItemValidateBooklet.Enabled = false;
                menuItemRestoreBooklet.Enabled = false;
            }
			return form;
		}

        private void temp_RecentBookletChanged(object sender, EventArgs e)
        {
            RefreshRecentBookletsList();
        }

		private void menuItem2_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void menuItem6_Click(object sender, EventArgs e)
		{
			// The help file path comes from the setting named "HelpFileMain" plus the upper-cased
			// two-letter UI language, e.g. "HelpFileMainIT" for an Italian UI or "HelpFileMainDE"
			// for a German one.
			Help.ShowHelpIndex(this, Properties.Settings.Default[String.Concat("HelpFileMain", Localization.GetCurrentUICultureTwoLetterISOLanguageName().ToUpper())].ToString());
		}

		private void menuItem5_Click(object sender, EventArgs e)
		{
            try
            {
                AboutForm.Logo = Properties.Resources.beldetor_inftn;
                // The About text combines the launch count with the first and last start times,
                // both formatted as day.month.year hours:minutes; any exception while building or
                // showing the dialog is shown in a plain message box.
                AboutForm.LastActivation = string.Format(Properties.Resources.ApplicationLaunchedXTimes,
                    Properties.Settings.Default.ApplicationLaunchedCount,
                    Properties.Settings.Default.FirstStartDateTime.ToString("dd.MM.yyyy HH:mm"),
                    Properties.Settings.Default.LastStartDateTime.ToString("dd.MM.yyyy HH:mm"));
                AboutForm af = new AboutForm();
                af.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

		}

		private void menuItem7_Click(object sender, EventArgs e)
		{
			LaunchUserRequest();
		}

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            LaunchUserRequest();
        }

		/// <summary>
		/// Shared by the Help menu item and the mail toolbar button: it passes the principal
		/// information, the mail server, the credentials flag and the sender and recipient
		/// settings, together with this window's handle for the screenshot.
		/// </summary>
		private void LaunchUserRequest()
		{
            // E' stata richiesta un'istantanea della finestra principale del programma e la sua rappresentazione visiva (riduzione della finestra principale) all'atto della segnalazione dell'utente 
			Forms.Util.UserRequest.ShowWithWindowScreenshot(ProcessUtils.GetPrincipalInformation(), Properties.Settings.Default.MailServer, Properties.Settings.Default.MailServerUseDefaultCredentials, Properties.Settings.Default.MailFrom, Properties.Settings.Default.MailTo, true, this.Handle);
		}

        private void menuItemNew_Click(object sender, EventArgs e)
        {
            this.ShowFormBooklet();
            // For a new form ShowFormBooklet has already called CreateNewBooklet(false); this
            // second call with true is what the New item adds, on a new or an already open form.
            formBooklet.CreateNewBooklet(true);
        }

        private void menuItemOpenLibretto_Click(object sender, EventArgs e)
        {
            this.OpenBooklet();
        }

        /// <summary>
        /// Handles the Click event of the menuItemScavalco control.
        /// isScavalco: variabile che consente di gestire l'apertura di libretto in relazione alla configurazione controllo sulle strutturali
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void menuItemScavalco_Click(object sender, EventArgs e)
        {
            // Sets the static flag before taking the same OpenBooklet path as the Open item;
            // nothing here sets it back to false.
            isScavalco = true;
            this.OpenBooklet();
        }
        private void menuItemCambiaItal_Click(object sender, EventArgs e)
        {
            this.ChangeLanguage("it-IT");
        }
        private void menuItemCambiaTed_Click(object sender, EventArgs e)
        {
            this.ChangeLanguage("de-DE");
        }
        private void OpenBooklet()
        {
            // closeBooklet records whether this call creates the booklet form; if OpenBooklet then
            // returns false, only such a new form is closed with CloseBooklet, while a form that
            // was already open keeps its current booklet.
            bool closeBooklet = false;
            if (formBooklet == null || formBooklet.IsDisposed)
            {
                closeBooklet = true;
            }
            this.ShowFormBooklet();
            // After a successful open the recent entries are read again from settings.
            if (formBooklet.OpenBooklet())
            {
                RefreshRecentBookletsList();
            }
            else if (closeBooklet)
            { 
                formBooklet.CloseBooklet();
            }

        }

        private void ChangeLanguage(string newLanguage)
        {
           
            // Names are compared exactly, e.g. choosing "it-IT" while the UI culture is already
            // "it-IT" returns at once and saves nothing.
            if (newLanguage == Thread.CurrentThread.CurrentUICulture.Name)
            {
                return;
            }
            // The choice is saved before the checks below, so it stays in settings even when the
            // switch is refused because a booklet is loaded.
            Properties.Settings.Default.CultureSelected = newLanguage;
            Properties.Settings.Default.Save();
            // A loaded libretto blocks the switch: the user is told to close the booklet first and
            // the running culture stays unchanged.
            if (formBooklet != null && formBooklet.ActualLoadedLibrettoDat != null)
            {
                MessageBox.Show(Properties.Resources.CurrentBookletMustBeClosedToAffectTheChangeToTheLanguage, Properties.Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Every MDI child is asked to close; a child can cancel its closing, so the count is
            // checked again and the culture changes only when no child remains.
            foreach (Form tmp in MdiChildren)
            {
                tmp.Close();
            }
            if ((MdiChildren == null) || (MdiChildren.Length == 0))
            {
                // From here on closing the main window skips the confirmation question.
                askForClose = false;
                // The culture is applied to both the UI and the formatting culture of this thread,
                // to the IT.JALNORIA resource manager and to the Localization helper, and every
                // open form is then invalidated so it repaints.
                CultureInfo ci = CultureInfo.GetCultureInfo(Properties.Settings.Default.CultureSelected);
                System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
                System.Threading.Thread.CurrentThread.CurrentCulture = ci;
                IT.JALNORIA.ResourceManager.ResourceManager.Culture = ci;
                Beldetor.PGEO.Common.Helpers.Localization.SetCurrentUICultureAsCurrentCulture();
                //////Legge tutti i form aperti e fa la chiamata per applicare le chiamate.
                foreach (Form frm in Application.OpenForms)
                {
                    frm.Invalidate(true);
                }
                // Resources are reapplied by name from this form's resource file: controls
                // recursively through ApplyResources, tool strip items separately because they are
                // not in Controls, and menu items through SetCultureMenuItems, which finds each
                // name by reflection.
                System.ComponentModel.ComponentResourceManager resources =
                  new System.ComponentModel.ComponentResourceManager(this.GetType());
                foreach (Control ctl in this.Controls)
                {
                    if (ctl is ToolStrip)
                    {
                        ApplyResources(resources, ctl, ci);
                        foreach (ToolStripItem subitem in ((ToolStrip)ctl).Items)
                        {

                            resources.ApplyResources(subitem, subitem.Name, ci);
                        }
                    }
                    else
                        ApplyResources(resources, ctl, ci);
                }
                //Metto la traduzione per il menu
                SetCultureMenuItems(mainMenu1.MenuItems, ref resources, ref ci);
            }
        }



        /// <summary>
        /// Depth first: the parent's resources are applied before those of its children, each
        /// looked up by the control's Name.
        /// </summary>
        private void ApplyResources(System.ComponentModel.ComponentResourceManager resources, Control parent, System.Globalization.CultureInfo culture)
        {
            resources.ApplyResources(parent, parent.Name, culture);
            foreach (Control ctl in parent.Controls)
                ApplyResources(resources, ctl, culture);
        }

        /// <summary>
        /// The designer code sets no Name on menu items, so each item's resource key is the name of
        /// the field holding it, found by GetToolBarButtonName; submenus are walked recursively,
        /// and the ref parameters are only passed on.
        /// </summary>
        public void SetCultureMenuItems(System.Windows.Forms.Menu.MenuItemCollection items, ref System.ComponentModel.ComponentResourceManager res, ref System.Globalization.CultureInfo cult)
        {
            foreach (System.Windows.Forms.MenuItem item in items)
            {
                res.ApplyResources(item, GetToolBarButtonName(this,item), cult);
                if (item.MenuItems.Count > 0)
                {
                   SetCultureMenuItems(item.MenuItems, ref res, ref cult);

                }
            }

            
        }

        /// <summary>
        /// Metodo per la ricerca del nome del oggetto all'interno della Form
        /// </summary>
        /// <param name="frmParent">Form su cui vegnono fatte le modifiche</param>
        /// <param name="tbButton">Componente su cui si vuole ricercare il nome di esso all'interno della Form</param>
        /// <returns></returns>
        public static string GetToolBarButtonName(Form frmParent, System.Windows.Forms.MenuItem tbButton)
        {
            // Retrieve all fields on the form.
            
            System.Reflection.FieldInfo[] MyFields = frmParent.GetType().GetFields(
                System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.Static |
                System.Reflection.BindingFlags.Public);

            // Search the fields for a button with the propoer tag and return the name.
            foreach (System.Reflection.FieldInfo field in MyFields)
            {
                // Each field value is compared by reference with the item, over public,
                // non-public, instance and static fields of the form's runtime type; e.g. the item
                // held in menuItemDelete yields "menuItemDelete". With no match "" is returned and
                // becomes the resource key.
                if (field.GetValue(frmParent) == tbButton)
                    return field.Name;
            }
            return "";
        }



        /// <summary>
        /// The open dialog offers only states allowed for deletion:
        /// AllowedStates.LibrettoAllowedDeleteStates in the central mode,
        /// AllowedStates.LibrettoAllStates otherwise. Deletion needs both a successful open and a
        /// Yes to the question showing the presentation date from DatiStatistici.
        /// </summary>
        private void DeleteLibretto()
        {
            List<enumStato> allowedStates = new List<enumStato>();
            if (LibrettoBL.IsCentralOracleDatabaseUsed())
            {
                allowedStates = AllowedStates.LibrettoAllowedDeleteStates;
            }
            else
            {
                allowedStates = AllowedStates.LibrettoAllStates;
            }
            this.ShowFormBooklet();
            if (formBooklet.OpenBooklet(allowedStates, true) &&
                MessageBox.Show(String.Format(Properties.Resources.AreYouSureToDeleteTheBooklet0,
                    formBooklet.ActualLoadedLibrettoDat.DatiStatistici.DataPresentazioneProtocolloDisplayString),
                    Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
            {
                string userLock = string.Empty;
                // Outside the central mode the database lock must be acquired before removing; if
                // AcquireMsAccessDbLock fails the method returns with the booklet still open and
                // nothing removed.
                if (!LibrettoBL.IsCentralOracleDatabaseUsed() && !MsAccessUtils.AcquireMsAccessDbLock(this.LibrettoBL, out userLock))
                {
                    return;
                }
                ValidationError ve = null;
                try
                {
                    ve = LibrettoBL.RemoveLibretto(formBooklet.ActualLoadedLibrettoDat);
                }
                catch (Exception)
                {
                    throw;
                }
                finally 
                {
                    // The finally block releases the lock, with the user value from the acquire,
                    // whether RemoveLibretto returns or throws; an exception still reaches the
                    // caller.
                    if (!LibrettoBL.IsCentralOracleDatabaseUsed())
                    {
                        this.LibrettoBL.UnlockMsAccessDb(userLock);

                    }
                }
                // Only violated rules of type Error block the deletion; they are logged and shown,
                // and with none the libretto is marked Deleted and the booklet form closes it.
                if (ValidationError.HasViolatedRules(ve, RuleType.Error))
                {
                    string msg = StringUtils.GetFormatedString(Properties.Resources.FollowingErrorsWereFoundInTheLibretto, ve, Properties.Resources.ResourceManager);
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(msg);
                    MessageBox.Show(msg, Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    formBooklet.ActualLoadedLibrettoDat.Status = EntityStatus.Deleted;
                    formBooklet.CloseBooklet();
                }
            }
        }

        /// <summary>
        /// Up to five entries: the setting LastOpenedLibrettiDisplayValue is split on '|',
        /// CollectionUtils.RemoveEmptyStrings is applied, and each caption fills the next item in
        /// order. E.g. "A|B|C" shows items 1 to 3 and hides 4 and 5; a sixth or later caption
        /// matches no case and is not shown.
        /// </summary>
        private void RefreshRecentBookletsList()
        {
            // All five are hidden first, so entries left from a longer previous list disappear.
            menuItemRecentLib1.Visible = false;
            menuItemRecentLib2.Visible = false;
            menuItemRecentLib3.Visible = false;
            menuItemRecentLib4.Visible = false;
            menuItemRecentLib5.Visible = false;
            List<string> recentLibrettiList = new List<string>(Properties.Settings.Default.LastOpenedLibrettiDisplayValue.Split('|'));
            CollectionUtils.RemoveEmptyStrings(recentLibrettiList);
            int index = 1;
            foreach (string caption in recentLibrettiList)
            {
                switch (index)
                {
                    case 1:
                        menuItemRecentLib1.Text = caption;
                        menuItemRecentLib1.Visible = true;
                        break;
                    case 2:
                        menuItemRecentLib2.Text = caption;
                        menuItemRecentLib2.Visible = true;
                        break;
                    case 3:
                        menuItemRecentLib3.Text = caption;
                        menuItemRecentLib3.Visible = true;
                        break;
                    case 4:
                        menuItemRecentLib4.Text = caption;
                        menuItemRecentLib4.Visible = true;
                        break;
                    case 5:
                        menuItemRecentLib5.Text = caption;
                        menuItemRecentLib5.Visible = true;
                        break;
                }
                index++;
            }
            // The submenu is enabled exactly when at least one entry is shown, which is when item
            // 1 is visible.
            menuItemRecentLibretti.Enabled = menuItemRecentLib1.Visible;
        }

        private void menuItemImport_Click(object sender, EventArgs e)
        {
            this.ShowFormBooklet();
            formBooklet.Import();
        }

        private void menuItemExportDAT_Click(object sender, EventArgs e)
        {
            this.ShowFormBooklet();
            // The same Export method serves both export items: false here for the DAT item, true
            // for the PDF item.
            formBooklet.Export(false);
        }

        private void menuItemExportPDF_Click(object sender, EventArgs e)
        {
            this.ShowFormBooklet();
            formBooklet.Export(true);
        }

        private void menuItemTechnicalReport_Click(object sender, EventArgs e)
        {
            // Shown modally with this window as owner, independently of the booklet form.
            IT.JALNORIA.RelazioneTecnica.frmRelazioneTecnica frm = new IT.JALNORIA.RelazioneTecnica.frmRelazioneTecnica();
            frm.ShowDialog(this);
        }

        private void menuItemValidateBooklet_Click(object sender, EventArgs e)
        {
            this.ShowFormBooklet();
            formBooklet.SetStateLibrettoToValid();
        }

        private void menuItemRecentLib1_Click(object sender, EventArgs e)
        {
            ShowFormBooklet();
            // The number is the position in the recent list as filled by
            // RefreshRecentBookletsList, from 1 for the first caption to 5.
            formBooklet.OpenRecentLibretto(1);
        }

        private void menuItemRecentLib2_Click(object sender, EventArgs e)
        {
            ShowFormBooklet();
            formBooklet.OpenRecentLibretto(2);
        }

        private void menuItemRecentLib3_Click(object sender, EventArgs e)
        {
            ShowFormBooklet();
            formBooklet.OpenRecentLibretto(3);
        }

        private void menuItemRecentLib4_Click(object sender, EventArgs e)
        {
            ShowFormBooklet();
            formBooklet.OpenRecentLibretto(4);
        }

        private void menuItemRecentLib5_Click(object sender, EventArgs e)
        {
            ShowFormBooklet();
            formBooklet.OpenRecentLibretto(5);
        }

        private void menuItemArchiviovalidati_Click(object sender, EventArgs e)
        {
            new ListArchiveValidated().ShowDialog();
        }

        private void menuItemElencoparticelletrattate_Click(object sender, EventArgs e)
        {
            // Header takes the menu item's current text, so it is in the language last applied to
            // the menu.
            new ListParcels { Header = this.menuItemElencoparticelletrattate.Text }.ShowDialog();
        }

        private void menuItemDettagliovalidati_Click(object sender, EventArgs e)
        {
            new ListValidatedDetails().ShowDialog();
        }

        private void menuItemElencoTipivalidatiedannullati_Click(object sender, EventArgs e)
        {
            new ListValidatedAndCancelled { Header = this.menuItemElencoTipivalidatiedannullati.Text }.ShowDialog();
        }

        private void StartForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Setting e.Cancel keeps the window open; once askForClose is false the window closes
            // without the question.
            if (this.askForClose)
            {
                if (MessageBox.Show(Properties.Resources.ClosingProgram, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }

       

        private void menuItemDelete_Click(object sender, EventArgs e)
        {
            DeleteLibretto();
        }

        private void menuItemRestoreBooklet_Click(object sender, EventArgs e)
        {
            SetStateLibrettoValidToInsert();
        }
        /// <summary>
        /// The booklet form is shown, then OpenBooklet offers only
        /// AllowedStates.LibrettoAllowedToInsertStates. After a successful open CheckBooklet runs,
        /// and a Yes sets the libretto to inserted through LibrettoBL, marks it IsRestored and
        /// saves it; a No leaves it open unchanged.
        /// </summary>
        private void SetStateLibrettoValidToInsert()
        {
            this.ShowFormBooklet();
            bool booleanClosed = false;
            if (formBooklet.OpenBooklet(AllowedStates.LibrettoAllowedToInsertStates))
            {
                formBooklet.CheckBooklet();
                if (MessageBox.Show( Properties.Resources.WouldYouLikeToSetStateOfTheCurrentLibrettoToInserted, Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    LibrettoBL.SetStateToInserted(formBooklet.ActualLoadedLibrettoDat);
                    formBooklet.ActualLoadedLibrettoDat.IsRestored = true;
                    formBooklet.SaveBooklet();
                }
                booleanClosed = true;
            }
            // Only a false result from OpenBooklet closes the booklet again; booleanClosed is true
            // whenever the open succeeded.
            if (!booleanClosed)
            {
                formBooklet.CloseBooklet();
            }
        }

        /// <summary>
        /// Writes the files embedded in a chosen PDF into a folder derived from the file's name, or
        /// into one the user picks, then shows that folder in the desktop file manager; cancelling
        /// the file dialog does nothing.
        /// </summary>
        private void menuItemExportAttachments_Click(object sender, EventArgs e)
        {
            string url = string.Empty;
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = Properties.Resources.SelectPDFDialog;
            openFileDialog.Filter = "PDF (*.pdf)|*.pdf";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                url = openFileDialog.FileName;
                // The path is split on the directory separator and rebuilt piece by piece, which
                // gives the target path its trailing separator.
                string[] targetSplit = url.Split(Path.DirectorySeparatorChar);
                // The last four characters of the chosen file name are replaced to make the target
                // folder. For example, "C:\docs\plan.pdf" becomes "C:\docs\plan_attachments\",
                // always with a trailing separator.
                targetSplit[targetSplit.Length - 1] = targetSplit[targetSplit.Length - 1].Substring(0, targetSplit[targetSplit.Length - 1].Length - 4) + "_attachments";
                string returnValue = "";

                for (int i = 0; i < targetSplit.Length; i++)
                {
                    returnValue += targetSplit[i] + Path.DirectorySeparatorChar;
                }
                bool close = true;
                // An existing folder is reused, and files already in it with the same names are
                // overwritten by File.WriteAllBytes.
                bool isDirectoryExists = Directory.Exists(returnValue);
                if (!isDirectoryExists)
                {
                    try
                    {
                        Directory.CreateDirectory(returnValue);
                    }
                    catch
                    {
                        // When the folder cannot be created the user picks one; cancelling this
                        // dialog sets close to false, and then nothing is extracted and no folder
                        // is shown.
                        FolderBrowserDialog directoryDialog = new FolderBrowserDialog();
                        directoryDialog.Description = Properties.Resources.ExportAttachmentFilePath;
                        if (directoryDialog.ShowDialog() == DialogResult.OK)
                        {
                            returnValue = directoryDialog.SelectedPath;
                        }
                        else
                        {
                            close = false;
                        }
                        
                    }

                }
                if (close)
                {
                    // The PDF is bound and its attachments extracted before GetAttachmentInfo is
                    // read.
                    Aspose.Pdf.Kit.PdfExtractor extractor = new Aspose.Pdf.Kit.PdfExtractor();
                    extractor.BindPdf(url);
                    extractor.ExtractAttachment();
                    extractor.GetAttachNames();
                    
                    foreach (Aspose.Pdf.Kit.AttachmentInfo attachmentInfo in extractor.GetAttachmentInfo())
                    {
                        // Each attachment name goes through GetAttachmentPath; a name that yields
                        // no path inside the target folder is skipped and the others are still
                        // written.
                        string attachmentPath = GetAttachmentPath(returnValue, attachmentInfo.FileName);
                        if (attachmentPath == null)
                        {
                            continue;
                        }
                        byte[] arrayAttach = attachmentInfo.AttachmentStream.ToArray();
                        File.WriteAllBytes(attachmentPath, arrayAttach);
                    }
                    // The desktop's file manager shows the folder: Explorer on Windows, xdg-open on Unix.
                    System.Diagnostics.Process.Start(Environment.OSVersion.Platform == PlatformID.Unix ? "xdg-open" : "explorer.exe", returnValue);
                }

            }
        }

        /// <summary>
        /// Returns a full path inside folder for fileName, or null. E.g. with folder "C:\out" and
        /// name "..\a.txt", the combined path "C:\a.txt" lies outside "C:\out\", so only the file
        /// name part is used and "C:\out\a.txt" is returned; a rooted name such as "D:\x\y.dat"
        /// likewise becomes "C:\out\y.dat".
        /// </summary>
        private static string GetAttachmentPath(string folder, string fileName)
        {
            string baseFolder = Path.GetFullPath(folder);
            // The trailing separator makes the prefix test exact: without it "C:\out" would also
            // accept "C:\output\a.txt".
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFolder += Path.DirectorySeparatorChar;
            }
            string target = Path.GetFullPath(Path.Combine(baseFolder, fileName));
            if (!target.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
            {
                target = Path.GetFullPath(Path.Combine(baseFolder, Path.GetFileName(fileName)));
            }
            // Null when even the bare file name leaves the folder or resolves to the folder
            // itself, as with an empty name, where target equals baseFolder; both prefix tests
            // ignore case.
            if (!target.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase) || target.Length <= baseFolder.Length)
            {
                return null;
            }
            return target;
        }

        /// <summary>
        /// After a Yes, UndoScavalco receives the protocol year, protocol number and office code of
        /// the booklet form; on success the libretto is reloaded by IdInDatabase so the form shows
        /// the restored data, otherwise a failure message is shown.
        /// </summary>
        private void toolStripButtonScavalco_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Annullare lo scavalco?", "Annullamento scavalco", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (this.ScavalchiBL.UndoScavalco(formBooklet.protocolYear, formBooklet.protocolNumber, formBooklet.officeCode))
                {
                    this.formBooklet.LoadLibretto(this.formBooklet.ActualLoadedLibrettoDat.IdInDatabase);
                    MessageBox.Show("La situazione del libretto è stata ripristinata a prima delle operazioni di scavalco.");
                }
                else
                {
                    MessageBox.Show("Non è stato possibile ripristinare la situazione del libretto.");
                }
            }
        }

        public void setUndoScavalcoVisibility(bool isVisible)
        {
        }

        private void menuItemOptions_Click(object sender, EventArgs e)
        {
            SetDbFilePathForm setDbFilePathForm = new SetDbFilePathForm();
            setDbFilePathForm.ShowDialog();
            // Computed again after the options dialog closes, as in StartForm_Load: Export
            // booklets stays enabled only while UserMSAccessPath is null or empty.
            this.menuItemExportBooklets.Enabled = String.IsNullOrEmpty(Beldetor.PGEO.Transversal.Properties.Settings.Default.UserMSAccessPath);
        }

        private void menuItemExportBooklets_Click(object sender, EventArgs e)
        {
            ExportLibrettiForm exportLibrettiForm = new ExportLibrettiForm();
            exportLibrettiForm.ShowDialog();
        }

        protected override void Dispose(bool disposing)
        {
            // components holds the main menu and the status timer, both created with this
            // container in InitializeComponent, so disposing it releases both.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout whose resource keys equal the field names, which ChangeLanguage
        /// and SetCultureMenuItems rely on. MergeOrder values place the items when a child menu is
        /// merged, and menuItem1 uses MenuMerge.MergeItems, so a child item with the same merge
        /// position combines its subitems into it; menuItem3 is the MDI window list and the status
        /// timer interval is 5000 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartForm));
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemNewLibretto = new System.Windows.Forms.MenuItem();
            this.menuItemOpenLibretto = new System.Windows.Forms.MenuItem();
            this.menuItemImpExp = new System.Windows.Forms.MenuItem();
            this.menuItemImport = new System.Windows.Forms.MenuItem();
            this.menuItemExportDAT = new System.Windows.Forms.MenuItem();
            this.menuItemExportPDF = new System.Windows.Forms.MenuItem();
            this.menuItemExportAttachments = new System.Windows.Forms.MenuItem();
            this.menuItemExportBooklets = new System.Windows.Forms.MenuItem();
            this.menuItemOptions = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuItemValidateBooklet = new System.Windows.Forms.MenuItem();
            this.menuItemRestoreBooklet = new System.Windows.Forms.MenuItem();
            this.menuItemDelete = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuItemTechnicalReport = new System.Windows.Forms.MenuItem();
            this.menuItemRecentLibretti = new System.Windows.Forms.MenuItem();
            this.menuItemRecentLib1 = new System.Windows.Forms.MenuItem();
            this.menuItemRecentLib2 = new System.Windows.Forms.MenuItem();
            this.menuItemRecentLib3 = new System.Windows.Forms.MenuItem();
            this.menuItemRecentLib4 = new System.Windows.Forms.MenuItem();
            this.menuItemRecentLib5 = new System.Windows.Forms.MenuItem();
            this.menuItemInterrogazioni = new System.Windows.Forms.MenuItem();
            this.menuItemArchiviovalidati = new System.Windows.Forms.MenuItem();
            this.menuItemElencoparticelletrattate = new System.Windows.Forms.MenuItem();
            this.menuItemDettagliovalidati = new System.Windows.Forms.MenuItem();
            this.menuItemElencoTipivalidatiedannullati = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuItemCambia = new System.Windows.Forms.MenuItem();
            this.menuItemCambiaItal = new System.Windows.Forms.MenuItem();
            this.menuItemCambiaTed = new System.Windows.Forms.MenuItem();
            this.toolStripButtonBooklet = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonReferencePoints = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDivisionOverview = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonProcessing = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.timerStatusBar = new System.Windows.Forms.Timer(this.components);
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem3,
            this.menuItem4});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemNewLibretto,
            this.menuItemOpenLibretto,
            this.menuItemImpExp,
            this.menuItemOptions,
            this.menuItem9,
            this.menuItemValidateBooklet,
            this.menuItemRestoreBooklet,
            this.menuItemDelete,
            this.menuItem8,
            this.menuItemTechnicalReport,
            this.menuItemRecentLibretti,
            this.menuItemInterrogazioni,
            this.menuItem2});
            this.menuItem1.MergeType = System.Windows.Forms.MenuMerge.MergeItems;
            resources.ApplyResources(this.menuItem1, "menuItem1");
            // 
            // menuItemNewLibretto
            // 
            this.menuItemNewLibretto.Index = 0;
            resources.ApplyResources(this.menuItemNewLibretto, "menuItemNewLibretto");
            this.menuItemNewLibretto.Click += new System.EventHandler(this.menuItemNew_Click);
            // 
            // menuItemOpenLibretto
            // 
            this.menuItemOpenLibretto.Index = 1;
            resources.ApplyResources(this.menuItemOpenLibretto, "menuItemOpenLibretto");
            this.menuItemOpenLibretto.Click += new System.EventHandler(this.menuItemOpenLibretto_Click);
            // 
            // menuItemImpExp
            // 
            this.menuItemImpExp.Index = 2;
            this.menuItemImpExp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemImport,
            this.menuItemExportDAT,
            this.menuItemExportPDF,
            this.menuItemExportAttachments,
            this.menuItemExportBooklets});
            this.menuItemImpExp.MergeOrder = 20;
            resources.ApplyResources(this.menuItemImpExp, "menuItemImpExp");
            // 
            // menuItemImport
            // 
            this.menuItemImport.Index = 0;
            resources.ApplyResources(this.menuItemImport, "menuItemImport");
            this.menuItemImport.Click += new System.EventHandler(this.menuItemImport_Click);
            // 
            // menuItemExportDAT
            // 
            this.menuItemExportDAT.Index = 1;
            resources.ApplyResources(this.menuItemExportDAT, "menuItemExportDAT");
            this.menuItemExportDAT.Click += new System.EventHandler(this.menuItemExportDAT_Click);
            // 
            // menuItemExportPDF
            // 
            this.menuItemExportPDF.Index = 2;
            resources.ApplyResources(this.menuItemExportPDF, "menuItemExportPDF");
            this.menuItemExportPDF.Click += new System.EventHandler(this.menuItemExportPDF_Click);
            // 
            // menuItemExportAttachments
            // 
            this.menuItemExportAttachments.Index = 3;
            resources.ApplyResources(this.menuItemExportAttachments, "menuItemExportAttachments");
            this.menuItemExportAttachments.Click += new System.EventHandler(this.menuItemExportAttachments_Click);
            // 
            // menuItemExportBooklets
            // 
            this.menuItemExportBooklets.Index = 4;
            resources.ApplyResources(this.menuItemExportBooklets, "menuItemExportBooklets");
            this.menuItemExportBooklets.Click += new System.EventHandler(this.menuItemExportBooklets_Click);
            // 
            // menuItemOptions
            // 
            this.menuItemOptions.Index = 3;
            resources.ApplyResources(this.menuItemOptions, "menuItemOptions");
            this.menuItemOptions.Click += new System.EventHandler(this.menuItemOptions_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Index = 4;
            this.menuItem9.MergeOrder = 44;
            resources.ApplyResources(this.menuItem9, "menuItem9");
            // 
            // menuItemValidateBooklet
            // 
            this.menuItemValidateBooklet.Index = 5;
            this.menuItemValidateBooklet.MergeOrder = 50;
            resources.ApplyResources(this.menuItemValidateBooklet, "menuItemValidateBooklet");
            this.menuItemValidateBooklet.Click += new System.EventHandler(this.menuItemValidateBooklet_Click);
            // 
            // menuItemRestoreBooklet
            // 
            this.menuItemRestoreBooklet.Index = 6;
            this.menuItemRestoreBooklet.MergeOrder = 50;
            resources.ApplyResources(this.menuItemRestoreBooklet, "menuItemRestoreBooklet");
            this.menuItemRestoreBooklet.Click += new System.EventHandler(this.menuItemRestoreBooklet_Click);
            // 
            // menuItemDelete
            // 
            this.menuItemDelete.Index = 7;
            this.menuItemDelete.MergeOrder = 50;
            resources.ApplyResources(this.menuItemDelete, "menuItemDelete");
            this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 8;
            this.menuItem8.MergeOrder = 50;
            resources.ApplyResources(this.menuItem8, "menuItem8");
            // 
            // menuItemTechnicalReport
            // 
            this.menuItemTechnicalReport.Index = 9;
            this.menuItemTechnicalReport.MergeOrder = 50;
            resources.ApplyResources(this.menuItemTechnicalReport, "menuItemTechnicalReport");
            this.menuItemTechnicalReport.Click += new System.EventHandler(this.menuItemTechnicalReport_Click);
            // 
            // menuItemRecentLibretti
            // 
            this.menuItemRecentLibretti.Index = 10;
            this.menuItemRecentLibretti.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemRecentLib1,
            this.menuItemRecentLib2,
            this.menuItemRecentLib3,
            this.menuItemRecentLib4,
            this.menuItemRecentLib5});
            this.menuItemRecentLibretti.MergeOrder = 70;
            resources.ApplyResources(this.menuItemRecentLibretti, "menuItemRecentLibretti");
            // 
            // menuItemRecentLib1
            // 
            this.menuItemRecentLib1.Index = 0;
            resources.ApplyResources(this.menuItemRecentLib1, "menuItemRecentLib1");
            this.menuItemRecentLib1.Click += new System.EventHandler(this.menuItemRecentLib1_Click);
            // 
            // menuItemRecentLib2
            // 
            this.menuItemRecentLib2.Index = 1;
            resources.ApplyResources(this.menuItemRecentLib2, "menuItemRecentLib2");
            this.menuItemRecentLib2.Click += new System.EventHandler(this.menuItemRecentLib2_Click);
            // 
            // menuItemRecentLib3
            // 
            this.menuItemRecentLib3.Index = 2;
            resources.ApplyResources(this.menuItemRecentLib3, "menuItemRecentLib3");
            this.menuItemRecentLib3.Click += new System.EventHandler(this.menuItemRecentLib3_Click);
            // 
            // menuItemRecentLib4
            // 
            this.menuItemRecentLib4.Index = 3;
            resources.ApplyResources(this.menuItemRecentLib4, "menuItemRecentLib4");
            this.menuItemRecentLib4.Click += new System.EventHandler(this.menuItemRecentLib4_Click);
            // 
            // menuItemRecentLib5
            // 
            this.menuItemRecentLib5.Index = 4;
            resources.ApplyResources(this.menuItemRecentLib5, "menuItemRecentLib5");
            this.menuItemRecentLib5.Click += new System.EventHandler(this.menuItemRecentLib5_Click);
            // 
            // menuItemInterrogazioni
            // 
            this.menuItemInterrogazioni.Index = 11;
            this.menuItemInterrogazioni.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemArchiviovalidati,
            this.menuItemElencoparticelletrattate,
            this.menuItemDettagliovalidati,
            this.menuItemElencoTipivalidatiedannullati});
            this.menuItemInterrogazioni.MergeOrder = 99;
            resources.ApplyResources(this.menuItemInterrogazioni, "menuItemInterrogazioni");
            // 
            // menuItemArchiviovalidati
            // 
            this.menuItemArchiviovalidati.Index = 0;
            resources.ApplyResources(this.menuItemArchiviovalidati, "menuItemArchiviovalidati");
            this.menuItemArchiviovalidati.Click += new System.EventHandler(this.menuItemArchiviovalidati_Click);
            // 
            // menuItemElencoparticelletrattate
            // 
            this.menuItemElencoparticelletrattate.Index = 1;
            resources.ApplyResources(this.menuItemElencoparticelletrattate, "menuItemElencoparticelletrattate");
            this.menuItemElencoparticelletrattate.Click += new System.EventHandler(this.menuItemElencoparticelletrattate_Click);
            // 
            // menuItemDettagliovalidati
            // 
            this.menuItemDettagliovalidati.Index = 2;
            resources.ApplyResources(this.menuItemDettagliovalidati, "menuItemDettagliovalidati");
            this.menuItemDettagliovalidati.Click += new System.EventHandler(this.menuItemDettagliovalidati_Click);
            // 
            // menuItemElencoTipivalidatiedannullati
            // 
            this.menuItemElencoTipivalidatiedannullati.Index = 3;
            resources.ApplyResources(this.menuItemElencoTipivalidatiedannullati, "menuItemElencoTipivalidatiedannullati");
            this.menuItemElencoTipivalidatiedannullati.Click += new System.EventHandler(this.menuItemElencoTipivalidatiedannullati_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 12;
            this.menuItem2.MergeOrder = 100;
            resources.ApplyResources(this.menuItem2, "menuItem2");
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 1;
            this.menuItem3.MdiList = true;
            this.menuItem3.MergeOrder = 10;
            resources.ApplyResources(this.menuItem3, "menuItem3");
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 2;
            this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem6,
            this.menuItem5,
            this.menuItem7,
            this.menuItemCambia});
            this.menuItem4.MergeOrder = 100;
            resources.ApplyResources(this.menuItem4, "menuItem4");
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 0;
            resources.ApplyResources(this.menuItem6, "menuItem6");
            this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 1;
            resources.ApplyResources(this.menuItem5, "menuItem5");
            this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 2;
            resources.ApplyResources(this.menuItem7, "menuItem7");
            this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
            // 
            // menuItemCambia
            // 
            this.menuItemCambia.Index = 3;
            this.menuItemCambia.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCambiaItal,
            this.menuItemCambiaTed});
            resources.ApplyResources(this.menuItemCambia, "menuItemCambia");
            // 
            // menuItemCambiaItal
            // 
            this.menuItemCambiaItal.Index = 0;
            resources.ApplyResources(this.menuItemCambiaItal, "menuItemCambiaItal");
            this.menuItemCambiaItal.Click += new System.EventHandler(this.menuItemCambiaItal_Click);
            // 
            // menuItemCambiaTed
            // 
            this.menuItemCambiaTed.Index = 1;
            resources.ApplyResources(this.menuItemCambiaTed, "menuItemCambiaTed");
            this.menuItemCambiaTed.Click += new System.EventHandler(this.menuItemCambiaTed_Click);
            // 
            // toolStripButtonBooklet
            // 
            this.toolStripButtonBooklet.Image = Properties.Resources.address_book2;
            resources.ApplyResources(this.toolStripButtonBooklet, "toolStripButtonBooklet");
            this.toolStripButtonBooklet.Name = "toolStripButtonBooklet";
            this.toolStripButtonBooklet.Click += new System.EventHandler(this.toolStripButtonBooklet_Click);
            // 
            // toolStripButtonReferencePoints
            // 
            this.toolStripButtonReferencePoints.Image = Properties.Resources.contract;
            resources.ApplyResources(this.toolStripButtonReferencePoints, "toolStripButtonReferencePoints");
            this.toolStripButtonReferencePoints.Name = "toolStripButtonReferencePoints";
            this.toolStripButtonReferencePoints.Click += new System.EventHandler(this.toolStripButtonReferencePoints_Click);
            // 
            // toolStripButtonDivisionOverview
            // 
            this.toolStripButtonDivisionOverview.Image = Properties.Resources.form_yellow;
            resources.ApplyResources(this.toolStripButtonDivisionOverview, "toolStripButtonDivisionOverview");
            this.toolStripButtonDivisionOverview.Name = "toolStripButtonDivisionOverview";
            this.toolStripButtonDivisionOverview.Click += new System.EventHandler(this.toolStripButtonDivisionOverview_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonBooklet,
            this.toolStripButtonDivisionOverview,
            this.toolStripButtonReferencePoints,
            this.toolStripButtonProcessing,
            this.toolStripButton1,
            this.toolStripButton2});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripButtonProcessing
            // 
            this.toolStripButtonProcessing.Image = Properties.Resources.processing;
            resources.ApplyResources(this.toolStripButtonProcessing, "toolStripButtonProcessing");
            this.toolStripButtonProcessing.Name = "toolStripButtonProcessing";
            this.toolStripButtonProcessing.Click += new System.EventHandler(this.toolStripButtonProcessing_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton2.Image = Properties.Resources.mail1;
            resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Image = Properties.Resources.stop;
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            resources.ApplyResources(this.toolStripStatusLabel, "toolStripStatusLabel");
            // 
            // timerStatusBar
            // 
            this.timerStatusBar.Interval = 5000;
            this.timerStatusBar.Tick += new System.EventHandler(this.timerStatusBar_Tick);
            // 
            // StartForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.IsMdiContainer = true;
            this.Menu = this.mainMenu1;
            this.Name = "StartForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StartForm_FormClosing);
            this.Load += new System.EventHandler(this.StartForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
