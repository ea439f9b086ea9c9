/*
 * Tests the program in two ways. The first starts it for real: the output folder is copied, the
 * setup actions choose the mode, mono runs the program, and the X display's top-level window names
 * are polled until the expected title appears, after which the process is killed. The second
 * builds StartForm inside a test domain. A WinForms timer on the UI thread records every modal
 * window that opens and cancels it unless Act takes it. Open clicks a menu item or toolbar button
 * and reports the modal windows seen, then the visible MDI children. Main, Seen and Act are static
 * and shared by all these steps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Beldetor.PGEO.WinForms;
using Beldetor.PGEO.WinForms.Forms.Booklet;
using Xunit;
using Settings = Beldetor.PGEO.WinForms.Properties.Settings;
using static Beldetor.Tests.TestDomain;

namespace Beldetor.Tests
{
    /// <summary>
    /// The program as the README starts it (mono under Xvfb, after 003 chose the mode, in a copy of the output folder), and
    /// its main window in an application domain with the program's config (WinForms/App.config local, ufficio.config
    /// central): menu items and toolbar buttons clicked, the windows they open recorded and closed by a timer.
    /// </summary>
    public class StartTests
    {
        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11.so.6")] static extern int XQueryTree(IntPtr display, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        [DllImport("libX11.so.6")] static extern int XFetchName(IntPtr display, IntPtr w, out IntPtr name);
        [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);

        /// <summary>The names of the top-level windows on the display.</summary>
        static List<string> WindowNames()
        {
            IntPtr d = XOpenDisplay(IntPtr.Zero);
            var names = new List<string>();
            // Passing IntPtr.Zero to XOpenDisplay uses the display named in the DISPLAY variable;
            // only direct children of the root window are listed.
            XQueryTree(d, XDefaultRootWindow(d), out _, out _, out IntPtr children, out int n);
            for (int i = 0; i < n; i++)
                if (XFetchName(d, Marshal.ReadIntPtr(children, i * IntPtr.Size), out IntPtr name) != 0)
                    names.Add(Marshal.PtrToStringAnsi(name));
            XCloseDisplay(d);
            return names;
        }

        static Process Mono(string dir, string exe, string args)
        {
            var psi = new ProcessStartInfo("mono", exe + " " + args) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = dir };
            // MONO_IOMAP=all makes mono resolve file paths written in Windows style.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["XDG_DATA_HOME"] = dir; // the user settings of a first start
            var p = Process.Start(psi);
            p.StandardInput.Close();
            return p;
        }

        /// <summary>The output folder copied, 003 run in it for the mode, then the program until a window named so opens.</summary>
        static string Start(string mode, string titleStart, out string dir, string missing = "")
        {
            dir = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
            string title = null;
            Directory.CreateDirectory(dir);
            // Every file of the test output is copied except the one named by missing and the old
            // trace.log; with the default empty name nothing else is left out.
            foreach (string f in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                if (!new[] { missing, "trace.log" }.Contains(Path.GetFileName(f)))
                    File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            // The setup actions must finish within a minute before the program starts, so the
            // config is already in place.
            Assert.True(Mono(dir, "IT.JALNORIA.SetupActions.exe", dir + " " + mode).WaitForExit(60000));
            var app = Mono(dir, "Beldetor.PGEO.WinForms.exe", "");
            // Polls once a second for up to 90 seconds and stops early when a title is found or
            // the program exits; title stays null if no window name matches.
            for (int i = 0; i < 90 && title == null && !app.HasExited; i++, Thread.Sleep(1000))
                title = WindowNames().FirstOrDefault(t => t.Contains(titleStart));
            // A program that has already ended would fail here, so a crash during start is
            // reported rather than a missing title.
            Assert.False(app.HasExited, "the program ended");
            app.Kill();
            app.WaitForExit();
            return title;
        }

        [Theory]
        [InlineData("professionista", "  (versione professionista)")]
        [InlineData("ufficio", "   Ufficio: Ufficio del catasto di Trento  (versione ufficio)")]
        public void ProgramStartsInTheModeSetupActionsChose(string mode, string titleEnd)
        {
            // The professionista title ends with the user name and mode; the ufficio title also
            // names the office.
            Assert.EndsWith("   User: " + Environment.UserName + titleEnd, Start(mode, "   User: ", out string dir));
            // the local copy frees the locks left by a crash; the central one has none to free
            Assert.Equal(mode == "professionista", File.ReadAllText(Path.Combine(dir, "trace.log")).Contains("SET LIBR_LOCKED = 0"));
            // A good start leaves no Trace folder; only a failed start writes one.
            Assert.False(Directory.Exists(Path.Combine(dir, "Trace")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void FailedStartShowsTheErrorDialogWithTheScreenshotInTheTraceFolder()
        {
            // Without central.db the central mode fails to start, and the error window's title is
            // just the word asked for.
            Assert.Equal("Errore", Start("ufficio", "Errore", out string dir, "central.db"));
            Assert.True(File.Exists(Path.Combine(dir, "Trace", "image.gif")));
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Every in-domain test runs with a WinForms config and Started around its body.
        /// </summary>
        static void Run(string config, CrossAppDomainDelegate body) => TestDomain.Run("WinForms/" + config, body, dummy: true, around: Started);

        static StartForm Main;
        static readonly List<string> Seen = new List<string>();
        /// <summary>
        /// The default returns false, so every modal window is cancelled; a test that needs to
        /// answer a window replaces it.
        /// </summary>
        static Func<Form, bool> Act = f => false;

        /// <summary>Program's start steps for the window, then the body with every modal window recorded and cancelled.</summary>
        static void Started()
        {
            // Empty recent lists and the Italian culture give every test the same menus to start
            // from.
            Settings.Default.LastOpenedLibrettiIds = Settings.Default.LastOpenedLibrettiDisplayValue = "";
            Settings.Default.CultureSelected = "it-IT";
            try
            {
                using (var timer = new System.Windows.Forms.Timer { Interval = 300 })
                {
                    timer.Tick += delegate
                    {
                        // The newest modal window still visible is the one whose modal loop is
                        // running.
                        var top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                        // The "seen" tag records each window once, even when it stays open over
                        // several ticks while Act's posted click waits.
                        if (top == null || top.Tag as string == "seen") return;
                        top.Tag = "seen";
                        Seen.Add(top.GetType().Name);
                        // Setting DialogResult ends ShowDialog, so the click that opened the
                        // window can return.
                        if (!Act(top)) top.DialogResult = DialogResult.Cancel;
                    };
                    // The timer starts before the main window is built, so a modal window opened
                    // while it is created is also handled.
                    timer.Start();
                    NewMain();
                    Body();
                }
            }
            finally { Settings.Default.Reload(); }
        }

        static void NewMain()
        {
            // Disposing the old window drops its MDI children, so each step counts only the
            // windows it opened.
            Main?.Dispose();
            Main = new StartForm();
            Main.Show();
        }

        /// <summary>
        /// Reads a private field of Main by name; a wrong name makes GetField return null and the
        /// call throw.
        /// </summary>
        static T Field<T>(string name) => (T)typeof(StartForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Main);

        /// <summary>Clicks a menu item or toolbar button; gives the modal windows it opened, then the MDI children.</summary>
        static string Open(string name)
        {
            Seen.Clear();
            // Names that begin with "menu" are MenuItem fields; all others are items of
            // toolStrip1.
            if (name.StartsWith("menu"))
                Field<MenuItem>(name).PerformClick();
            else
                Field<ToolStrip>("toolStrip1").Items[name].PerformClick();
            // Five passes of 50 ms let posted calls and newly shown windows run before the result
            // is read.
            for (int i = 0; i < 5; i++, Thread.Sleep(50))
                Application.DoEvents();
            // The result reads as modal windows, a semicolon, then MDI children:
            // "FormRow0;FormBooklet" means a FormRow0 dialog, then a FormBooklet child.
            // ";FormBooklet" means no dialog opened.
            return string.Join(",", Seen) + ";" + string.Join(",", Main.MdiChildren.Where(c => c.Visible).Select(c => c.GetType().Name));
        }

        /// <summary>
        /// Gives the Visible flags in the order asked, e.g. "True,False".
        /// </summary>
        static string Visible(params string[] items) => string.Join(",", items.Select(i => Field<MenuItem>(i).Visible));

        /// <summary>A booklet in the database, listed as the first recent one.</summary>
        static long StoreRecentBooklet()
        {
            var booklet = new IT.JALNORIA.Libretto.DAT.Libretto(Encoding.Default.GetBytes("0|15032023|123|0100|0010|F123|ROSSI MARIO|GEOMETRA|TN|1234|\r\n9|500|10|20|650000|1.0-RTAA|FR||\r\n" +
                "6|RILIEVO PARTICELLE / APPROSSIMATO|\r\n6|TNBZ_F|1| |\r\n6|1|  1|F123       |01|1| 1000000|    |      |F123       |01      |1| 1000000|      0.04|      0.03| |\r\n"));
            BL.SaveBooklet(booklet, false);
            // The tests call NewMain after this, so the new window's first recent entry opens this
            // booklet.
            Settings.Default.LastOpenedLibrettiIds = booklet.IdInDatabase.ToString();
            Settings.Default.LastOpenedLibrettiDisplayValue = "123/2023";
            return booklet.IdInDatabase;
        }

        [Fact]
        public void FileMenuOpensTheBookletScreens() => Run("App.config", () =>
        {
            Assert.Equal("FormRow0;FormBooklet", Open("menuItemNewLibretto"));
            NewMain();
            Assert.Equal("OpenBooklet;", Open("menuItemOpenLibretto")); // nothing opened: the empty booklet closes again
            NewMain();
            Assert.Equal("OpenBooklet;FormBooklet", Open("menuItemDelete"));
            NewMain();
            Assert.Equal("DialogForm;FormBooklet", Open("menuItemImport"));
            long id = StoreRecentBooklet();
            NewMain();
            Assert.Equal(";FormBooklet", Open("menuItemRecentLib1"));
            // The recent entry opened the booklet that was stored.
            Assert.Equal(id, ((FormBooklet)Main.MdiChildren[0]).ActualLoadedLibrettoDat.IdInDatabase);
            Assert.Equal("DialogForm;FormBooklet", Open("menuItemExportDAT"));
            Assert.Equal("DialogForm;FormBooklet", Open("menuItemExportPDF"));
            Assert.Equal("frmRelazioneTecnica;FormBooklet", Open("menuItemTechnicalReport"));
            NewMain();
            // Assigning Yes returns Yes, whose value 6 is greater than zero, so Act returns true
            // and the timer leaves the answer in place.
            Act = f => (f.DialogResult = DialogResult.Yes) > 0;
            Assert.Equal("MessageBoxForm;", Open("menuItem2")); // exit asks first
            Assert.True(Main.IsDisposed);
        });

        [Fact]
        public void LocalModeShowsOptionsAndExportBookletsThatOpenTheirForms() => Run("App.config", () =>
        {
            // The local config hides the three central-only items and shows the two local ones.
            Assert.Equal("False,False,False,True,True", Visible("menuItemValidateBooklet", "menuItemRestoreBooklet", "menuItemInterrogazioni", "menuItemOptions", "menuItemExportBooklets"));
            Assert.Equal("SetDbFilePathForm;", Open("menuItemOptions"));
            Assert.Equal("ExportLibrettiForm;", Open("menuItemExportBooklets"));
        });

        [Fact]
        public void CentralModeShowsValidateRestoreAndInterrogationsThatOpenTheirForms() => Run("ufficio.config", () =>
        {
            // The central config shows the opposite set.
            Assert.Equal("True,True,True,False,False", Visible("menuItemValidateBooklet", "menuItemRestoreBooklet", "menuItemInterrogazioni", "menuItemOptions", "menuItemExportBooklets"));
            Assert.Equal("OpenBooklet;FormBooklet", Open("menuItemValidateBooklet"));
            NewMain();
            Assert.Equal("OpenBooklet;", Open("menuItemRestoreBooklet"));
            Assert.Equal("ListArchiveValidated;", Open("menuItemArchiviovalidati"));
            Assert.Equal("ListParcels;", Open("menuItemElencoparticelletrattate"));
            Assert.Equal("ListValidatedDetails;", Open("menuItemDettagliovalidati"));
            Assert.Equal("ListValidatedAndCancelled;", Open("menuItemElencoTipivalidatiedannullati"));
        });

        [Fact]
        public void HelpMenuOpensAboutAndUserRequest() => Run("App.config", () =>
        {
            Assert.Equal(";", Open("menuItem6")); // the help file is handed to Help, which has no viewer here
            Assert.Equal("AboutForm;", Open("menuItem5"));
            Assert.Equal("UserRequest;", Open("menuItem7"));
        });

        [Fact]
        public void ToolbarButtonsOpenTheirScreens() => Run("App.config", () =>
        {
            // the TAF file is looked for beside the test host, so its update is offered first
            Assert.EndsWith(";FormReferencePoints", Open("toolStripButtonReferencePoints"));
            Assert.Equal("UserRequest;FormReferencePoints", Open("toolStripButton2"));
            StoreRecentBooklet();
            NewMain();
            Assert.Equal(";FormBooklet", Open("toolStripButtonBooklet"));
            // With the empty booklet loaded, the division overview shows a message box instead of
            // switching.
            Assert.Equal("MessageBoxForm;FormBooklet", Open("toolStripButtonDivisionOverview")); // the empty booklet has no header
            // Opening the stored booklet gives the overview a header to show.
            Open("menuItemRecentLib1");
            Assert.Equal(";FormBooklet", Open("toolStripButtonDivisionOverview"));
            // The button switches the open booklet window to its division overview.
            Assert.Equal(SelectionPart.DivisionOverview, ((FormBooklet)Main.MdiChildren[0]).SelectionPart);
            Assert.Equal(";FormProcessing", Open("toolStripButtonProcessing"));
        });

        [Fact]
        public void ExportAttachmentsWritesThemBesideThePdfAndOpensTheirFolder() => Run("App.config", () =>
        {
            // A blank one-page PDF is made in memory, then booklet.dat is embedded in it as an
            // attachment, and the result is saved to Folder.
            string pdf = Path.Combine(Folder, "plan.pdf");
            var doc = new PdfSharp.Pdf.PdfDocument();
            doc.AddPage();
            var plain = new MemoryStream();
            doc.Save(plain);
            var editor = new Aspose.Pdf.Kit.PdfContentEditor();
            editor.BindPdf(new MemoryStream(plain.ToArray()));
            editor.AddDocumentAttachment(new MemoryStream(Encoding.UTF8.GetBytes("0|booklet|")), "booklet.dat", "DAT");
            using (var file = File.Create(pdf))
                editor.Save(file);
            Opener();
            // Act fills the editable combo box with the PDF path and posts the accept click with
            // BeginInvoke, so it runs after the timer tick returns. It returns true so the dialog
            // is not cancelled.
            Act = f =>
            {
                f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = pdf;
                f.BeginInvoke((Action)((Button)f.AcceptButton).PerformClick);
                return true;
            };
            Assert.Equal("DialogForm;", Open("menuItemExportAttachments"));
            // The attachments go into a plan_attachments folder beside the PDF; the opened path is
            // that folder with a trailing separator.
            string opened = Opened(), target = Path.Combine(Folder, "plan_attachments") + Path.DirectorySeparatorChar;
            Assert.Equal("0|booklet|", File.ReadAllText(Path.Combine(target, "booklet.dat")));
            Assert.Equal(target, opened);
        });

        [Fact]
        public void GermanRelabelsTheMenusAndItalianBringsThemBack() => Run("App.config", () =>
        {
            // labels gives three menu texts and one toolbar text, joined by "|", to compare the
            // languages.
            Func<string> labels = () => string.Join("|", new[] { "menuItem1", "menuItemOptions", "menuItemCambiaTed" }.Select(i => Field<MenuItem>(i).Text)) + "|" + Field<ToolStrip>("toolStrip1").Items["toolStripButtonBooklet"].Text;
            // an added window that writes its texts in code reads them as it is created
            string report = null;
            // Act only reads the report window's texts while it is open, then returns false so it
            // is cancelled.
            Act = f =>
            {
                if (f is IT.JALNORIA.RelazioneTecnica.frmRelazioneTecnica)
                    report = string.Join("|", f.Text, TestDomain.Field<Button>(f, "buttonSave").Text, TestDomain.Field<Button>(f, "buttonClose").Text);
                return false;
            };
            Assert.Equal("&File|&Opzioni...|&Tedesco|Libretto", labels());
            Open("menuItemCambiaTed");
            Assert.Equal("&Datei|&Optionen...|&Deutsch|Messbuch", labels());
            // The chosen language is kept in the settings, which Started reloads after the test.
            Assert.Equal("de-DE", Settings.Default.CultureSelected);
            Open("toolStripButtonReferencePoints"); // a window made after the switch reads its German resources
            Assert.Equal("Festpunkte", Main.MdiChildren.Single().Text);
            Open("menuItemTechnicalReport");
            Assert.Equal("Technischer Bericht|Speichern|Schließen", report);
            Assert.Equal("Stationierung|Rechtwinkelabstand|Archiv der validierten Messbücher|Suchen", Added());
            // the booklet check's rule messages: a GPS rover with a DOP out of range
            var gps = new IT.JALNORIA.Libretto.DAT.Libretto(Encoding.Default.GetBytes(LibrettoTests.Sample.Replace("{V}", new IT.JALNORIA.Libretto.DAT.Riga9().Versione).Replace("PDOP=2", "PDOP=9").Replace("GEOMETRA", "GEOMETER")));
            // Each check error is turned into text through the WinForms resources, so the message
            // follows the current culture.
            string check = string.Concat(BL.ValidateLibrettoCustom(gps).Select(e => Beldetor.PGEO.Common.Helpers.StringUtils.GetFormatedString("", e, new System.Resources.ResourceManager("Beldetor.PGEO.WinForms.Properties.Resources", typeof(StartForm).Assembly))));
            // The range message comes out in German, with no Italian left.
            Assert.Contains("Der Wert muss größer oder gleich 1 und kleiner oder gleich 7 sein.", check);
            Assert.DoesNotContain("Il valore", check);
            // Switching back restores the Italian labels, and windows made afterwards read the
            // Italian texts again.
            Open("menuItemCambiaItal");
            Assert.Equal("&File|&Opzioni...|&Tedesco|Libretto", labels());
            Open("menuItemTechnicalReport");
            Assert.Equal("Relazione tecnica|Salva|Chiudi", report);
            Assert.Equal("Distanza progressiva|Squadro|Archivio dei libretti validati|Cerca", Added());
        });

        /// <summary>Texts that a row dialog and an interrogation window write in code: two labels of row 5, the archive's title and Search.</summary>
        static string Added()
        {
            // Both windows are made new, so their texts are read under the culture current at this
            // moment.
            using (var row = new Beldetor.PGEO.WinForms.Forms.Booklet.Rows.FormRow5())
            using (var archive = new Beldetor.PGEO.WinForms.Forms.Interrogation.ListArchiveValidated())
            {
                Control fields = Find<TextBox>(row, "Squadro").Parent;
                // The label of a field is taken as the control just before its text box in the
                // parent's child order.
                Func<string, string> label = n => fields.Controls[fields.Controls.GetChildIndex(Find<TextBox>(row, n)) - 1].Text;
                return string.Join("|", label("DistanzaProgressiva"), label("Squadro"), archive.Text, Find<Button>(archive, "buttonSearch").Text);
            }
        }
    }
}
