/*
 * Exercises the reference point, monograph, booklet export and database folder forms as a user
 * would, finding controls by their designer names through Find and Field. Each action that opens a
 * modal window runs inside an Answer scope. The callback sees each window that opens and fills in
 * the ones it handles, and where it returns false the window gets the scope's DialogResult.
 * Results are checked through BL against the databases, MsAccessUtils.SetDb and ResetDb switch to
 * a second database and back, and Opened gives the document last handed to the shell.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.WinForms.Forms.Options;
using Beldetor.PGEO.WinForms.Forms.ReferencePoints;
using Beldetor.PGEO.WinForms.Utilities;
using Xunit;
using static Beldetor.Tests.TestDomain;

namespace Beldetor.Tests
{
    /// <summary>
    /// Reference points, monographs and the export of booklets through their forms, in an application domain with the
    /// program's local config, on copies of the databases connected as the program connects them. Modal windows are
    /// answered by a timer; documents handed to the shell go to a stand-in xdg-open that notes them.
    /// </summary>
    public class ReferencePointsTests
    {
        static void Run(CrossAppDomainDelegate body) => TestDomain.Run("WinForms/App.config", body, dummy: true, invariantNumbers: true, around: () => { Opener(); Body(); });

        /// <summary>
        /// Opening the form and picking the municipality both run under a No answer, which declines
        /// any question the form asks meanwhile. comune is a long, like the 100L picked in the
        /// other municipality combos.
        /// </summary>
        static FormReferencePoints OpenOnComune(long comune)
        {
            FormReferencePoints form;
            using (Answer(DialogResult.No))
            {
                form = new FormReferencePoints();
                form.Show();
                Find<ComboBox>(form, "comboBoxComune").SelectedValue = comune;
            }
            return form;
        }

        /// <summary>
        /// First throws when no row carries that name. The row becomes the only selection, which is
        /// all the later call before btnDelete needs.
        /// </summary>
        static DataGridViewRow Row(FormReferencePoints form, string name)
        {
            var grid = Find<DataGridView>(form, "dataGridViewPuntiFiduciali");
            var row = grid.Rows.Cast<DataGridViewRow>().First(r => ((PuntoFiduciale)r.DataBoundItem).Name == name);
            grid.ClearSelection();
            row.Selected = true;
            return row;
        }

        [Fact]
        public void ReferencePointIsAddedEditedAndDeletedThroughTheForm() => Run(() =>
        {
            var form = OpenOnComune(100);
            long count;
            // Re-reads the point on every call by municipality 100, number 3 and hundreds 7, the
            // values typed below, which the grid then shows as PF03/0007/0100.
            Func<PuntoFiduciale> stored = () => BL.ReadPuntiFiducialiTE(100, 3, 7, null, null, null, out count).FirstOrDefault();
            Action<Form, string, string> set = (f, box, text) => Find<TextBox>(f, box).Text = text;
            bool filled = false;
            DialogResult rejected = DialogResult.OK;
            // The callback fills the add dialog only once. OK with 'x' as Nord must be refused,
            // leaving DialogResult None, before the valid Nord and reliability 2 are set and OK is
            // pressed again. Other windows are left to the OK answer.
            using (Answer(DialogResult.OK, f =>
            {
                if (!(f is EditReferencePoint) || filled) return false;
                Find<ComboBox>(f, "comboBoxComune").SelectedValue = 100L;
                set(f, "textBoxCentinaia", "7"); set(f, "textBoxNumero", "3"); set(f, "textBoxEst", "664000.5"); set(f, "textBoxNord", "x");
                Find<Button>(f, "buttonOk").PerformClick();
                rejected = f.DialogResult;
                set(f, "textBoxNord", "5103000.25");
                Find<ComboBox>(f, "comboBoxAttendibilita").SelectedValue = 2L;
                Find<Button>(f, "buttonOk").PerformClick();
                return filled = true;
            }))
                Find<Button>(form, "btnAddNew").PerformClick();
            Assert.Equal(DialogResult.None, rejected);
            // Est is stored as XUtm and Nord as YUtm, and reliability 2 as AtteId.
            Assert.Equal(new object[] { 664000.5, 5103000.25, 2L }, new object[] { stored().XUtm, stored().YUtm, stored().AtteId });
            // the grid shows Nord over YUtm and Est over XUtm
            var row = Row(form, "PF03/0007/0100");
            Assert.Equal("5103000.25", row.Cells["xUtmDataGridViewTextBoxColumn"].FormattedValue);

            string shownEst = null;
            // The edit dialog must open with the stored Est, and only Nord is changed.
            using (Answer(DialogResult.OK, f =>
            {
                if (!(f is EditReferencePoint) || shownEst != null) return false;
                shownEst = Find<TextBox>(f, "textBoxEst").Text;
                set(f, "textBoxNord", "5103100");
                Find<Button>(f, "buttonOk").PerformClick();
                return true;
            }))
                Find<Button>(form, "btnEdit").PerformClick();
            Assert.Equal("664000.5", shownEst);
            Assert.Equal(5103100, stored().YUtm);

            Row(form, "PF03/0007/0100");
            using (Answer(DialogResult.Yes))
                Find<Button>(form, "btnDelete").PerformClick();
            Assert.Null(stored());
            form.Close();
        });

        [Fact]
        public void PrintedListHoldsThePointsOfTheComuneAndIsOpened() => Run(() =>
        {
            var form = OpenOnComune(100);
            // menuItem4 is reached as a field; it prints the list and hands the PDF to the shell,
            // whose path Opened gives back.
            Field<MenuItem>(form, "menuItem4").PerformClick();
            string pdf = Opened();
            Assert.EndsWith(".pdf", pdf);
            string text = PdfText(pdf);
            Assert.Contains("PF01/0020/0100", text);
            Assert.Contains("PF15/0030/0100", text);
            Assert.Contains("5103520.12", text);
            // Points of municipality 100 must be listed and none of municipality 0600, so the list
            // follows the chosen municipality.
            Assert.DoesNotContain("/0600", text);
            form.Close();
        });

        /// <summary>The text of a message box (Mono's MessageBox form keeps it in msgbox_text), else of the form.</summary>
        static string Text(Form f) => f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as string ?? f.Text;

        [Fact]
        public void MonographIsPrintedAndStopsAtTheAttachmentLicenceImagesComeBackFromAnAttachedOne() => Run(() =>
        {
            string sketch = Path.Combine(Folder, "sketch.png"), main = Path.Combine(Folder, "main.png"), pdf = Path.Combine(Folder, "mono.pdf"),
                attached = Path.Combine(Folder, "attached.pdf"), images = Path.Combine(Folder, "images");
            // The two colours let the sketch and main images be told apart by their bytes later.
            foreach (var (file, color) in new[] { (sketch, Color.Red), (main, Color.Blue) })
                using (var bmp = new Bitmap(120, 90)) { using (var g = Graphics.FromImage(bmp)) g.Clear(color); bmp.Save(file); }
            Directory.CreateDirectory(images);
            string shown = null;
            // Keeps the text of each window shown and returns false, so every window is still
            // answered with OK; shown ends up holding the last one.
            Func<Form, bool> note = f => { shown = Text(f); return false; };

            var compose = new ExportMonografie();
            compose.Show();
            Find<ComboBox>(compose, "comboBoxComune").SelectedValue = 100L;
            // Centinaia 20 and Numero 1 in municipality 100 give the name PF01/0020/0100 that is
            // checked in the PDF.
            foreach (var (box, text) in new[] { ("Centinaia", "20"), ("Numero", "1"), ("DescMonograf", "Chiodo su roccia"), ("ImageSketch", sketch), ("ImageMain", main), ("Pdf", pdf) })
                Find<TextBox>(compose, "textBox" + box).Text = text;
            using (Answer(DialogResult.OK, note))
                Find<Button>(compose, "buttonCompose").PerformClick();
            // Aspose.Pdf.Kit's licence, set before the images are attached, is never granted here: the error is shown
            Assert.Contains("licence", shown);
            string content = PdfText(pdf);
            Assert.Contains("PF01/0020/0100", content);
            Assert.Contains("Chiodo su roccia", content);
            compose.Close();

            // The first import reads the PDF without attachments, so both images are reported
            // missing and nothing is extracted.
            var import = new ImportMonografie();
            import.Show();
            Find<TextBox>(import, "textBoxPdf").Text = pdf;
            Find<TextBox>(import, "textBoxDirectory").Text = images;
            using (Answer(DialogResult.OK, note))
                Find<Button>(import, "buttonImport").PerformClick();
            Assert.Contains("File schizzo non trovato.", shown);
            Assert.Contains("File carta catastale non trovato.", shown);
            Assert.Empty(Directory.GetFiles(images));

            // the same monograph with its images attached, as written where the licence is granted
            var editor = new Aspose.Pdf.Kit.PdfContentEditor();
            editor.BindPdf(new MemoryStream(File.ReadAllBytes(pdf)));
            foreach (var (file, name) in new[] { (sketch, "img01"), (main, "img02") })
                using (var stream = File.OpenRead(file)) editor.AddDocumentAttachment(stream, name + ".png", name);
            using (var output = File.Create(attached)) editor.Save(output);
            Find<TextBox>(import, "textBoxPdf").Text = attached;
            using (Answer(DialogResult.OK, note))
                Find<Button>(import, "buttonImport").PerformClick();
            Assert.StartsWith("Monografia importata correttamente.", shown);
            string[] files = Directory.GetFiles(images).OrderBy(f => f).ToArray();
            // Extracted files end in '-' plus the attachment's file name, so ordering by name puts
            // img01, the sketch, first.
            Assert.Equal(new[] { "img01.png", "img02.png" }, files.Select(f => Path.GetFileName(f).Split('-').Last()));
            // Both images must come back byte for byte.
            Assert.Equal(File.ReadAllBytes(sketch), File.ReadAllBytes(files[0]));
            Assert.Equal(File.ReadAllBytes(main), File.ReadAllBytes(files[1]));
            import.Close();
        });

        /// <summary>
        /// Builds a minimal booklet for municipality 0100 with the given protocol and technician:
        /// header, precisions, one station and two observations.
        /// </summary>
        static IT.JALNORIA.Libretto.DAT.Libretto Dat(int protocol, string technician) => new IT.JALNORIA.Libretto.DAT.Libretto(Encoding.Default.GetBytes(
            "0|15032023|" + protocol + "|0100|0010|F123|" + technician + "|GEOMETRA|TN|1234|\r\n9|500|10|20|650000|1.0-RTAA|FR||\r\n1|1|\r\n2|PF01/0010/0100|212.87660|141.4388||\r\n2|101|112.87660|28.2878||\r\n"));

        [Fact]
        public void TwoBookletsAreExportedOneNewAndOneRenumberedAfterItsConflict() => Run(() =>
        {
            string remote = Path.Combine(Folder, "remote");
            Directory.CreateDirectory(remote);
            // The second database starts as a copy of the program's pregeo.mdb. 123 and 124 are
            // saved locally, and 124 is saved in the copy under another technician, so 124
            // conflicts and 123 is new. ResetDb then returns to the local database that the export
            // reads from.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pregeo.mdb"), Path.Combine(remote, "pregeo.mdb"));
            BL.SaveBooklet(Dat(123, "ROSSI MARIO"), true);
            BL.SaveBooklet(Dat(124, "ROSSI MARIO"), true);
            MsAccessUtils.SetDb(remote);
            BL.SaveBooklet(Dat(124, "BIANCHI LUCA"), true);
            MsAccessUtils.ResetDb();

            var export = new ExportLibrettiForm();
            export.Show();
            Find<TextBox>(export, "textBoxDirectory").Text = remote;
            // The copy window is visited step by step: step 0 records both grids and renumbers the
            // conflict, step 1 records them again and starts the export, and step 2 holds until
            // the background copy has finished.
            int step = 0;
            string conflict = null, newOnes = null, renumbered = null;
            // Renders each grid row as local protocol, '/', remote technician; a booklet missing
            // from the remote database has no technician there, hence '123/'.
            Func<DataGridView, string> rows = grid => string.Join(",", grid.Rows.Cast<DataGridViewRow>().Select(r => ((LibrettoExport)r.DataBoundItem).ProtocolLocal + "/" + ((LibrettoExport)r.DataBoundItem).TechnicRemote));
            using (Answer(DialogResult.OK, f =>
            {
                var copy = f as RecordsExportForm;
                if (copy == null) return false;
                var conflicts = Find<DataGridView>(copy, "dataGridViewConflicts");
                if (step == 0)
                {
                    conflict = rows(conflicts);
                    newOnes = rows(Find<DataGridView>(copy, "dataGridViewBookletsToCopy"));
                    // the user types another protocol into the conflicting booklet's row
                    conflicts.CurrentCell = conflicts.Rows[0].Cells[2];
                    conflicts.BeginEdit(false);
                    conflicts.EditingControl.Text = "125";
                    conflicts.EndEdit();
                }
                else if (step == 1)
                {
                    // After the edit, the booklet, now 125, has moved from the conflicts grid to
                    // the copy grid, which leaves the conflicts part after '|' empty.
                    renumbered = rows(Find<DataGridView>(copy, "dataGridViewBookletsToCopy")) + "|" + rows(conflicts);
                    Find<Button>(copy, "buttonExport").PerformClick();
                }
                // closed once the copy has finished and its message was answered
                else if (!Field<System.ComponentModel.BackgroundWorker>(copy, "backgroundWorkerCopyRecords").IsBusy)
                    return false;
                step = Math.Min(step + 1, 2);
                return true;
            }))
                Find<Button>(export, "buttonOk").PerformClick();
            Assert.Equal("124/BIANCHI LUCA", conflict);
            Assert.Equal("123/", newOnes);
            Assert.Equal("123/,125/|", renumbered);

            long count;
            Func<string> booklets = () => string.Join(",", BL.ReadAllLibretti(null, null, null, out count).OrderBy(l => l.ProtocolloNumero).Select(l => l.ProtocolloNumero + " " + l.TecnicoCompilatore));
            // The renumbered booklet is 125 locally as well, while the remote database keeps its
            // own 124 beside the copied 123 and 125.
            Assert.Equal("123 ROSSI MARIO,125 ROSSI MARIO", booklets());
            MsAccessUtils.SetDb(remote);
            Assert.Equal("123 ROSSI MARIO,124 BIANCHI LUCA,125 ROSSI MARIO", booklets());
            long id = BL.ReadAllLibretti(null, null, null, out count).Single(l => l.ProtocolloNumero == 125).Id;
            // The protocol is rewritten inside the stored booklet text too, not only in the table.
            Assert.Equal(125, new IT.JALNORIA.Libretto.DAT.Libretto(BL.ReadBinaryById(id).Dat).DatiStatistici.ProtocolloPresentazione);
            MsAccessUtils.ResetDb();
            export.Close();
        });

        [Fact]
        public void DatabaseFolderOptionCopiesTheFileAndTheNextConnectionUsesIt() => Run(() =>
        {
            // the user settings are written under this test's folder
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Folder, "config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Folder, "data"));
            var settings = Beldetor.PGEO.Transversal.Properties.Settings.Default;
            // Folder is the starting database location, where booklet 123 is saved.
            settings.UserMSAccessPath = Folder;
            BL.SaveBooklet(Dat(123, "ROSSI MARIO"), true);
            string moved = Path.Combine(Folder, "moved");
            var form = new SetDbFilePathForm();
            form.Show();
            Find<TextBox>(form, "textBoxDirectory").Text = moved;
            // With copy checked, the database file goes to the new folder; Yes answers the form's
            // question.
            Find<CheckBox>(form, "checkBoxCopy").Checked = true;
            using (Answer(DialogResult.Yes))
                Find<Button>(form, "buttonOk").PerformClick();
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal(moved, settings.UserMSAccessPath);
            Assert.Contains(moved, string.Concat(Directory.GetFiles(Folder, "user.config", SearchOption.AllDirectories).Select(File.ReadAllText)));

            long count;
            // A booklet saved now lands in the moved copy, which holds 123 and 124, while the file
            // left in Folder still holds only 123.
            BL.SaveBooklet(Dat(124, "ROSSI MARIO"), true);
            Assert.Equal(new[] { 123, 124 }, BL.ReadAllLibretti(null, null, null, out count).Select(l => l.ProtocolloNumero));
            settings.UserMSAccessPath = Folder;
            Assert.Equal(new[] { 123 }, BL.ReadAllLibretti(null, null, null, out count).Select(l => l.ProtocolloNumero));
            settings.UserMSAccessPath = "";
            form.Close();
        });
    }
}
