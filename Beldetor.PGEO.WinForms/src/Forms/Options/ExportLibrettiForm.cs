/*
 * Copies every local booklet into a remote database file chosen by its folder. On OK it checks
 * that the database file exists in that folder, then reads all local booklets with their binaries
 * while the local database is still active. It then switches the database to the remote folder for
 * the lifetime of RecordsExportForm and switches back afterwards.
 */
using System;
using System.Collections.Generic;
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
    public class ExportLibrettiForm : FolderDialogForm
    {
        public ExportLibrettiForm()
            : base(Properties.Resources.FinishCopyBookletsWindowTitle, string.Format(Properties.Resources.CopyRecordsLocalMdbTo0, TransversalSettings.Default.MSAccessFileName))
        {
            buttonOk.Click += buttonOk_Click;
        }

        void buttonOk_Click(object sender, EventArgs e)
        {
            string remoteDirectory = textBoxDirectory.Text.Trim();
            string remoteFile = Path.Combine(remoteDirectory, TransversalSettings.Default.MSAccessFileName);
            // An empty folder, or a folder without the database file, stops here and leaves the
            // dialog open.
            if (remoteDirectory.Length == 0 || !File.Exists(remoteFile))
            {
                MessageBox.Show(string.Format(Properties.Resources.RemoteMdbFile0DoesntExist, remoteFile), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            ILibrettoBL librettoBL = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();
            long count;
            Dictionary<Libretto, Binary> libretti = new Dictionary<Libretto, Binary>();
            // Booklets and binaries are read before SetDb, so they come from the local database.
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
                // ResetDb runs in finally, so an exception in the copy form still restores the
                // local database.
                MsAccessUtils.ResetDb();
            }
            // OK is set whatever the copy form did, so the caller learns only that the copy form
            // was shown.
            DialogResult = DialogResult.OK;
        }
    }
}
