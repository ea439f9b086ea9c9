using System;
using System.ComponentModel;
using System.Windows.Forms;
using Beldetor.Base.Agent.Configuration;

namespace Beldetor.PGEO.WinForms.Forms.Scavalchi
{
    public class ChooseDAT : Form
    {
        protected Beldetor.PGEO.BusinessLogicInterface.IScavalchiBL ScavalchiBL
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                if (_ScavalchiBL == null)
                {
                    _ScavalchiBL = BlAgentConfigurationSection.GetAgent("blSection").Get<Beldetor.PGEO.BusinessLogicInterface.IScavalchiBL>();
                }
                return _ScavalchiBL;
            }
        }

        
        private System.Collections.Generic.List<Beldetor.PGEO.Entities.Scavalco> scavalchiList;

        //scavalchi bl file
        private Beldetor.PGEO.BusinessLogicInterface.IScavalchiBL _ScavalchiBL;

        //librettoDat
        IT.JALNORIA.Libretto.DAT.Libretto librettoDat;

        //anno
        public int protocolYear;
        //numero
        public int protocolNumber;
        //prefisso uff
        public int officeCode;

        //error in db procedure in db connction
        public bool databaseError;
        //errore on reperimento info x
        public bool noRecordFound;
        //solo a record
        public bool singleRecordFound;

        [System.ComponentModel.Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IT.JALNORIA.Libretto.DAT.Libretto ActualLoadedLibrettoDat
        {
            get { return librettoDat; }
            set { librettoDat = value; }
        }



        public ChooseDAT()
        {
            InitializeComponent();
        }




        /// <param name="protocolYearParam"></param>
        /// <param name="protocolNumberParam"></param>
        /// <param name="officeCodeParam"></param>
        public ChooseDAT(int protocolYearParam, int protocolNumberParam, int officeCodeParam)
        {
            InitializeComponent();
            protocolYear = protocolYearParam;
            protocolNumber = protocolNumberParam;
            officeCode = officeCodeParam;

            LoadScavalchiList();
        }

        private void ChooseDAT_Load(object sender, System.EventArgs e)
        {
        }

        private void LoadScavalchiList()
        {
            //array didascalia
            //y/m/d - protocollo - filename
            string descTab = " - ";

            //get fascicolo scavalco dal tema
            scavalchiList = ScavalchiBL.GetDATFascicolo(protocolYear, protocolNumber, officeCode);
            //se la lista è 0
            if (scavalchiList == null || scavalchiList.Count == 0)
            {
                //immette flag di record non trovato
                noRecordFound = true;
                //avvisa utente di non elaborare
                MessageBox.Show("Il libretto non è in stato di sospensione");
                return;
            }//se è un elemento
            else if (scavalchiList.Count == 1)
            {
                singleRecordFound = true;
                //estrae il numero doc
                int documentNumber = scavalchiList[0].documentNumber;
                //aggiorna dat scavalco
                updateDATScavalco(documentNumber);
            }//se è una lista di elementi
            else
            {
                singleRecordFound = false;
                //per ogni scavalco in archivio..
                foreach (Beldetor.PGEO.Entities.Scavalco scavalco in scavalchiList)
                {
                    //genera la descrionzione da far vedere all'utente
                    string entryDescription = scavalco.progressiveNumber.ToString() + descTab + scavalco.validityDate.ToShortDateString() + descTab + scavalco.fileName;

                    if (!String.IsNullOrEmpty(scavalco.description))
                    {
                        entryDescription += descTab + scavalco.description;
                    }

                    if (!String.IsNullOrEmpty(scavalco.signalization))
                    {
                        entryDescription += descTab + scavalco.signalization;
                    }

                    //la aggiunge alla lista
                    lbxDATList.Items.Add(entryDescription);
                }
            }
        }

        /// <param name="documentNumber"></param>
        private void updateDATScavalco(int documentNumber)
        {
            string dbError;

            //get blob of document
            byte[] fasciocoloBlob = ScavalchiBL.GetBlobFascicolo(documentNumber);

            //try to update database
            if (ScavalchiBL.UpdateDAT(fasciocoloBlob, protocolYear, protocolNumber, officeCode, out dbError))
            {
                //set dialog result
                DialogResult = DialogResult.OK;
            }
            else
            {
                //set db error
                databaseError = true;
                //avvisa utente
                MessageBox.Show("database procedure wrong: " + dbError);
                //set dialog result
                DialogResult = DialogResult.Cancel;
            }
        }

        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            //estrae il numero doc
            int documentNumber = scavalchiList[lbxDATList.SelectedIndex].documentNumber;

            //aggiorna dat scavalco
            updateDATScavalco(documentNumber);
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            //close form
            Close();
        }

        private void btnOpen_Click(object sender, System.EventArgs e)
        {
            //estrae il numero doc
            int documentNumber = scavalchiList[lbxDATList.SelectedIndex].documentNumber;

            //percorso di settaggio
            string tempDatFilePath = System.IO.Path.GetTempPath() + "datToCheck.txt";

            //get blob of document
            byte[] fasciocoloBlob = ScavalchiBL.GetBlobFascicolo(documentNumber);

            //write to temp
            System.IO.File.WriteAllBytes(tempDatFilePath, fasciocoloBlob);

            //start temp dat
            System.Diagnostics.Process.Start(tempDatFilePath);

            //set dialog result
            DialogResult = DialogResult.None;
        }

        private void lbxDATList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (lbxDATList.SelectedIndex >= 0)
            {
                buttonOk.Enabled = true;
                btnOpen.Enabled = true;
            }
            else
            {
                buttonOk.Enabled = false;
                btnOpen.Enabled = false;
            }
        }

    #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseDAT));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnOpen = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.lblChooseDAT = new System.Windows.Forms.Label();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.lbxDATList = new System.Windows.Forms.ListBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.btnOpen);
            this.panel1.Controls.Add(this.buttonOk);
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Name = "panel1";
            // 
            // btnOpen
            // 
            resources.ApplyResources(this.btnOpen, "btnOpen");
            this.btnOpen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOpen.Image = global::Beldetor.PGEO.WinForms.Properties.Resources.document_text;
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // lblChooseDAT
            // 
            resources.ApplyResources(this.lblChooseDAT, "lblChooseDAT");
            this.lblChooseDAT.Name = "lblChooseDAT";
            // 
            // bindingSource1
            // 
            this.bindingSource1.DataSource = typeof(IT.JALNORIA.Libretto.DAT.Libretto);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            this.errorProvider1.DataSource = this.bindingSource1;
            // 
            // lbxDATList
            // 
            resources.ApplyResources(this.lbxDATList, "lbxDATList");
            this.lbxDATList.CausesValidation = false;
            this.lbxDATList.FormattingEnabled = true;
            this.lbxDATList.Name = "lbxDATList";
            this.lbxDATList.SelectedIndexChanged += new System.EventHandler(this.lbxDATList_SelectedIndexChanged);
            // 
            // ChooseDAT
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.lbxDATList);
            this.Controls.Add(this.lblChooseDAT);
            this.Controls.Add(this.panel1);
            this.Name = "ChooseDAT";
            this.ShowIcon = false;
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private Label lblChooseDAT;
        private BindingSource bindingSource1;
        private ErrorProvider errorProvider1;
        private ListBox lbxDATList;
        private Button btnOpen;
    }
}
