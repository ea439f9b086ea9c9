namespace IT.JALNORIA.RotoTraslazione
{
    partial class FormRotoTraslate
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Liberare le risorse in uso.
        /// </summary>
        /// <param name="disposing">true se le risorse gestite devono essere eliminate</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione Windows Form

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRotoTraslate));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblCartographicReference = new System.Windows.Forms.Label();
            this.lblOverview = new System.Windows.Forms.Label();
            this.lblAverageEst = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOrigin = new System.Windows.Forms.Button();
            this.btnOrientation = new System.Windows.Forms.Button();
            this.btnRototraslate = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.dgvReferncePoints = new System.Windows.Forms.DataGridView();
            this.rotoTraslationPointBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.lblOrientation = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblOrigin = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txtInformations = new System.Windows.Forms.TextBox();
            this.nomeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.coordinataNordColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.coordinataEstColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AttendibilitaColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Nord_TAFColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Est_TAFColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DirezioneColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ModuloColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvReferncePoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rotoTraslationPointBindingSource)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.lblCartographicReference);
            this.groupBox1.Controls.Add(this.lblOverview);
            this.groupBox1.Controls.Add(this.lblAverageEst);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lblCartographicReference
            // 
            resources.ApplyResources(this.lblCartographicReference, "lblCartographicReference");
            this.lblCartographicReference.Name = "lblCartographicReference";
            // 
            // lblOverview
            // 
            resources.ApplyResources(this.lblOverview, "lblOverview");
            this.lblOverview.Name = "lblOverview";
            // 
            // lblAverageEst
            // 
            resources.ApplyResources(this.lblAverageEst, "lblAverageEst");
            this.lblAverageEst.Name = "lblAverageEst";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnConfirm
            // 
            resources.ApplyResources(this.btnConfirm, "btnConfirm");
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOrigin
            // 
            resources.ApplyResources(this.btnOrigin, "btnOrigin");
            this.btnOrigin.Name = "btnOrigin";
            this.btnOrigin.UseVisualStyleBackColor = true;
            this.btnOrigin.Click += new System.EventHandler(this.btnOrigin_Click);
            // 
            // btnOrientation
            // 
            resources.ApplyResources(this.btnOrientation, "btnOrientation");
            this.btnOrientation.Name = "btnOrientation";
            this.btnOrientation.UseVisualStyleBackColor = true;
            this.btnOrientation.Click += new System.EventHandler(this.btnOrientation_Click);
            // 
            // btnRototraslate
            // 
            resources.ApplyResources(this.btnRototraslate, "btnRototraslate");
            this.btnRototraslate.Name = "btnRototraslate";
            this.btnRototraslate.UseVisualStyleBackColor = true;
            this.btnRototraslate.Click += new System.EventHandler(this.btnRototraslate_Click);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // dgvReferncePoints
            // 
            resources.ApplyResources(this.dgvReferncePoints, "dgvReferncePoints");
            this.dgvReferncePoints.AllowUserToAddRows = false;
            this.dgvReferncePoints.AllowUserToDeleteRows = false;
            this.dgvReferncePoints.AllowUserToResizeColumns = false;
            this.dgvReferncePoints.AllowUserToResizeRows = false;
            this.dgvReferncePoints.AutoGenerateColumns = false;
            this.dgvReferncePoints.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgvReferncePoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvReferncePoints.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nomeColumn,
            this.coordinataNordColumn,
            this.coordinataEstColumn,
            this.AttendibilitaColumn,
            this.Nord_TAFColumn,
            this.Est_TAFColumn,
            this.DirezioneColumn,
            this.ModuloColumn});
            this.dgvReferncePoints.DataSource = this.rotoTraslationPointBindingSource;
            this.dgvReferncePoints.MultiSelect = false;
            this.dgvReferncePoints.Name = "dgvReferncePoints";
            this.dgvReferncePoints.ReadOnly = true;
            this.dgvReferncePoints.RowHeadersVisible = false;
            this.dgvReferncePoints.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvReferncePoints.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvReferncePoints_DataBindingComplete);
            // 
            // rotoTraslationPointBindingSource
            // 
            this.rotoTraslationPointBindingSource.DataSource = typeof(IT.JALNORIA.Libretto.ELAB.PuntoFiducialeRilevato);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.lblOrientation);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.lblOrigin);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // lblOrientation
            // 
            resources.ApplyResources(this.lblOrientation, "lblOrientation");
            this.lblOrientation.Name = "lblOrientation";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // lblOrigin
            // 
            resources.ApplyResources(this.lblOrigin, "lblOrigin");
            this.lblOrigin.Name = "lblOrigin";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.txtInformations);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // txtInformations
            // 
            resources.ApplyResources(this.txtInformations, "txtInformations");
            this.txtInformations.BackColor = System.Drawing.Color.White;
            this.txtInformations.Name = "txtInformations";
            this.txtInformations.ReadOnly = true;
            // 
            // nomeColumn
            // 
            this.nomeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nomeColumn.DataPropertyName = "Nome";
            resources.ApplyResources(this.nomeColumn, "nomeColumn");
            this.nomeColumn.Name = "nomeColumn";
            this.nomeColumn.ReadOnly = true;
            // 
            // coordinataNordColumn
            // 
            this.coordinataNordColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.coordinataNordColumn.DataPropertyName = "CoordinataNord";
            resources.ApplyResources(this.coordinataNordColumn, "coordinataNordColumn");
            this.coordinataNordColumn.Name = "coordinataNordColumn";
            this.coordinataNordColumn.ReadOnly = true;
            // 
            // coordinataEstColumn
            // 
            this.coordinataEstColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.coordinataEstColumn.DataPropertyName = "CoordinataEst";
            resources.ApplyResources(this.coordinataEstColumn, "coordinataEstColumn");
            this.coordinataEstColumn.Name = "coordinataEstColumn";
            this.coordinataEstColumn.ReadOnly = true;
            // 
            // AttendibilitaColumn
            // 
            this.AttendibilitaColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.AttendibilitaColumn, "AttendibilitaColumn");
            this.AttendibilitaColumn.Name = "AttendibilitaColumn";
            this.AttendibilitaColumn.ReadOnly = true;
            // 
            // Nord_TAFColumn
            // 
            this.Nord_TAFColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.Nord_TAFColumn, "Nord_TAFColumn");
            this.Nord_TAFColumn.Name = "Nord_TAFColumn";
            this.Nord_TAFColumn.ReadOnly = true;
            // 
            // Est_TAFColumn
            // 
            this.Est_TAFColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.Est_TAFColumn, "Est_TAFColumn");
            this.Est_TAFColumn.Name = "Est_TAFColumn";
            this.Est_TAFColumn.ReadOnly = true;
            // 
            // DirezioneColumn
            // 
            this.DirezioneColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            resources.ApplyResources(this.DirezioneColumn, "DirezioneColumn");
            this.DirezioneColumn.Name = "DirezioneColumn";
            this.DirezioneColumn.ReadOnly = true;
            // 
            // ModuloColumn
            // 
            this.ModuloColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            resources.ApplyResources(this.ModuloColumn, "ModuloColumn");
            this.ModuloColumn.Name = "ModuloColumn";
            this.ModuloColumn.ReadOnly = true;
            // 
            // FormRotoTraslate
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.dgvReferncePoints);
            this.Controls.Add(this.btnRototraslate);
            this.Controls.Add(this.btnOrientation);
            this.Controls.Add(this.btnOrigin);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.groupBox1);
            this.Name = "FormRotoTraslate";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RotoTraslate_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvReferncePoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rotoTraslationPointBindingSource)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblCartographicReference;
        private System.Windows.Forms.Label lblOverview;
        private System.Windows.Forms.Label lblAverageEst;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnConfirm;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOrigin;
        private System.Windows.Forms.Button btnOrientation;
        private System.Windows.Forms.Button btnRototraslate;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.DataGridView dgvReferncePoints;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label lblOrientation;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblOrigin;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox txtInformations;
        private System.Windows.Forms.BindingSource rotoTraslationPointBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn nomeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn coordinataNordColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn coordinataEstColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn AttendibilitaColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn Nord_TAFColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn Est_TAFColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DirezioneColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ModuloColumn;
    }
}
