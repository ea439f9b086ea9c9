using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.WinForms.Utilities;
using TransversalSettings = Beldetor.PGEO.Transversal.Properties.Settings;

namespace Beldetor.PGEO.WinForms.Forms.Options
{
    /// <summary>Asks for the folder of the remote database and opens the copy of the local booklets into it.</summary>
    public class ExportLibrettiForm : Form
    {
        readonly TextBox textBoxDirectory = new TextBox { Name = "textBoxDirectory", Location = new Point(12, 32), Width = 380 };
        readonly Button buttonBrowse = new Button { Name = "buttonBrowse", Location = new Point(398, 30), Width = 30, Text = "..." };
        readonly Button buttonOk = new Button { Name = "buttonOk", Location = new Point(272, 70), Text = "OK" };
        readonly Button buttonCancel = new Button { Name = "buttonCancel", Location = new Point(353, 70), Text = "Annulla", DialogResult = DialogResult.Cancel };

        public ExportLibrettiForm()
        {
            Text = Properties.Resources.FinishCopyBookletsWindowTitle;
            ClientSize = new Size(440, 105);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] {
                new Label { Location = new Point(12, 12), AutoSize = true, Text = string.Format(Properties.Resources.CopyRecordsLocalMdbTo0, TransversalSettings.Default.MSAccessFileName) },
                textBoxDirectory, buttonBrowse, buttonOk, buttonCancel });
            buttonBrowse.Click += delegate
            {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = textBoxDirectory.Text })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        textBoxDirectory.Text = dialog.SelectedPath;
            };
            buttonOk.Click += buttonOk_Click;
        }

        void buttonOk_Click(object sender, EventArgs e)
        {
            string remoteDirectory = textBoxDirectory.Text.Trim();
            string remoteFile = Path.Combine(remoteDirectory, TransversalSettings.Default.MSAccessFileName);
            if (remoteDirectory.Length == 0 || !File.Exists(remoteFile))
            {
                MessageBox.Show(string.Format(Properties.Resources.RemoteMdbFile0DoesntExist, remoteFile), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            ILibrettoBL librettoBL = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();
            long count;
            Dictionary<Libretto, Binary> libretti = new Dictionary<Libretto, Binary>();
            foreach (Libretto libretto in librettoBL.ReadAllLibretti(null, null, null, out count))
                libretti.Add(libretto, librettoBL.ReadBinaryById(libretto.Id));

            // The copy form reads and writes the remote database; the local one is back in use when it closes.
            MsAccessUtils.SetDb(remoteDirectory);
            try
            {
                using (RecordsExportForm recordsExportForm = new RecordsExportForm(libretti, remoteDirectory))
                    recordsExportForm.ShowDialog(this);
            }
            finally
            {
                MsAccessUtils.ResetDb();
            }
            DialogResult = DialogResult.OK;
        }
    }
}
