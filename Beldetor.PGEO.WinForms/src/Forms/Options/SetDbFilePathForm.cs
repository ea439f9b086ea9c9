/*
 * On OK it compares the typed folder with the saved one and offers to create a folder that is
 * missing. After asking for confirmation it optionally copies the file in use there and checks
 * that the file exists in the target. Only then does it save the new path. Any refusal or error
 * message returns without saving and leaves the dialog open.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.BusinessLogicInterface;
using TransversalSettings = Beldetor.PGEO.Transversal.Properties.Settings;

namespace Beldetor.PGEO.WinForms.Forms.Options
{
    /// <summary>
    /// The folder of the database file (setting MSAccessFileName) that the program uses, kept in UserMSAccessPath;
    /// empty means the file beside the program. The file in use can be copied into the new folder first.
    /// </summary>
    public class SetDbFilePathForm : FolderDialogForm
    {
        readonly CheckBox checkBoxCopy;

        /// <summary>
        /// The public constructor creates the checkbox first, so it can be passed to the base as a
        /// row and also kept in a field.
        /// </summary>
        public SetDbFilePathForm() : this(new CheckBox { Name = "checkBoxCopy", Width = 416 }) { }

        SetDbFilePathForm(CheckBox checkBoxCopy)
            : base(TransversalSettings.Default.MSAccessFileName, TransversalSettings.Default.MSAccessFileName, checkBoxCopy)
        {
            this.checkBoxCopy = checkBoxCopy;
            textBoxDirectory.Text = TransversalSettings.Default.UserMSAccessPath;
            // The checkbox text names the folder as typed and is updated on every edit.
            textBoxDirectory.TextChanged += delegate { checkBoxCopy.Text = string.Format(Properties.Resources.CopyRecordsLocalMdbTo0, textBoxDirectory.Text); };
            checkBoxCopy.Text = string.Format(Properties.Resources.CopyRecordsLocalMdbTo0, textBoxDirectory.Text);
            buttonOk.Click += buttonOk_Click;
        }

        void buttonOk_Click(object sender, EventArgs e)
        {
            string directory = textBoxDirectory.Text.Trim();
            string current = TransversalSettings.Default.UserMSAccessPath ?? string.Empty;
            // An unchanged folder closes the dialog as cancelled, with nothing to save. The
            // comparison uses the trimmed text, and a null saved path counts as empty.
            if (directory == current)
            {
                DialogResult = DialogResult.Cancel;
                return;
            }
            if (directory.Length > 0 && !Directory.Exists(directory))
            {
                if (MessageBox.Show(Properties.Resources.DirectoryDoesntExistCreate, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                Directory.CreateDirectory(directory);
            }
            if (MessageBox.Show(Properties.Resources.ConfirmLocalMdbChange, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            string fileName = TransversalSettings.Default.MSAccessFileName;
            // An empty folder stands for the program folder, so with nothing saved the source is
            // the file beside the program.
            string source = Path.Combine(current.Length > 0 ? current : Application.StartupPath, fileName);
            string target = Path.Combine(directory.Length > 0 ? directory : Application.StartupPath, fileName);
            if (checkBoxCopy.Checked)
            {
                string lockedBy = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>().CheckIfMsAccessDbLocked();
                // When the database is locked the copy is skipped. Answering Yes goes on without
                // copying, so the target must already hold a file.
                if (!string.IsNullOrEmpty(lockedBy))
                {
                    if (MessageBox.Show(string.Format(Properties.Resources.MsAccessDb0LockedBy1ProceedWithoutDataCopy, source, lockedBy), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                        return;
                }
                else
                {
                    // An existing file in the target folder is overwritten.
                    File.Copy(source, target, true);
                    MessageBox.Show(string.Format(Properties.Resources.DB0CopiedIn1, source, target), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            // This check runs whether or not a copy happened, so the path is saved only when a
            // database file is in place.
            if (!File.Exists(target))
            {
                MessageBox.Show(string.Format(Properties.Resources.RemoteMdbFile0DoesntExist, target), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // An empty string is saved as is, selecting the file beside the program.
            TransversalSettings.Default.UserMSAccessPath = directory;
            TransversalSettings.Default.Save();
            DialogResult = DialogResult.OK;
        }
    }
}
