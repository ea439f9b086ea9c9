namespace Beldetor.PGEO.WinForms.Forms.Booklet {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
    
	using IT.JALNORIA.Libretto.DAT;

	using Beldetor.PGEO.WinForms.Forms.DivisionOverView;
    
	partial class FormBooklet {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			components = new global::System.ComponentModel.Container ();
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager (typeof (Beldetor.PGEO.WinForms.Forms.Booklet.FormBooklet));
			global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new global::System.Windows.Forms.DataGridViewCellStyle ();
			global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new global::System.Windows.Forms.DataGridViewCellStyle ();
			global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new global::System.Windows.Forms.DataGridViewCellStyle ();
			global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new global::System.Windows.Forms.DataGridViewCellStyle ();
			global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new global::System.Windows.Forms.DataGridViewCellStyle ();
			global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new global::System.Windows.Forms.DataGridViewCellStyle ();
			global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new global::System.Windows.Forms.DataGridViewCellStyle ();
			global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new global::System.Windows.Forms.DataGridViewCellStyle ();
			global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new global::System.Windows.Forms.DataGridViewCellStyle ();
			global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new global::System.Windows.Forms.DataGridViewCellStyle ();
			global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new global::System.Windows.Forms.DataGridViewCellStyle ();
			this.splitContainerDivAndMov = new global::System.Windows.Forms.SplitContainer ();
			this.dataGridViewDivisionOverview = new global::System.Windows.Forms.DataGridView ();
			this.numeroBloccoDataGridViewTextBoxColumn = new global::System.Windows.Forms.DataGridViewTextBoxColumn ();
			this.particellaStatoVecchioIdentificativoDataGridViewTextBoxColumn = new global::System.Windows.Forms.DataGridViewTextBoxColumn ();
			this.particellaStatoVecchioColturaDataGridViewTextBoxColumn = new IntWithStringComboBoxColumn ();
			this.bindingSourceColtura = new global::System.Windows.Forms.BindingSource (this.components);
			this.particellaStatoVecchioClasseDataGridViewTextBoxColumn = new global::System.Windows.Forms.DataGridViewTextBoxColumn ();
			this.particellaStatoVecchioSuperficieDataGridViewTextBoxColumn = new global::System.Windows.Forms.DataGridViewTextBoxColumn ();
			this.annoTipoPrecedenteDataGridViewTextBoxColumn = new global::System.Windows.Forms.DataGridViewTextBoxColumn ();
			this.numeroProtTipoPrecedenteDataGridViewTextBoxColumn = new global::System.Windows.Forms.DataGridViewTextBoxColumn ();
			this.particellaStatoNuovoIdentificativoDataGridViewTextBoxColumn = new global::System.Windows.Forms.DataGridViewTextBoxColumn ();
			this.particellaStatoNuovoColturaDataGridViewTextBoxColumn = new IntWithStringComboBoxColumn ();
			this.particellaStatoNuovoClasseDataGridViewTextBoxColumn = new global::System.Windows.Forms.DataGridViewTextBoxColumn ();
			this.particellaStatoNuovoSuperficieDataGridViewTextBoxColumn = new global::System.Windows.Forms.DataGridViewTextBoxColumn ();
			this.particellaStatoNuovoRedditoDominicaleDataGridViewTextBoxColumn = new global::System.Windows.Forms.DataGridViewTextBoxColumn ();
			this.particellaStatoNuovoRedditoAgrarioDataGridViewTextBoxColumn = new global::System.Windows.Forms.DataGridViewTextBoxColumn ();
			this.particellaStatoVecchioDataGridViewTextBoxColumn = new global::System.Windows.Forms.DataGridViewTextBoxColumn ();
			this.particellaStatoNuovoDataGridViewTextBoxColumn = new global::System.Windows.Forms.DataGridViewTextBoxColumn ();
			this.sottoTipoRigaDataGridViewTextBoxColumn = new global::System.Windows.Forms.DataGridViewTextBoxColumn ();
			this.bindingSourceProspettoDivisione = new global::System.Windows.Forms.BindingSource (this.components);
			this.panelDivHeader = new global::System.Windows.Forms.Panel ();
			this.gbxScavalco = new global::System.Windows.Forms.GroupBox ();
			this.lblProtocolYear = new global::System.Windows.Forms.Label ();
			this.lblProtocolNumber = new global::System.Windows.Forms.Label ();
			this.txbProtocolYear = new global::System.Windows.Forms.TextBox ();
			this.txbProtocolNumber = new global::System.Windows.Forms.TextBox ();
			this.btnUpdate = new global::System.Windows.Forms.Button ();
			this.buttonDebugDIV = new global::System.Windows.Forms.Button ();
			this.panelDividerDivisionOverview = new global::System.Windows.Forms.Panel ();
			this.panelPreStatoDivisionOverview = new global::System.Windows.Forms.Panel ();
			this.label18 = new global::System.Windows.Forms.Label ();
			this.panelNuovoStatoDivisionOverview = new global::System.Windows.Forms.Panel ();
			this.label17 = new global::System.Windows.Forms.Label ();
			this.panelPreTipoDivisionOverview = new global::System.Windows.Forms.Panel ();
			this.label14 = new global::System.Windows.Forms.Label ();
			this.panelPre7DivisionOverview = new global::System.Windows.Forms.Panel ();
			this.label15 = new global::System.Windows.Forms.Label ();
			this.panelPre6DivisionOverview = new global::System.Windows.Forms.Panel ();
			this.label16 = new global::System.Windows.Forms.Label ();
			this.panelPre2DivisionOverview = new global::System.Windows.Forms.Panel ();
			this.label4 = new global::System.Windows.Forms.Label ();
			this.panelNuovo1DivisionOverview = new global::System.Windows.Forms.Panel ();
			this.label5 = new global::System.Windows.Forms.Label ();
			this.panelNuovo4DivisionOverview = new global::System.Windows.Forms.Panel ();
			this.label11 = new global::System.Windows.Forms.Label ();
			this.panelPre5DivisionOverview = new global::System.Windows.Forms.Panel ();
			this.label6 = new global::System.Windows.Forms.Label ();
			this.panelNuovoRedditiDivisionOverview = new global::System.Windows.Forms.Panel ();
			this.label9 = new global::System.Windows.Forms.Label ();
			this.panelNuovo6DivisionOverview = new global::System.Windows.Forms.Panel ();
			this.label7 = new global::System.Windows.Forms.Label ();
			this.panelNuovo5DivisionOverview = new global::System.Windows.Forms.Panel ();
			this.label19 = new global::System.Windows.Forms.Label ();
			this.panelNuovo3DivisionOverview = new global::System.Windows.Forms.Panel ();
			this.label20 = new global::System.Windows.Forms.Label ();
			this.panelNuovo2DivisionOverview = new global::System.Windows.Forms.Panel ();
			this.label21 = new global::System.Windows.Forms.Label ();
			this.panelPre4DivisionOverview = new global::System.Windows.Forms.Panel ();
			this.label22 = new global::System.Windows.Forms.Label ();
			this.panelPre3DivisionOverview = new global::System.Windows.Forms.Panel ();
			this.label23 = new global::System.Windows.Forms.Label ();
			this.panelPre1DivisionOverview = new global::System.Windows.Forms.Panel ();
			this.label24 = new global::System.Windows.Forms.Label ();
			this.panel1 = new global::System.Windows.Forms.Panel ();
			this.label25 = new global::System.Windows.Forms.Label ();
			this.dataGridViewMovimenti = new global::System.Windows.Forms.DataGridView ();
			this.dataGridViewTextBoxColumn3 = new global::System.Windows.Forms.DataGridViewTextBoxColumn ();
			this.dataGridViewTextBoxColumn7 = new global::System.Windows.Forms.DataGridViewTextBoxColumn ();
			this.dataGridViewComboBoxColumn1 = new IntWithStringComboBoxColumn ();
			this.bindingSourceTipo = new global::System.Windows.Forms.BindingSource (this.components);
			this.dataGridViewTextBoxColumn8 = new global::System.Windows.Forms.DataGridViewTextBoxColumn ();
			this.dataGridViewTextBoxColumn6 = new global::System.Windows.Forms.DataGridViewTextBoxColumn ();
			this.bindingSourceMovement = new global::System.Windows.Forms.BindingSource (this.components);
			this.panelMovimentiHeader = new global::System.Windows.Forms.Panel ();
			this.buttonDebugMov = new global::System.Windows.Forms.Button ();
			this.panel2 = new global::System.Windows.Forms.Panel ();
			this.label3 = new global::System.Windows.Forms.Label ();
			this.panelPre2 = new global::System.Windows.Forms.Panel ();
			this.label13 = new global::System.Windows.Forms.Label ();
			this.panelPre4 = new global::System.Windows.Forms.Panel ();
			this.label12 = new global::System.Windows.Forms.Label ();
			this.panelPre3 = new global::System.Windows.Forms.Panel ();
			this.label10 = new global::System.Windows.Forms.Label ();
			this.panelPre6 = new global::System.Windows.Forms.Panel ();
			this.label8 = new global::System.Windows.Forms.Label ();
			this.panelPre1 = new global::System.Windows.Forms.Panel ();
			this.label2 = new global::System.Windows.Forms.Label ();
			this.mainMenu1 = new global::System.Windows.Forms.MainMenu (this.components);
			this.menuItemMainFile = new global::System.Windows.Forms.MenuItem ();
			this.menuItemSave = new global::System.Windows.Forms.MenuItem ();
			this.menuItemSaveAs = new global::System.Windows.Forms.MenuItem ();
			this.menuItem1 = new global::System.Windows.Forms.MenuItem ();
			this.menuItemPrintOriginalBooklet = new global::System.Windows.Forms.MenuItem ();
			this.menuItemPrintLibrettoNumerato = new global::System.Windows.Forms.MenuItem ();
			this.menuItemPrintLibrCampa = new global::System.Windows.Forms.MenuItem ();
			this.menuItemPrintProspettoDivisione = new global::System.Windows.Forms.MenuItem ();
			this.menuItemCloseLibretto = new global::System.Windows.Forms.MenuItem ();
			this.menuItemInoltra = new global::System.Windows.Forms.MenuItem ();
			this.menuItemSetStateToCancelled = new global::System.Windows.Forms.MenuItem ();
			this.menuItemMainEdit = new global::System.Windows.Forms.MenuItem ();
			this.menuItemCut = new global::System.Windows.Forms.MenuItem ();
			this.menuItemCopy = new global::System.Windows.Forms.MenuItem ();
			this.menuItemPaste = new global::System.Windows.Forms.MenuItem ();
			this.menuItemDelete = new global::System.Windows.Forms.MenuItem ();
			this.menuItemSep = new global::System.Windows.Forms.MenuItem ();
			this.menuItemInsert = new global::System.Windows.Forms.MenuItem ();
			this.menuItemLine0 = new global::System.Windows.Forms.MenuItem ();
			this.menuItemLine9 = new global::System.Windows.Forms.MenuItem ();
			this.menuItemSep3OnInsertRow = new global::System.Windows.Forms.MenuItem ();
			this.menuItemLine1 = new global::System.Windows.Forms.MenuItem ();
			this.menuItemLine1Gps = new global::System.Windows.Forms.MenuItem ();
			this.menuItemLine2 = new global::System.Windows.Forms.MenuItem ();
			this.menuItemLine2GPS = new global::System.Windows.Forms.MenuItem ();
			this.menuItemLine3 = new global::System.Windows.Forms.MenuItem ();
			this.menuItemLine4 = new global::System.Windows.Forms.MenuItem ();
			this.menuItemLine5 = new global::System.Windows.Forms.MenuItem ();
			this.menuItemLine6 = new global::System.Windows.Forms.MenuItem ();
			this.menuItemLine7 = new global::System.Windows.Forms.MenuItem ();
			this.menuItemLine8 = new global::System.Windows.Forms.MenuItem ();
			this.menuItemInsertRow = new global::System.Windows.Forms.MenuItem ();
			this.menuItemSep2 = new global::System.Windows.Forms.MenuItem ();
			this.menuItemModify = new global::System.Windows.Forms.MenuItem ();
			this.menuItemsComment = new global::System.Windows.Forms.MenuItem ();
			this.menuItemsUncomment = new global::System.Windows.Forms.MenuItem ();
			this.menuItemFind = new global::System.Windows.Forms.MenuItem ();
			this.menuItemFindNext = new global::System.Windows.Forms.MenuItem ();
			this.menuItemReplace = new global::System.Windows.Forms.MenuItem ();
			this.menuItemGotoRow = new global::System.Windows.Forms.MenuItem ();
			this.menuItemLastSeparator = new global::System.Windows.Forms.MenuItem ();
			this.menuItemCalcRiga = new global::System.Windows.Forms.MenuItem ();
			this.menuItemCalcModel = new global::System.Windows.Forms.MenuItem ();
			this.toolStripLibretto = new global::System.Windows.Forms.ToolStrip ();
			this.toolStripButtonRow0 = new global::System.Windows.Forms.ToolStripButton ();
			this.toolStripButtonRow9 = new global::System.Windows.Forms.ToolStripButton ();
			this.toolStripSeparator1 = new global::System.Windows.Forms.ToolStripSeparator ();
			this.toolStripButtonRow1 = new global::System.Windows.Forms.ToolStripButton ();
			this.toolStripButtonRow1GPS = new global::System.Windows.Forms.ToolStripButton ();
			this.toolStripButtonRow2 = new global::System.Windows.Forms.ToolStripButton ();
			this.toolStripButtonRow2GPS = new global::System.Windows.Forms.ToolStripButton ();
			this.toolStripButtonRow3 = new global::System.Windows.Forms.ToolStripButton ();
			this.toolStripButtonRow4 = new global::System.Windows.Forms.ToolStripButton ();
			this.toolStripButtonRow5 = new global::System.Windows.Forms.ToolStripButton ();
			this.toolStripButtonRow6 = new global::System.Windows.Forms.ToolStripButton ();
			this.toolStripButtonRow7 = new global::System.Windows.Forms.ToolStripButton ();
			this.toolStripButtonRow8 = new global::System.Windows.Forms.ToolStripButton ();
			this.dataGridViewBooklet = new global::System.Windows.Forms.DataGridView ();
			this.dataGridViewTextBoxColumn2 = new global::System.Windows.Forms.DataGridViewTextBoxColumn ();
			this.bindingSourceLibretto = new global::System.Windows.Forms.BindingSource (this.components);
			this.panelBooklet = new global::System.Windows.Forms.Panel ();
			this.panelDebug = new global::System.Windows.Forms.Panel ();
			this.label1 = new global::System.Windows.Forms.Label ();
			this.buttonDebug = new global::System.Windows.Forms.Button ();
			this.tabControlMain = new global::System.Windows.Forms.TabControl ();
			this.tabPage1 = new global::System.Windows.Forms.TabPage ();
			this.tabPage2 = new global::System.Windows.Forms.TabPage ();
			this.contextMenu = new global::System.Windows.Forms.ContextMenuStrip (this.components);
			this.menuItemToolStripCut = new global::System.Windows.Forms.ToolStripMenuItem ();
			this.menuItemToolStripCopy = new global::System.Windows.Forms.ToolStripMenuItem ();
			this.menuItemToolStripPaste = new global::System.Windows.Forms.ToolStripMenuItem ();
			this.menuItemToolStripDelete = new global::System.Windows.Forms.ToolStripMenuItem ();
			this.bindingSourceColturaVecchioE = new global::System.Windows.Forms.BindingSource (this.components);
			this.bindingSourceColturaVecchioF = new global::System.Windows.Forms.BindingSource (this.components);
			this.bindingSourceColturaNuovoF = new global::System.Windows.Forms.BindingSource (this.components);
			this.bindingSourceColturaNuovoE = new global::System.Windows.Forms.BindingSource (this.components);
			this.splitContainerDivAndMov.Panel1.SuspendLayout ();
			this.splitContainerDivAndMov.Panel2.SuspendLayout ();
			this.splitContainerDivAndMov.SuspendLayout ();
			((global::System.ComponentModel.ISupportInitialize)(this.dataGridViewDivisionOverview)).BeginInit ();
			((global::System.ComponentModel.ISupportInitialize)(this.bindingSourceColtura)).BeginInit ();
			((global::System.ComponentModel.ISupportInitialize)(this.bindingSourceProspettoDivisione)).BeginInit ();
			this.panelDivHeader.SuspendLayout ();
			this.gbxScavalco.SuspendLayout ();
			this.panelPreStatoDivisionOverview.SuspendLayout ();
			this.panelNuovoStatoDivisionOverview.SuspendLayout ();
			this.panelPreTipoDivisionOverview.SuspendLayout ();
			this.panelPre7DivisionOverview.SuspendLayout ();
			this.panelPre6DivisionOverview.SuspendLayout ();
			this.panelPre2DivisionOverview.SuspendLayout ();
			this.panelNuovo1DivisionOverview.SuspendLayout ();
			this.panelNuovo4DivisionOverview.SuspendLayout ();
			this.panelPre5DivisionOverview.SuspendLayout ();
			this.panelNuovoRedditiDivisionOverview.SuspendLayout ();
			this.panelNuovo6DivisionOverview.SuspendLayout ();
			this.panelNuovo5DivisionOverview.SuspendLayout ();
			this.panelNuovo3DivisionOverview.SuspendLayout ();
			this.panelNuovo2DivisionOverview.SuspendLayout ();
			this.panelPre4DivisionOverview.SuspendLayout ();
			this.panelPre3DivisionOverview.SuspendLayout ();
			this.panelPre1DivisionOverview.SuspendLayout ();
			this.panel1.SuspendLayout ();
			((global::System.ComponentModel.ISupportInitialize)(this.dataGridViewMovimenti)).BeginInit ();
			((global::System.ComponentModel.ISupportInitialize)(this.bindingSourceTipo)).BeginInit ();
			((global::System.ComponentModel.ISupportInitialize)(this.bindingSourceMovement)).BeginInit ();
			this.panelMovimentiHeader.SuspendLayout ();
			this.panel2.SuspendLayout ();
			this.panelPre2.SuspendLayout ();
			this.panelPre4.SuspendLayout ();
			this.panelPre3.SuspendLayout ();
			this.panelPre6.SuspendLayout ();
			this.panelPre1.SuspendLayout ();
			this.toolStripLibretto.SuspendLayout ();
			((global::System.ComponentModel.ISupportInitialize)(this.dataGridViewBooklet)).BeginInit ();
			((global::System.ComponentModel.ISupportInitialize)(this.bindingSourceLibretto)).BeginInit ();
			this.panelBooklet.SuspendLayout ();
			this.panelDebug.SuspendLayout ();
			this.tabControlMain.SuspendLayout ();
			this.tabPage1.SuspendLayout ();
			this.tabPage2.SuspendLayout ();
			this.contextMenu.SuspendLayout ();
			((global::System.ComponentModel.ISupportInitialize)(this.bindingSourceColturaVecchioE)).BeginInit ();
			((global::System.ComponentModel.ISupportInitialize)(this.bindingSourceColturaVecchioF)).BeginInit ();
			((global::System.ComponentModel.ISupportInitialize)(this.bindingSourceColturaNuovoF)).BeginInit ();
			((global::System.ComponentModel.ISupportInitialize)(this.bindingSourceColturaNuovoE)).BeginInit ();
			this.SuspendLayout ();
			// 
			// splitContainerDivAndMov
			// 
			resources.ApplyResources (this.splitContainerDivAndMov, "splitContainerDivAndMov");
			this.splitContainerDivAndMov.Name = "splitContainerDivAndMov";
			// 
			// splitContainerDivAndMov.Panel1
			// 
			this.splitContainerDivAndMov.Panel1.Controls.Add (this.dataGridViewDivisionOverview);
			this.splitContainerDivAndMov.Panel1.Controls.Add (this.panelDivHeader);
			// 
			// splitContainerDivAndMov.Panel2
			// 
			this.splitContainerDivAndMov.Panel2.Controls.Add (this.dataGridViewMovimenti);
			this.splitContainerDivAndMov.Panel2.Controls.Add (this.panelMovimentiHeader);
			// 
			// dataGridViewDivisionOverview
			// 
			this.dataGridViewDivisionOverview.AllowUserToResizeColumns = false;
			this.dataGridViewDivisionOverview.AllowUserToResizeRows = false;
			this.dataGridViewDivisionOverview.AutoGenerateColumns = false;
			dataGridViewCellStyle1.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = global::System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new global::System.Drawing.Font ("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = global::System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = global::System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewDivisionOverview.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridViewDivisionOverview.ColumnHeadersHeightSizeMode = global::System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewDivisionOverview.Columns.AddRange (new global::System.Windows.Forms.DataGridViewColumn [] {
            this.numeroBloccoDataGridViewTextBoxColumn,
            this.particellaStatoVecchioIdentificativoDataGridViewTextBoxColumn,
            this.particellaStatoVecchioColturaDataGridViewTextBoxColumn,
            this.particellaStatoVecchioClasseDataGridViewTextBoxColumn,
            this.particellaStatoVecchioSuperficieDataGridViewTextBoxColumn,
            this.annoTipoPrecedenteDataGridViewTextBoxColumn,
            this.numeroProtTipoPrecedenteDataGridViewTextBoxColumn,
            this.particellaStatoNuovoIdentificativoDataGridViewTextBoxColumn,
            this.particellaStatoNuovoColturaDataGridViewTextBoxColumn,
            this.particellaStatoNuovoClasseDataGridViewTextBoxColumn,
            this.particellaStatoNuovoSuperficieDataGridViewTextBoxColumn,
            this.particellaStatoNuovoRedditoDominicaleDataGridViewTextBoxColumn,
            this.particellaStatoNuovoRedditoAgrarioDataGridViewTextBoxColumn,
            this.particellaStatoVecchioDataGridViewTextBoxColumn,
            this.particellaStatoNuovoDataGridViewTextBoxColumn,
            this.sottoTipoRigaDataGridViewTextBoxColumn});
			this.dataGridViewDivisionOverview.DataSource = this.bindingSourceProspettoDivisione;
			dataGridViewCellStyle2.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = global::System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new global::System.Drawing.Font ("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = global::System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = global::System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewDivisionOverview.DefaultCellStyle = dataGridViewCellStyle2;
			resources.ApplyResources (this.dataGridViewDivisionOverview, "dataGridViewDivisionOverview");
			this.dataGridViewDivisionOverview.Name = "dataGridViewDivisionOverview";
			dataGridViewCellStyle3.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = global::System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new global::System.Drawing.Font ("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = global::System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = global::System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewDivisionOverview.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dataGridViewDivisionOverview.RowHeadersWidthSizeMode = global::System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			// 
			// numeroBloccoDataGridViewTextBoxColumn
			// 
			this.numeroBloccoDataGridViewTextBoxColumn.DataPropertyName = "NumeroBlocco";
			resources.ApplyResources (this.numeroBloccoDataGridViewTextBoxColumn, "numeroBloccoDataGridViewTextBoxColumn");
			this.numeroBloccoDataGridViewTextBoxColumn.Name = "numeroBloccoDataGridViewTextBoxColumn";
			// 
			// particellaStatoVecchioIdentificativoDataGridViewTextBoxColumn
			// 
			this.particellaStatoVecchioIdentificativoDataGridViewTextBoxColumn.DataPropertyName = "ParticellaStatoVecchioIdentificativo";
			resources.ApplyResources (this.particellaStatoVecchioIdentificativoDataGridViewTextBoxColumn, "particellaStatoVecchioIdentificativoDataGridViewTextBoxColumn");
			this.particellaStatoVecchioIdentificativoDataGridViewTextBoxColumn.Name = "particellaStatoVecchioIdentificativoDataGridViewTextBoxColumn";
			// 
			// particellaStatoVecchioColturaDataGridViewTextBoxColumn
			// 
			this.particellaStatoVecchioColturaDataGridViewTextBoxColumn.DataPropertyName = "ParticellaStatoVecchioColtura";
			this.particellaStatoVecchioColturaDataGridViewTextBoxColumn.DataSource = this.bindingSourceColtura;
			this.particellaStatoVecchioColturaDataGridViewTextBoxColumn.DisplayMember = "Value";
			this.particellaStatoVecchioColturaDataGridViewTextBoxColumn.DropDownWidth = 150;
			resources.ApplyResources (this.particellaStatoVecchioColturaDataGridViewTextBoxColumn, "particellaStatoVecchioColturaDataGridViewTextBoxColumn");
			this.particellaStatoVecchioColturaDataGridViewTextBoxColumn.MaxDropDownItems = 40;
			this.particellaStatoVecchioColturaDataGridViewTextBoxColumn.Name = "particellaStatoVecchioColturaDataGridViewTextBoxColumn";
			this.particellaStatoVecchioColturaDataGridViewTextBoxColumn.Resizable = global::System.Windows.Forms.DataGridViewTriState.False;
			this.particellaStatoVecchioColturaDataGridViewTextBoxColumn.SortMode = global::System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.particellaStatoVecchioColturaDataGridViewTextBoxColumn.ValueMember = "Id";
			// 
			// bindingSourceColtura
			// 
			this.bindingSourceColtura.AllowNew = false;
			this.bindingSourceColtura.DataSource = typeof(IntWithString);
			// 
			// particellaStatoVecchioClasseDataGridViewTextBoxColumn
			// 
			this.particellaStatoVecchioClasseDataGridViewTextBoxColumn.DataPropertyName = "ParticellaStatoVecchioClasse";
			resources.ApplyResources (this.particellaStatoVecchioClasseDataGridViewTextBoxColumn, "particellaStatoVecchioClasseDataGridViewTextBoxColumn");
			this.particellaStatoVecchioClasseDataGridViewTextBoxColumn.Name = "particellaStatoVecchioClasseDataGridViewTextBoxColumn";
			// 
			// particellaStatoVecchioSuperficieDataGridViewTextBoxColumn
			// 
			this.particellaStatoVecchioSuperficieDataGridViewTextBoxColumn.DataPropertyName = "ParticellaStatoVecchioSuperficie";
			resources.ApplyResources (this.particellaStatoVecchioSuperficieDataGridViewTextBoxColumn, "particellaStatoVecchioSuperficieDataGridViewTextBoxColumn");
			this.particellaStatoVecchioSuperficieDataGridViewTextBoxColumn.Name = "particellaStatoVecchioSuperficieDataGridViewTextBoxColumn";
			// 
			// annoTipoPrecedenteDataGridViewTextBoxColumn
			// 
			this.annoTipoPrecedenteDataGridViewTextBoxColumn.DataPropertyName = "AnnoTipoPrecedente";
			resources.ApplyResources (this.annoTipoPrecedenteDataGridViewTextBoxColumn, "annoTipoPrecedenteDataGridViewTextBoxColumn");
			this.annoTipoPrecedenteDataGridViewTextBoxColumn.Name = "annoTipoPrecedenteDataGridViewTextBoxColumn";
			// 
			// numeroProtTipoPrecedenteDataGridViewTextBoxColumn
			// 
			this.numeroProtTipoPrecedenteDataGridViewTextBoxColumn.DataPropertyName = "NumeroProtTipoPrecedente";
			resources.ApplyResources (this.numeroProtTipoPrecedenteDataGridViewTextBoxColumn, "numeroProtTipoPrecedenteDataGridViewTextBoxColumn");
			this.numeroProtTipoPrecedenteDataGridViewTextBoxColumn.Name = "numeroProtTipoPrecedenteDataGridViewTextBoxColumn";
			// 
			// particellaStatoNuovoIdentificativoDataGridViewTextBoxColumn
			// 
			this.particellaStatoNuovoIdentificativoDataGridViewTextBoxColumn.DataPropertyName = "ParticellaStatoNuovoIdentificativo";
			resources.ApplyResources (this.particellaStatoNuovoIdentificativoDataGridViewTextBoxColumn, "particellaStatoNuovoIdentificativoDataGridViewTextBoxColumn");
			this.particellaStatoNuovoIdentificativoDataGridViewTextBoxColumn.Name = "particellaStatoNuovoIdentificativoDataGridViewTextBoxColumn";
			// 
			// particellaStatoNuovoColturaDataGridViewTextBoxColumn
			// 
			this.particellaStatoNuovoColturaDataGridViewTextBoxColumn.DataPropertyName = "ParticellaStatoNuovoColtura";
			this.particellaStatoNuovoColturaDataGridViewTextBoxColumn.DataSource = this.bindingSourceColtura;
			this.particellaStatoNuovoColturaDataGridViewTextBoxColumn.DisplayMember = "Value";
			this.particellaStatoNuovoColturaDataGridViewTextBoxColumn.DropDownWidth = 150;
			resources.ApplyResources (this.particellaStatoNuovoColturaDataGridViewTextBoxColumn, "particellaStatoNuovoColturaDataGridViewTextBoxColumn");
			this.particellaStatoNuovoColturaDataGridViewTextBoxColumn.MaxDropDownItems = 40;
			this.particellaStatoNuovoColturaDataGridViewTextBoxColumn.Name = "particellaStatoNuovoColturaDataGridViewTextBoxColumn";
			this.particellaStatoNuovoColturaDataGridViewTextBoxColumn.Resizable = global::System.Windows.Forms.DataGridViewTriState.False;
			this.particellaStatoNuovoColturaDataGridViewTextBoxColumn.SortMode = global::System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.particellaStatoNuovoColturaDataGridViewTextBoxColumn.ValueMember = "Id";
			// 
			// particellaStatoNuovoClasseDataGridViewTextBoxColumn
			// 
			this.particellaStatoNuovoClasseDataGridViewTextBoxColumn.DataPropertyName = "ParticellaStatoNuovoClasse";
			resources.ApplyResources (this.particellaStatoNuovoClasseDataGridViewTextBoxColumn, "particellaStatoNuovoClasseDataGridViewTextBoxColumn");
			this.particellaStatoNuovoClasseDataGridViewTextBoxColumn.Name = "particellaStatoNuovoClasseDataGridViewTextBoxColumn";
			// 
			// particellaStatoNuovoSuperficieDataGridViewTextBoxColumn
			// 
			this.particellaStatoNuovoSuperficieDataGridViewTextBoxColumn.DataPropertyName = "ParticellaStatoNuovoSuperficie";
			resources.ApplyResources (this.particellaStatoNuovoSuperficieDataGridViewTextBoxColumn, "particellaStatoNuovoSuperficieDataGridViewTextBoxColumn");
			this.particellaStatoNuovoSuperficieDataGridViewTextBoxColumn.Name = "particellaStatoNuovoSuperficieDataGridViewTextBoxColumn";
			// 
			// particellaStatoNuovoRedditoDominicaleDataGridViewTextBoxColumn
			// 
			this.particellaStatoNuovoRedditoDominicaleDataGridViewTextBoxColumn.DataPropertyName = "ParticellaStatoNuovoRedditoDominicale";
			dataGridViewCellStyle4.Format = "0.00";
			this.particellaStatoNuovoRedditoDominicaleDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle4;
			resources.ApplyResources (this.particellaStatoNuovoRedditoDominicaleDataGridViewTextBoxColumn, "particellaStatoNuovoRedditoDominicaleDataGridViewTextBoxColumn");
			this.particellaStatoNuovoRedditoDominicaleDataGridViewTextBoxColumn.Name = "particellaStatoNuovoRedditoDominicaleDataGridViewTextBoxColumn";
			// 
			// particellaStatoNuovoRedditoAgrarioDataGridViewTextBoxColumn
			// 
			this.particellaStatoNuovoRedditoAgrarioDataGridViewTextBoxColumn.DataPropertyName = "ParticellaStatoNuovoRedditoAgrario";
			dataGridViewCellStyle5.Format = "0.00";
			this.particellaStatoNuovoRedditoAgrarioDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle5;
			resources.ApplyResources (this.particellaStatoNuovoRedditoAgrarioDataGridViewTextBoxColumn, "particellaStatoNuovoRedditoAgrarioDataGridViewTextBoxColumn");
			this.particellaStatoNuovoRedditoAgrarioDataGridViewTextBoxColumn.Name = "particellaStatoNuovoRedditoAgrarioDataGridViewTextBoxColumn";
			// 
			// particellaStatoVecchioDataGridViewTextBoxColumn
			// 
			this.particellaStatoVecchioDataGridViewTextBoxColumn.DataPropertyName = "ParticellaStatoVecchio";
			resources.ApplyResources (this.particellaStatoVecchioDataGridViewTextBoxColumn, "particellaStatoVecchioDataGridViewTextBoxColumn");
			this.particellaStatoVecchioDataGridViewTextBoxColumn.Name = "particellaStatoVecchioDataGridViewTextBoxColumn";
			// 
			// particellaStatoNuovoDataGridViewTextBoxColumn
			// 
			this.particellaStatoNuovoDataGridViewTextBoxColumn.DataPropertyName = "ParticellaStatoNuovo";
			resources.ApplyResources (this.particellaStatoNuovoDataGridViewTextBoxColumn, "particellaStatoNuovoDataGridViewTextBoxColumn");
			this.particellaStatoNuovoDataGridViewTextBoxColumn.Name = "particellaStatoNuovoDataGridViewTextBoxColumn";
			// 
			// sottoTipoRigaDataGridViewTextBoxColumn
			// 
			this.sottoTipoRigaDataGridViewTextBoxColumn.DataPropertyName = "SottoTipoRiga";
			resources.ApplyResources (this.sottoTipoRigaDataGridViewTextBoxColumn, "sottoTipoRigaDataGridViewTextBoxColumn");
			this.sottoTipoRigaDataGridViewTextBoxColumn.Name = "sottoTipoRigaDataGridViewTextBoxColumn";
			// 
			// bindingSourceProspettoDivisione
			// 
			this.bindingSourceProspettoDivisione.DataMember = "ProspettoDivisioneDatiParticelle";
			this.bindingSourceProspettoDivisione.DataSource = typeof(Libretto);
			// 
			// panelDivHeader
			// 
			this.panelDivHeader.Controls.Add (this.gbxScavalco);
			this.panelDivHeader.Controls.Add (this.buttonDebugDIV);
			this.panelDivHeader.Controls.Add (this.panelDividerDivisionOverview);
			this.panelDivHeader.Controls.Add (this.panelPreStatoDivisionOverview);
			this.panelDivHeader.Controls.Add (this.panelNuovoStatoDivisionOverview);
			this.panelDivHeader.Controls.Add (this.panelPreTipoDivisionOverview);
			this.panelDivHeader.Controls.Add (this.panelPre7DivisionOverview);
			this.panelDivHeader.Controls.Add (this.panelPre6DivisionOverview);
			this.panelDivHeader.Controls.Add (this.panelPre2DivisionOverview);
			this.panelDivHeader.Controls.Add (this.panelNuovo1DivisionOverview);
			this.panelDivHeader.Controls.Add (this.panelNuovo4DivisionOverview);
			this.panelDivHeader.Controls.Add (this.panelPre5DivisionOverview);
			this.panelDivHeader.Controls.Add (this.panelNuovoRedditiDivisionOverview);
			this.panelDivHeader.Controls.Add (this.panelNuovo6DivisionOverview);
			this.panelDivHeader.Controls.Add (this.panelNuovo5DivisionOverview);
			this.panelDivHeader.Controls.Add (this.panelNuovo3DivisionOverview);
			this.panelDivHeader.Controls.Add (this.panelNuovo2DivisionOverview);
			this.panelDivHeader.Controls.Add (this.panelPre4DivisionOverview);
			this.panelDivHeader.Controls.Add (this.panelPre3DivisionOverview);
			this.panelDivHeader.Controls.Add (this.panelPre1DivisionOverview);
			this.panelDivHeader.Controls.Add (this.panel1);
			resources.ApplyResources (this.panelDivHeader, "panelDivHeader");
			this.panelDivHeader.Name = "panelDivHeader";
			// 
			// gbxScavalco
			// 
			this.gbxScavalco.Controls.Add (this.lblProtocolYear);
			this.gbxScavalco.Controls.Add (this.lblProtocolNumber);
			this.gbxScavalco.Controls.Add (this.txbProtocolYear);
			this.gbxScavalco.Controls.Add (this.txbProtocolNumber);
			this.gbxScavalco.Controls.Add (this.btnUpdate);
			resources.ApplyResources (this.gbxScavalco, "gbxScavalco");
			this.gbxScavalco.Name = "gbxScavalco";
			this.gbxScavalco.TabStop = false;
			// 
			// lblProtocolYear
			// 
			resources.ApplyResources (this.lblProtocolYear, "lblProtocolYear");
			this.lblProtocolYear.Name = "lblProtocolYear";
			// 
			// lblProtocolNumber
			// 
			resources.ApplyResources (this.lblProtocolNumber, "lblProtocolNumber");
			this.lblProtocolNumber.Name = "lblProtocolNumber";
			// 
			// txbProtocolYear
			// 
			resources.ApplyResources (this.txbProtocolYear, "txbProtocolYear");
			this.txbProtocolYear.Name = "txbProtocolYear";
			// 
			// txbProtocolNumber
			// 
			resources.ApplyResources (this.txbProtocolNumber, "txbProtocolNumber");
			this.txbProtocolNumber.Name = "txbProtocolNumber";
			// 
			// btnUpdate
			// 
			resources.ApplyResources (this.btnUpdate, "btnUpdate");
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.UseVisualStyleBackColor = true;
			this.btnUpdate.Click += new global::System.EventHandler (this.btnUpdate_Click);
			// 
			// buttonDebugDIV
			// 
			resources.ApplyResources (this.buttonDebugDIV, "buttonDebugDIV");
			this.buttonDebugDIV.Name = "buttonDebugDIV";
			this.buttonDebugDIV.UseVisualStyleBackColor = true;
			this.buttonDebugDIV.Click += new global::System.EventHandler (this.buttonDebugDIV_Click);
			// 
			// panelDividerDivisionOverview
			// 
			resources.ApplyResources (this.panelDividerDivisionOverview, "panelDividerDivisionOverview");
			this.panelDividerDivisionOverview.BackColor = global::System.Drawing.Color.Black;
			this.panelDividerDivisionOverview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelDividerDivisionOverview.ForeColor = global::System.Drawing.Color.Red;
			this.panelDividerDivisionOverview.Name = "panelDividerDivisionOverview";
			// 
			// panelPreStatoDivisionOverview
			// 
			resources.ApplyResources (this.panelPreStatoDivisionOverview, "panelPreStatoDivisionOverview");
			this.panelPreStatoDivisionOverview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPreStatoDivisionOverview.Controls.Add (this.label18);
			this.panelPreStatoDivisionOverview.Name = "panelPreStatoDivisionOverview";
			// 
			// label18
			// 
			resources.ApplyResources (this.label18, "label18");
			this.label18.Name = "label18";
			// 
			// panelNuovoStatoDivisionOverview
			// 
			resources.ApplyResources (this.panelNuovoStatoDivisionOverview, "panelNuovoStatoDivisionOverview");
			this.panelNuovoStatoDivisionOverview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelNuovoStatoDivisionOverview.Controls.Add (this.label17);
			this.panelNuovoStatoDivisionOverview.Name = "panelNuovoStatoDivisionOverview";
			// 
			// label17
			// 
			resources.ApplyResources (this.label17, "label17");
			this.label17.Name = "label17";
			// 
			// panelPreTipoDivisionOverview
			// 
			resources.ApplyResources (this.panelPreTipoDivisionOverview, "panelPreTipoDivisionOverview");
			this.panelPreTipoDivisionOverview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPreTipoDivisionOverview.Controls.Add (this.label14);
			this.panelPreTipoDivisionOverview.Name = "panelPreTipoDivisionOverview";
			// 
			// label14
			// 
			resources.ApplyResources (this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// panelPre7DivisionOverview
			// 
			resources.ApplyResources (this.panelPre7DivisionOverview, "panelPre7DivisionOverview");
			this.panelPre7DivisionOverview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPre7DivisionOverview.Controls.Add (this.label15);
			this.panelPre7DivisionOverview.Name = "panelPre7DivisionOverview";
			// 
			// label15
			// 
			resources.ApplyResources (this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// panelPre6DivisionOverview
			// 
			resources.ApplyResources (this.panelPre6DivisionOverview, "panelPre6DivisionOverview");
			this.panelPre6DivisionOverview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPre6DivisionOverview.Controls.Add (this.label16);
			this.panelPre6DivisionOverview.Name = "panelPre6DivisionOverview";
			// 
			// label16
			// 
			resources.ApplyResources (this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// panelPre2DivisionOverview
			// 
			resources.ApplyResources (this.panelPre2DivisionOverview, "panelPre2DivisionOverview");
			this.panelPre2DivisionOverview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPre2DivisionOverview.Controls.Add (this.label4);
			this.panelPre2DivisionOverview.Name = "panelPre2DivisionOverview";
			// 
			// label4
			// 
			resources.ApplyResources (this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// panelNuovo1DivisionOverview
			// 
			resources.ApplyResources (this.panelNuovo1DivisionOverview, "panelNuovo1DivisionOverview");
			this.panelNuovo1DivisionOverview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelNuovo1DivisionOverview.Controls.Add (this.label5);
			this.panelNuovo1DivisionOverview.Name = "panelNuovo1DivisionOverview";
			// 
			// label5
			// 
			resources.ApplyResources (this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// panelNuovo4DivisionOverview
			// 
			resources.ApplyResources (this.panelNuovo4DivisionOverview, "panelNuovo4DivisionOverview");
			this.panelNuovo4DivisionOverview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelNuovo4DivisionOverview.Controls.Add (this.label11);
			this.panelNuovo4DivisionOverview.Name = "panelNuovo4DivisionOverview";
			// 
			// label11
			// 
			resources.ApplyResources (this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// panelPre5DivisionOverview
			// 
			resources.ApplyResources (this.panelPre5DivisionOverview, "panelPre5DivisionOverview");
			this.panelPre5DivisionOverview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPre5DivisionOverview.Controls.Add (this.label6);
			this.panelPre5DivisionOverview.Name = "panelPre5DivisionOverview";
			// 
			// label6
			// 
			resources.ApplyResources (this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// panelNuovoRedditiDivisionOverview
			// 
			resources.ApplyResources (this.panelNuovoRedditiDivisionOverview, "panelNuovoRedditiDivisionOverview");
			this.panelNuovoRedditiDivisionOverview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelNuovoRedditiDivisionOverview.Controls.Add (this.label9);
			this.panelNuovoRedditiDivisionOverview.Name = "panelNuovoRedditiDivisionOverview";
			// 
			// label9
			// 
			resources.ApplyResources (this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// panelNuovo6DivisionOverview
			// 
			resources.ApplyResources (this.panelNuovo6DivisionOverview, "panelNuovo6DivisionOverview");
			this.panelNuovo6DivisionOverview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelNuovo6DivisionOverview.Controls.Add (this.label7);
			this.panelNuovo6DivisionOverview.Name = "panelNuovo6DivisionOverview";
			// 
			// label7
			// 
			resources.ApplyResources (this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// panelNuovo5DivisionOverview
			// 
			resources.ApplyResources (this.panelNuovo5DivisionOverview, "panelNuovo5DivisionOverview");
			this.panelNuovo5DivisionOverview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelNuovo5DivisionOverview.Controls.Add (this.label19);
			this.panelNuovo5DivisionOverview.Name = "panelNuovo5DivisionOverview";
			// 
			// label19
			// 
			resources.ApplyResources (this.label19, "label19");
			this.label19.Name = "label19";
			// 
			// panelNuovo3DivisionOverview
			// 
			resources.ApplyResources (this.panelNuovo3DivisionOverview, "panelNuovo3DivisionOverview");
			this.panelNuovo3DivisionOverview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelNuovo3DivisionOverview.Controls.Add (this.label20);
			this.panelNuovo3DivisionOverview.Name = "panelNuovo3DivisionOverview";
			// 
			// label20
			// 
			resources.ApplyResources (this.label20, "label20");
			this.label20.Name = "label20";
			// 
			// panelNuovo2DivisionOverview
			// 
			resources.ApplyResources (this.panelNuovo2DivisionOverview, "panelNuovo2DivisionOverview");
			this.panelNuovo2DivisionOverview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelNuovo2DivisionOverview.Controls.Add (this.label21);
			this.panelNuovo2DivisionOverview.Name = "panelNuovo2DivisionOverview";
			// 
			// label21
			// 
			resources.ApplyResources (this.label21, "label21");
			this.label21.Name = "label21";
			// 
			// panelPre4DivisionOverview
			// 
			this.panelPre4DivisionOverview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPre4DivisionOverview.Controls.Add (this.label22);
			resources.ApplyResources (this.panelPre4DivisionOverview, "panelPre4DivisionOverview");
			this.panelPre4DivisionOverview.Name = "panelPre4DivisionOverview";
			// 
			// label22
			// 
			resources.ApplyResources (this.label22, "label22");
			this.label22.Name = "label22";
			// 
			// panelPre3DivisionOverview
			// 
			resources.ApplyResources (this.panelPre3DivisionOverview, "panelPre3DivisionOverview");
			this.panelPre3DivisionOverview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPre3DivisionOverview.Controls.Add (this.label23);
			this.panelPre3DivisionOverview.Name = "panelPre3DivisionOverview";
			// 
			// label23
			// 
			resources.ApplyResources (this.label23, "label23");
			this.label23.Name = "label23";
			// 
			// panelPre1DivisionOverview
			// 
			resources.ApplyResources (this.panelPre1DivisionOverview, "panelPre1DivisionOverview");
			this.panelPre1DivisionOverview.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPre1DivisionOverview.Controls.Add (this.label24);
			this.panelPre1DivisionOverview.Name = "panelPre1DivisionOverview";
			// 
			// label24
			// 
			resources.ApplyResources (this.label24, "label24");
			this.label24.Name = "label24";
			// 
			// panel1
			// 
			this.panel1.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add (this.label25);
			resources.ApplyResources (this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// label25
			// 
			resources.ApplyResources (this.label25, "label25");
			this.label25.Name = "label25";
			// 
			// dataGridViewMovimenti
			// 
			this.dataGridViewMovimenti.AllowUserToResizeColumns = false;
			this.dataGridViewMovimenti.AllowUserToResizeRows = false;
			this.dataGridViewMovimenti.AutoGenerateColumns = false;
			dataGridViewCellStyle6.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle6.BackColor = global::System.Drawing.SystemColors.Control;
			dataGridViewCellStyle6.Font = new global::System.Drawing.Font ("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle6.ForeColor = global::System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle6.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle6.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle6.WrapMode = global::System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewMovimenti.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
			this.dataGridViewMovimenti.ColumnHeadersHeightSizeMode = global::System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewMovimenti.Columns.AddRange (new global::System.Windows.Forms.DataGridViewColumn [] {
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn7,
            this.dataGridViewComboBoxColumn1,
            this.dataGridViewTextBoxColumn8,
            this.dataGridViewTextBoxColumn6});
			this.dataGridViewMovimenti.DataSource = this.bindingSourceMovement;
			dataGridViewCellStyle7.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle7.BackColor = global::System.Drawing.SystemColors.Window;
			dataGridViewCellStyle7.Font = new global::System.Drawing.Font ("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle7.ForeColor = global::System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle7.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle7.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle7.WrapMode = global::System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewMovimenti.DefaultCellStyle = dataGridViewCellStyle7;
			resources.ApplyResources (this.dataGridViewMovimenti, "dataGridViewMovimenti");
			this.dataGridViewMovimenti.Name = "dataGridViewMovimenti";
			dataGridViewCellStyle8.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle8.BackColor = global::System.Drawing.SystemColors.Control;
			dataGridViewCellStyle8.Font = new global::System.Drawing.Font ("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle8.ForeColor = global::System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle8.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle8.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle8.WrapMode = global::System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewMovimenti.RowHeadersDefaultCellStyle = dataGridViewCellStyle8;
			this.dataGridViewMovimenti.RowHeadersWidthSizeMode = global::System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			// 
			// dataGridViewTextBoxColumn3
			// 
			this.dataGridViewTextBoxColumn3.DataPropertyName = "NumeroBlocco";
			resources.ApplyResources (this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
			this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			// 
			// dataGridViewTextBoxColumn7
			// 
			this.dataGridViewTextBoxColumn7.DataPropertyName = "Particella1Identificativo";
			resources.ApplyResources (this.dataGridViewTextBoxColumn7, "dataGridViewTextBoxColumn7");
			this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
			// 
			// dataGridViewComboBoxColumn1
			// 
			this.dataGridViewComboBoxColumn1.DataPropertyName = "TipoOperazione";
			this.dataGridViewComboBoxColumn1.DataSource = this.bindingSourceTipo;
			this.dataGridViewComboBoxColumn1.DisplayMember = "Value";
			resources.ApplyResources (this.dataGridViewComboBoxColumn1, "dataGridViewComboBoxColumn1");
			this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
			this.dataGridViewComboBoxColumn1.Resizable = global::System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewComboBoxColumn1.SortMode = global::System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.dataGridViewComboBoxColumn1.ValueMember = "Id";
			// 
			// bindingSourceTipo
			// 
			this.bindingSourceTipo.DataSource = typeof(IntWithString);
			// 
			// dataGridViewTextBoxColumn8
			// 
			this.dataGridViewTextBoxColumn8.DataPropertyName = "Particella2Identificativo";
			resources.ApplyResources (this.dataGridViewTextBoxColumn8, "dataGridViewTextBoxColumn8");
			this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
			// 
			// dataGridViewTextBoxColumn6
			// 
			this.dataGridViewTextBoxColumn6.DataPropertyName = "Superficie";
			resources.ApplyResources (this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
			this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
			// 
			// bindingSourceMovement
			// 
			this.bindingSourceMovement.DataMember = "ProspettoDivisioneMovimentiSuperfici";
			this.bindingSourceMovement.DataSource = typeof(Libretto);
			// 
			// panelMovimentiHeader
			// 
			this.panelMovimentiHeader.Controls.Add (this.buttonDebugMov);
			this.panelMovimentiHeader.Controls.Add (this.panel2);
			this.panelMovimentiHeader.Controls.Add (this.panelPre2);
			this.panelMovimentiHeader.Controls.Add (this.panelPre4);
			this.panelMovimentiHeader.Controls.Add (this.panelPre3);
			this.panelMovimentiHeader.Controls.Add (this.panelPre6);
			this.panelMovimentiHeader.Controls.Add (this.panelPre1);
			resources.ApplyResources (this.panelMovimentiHeader, "panelMovimentiHeader");
			this.panelMovimentiHeader.Name = "panelMovimentiHeader";
			// 
			// buttonDebugMov
			// 
			resources.ApplyResources (this.buttonDebugMov, "buttonDebugMov");
			this.buttonDebugMov.Name = "buttonDebugMov";
			this.buttonDebugMov.UseVisualStyleBackColor = true;
			this.buttonDebugMov.Click += new global::System.EventHandler (this.buttonDebugMov_Click);
			// 
			// panel2
			// 
			this.panel2.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel2.Controls.Add (this.label3);
			resources.ApplyResources (this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// label3
			// 
			resources.ApplyResources (this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// panelPre2
			// 
			resources.ApplyResources (this.panelPre2, "panelPre2");
			this.panelPre2.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPre2.Controls.Add (this.label13);
			this.panelPre2.Name = "panelPre2";
			// 
			// label13
			// 
			resources.ApplyResources (this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// panelPre4
			// 
			resources.ApplyResources (this.panelPre4, "panelPre4");
			this.panelPre4.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPre4.Controls.Add (this.label12);
			this.panelPre4.Name = "panelPre4";
			// 
			// label12
			// 
			resources.ApplyResources (this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// panelPre3
			// 
			resources.ApplyResources (this.panelPre3, "panelPre3");
			this.panelPre3.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPre3.Controls.Add (this.label10);
			this.panelPre3.Name = "panelPre3";
			// 
			// label10
			// 
			resources.ApplyResources (this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// panelPre6
			// 
			resources.ApplyResources (this.panelPre6, "panelPre6");
			this.panelPre6.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPre6.Controls.Add (this.label8);
			this.panelPre6.Name = "panelPre6";
			// 
			// label8
			// 
			resources.ApplyResources (this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// panelPre1
			// 
			resources.ApplyResources (this.panelPre1, "panelPre1");
			this.panelPre1.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelPre1.Controls.Add (this.label2);
			this.panelPre1.Name = "panelPre1";
			// 
			// label2
			// 
			resources.ApplyResources (this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange (new global::System.Windows.Forms.MenuItem [] {
            this.menuItemMainFile,
            this.menuItemMainEdit});
			// 
			// menuItemMainFile
			// 
			this.menuItemMainFile.Index = 0;
			this.menuItemMainFile.MenuItems.AddRange (new global::System.Windows.Forms.MenuItem [] {
            this.menuItemSave,
            this.menuItemSaveAs,
            this.menuItem1,
            this.menuItemCloseLibretto,
            this.menuItemInoltra,
            this.menuItemSetStateToCancelled});
			this.menuItemMainFile.MergeType = global::System.Windows.Forms.MenuMerge.MergeItems;
			resources.ApplyResources (this.menuItemMainFile, "menuItemMainFile");
			// 
			// menuItemSave
			// 
			this.menuItemSave.Index = 0;
			this.menuItemSave.MergeOrder = global::Beldetor.PGEO.WinForms.Forms.Booklet.FormBooklet.CELLINDEXDivisionOverviewParticellaStatoNuovoSuperficie;
			resources.ApplyResources (this.menuItemSave, "menuItemSave");
			this.menuItemSave.Click += new global::System.EventHandler (this.menuItemSave_Click);
			// 
			// menuItemSaveAs
			// 
			this.menuItemSaveAs.Index = 1;
			this.menuItemSaveAs.MergeOrder = global::Beldetor.PGEO.WinForms.Forms.Booklet.FormBooklet.CELLINDEXDivisionOverviewParticellaStatoNuovoSuperficie;
			resources.ApplyResources (this.menuItemSaveAs, "menuItemSaveAs");
			this.menuItemSaveAs.Click += new global::System.EventHandler (this.menuItemSaveAs_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 2;
			this.menuItem1.MenuItems.AddRange (new global::System.Windows.Forms.MenuItem [] {
            this.menuItemPrintOriginalBooklet,
            this.menuItemPrintLibrettoNumerato,
            this.menuItemPrintLibrCampa,
            this.menuItemPrintProspettoDivisione});
			this.menuItem1.MergeOrder = global::Beldetor.PGEO.WinForms.Forms.Booklet.FormBooklet.CELLINDEXDivisionOverviewParticellaStatoNuovoSuperficie;
			resources.ApplyResources (this.menuItem1, "menuItem1");
			// 
			// menuItemPrintOriginalBooklet
			// 
			this.menuItemPrintOriginalBooklet.Index = 0;
			resources.ApplyResources (this.menuItemPrintOriginalBooklet, "menuItemPrintOriginalBooklet");
			this.menuItemPrintOriginalBooklet.Click += new global::System.EventHandler (this.menuItemPrintOriginalBooklet_Click);
			// 
			// menuItemPrintLibrettoNumerato
			// 
			this.menuItemPrintLibrettoNumerato.Index = 1;
			resources.ApplyResources (this.menuItemPrintLibrettoNumerato, "menuItemPrintLibrettoNumerato");
			this.menuItemPrintLibrettoNumerato.Click += new global::System.EventHandler (this.menuItemPrintLibrettoNumerato_Click);
			// 
			// menuItemPrintLibrCampa
			// 
			this.menuItemPrintLibrCampa.Index = 2;
			this.menuItemPrintLibrCampa.MergeOrder = global::Beldetor.PGEO.WinForms.Forms.Booklet.FormBooklet.CELLINDEXDivisionOverviewParticellaStatoNuovoRedditoDominicale;
			resources.ApplyResources (this.menuItemPrintLibrCampa, "menuItemPrintLibrCampa");
			this.menuItemPrintLibrCampa.Click += new global::System.EventHandler (this.menuItemPrintLibrCampa_Click);
			// 
			// menuItemPrintProspettoDivisione
			// 
			this.menuItemPrintProspettoDivisione.Index = 3;
			this.menuItemPrintProspettoDivisione.MergeOrder = 21;
			resources.ApplyResources (this.menuItemPrintProspettoDivisione, "menuItemPrintProspettoDivisione");
			this.menuItemPrintProspettoDivisione.Click += new global::System.EventHandler (this.menuItemPrintProspettoDivisione_Click);
			// 
			// menuItemCloseLibretto
			// 
			this.menuItemCloseLibretto.Index = 3;
			this.menuItemCloseLibretto.MergeOrder = 20;
			resources.ApplyResources (this.menuItemCloseLibretto, "menuItemCloseLibretto");
			this.menuItemCloseLibretto.Click += new global::System.EventHandler (this.menuItemCloseLibretto_Click);
			// 
			// menuItemInoltra
			// 
			this.menuItemInoltra.Index = 4;
			this.menuItemInoltra.MergeOrder = 45;
			resources.ApplyResources (this.menuItemInoltra, "menuItemInoltra");
			this.menuItemInoltra.Click += new global::System.EventHandler (this.menuItemInoltra_Click);
			// 
			// menuItemSetStateToCancelled
			// 
			this.menuItemSetStateToCancelled.Index = 5;
			this.menuItemSetStateToCancelled.MergeOrder = 45;
			resources.ApplyResources (this.menuItemSetStateToCancelled, "menuItemSetStateToCancelled");
			this.menuItemSetStateToCancelled.Click += new global::System.EventHandler (this.menuItemSetStateToCancelled_Click);
			// 
			// menuItemMainEdit
			// 
			this.menuItemMainEdit.Index = 1;
			this.menuItemMainEdit.MenuItems.AddRange (new global::System.Windows.Forms.MenuItem [] {
            this.menuItemCut,
            this.menuItemCopy,
            this.menuItemPaste,
            this.menuItemDelete,
            this.menuItemSep,
            this.menuItemInsert,
            this.menuItemInsertRow,
            this.menuItemSep2,
            this.menuItemModify,
            this.menuItemsComment,
            this.menuItemsUncomment,
            this.menuItemFind,
            this.menuItemFindNext,
            this.menuItemReplace,
            this.menuItemGotoRow,
            this.menuItemLastSeparator,
            this.menuItemCalcRiga,
            this.menuItemCalcModel});
			this.menuItemMainEdit.MergeOrder = 1;
			resources.ApplyResources (this.menuItemMainEdit, "menuItemMainEdit");
			// 
			// menuItemCut
			// 
			this.menuItemCut.Index = 0;
			resources.ApplyResources (this.menuItemCut, "menuItemCut");
			this.menuItemCut.Click += new global::System.EventHandler (this.menuItemCut_Click);
			// 
			// menuItemCopy
			// 
			this.menuItemCopy.Index = 1;
			resources.ApplyResources (this.menuItemCopy, "menuItemCopy");
			this.menuItemCopy.Click += new global::System.EventHandler (this.menuItemCopy_Click);
			// 
			// menuItemPaste
			// 
			this.menuItemPaste.Index = 2;
			resources.ApplyResources (this.menuItemPaste, "menuItemPaste");
			this.menuItemPaste.Click += new global::System.EventHandler (this.menuItemPaste_Click);
			// 
			// menuItemDelete
			// 
			this.menuItemDelete.Index = 3;
			resources.ApplyResources (this.menuItemDelete, "menuItemDelete");
			this.menuItemDelete.Click += new global::System.EventHandler (this.menuItemDelete_Click);
			// 
			// menuItemSep
			// 
			this.menuItemSep.Index = 4;
			resources.ApplyResources (this.menuItemSep, "menuItemSep");
			// 
			// menuItemInsert
			// 
			this.menuItemInsert.Index = 5;
			this.menuItemInsert.MenuItems.AddRange (new global::System.Windows.Forms.MenuItem [] {
            this.menuItemLine0,
            this.menuItemLine9,
            this.menuItemSep3OnInsertRow,
            this.menuItemLine1,
            this.menuItemLine1Gps,
            this.menuItemLine2,
            this.menuItemLine2GPS,
            this.menuItemLine3,
            this.menuItemLine4,
            this.menuItemLine5,
            this.menuItemLine6,
            this.menuItemLine7,
            this.menuItemLine8});
			resources.ApplyResources (this.menuItemInsert, "menuItemInsert");
			this.menuItemInsert.Click += new global::System.EventHandler (this.menuItemInsert_Click);
			// 
			// menuItemLine0
			// 
			this.menuItemLine0.Index = 0;
			resources.ApplyResources (this.menuItemLine0, "menuItemLine0");
			this.menuItemLine0.Click += new global::System.EventHandler (this.menuItemLine0_Click);
			// 
			// menuItemLine9
			// 
			this.menuItemLine9.Index = 1;
			resources.ApplyResources (this.menuItemLine9, "menuItemLine9");
			this.menuItemLine9.Click += new global::System.EventHandler (this.menuItemLine9_Click);
			// 
			// menuItemSep3OnInsertRow
			// 
			this.menuItemSep3OnInsertRow.Index = 2;
			resources.ApplyResources (this.menuItemSep3OnInsertRow, "menuItemSep3OnInsertRow");
			// 
			// menuItemLine1
			// 
			this.menuItemLine1.Index = 3;
			resources.ApplyResources (this.menuItemLine1, "menuItemLine1");
			this.menuItemLine1.Click += new global::System.EventHandler (this.menuItemLine1_Click);
			// 
			// menuItemLine1Gps
			// 
			this.menuItemLine1Gps.Index = 4;
			resources.ApplyResources (this.menuItemLine1Gps, "menuItemLine1Gps");
			this.menuItemLine1Gps.Click += new global::System.EventHandler (this.menuItemLine1GPS_Click);
			// 
			// menuItemLine2
			// 
			this.menuItemLine2.Index = 5;
			resources.ApplyResources (this.menuItemLine2, "menuItemLine2");
			this.menuItemLine2.Click += new global::System.EventHandler (this.menuItemLine2_Click);
			// 
			// menuItemLine2GPS
			// 
			this.menuItemLine2GPS.Index = 6;
			resources.ApplyResources (this.menuItemLine2GPS, "menuItemLine2GPS");
			this.menuItemLine2GPS.Click += new global::System.EventHandler (this.menuItemLine2GPS_Click);
			// 
			// menuItemLine3
			// 
			this.menuItemLine3.Index = 7;
			resources.ApplyResources (this.menuItemLine3, "menuItemLine3");
			this.menuItemLine3.Click += new global::System.EventHandler (this.menuItemLine3_Click);
			// 
			// menuItemLine4
			// 
			this.menuItemLine4.Index = 8;
			resources.ApplyResources (this.menuItemLine4, "menuItemLine4");
			this.menuItemLine4.Click += new global::System.EventHandler (this.menuItemLine4_Click);
			// 
			// menuItemLine5
			// 
			this.menuItemLine5.Index = 9;
			resources.ApplyResources (this.menuItemLine5, "menuItemLine5");
			this.menuItemLine5.Click += new global::System.EventHandler (this.menuItemLine5_Click);
			// 
			// menuItemLine6
			// 
			this.menuItemLine6.Index = global::Beldetor.PGEO.WinForms.Forms.Booklet.FormBooklet.CELLINDEXDivisionOverviewParticellaStatoNuovoSuperficie;
			resources.ApplyResources (this.menuItemLine6, "menuItemLine6");
			this.menuItemLine6.Click += new global::System.EventHandler (this.menuItemLine6_Click);
			// 
			// menuItemLine7
			// 
			this.menuItemLine7.Index = global::Beldetor.PGEO.WinForms.Forms.Booklet.FormBooklet.CELLINDEXDivisionOverviewParticellaStatoNuovoRedditoDominicale;
			resources.ApplyResources (this.menuItemLine7, "menuItemLine7");
			this.menuItemLine7.Click += new global::System.EventHandler (this.menuItemLine7_Click);
			// 
			// menuItemLine8
			// 
			this.menuItemLine8.Index = global::Beldetor.PGEO.WinForms.Forms.Booklet.FormBooklet.CELLINDEXDivisionOverviewParticellaStatoNuovoRedditoAgrario;
			resources.ApplyResources (this.menuItemLine8, "menuItemLine8");
			this.menuItemLine8.Click += new global::System.EventHandler (this.menuItemLine8_Click);
			// 
			// menuItemInsertRow
			// 
			this.menuItemInsertRow.Index = 6;
			resources.ApplyResources (this.menuItemInsertRow, "menuItemInsertRow");
			this.menuItemInsertRow.Click += new global::System.EventHandler (this.menuItemInsertRow_Click);
			// 
			// menuItemSep2
			// 
			this.menuItemSep2.Index = 7;
			resources.ApplyResources (this.menuItemSep2, "menuItemSep2");
			// 
			// menuItemModify
			// 
			this.menuItemModify.Index = 8;
			resources.ApplyResources (this.menuItemModify, "menuItemModify");
			this.menuItemModify.Click += new global::System.EventHandler (this.menuItemModify_Click);
			// 
			// menuItemsComment
			// 
			this.menuItemsComment.Index = 9;
			resources.ApplyResources (this.menuItemsComment, "menuItemsComment");
			this.menuItemsComment.Click += new global::System.EventHandler (this.menuItemsComment_Click);
			// 
			// menuItemsUncomment
			// 
			this.menuItemsUncomment.Index = global::Beldetor.PGEO.WinForms.Forms.Booklet.FormBooklet.CELLINDEXDivisionOverviewParticellaStatoNuovoSuperficie;
			resources.ApplyResources (this.menuItemsUncomment, "menuItemsUncomment");
			this.menuItemsUncomment.Click += new global::System.EventHandler (this.menuItemsUncomment_Click);
			// 
			// menuItemFind
			// 
			this.menuItemFind.Index = global::Beldetor.PGEO.WinForms.Forms.Booklet.FormBooklet.CELLINDEXDivisionOverviewParticellaStatoNuovoRedditoDominicale;
			resources.ApplyResources (this.menuItemFind, "menuItemFind");
			this.menuItemFind.Click += new global::System.EventHandler (this.menuItemFind_Click);
			// 
			// menuItemFindNext
			// 
			this.menuItemFindNext.Index = global::Beldetor.PGEO.WinForms.Forms.Booklet.FormBooklet.CELLINDEXDivisionOverviewParticellaStatoNuovoRedditoAgrario;
			resources.ApplyResources (this.menuItemFindNext, "menuItemFindNext");
			this.menuItemFindNext.Click += new global::System.EventHandler (this.menuItemFindNext_Click);
			// 
			// menuItemReplace
			// 
			this.menuItemReplace.Index = 13;
			resources.ApplyResources (this.menuItemReplace, "menuItemReplace");
			this.menuItemReplace.Click += new global::System.EventHandler (this.menuItemReplace_Click);
			// 
			// menuItemGotoRow
			// 
			this.menuItemGotoRow.Index = 14;
			resources.ApplyResources (this.menuItemGotoRow, "menuItemGotoRow");
			this.menuItemGotoRow.Click += new global::System.EventHandler (this.menuItemGotoRow_Click);
			// 
			// menuItemLastSeparator
			// 
			this.menuItemLastSeparator.Index = 15;
			resources.ApplyResources (this.menuItemLastSeparator, "menuItemLastSeparator");
			// 
			// menuItemCalcRiga
			// 
			this.menuItemCalcRiga.Index = 16;
			resources.ApplyResources (this.menuItemCalcRiga, "menuItemCalcRiga");
			this.menuItemCalcRiga.Click += new global::System.EventHandler (this.menuItemCalcRiga_Click);
			// 
			// menuItemCalcModel
			// 
			this.menuItemCalcModel.Index = 17;
			resources.ApplyResources (this.menuItemCalcModel, "menuItemCalcModel");
			this.menuItemCalcModel.Click += new global::System.EventHandler (this.menuItemCalcModel_Click);
			// 
			// toolStripLibretto
			// 
			this.toolStripLibretto.Items.AddRange (new global::System.Windows.Forms.ToolStripItem [] {
            this.toolStripButtonRow0,
            this.toolStripButtonRow9,
            this.toolStripSeparator1,
            this.toolStripButtonRow1,
            this.toolStripButtonRow1GPS,
            this.toolStripButtonRow2,
            this.toolStripButtonRow2GPS,
            this.toolStripButtonRow3,
            this.toolStripButtonRow4,
            this.toolStripButtonRow5,
            this.toolStripButtonRow6,
            this.toolStripButtonRow7,
            this.toolStripButtonRow8});
			resources.ApplyResources (this.toolStripLibretto, "toolStripLibretto");
			this.toolStripLibretto.Name = "toolStripLibretto";
			// 
			// toolStripButtonRow0
			// 
			this.toolStripButtonRow0.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources (this.toolStripButtonRow0, "toolStripButtonRow0");
			this.toolStripButtonRow0.Name = "toolStripButtonRow0";
			this.toolStripButtonRow0.Click += new global::System.EventHandler (this.toolStripButtonRow0_Click);
			// 
			// toolStripButtonRow9
			// 
			this.toolStripButtonRow9.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources (this.toolStripButtonRow9, "toolStripButtonRow9");
			this.toolStripButtonRow9.Name = "toolStripButtonRow9";
			this.toolStripButtonRow9.Click += new global::System.EventHandler (this.toolStripButtonRow9_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources (this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// toolStripButtonRow1
			// 
			this.toolStripButtonRow1.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources (this.toolStripButtonRow1, "toolStripButtonRow1");
			this.toolStripButtonRow1.Name = "toolStripButtonRow1";
			this.toolStripButtonRow1.Click += new global::System.EventHandler (this.toolStripButtonRow1_Click);
			// 
			// toolStripButtonRow1GPS
			// 
			this.toolStripButtonRow1GPS.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources (this.toolStripButtonRow1GPS, "toolStripButtonRow1GPS");
			this.toolStripButtonRow1GPS.Name = "toolStripButtonRow1GPS";
			this.toolStripButtonRow1GPS.Click += new global::System.EventHandler (this.toolStripButtonRow1Gps_Click);
			// 
			// toolStripButtonRow2
			// 
			this.toolStripButtonRow2.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources (this.toolStripButtonRow2, "toolStripButtonRow2");
			this.toolStripButtonRow2.Name = "toolStripButtonRow2";
			this.toolStripButtonRow2.Click += new global::System.EventHandler (this.toolStripButtonRow2_Click);
			// 
			// toolStripButtonRow2GPS
			// 
			this.toolStripButtonRow2GPS.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources (this.toolStripButtonRow2GPS, "toolStripButtonRow2GPS");
			this.toolStripButtonRow2GPS.Name = "toolStripButtonRow2GPS";
			this.toolStripButtonRow2GPS.Click += new global::System.EventHandler (this.toolStripButtonRow2GPS_Click);
			// 
			// toolStripButtonRow3
			// 
			this.toolStripButtonRow3.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources (this.toolStripButtonRow3, "toolStripButtonRow3");
			this.toolStripButtonRow3.Name = "toolStripButtonRow3";
			this.toolStripButtonRow3.Click += new global::System.EventHandler (this.toolStripButtonRow3_Click);
			// 
			// toolStripButtonRow4
			// 
			this.toolStripButtonRow4.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources (this.toolStripButtonRow4, "toolStripButtonRow4");
			this.toolStripButtonRow4.Name = "toolStripButtonRow4";
			this.toolStripButtonRow4.Click += new global::System.EventHandler (this.toolStripButtonRow4_Click);
			// 
			// toolStripButtonRow5
			// 
			this.toolStripButtonRow5.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources (this.toolStripButtonRow5, "toolStripButtonRow5");
			this.toolStripButtonRow5.Name = "toolStripButtonRow5";
			this.toolStripButtonRow5.Click += new global::System.EventHandler (this.toolStripButtonRow5_Click);
			// 
			// toolStripButtonRow6
			// 
			this.toolStripButtonRow6.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources (this.toolStripButtonRow6, "toolStripButtonRow6");
			this.toolStripButtonRow6.Name = "toolStripButtonRow6";
			this.toolStripButtonRow6.Click += new global::System.EventHandler (this.toolStripButtonRow6_Click);
			// 
			// toolStripButtonRow7
			// 
			this.toolStripButtonRow7.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources (this.toolStripButtonRow7, "toolStripButtonRow7");
			this.toolStripButtonRow7.Name = "toolStripButtonRow7";
			this.toolStripButtonRow7.Click += new global::System.EventHandler (this.toolStripButtonRow7_Click);
			// 
			// toolStripButtonRow8
			// 
			this.toolStripButtonRow8.DisplayStyle = global::System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			resources.ApplyResources (this.toolStripButtonRow8, "toolStripButtonRow8");
			this.toolStripButtonRow8.Name = "toolStripButtonRow8";
			this.toolStripButtonRow8.Click += new global::System.EventHandler (this.toolStripButtonRow8_Click);
			// 
			// dataGridViewBooklet
			// 
			this.dataGridViewBooklet.AllowUserToAddRows = false;
			this.dataGridViewBooklet.AllowUserToDeleteRows = false;
			this.dataGridViewBooklet.AllowUserToResizeColumns = false;
			this.dataGridViewBooklet.AutoGenerateColumns = false;
			this.dataGridViewBooklet.AutoSizeColumnsMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			dataGridViewCellStyle9.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle9.BackColor = global::System.Drawing.SystemColors.Control;
			dataGridViewCellStyle9.Font = new global::System.Drawing.Font ("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle9.ForeColor = global::System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle9.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle9.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle9.WrapMode = global::System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewBooklet.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle9;
			this.dataGridViewBooklet.ColumnHeadersHeightSizeMode = global::System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewBooklet.ColumnHeadersVisible = false;
			this.dataGridViewBooklet.Columns.AddRange (new global::System.Windows.Forms.DataGridViewColumn [] {
            this.dataGridViewTextBoxColumn2});
			this.dataGridViewBooklet.DataSource = this.bindingSourceLibretto;
			dataGridViewCellStyle10.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle10.BackColor = global::System.Drawing.SystemColors.Window;
			dataGridViewCellStyle10.Font = new global::System.Drawing.Font ("Courier New", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle10.ForeColor = global::System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle10.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle10.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle10.WrapMode = global::System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewBooklet.DefaultCellStyle = dataGridViewCellStyle10;
			resources.ApplyResources (this.dataGridViewBooklet, "dataGridViewBooklet");
			this.dataGridViewBooklet.Name = "dataGridViewBooklet";
			this.dataGridViewBooklet.ReadOnly = true;
			dataGridViewCellStyle11.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle11.BackColor = global::System.Drawing.SystemColors.Control;
			dataGridViewCellStyle11.Font = new global::System.Drawing.Font ("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle11.ForeColor = global::System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle11.Format = "folderBrowser";
			dataGridViewCellStyle11.NullValue = "0";
			dataGridViewCellStyle11.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle11.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle11.WrapMode = global::System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewBooklet.RowHeadersDefaultCellStyle = dataGridViewCellStyle11;
			this.dataGridViewBooklet.RowHeadersWidthSizeMode = global::System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dataGridViewBooklet.SelectionMode = global::System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewBooklet.CellMouseDoubleClick += new global::System.Windows.Forms.DataGridViewCellMouseEventHandler (this.dataGridViewBooklet_CellMouseDoubleClick);
			this.dataGridViewBooklet.DataBindingComplete += new global::System.Windows.Forms.DataGridViewBindingCompleteEventHandler (this.dataGridViewBooklet_DataBindingComplete);
			this.dataGridViewBooklet.SelectionChanged += new global::System.EventHandler (this.dataGridViewBooklet_SelectionChanged);
			this.dataGridViewBooklet.MouseClick += new global::System.Windows.Forms.MouseEventHandler (this.dataGridViewBooklet_MouseClick);
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewTextBoxColumn2.DataPropertyName = "DisplayValue";
			this.dataGridViewTextBoxColumn2.FillWeight = 180F;
			resources.ApplyResources (this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			this.dataGridViewTextBoxColumn2.ReadOnly = true;
			// 
			// bindingSourceLibretto
			// 
			this.bindingSourceLibretto.AllowNew = false;
			this.bindingSourceLibretto.DataMember = "RigheLibretto";
			this.bindingSourceLibretto.DataSource = typeof(Libretto);
			// 
			// panelBooklet
			// 
			this.panelBooklet.Controls.Add (this.dataGridViewBooklet);
			this.panelBooklet.Controls.Add (this.toolStripLibretto);
			this.panelBooklet.Controls.Add (this.panelDebug);
			resources.ApplyResources (this.panelBooklet, "panelBooklet");
			this.panelBooklet.Name = "panelBooklet";
			// 
			// panelDebug
			// 
			this.panelDebug.Controls.Add (this.label1);
			this.panelDebug.Controls.Add (this.buttonDebug);
			resources.ApplyResources (this.panelDebug, "panelDebug");
			this.panelDebug.Name = "panelDebug";
			// 
			// label1
			// 
			resources.ApplyResources (this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// buttonDebug
			// 
			resources.ApplyResources (this.buttonDebug, "buttonDebug");
			this.buttonDebug.Name = "buttonDebug";
			this.buttonDebug.UseVisualStyleBackColor = true;
			this.buttonDebug.Click += new global::System.EventHandler (this.buttonDebug_Click);
			// 
			// tabControlMain
			// 
			this.tabControlMain.Controls.Add (this.tabPage1);
			this.tabControlMain.Controls.Add (this.tabPage2);
			resources.ApplyResources (this.tabControlMain, "tabControlMain");
			this.tabControlMain.Name = "tabControlMain";
			this.tabControlMain.SelectedIndex = 0;
			this.tabControlMain.SelectedIndexChanged += new global::System.EventHandler (this.tabControlMain_SelectedIndexChanged);
			this.tabControlMain.Selecting += new global::System.Windows.Forms.TabControlCancelEventHandler (this.tabControlMain_Selecting);
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add (this.panelBooklet);
			resources.ApplyResources (this.tabPage1, "tabPage1");
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add (this.splitContainerDivAndMov);
			resources.ApplyResources (this.tabPage2, "tabPage2");
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// contextMenu
			// 
			this.contextMenu.Items.AddRange (new global::System.Windows.Forms.ToolStripItem [] {
            this.menuItemToolStripCut,
            this.menuItemToolStripCopy,
            this.menuItemToolStripPaste,
            this.menuItemToolStripDelete});
			this.contextMenu.Name = "contextMenu";
			resources.ApplyResources (this.contextMenu, "contextMenu");
			// 
			// menuItemToolStripCut
			// 
			this.menuItemToolStripCut.Name = "menuItemToolStripCut";
			resources.ApplyResources (this.menuItemToolStripCut, "menuItemToolStripCut");
			this.menuItemToolStripCut.Click += new global::System.EventHandler (this.menuItemCut_Click);
			// 
			// menuItemToolStripCopy
			// 
			this.menuItemToolStripCopy.Name = "menuItemToolStripCopy";
			resources.ApplyResources (this.menuItemToolStripCopy, "menuItemToolStripCopy");
			this.menuItemToolStripCopy.Click += new global::System.EventHandler (this.menuItemCopy_Click);
			// 
			// menuItemToolStripPaste
			// 
			this.menuItemToolStripPaste.Name = "menuItemToolStripPaste";
			resources.ApplyResources (this.menuItemToolStripPaste, "menuItemToolStripPaste");
			this.menuItemToolStripPaste.Click += new global::System.EventHandler (this.menuItemPaste_Click);
			// 
			// menuItemToolStripDelete
			// 
			this.menuItemToolStripDelete.Name = "menuItemToolStripDelete";
			resources.ApplyResources (this.menuItemToolStripDelete, "menuItemToolStripDelete");
			this.menuItemToolStripDelete.Click += new global::System.EventHandler (this.menuItemDelete_Click);
			// 
			// bindingSourceColturaVecchioE
			// 
			this.bindingSourceColturaVecchioE.AllowNew = false;
			this.bindingSourceColturaVecchioE.DataSource = typeof(IntWithString);
			// 
			// bindingSourceColturaVecchioF
			// 
			this.bindingSourceColturaVecchioF.AllowNew = false;
			this.bindingSourceColturaVecchioF.DataSource = typeof(IntWithString);
			// 
			// bindingSourceColturaNuovoF
			// 
			this.bindingSourceColturaNuovoF.AllowNew = false;
			this.bindingSourceColturaNuovoF.DataSource = typeof(IntWithString);
			// 
			// bindingSourceColturaNuovoE
			// 
			this.bindingSourceColturaNuovoE.AllowNew = false;
			this.bindingSourceColturaNuovoE.DataSource = typeof(IntWithString);
			// 
			// $this
			// 
			resources.ApplyResources (this, "$this");
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add (this.tabControlMain);
			this.Menu = this.mainMenu1;
			this.Name = "FormBooklet";
			this.FormClosing += new global::System.Windows.Forms.FormClosingEventHandler (this.FormBooklet_FormClosing);
			this.FormClosed += new global::System.Windows.Forms.FormClosedEventHandler (this.FormBooklet_FormClosed);
			this.Load += new global::System.EventHandler (this.FormBooklet_Load);
			this.splitContainerDivAndMov.Panel1.ResumeLayout (false);
			this.splitContainerDivAndMov.Panel2.ResumeLayout (false);
			this.splitContainerDivAndMov.ResumeLayout (false);
			((global::System.ComponentModel.ISupportInitialize)(this.dataGridViewDivisionOverview)).EndInit ();
			((global::System.ComponentModel.ISupportInitialize)(this.bindingSourceColtura)).EndInit ();
			((global::System.ComponentModel.ISupportInitialize)(this.bindingSourceProspettoDivisione)).EndInit ();
			this.panelDivHeader.ResumeLayout (false);
			this.gbxScavalco.ResumeLayout (false);
			this.gbxScavalco.PerformLayout ();
			this.panelPreStatoDivisionOverview.ResumeLayout (false);
			this.panelNuovoStatoDivisionOverview.ResumeLayout (false);
			this.panelPreTipoDivisionOverview.ResumeLayout (false);
			this.panelPre7DivisionOverview.ResumeLayout (false);
			this.panelPre6DivisionOverview.ResumeLayout (false);
			this.panelPre2DivisionOverview.ResumeLayout (false);
			this.panelNuovo1DivisionOverview.ResumeLayout (false);
			this.panelNuovo4DivisionOverview.ResumeLayout (false);
			this.panelPre5DivisionOverview.ResumeLayout (false);
			this.panelNuovoRedditiDivisionOverview.ResumeLayout (false);
			this.panelNuovo6DivisionOverview.ResumeLayout (false);
			this.panelNuovo5DivisionOverview.ResumeLayout (false);
			this.panelNuovo3DivisionOverview.ResumeLayout (false);
			this.panelNuovo2DivisionOverview.ResumeLayout (false);
			this.panelPre4DivisionOverview.ResumeLayout (false);
			this.panelPre3DivisionOverview.ResumeLayout (false);
			this.panelPre1DivisionOverview.ResumeLayout (false);
			this.panel1.ResumeLayout (false);
			((global::System.ComponentModel.ISupportInitialize)(this.dataGridViewMovimenti)).EndInit ();
			((global::System.ComponentModel.ISupportInitialize)(this.bindingSourceTipo)).EndInit ();
			((global::System.ComponentModel.ISupportInitialize)(this.bindingSourceMovement)).EndInit ();
			this.panelMovimentiHeader.ResumeLayout (false);
			this.panel2.ResumeLayout (false);
			this.panelPre2.ResumeLayout (false);
			this.panelPre4.ResumeLayout (false);
			this.panelPre3.ResumeLayout (false);
			this.panelPre6.ResumeLayout (false);
			this.panelPre1.ResumeLayout (false);
			this.toolStripLibretto.ResumeLayout (false);
			this.toolStripLibretto.PerformLayout ();
			((global::System.ComponentModel.ISupportInitialize)(this.dataGridViewBooklet)).EndInit ();
			((global::System.ComponentModel.ISupportInitialize)(this.bindingSourceLibretto)).EndInit ();
			this.panelBooklet.ResumeLayout (false);
			this.panelBooklet.PerformLayout ();
			this.panelDebug.ResumeLayout (false);
			this.panelDebug.PerformLayout ();
			this.tabControlMain.ResumeLayout (false);
			this.tabPage1.ResumeLayout (false);
			this.tabPage2.ResumeLayout (false);
			this.contextMenu.ResumeLayout (false);
			((global::System.ComponentModel.ISupportInitialize)(this.bindingSourceColturaVecchioE)).EndInit ();
			((global::System.ComponentModel.ISupportInitialize)(this.bindingSourceColturaVecchioF)).EndInit ();
			((global::System.ComponentModel.ISupportInitialize)(this.bindingSourceColturaNuovoF)).EndInit ();
			((global::System.ComponentModel.ISupportInitialize)(this.bindingSourceColturaNuovoE)).EndInit ();
			this.ResumeLayout (false);
		}

		private SplitContainer splitContainerDivAndMov;
		private DataGridView dataGridViewDivisionOverview, dataGridViewMovimenti, dataGridViewBooklet;
		private DataGridViewTextBoxColumn numeroBloccoDataGridViewTextBoxColumn, particellaStatoVecchioIdentificativoDataGridViewTextBoxColumn, particellaStatoVecchioClasseDataGridViewTextBoxColumn, particellaStatoVecchioSuperficieDataGridViewTextBoxColumn, annoTipoPrecedenteDataGridViewTextBoxColumn, numeroProtTipoPrecedenteDataGridViewTextBoxColumn, particellaStatoNuovoIdentificativoDataGridViewTextBoxColumn, particellaStatoNuovoClasseDataGridViewTextBoxColumn, particellaStatoNuovoSuperficieDataGridViewTextBoxColumn, particellaStatoNuovoRedditoDominicaleDataGridViewTextBoxColumn, particellaStatoNuovoRedditoAgrarioDataGridViewTextBoxColumn, particellaStatoVecchioDataGridViewTextBoxColumn, particellaStatoNuovoDataGridViewTextBoxColumn, sottoTipoRigaDataGridViewTextBoxColumn, dataGridViewTextBoxColumn3, dataGridViewTextBoxColumn7, dataGridViewTextBoxColumn8, dataGridViewTextBoxColumn6, dataGridViewTextBoxColumn2;
		private DataGridViewComboBoxColumn particellaStatoVecchioColturaDataGridViewTextBoxColumn, particellaStatoNuovoColturaDataGridViewTextBoxColumn, dataGridViewComboBoxColumn1;
		private BindingSource bindingSourceColtura, bindingSourceProspettoDivisione, bindingSourceTipo, bindingSourceMovement, bindingSourceLibretto, bindingSourceColturaVecchioE, bindingSourceColturaVecchioF, bindingSourceColturaNuovoF, bindingSourceColturaNuovoE;
		private Panel panelDivHeader, panelDividerDivisionOverview, panelPreStatoDivisionOverview, panelNuovoStatoDivisionOverview, panelPreTipoDivisionOverview, panelPre7DivisionOverview, panelPre6DivisionOverview, panelPre2DivisionOverview, panelNuovo1DivisionOverview, panelNuovo4DivisionOverview, panelPre5DivisionOverview, panelNuovoRedditiDivisionOverview, panelNuovo6DivisionOverview, panelNuovo5DivisionOverview, panelNuovo3DivisionOverview, panelNuovo2DivisionOverview, panelPre4DivisionOverview, panelPre3DivisionOverview, panelPre1DivisionOverview, panel1, panelMovimentiHeader, panel2, panelPre2, panelPre4, panelPre3, panelPre6, panelPre1, panelBooklet, panelDebug;
		private GroupBox gbxScavalco;
		private Label lblProtocolYear, lblProtocolNumber, label18, label17, label14, label15, label16, label4, label5, label11, label6, label9, label7, label19, label20, label21, label22, label23, label24, label25, label3, label13, label12, label10, label8, label2, label1;
		private TextBox txbProtocolYear, txbProtocolNumber;
		private Button btnUpdate, buttonDebugDIV, buttonDebugMov, buttonDebug;
		private MainMenu mainMenu1;
		private MenuItem menuItemMainFile, menuItemSave, menuItemSaveAs, menuItem1, menuItemPrintOriginalBooklet, menuItemPrintLibrettoNumerato, menuItemPrintLibrCampa, menuItemPrintProspettoDivisione, menuItemCloseLibretto, menuItemInoltra, menuItemSetStateToCancelled, menuItemMainEdit, menuItemCut, menuItemCopy, menuItemPaste, menuItemDelete, menuItemSep, menuItemInsert, menuItemLine0, menuItemLine9, menuItemSep3OnInsertRow, menuItemLine1, menuItemLine1Gps, menuItemLine2, menuItemLine2GPS, menuItemLine3, menuItemLine4, menuItemLine5, menuItemLine6, menuItemLine7, menuItemLine8, menuItemInsertRow, menuItemSep2, menuItemModify, menuItemsComment, menuItemsUncomment, menuItemFind, menuItemFindNext, menuItemReplace, menuItemGotoRow, menuItemLastSeparator, menuItemCalcRiga, menuItemCalcModel;
		private ToolStrip toolStripLibretto;
		private ToolStripButton toolStripButtonRow0, toolStripButtonRow9, toolStripButtonRow1, toolStripButtonRow1GPS, toolStripButtonRow2, toolStripButtonRow2GPS, toolStripButtonRow3, toolStripButtonRow4, toolStripButtonRow5, toolStripButtonRow6, toolStripButtonRow7, toolStripButtonRow8;
		private ToolStripSeparator toolStripSeparator1;
		private TabControl tabControlMain;
		private TabPage tabPage1, tabPage2;
		private ContextMenuStrip contextMenu;
		private ToolStripMenuItem menuItemToolStripCut, menuItemToolStripCopy, menuItemToolStripPaste, menuItemToolStripDelete;
	}
}
