/*
 * Reads the user's choices from the dialog's radio buttons and check boxes and passes them, with
 * the geometry given to the constructor, to Stampa.createMappa, which works on the owning
 * FrmMain's Mappa. The result is either a path, which is then opened, or an error text, which is
 * shown.
 */
using ZALROVEX;
namespace ZALROVEX
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing.Printing;
    using System.Windows.Forms;
    using IT.JALNORIA.ResourceManager;

    public partial class FrmStampa : Form
    {
        private IContainer components = null;
        private Geometry dati;

        public FrmStampa(Geometry geometrie)
        {
            this.dati = geometrie;
            this.InitializeComponent();
        }

        private void btnEsci_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void btnStampa_Click(object sender, EventArgs e)
        {
            try
            {
                // The owner must be a FrmMain, or this cast throws, and only printer errors are
                // caught below.
                Stampa stampa = new Stampa(((FrmMain) base.Owner).Mappa);
                string errori = null;
                string str2 = stampa.createMappa(this.rbtScala.Checked, this.rbxA4.Checked, this.cbxFreccia.Checked, this.cbxBarra.Checked, this.dati, out errori);
                if (!string.IsNullOrEmpty(str2))
                {
                    // The path is quoted so that xdg-open gets it as one argument even when it
                    // contains spaces.
                    if (Environment.OSVersion.Platform == PlatformID.Unix) Process.Start("xdg-open", "\"" + str2 + "\""); else
                    Process.Start(str2);
                }
                else
                {
                    MessageBox.Show(errori, ResourceManager.GetString("Attenzione"));
                }
                // The dialog closes after success and after a reported error; only
                // InvalidPrinterException keeps it open for another try.
                base.Close();
            }
            catch (InvalidPrinterException)
            {
                MessageBox.Show(ResourceManager.GetString("ErrStampante"), ResourceManager.GetString("Attenzione"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
