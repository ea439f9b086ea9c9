/*
 * Takes a monograph PDF and an existing folder and asks the PDF utility to write the document's
 * images into that folder. Both paths are picked with browse dialogs or typed in. On OK the file
 * and the folder must exist. ImportMonografiaPdf then returns the three image paths and a
 * validation result, and the paths are listed in the final message in either case.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Beldetor.Base.Agent.Configuration;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Common.Helpers;

namespace Beldetor.PGEO.WinForms.Forms.ReferencePoints
{
    /// <summary>Takes the sketch, main and general images back out of a monograph PDF into a folder (IPdfUtilBL.ImportMonografiaPdf).</summary>
    public class ImportMonografie : Form
    {
        readonly TextBox textBoxPdf = new TextBox { Name = "textBoxPdf", Location = new Point(130, 12), Width = 300 };
        readonly TextBox textBoxDirectory = new TextBox { Name = "textBoxDirectory", Location = new Point(130, 42), Width = 300 };

        public ImportMonografie()
        {
            Text = Properties.Resources.Monografia;
            ClientSize = new Size(480, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Button buttonPdf = new Button { Location = new Point(436, 10), Width = 30, Text = "..." };
            Button buttonDirectory = new Button { Location = new Point(436, 40), Width = 30, Text = "..." };
            Button buttonImport = new Button { Name = "buttonImport", Location = new Point(310, 75), Text = "OK" };
            Button buttonClose = new Button { Name = "buttonClose", Location = new Point(391, 75), Text = Properties.Resources.buttonTextCancel, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] {
                new Label { Location = new Point(12, 15), AutoSize = true, Text = "PDF" },
                new Label { Location = new Point(12, 45), AutoSize = true, Text = Properties.Resources.CartellaImmagini },
                textBoxPdf, textBoxDirectory, buttonPdf, buttonDirectory, buttonImport, buttonClose });
            CancelButton = buttonClose;
            buttonPdf.Click += delegate
            {
                using (OpenFileDialog dialog = new OpenFileDialog { Title = Properties.Resources.SelectPDFDialog, Filter = Properties.Resources.ImportPdf })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        textBoxPdf.Text = dialog.FileName;
            };
            buttonDirectory.Click += delegate
            {
                // Opens at the folder already typed in the box.
                using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = textBoxDirectory.Text })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        textBoxDirectory.Text = dialog.SelectedPath;
            };
            buttonImport.Click += buttonImport_Click;
        }

        void buttonImport_Click(object sender, EventArgs e)
        {
            // Both checks run before the PDF utility is called, so it only ever receives an
            // existing file and folder.
            if (!File.Exists(textBoxPdf.Text))
            {
                MessageBox.Show(Properties.Resources.InputPdfFilenameNotFound, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!Directory.Exists(textBoxDirectory.Text))
            {
                MessageBox.Show(Properties.Resources.OutputDirectoryNotFound, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            string sketch, main, general;
            ValidationError validationError = BlAgentConfigurationSection.GetAgent("blSection").Get<IPdfUtilBL>()
                .ImportMonografiaPdf(textBoxPdf.Text, textBoxDirectory.Text, out sketch, out main, out general);
            // The three paths are joined one per line; a null path gives an empty line.
            string files = string.Join(Environment.NewLine, new[] { sketch, main, general });
            // The validation result counts only when it has errors. Then the formatted errors come
            // first with the paths after them; otherwise a success message comes before the paths.
            if (validationError != null && validationError.HasErrors())
                MessageBox.Show(StringUtils.GetFormatedString(null, validationError, Properties.Resources.ResourceManager) + files, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else
                MessageBox.Show(Properties.Resources.MonografiaImportedSuccessfull + Environment.NewLine + files, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
