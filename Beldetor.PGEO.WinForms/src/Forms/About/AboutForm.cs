/*
 * Builds an about dialog in code. The window title is the first line of the about text, a label
 * stacks the product line with the context values, and a read-only box shows the full text. Logo
 * and LastActivation are static and must be set before the form is created.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.WinForms.Utilities;

namespace Beldetor.PGEO.WinForms.Forms.About
{
    /// <summary>Logo, product and version, the work context and the launch counters (set by the caller).</summary>
    public class AboutForm : Form
    {
        public static Image Logo { get; set; }
        public static string LastActivation { get; set; }

        public AboutForm()
        {
            string fileVersion;
            string about = ProcessUtils.GetAboutBoxText(out fileVersion, "");
            // Splits on both CR and LF, so the title is the first line whatever the line ending.
            string productAndVersion = about.Split('\r', '\n')[0];
            Text = productAndVersion;
            ClientSize = new Size(520, 420);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Button buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(433, 386) };
            // The OK button carries DialogResult.OK, so clicking it or pressing Enter closes a
            // modal dialog.
            AcceptButton = buttonOk;
            string[] lines = new[] { productAndVersion, ContextInfo.AppVersion, ContextInfo.WorkOffice, ContextInfo.WorkProvince, LastActivation };
            // Null or empty values are left out of the label instead of leaving blank lines.
            Controls.AddRange(new Control[] {
                new PictureBox { Image = Logo, Location = new Point(12, 12), Size = new Size(160, 160), SizeMode = PictureBoxSizeMode.Zoom },
                new Label { Location = new Point(184, 12), Size = new Size(324, 160), Text = string.Join(Environment.NewLine, lines.Where(l => !string.IsNullOrEmpty(l))) },
                new TextBox { Location = new Point(12, 184), Size = new Size(496, 190), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Text = about },
                buttonOk });
        }
    }
}
