using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.WinForms.Forms.Booklet;
using Beldetor.PGEO.WinForms.Properties;

namespace IT.JALNORIA.RelazioneTecnica
{
    /// <summary>
    /// The technical report of a booklet, written by the surveyor and kept as a text file named as the booklet PDF export
    /// names its "_rel" attachment (IPdfUtilBL.GetRelazioneTecnicaFileName); GetFileName gives the file the export attaches.
    /// </summary>
    public class frmRelazioneTecnica : Form
    {
        private FlowLayoutPanel panelTop;
        private Label labelLibretto;
        private TextBox textBoxLibretto;
        private TextBox textBoxRelazione;
        private Button buttonSave;
        private Button buttonClose;

        public frmRelazioneTecnica()
        {
            InitializeComponent();
        }

        /// <summary>The report file of the booklet with this display string (two-digit year and protocol, e.g. "23123").</summary>
        public static string GetFileName(string librettoDisplay)
        {
            string description;
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RelazioniTecniche",
                BlAgentConfigurationSection.GetAgent("blSection").Get<IPdfUtilBL>().GetRelazioneTecnicaFileName("relazione.txt", librettoDisplay, out description));
        }

        private void InitializeComponent()
        {
            this.panelTop = new FlowLayoutPanel();
            this.labelLibretto = new Label();
            this.textBoxLibretto = new TextBox();
            this.textBoxRelazione = new TextBox();
            this.buttonSave = new Button();
            this.buttonClose = new Button();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // panelTop
            this.panelTop.AutoSize = true;
            this.panelTop.Dock = DockStyle.Top;
            this.panelTop.Controls.AddRange(new Control[] { this.labelLibretto, this.textBoxLibretto, this.buttonSave, this.buttonClose });
            // labelLibretto
            this.labelLibretto.AutoSize = true;
            this.labelLibretto.Margin = new Padding(6, 7, 0, 0);
            this.labelLibretto.Text = Resources.Libretto;
            // textBoxLibretto
            this.textBoxLibretto.Name = "textBoxLibretto";
            this.textBoxLibretto.Width = 100;
            this.textBoxLibretto.Leave += new EventHandler(this.textBoxLibretto_Leave);
            // buttonSave
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Text = Resources.buttonTextSave;
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            // buttonClose
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Text = Resources.buttonTextClose;
            // textBoxRelazione
            this.textBoxRelazione.AcceptsReturn = true;
            this.textBoxRelazione.Dock = DockStyle.Fill;
            this.textBoxRelazione.Multiline = true;
            this.textBoxRelazione.Name = "textBoxRelazione";
            this.textBoxRelazione.ScrollBars = ScrollBars.Both;
            // frmRelazioneTecnica
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(640, 480);
            this.Controls.Add(this.textBoxRelazione);
            this.Controls.Add(this.panelTop);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Resources.TechnicalRelation;
            this.Load += new EventHandler(this.frmRelazioneTecnica_Load);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>Starts on the booklet open in the main window, if any.</summary>
        private void frmRelazioneTecnica_Load(object sender, EventArgs e)
        {
            FormBooklet booklet = this.Owner == null ? null : this.Owner.MdiChildren.OfType<FormBooklet>().FirstOrDefault(f => f.ActualLoadedLibrettoDat != null && f.ActualLoadedLibrettoDat.DatiStatistici != null);
            if (booklet != null)
                this.textBoxLibretto.Text = booklet.ActualLoadedLibrettoDat.DatiStatistici.DataPresentazioneProtocolloDisplayString;
            this.textBoxLibretto_Leave(sender, e);
        }

        /// <summary>Shows the report already written for the booklet.</summary>
        private void textBoxLibretto_Leave(object sender, EventArgs e)
        {
            string file = GetFileName(this.textBoxLibretto.Text.Trim());
            if (this.textBoxLibretto.Text.Trim().Length > 0 && File.Exists(file))
                this.textBoxRelazione.Text = File.ReadAllText(file);
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (this.textBoxLibretto.Text.Trim().Length == 0)
            {
                MessageBox.Show(Resources.SelectLibretto, this.Text);
                return;
            }
            string file = GetFileName(this.textBoxLibretto.Text.Trim());
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, this.textBoxRelazione.Text);
            MessageBox.Show(string.Format(Resources.SaveSuccessfulToFile0, file), this.Text);
        }
    }
}
