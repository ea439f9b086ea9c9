namespace ZALROVEX
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    public partial class FrmStampa
    {
        private Button btnEsci;
        private Button btnStampa;
        private RadioButton rbxA3;
        private RadioButton rbxA4;

        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(FrmStampa));
            this.btnStampa = new Button();
            this.btnEsci = new Button();
            this.gbxOpzioni = new GroupBox();
            this.gbxFormato = new GroupBox();
            this.rbxA3 = new RadioButton();
            this.rbxA4 = new RadioButton();
            this.gbxScala = new GroupBox();
            this.rbtScala = new RadioButton();
            this.rbtExtend = new RadioButton();
            this.cbxFreccia = new CheckBox();
            this.cbxBarra = new CheckBox();
            this.gbxOpzioni.SuspendLayout();
            this.gbxFormato.SuspendLayout();
            this.gbxScala.SuspendLayout();
            base.SuspendLayout();
            manager.ApplyResources(this.btnStampa, "btnStampa");
            this.btnStampa.Name = "btnStampa";
            this.btnStampa.UseVisualStyleBackColor = true;
            this.btnStampa.Click += new EventHandler(this.btnStampa_Click);
            manager.ApplyResources(this.btnEsci, "btnEsci");
            this.btnEsci.Name = "btnEsci";
            this.btnEsci.UseVisualStyleBackColor = true;
            this.btnEsci.Click += new EventHandler(this.btnEsci_Click);
            this.gbxOpzioni.Controls.Add(this.gbxFormato);
            this.gbxOpzioni.Controls.Add(this.gbxScala);
            this.gbxOpzioni.Controls.Add(this.cbxFreccia);
            this.gbxOpzioni.Controls.Add(this.cbxBarra);
            manager.ApplyResources(this.gbxOpzioni, "gbxOpzioni");
            this.gbxOpzioni.Name = "gbxOpzioni";
            this.gbxOpzioni.TabStop = false;
            this.gbxFormato.Controls.Add(this.rbxA3);
            this.gbxFormato.Controls.Add(this.rbxA4);
            manager.ApplyResources(this.gbxFormato, "gbxFormato");
            this.gbxFormato.Name = "gbxFormato";
            this.gbxFormato.TabStop = false;
            manager.ApplyResources(this.rbxA3, "rbxA3");
            this.rbxA3.Name = "rbxA3";
            this.rbxA3.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.rbxA4, "rbxA4");
            this.rbxA4.Checked = true;
            this.rbxA4.Name = "rbxA4";
            this.rbxA4.TabStop = true;
            this.rbxA4.UseVisualStyleBackColor = true;
            this.gbxScala.Controls.Add(this.rbtScala);
            this.gbxScala.Controls.Add(this.rbtExtend);
            manager.ApplyResources(this.gbxScala, "gbxScala");
            this.gbxScala.Name = "gbxScala";
            this.gbxScala.TabStop = false;
            manager.ApplyResources(this.rbtScala, "rbtScala");
            this.rbtScala.Checked = true;
            this.rbtScala.Name = "rbtScala";
            this.rbtScala.TabStop = true;
            this.rbtScala.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.rbtExtend, "rbtExtend");
            this.rbtExtend.Name = "rbtExtend";
            this.rbtExtend.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.cbxFreccia, "cbxFreccia");
            this.cbxFreccia.Name = "cbxFreccia";
            this.cbxFreccia.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.cbxBarra, "cbxBarra");
            this.cbxBarra.Name = "cbxBarra";
            this.cbxBarra.UseVisualStyleBackColor = true;
            manager.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.gbxOpzioni);
            base.Controls.Add(this.btnEsci);
            base.Controls.Add(this.btnStampa);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Name = "FrmStampa";
            this.gbxOpzioni.ResumeLayout(false);
            this.gbxOpzioni.PerformLayout();
            this.gbxFormato.ResumeLayout(false);
            this.gbxFormato.PerformLayout();
            this.gbxScala.ResumeLayout(false);
            this.gbxScala.PerformLayout();
            base.ResumeLayout(false);
        }

        private CheckBox cbxBarra;
        private CheckBox cbxFreccia;
        private GroupBox gbxFormato;
        private GroupBox gbxOpzioni;
        private GroupBox gbxScala;
        private RadioButton rbtExtend;
        private RadioButton rbtScala;
    }
}
