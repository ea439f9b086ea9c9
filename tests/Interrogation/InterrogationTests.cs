/*
 * Runs the office interrogation windows and the technical report form against a central database.
 * Seed writes booklets in chosen states, and each window is then searched through its own text
 * boxes and search button. The listed protocols, grid columns and printed PDF text are compared
 * with what the seeded states make selectable. Both tests go through Run, which points
 * XDG_CONFIG_HOME at Folder, so reports land in Folder/Reports and technical reports in
 * Folder/RelazioniTecniche, where the tests read them back.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.WinForms.Forms.Interrogation;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.ELAB;
using IT.JALNORIA.RelazioneTecnica;
using Xunit;
using Libretto = IT.JALNORIA.Libretto.DAT.Libretto;
using static Beldetor.Tests.TestDomain;

namespace Beldetor.Tests
{
    /// <summary>
    /// The interrogations and the technical report in central mode (BusinessLogic/central.config on a copy of the central
    /// database, office 101): windows under Xvfb, reports and technical reports under a temporary XDG_CONFIG_HOME.
    /// </summary>
    public class InterrogationTests
    {
        /// <summary>
        /// In this template, {V} takes the row 9 version and "2023|123|" takes the year and
        /// protocol. Every F123, including the one in F123/1, becomes the seeded parcel name.
        /// </summary>
        const string Booklet =
            "0|15032023|123|0100|0010|F123|ROSSI MARIO|GEOMETRA|TN|1234|\r\n9|500|10|20|650000|{V}|FR||\r\n1|100|1.55|STAZIONE 1|\r\n2|101|123.4567|45.678|SPIGOLO|\r\n" +
            "6|RILIEVO PARTICELLE / APPROSSIMATO|\r\n6|TNBZ_F|2| |\r\n" +
            "6|1|  1|F123       |01|1|    1000|    |      |F123/1     |01      |1|     600|      1.23|      0.98| |\r\n6|2|  1|F123       |1|F123/1     |     600|\r\n";

        /// <summary>
        /// One application domain for both tests: under Mono a second domain that opens windows or report templates may fail
        /// to reach the display or crash in the OpenXml package set-up.
        /// </summary>
        static void Run(CrossAppDomainDelegate body) => TestDomain.Run("BusinessLogic/central.config", body, central: true, keep: true,
            around: () => { Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder); Body(); });

        /// <summary>
        /// A booklet of Trento brought to a state as the office does (computed, then validated; or cancelled); its record is
        /// written first with the cause and qualification that saving a new booklet leaves unset.
        /// </summary>
        static void Seed(int year, int protocol, string parcel, enumStato state)
        {
            // Seeding F200 therefore gives parcel F200/1, which the cancelled-list search finds
            // later.
            string text = Booklet.Replace("{V}", new Riga9().Versione).Replace("2023|123|", year + "|" + protocol + "|").Replace("F123", parcel);
            var record = BL.PersistLibretto(new Beldetor.PGEO.Entities.Libretto { CausId = 1, QualId = 1, ComuId = 100, ProvId = "TN", ProtocolloAnno = (short)year, ProtocolloNumero = protocol,
                TecnicoCompilatore = "ROSSI MARIO", UtenteInserimento = "mrossi", UffiId = 101, Lingua = "it", DataCreazione = DateTime.Now, DataInserimento = DateTime.Now, DatValido = true }, false, out ValidationError error);
            // The DAT text is stored as the record's binary in the system default encoding, which
            // is where LoadBooklet reads it back from.
            BL.PersistBinary(new Binary { Id = record.Id, Dat = Encoding.Default.GetBytes(text) }, false, out error);
            if (state == enumStato.Validated)
            {
                // Only validated booklets get processed results. Their point 101 carries the north
                // 5100100.25 that the details print shows.
                var el = new Elaborazione { TipoElaborazione = RisultatoElaborazione.Corretto };
                el.CoordinatePunti.Add(new CoordinatePunto { NomePunto = "101", CoordinataNord = 5100100.25, CoordinataEst = 650100.75 });
                Assert.Null(BL.SaveProcessed(protocol, (short)year, el));
            }
            Libretto dat = BL.LoadBooklet(record.Id, false);
            if (state == enumStato.Validated)
                BL.SetStateToValid(dat);
            else if (state == enumStato.Cancelled)
                BL.SetStateToCancelled(dat);
            BL.SaveBooklet(dat, true);
            // The stored state id must equal the enum value.
            Assert.Equal((long)state, BL.ReadLibrettoById(record.Id).StatId);
        }

        static string[] Listed(Form form, string column = "Protocollo") =>
            Find<DataGridView>(form, "dataGridView").Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[column].Value)).ToArray();

        static string[] Search(Form form, params string[] filters)
        {
            // Filters come as name, value pairs and are all applied before one search. With no
            // pairs, the search runs on whatever the boxes already hold.
            for (int i = 0; i < filters.Length; i += 2)
                Find<TextBox>(form, filters[i]).Text = filters[i + 1];
            Find<Button>(form, "buttonSearch").PerformClick();
            return Listed(form);
        }

        /// <summary>Prints and gives the PDF's text. The PDF is written before PrintingUtils opens it, which fails under Mono without a viewer.</summary>
        static string Print(Form form)
        {
            try { Find<Button>(form, "buttonPrint").PerformClick(); }
            catch (Win32Exception) { }
            // Exactly one PDF is expected. It is deleted after reading, so the next Print finds
            // only its own.
            string pdf = Directory.GetFiles(Path.Combine(Folder, "Reports"), "*.pdf").Single();
            try { return PdfText(pdf); }
            finally { File.Delete(pdf); }
        }

        static T Open<T>() where T : Form, new()
        {
            var form = new T();
            form.Show();
            // Lets the window process its pending messages before it is searched.
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void EachInterrogationListsWhatItsFilterSelectsAndPrintsIt() => Run(() =>
        {
            // Seeds 123 validated with F123, 124 cancelled with F200, 125 only inserted, and 7 of
            // 2024 validated.
            Seed(2023, 123, "F123", enumStato.Validated);
            Seed(2023, 124, "F200", enumStato.Cancelled);
            Seed(2023, 125, "F123", enumStato.Inserted);
            Seed(2024, 7, "F123", enumStato.Validated);

            using (var form = Open<ListArchiveValidated>())
            {
                using (Answer(DialogResult.OK))
                    Assert.Empty(Search(form, "textBoxYear", "20x3"));
                Assert.False(Find<Button>(form, "buttonPrint").Enabled);
                // Only validated booklets appear, so 124 and 125 are left out. An empty year lists
                // both years.
                Assert.Equal(new[] { "123" }, Search(form, "textBoxYear", "2023"));
                Assert.Equal(new[] { "123", "7" }, Search(form, "textBoxYear", ""));
                // Searching again fixes the list the print is made from.
                Search(form, "textBoxYear", "2023");
                string text = Print(form);
                Assert.Contains("Validato", text);
                Assert.Contains("123", text);
            }

            using (var form = Open<ListParcels>())
            {
                var comune = Find<ComboBox>(form, "comboBoxComune");
                comune.SelectedItem = comune.Items.Cast<ComuneCatastale>().Single(c => c.Id == 100);
                // The parcel filter ignores case.
                Assert.Equal(new[] { "123" }, Search(form, "textBoxYear", "2023", "textBoxParcel", "f123/1"));
                Assert.Equal(new[] { "F123 F123/1" }, Listed(form, "Parcel"));
                // F200 belongs only to the cancelled booklet, so this list is empty.
                Assert.Empty(Search(form, "textBoxParcel", "F200"));
                Assert.Equal(new[] { "123", "7" }, Search(form, "textBoxYear", "", "textBoxParcel", ""));
                Search(form, "textBoxYear", "2023");
                string text = Print(form);
                Assert.Contains("F123", text);
                Assert.Contains("Trento", text);
            }

            using (var form = Open<ListValidatedDetails>())
            {
                Assert.Equal(new[] { "123", "7" }, Search(form));
                Assert.Equal(new[] { "123" }, Search(form, "textBoxYear", "2023", "textBoxProtocol", "123"));
                string text = Print(form);
                Assert.Contains("123/2023", text);
                Assert.Contains("5100100.25", text);
            }

            using (var form = Open<ListValidatedAndCancelled>())
            {
                Assert.Equal(new[] { "123", "124" }, Search(form, "textBoxYear", "2023"));
                Assert.Equal(new[] { "Validato", "Annullato" }, Listed(form, "Stato"));
                // Here the parcel box takes "F200/1 X" and still finds 124.
                Assert.Equal(new[] { "124" }, Search(form, "textBoxParticelle", "F200/1 X"));
                // Order index 3 puts 124 first, then 123 and 7.
                Find<ComboBox>(form, "comboBoxOrderBy").SelectedIndex = 3;
                Assert.Equal(new[] { "124", "123", "7" }, Search(form, "textBoxYear", "", "textBoxParticelle", ""));
                string text = Print(form);
                Assert.Contains("ROSSI MARIO", text);
                Assert.Contains("F200/1", text);
                Assert.Contains("F123/1", text);
            }
        });

        [Fact]
        public void TechnicalReportIsSavedAsTheRelFileOfTheBooklet() => Run(() =>
        {
            const string report = "Rilievo celerimetrico.\r\nPunti fiduciali verificati.";
            using (var form = Open<frmRelazioneTecnica>())
            {
                // "23123" is the name that the template booklet's protocol display string gives,
                // as the last assertion confirms.
                Find<TextBox>(form, "textBoxLibretto").Text = "23123";
                Find<TextBox>(form, "textBoxRelazione").Text = report;
                using (Answer(DialogResult.OK))
                    Find<Button>(form, "buttonSave").PerformClick();
            }
            Assert.Equal(report, File.ReadAllText(Path.Combine(Folder, "RelazioniTecniche", "23123_rel.txt")));

            // the file the booklet PDF export attaches as its technical report
            Libretto dat = new Libretto(Encoding.Default.GetBytes(Booklet.Replace("{V}", new Riga9().Versione)));
            // GetFileName on the template booklet's display string must point at the same file the
            // form saved.
            Assert.Equal(report, File.ReadAllText(frmRelazioneTecnica.GetFileName(dat.DatiStatistici.DataPresentazioneProtocolloDisplayString)));
        });
    }
}
