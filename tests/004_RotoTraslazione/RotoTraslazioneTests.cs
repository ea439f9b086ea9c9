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
        /// A survey computed in its own frame, its PF07 and PF08 surveyed and given by the booklet's rows 8: the form turns it
        /// by the angle between the two PF bases and shifts it onto PF07, then hands the result to its host.
        /// </summary>
        [Fact]
        public void RotoTranslationMovesTheSurveyOntoTheReferencePointsAndSavesIt() => ConBL.Run(() =>
        {
            // reference frame = survey frame turned by 30 degrees (clockwise, as azimuths grow) and shifted by (650000, 5100000)
            double a = 30 * Math.PI / 180;
            Func<double, double, double[]> vero = (e, n) => new[] { 650000 + e * Math.Cos(a) + n * Math.Sin(a), 5100000 - e * Math.Sin(a) + n * Math.Cos(a) };
            // the reference coordinates of PF07 and PF08 are the booklet's known-point rows 8
            string righe8 = string.Concat(new[] { (7, 0.0, 0.0), (8, 100.0, 50.0) }.Select(p =>
                string.Format(CultureInfo.InvariantCulture, "8|PF0{0}/0010/0100|{2:0.000}|{1:0.000}|1||\r\n", p.Item1, vero(p.Item2, p.Item3)[0], vero(p.Item2, p.Item3)[1])));
            var rilievo = new Elaborazione { NumeroStazioni = 1, NumeroPuntiDettaglio = 3 };
            foreach (var p in new[] { ("100", 0.0, 0.0), ("1", 30.0, 40.0), ("PF07/0010/0100", 0.0, 0.0), ("PF08/0010/0100", 100.0, 50.0) })
                rilievo.CoordinatePunti.Add(new CoordinatePunto { NomePunto = p.Item1, CoordinataEst = p.Item2, CoordinataNord = p.Item3 });
            foreach (var p in rilievo.CoordinatePunti.Skip(2))
                rilievo.PFRilevati.Add(new PuntoFiducialeRilevato { Nome = p.NomePunto, CoordinataEst = p.CoordinataEst, CoordinataNord = p.CoordinataNord, TipoPuntoFiduciale = PuntoFiducialeRilevato.TipiPuntoFiduciale.Rilevato });

            Elaborazione salvata = null;
            // what the public constructor does (the processing gives no survey in its own frame yet), with that survey put in
            var roto = new RotoTraslazione(ConBL.Booklet(righe8)) { Elab = rilievo };
            using (var form = (FormRotoTraslate)Activator.CreateInstance(typeof(FormRotoTraslate), true))
            {
                form.RotoTraslation = roto;
                form.OnSave += (f, e) => salvata = e.Elab;
                form.Show();
                var grid = (DataGridView)form.Controls.Find("dgvReferncePoints", true)[0];
                Assert.Equal(2, grid.Rows.Count);
                Action<string, int> scegli = (b, r) => { grid.ClearSelection(); grid.Rows[r].Selected = true; ((Button)form.Controls.Find(b, true)[0]).PerformClick(); };
                scegli("btnOrigin", 0);
                scegli("btnOrientation", 1);
                scegli("btnRototraslate", 0);
                ConBL.Answer(DialogResult.Yes);
                scegli("btnConfirm", 0);
            }
            Assert.Same(rilievo, salvata);
            foreach (var p in salvata.CoordinatePunti)
            {
                double[] t = p.NomePunto == "1" ? vero(30, 40) : p.NomePunto == "PF08/0010/0100" ? vero(100, 50) : vero(0, 0);
                Assert.InRange(p.CoordinataEst - t[0], -0.002, 0.002);
                Assert.InRange(p.CoordinataNord - t[1], -0.002, 0.002);
            }
            Assert.Contains(salvata.Testi.Esito, s => s.Contains("PF07/0010/0100") && s.Contains("PF08/0010/0100"));
        });
    }
}
