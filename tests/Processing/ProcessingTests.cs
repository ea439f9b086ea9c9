using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Beldetor.Base.Entities;
using Beldetor.PGEO.WinForms;
using Beldetor.PGEO.WinForms.Forms.Processing;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.ELAB;
using Xunit;
using ZALROVEX;
using Libretto = IT.JALNORIA.Libretto.DAT.Libretto;
using static Beldetor.Tests.TestDomain;

namespace Beldetor.Tests
{
    /// <summary>
    /// The processing screen in the local mode (015 local.config, a copy of the databases), on the survey booklet of the
    /// computation tests (005) saved and loaded as StartForm hands it over, inside an MDI window as StartForm shows it.
    /// </summary>
    public class ProcessingTests
    {
        static void Run(CrossAppDomainDelegate body) => TestDomain.Run("BusinessLogic/local.config", body);

        static ToolStripItem Button(Form f, string name) => f.Controls.OfType<ToolStrip>().Single().Items[name];

        /// <summary>The survey's PFs in the TAF; the booklet saved, loaded again and processed in a form inside an MDI window.</summary>
        static FormProcessing Open(out Form main)
        {
            AddSurveyPfs();
            Libretto booklet = new Libretto(Encoding.Default.GetBytes(Survey + Parcel));
            BL.SaveBooklet(booklet, false);
            main = new Form { IsMdiContainer = true, ClientSize = new System.Drawing.Size(1200, 1000) };
            main.Show();
            var form = new FormProcessing { MdiParent = main };
            form.Show();
            // loaded as the booklet form does before handing it over
            form.ActualLoadedLibrettoDat = BL.LoadBooklet(booklet.IdInDatabase, false);
            return form;
        }

        static void Vectorise(FrmMain gis, params double[] xy)
        {
            Call(gis, "butNewVettorizzazione_Click", gis, EventArgs.Empty);
            for (int i = 0; i < xy.Length; i += 2)
                Click(gis, xy[i], xy[i + 1]);
            Call(gis, "butAcceptPoligonale_Click", gis, EventArgs.Empty);
        }

        [Fact]
        public void SurveyIsProcessedShownAndItsResultSavedAndLoadedAgain() => Run(() =>
        {
            FormProcessing form = Open(out Form main);
            Assert.StartsWith("0|15032023|123|0100|", Field<TextBox>(form, "textBoxOriginal").Lines.First(l => l.StartsWith("0|")));
            Elaborazione processed = Field<Elaborazione>(form, "elab");
            Assert.Equal(RisultatoElaborazione.Corretto, processed.TipoElaborazione);
            Assert.Contains("650120", Field<TextBox>(form, "textBoxCoordinates").Text);
            Assert.Contains("PF02/0010/0100", Field<TextBox>(form, "textBoxPolygons").Text);
            Assert.Contains("101", Field<TextBox>(form, "textBoxAreas").Text);
            using (Answer(DialogResult.Yes))
                Button(form, "toolStripButtonSave").PerformClick();
            Elaborazione stored = BL.LoadProcessed(123, 2023);
            Assert.Equal((long)enumStato.Completato, BL.ReadLibrettoById(form.ActualLoadedLibrettoDat.IdInDatabase).StatId);
            // the form shows the result as stored
            Assert.NotSame(processed, Field<Elaborazione>(form, "elab"));
            Assert.Equal(processed.CoordinatePunti.Select(c => c.CoordinataEst), Field<Elaborazione>(form, "elab").CoordinatePunti.Select(c => c.CoordinataEst));
            Assert.Equal(processed.CoordinatePunti.Select(c => c.NomePunto), stored.CoordinatePunti.Select(c => c.NomePunto));
            main.Close();
        });

        [Fact]
        public void BookletOpenedFromTheArchiveIsProcessedFromTheMainToolbar() => TestDomain.Run("WinForms/App.config", () =>
        {
            AddSurveyPfs();
            BL.SaveBooklet(new Libretto(Encoding.Default.GetBytes(Survey + Parcel)), false);
            var main = new StartForm();
            main.Show();
            // File > Open, the listed booklet taken with OK: it comes as stored, unchecked
            using (Answer(DialogResult.None, f => { Find<Button>(f, "buttonOk").PerformClick(); return true; }))
                Field<MenuItem>(main, "menuItemOpenLibretto").PerformClick();
            main.MainToolStrip.Items["toolStripButtonProcessing"].PerformClick();
            FormProcessing form = main.MdiChildren.OfType<FormProcessing>().Single();
            Assert.Equal(RisultatoElaborazione.Corretto, Field<Elaborazione>(form, "elab").TipoElaborazione);
            Assert.Contains("650120", Field<TextBox>(form, "textBoxCoordinates").Text);
        }, dummy: true);

        [Fact]
        public void ContoursVectorisedInTheGisViewComeBackAsBookletRows() => Run(() =>
        {
            FormProcessing form = Open(out Form main);
            Libretto updated = null;
            form.OnUpdateLibretto += (f, e) => updated = e.Libretto;
            Button(form, "toolStripButtonGis").PerformClick();
            FrmMain gis = main.MdiChildren.OfType<FrmMain>().Single();
            gis.Size = new System.Drawing.Size(1100, 900);
            Application.DoEvents();
            // contour 101-201-102-101, saved from the view: the booklet gets the row and is processed again
            Vectorise(gis, 650120, 5100080, 650151, 5100107.5, 650190, 5100140, 650120, 5100080);
            Call(gis, "menuItemSalva_Click", gis, EventArgs.Empty);
            Assert.Same(form.ActualLoadedLibrettoDat, updated);
            Assert.Equal(EntityStatus.Modified, updated.Status);
            Riga7_Contorno row = Assert.IsType<Riga7_Contorno>(updated.RigheLibretto.Last());
            Assert.Equal("101 201 102 101", string.Join(" ", row.ListaVertici.Select(v => v.NomePunto)));
            Assert.Equal(2, Field<Elaborazione>(form, "elab").Aree.Count);
            // the view was opened again on the new result
            Assert.True(gis.IsDisposed);
            gis = main.MdiChildren.OfType<FrmMain>().Single();
            // a contour saved while the view closes leaves the result behind the booklet: it is not saved until processed again
            Vectorise(gis, 650120, 5100080, 650200, 5100090, 650190, 5100140);
            using (Answer(DialogResult.Yes))
            {
                gis.Close();
                Button(form, "toolStripButtonSave").PerformClick();
            }
            Assert.Equal("101 104 102", string.Join(" ", ((Riga7_Contorno)updated.RigheLibretto.Last()).ListaVertici.Select(v => v.NomePunto)));
            Assert.Null(BL.LoadProcessed(123, 2023));
            main.Close();
        });

        [Fact]
        public void CoordinateResultsPrintAsPdf() => Run(() =>
        {
            // the PDF is opened with the desktop's opener
            Opener();
            FormProcessing form = Open(out Form main);
            ((ToolStripDropDownButton)Button(form, "toolStripButtonPrint")).DropDownItems[1].PerformClick();
            string file = Opened(), text = PdfText(file);
            File.Delete(file);
            Assert.Contains("123/2023", text);
            Assert.Contains("650120", text);
            main.Close();
        });
    }
}
