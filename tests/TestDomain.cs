using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Beldetor.Authentication.Entities;
using Beldetor.Base.Agent.Configuration;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.PGEO.Authentication;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using UglyToad.PdfPig;
using Xunit;
using ZALROVEX;

namespace Beldetor.Tests
{
    /// <summary>What the tests of the program's parts share: a body in an application domain set up as the program sets itself up, and means to drive its windows.</summary>
    static class TestDomain
    {
        static readonly Dictionary<string, AppDomain> Kept = new Dictionary<string, AppDomain>();

        /// <summary>
        /// Runs body in an application domain of the output folder with config (a path in it), named after the config unless
        /// named. A kept domain is made once and never unloaded: Mono's forms do not survive the unloading of a domain that
        /// showed some. Unless bare, the domain gets a Folder with copies of the databases, the config's local or central
        /// connection strings pointed there as the program sets them, a principal of office 101 (the program's dummy one, else
        /// user mrossi) and Italian (with the invariant number format as the program starts, if so asked). around, if given,
        /// runs in place of body and calls Body().
        /// </summary>
        public static void Run(string config, CrossAppDomainDelegate body, bool central = false, bool dummy = false, bool invariantNumbers = false, bool keep = false,
            bool bare = false, CrossAppDomainDelegate around = null, string name = null, params (string, object)[] data)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            name = name ?? Path.GetFileName(config);
            // Mono crashes (SIGSEGV in the .docx package's static constructor) when a later application domain opens the first
            // document of that domain, after another was unloaded; a document opened in this domain beforehand avoids it.
            Beldetor.PGEO.BusinessLogic.Prints.PrintUtils.CreateNewEmptyDocumemt(Aspose.Words.PaperSize.A4);
            if (!keep || !Kept.TryGetValue(name, out AppDomain domain))
                domain = AppDomain.CreateDomain(name, null, new AppDomainSetup { ApplicationBase = bin, ConfigurationFile = Path.Combine(bin, config) });
            if (keep)
                Kept[name] = domain;
            try
            {
                foreach (var (key, value) in data.Concat(new (string, object)[] { ("error", null), ("body", body), ("around", around), ("bare", bare), ("central", central), ("dummy", dummy), ("invariantNumbers", invariantNumbers) }))
                    domain.SetData(key, value);
                domain.DoCallBack(Invoke);
                Assert.True(domain.GetData("error") == null, (string)domain.GetData("error"));
            }
            finally
            {
                if (!keep)
                    AppDomain.Unload(domain);
            }
        }

        static void Invoke()
        {
            var domain = AppDomain.CurrentDomain;
            Func<string, bool> on = key => (bool)domain.GetData(key);
            string folder = Path.Combine(Path.GetTempPath(), "test-" + Guid.NewGuid().ToString("N"));
            var environment = new[] { "PATH", "XDG_CONFIG_HOME", "XDG_DATA_HOME" }.ToDictionary(v => v, Environment.GetEnvironmentVariable);
            try
            {
                if (!on("bare"))
                {
                    Directory.CreateDirectory(folder);
                    domain.SetData("folder", folder);
                    foreach (string db in new[] { "pregeo.mdb", "taf.mdb", "central.db", "taf_central.db" })
                        File.Copy(Path.Combine(domain.BaseDirectory, db), Path.Combine(folder, db));
                    AuthConnectionString.ConnectionString = string.Format(ConfigurationManager.ConnectionStrings[on("central") ? "MasterOracle" : "TestataLineaProfessionistaSqliteMSAccess"].ConnectionString, folder);
                    AuthConnectionString.TAFConnectionString = string.Format(ConfigurationManager.ConnectionStrings[on("central") ? "TAFOracle" : "TAFMSAccess"].ConnectionString, folder);
                    Thread.CurrentPrincipal = on("dummy") ? AuthenticationProviderPGEO.GetDummyPrincipal() : new BeldetorPrincipal(new BeldetorIdentity { Username = "mrossi" },
                        new[] { new AssignedQualification { Organisation = new Organisation("101", "Katasteramt Trient", "Ufficio del catasto di Trento") } });
                    var italian = new CultureInfo("it-IT");
                    if (on("invariantNumbers"))
                        italian.NumberFormat = CultureInfo.InvariantCulture.NumberFormat;
                    Thread.CurrentThread.CurrentCulture = IT.JALNORIA.ResourceManager.ResourceManager.Culture = italian;
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("it-IT");
                }
                ((CrossAppDomainDelegate)(domain.GetData("around") ?? domain.GetData("body")))();
            }
            catch (Exception e) { domain.SetData("error", e.ToString()); }
            finally
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    f.Dispose();
                foreach (var v in environment)
                    Environment.SetEnvironmentVariable(v.Key, v.Value);
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }

