using System.Windows.Forms;

namespace Beldetor.PGEO.WinForms.Forms.ReferencePoints
{
    partial class FormReferencePoints
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormReferencePoints));
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuImportTAF = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemCompose = new System.Windows.Forms.MenuItem();
            this.menuItemImport = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.dataGridViewPuntiFiduciali = new System.Windows.Forms.DataGridView();
            this.NameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.comuIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.centinaiaPfDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.numeroDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.atteIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.xUtmDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.yUtmDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.zUtmDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.QuotaElissoidicaDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.puntoFiducialeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.btnAddNew = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.comboBoxComune = new System.Windows.Forms.ComboBox();
            this.labelLocation = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxCentinaia = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxPF = new System.Windows.Forms.TextBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.txtCodiceComune = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPuntiFiduciali)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.puntoFiducialeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1});
            resources.ApplyResources(this.mainMenu1, "mainMenu1");
            // 
            // menuItem1
            // 
            resources.ApplyResources(this.menuItem1, "menuItem1");
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuImportTAF,
            this.menuItem2,
            this.menuItem4});
            this.menuItem1.MergeType = System.Windows.Forms.MenuMerge.Replace;
            // 
            // mnuImportTAF
            // 
            resources.ApplyResources(this.mnuImportTAF, "mnuImportTAF");
            this.mnuImportTAF.Index = 0;
            this.mnuImportTAF.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // menuItem2
            // 
            resources.ApplyResources(this.menuItem2, "menuItem2");
            this.menuItem2.Index = 1;
            this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCompose,
            this.menuItemImport});
            // 
            // menuItemCompose
            // 
            resources.ApplyResources(this.menuItemCompose, "menuItemCompose");
            this.menuItemCompose.Index = 0;
            this.menuItemCompose.Click += new System.EventHandler(this.menuItemCompose_Click);
            // 
            // menuItemImport
            // 
            resources.ApplyResources(this.menuItemImport, "menuItemImport");
            this.menuItemImport.Index = 1;
            this.menuItemImport.Click += new System.EventHandler(this.menuItemImport_Click);
            // 
            // menuItem4
            // 
            resources.ApplyResources(this.menuItem4, "menuItem4");
            this.menuItem4.Index = 2;
            this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
            // 
            // dataGridViewPuntiFiduciali
            // 
            this.dataGridViewPuntiFiduciali.AccessibleDescription = null;
            this.dataGridViewPuntiFiduciali.AccessibleName = null;
            this.dataGridViewPuntiFiduciali.AllowUserToAddRows = false;
            this.dataGridViewPuntiFiduciali.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.dataGridViewPuntiFiduciali, "dataGridViewPuntiFiduciali");
            this.dataGridViewPuntiFiduciali.AutoGenerateColumns = false;
            this.dataGridViewPuntiFiduciali.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewPuntiFiduciali.BackgroundImage = null;
            this.dataGridViewPuntiFiduciali.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewPuntiFiduciali.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameDataGridViewTextBoxColumn,
            this.comuIdDataGridViewTextBoxColumn,
            this.centinaiaPfDataGridViewTextBoxColumn,
            this.numeroDataGridViewTextBoxColumn,
            this.atteIdDataGridViewTextBoxColumn,
            this.xUtmDataGridViewTextBoxColumn,
            this.yUtmDataGridViewTextBoxColumn,
            this.zUtmDataGridViewTextBoxColumn,
            this.QuotaElissoidicaDataGridViewTextBoxColumn});
            this.dataGridViewPuntiFiduciali.DataSource = this.puntoFiducialeBindingSource;
            this.errorProvider.SetError(this.dataGridViewPuntiFiduciali, resources.GetString("dataGridViewPuntiFiduciali.Error"));
            this.dataGridViewPuntiFiduciali.Font = null;
            this.errorProvider.SetIconAlignment(this.dataGridViewPuntiFiduciali, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dataGridViewPuntiFiduciali.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.dataGridViewPuntiFiduciali, ((int)(resources.GetObject("dataGridViewPuntiFiduciali.IconPadding"))));
            this.dataGridViewPuntiFiduciali.MultiSelect = false;
            this.dataGridViewPuntiFiduciali.Name = "dataGridViewPuntiFiduciali";
            this.dataGridViewPuntiFiduciali.ReadOnly = true;
            this.dataGridViewPuntiFiduciali.RowHeadersVisible = false;
            this.dataGridViewPuntiFiduciali.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewPuntiFiduciali.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGridViewPuntiFiduciali_DataBindingComplete);
            // 
            // NameDataGridViewTextBoxColumn
            // 
            this.NameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.NameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            resources.ApplyResources(this.NameDataGridViewTextBoxColumn, "NameDataGridViewTextBoxColumn");
            this.NameDataGridViewTextBoxColumn.Name = "NameDataGridViewTextBoxColumn";
            this.NameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // comuIdDataGridViewTextBoxColumn
            // 
            this.comuIdDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.comuIdDataGridViewTextBoxColumn.DataPropertyName = "ComuId";
            resources.ApplyResources(this.comuIdDataGridViewTextBoxColumn, "comuIdDataGridViewTextBoxColumn");
            this.comuIdDataGridViewTextBoxColumn.Name = "comuIdDataGridViewTextBoxColumn";
            this.comuIdDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // centinaiaPfDataGridViewTextBoxColumn
            // 
            this.centinaiaPfDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.centinaiaPfDataGridViewTextBoxColumn.DataPropertyName = "CentinaiaPf";
            resources.ApplyResources(this.centinaiaPfDataGridViewTextBoxColumn, "centinaiaPfDataGridViewTextBoxColumn");
            this.centinaiaPfDataGridViewTextBoxColumn.Name = "centinaiaPfDataGridViewTextBoxColumn";
            this.centinaiaPfDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // numeroDataGridViewTextBoxColumn
            // 
            this.numeroDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.numeroDataGridViewTextBoxColumn.DataPropertyName = "Numero";
            resources.ApplyResources(this.numeroDataGridViewTextBoxColumn, "numeroDataGridViewTextBoxColumn");
            this.numeroDataGridViewTextBoxColumn.Name = "numeroDataGridViewTextBoxColumn";
            this.numeroDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // atteIdDataGridViewTextBoxColumn
            // 
            this.atteIdDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.atteIdDataGridViewTextBoxColumn.DataPropertyName = "AtteId";
            resources.ApplyResources(this.atteIdDataGridViewTextBoxColumn, "atteIdDataGridViewTextBoxColumn");
            this.atteIdDataGridViewTextBoxColumn.Name = "atteIdDataGridViewTextBoxColumn";
            this.atteIdDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // xUtmDataGridViewTextBoxColumn
            // 
            this.xUtmDataGridViewTextBoxColumn.DataPropertyName = "YUtm";
            resources.ApplyResources(this.xUtmDataGridViewTextBoxColumn, "xUtmDataGridViewTextBoxColumn");
            this.xUtmDataGridViewTextBoxColumn.Name = "xUtmDataGridViewTextBoxColumn";
            this.xUtmDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // yUtmDataGridViewTextBoxColumn
            // 
            this.yUtmDataGridViewTextBoxColumn.DataPropertyName = "XUtm";
            resources.ApplyResources(this.yUtmDataGridViewTextBoxColumn, "yUtmDataGridViewTextBoxColumn");
            this.yUtmDataGridViewTextBoxColumn.Name = "yUtmDataGridViewTextBoxColumn";
            this.yUtmDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // zUtmDataGridViewTextBoxColumn
            // 
            this.zUtmDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.zUtmDataGridViewTextBoxColumn.DataPropertyName = "ZUtm";
            resources.ApplyResources(this.zUtmDataGridViewTextBoxColumn, "zUtmDataGridViewTextBoxColumn");
            this.zUtmDataGridViewTextBoxColumn.Name = "zUtmDataGridViewTextBoxColumn";
            this.zUtmDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // QuotaElissoidicaDataGridViewTextBoxColumn
            // 
            this.QuotaElissoidicaDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.QuotaElissoidicaDataGridViewTextBoxColumn.DataPropertyName = "ZEllissoidica";
            resources.ApplyResources(this.QuotaElissoidicaDataGridViewTextBoxColumn, "QuotaElissoidicaDataGridViewTextBoxColumn");
            this.QuotaElissoidicaDataGridViewTextBoxColumn.Name = "QuotaElissoidicaDataGridViewTextBoxColumn";
            this.QuotaElissoidicaDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // puntoFiducialeBindingSource
            // 
            this.puntoFiducialeBindingSource.DataSource = typeof(Beldetor.PGEO.Entities.PuntoFiduciale);
            // 
            // btnAddNew
            // 
            this.btnAddNew.AccessibleDescription = null;
            this.btnAddNew.AccessibleName = null;
            resources.ApplyResources(this.btnAddNew, "btnAddNew");
            this.btnAddNew.BackgroundImage = null;
            this.errorProvider.SetError(this.btnAddNew, resources.GetString("btnAddNew.Error"));
            this.btnAddNew.Font = null;
            this.errorProvider.SetIconAlignment(this.btnAddNew, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnAddNew.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnAddNew, ((int)(resources.GetObject("btnAddNew.IconPadding"))));
            this.btnAddNew.Name = "btnAddNew";
            this.btnAddNew.UseVisualStyleBackColor = true;
            this.btnAddNew.Click += new System.EventHandler(this.btnAddNew_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.AccessibleDescription = null;
            this.btnEdit.AccessibleName = null;
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.BackgroundImage = null;
            this.errorProvider.SetError(this.btnEdit, resources.GetString("btnEdit.Error"));
            this.btnEdit.Font = null;
            this.errorProvider.SetIconAlignment(this.btnEdit, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnEdit.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnEdit, ((int)(resources.GetObject("btnEdit.IconPadding"))));
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.AccessibleDescription = null;
            this.btnDelete.AccessibleName = null;
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.BackgroundImage = null;
            this.errorProvider.SetError(this.btnDelete, resources.GetString("btnDelete.Error"));
            this.btnDelete.Font = null;
            this.errorProvider.SetIconAlignment(this.btnDelete, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnDelete.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnDelete, ((int)(resources.GetObject("btnDelete.IconPadding"))));
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // buttonHelp
            // 
            this.buttonHelp.AccessibleDescription = null;
            this.buttonHelp.AccessibleName = null;
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.BackgroundImage = null;
            this.errorProvider.SetError(this.buttonHelp, resources.GetString("buttonHelp.Error"));
            this.buttonHelp.Font = null;
            this.errorProvider.SetIconAlignment(this.buttonHelp, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonHelp.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.buttonHelp, ((int)(resources.GetObject("buttonHelp.IconPadding"))));
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // comboBoxComune
            // 
            this.comboBoxComune.AccessibleDescription = null;
            this.comboBoxComune.AccessibleName = null;
            resources.ApplyResources(this.comboBoxComune, "comboBoxComune");
            this.comboBoxComune.BackgroundImage = null;
            this.comboBoxComune.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.errorProvider.SetError(this.comboBoxComune, resources.GetString("comboBoxComune.Error"));
            this.comboBoxComune.Font = null;
            this.comboBoxComune.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.comboBoxComune, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBoxComune.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.comboBoxComune, ((int)(resources.GetObject("comboBoxComune.IconPadding"))));
            this.comboBoxComune.Name = "comboBoxComune";
            this.comboBoxComune.SelectedIndexChanged += new System.EventHandler(this.comboBoxComune_SelectedIndexChanged);
            // 
            // labelLocation
            // 
            this.labelLocation.AccessibleDescription = null;
            this.labelLocation.AccessibleName = null;
            resources.ApplyResources(this.labelLocation, "labelLocation");
            this.errorProvider.SetError(this.labelLocation, resources.GetString("labelLocation.Error"));
            this.labelLocation.Font = null;
            this.errorProvider.SetIconAlignment(this.labelLocation, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelLocation.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelLocation, ((int)(resources.GetObject("labelLocation.IconPadding"))));
            this.labelLocation.Name = "labelLocation";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.errorProvider.SetError(this.label1, resources.GetString("label1.Error"));
            this.label1.Font = null;
            this.errorProvider.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding"))));
            this.label1.Name = "label1";
            // 
            // textBoxCentinaia
            // 
            this.textBoxCentinaia.AccessibleDescription = null;
            this.textBoxCentinaia.AccessibleName = null;
            resources.ApplyResources(this.textBoxCentinaia, "textBoxCentinaia");
            this.textBoxCentinaia.BackgroundImage = null;
            this.errorProvider.SetError(this.textBoxCentinaia, resources.GetString("textBoxCentinaia.Error"));
            this.textBoxCentinaia.Font = null;
            this.errorProvider.SetIconAlignment(this.textBoxCentinaia, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxCentinaia.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.textBoxCentinaia, ((int)(resources.GetObject("textBoxCentinaia.IconPadding"))));
            this.textBoxCentinaia.Name = "textBoxCentinaia";
            this.textBoxCentinaia.Validated += new System.EventHandler(this.textBoxCentinaia_Validated);
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.errorProvider.SetError(this.label2, resources.GetString("label2.Error"));
            this.label2.Font = null;
            this.errorProvider.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.label2, ((int)(resources.GetObject("label2.IconPadding"))));
            this.label2.Name = "label2";
            // 
            // textBoxPF
            // 
            this.textBoxPF.AccessibleDescription = null;
            this.textBoxPF.AccessibleName = null;
            resources.ApplyResources(this.textBoxPF, "textBoxPF");
            this.textBoxPF.BackgroundImage = null;
            this.errorProvider.SetError(this.textBoxPF, resources.GetString("textBoxPF.Error"));
            this.textBoxPF.Font = null;
            this.errorProvider.SetIconAlignment(this.textBoxPF, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxPF.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.textBoxPF, ((int)(resources.GetObject("textBoxPF.IconPadding"))));
            this.textBoxPF.Name = "textBoxPF";
            this.textBoxPF.Validated += new System.EventHandler(this.textBoxPF_Validated);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // txtCodiceComune
            // 
            this.txtCodiceComune.AccessibleDescription = null;
            this.txtCodiceComune.AccessibleName = null;
            resources.ApplyResources(this.txtCodiceComune, "txtCodiceComune");
            this.txtCodiceComune.BackgroundImage = null;
            this.errorProvider.SetError(this.txtCodiceComune, resources.GetString("txtCodiceComune.Error"));
            this.txtCodiceComune.Font = null;
            this.errorProvider.SetIconAlignment(this.txtCodiceComune, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtCodiceComune.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.txtCodiceComune, ((int)(resources.GetObject("txtCodiceComune.IconPadding"))));
            this.txtCodiceComune.Name = "txtCodiceComune";
            this.txtCodiceComune.TextChanged += new System.EventHandler(this.txtCodiceComune_TextChanged);
            // 
            // FormReferencePoints
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.txtCodiceComune);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxPF);
            this.Controls.Add(this.textBoxCentinaia);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBoxComune);
            this.Controls.Add(this.labelLocation);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnAddNew);
            this.Controls.Add(this.dataGridViewPuntiFiduciali);
            this.Font = null;
            this.Menu = this.mainMenu1;
            this.Name = "FormReferencePoints";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPuntiFiduciali)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.puntoFiducialeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem mnuImportTAF;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItemCompose;
        private System.Windows.Forms.MenuItem menuItemImport;
        private System.Windows.Forms.DataGridView dataGridViewPuntiFiduciali;
        private System.Windows.Forms.Button btnAddNew;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.ComboBox comboBoxComune;
        private System.Windows.Forms.Label labelLocation;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxCentinaia;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxPF;
        protected System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.BindingSource puntoFiducialeBindingSource;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.TextBox txtCodiceComune;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn comuIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn centinaiaPfDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn numeroDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn atteIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn xUtmDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn yUtmDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn zUtmDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn QuotaElissoidicaDataGridViewTextBoxColumn;
    }
}
