/*
 * Edits or creates one reference point in a fixed dialog whose labels and fields are laid out in
 * pairs by index. The reliability list is bound in the constructor. The comune list must be bound
 * through LoadComboOfComunes before the form loads, because OnLoad selects the point's comune by
 * value. OnLoad copies an existing point into the fields. The OK handler validates every field in
 * one pass, marking each bad one. Only when all pass does it write the values into the same
 * object, or into a new one, and close with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.WinForms.Utilities;

namespace Beldetor.PGEO.WinForms.Forms.ReferencePoints
{
    /// <summary>
    /// A reference point: comune, hundreds and number, coordinates (Est = XUtm, Nord = YUtm), heights, reliability and
    /// demolition date. CurrentPF null means a new point; OK leaves the new or edited point in CurrentPF.
    /// </summary>
    public class EditReferencePoint : Form
    {
        readonly ComboBox comboBoxComune = new ComboBox { Name = "comboBoxComune", DropDownStyle = ComboBoxStyle.DropDownList, MaxDropDownItems = 40 };
        readonly TextBox textBoxCentinaia = new TextBox { Name = "textBoxCentinaia" }, textBoxNumero = new TextBox { Name = "textBoxNumero" },
            textBoxEst = new TextBox { Name = "textBoxEst" }, textBoxNord = new TextBox { Name = "textBoxNord" },
            textBoxQuota = new TextBox { Name = "textBoxQuota" }, textBoxQuotaEllissoidica = new TextBox { Name = "textBoxQuotaEllissoidica" };
        readonly ComboBox comboBoxAttendibilita = new ComboBox { Name = "comboBoxAttendibilita", DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// The check box stands for whether there is a demolition date; unchecked means none.
        /// </summary>
        readonly DateTimePicker dateTimePickerDemolizione = new DateTimePicker { Name = "dateTimePickerDemolizione", ShowCheckBox = true, Checked = false, Format = DateTimePickerFormat.Short };
        readonly Button buttonOk = new Button { Name = "buttonOk", Text = "OK" };
        readonly Button buttonCancel = new Button { Name = "buttonCancel", Text = Properties.Resources.buttonTextCancel, DialogResult = DialogResult.Cancel };
        readonly ErrorProvider errorProvider = new ErrorProvider();

        public EditReferencePoint()
        {
            ClientSize = new Size(380, 330);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            // Labels and fields must keep the same length and order, because label i is paired
            // with field i.
            string[] labels = { Properties.Resources.Comune, Properties.Resources.CentPF, Properties.Resources.PF, Properties.Resources.Est, Properties.Resources.Nord,
                Properties.Resources.Quota, Properties.Resources.QuotaEllissoidica, Properties.Resources.Attendibilità, Properties.Resources.DataDemolizione };
            Control[] fields = { comboBoxComune, textBoxCentinaia, textBoxNumero, textBoxEst, textBoxNord, textBoxQuota, textBoxQuotaEllissoidica, comboBoxAttendibilita, dateTimePickerDemolizione };
            for (int i = 0; i < fields.Length; i++)
            {
                Controls.Add(new Label { Location = new Point(12, 15 + i * 30), AutoSize = true, Text = labels[i] });
                // Only location and width are set, so the height of 0 is ignored. Rows are 30
                // pixels apart; for example, the ninth field sits at y = 12 + 8*30 = 252.
                fields[i].SetBounds(140, 12 + i * 30, 200, 0, BoundsSpecified.Location | BoundsSpecified.Width);
                Controls.Add(fields[i]);
            }
            buttonOk.Location = new Point(184, 292);
            buttonCancel.Location = new Point(265, 292);
            Controls.AddRange(new Control[] { buttonOk, buttonCancel });
            buttonOk.Click += buttonOk_Click;
            // The display text is read from the property named Denominazione plus the two-letter
            // UI language; the value is the Id.
            comboBoxAttendibilita.DisplayMember = "Denominazione" + Localization.GetCurrentUICultureTwoLetterISOLanguageName();
            comboBoxAttendibilita.ValueMember = "Id";
            // Bound once at construction, so the reliabilities are read once per dialog.
            comboBoxAttendibilita.DataSource = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>().ReadAllAttendibilitaPFs();
            Text = Properties.Resources.NewPFTitle;
        }

        /// <summary>
        /// Binds the comune list the same way as the reliability list. The caller supplies the data
        /// and must bind it before the form loads, so that an existing point's comune can be
        /// selected.
        /// </summary>
        public void LoadComboOfComunes(object dataSource)
        {
            comboBoxComune.DisplayMember = "Denominazione" + Localization.GetCurrentUICultureTwoLetterISOLanguageName();
            comboBoxComune.ValueMember = "Id";
            comboBoxComune.DataSource = dataSource;
        }

        PuntoFiduciale currentPF;
        /// <summary>
        /// Setting it also switches the title between new and edit. After OK it holds the saved
        /// object, which for an existing point is the same instance, changed in place.
        /// </summary>
        public PuntoFiduciale CurrentPF
        {
            get { return currentPF; }
            set
            {
                currentPF = value;
                Text = value == null ? Properties.Resources.NewPFTitle : Properties.Resources.EditPFTitle;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // A new point leaves every field empty and the demolition date unchecked.
            if (currentPF == null) return;
            comboBoxComune.SelectedValue = currentPF.ComuId;
            textBoxCentinaia.Text = currentPF.CentinaiaPf.ToString();
            textBoxNumero.Text = currentPF.Numero.ToString();
            // Numbers are formatted in the current culture, which is also the culture the OK
            // handler parses them with.
            textBoxEst.Text = currentPF.XUtm.ToString();
            textBoxNord.Text = currentPF.YUtm.ToString();
            // A null height shows as an empty box, which the OK handler accepts as null for both
            // optional heights.
            textBoxQuota.Text = currentPF.ZUtm.ToString();
            textBoxQuotaEllissoidica.Text = currentPF.ZEllissoidica.ToString();
            comboBoxAttendibilita.SelectedValue = currentPF.AtteId;
            // The check box reflects whether a date exists; the value is set only when there is
            // one.
            dateTimePickerDemolizione.Checked = currentPF.DataDemolizione != null;
            if (currentPF.DataDemolizione != null)
                dateTimePickerDemolizione.Value = currentPF.DataDemolizione.Value;
        }

        void buttonOk_Click(object sender, EventArgs e)
        {
            // Every check is combined into valid with &=, so all fields get their error marks in
            // one pass instead of stopping at the first.
            bool valid = comboBoxComune.SelectedValue != null;
            Func<TextBox, bool, double?> toDouble = (box, required) =>
            {
                double value;
                // A box passes when its text parses, or when it is blank and optional. For
                // example, blank optional Quota gives null, while non-numeric text marks an error.
                bool empty = box.Text.Trim().Length == 0, ok = double.TryParse(box.Text, out value) || (empty && !required);
                errorProvider.SetError(box, ok ? string.Empty : Properties.Resources.NotAValidNumber);
                valid &= ok;
                // Blank gives null. An invalid box also gives null, but then valid is false and
                // the values are never used.
                return ok && !empty ? value : (double?)null;
            };
            errorProvider.SetError(comboBoxComune, valid ? string.Empty : Properties.Resources.PleaseSelectALocation);
            // short.MinValue and int.MinValue mark a failed conversion, so entering exactly those
            // values is rejected too.
            short centinaia = DataTypeConverterFrontend.ConvertToShort(errorProvider, textBoxCentinaia, short.MinValue);
            int numero = DataTypeConverterFrontend.ConvertToInt32(errorProvider, textBoxNumero, int.MinValue);
            valid &= centinaia != short.MinValue && numero != int.MinValue;
            double? est = toDouble(textBoxEst, true), nord = toDouble(textBoxNord, true), quota = toDouble(textBoxQuota, false), quotaEllissoidica = toDouble(textBoxQuotaEllissoidica, false);
            // Returns before touching currentPF, so a failed OK leaves the point unchanged and the
            // dialog open.
            if (!valid) return;

            // A new point gets today's date as DataInizio; an existing point keeps its own.
            PuntoFiduciale pf = currentPF ?? new PuntoFiduciale { DataInizio = DateTime.Today };
            pf.ComuId = (long)comboBoxComune.SelectedValue;
            pf.CentinaiaPf = centinaia;
            pf.Numero = numero;
            // Est and Nord were required, so they hold values here.
            pf.XUtm = est.Value;
            pf.YUtm = nord.Value;
            pf.ZUtm = quota;
            pf.ZEllissoidica = quotaEllissoidica;
            // With no reliability selected, the point keeps its previous AtteId.
            if (comboBoxAttendibilita.SelectedValue != null)
                pf.AtteId = (long)comboBoxAttendibilita.SelectedValue;
            // Only the date part of the picker value is stored.
            pf.DataDemolizione = dateTimePickerDemolizione.Checked ? dateTimePickerDemolizione.Value.Date : (DateTime?)null;
            currentPF = pf;
            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
