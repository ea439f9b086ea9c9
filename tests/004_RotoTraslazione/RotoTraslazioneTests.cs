using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Beldetor.Authentication.Entities;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Transversal;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.ELAB;
using IT.JALNORIA.RotoTraslazione;
using Xunit;
using Libretto = IT.JALNORIA.Libretto.DAT.Libretto;

namespace Beldetor.Tests
{
    /// <summary>
    /// Runs a body in an application domain with the local config, on a copy of the databases, as the program joins them.
    /// One domain for all: Mono's forms do not survive the unloading of a domain that showed some.
    /// </summary>
    static class ConBL
    {
        static AppDomain domain;

        public static void Run(CrossAppDomainDelegate body)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            domain = domain ?? AppDomain.CreateDomain("bl", null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = Path.Combine(bin, "015_BusinessLogic", "local.config") });
            domain.SetData("error", null);
            domain.SetData("body", body);
            domain.DoCallBack(Invoke);
            Assert.True(domain.GetData("error") == null, (string)domain.GetData("error"));
        }

        static void Invoke()
        {
            var domain = AppDomain.CurrentDomain;
            string folder = Path.Combine(Path.GetTempPath(), "bl-" + Guid.NewGuid().ToString("N"));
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
                ((CrossAppDomainDelegate)domain.GetData("body"))();
            }
            catch (Exception e) { domain.SetData("error", e.ToString()); }
            finally { Directory.Delete(folder, true); }
        }

        public static T Get<T>() => BlAgentConfigurationSection.GetAgent("blSection").Get<T>();

        /// <summary>The sample booklet without its GPS rows, moved to municipality 100 (Trento), checked as the program does on opening it.</summary>
        public static Libretto Booklet(string righe = "")
        {
            Libretto lib = LibrettoTests.Load((LibrettoTests.Sample.Substring(0, LibrettoTests.Sample.IndexOf("1|1000|")) + righe).Replace("{V}", new Riga9().Versione).Replace("0021", "0100"));
            Get<ILibrettoBL>().ValidateLibrettoCustom(lib);
            return lib;
        }

        /// <summary>Answers the next message box with the given button.</summary>
        public static void Answer(DialogResult r)
        {
            var t = new System.Windows.Forms.Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) { t.Stop(); f.DialogResult = r; }
            };
            t.Start();
        }
    }

    public class RotoTraslazioneTests
    {
        /// <summary>
        /// A booklet processed as the form does it: station 1 sees PF01, PF02 of Trento, put in the archive, and point 101.
        /// Turned and shifted as if computed in its own frame, the survey goes back onto the two archive points and to its host.
        /// </summary>
        [Fact]
        public void ProcessedBookletIsRotoTranslatedOntoTheArchivePointsAndSaved() => ConBL.Run(() =>
        {
            double[] s = { 664300, 5103600 };
            var punti = new[] { ("PF01/0010/0100", 664210.35, 5103520.12), ("PF02/0010/0100", 664388.02, 5103701.55), ("101", 664350.0, 5103560.0) };
            for (int n = 1; n <= 2; n++)
                Assert.NotNull(ConBL.Get<ILibrettoBL>().PersistPuntoFiducialeTE(new Beldetor.PGEO.Entities.PuntoFiduciale { AtteId = 3, ComuId = 100, CentinaiaPf = 10, Numero = n, ProgressivoPf = 1,
                    DataInizio = new DateTime(2020, 1, 1), XUtm = punti[n - 1].Item2, YUtm = punti[n - 1].Item3, OrigineDato = Beldetor.PGEO.Entities.PuntoFiduciale.Origine.TAVOLARIO }, false, out var errore));
            string righe = string.Concat(punti.Select(p =>
                string.Format(CultureInfo.InvariantCulture, "2|{0}|{1:0.00000}|{2:0.0000}||\r\n", p.Item1, (Math.Atan2(p.Item2 - s[0], p.Item3 - s[1]) * 200 / Math.PI + 400) % 400,
                    Math.Sqrt(Math.Pow(p.Item2 - s[0], 2) + Math.Pow(p.Item3 - s[1], 2)) / ElaboraTests.Scala())));
            Libretto lib = LibrettoTests.Load("0|15032023|123|0100|0010|F123|ROSSI MARIO|GEOMETRA|TN|1234|\r\n9|500|10|20|650000|1.0-RTAA|FR||\r\n1|1|\r\n" + righe);
            ConBL.Get<ILibrettoBL>().ValidateLibrettoCustom(lib);
            double a = 30 * Math.PI / 180;
            Func<double, double, double[]> proprio = (e, n) => new[] { (e - s[0]) * Math.Cos(a) - (n - s[1]) * Math.Sin(a) + 1000, (e - s[0]) * Math.Sin(a) + (n - s[1]) * Math.Cos(a) + 2000 };
            Elaborazione salvata = null, el;
            System.Collections.Generic.Dictionary<string, double[]> calcolati;
            using (var form = new FormRotoTraslate(lib))
            {
                form.OnSave += (f, e) => salvata = e.Elab;
                form.Show();
                el = form.RotoTraslation.Elab;
                var grid = (DataGridView)form.Controls.Find("dgvReferncePoints", true)[0];
                Assert.Equal(new[] { "PF01/0010/0100", "PF02/0010/0100" }, grid.Rows.Cast<DataGridViewRow>().Select(r => ((PuntoFiducialeRilevato)r.DataBoundItem).Nome));
                Assert.True(((Button)form.Controls.Find("btnRototraslate", true)[0]).Enabled);
                calcolati = el.CoordinatePunti.Take(el.NumeroStazioni + el.NumeroPuntiDettaglio).ToDictionary(p => p.NomePunto, p => new[] { p.CoordinataEst, p.CoordinataNord });
                foreach (var p in el.CoordinatePunti) { double[] v = proprio(p.CoordinataEst, p.CoordinataNord); p.CoordinataEst = v[0]; p.CoordinataNord = v[1]; }
                foreach (var p in el.PFRilevati) { double[] v = proprio(p.CoordinataEst, p.CoordinataNord); p.CoordinataEst = v[0]; p.CoordinataNord = v[1]; }
                Action<string, int> scegli = (b, r) => { grid.ClearSelection(); grid.Rows[r].Selected = true; ((Button)form.Controls.Find(b, true)[0]).PerformClick(); };
                scegli("btnOrigin", 0);
                scegli("btnOrientation", 1);
                scegli("btnRototraslate", 0);
                ConBL.Answer(DialogResult.Yes);
                scegli("btnConfirm", 0);
            }
            Assert.Same(el, salvata);
            Assert.Equal(new[] { "1", "101" }, calcolati.Keys);
            foreach (var p in salvata.CoordinatePunti.Where(c => calcolati.ContainsKey(c.NomePunto)))
            {
                Assert.InRange(p.CoordinataEst - calcolati[p.NomePunto][0], -0.002, 0.002);
                Assert.InRange(p.CoordinataNord - calcolati[p.NomePunto][1], -0.002, 0.002);
            }
            Assert.Contains(salvata.Testi.Esito, t => t.Contains("PF01/0010/0100") && t.Contains("PF02/0010/0100"));
        });
    }
}
