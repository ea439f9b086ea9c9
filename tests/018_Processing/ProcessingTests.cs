using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Beldetor.Authentication.Entities;
using Beldetor.Base.Agent.Configuration;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.Base.Entities;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.PGEO.WinForms.Forms.Processing;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.ELAB;
using UglyToad.PdfPig;
using Xunit;
using ZALROVEX;
using Libretto = IT.JALNORIA.Libretto.DAT.Libretto;

namespace Beldetor.Tests
{
    /// <summary>
    /// The processing screen in the local mode (015 local.config, a copy of the databases), on the survey booklet of the
    /// computation tests (005) saved and loaded as StartForm hands it over, inside an MDI window as StartForm shows it.
    /// </summary>
    public class ProcessingTests
    {
        // 005's survey in municipality 100, sheet 10 (PF coordinates below), with a one-block parcel division.
        const string Survey =
            "0|15032023|123|0100|0010|F123|ROSSI MARIO|GEOMETRA|TN|1234|\r\n9|500|10|20|650000|1.0-RTAA|FR||\r\n" +
            "1|1|\r\n2|PF01/0010/0100|212.87660|141.4388||\r\n2|PF03/0010/0100|370.79328|161.2650||\r\n2|2|42.39332|158.1334||\r\n" +
            "2|101|112.87660|28.2878||\r\n2|102|36.25161|98.5007||\r\n2|103|397.28077|58.3167||\r\n2|104|69.22170|100.5111||\r\n" +
            "1|2|\r\n2|1|367.01672|158.1334||\r\n2|PF02/0010/0100|257.98328|111.8172||\r\n2|PF04/0010/0100|132.96043|198.5188||\r\n" +
            "2|101|356.05472|147.6664||\r\n2|102|376.98631|60.8351||\r\n2|103|387.50000|120.0148||\r\n2|104|331.72841|78.1121||\r\n" +
            "4|1|2|0||\r\n5|201|50.7608|9.0136||\r\n3|4|PF01|1|2|PF02|\r\n7|5|101|104|102|103|101|RC|\r\n" +
            "6|RILIEVO PARTICELLE / APPROSSIMATO|\r\n6|TNBZ_F|1| |\r\n" +
            "6|1|  1|F123       |01|1| 1000000|    |      |F123       |01      |1| 1000000|      0.04|      0.03| |\r\n";