        /// <summary>The body given to Run, for an around.</summary>
        public static void Body() => ((CrossAppDomainDelegate)AppDomain.CurrentDomain.GetData("body"))();

        public static string Folder => (string)AppDomain.CurrentDomain.GetData("folder");

        public static T Get<T>() => BlAgentConfigurationSection.GetAgent("blSection").Get<T>();

        public static ILibrettoBL BL => Get<ILibrettoBL>();

        /// <summary>Documents handed to the desktop go to a stand-in xdg-open on the path, which notes them for Opened().</summary>
        public static void Opener()
        {
            string opener = Path.Combine(Folder, "xdg-open");
            File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" > " + Path.Combine(Folder, "opened.txt") + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + opener).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", Folder + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        /// <summary>The document the stand-in opener was given, waited for up to five seconds.</summary>
        public static string Opened()
        {
            string note = Path.Combine(Folder, "opened.txt");
            for (int i = 0; i < 50 && !File.Exists(note); i++)
                Thread.Sleep(100);
            return File.ReadAllText(note).Trim();
        }

        /// <summary>Every tick, hands the top modal window to act; when act leaves it, closes it with result.</summary>
        public static System.Windows.Forms.Timer Answer(DialogResult result, Func<Form, bool> act = null)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (top != null && (act == null || !act(top)))
                    top.DialogResult = result;
            };
            timer.Start();
            return timer;
        }

        public static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        public static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

        public static object Call(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);

        /// <summary>A left click on the GIS map where the point lies: the mouse moves there (snapping) and is released.</summary>
        public static void Click(FrmMain f, double x, double y, MouseButtons b = MouseButtons.Left)
        {
            double px = 0, py = 0;
            f.Mappa.MapMain.ProjToPixel(x, y, ref px, ref py);
            var a = new MouseEventArgs(b, 1, (int)px, (int)py, 0);
            typeof(Control).GetMethod("OnMouseMove", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f.Mappa.MapMain, new object[] { new MouseEventArgs(MouseButtons.None, 0, a.X, a.Y, 0) });
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f.Mappa.MapMain, new object[] { a });
        }

        public static string PdfText(string pdf)
        {
            using (var d = PdfDocument.Open(pdf))
                return string.Join("\n", d.GetPages().Select(p => p.Text));
        }

        // The survey booklet of the computation tests (005) in municipality 100, sheet 10, and a one-block parcel division.
        public const string Survey =
            "0|15032023|123|0100|0010|F123|ROSSI MARIO|GEOMETRA|TN|1234|\r\n9|500|10|20|650000|1.0-RTAA|FR||\r\n" +
            "1|1|\r\n2|PF01/0010/0100|212.87660|141.4388||\r\n2|PF03/0010/0100|370.79328|161.2650||\r\n2|2|42.39332|158.1334||\r\n" +
            "2|101|112.87660|28.2878||\r\n2|102|36.25161|98.5007||\r\n2|103|397.28077|58.3167||\r\n2|104|69.22170|100.5111||\r\n" +
            "1|2|\r\n2|1|367.01672|158.1334||\r\n2|PF02/0010/0100|257.98328|111.8172||\r\n2|PF04/0010/0100|132.96043|198.5188||\r\n" +
            "2|101|356.05472|147.6664||\r\n2|102|376.98631|60.8351||\r\n2|103|387.50000|120.0148||\r\n2|104|331.72841|78.1121||\r\n" +
            "4|1|2|0||\r\n5|201|50.7608|9.0136||\r\n3|4|PF01|1|2|PF02|\r\n7|5|101|104|102|103|101|RC|\r\n" +
            "6|RILIEVO PARTICELLE / APPROSSIMATO|\r\n6|TNBZ_F|1| |\r\n";
        public const string Parcel = "6|1|  1|F123       |01|1| 1000000|    |      |F123       |01      |1| 1000000|      0.04|      0.03| |\r\n";

        /// <summary>The survey's PFs put in the archive.</summary>
        public static void AddSurveyPfs()
        {
            double[][] en = { new[] { 650000.0, 5100000.0 }, new[] { 650300.0, 5100050.0 }, new[] { 650120.0, 5100260.0 }, new[] { 650380.0, 5100300.0 } };
            for (int n = 1; n <= 4; n++)
            {
                BL.PersistPuntoFiduciale(new PuntoFiduciale { AtteId = 3, ComuId = 100, CentinaiaPf = 10, Numero = n, ProgressivoPf = 1, DataInizio = new DateTime(2020, 1, 1), XUtm = en[n - 1][0], YUtm = en[n - 1][1] }, false, out ValidationError error);
                Assert.Null(error);
            }
        }
    }
}
