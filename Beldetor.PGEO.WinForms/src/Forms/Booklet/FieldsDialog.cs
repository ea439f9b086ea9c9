/*
 * Builds a fixed-size modal dialog in which subclasses add labelled inputs to a two-column table
 * and then read or write them by control name through the indexer. The OK button runs the
 * overridable Accept and sets DialogResult.OK, which closes the dialog, only when Accept returns
 * true. Cancel closes the dialog through its own DialogResult. On load, the client area is sized
 * to fit the table and the button row, so all fields must be added before the form is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Beldetor.PGEO.WinForms.Forms.Booklet
{
    /// <summary>A dialog of labelled input fields (named after what they hold) with OK and Cancel; OK closes it when Accept agrees.</summary>
    public class FieldsDialog : Form
    {
        /// <summary>
        /// Two columns, so each Add puts its label in the left cell and its input in the right
        /// cell, giving one row per field.
        /// </summary>
        private readonly TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(6) };
        /// <summary>
        /// Right-to-left flow places the first control added at the right edge.
        /// </summary>
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };

        public FieldsDialog() : this(string.Empty) { }

        protected FieldsDialog(string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // Cancel carries DialogResult.Cancel, so it closes the dialog without calling Accept.
            // OK has no DialogResult, so its click handler decides whether the dialog closes.
            Button ok = new Button { Name = "buttonOk", Text = "OK" }, cancel = new Button { Name = "buttonCancel", Text = Properties.Resources.buttonTextCancel, DialogResult = DialogResult.Cancel };
            // When Accept returns false, the dialog stays open and keeps the entered values.
            ok.Click += delegate { if (Accept()) DialogResult = DialogResult.OK; };
            // With right-to-left flow, Cancel sits at the far right and OK sits to its left.
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(buttons);
            // The table is added after the buttons so that docking places it above the button row,
            // since both are docked to the top.
            Controls.Add(table);
            // Enter triggers OK, so Accept runs for Enter as well as for a click. Escape triggers
            // Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        protected T Add<T>(string name, string label, T input) where T : Control
        {
            input.Name = name;
            // Inputs narrower than 220 are widened to 220. Wider inputs keep their width.
            if (input.Width < 220)
                input.Width = 220;
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(input);
            return input;
        }

        protected TextBox AddField(string name, string label, string text = "")
        {
            return Add(name, label, new TextBox { Text = text });
        }

        protected ComboBox AddChoice(string name, string label, params string[] items)
        {
            ComboBox combo = Add(name, label, new ComboBox());
            // When items are given, the first one is preselected by setting Text. With no items,
            // the combo starts empty.
            combo.Items.AddRange(items);
            if (items.Length > 0)
                combo.Text = items[0];
            return combo;
        }

        protected DateTimePicker AddDate(string name, string label, string format)
        {
            return Add(name, label, new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = format });
        }

        /// <summary>The trimmed text of the named field.</summary>
        protected string this[string name]
        {
            // Only names passed to Add can be looked up. The getter trims and the setter does not,
            // so a value set as " 5 " reads back as "5".
            get { return table.Controls[name].Text.Trim(); }
            set { table.Controls[name].Text = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Sizing happens here rather than in the constructor because subclass constructors add
            // their fields after the base constructor has run.
            ClientSize = new Size(table.PreferredSize.Width, table.PreferredSize.Height + buttons.PreferredSize.Height);
        }

        /// <summary>
        /// The default accepts everything. Subclasses override this to validate and return false to
        /// keep the dialog open.
        /// </summary>
        protected virtual bool Accept()
        {
            return true;
        }
    }
}
