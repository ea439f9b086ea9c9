namespace Beldetor.PGEO.WinForms.Forms.Options
{
    partial class RecordsExportForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        // NOTA: il metodo che segue è richiesto da Progettazione Windows Form

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordsExportForm));
            this.globalStatusStrip = new System.Windows.Forms.StatusStrip();
            this.progressBarCopy = new System.Windows.Forms.ToolStripProgressBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonExport = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.panel5 = new System.Windows.Forms.Panel();
            this.dataGridViewBookletsToCopy = new System.Windows.Forms.DataGridView();
            this.localStatusStrip = new System.Windows.Forms.StatusStrip();
            this.localLibrettiCountLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.remoteBookletsGridOwningPanel = new System.Windows.Forms.Panel();
            this.dataGridViewExistingBooklets = new System.Windows.Forms.DataGridView();
            this.remoteStatusStrip = new System.Windows.Forms.StatusStrip();
            this.remoteLibrettiCountLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.remoteFilterControlOwningPanel = new System.Windows.Forms.Panel();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.conflictsGridOwningPanel = new System.Windows.Forms.Panel();
            this.conflictsStatusStrip = new System.Windows.Forms.StatusStrip();
            this.conflictsCountLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.conflictsStatusStripTextLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.conflictsStatusStripTextLabelLocal = new System.Windows.Forms.ToolStripStatusLabel();
            this.conflictsStatusStripTextLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.conflictsStatusStripTextLabelRemote = new System.Windows.Forms.ToolStripStatusLabel();
            this.conflictsStatusStripTextLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.dataGridViewConflicts = new System.Windows.Forms.DataGridView();
            this.conflictsFilterOwningPanel = new System.Windows.Forms.Panel();
            this.backgroundWorkerCopyRecords = new System.ComponentModel.BackgroundWorker();
            this.bookletsToCopyImportColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.bookletsToCopyYearColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bookletsToCopyProtocolColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bookletsToCopyComCatId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bookletsToCopyComCat = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bookletsToCopyTechnicColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.existingBookletYearColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.existingBookletProtocolColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.existingBookletComCatColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bookletsRemoteComCatName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.existingBookletTechnicColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.existingBookletsOverwriteColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewComCatNameLocalColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewConflictsYearRemoteColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewConflictsProtocolRemoteColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewComCatRemoteColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewComCatNameRemoteColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTechnicRemoteColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.librettiLocaliFilterBookletsControl = new Beldetor.PGEO.WinForms.Forms.Options.FilterBookletsControl();
            this.librettiRemotiFilterBookletsControl = new Beldetor.PGEO.WinForms.Forms.Options.FilterBookletsControl();
            this.conflittiFilterBookletsControl = new Beldetor.PGEO.WinForms.Forms.Options.FilterBookletsControl();
            this.globalStatusStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewBookletsToCopy)).BeginInit();
            this.localStatusStrip.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.remoteBookletsGridOwningPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewExistingBooklets)).BeginInit();
            this.remoteStatusStrip.SuspendLayout();
            this.remoteFilterControlOwningPanel.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.conflictsGridOwningPanel.SuspendLayout();
            this.conflictsStatusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewConflicts)).BeginInit();
            this.conflictsFilterOwningPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // globalStatusStrip
            // 
            resources.ApplyResources(this.globalStatusStrip, "globalStatusStrip");
            this.globalStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBarCopy});
            this.globalStatusStrip.Name = "globalStatusStrip";
            // 
            // progressBarCopy
            // 
            resources.ApplyResources(this.progressBarCopy, "progressBarCopy");
            this.progressBarCopy.Minimum = 1;
            this.progressBarCopy.Name = "progressBarCopy";
            this.progressBarCopy.Step = 1;
            this.progressBarCopy.Value = 1;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.buttonClose);
            this.panel1.Controls.Add(this.buttonExport);
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Name = "panel1";
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonExport
            // 
            resources.ApplyResources(this.buttonExport, "buttonExport");
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.UseVisualStyleBackColor = true;
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Controls.Add(this.panel5);
            this.tabPage1.Controls.Add(this.localStatusStrip);
            this.tabPage1.Controls.Add(this.panel2);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Controls.Add(this.dataGridViewBookletsToCopy);
            this.panel5.Name = "panel5";
            // 
            // dataGridViewBookletsToCopy
            // 
            resources.ApplyResources(this.dataGridViewBookletsToCopy, "dataGridViewBookletsToCopy");
            this.dataGridViewBookletsToCopy.AllowUserToAddRows = false;
            this.dataGridViewBookletsToCopy.AllowUserToDeleteRows = false;
            this.dataGridViewBookletsToCopy.AllowUserToOrderColumns = true;
            this.dataGridViewBookletsToCopy.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewBookletsToCopy.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.bookletsToCopyImportColumn,
            this.bookletsToCopyYearColumn,
            this.bookletsToCopyProtocolColumn,
            this.bookletsToCopyComCatId,
            this.bookletsToCopyComCat,
            this.bookletsToCopyTechnicColumn});
            this.dataGridViewBookletsToCopy.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridViewBookletsToCopy.Name = "dataGridViewBookletsToCopy";
            this.dataGridViewBookletsToCopy.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewBookletsToCopy.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridViewBookletsToCopy_MouseDown);
            this.dataGridViewBookletsToCopy.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGridViewBookletsToCopy_MouseUp);
            // 
            // localStatusStrip
            // 
            resources.ApplyResources(this.localStatusStrip, "localStatusStrip");
            this.localStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.localLibrettiCountLabel});
            this.localStatusStrip.Name = "localStatusStrip";
            this.localStatusStrip.SizingGrip = false;
            // 
            // localLibrettiCountLabel
            // 
            resources.ApplyResources(this.localLibrettiCountLabel, "localLibrettiCountLabel");
            this.localLibrettiCountLabel.Name = "localLibrettiCountLabel";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.librettiLocaliFilterBookletsControl);
            this.panel2.Name = "panel2";
            // 
            // tabPage2
            // 
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Controls.Add(this.remoteBookletsGridOwningPanel);
            this.tabPage2.Controls.Add(this.remoteStatusStrip);
            this.tabPage2.Controls.Add(this.remoteFilterControlOwningPanel);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // remoteBookletsGridOwningPanel
            // 
            resources.ApplyResources(this.remoteBookletsGridOwningPanel, "remoteBookletsGridOwningPanel");
            this.remoteBookletsGridOwningPanel.Controls.Add(this.dataGridViewExistingBooklets);
            this.remoteBookletsGridOwningPanel.Name = "remoteBookletsGridOwningPanel";
            // 
            // dataGridViewExistingBooklets
            // 
            resources.ApplyResources(this.dataGridViewExistingBooklets, "dataGridViewExistingBooklets");
            this.dataGridViewExistingBooklets.AllowUserToAddRows = false;
            this.dataGridViewExistingBooklets.AllowUserToDeleteRows = false;
            this.dataGridViewExistingBooklets.AllowUserToOrderColumns = true;
            this.dataGridViewExistingBooklets.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewExistingBooklets.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.existingBookletYearColumn,
            this.existingBookletProtocolColumn,
            this.existingBookletComCatColumn,
            this.bookletsRemoteComCatName,
            this.existingBookletTechnicColumn});
            this.dataGridViewExistingBooklets.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridViewExistingBooklets.Name = "dataGridViewExistingBooklets";
            // 
            // remoteStatusStrip
            // 
            resources.ApplyResources(this.remoteStatusStrip, "remoteStatusStrip");
            this.remoteStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.remoteLibrettiCountLabel});
            this.remoteStatusStrip.Name = "remoteStatusStrip";
            this.remoteStatusStrip.SizingGrip = false;
            // 
            // remoteLibrettiCountLabel
            // 
            resources.ApplyResources(this.remoteLibrettiCountLabel, "remoteLibrettiCountLabel");
            this.remoteLibrettiCountLabel.Name = "remoteLibrettiCountLabel";
            // 
            // remoteFilterControlOwningPanel
            // 
            resources.ApplyResources(this.remoteFilterControlOwningPanel, "remoteFilterControlOwningPanel");
            this.remoteFilterControlOwningPanel.Controls.Add(this.librettiRemotiFilterBookletsControl);
            this.remoteFilterControlOwningPanel.Name = "remoteFilterControlOwningPanel";
            // 
            // tabPage3
            // 
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Controls.Add(this.conflictsGridOwningPanel);
            this.tabPage3.Controls.Add(this.conflictsFilterOwningPanel);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // conflictsGridOwningPanel
            // 
            resources.ApplyResources(this.conflictsGridOwningPanel, "conflictsGridOwningPanel");
            this.conflictsGridOwningPanel.Controls.Add(this.conflictsStatusStrip);
            this.conflictsGridOwningPanel.Controls.Add(this.dataGridViewConflicts);
            this.conflictsGridOwningPanel.Name = "conflictsGridOwningPanel";
            // 
            // conflictsStatusStrip
            // 
            resources.ApplyResources(this.conflictsStatusStrip, "conflictsStatusStrip");
            this.conflictsStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.conflictsCountLabel,
            this.conflictsStatusStripTextLabel1,
            this.conflictsStatusStripTextLabelLocal,
            this.conflictsStatusStripTextLabel2,
            this.conflictsStatusStripTextLabelRemote,
            this.conflictsStatusStripTextLabel3});
            this.conflictsStatusStrip.Name = "conflictsStatusStrip";
            this.conflictsStatusStrip.SizingGrip = false;
            // 
            // conflictsCountLabel
            // 
            resources.ApplyResources(this.conflictsCountLabel, "conflictsCountLabel");
            this.conflictsCountLabel.Name = "conflictsCountLabel";
            // 
            // conflictsStatusStripTextLabel1
            // 
            resources.ApplyResources(this.conflictsStatusStripTextLabel1, "conflictsStatusStripTextLabel1");
            this.conflictsStatusStripTextLabel1.Name = "conflictsStatusStripTextLabel1";
            // 
            // conflictsStatusStripTextLabelLocal
            // 
            resources.ApplyResources(this.conflictsStatusStripTextLabelLocal, "conflictsStatusStripTextLabelLocal");
            this.conflictsStatusStripTextLabelLocal.ForeColor = System.Drawing.Color.Blue;
            this.conflictsStatusStripTextLabelLocal.Name = "conflictsStatusStripTextLabelLocal";
            // 
            // conflictsStatusStripTextLabel2
            // 
            resources.ApplyResources(this.conflictsStatusStripTextLabel2, "conflictsStatusStripTextLabel2");
            this.conflictsStatusStripTextLabel2.Name = "conflictsStatusStripTextLabel2";
            // 
            // conflictsStatusStripTextLabelRemote
            // 
            resources.ApplyResources(this.conflictsStatusStripTextLabelRemote, "conflictsStatusStripTextLabelRemote");
            this.conflictsStatusStripTextLabelRemote.ForeColor = System.Drawing.Color.DarkGreen;
            this.conflictsStatusStripTextLabelRemote.Name = "conflictsStatusStripTextLabelRemote";
            // 
            // conflictsStatusStripTextLabel3
            // 
            resources.ApplyResources(this.conflictsStatusStripTextLabel3, "conflictsStatusStripTextLabel3");
            this.conflictsStatusStripTextLabel3.Name = "conflictsStatusStripTextLabel3";
            // 
            // dataGridViewConflicts
            // 
            resources.ApplyResources(this.dataGridViewConflicts, "dataGridViewConflicts");
            this.dataGridViewConflicts.AllowUserToAddRows = false;
            this.dataGridViewConflicts.AllowUserToDeleteRows = false;
            this.dataGridViewConflicts.AllowUserToOrderColumns = true;
            this.dataGridViewConflicts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewConflicts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.existingBookletsOverwriteColumn,
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewComCatNameLocalColumn,
            this.dataGridViewTextBoxColumn4,
            this.dataGridViewConflictsYearRemoteColumn,
            this.dataGridViewConflictsProtocolRemoteColumn,
            this.dataGridViewComCatRemoteColumn,
            this.dataGridViewComCatNameRemoteColumn,
            this.dataGridViewTechnicRemoteColumn});
            this.dataGridViewConflicts.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridViewConflicts.Name = "dataGridViewConflicts";
            this.dataGridViewConflicts.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewConflicts.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewConflicts_CellValueChanged);
            this.dataGridViewConflicts.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridViewConflicts_MouseDown);
            this.dataGridViewConflicts.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGridViewConflicts_MouseUp);
            // 
            // conflictsFilterOwningPanel
            // 
            resources.ApplyResources(this.conflictsFilterOwningPanel, "conflictsFilterOwningPanel");
            this.conflictsFilterOwningPanel.Controls.Add(this.conflittiFilterBookletsControl);
            this.conflictsFilterOwningPanel.Name = "conflictsFilterOwningPanel";
            // 
            // backgroundWorkerCopyRecords
            // 
            this.backgroundWorkerCopyRecords.WorkerReportsProgress = true;
            this.backgroundWorkerCopyRecords.WorkerSupportsCancellation = true;
            this.backgroundWorkerCopyRecords.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerCopyRecords_DoWork);
            this.backgroundWorkerCopyRecords.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerCopyRecords_ProgressChanged);
            this.backgroundWorkerCopyRecords.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerCopyRecords_RunWorkerCompleted);
            // 
            // bookletsToCopyImportColumn
            // 
            this.bookletsToCopyImportColumn.DataPropertyName = "Export";
            resources.ApplyResources(this.bookletsToCopyImportColumn, "bookletsToCopyImportColumn");
            this.bookletsToCopyImportColumn.Name = "bookletsToCopyImportColumn";
            // 
            // bookletsToCopyYearColumn
            // 
            this.bookletsToCopyYearColumn.DataPropertyName = "YearLocal";
            resources.ApplyResources(this.bookletsToCopyYearColumn, "bookletsToCopyYearColumn");
            this.bookletsToCopyYearColumn.Name = "bookletsToCopyYearColumn";
            this.bookletsToCopyYearColumn.ReadOnly = true;
            this.bookletsToCopyYearColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // bookletsToCopyProtocolColumn
            // 
            this.bookletsToCopyProtocolColumn.DataPropertyName = "ProtocolLocal";
            resources.ApplyResources(this.bookletsToCopyProtocolColumn, "bookletsToCopyProtocolColumn");
            this.bookletsToCopyProtocolColumn.Name = "bookletsToCopyProtocolColumn";
            this.bookletsToCopyProtocolColumn.ReadOnly = true;
            this.bookletsToCopyProtocolColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // bookletsToCopyComCatId
            // 
            this.bookletsToCopyComCatId.DataPropertyName = "ComCatLocal";
            resources.ApplyResources(this.bookletsToCopyComCatId, "bookletsToCopyComCatId");
            this.bookletsToCopyComCatId.Name = "bookletsToCopyComCatId";
            this.bookletsToCopyComCatId.ReadOnly = true;
            // 
            // bookletsToCopyComCat
            // 
            this.bookletsToCopyComCat.DataPropertyName = "ComCatNameLocal";
            resources.ApplyResources(this.bookletsToCopyComCat, "bookletsToCopyComCat");
            this.bookletsToCopyComCat.Name = "bookletsToCopyComCat";
            this.bookletsToCopyComCat.ReadOnly = true;
            // 
            // bookletsToCopyTechnicColumn
            // 
            this.bookletsToCopyTechnicColumn.DataPropertyName = "TechnicLocal";
            resources.ApplyResources(this.bookletsToCopyTechnicColumn, "bookletsToCopyTechnicColumn");
            this.bookletsToCopyTechnicColumn.Name = "bookletsToCopyTechnicColumn";
            this.bookletsToCopyTechnicColumn.ReadOnly = true;
            // 
            // existingBookletYearColumn
            // 
            this.existingBookletYearColumn.DataPropertyName = "YearRemote";
            resources.ApplyResources(this.existingBookletYearColumn, "existingBookletYearColumn");
            this.existingBookletYearColumn.Name = "existingBookletYearColumn";
            this.existingBookletYearColumn.ReadOnly = true;
            // 
            // existingBookletProtocolColumn
            // 
            this.existingBookletProtocolColumn.DataPropertyName = "ProtocolRemote";
            resources.ApplyResources(this.existingBookletProtocolColumn, "existingBookletProtocolColumn");
            this.existingBookletProtocolColumn.Name = "existingBookletProtocolColumn";
            this.existingBookletProtocolColumn.ReadOnly = true;
            // 
            // existingBookletComCatColumn
            // 
            this.existingBookletComCatColumn.DataPropertyName = "ComCatRemote";
            resources.ApplyResources(this.existingBookletComCatColumn, "existingBookletComCatColumn");
            this.existingBookletComCatColumn.Name = "existingBookletComCatColumn";
            this.existingBookletComCatColumn.ReadOnly = true;
            // 
            // bookletsRemoteComCatName
            // 
            this.bookletsRemoteComCatName.DataPropertyName = "ComCatNameRemote";
            resources.ApplyResources(this.bookletsRemoteComCatName, "bookletsRemoteComCatName");
            this.bookletsRemoteComCatName.Name = "bookletsRemoteComCatName";
            this.bookletsRemoteComCatName.ReadOnly = true;
            // 
            // existingBookletTechnicColumn
            // 
            this.existingBookletTechnicColumn.DataPropertyName = "TechnicRemote";
            resources.ApplyResources(this.existingBookletTechnicColumn, "existingBookletTechnicColumn");
            this.existingBookletTechnicColumn.Name = "existingBookletTechnicColumn";
            this.existingBookletTechnicColumn.ReadOnly = true;
            // 
            // existingBookletsOverwriteColumn
            // 
            this.existingBookletsOverwriteColumn.DataPropertyName = "Export";
            this.existingBookletsOverwriteColumn.DividerWidth = 5;
            this.existingBookletsOverwriteColumn.Frozen = true;
            resources.ApplyResources(this.existingBookletsOverwriteColumn, "existingBookletsOverwriteColumn");
            this.existingBookletsOverwriteColumn.Name = "existingBookletsOverwriteColumn";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "YearLocal";
            this.dataGridViewTextBoxColumn1.Frozen = true;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "ProtocolLocal";
            this.dataGridViewTextBoxColumn2.Frozen = true;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "ComCatLocal";
            this.dataGridViewTextBoxColumn3.Frozen = true;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // dataGridViewComCatNameLocalColumn
            // 
            this.dataGridViewComCatNameLocalColumn.DataPropertyName = "ComCatNameLocal";
            this.dataGridViewComCatNameLocalColumn.Frozen = true;
            resources.ApplyResources(this.dataGridViewComCatNameLocalColumn, "dataGridViewComCatNameLocalColumn");
            this.dataGridViewComCatNameLocalColumn.Name = "dataGridViewComCatNameLocalColumn";
            this.dataGridViewComCatNameLocalColumn.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "TechnicLocal";
            this.dataGridViewTextBoxColumn4.DividerWidth = 5;
            this.dataGridViewTextBoxColumn4.Frozen = true;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // dataGridViewConflictsYearRemoteColumn
            // 
            this.dataGridViewConflictsYearRemoteColumn.DataPropertyName = "YearRemote";
            this.dataGridViewConflictsYearRemoteColumn.Frozen = true;
            resources.ApplyResources(this.dataGridViewConflictsYearRemoteColumn, "dataGridViewConflictsYearRemoteColumn");
            this.dataGridViewConflictsYearRemoteColumn.Name = "dataGridViewConflictsYearRemoteColumn";
            this.dataGridViewConflictsYearRemoteColumn.ReadOnly = true;
            // 
            // dataGridViewConflictsProtocolRemoteColumn
            // 
            this.dataGridViewConflictsProtocolRemoteColumn.DataPropertyName = "ProtocolRemote";
            this.dataGridViewConflictsProtocolRemoteColumn.Frozen = true;
            resources.ApplyResources(this.dataGridViewConflictsProtocolRemoteColumn, "dataGridViewConflictsProtocolRemoteColumn");
            this.dataGridViewConflictsProtocolRemoteColumn.Name = "dataGridViewConflictsProtocolRemoteColumn";
            this.dataGridViewConflictsProtocolRemoteColumn.ReadOnly = true;
            // 
            // dataGridViewComCatRemoteColumn
            // 
            this.dataGridViewComCatRemoteColumn.DataPropertyName = "ComCatRemote";
            this.dataGridViewComCatRemoteColumn.Frozen = true;
            resources.ApplyResources(this.dataGridViewComCatRemoteColumn, "dataGridViewComCatRemoteColumn");
            this.dataGridViewComCatRemoteColumn.Name = "dataGridViewComCatRemoteColumn";
            this.dataGridViewComCatRemoteColumn.ReadOnly = true;
            // 
            // dataGridViewComCatNameRemoteColumn
            // 
            this.dataGridViewComCatNameRemoteColumn.DataPropertyName = "ComCatNameRemote";
            this.dataGridViewComCatNameRemoteColumn.Frozen = true;
            resources.ApplyResources(this.dataGridViewComCatNameRemoteColumn, "dataGridViewComCatNameRemoteColumn");
            this.dataGridViewComCatNameRemoteColumn.Name = "dataGridViewComCatNameRemoteColumn";
            this.dataGridViewComCatNameRemoteColumn.ReadOnly = true;
            // 
            // dataGridViewTechnicRemoteColumn
            // 
            this.dataGridViewTechnicRemoteColumn.DataPropertyName = "TechnicRemote";
            resources.ApplyResources(this.dataGridViewTechnicRemoteColumn, "dataGridViewTechnicRemoteColumn");
            this.dataGridViewTechnicRemoteColumn.Name = "dataGridViewTechnicRemoteColumn";
            this.dataGridViewTechnicRemoteColumn.ReadOnly = true;
            // 
            // librettiLocaliFilterBookletsControl
            // 
            resources.ApplyResources(this.librettiLocaliFilterBookletsControl, "librettiLocaliFilterBookletsControl");
            this.librettiLocaliFilterBookletsControl.Name = "librettiLocaliFilterBookletsControl";
            this.librettiLocaliFilterBookletsControl.RefreshLibrettiRequested += new Beldetor.PGEO.WinForms.Forms.Options.FilterBookletsControl.RefreshLibrettiRequestedDelegate(this.librettiLocaliFilterBookletsControl_OnRefreshLibrettiRequested);
            // 
            // librettiRemotiFilterBookletsControl
            // 
            resources.ApplyResources(this.librettiRemotiFilterBookletsControl, "librettiRemotiFilterBookletsControl");
            this.librettiRemotiFilterBookletsControl.Name = "librettiRemotiFilterBookletsControl";
            this.librettiRemotiFilterBookletsControl.RefreshLibrettiRequested += new Beldetor.PGEO.WinForms.Forms.Options.FilterBookletsControl.RefreshLibrettiRequestedDelegate(this.librettiRemotiFilterBookletsControl_RefreshLibrettiRequested);
            // 
            // conflittiFilterBookletsControl
            // 
            resources.ApplyResources(this.conflittiFilterBookletsControl, "conflittiFilterBookletsControl");
            this.conflittiFilterBookletsControl.Name = "conflittiFilterBookletsControl";
            this.conflittiFilterBookletsControl.RefreshLibrettiRequested += new Beldetor.PGEO.WinForms.Forms.Options.FilterBookletsControl.RefreshLibrettiRequestedDelegate(this.conflittiFilterBookletsControl_RefreshLibrettiRequested);
            // 
            // RecordsExportForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.globalStatusStrip);
            this.Name = "RecordsExportForm";
            this.Load += new System.EventHandler(this.RecordsCopyForm_Load);
            this.globalStatusStrip.ResumeLayout(false);
            this.globalStatusStrip.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.panel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewBookletsToCopy)).EndInit();
            this.localStatusStrip.ResumeLayout(false);
            this.localStatusStrip.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.remoteBookletsGridOwningPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewExistingBooklets)).EndInit();
            this.remoteStatusStrip.ResumeLayout(false);
            this.remoteStatusStrip.PerformLayout();
            this.remoteFilterControlOwningPanel.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.conflictsGridOwningPanel.ResumeLayout(false);
            this.conflictsGridOwningPanel.PerformLayout();
            this.conflictsStatusStrip.ResumeLayout(false);
            this.conflictsStatusStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewConflicts)).EndInit();
            this.conflictsFilterOwningPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private System.Windows.Forms.StatusStrip globalStatusStrip;
        private System.Windows.Forms.ToolStripProgressBar progressBarCopy;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonExport;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.DataGridView dataGridViewBookletsToCopy;
        private System.Windows.Forms.Panel remoteFilterControlOwningPanel;
        private System.Windows.Forms.DataGridView dataGridViewExistingBooklets;
        private System.Windows.Forms.Panel conflictsFilterOwningPanel;
        private System.Windows.Forms.DataGridView dataGridViewConflicts;
        private FilterBookletsControl librettiLocaliFilterBookletsControl;
        private FilterBookletsControl librettiRemotiFilterBookletsControl;
        private FilterBookletsControl conflittiFilterBookletsControl;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.StatusStrip localStatusStrip;
        private System.Windows.Forms.ToolStripStatusLabel localLibrettiCountLabel;
        private System.Windows.Forms.StatusStrip remoteStatusStrip;
        private System.Windows.Forms.ToolStripStatusLabel remoteLibrettiCountLabel;
        private System.ComponentModel.BackgroundWorker backgroundWorkerCopyRecords;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel remoteBookletsGridOwningPanel;
        private System.Windows.Forms.Panel conflictsGridOwningPanel;
        private System.Windows.Forms.StatusStrip conflictsStatusStrip;
        private System.Windows.Forms.ToolStripStatusLabel conflictsCountLabel;
        private System.Windows.Forms.ToolStripStatusLabel conflictsStatusStripTextLabel1;
        private System.Windows.Forms.ToolStripStatusLabel conflictsStatusStripTextLabelLocal;
        private System.Windows.Forms.ToolStripStatusLabel conflictsStatusStripTextLabel2;
        private System.Windows.Forms.ToolStripStatusLabel conflictsStatusStripTextLabelRemote;
        private System.Windows.Forms.ToolStripStatusLabel conflictsStatusStripTextLabel3;
        private System.Windows.Forms.DataGridViewCheckBoxColumn bookletsToCopyImportColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn bookletsToCopyYearColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn bookletsToCopyProtocolColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn bookletsToCopyComCatId;
        private System.Windows.Forms.DataGridViewTextBoxColumn bookletsToCopyComCat;
        private System.Windows.Forms.DataGridViewTextBoxColumn bookletsToCopyTechnicColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn existingBookletYearColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn existingBookletProtocolColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn existingBookletComCatColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn bookletsRemoteComCatName;
        private System.Windows.Forms.DataGridViewTextBoxColumn existingBookletTechnicColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn existingBookletsOverwriteColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewComCatNameLocalColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewConflictsYearRemoteColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewConflictsProtocolRemoteColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewComCatRemoteColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewComCatNameRemoteColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTechnicRemoteColumn;
    }
}
