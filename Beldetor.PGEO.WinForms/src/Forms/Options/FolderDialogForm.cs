/*
 * Base layout for dialogs that ask for a folder. Subclasses pass a title, a label and extra row
 * controls, then hook their own handlers on buttonOk and read textBoxDirectory. buttonOk has no
 * DialogResult, so the dialog stays open until a subclass handler sets one. Cancel closes it
 * through its own DialogResult.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Beldetor.PGEO.WinForms.Forms.Options
{
    /// <summary>
    /// A dialog that asks for a folder: a label, the folder with its browse button, the further controls of the
    /// dialog (one row each), OK and Cancel.
    /// </summary>
    public class FolderDialogForm : Form
    {
        protected readonly TextBox textBoxDirectory = new TextBox { Name = "textBoxDirectory", Location = new Point(12, 32), Width = 380 };
        protected readonly Button buttonOk = new Button { Name = "buttonOk", Text = "OK" };

        protected FolderDialogForm(string title, string label, params Control[] rows)
        {
            Button buttonBrowse = new Button { Name = "buttonBrowse", Location = new Point(398, 30), Width = 30, Text = "..." };
            Button buttonCancel = new Button { Name = "buttonCancel", Text = Properties.Resources.buttonTextCancel, DialogResult = DialogResult.Cancel };
            Text = title;
            // Each extra row adds 25 pixels: with one row the client area is 130 high and the OK
            // and Cancel buttons sit at y 95.
            ClientSize = new Size(440, 105 + 25 * rows.Length);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            buttonOk.Location = new Point(272, 70 + 25 * rows.Length);
            buttonCancel.Location = new Point(353, 70 + 25 * rows.Length);
            for (int i = 0; i < rows.Length; i++)
                rows[i].Location = new Point(12, 62 + 25 * i);
            Controls.Add(new Label { Location = new Point(12, 12), AutoSize = true, Text = label });
            Controls.Add(textBoxDirectory);
            Controls.Add(buttonBrowse);
            Controls.AddRange(rows);
            Controls.AddRange(new Control[] { buttonOk, buttonCancel });
            buttonBrowse.Click += delegate
            {
                // The browser opens at the typed folder and writes back only when closed with OK.
                using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = textBoxDirectory.Text })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        textBoxDirectory.Text = dialog.SelectedPath;
            };
        }
    }
}
