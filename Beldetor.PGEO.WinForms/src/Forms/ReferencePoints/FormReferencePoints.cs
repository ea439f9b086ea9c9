/*
 * Lists the reference points of one cadastral municipality in a read-only grid and lets the user
 * add, edit, delete, print and refresh them. Changing the municipality combo, typing a
 * municipality code, or leaving the two number filter boxes all lead to LoadGridOfPF. That method
 * reads the filtered points from the business layer, sorts them and binds them to the grid, and
 * the grid's binding event then colours demolished points. The bound list and the last selected
 * municipality are kept in fields so Print can reuse them. Add, edit, delete and TAF import are
 * enabled only when the central Oracle database is not in use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Beldetor.PGEO.Entities;
using System.IO;
using Beldetor.PGEO.WinForms.Utilities;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.WinForms.Forms.Printing;
using Beldetor.PGEO.BusinessLogicInterface.Prints;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Beldetor.PGEO.Transversal;
using Beldetor.PGEO.Transversal.Printing;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.Base.BusinessLogic.Rules;
using System.Threading;
using Beldetor.Base.Agent.Configuration;
using System.Data.OleDb;
using Beldetor.PGEO.WinForms.Utilities;

namespace Beldetor.PGEO.WinForms.Forms.ReferencePoints
{
    public partial class FormReferencePoints : Form
    {
        #region Protected Fields

        ILibrettoBL _LibrettoBL;
        /// <summary>
        /// Resolves the ILibrettoBL agent from the "blSection" configuration on first access and
        /// caches it, so every handler in the form works against one instance.
        /// </summary>
        protected ILibrettoBL LibrettoBL
        {
            [DebuggerStepThrough]
            get
            {
                if (_LibrettoBL == null)
                    _LibrettoBL = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();
                return _LibrettoBL;
            }
        }

        #endregion Protected Fields

        #region Public Constructors

        public FormReferencePoints()
        {
            // Setting the combo's data source can raise SelectedIndexChanged and load the grid, so
            // the combo is filled last, after the controls exist and the management buttons are
            // set.
            InitializeComponent();

            ManagementEnabling(!LibrettoBL.IsCentralOracleDatabaseUsed());
            this.dataGridViewPuntiFiduciali.AutoGenerateColumns = false;
            LoadComboOfComunes();
        }

        /// <summary>
        /// Switches the add, edit and delete buttons and the TAF import menu together; the print,
        /// help and monograph menus are left as they are.
        /// </summary>
        private void ManagementEnabling(Boolean enable)
        {
            this.btnAddNew.Enabled = enable;
            this.btnDelete.Enabled = enable;
            this.btnEdit.Enabled = enable;
            this.mnuImportTAF.Enabled = enable;
        }

        #endregion Public Constructors

        #region Event Handlers

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (this.dataGridViewPuntiFiduciali.SelectedRows.Count == 0)
            {
                MessageBox.Show(Properties.Resources.SelectAReferencePointFromTheList, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The grid allows one full-row selection only, so index 0 is the single chosen point.
            PuntoFiduciale selectedPF = this.dataGridViewPuntiFiduciali.SelectedRows[0].DataBoundItem as PuntoFiduciale;
            EditReferencePoint editForm = new EditReferencePoint();
            editForm.LoadComboOfComunes(this.comboBoxComune.DataSource);
            editForm.CurrentPF = selectedPF;
            DialogResult dr = editForm.ShowDialog(this);

            if (dr == DialogResult.OK && editForm.CurrentPF != null)
            {
                // The Updated status tells the persistence call to update the existing point
                // rather than insert one.
                editForm.CurrentPF.Status = Beldetor.Base.Entities.EntityStatus.Updated;

                // Salvo le modifiche
                ValidationError validationError;
                this.LibrettoBL.PersistPuntoFiducialeTE(editForm.CurrentPF, true, out validationError);

                // Se ci sono errori di validazione li visualizzo
                if (validationError != null && validationError.HasErrors())
                {
                    // Builds the message from the validation errors through the resource manager,
                    // then both logs it and shows it.
                    String retMessage = Common.Helpers.StringUtils.GetFormatedString("Errors found on save point", validationError, Properties.Resources.ResourceManager);
                    Logger.Write(retMessage);
                    MessageBox.Show(retMessage, Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                    MessageBox.Show(Properties.Resources.SaveSuccessful);

            }

            // The dialog is closed and disposed whatever the user chose.
            editForm.Close();
            editForm.Dispose();

            // Only the edited row is recoloured, without reloading the grid: Coral when the point
            // has a demolition date, as in DataBindingComplete, otherwise back to the grid default
            // so a removed date also clears the colour.
            if (selectedPF.DataDemolizione != null)
                this.dataGridViewPuntiFiduciali.SelectedRows[0].DefaultCellStyle.BackColor = Color.Coral;
            else
                this.dataGridViewPuntiFiduciali.SelectedRows[0].DefaultCellStyle.BackColor = this.dataGridViewPuntiFiduciali.DefaultCellStyle.BackColor;

            selectedPF = null;
        }

        /// <summary>
        /// Passing a null CurrentPF opens the dialog for a new point; on OK the point is saved with
        /// status New and origin UTERapportoPostel, and the grid is reloaded even after Cancel.
        /// </summary>
        private void btnAddNew_Click(object sender, EventArgs e)
        {
            EditReferencePoint editForm = new EditReferencePoint();
            editForm.LoadComboOfComunes(this.comboBoxComune.DataSource);
            editForm.CurrentPF = null;
            DialogResult dr = editForm.ShowDialog(this);

            if (dr == DialogResult.OK && editForm.CurrentPF != null)
            {
                editForm.CurrentPF.Status = Beldetor.Base.Entities.EntityStatus.New;
                editForm.CurrentPF.OrigineDato = PuntoFiduciale.Origine.UTERapportoPostel;

                // Salvo le modifiche
                ValidationError validationError;
                this.LibrettoBL.PersistPuntoFiducialeTE(editForm.CurrentPF, true, out validationError);

                // Se ci sono errori di validazione li visualizzo
                if (validationError != null && validationError.HasErrors())
                {
                    String retMessage = Common.Helpers.StringUtils.GetFormatedString("Errors found on save point", validationError, Properties.Resources.ResourceManager);
                    Logger.Write(retMessage);
                    MessageBox.Show(retMessage, Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                    MessageBox.Show(Properties.Resources.SaveSuccessful);
            }

            editForm.Close();
            editForm.Dispose();

            LoadGridOfPF();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (this.dataGridViewPuntiFiduciali.SelectedRows.Count == 0)
            {
                MessageBox.Show(Properties.Resources.SelectAReferencePointFromTheList, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            PuntoFiduciale selectedPF = this.dataGridViewPuntiFiduciali.SelectedRows[0].DataBoundItem as PuntoFiduciale;
            if (MessageBox.Show(String.Format(Properties.Resources.AreYouSureToDeleteTheReferencePoint0, selectedPF.Name), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                try
                {
                    // The point is deleted through the connection matching its origin: TAF points
                    // through TRAFFICATO, every other origin through ORACLE.
                    switch (selectedPF.OrigineDato)
                    {
                        case PuntoFiduciale.Origine.TAF:
                            this.LibrettoBL.DeletePuntoFiduciale(selectedPF.Id, ConnectionString.TRAFFICATO);
                            break;
                        case PuntoFiduciale.Origine.UTERapportoPostel:
                        default:
                            this.LibrettoBL.DeletePuntoFiduciale(selectedPF.Id, ConnectionString.ORACLE);
                            break;
                    }
                    MessageBox.Show(Properties.Resources.OperationCorrectlyCompleted, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception)
                {
                    // Any failure is reduced to a generic message; the grid is still reloaded
                    // below, so it shows whatever the database holds afterwards.
                    MessageBox.Show(Properties.Resources.AnErrorOccurredDuringTheOperation, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            selectedPF = null;
            LoadGridOfPF();
        }

        private void menuItemImport_Click(object sender, EventArgs e)
        {
            new ImportMonografie().ShowDialog();
        }

        private void menuItemCompose_Click(object sender, EventArgs e)
        {
            new ExportMonografie().ShowDialog();
        }

        private void LoadComboOfComunes()
        {
            BlSortingSetReadAllComuniCatastali sortingSet = BlSortingSetReadAllComuniCatastali.None;
            // German UI culture requests German sorting of the municipalities; every other culture
            // leaves the order unsorted by this option.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "de")
                sortingSet = BlSortingSetReadAllComuniCatastali.German;

            comboBoxComune.DataSource = this.LibrettoBL.ReadAllComuniCatastali(sortingSet);
            // The displayed name property is chosen by appending the current UI culture's
            // two-letter name to "Denominazione", so the list shows the name in the user's
            // language.
            comboBoxComune.DisplayMember = "Denominazione" + Common.Helpers.Localization.GetCurrentUICultureTwoLetterISOLanguageName();
            comboBoxComune.ValueMember = "Id";
            comboBoxComune.MaxDropDownItems = 40;
        }

        /// <summary>
        /// When a local database is used and the TAF file at the startup-relative settings path is
        /// missing, the TAF update is offered first; it asks the user and reloads the grid only on
        /// Yes.
        /// </summary>
        private void comboBoxComune_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Setto il path del taf
            string tafDbPath = string.Empty;
            tafDbPath = Path.Combine(Application.StartupPath, Properties.Settings.Default.TAFAccessPath);

            //Controllo se file taf esiste, altrimenti lo creo
            if (!LibrettoBL.IsCentralOracleDatabaseUsed() && !File.Exists(tafDbPath))
            {
                //Creo il file
                menuItem3_Click(sender, e);
            }

            LoadGridOfPF();
        }

        private void LoadGridOfPF()
        {
            // Old error marks are cleared first, because the converters below and the
            // missing-municipality check set them again as needed.
            this.errorProvider.SetError(comboBoxComune, "");
            this.errorProvider.SetError(textBoxPF, "");
            this.errorProvider.SetError(textBoxCentinaia, "");

            long totalRecord = 0;

            long? comuneCatastaleId = null;

            if (this.comboBoxComune.SelectedItem != null && this.comboBoxComune.SelectedIndex >= 0)
            {
                lastLoadedComune = (ComuneCatastale)this.comboBoxComune.SelectedItem;

                // The TextChanged handler is detached while the code box is filled, so writing the
                // Id does not make txtCodiceComune_TextChanged reselect the combo and re-enter
                // this method.
                this.txtCodiceComune.TextChanged -= new EventHandler(txtCodiceComune_TextChanged);
                if (lastLoadedComune != null)
                {
                    this.txtCodiceComune.Text = lastLoadedComune.Id.ToString();
                    comuneCatastaleId = lastLoadedComune.Id;
                }
                else
                {
                    this.txtCodiceComune.Text = string.Empty;
                }
                this.txtCodiceComune.TextChanged += new EventHandler(txtCodiceComune_TextChanged);
            }

            int? PF = null;
            if (!string.IsNullOrEmpty(textBoxPF.Text))
            {
                // The converter gets int.MinValue as its fallback; a result equal to it is treated
                // as no PF filter, so the search then runs without that condition.
                PF = DataTypeConverterFrontend.ConvertToInt32(this.errorProvider, textBoxPF, int.MinValue);
                if (PF == int.MinValue)
                    PF = null;
            }
            short? Centinaia = null;

            if (!string.IsNullOrEmpty(textBoxCentinaia.Text))
            {
                Centinaia = DataTypeConverterFrontend.ConvertToShort(this.errorProvider, textBoxCentinaia, short.MinValue);
                // The nullable short is widened to int? for the comparison with the short.MinValue
                // fallback, which again means no hundreds filter.
                if (((int?)Centinaia) == short.MinValue)
                    Centinaia = null;
            }

            // Without a selected municipality no query runs, the grid keeps its previous rows and
            // the combo shows the select-a-location error.
            if (comuneCatastaleId != null)
            {
                if (LibrettoBL.IsCentralOracleDatabaseUsed())
                {
                    // The central Oracle database is read with ReadPuntiFiducialiByFilter, the
                    // local one with the TE variant; the total count they return is not used here.
                    dataSourceListPoints = LibrettoBL.ReadPuntiFiducialiByFilter(Centinaia ?? null, comuneCatastaleId, PF, null, null, null, out totalRecord);
                }
                else
                {
                    dataSourceListPoints = LibrettoBL.ReadPuntiFiducialiByFilterTE(Centinaia ?? null, comuneCatastaleId, PF, null, null, null, out totalRecord);
                }
                ((List<PuntoFiduciale>)this.dataSourceListPoints).Sort();
                // The sort needs the list to be a List<PuntoFiduciale> and uses the entity's
                // default ordering; binding then raises DataBindingComplete, which colours
                // demolished rows.
                this.dataGridViewPuntiFiduciali.DataSource = this.dataSourceListPoints;
            }
            else
            {
                this.errorProvider.SetError(comboBoxComune, Properties.Resources.PleaseSelectALocation);
            }
        }

        private void textBoxCentinaia_Validated(object sender, EventArgs e)
        {
            // Reloads once focus leaves the box and validation has passed, so the hundreds filter
            // applies to the grid without a separate search button.
            LoadGridOfPF();
        }

        private void textBoxPF_Validated(object sender, EventArgs e)
        {
            LoadGridOfPF();
        }

        private void menuItem4_Click(Object sender, EventArgs e)
        {
            this.Print();
        }

        /// <summary>
        /// Set by LoadGridOfPF and read by Print, so printing covers exactly the rows of the last
        /// successful load.
        /// </summary>
        private IList<PuntoFiduciale> dataSourceListPoints;
        private ComuneCatastale lastLoadedComune;
        #endregion Event Handlers

        #region Private Helper Methods

        private void Print()
        {
            // Nothing is printed when no load has run or the last one found no points.
            if (dataSourceListPoints == null || dataSourceListPoints.Count == 0)
            {
                //Messagebox: Non ci sono punti fiduciali
                MessageBox.Show(Properties.Resources.NoPointsFound, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            ReportPrintData reportHeaderInfo = ObjectConverter.GetReportPrintDataHeader(lastLoadedComune);
            // The report filter is the Id of the municipality whose points were last loaded.
            reportHeaderInfo.Filter = (lastLoadedComune.Id).ToString();

            IPrintManager printManager = BlAgentConfigurationSection.GetAgent("blSection").Get<IPrintManager>();
            string error = null;
            // The print manager returns the path of the produced document, or an empty result with
            // the reason in error.
            string result = printManager.Print(ReportType.PuntiFiduciali, dataSourceListPoints, reportHeaderInfo, reportHeaderInfo.Province, out error, null, null, true);
            if (!string.IsNullOrEmpty(result))
            {
                // Mono opens no documents itself: on Unix the shell's opener is xdg-open.
                if (Environment.OSVersion.Platform == PlatformID.Unix) Process.Start("xdg-open", "\"" + result + "\""); else
                Process.Start(result);
            }
            else
            {
                MessageBox.Show(error, Properties.Resources.MessageBoxCaptionError);
            }
        }

        #endregion Private Helper Methods

		private void menuItem3_Click(object sender, EventArgs e)
		{
            // The update runs only after the user confirms; the MDI parent is disabled while
            // StartUpdate runs and enabled again once it returns, then the grid is reloaded.
            if (MessageBox.Show(Properties.Resources.TafUpdateQuestion, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
                UpdateTaf updateForm = new UpdateTaf(LibrettoBL);
                updateForm.Show(this);

                if (this.MdiParent != null)
                    this.MdiParent.Enabled = false;

                updateForm.StartUpdate();

                if (this.MdiParent != null)
                    this.MdiParent.Enabled = true;

                LoadGridOfPF();
			}            
		}

        private void txtCodiceComune_TextChanged(object sender, EventArgs e)
        {
            // Assigning the trimmed text raises TextChanged again when trimming changed it; the
            // second pass sees the same text and repeats the lookup.
            this.txtCodiceComune.Text = this.txtCodiceComune.Text.Trim();

            if (this.txtCodiceComune.Text != string.Empty)
            {
                if (this.comboBoxComune.DataSource != null)
                {
                    // Linear search comparing each Id's string form with the text; for example "
                    // 123 " becomes "123" and selects the municipality with Id 123.
                    foreach (ComuneCatastale comune in (List<ComuneCatastale>)(this.comboBoxComune.DataSource))
                    {
                        if (comune.Id.ToString() == this.txtCodiceComune.Text)
                        {
                            this.comboBoxComune.SelectedValue = comune.Id;
                            return;
                        }
                    }
                }
            }

            // An empty or unknown code clears the selection, so the grid reload that follows shows
            // the select-a-location error.
            this.comboBoxComune.SelectedIndex = -1;
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // The help topic is looked up by this form's full type name.
            HelpUtils.ShowHelpTopic((Form)this, this.GetType().ToString());
        }

        /// <summary>
        /// Colours each demolished point Coral after every binding; other rows keep the default
        /// style because rebinding recreates the rows.
        /// </summary>
        private void dataGridViewPuntiFiduciali_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            foreach (DataGridViewRow row in dataGridViewPuntiFiduciali.Rows)
            {
                PuntoFiduciale pf = row.DataBoundItem as PuntoFiduciale;
                if (pf != null)
                {
                    if (pf.DataDemolizione != null)
                        row.DefaultCellStyle.BackColor = Color.Coral;
                }
            }
        }
    }

   
}
