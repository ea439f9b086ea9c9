/*
 * Collects a reference point's identity, monograph texts and image files, looks the point up, and
 * has the PDF utility compose the monograph file. The constructor lays out label and control rows
 * through add and keeps each text box in fields under its key. file adds a browse button beside a
 * path box. On OK, the comune, hundreds and number are validated, the sketch and main images must
 * exist, and the point is read from one of two stores depending on IsCentralOracleDatabaseUsed.
 * The first match, its reliability and the entered texts fill a FiducialPointAdditionalInfo, which
 * is written to the PDF path; if that path is empty, the user is asked for one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal.Additional;
using Beldetor.PGEO.WinForms.Utilities;

namespace Beldetor.PGEO.WinForms.Forms.ReferencePoints
{
    /// <summary>
    /// Composes the monograph of a reference point (comune, hundreds, number) as a PDF with its sketch, main and
    /// general images attached, through IPdfUtilBL.CreateMonografiaPdf.
    /// </summary>
    public class ExportMonografie : Form
    {
        readonly ComboBox comboBoxComune = new ComboBox { Name = "comboBoxComune", DropDownStyle = ComboBoxStyle.DropDownList, MaxDropDownItems = 40 };
        /// <summary>
        /// Text boxes by key. buttonCompose_Click reads every input through these keys, so a
        /// renamed key must change in both places.
        /// </summary>
        readonly Dictionary<string, TextBox> fields = new Dictionary<string, TextBox>();
        readonly DateTimePicker dateTimePickerRicognizione = new DateTimePicker { Name = "dateTimePickerRicognizione", Format = DateTimePickerFormat.Short };
        readonly ErrorProvider errorProvider = new ErrorProvider();
        /// <summary>
        /// Resolved once per form and used for every lookup.
        /// </summary>
        readonly ILibrettoBL librettoBL = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();

        public ExportMonografie()
        {
            Text = Properties.Resources.Monografia;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            int row = 0;
            // row counts the rows added so far. Each add places its label and control at 28-pixel
            // steps and then moves to the next row; for example, row 3 sits at y = 12 + 3*28 = 96.
            Action<string, Control> add = (label, control) =>
            {
                Controls.Add(new Label { Location = new Point(12, 15 + row * 28), AutoSize = true, Text = label });
                control.SetBounds(170, 12 + row++ * 28, 300, 0, BoundsSpecified.Location | BoundsSpecified.Width);
                Controls.Add(control);
            };
            // Creates a named text box and registers it in fields in one step; a repeated key
            // would replace the earlier entry.
            Func<string, TextBox> text = name => fields[name] = new TextBox { Name = "textBox" + name };
            // The browse button is placed at the current row before add increments it, so it lines
            // up with its path box. A new dialog is created for each click and disposed
            // afterwards; Cancel leaves the path as it was.
            Action<string, string, Func<FileDialog>> file = (name, label, newDialog) =>
            {
                // The name is "button" plus the key, for example buttonPdf, which
                // buttonCompose_Click looks up by name to ask for a missing output path.
                Button browse = new Button { Name = "button" + name, Location = new Point(476, 10 + row * 28), Width = 30, Text = "..." };
                browse.Click += delegate
                {
                    using (FileDialog dialog = newDialog())
                        if (dialog.ShowDialog(this) == DialogResult.OK)
                            fields[name].Text = dialog.FileName;
                };
                Controls.Add(browse);
                add(label, text(name));
            };
            add(Properties.Resources.Comune, comboBoxComune);
            add(Properties.Resources.CentPF, text("Centinaia"));
            add(Properties.Resources.PF, text("Numero"));
            add(Properties.Resources.ComuneAmministrativo, text("ComuAdministrative"));
            add(Properties.Resources.Parcel, text("Particella"));
            add(Properties.Resources.DescrizionePunto, text("DescPunto"));
            add(Properties.Resources.DescrizioneMonografia, text("DescMonograf"));
            add(Properties.Resources.ModalitaAccesso, text("ModalAccess"));
            add(Properties.Resources.PianoParagone, text("PianoParagone"));
            add(Properties.Resources.TecnicoRedattore, text("TecnicoRedatore"));
            add(Properties.Resources.Qualification, text("Qualifica"));
            add(Properties.Resources.ProvinciaDiAppartenenza, text("Provincia"));
            add(Properties.Resources.NumeroIscrizione, text("NumeroIscrizione"));
            add(Properties.Resources.DataRicognizione, dateTimePickerRicognizione);
            file("ImageSketch", Properties.Resources.Schizzo, () => new OpenFileDialog { Filter = Properties.Resources.SketchImageFiles });
            file("ImageMain", Properties.Resources.ImmaginePrincipale, () => new OpenFileDialog { Filter = Properties.Resources.MapExtract_ImageFiles });
            file("ImageGeneral", Properties.Resources.ImmagineGenerale, () => new OpenFileDialog { Filter = Properties.Resources.MapExtract_ImageFiles });
            // Only the PDF path uses a save dialog, since it is the output.
            file("Pdf", "PDF", () => new SaveFileDialog { Filter = Properties.Resources.ImportPdf });
            // The buttons go below the last row, and the client height grows with row. For
            // example, 18 rows give a height of 55 + 18*28 = 559.
            Button buttonCompose = new Button { Name = "buttonCompose", Location = new Point(350, 20 + row * 28), Text = "OK" };
            Button buttonClose = new Button { Name = "buttonClose", Location = new Point(431, 20 + row * 28), Text = Properties.Resources.buttonTextCancel, DialogResult = DialogResult.Cancel };
            buttonCompose.Click += buttonCompose_Click;
            Controls.AddRange(new Control[] { buttonCompose, buttonClose });
            CancelButton = buttonClose;
            ClientSize = new Size(520, 55 + row * 28);

            // With a German UI the comuni are read in German sort order; otherwise no sort option
            // is set.
            BlSortingSetReadAllComuniCatastali sortingSet = Localization.GetCurrentUICultureTwoLetterISOLanguageName() == "de" ? BlSortingSetReadAllComuniCatastali.German : BlSortingSetReadAllComuniCatastali.None;
            comboBoxComune.DisplayMember = "Denominazione" + Localization.GetCurrentUICultureTwoLetterISOLanguageName();
            comboBoxComune.ValueMember = "Id";
            comboBoxComune.DataSource = librettoBL.ReadAllComuniCatastali(sortingSet);
        }

        void buttonCompose_Click(object sender, EventArgs e)
        {
            // The comune, hundreds and number are all marked in one pass before any return.
            ComuneCatastale comune = comboBoxComune.SelectedItem as ComuneCatastale;
            errorProvider.SetError(comboBoxComune, comune == null ? Properties.Resources.PleaseSelectALocation : string.Empty);
            short centinaia = DataTypeConverterFrontend.ConvertToShort(errorProvider, fields["Centinaia"], short.MinValue);
            int numero = DataTypeConverterFrontend.ConvertToInt32(errorProvider, fields["Numero"], int.MinValue);
            if (comune == null || centinaia == short.MinValue || numero == int.MinValue)
                return;
            // The sketch and main images must exist as files; the general image path is passed on
            // as typed, even when blank.
            if (!File.Exists(fields["ImageSketch"].Text))
            {
                MessageBox.Show(Properties.Resources.SketchImageNotFound, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!File.Exists(fields["ImageMain"].Text))
            {
                MessageBox.Show(Properties.Resources.MainImageNotFound, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            long count;
            // The filter fixes hundreds, comune and number and leaves the other three criteria
            // open.
            IList<PuntoFiduciale> points = librettoBL.IsCentralOracleDatabaseUsed()
                ? librettoBL.ReadPuntiFiducialiByFilter(centinaia, comune.Id, numero, null, null, null, out count)
                : librettoBL.ReadPuntiFiducialiByFilterTE(centinaia, comune.Id, numero, null, null, null, out count);
            if (points.Count == 0)
            {
                MessageBox.Show(Properties.Resources.NoPointsFound, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // When more than one point matches, only the first is used.
            PuntoFiduciale pf = points[0];
            AttendibilitaPF attendibilita = librettoBL.ReadAttendibilitaPFs(pf.AtteId);
            double numeroIscrizione;
            // A blank or non-numeric registration number becomes 0, because TryParse sets its
            // output to 0 when it fails.
            double.TryParse(fields["NumeroIscrizione"].Text, out numeroIscrizione);
            // Missing heights become 0 in the monograph, and a missing reliability leaves its name
            // null.
            FiducialPointAdditionalInfo info = new FiducialPointAdditionalInfo
            {
                ComuIdCatastale = comune.Id, ComuCatastale = comune.DenominazioneLocalized, ComuAdministrative = fields["ComuAdministrative"].Text,
                PuntoFiduciale = pf.Name, Particella = fields["Particella"].Text,
                AttendibilitaId = pf.AtteId, Attendibilita = attendibilita == null ? null : attendibilita.DenominazioneLocalized,
                DescPunto = fields["DescPunto"].Text, DescMonograf = fields["DescMonograf"].Text, ModalAccess = fields["ModalAccess"].Text,
                PianoParagone = fields["PianoParagone"].Text, TecnicoRedatore = fields["TecnicoRedatore"].Text, Qualifica = fields["Qualifica"].Text,
                Provincia = fields["Provincia"].Text, NumeroIscrizione = numeroIscrizione, DataRicognizione = dateTimePickerRicognizione.Value.Date,
                CoordinataNord = pf.YUtm, CoordinataEst = pf.XUtm, Quota = pf.ZUtm ?? 0, QuotaEllis = pf.ZEllissoidica ?? 0,
                ImageSketchFilename = fields["ImageSketch"].Text, ImageMainFilename = fields["ImageMain"].Text, ImageGeneralFilename = fields["ImageGeneral"].Text,
            };

            // error is always assigned below, either by the composing call or by the caught
            // exception.
            string pdf = fields["Pdf"].Text.Trim(), error;
            if (pdf.Length == 0)
            {
                ((Button)Controls["buttonPdf"]).PerformClick();
                if ((pdf = fields["Pdf"].Text.Trim()).Length == 0)
                    return;
            }
            Cursor = Cursors.WaitCursor;
            try
            {
                // An existing file is deleted first, so the File.Exists check afterwards shows
                // that a new file was written.
                if (File.Exists(pdf))
                    File.Delete(pdf);
                // The folder of the full output path is passed as well; the call returns error
                // text, and only an empty one can count as success.
                error = BlAgentConfigurationSection.GetAgent("blSection").Get<IPdfUtilBL>().CreateMonografiaPdf(pdf, info, comune.ProvId, Path.GetDirectoryName(Path.GetFullPath(pdf)));
            }
            catch (Exception ex)
            {
                // Failures in deleting or composing become the message shown below.
                error = ex.Message;
            }
            Cursor = Cursors.Default;
            // Success needs both no error text and the output file being present.
            if (string.IsNullOrEmpty(error) && File.Exists(pdf))
                MessageBox.Show(string.Format(Properties.Resources.File0SavedIn1, Path.GetFileName(pdf), Path.GetDirectoryName(Path.GetFullPath(pdf))), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(error, Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
