using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Beldetor.PGEO.WinForms.Utilities
{
    /// <summary>A resizable message box whose text scrolls; closing the window answers Cancel.</summary>
    public static class MultilineMessageBox
    {
        public static DialogResult Show(string text, string caption)
        {
            return Show(text, caption, MessageBoxButtons.OK);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            using (Form form = new Form { Text = caption, Size = new Size(640, 420), StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, ShowInTaskbar = false })
            {
                TextBox box = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, TabStop = false, Dock = DockStyle.Fill, Text = Regex.Replace(text ?? "", "\r?\n", "\r\n") };
                FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
                // OK, OKCancel, YesNo, YesNoCancel, RetryCancel, AbortRetryIgnore: one button per name
                MatchCollection names = Regex.Matches(buttons.ToString(), "OK|[A-Z][a-z]+");
                for (int i = names.Count - 1; i >= 0; i--)
                {
                    DialogResult result = (DialogResult)Enum.Parse(typeof(DialogResult), names[i].Value);
                    bar.Controls.Add(new Button { Text = result.ToString(), DialogResult = result, TabIndex = i });
                }
                form.AcceptButton = (IButtonControl)bar.Controls[bar.Controls.Count - 1];
                form.Controls.Add(box);
                form.Controls.Add(bar);
                return form.ShowDialog();
            }
        }
    }
}