        static void Run(CrossAppDomainDelegate body)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            var domain = AppDomain.CreateDomain("processing", null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = Path.Combine(bin, "015_BusinessLogic", "local.config") });
            try
            {
                domain.SetData("body", body);
                domain.DoCallBack(Invoke);
                Assert.True(domain.GetData("error") == null, (string)domain.GetData("error"));
            }
            finally { AppDomain.Unload(domain); }
        }

        static void Invoke()
        {
            var domain = AppDomain.CurrentDomain;
            string folder = Path.Combine(Path.GetTempPath(), "processing-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                foreach (string db in new[] { "pregeo.mdb", "taf.mdb" })
                    File.Copy(Path.Combine(domain.BaseDirectory, db), Path.Combine(folder, db));
                AuthConnectionString.ConnectionString = string.Format(ConfigurationManager.ConnectionStrings["TestataLineaProfessionistaSqliteMSAccess"].ConnectionString, folder);
                AuthConnectionString.TAFConnectionString = string.Format(ConfigurationManager.ConnectionStrings["TAFMSAccess"].ConnectionString, folder);
                Thread.CurrentPrincipal = new BeldetorPrincipal(new BeldetorIdentity { Username = "mrossi" },
                    new[] { new AssignedQualification { Organisation = new Organisation("101", "Katasteramt Trient", "Ufficio del catasto di Trento") } });
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("it-IT");
                IT.JALNORIA.ResourceManager.ResourceManager.Culture = Thread.CurrentThread.CurrentCulture;
                domain.SetData("folder", folder);
                ((CrossAppDomainDelegate)domain.GetData("body"))();
            }
            catch (Exception e) { domain.SetData("error", e.ToString()); }
            finally { Directory.Delete(folder, true); }
        }

        static ILibrettoBL BL => BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();

        static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        static object Call(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);

        static ToolStripItem Button(Form f, string name) => f.Controls.OfType<ToolStrip>().Single().Items[name];

        /// <summary>Every tick, answers the top modal window (message box or dialog) with result.</summary>
        static System.Windows.Forms.Timer Answer(DialogResult result)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += (s, e) => { var top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal); if (top != null) top.DialogResult = result; };
            timer.Start();
            return timer;
        }

        /// <summary>The survey's PFs in the TAF; the booklet saved, loaded again and processed in a form inside an MDI window.</summary>
        static FormProcessing Open(out Form main)
        {
            double[][] en = { new[] { 650000.0, 5100000.0 }, new[] { 650300.0, 5100050.0 }, new[] { 650120.0, 5100260.0 }, new[] { 650380.0, 5100300.0 } };
            for (int n = 1; n <= 4; n++)
                BL.PersistPuntoFiduciale(new PuntoFiduciale { AtteId = 3, ComuId = 100, CentinaiaPf = 10, Numero = n, ProgressivoPf = 1, DataInizio = new DateTime(2020, 1, 1), XUtm = en[n - 1][0], YUtm = en[n - 1][1] }, false, out ValidationError error);
            Libretto booklet = new Libretto(Encoding.Default.GetBytes(Survey));
            BL.SaveBooklet(booklet, false);
            main = new Form { IsMdiContainer = true, ClientSize = new System.Drawing.Size(1200, 1000) };
            main.Show();
            var form = new FormProcessing { MdiParent = main };
            form.Show();
            // loaded and checked as the booklet form does before handing it over
            Libretto loaded = BL.LoadBooklet(booklet.IdInDatabase, false);
            BL.ValidateLibrettoCustom(loaded);
            form.ActualLoadedLibrettoDat = loaded;
            return form;
        }

        /// <summary>A snapped left click on the map where the point lies.</summary>
        static void ClickMap(FrmMain f, double x, double y)
        {
            double px = 0, py = 0;
            f.Mappa.MapMain.ProjToPixel(x, y, ref px, ref py);
            typeof(Control).GetMethod("OnMouseMove", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f.Mappa.MapMain, new object[] { new MouseEventArgs(MouseButtons.None, 0, (int)px, (int)py, 0) });
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f.Mappa.MapMain, new object[] { new MouseEventArgs(MouseButtons.Left, 1, (int)px, (int)py, 0) });
        }

        static void Vectorise(FrmMain gis, params double[] xy)
        {
            Call(gis, "butNewVettorizzazione_Click", gis, EventArgs.Empty);
            for (int i = 0; i < xy.Length; i += 2)
                ClickMap(gis, xy[i], xy[i + 1]);
            Call(gis, "butAcceptPoligonale_Click", gis, EventArgs.Empty);
        }

        [Fact]
        public void SurveyIsProcessedShownAndItsResultSavedAndLoadedAgain() => Run(() =>
        {
            FormProcessing form = Open(out Form main);
            Assert.StartsWith("0|15032023|123|0100|", Get<TextBox>(form, "textBoxOriginal").Lines.First(l => l.StartsWith("0|")));
            Elaborazione processed = Get<Elaborazione>(form, "elab");
            Assert.Equal(RisultatoElaborazione.Corretto, processed.TipoElaborazione);
            Assert.Contains("650120", Get<TextBox>(form, "textBoxCoordinates").Text);
            Assert.Contains("PF02/0010/0100", Get<TextBox>(form, "textBoxPolygons").Text);
            Assert.Contains("101", Get<TextBox>(form, "textBoxAreas").Text);
            using (Answer(DialogResult.Yes))
                Button(form, "toolStripButtonSave").PerformClick();
            Elaborazione stored = BL.LoadProcessed(123, 2023);
            Assert.Equal((long)enumStato.Completato, BL.ReadLibrettoById(form.ActualLoadedLibrettoDat.IdInDatabase).StatId);
            // the form shows the result as stored
            Assert.NotSame(processed, Get<Elaborazione>(form, "elab"));
            Assert.Equal(processed.CoordinatePunti.Select(c => c.CoordinataEst), Get<Elaborazione>(form, "elab").CoordinatePunti.Select(c => c.CoordinataEst));
            Assert.Equal(processed.CoordinatePunti.Select(c => c.NomePunto), stored.CoordinatePunti.Select(c => c.NomePunto));
            main.Close();
        });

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
            Assert.Equal(2, Get<Elaborazione>(form, "elab").Aree.Count);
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
            // the PDF is opened with the desktop's opener: here a script that notes the file
            string folder = (string)AppDomain.CurrentDomain.GetData("folder"), opener = Path.Combine(folder, "xdg-open"), opened = Path.Combine(folder, "opened");
            File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("chmod", "+x " + opener) { UseShellExecute = false }).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", folder + ":" + Environment.GetEnvironmentVariable("PATH"));
            FormProcessing form = Open(out Form main);
            ((ToolStripDropDownButton)Button(form, "toolStripButtonPrint")).DropDownItems[1].PerformClick();
            for (int i = 0; i < 50 && !File.Exists(opened); i++)
                Thread.Sleep(100);
            string file = File.ReadAllText(opened).Trim(), text;
            using (var pdf = PdfDocument.Open(file))
                text = string.Join("\n", pdf.GetPages().Select(p => p.Text));
            File.Delete(file);
            Assert.Contains("123/2023", text);
            Assert.Contains("650120", text);
            main.Close();
        });
    }
}
