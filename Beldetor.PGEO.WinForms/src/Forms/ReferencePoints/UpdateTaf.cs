/*
 * A dialog that replaces the local TAF archive and reports the result. StartUpdate does everything
 * in one pass on the UI thread: it gets a file name, copies the existing archive to a ".bak" file,
 * copies the chosen file over the archive, and calls librettoBL.UpdateTaf. On error it either
 * copies the backup back or deletes the new copy; on success it deletes the backup. Once copying
 * has started, every path ends in Finish, which restores the cursor, enables OK and shows the
 * message.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Common.Helpers;

namespace Beldetor.PGEO.WinForms.Forms.ReferencePoints
{
    /// <summary>
    /// Replaces the local TAF archive (setting TAFAccessPath) with a TAF file that the user chooses, then lets the
    /// business logic drop the personal points that the TAF now holds, and shows the counts. A failed update puts
    /// the previous archive back.
    /// </summary>
    public class UpdateTaf : Form
    {
        readonly ILibrettoBL librettoBL;
        readonly TextBox textBoxResults = new TextBox { Name = "textBoxResults", Location = new Point(12, 12), Size = new Size(396, 130), Multiline = true, ReadOnly = true };
        /// <summary>
        /// Starts disabled and only Finish enables it, so the button cannot close the dialog before
        /// a result is shown.
        /// </summary>
        readonly Button buttonClose = new Button { Name = "buttonClose", Location = new Point(333, 150), Text = "OK", Enabled = false };

        public UpdateTaf(ILibrettoBL librettoBL)
        {
            this.librettoBL = librettoBL;
            Text = "TAF";
            ClientSize = new Size(420, 185);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.AddRange(new Control[] { textBoxResults, buttonClose });
            buttonClose.Click += delegate { Close(); };
        }

        /// <summary>The TAF file to read; when empty, StartUpdate asks for it.</summary>
        public string TafFileName { get; set; }

        public void StartUpdate()
        {
            if (string.IsNullOrEmpty(TafFileName))
            {
                using (OpenFileDialog dialog = new OpenFileDialog { Title = Properties.Resources.TafUpdateFileSelection, Filter = "TAF (*.mdb)|*.mdb|*.*|*.*" })
                {
                    // Cancelling the file choice closes this form and skips every file operation.
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                    {
                        Close();
                        return;
                    }
                    TafFileName = dialog.FileName;
                }
            }
            Cursor = Cursors.WaitCursor;
            textBoxResults.Text = TafFileName;
            // Forces a repaint now, because the copies and UpdateTaf block painting until Finish.
            Refresh();

            // With the default "taf.mdb", this gives taf.mdb in the startup folder and taf.mdb.bak
            // beside it.
            string tafPath = Path.Combine(Application.StartupPath, Properties.Settings.Default.TAFAccessPath), backupPath = tafPath + ".bak";
            bool hadTaf = File.Exists(tafPath);
            try
            {
                if (hadTaf)
                    File.Copy(tafPath, backupPath, true);
                File.Copy(TafFileName, tafPath, true);
            }
            catch (Exception ex)
            {
                Finish(Properties.Resources.TafUpdateErrorReplacingFile + Environment.NewLine + ex.Message, MessageBoxIcon.Error);
                return;
            }

            // The counts are formatted even after an exception, so they start at zero. They stay
            // zero unless UpdateTaf assigned them before throwing.
            long removed = 0, kept = 0, analyzed = 0, tafCount = 0;
            string error = null;
            try
            {
                ValidationError validationError = librettoBL.UpdateTaf(out removed, out kept, out analyzed, out tafCount);
                // A returned ValidationError that has no errors counts as success.
                if (validationError != null && validationError.HasErrors())
                    error = StringUtils.GetFormatedString(Properties.Resources.ImportTafError, validationError, Properties.Resources.ResourceManager);
            }
            catch (Exception ex)
            {
                error = Properties.Resources.ImportTafError + Environment.NewLine + ex.Message;
            }
            string counts = string.Format(Properties.Resources.TafUpdateCounts, tafCount, analyzed, removed, kept);
            if (error != null)
            {
                try
                {
                    // If there was no earlier archive, the copied file is deleted so that no
                    // archive is left.
                    if (hadTaf)
                        File.Copy(backupPath, tafPath, true);
                    else
                        File.Delete(tafPath);
                }
                catch (Exception ex)
                {
                    // A failed restore is appended to the error, which is kept.
                    error += Environment.NewLine + Properties.Resources.TafUpdateRestoreFailed + Environment.NewLine + ex.Message;
                }
                Finish(error + Environment.NewLine + counts, MessageBoxIcon.Error);
                return;
            }
            if (hadTaf)
                File.Delete(backupPath);
            Finish(Properties.Resources.ImportTafResults + Environment.NewLine + counts, MessageBoxIcon.Information);
        }

        void Finish(string message, MessageBoxIcon icon)
        {
            Cursor = Cursors.Default;
            // "\r\n" is collapsed to "\n" before each "\n" is expanded to Environment.NewLine.
            // Expanding first would turn "\r\n" into "\r\r\n".
            textBoxResults.Text = message.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            buttonClose.Enabled = true;
            MessageBox.Show(this, message, Text, MessageBoxButtons.OK, icon);
        }
    }
}
