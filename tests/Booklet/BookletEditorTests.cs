/*
 * Drives the booklet editor through the same calls its menus make, inside a configured application
 * domain. Each test builds or stores booklets, runs private handlers by reflection and checks the
 * booklet's text rows, its grids and the database. Every modal window a handler opens must be
 * answered by a Script step queued before the call, because the call blocks until the window
 * closes. The order is always the same: create the Script, call the handler, then dispose the
 * Script, which asserts that every step was used. Watched wraps each body and fails the test if a
 * handler threw or a window went unanswered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Beldetor.Authentication.Entities;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.Base.Entities;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.WinForms.Forms.Booklet;
using Beldetor.PGEO.WinForms.Forms.Booklet.Rows;
using IT.JALNORIA.Libretto.DAT;
using Xunit;
using Libretto = IT.JALNORIA.Libretto.DAT.Libretto;
using static Beldetor.Tests.TestDomain;

namespace Beldetor.Tests
{
    /// <summary>
    /// The booklet editor as the program runs it: the program's config (local App.config, central ufficio.config) in an application
    /// domain, a copy of the local databases, FormBooklet an MDI child as StartForm makes it, menu handlers invoked, and
    /// every modal window (row dialogs, open dialog, message boxes) answered in turn by a script under Xvfb.
    /// </summary>
    public class BookletEditorTests
    {
        /// <summary>
        /// Most tests run with the local configuration; only the central test passes the other file
        /// name.
        /// </summary>
        static void Run(CrossAppDomainDelegate body) => Run("App.config", body);

        /// <summary>
        /// The central flag is set only for "ufficio.config". Every test body runs inside Watched.
        /// </summary>
        static void Run(string config, CrossAppDomainDelegate body) =>
            TestDomain.Run("WinForms/" + config, body, central: config == "ufficio.config", dummy: true, invariantNumbers: true, around: Watched, name: "booklet");

        /// <summary>
        /// The body with the stand-in opener and no recent booklets; a window that no step answers within three seconds is
        /// cancelled and reported, as an exception of a handler is.
        /// </summary>
        static void Watched()
        {
            Opener();
            // Both recent-list settings are emptied before the body runs. A test that opens a
            // recent booklet therefore reaches only booklets it saved itself.
            Beldetor.PGEO.WinForms.Properties.Settings.Default.LastOpenedLibrettiIds = Beldetor.PGEO.WinForms.Properties.Settings.Default.LastOpenedLibrettiDisplayValue = "";
            var stray = new List<string>();
            // Exceptions from event handlers reach the message loop rather than the test. They are
            // collected here and reported together at the end.
            Application.ThreadException += (s, e) => stray.Add(e.Exception.ToString());
            var seen = new Dictionary<Form, int>();
            // The watchdog runs on the UI thread. Its ticks are handled only while a modal loop or
            // DoEvents pumps messages, which is exactly when a window could be stuck waiting.
            using (var watchdog = new System.Windows.Forms.Timer { Interval = 1000 })
            {
                watchdog.Tick += delegate
                {
                    // The tick count is kept per form. With a 1000 ms interval, a window still
                    // open on its third tick, about three seconds after it appeared, is reported
                    // once. Later ticks count 4, 5 and so on and do not match again.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                        if ((seen[form] = seen.TryGetValue(form, out int ticks) ? ticks + 1 : 1) == 3)
                        {
                            stray.Add(Texts(form));
                            // Setting DialogResult ends that window's modal loop, so the blocked
                            // handler returns and the test can fail cleanly instead of hanging.
                            form.DialogResult = DialogResult.Cancel;
                        }
                };
                watchdog.Start();
                Body();
            }
            // The message lists every stray exception and every unanswered window, one per line.
            Assert.True(stray.Count == 0, string.Join("\n", stray));
        }

        /// <summary>FormBooklet made by the program's main window (an MDI child with an empty booklet marked Original).</summary>
        static FormBooklet NewEditor()
        {
            // The main window must be shown first so that it has a handle and can host MDI
            // children.
            var main = new Beldetor.PGEO.WinForms.StartForm();
            main.Show();
            // ShowFormBooklet is private on the main window, so it is called by reflection exactly
            // as the program's own code calls it.
            typeof(Beldetor.PGEO.WinForms.StartForm).GetMethod("ShowFormBooklet", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, null);
            // Single() also asserts that the main window opened exactly one child.
            return (FormBooklet)main.MdiChildren.Single();
        }

        /// <summary>
        /// Answers the modal windows that open while the returned scope lives, one step per window in order; a window with no
        /// step left is cancelled and reported.
        /// </summary>
        sealed class Script : IDisposable
        {
            /// <summary>
            /// The timer polls every 200 ms, well before the watchdog's three seconds run out. Its
            /// ticks arrive inside whatever modal loop is running.
            /// </summary>
            readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            /// <summary>
            /// There is one step per window in the order the windows appear. A dialog that stays
            /// open after a message box counts as a new window when it becomes the top one again.
            /// </summary>
            readonly Queue<Action<Form>> steps;
            readonly List<string> unexpected = new List<string>(), handled = new List<string>();
            /// <summary>
            /// The last form answered. It keeps a window that is still closing from taking a second
            /// step on the next tick.
            /// </summary>
            Form last;

            public Script(params Action<Form>[] steps)
            {
                // Messages left by earlier actions would end the first modal loop at once: the main loop handles them first.
                Application.DoEvents();
                this.steps = new Queue<Action<Form>>(steps);
                timer.Tick += delegate
                {
                    // This takes the last visible modal form in OpenForms, which is the most
                    // recently opened dialog above any others.
                    var top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    if (top == null || top == last)
                        return;
                    // Example: FormRow4 is filled with "x" and stays open while its message box
                    // appears. The message box becomes last and gets the Answer step. When it
                    // closes, FormRow4 is top again, differs from last and takes the next Fill
                    // step.
                    last = top;
                    handled.Add(top.GetType().Name);
                    // A step runs after the tick, so the timer goes on answering the windows it opens in turn.
                    if (this.steps.Count > 0)
                    {
                        var step = this.steps.Dequeue();
                        // BeginInvoke lets this tick return first. The step then runs inside the
                        // window's own modal loop, where clicking OK or setting DialogResult
                        // closes it normally.
                        top.BeginInvoke((Action)(() =>
                        {
                            // A failing step, such as a missing control or a wrong form type, is
                            // recorded and the window is cancelled so that the handler can return.
                            try { step(top); }
                            catch (Exception e) { unexpected.Add(e.Message); top.DialogResult = DialogResult.Cancel; }
                        }));
                    }
                    else
                    {
                        unexpected.Add(Texts(top));
                        top.DialogResult = DialogResult.Cancel;
                    }
                };
                timer.Start();
            }

            /// <summary>
            /// Dispose runs after the handler has returned, so every window it opened has already
            /// been shown and closed.
            /// </summary>
            public void Dispose()
            {
                timer.Dispose();
                Assert.True(unexpected.Count == 0, string.Join("\n", unexpected));
                // Leftover steps mean fewer windows opened than expected. The message names the
                // form types that were answered.
                Assert.True(steps.Count == 0, steps.Count + " windows did not open; handled: " + string.Join(", ", handled));
            }
        }

        /// <summary>A step for a window of type T: fills the named fields, then presses OK.</summary>
        static Action<Form> Fill<T>(params string[] nameValues) where T : Form => form =>
        {
            // The step fails unless the window is of type T.
            Assert.IsType<T>(form);
            // The arguments are name/value pairs searched through all nested controls. Each name
            // must match exactly one control, or Single throws and the Script records the failure.
            for (int i = 0; i < nameValues.Length; i += 2)
                form.Controls.Find(nameValues[i], true).Single().Text = nameValues[i + 1];
            ((Button)form.Controls.Find("buttonOk", true).Single()).PerformClick();
        };

        /// <summary>A step answering a message box.</summary>
        static Action<Form> Answer(DialogResult result, string textPart = null) => form =>
        {
            // The window's text is checked only when a fragment is given.
            if (textPart != null)
                Assert.Contains(textPart, Texts(form));
            // Setting DialogResult closes the modal box with that result, just as pressing the
            // matching button does.
            form.DialogResult = result;
        };

        /// <summary>
        /// The method is chosen by the runtime types of the arguments, and the default binder also
        /// accepts a FormBooklet for an object sender. No argument may be null, because GetType
        /// would throw.
        /// </summary>
        static object Call(FormBooklet booklet, string method, params object[] args) =>
            typeof(FormBooklet).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, args.Length == 0 ? Type.EmptyTypes : args.Select(a => a.GetType()).ToArray(), null).Invoke(booklet, args);

        /// <summary>Runs a handler as a click does, then lets the messages it left be handled (the program's main loop does so).</summary>
        static void Click(FormBooklet booklet, string handler)
        {
            // The booklet form itself is passed as the sender.
            Call(booklet, handler, booklet, EventArgs.Empty);
            Application.DoEvents();
        }

        /// <summary>Runs a handler of the program's main window, which holds the booklet form.</summary>
        static void MainMenu(FormBooklet booklet, string handler)
        {
            // The main window's handlers receive a null sender.
            typeof(Beldetor.PGEO.WinForms.StartForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(booklet.MdiParent, new object[] { null, EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>Whether the menus that the main window shows show the booklet form's item.</summary>
        static bool ShownVisible(FormBooklet booklet, string item)
        {
            // ActiveMenu is the menu the main window actually shows, with the child's menus merged
            // in. It is read by reflection because it is not public.
            var shown = (Menu)typeof(Form).GetProperty("ActiveMenu", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(booklet.MdiParent);
            // This searches two levels, top menus and their items. It matches by the text of the
            // booklet form's own item, so that text must occur exactly once.
            return shown.MenuItems.Cast<MenuItem>().SelectMany(m => m.MenuItems.Cast<MenuItem>()).Single(i => i.Text == Field<MenuItem>(booklet, item).Text).Visible;
        }

        /// <summary>
        /// Each row's ToString is its pipe-separated text line, the form every row assertion
        /// compares against.
        /// </summary>
        static string[] Rows(Libretto libretto) => libretto.RigheLibretto.Select(r => r.ToString()).ToArray();

        /// <summary>What a window shows: Mono's message box keeps its text in a field, MultilineMessageBox in a box.</summary>
        static string Texts(Form form) => form.GetType().Name + ": " + form.Text + " " + form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form)
            + string.Join("|", form.Controls.Cast<Control>().Select(c => c.Text));

        /// <summary>
        /// New booklets carry the current year, so their titles and file names are checked against
        /// it.
        /// </summary>
        static readonly int Year = DateTime.Today.Year;

        /// <summary>
        /// Expected messages are read from the program's own resources by key, so assertions follow
        /// whatever text the program shows.
        /// </summary>
        static string R(string key) => new System.Resources.ResourceManager("Beldetor.PGEO.WinForms.Properties.Resources", typeof(FormBooklet).Assembly).GetString(key);

        /// <summary>
        /// This fills the header dialog with the given protocol and fixed header values, then
        /// presses OK.
        /// </summary>
        static Action<Form> Header(int protocol) => Fill<FormRow0>("ProtocolloPresentazione", protocol.ToString(), "CodiceComune", "100", "Particelle", "F123",
            "TecnicoRedattore", "Rossi Mario", "Qualifica", "GEOMETRA", "Provincia", "TN", "NumeroIscrizione", "1234");

        /// <summary>A new booklet made through the dialogs (header, general data, a station, an observation) and a division row typed in the grid.</summary>
        static void Build(FormBooklet booklet, int protocol)
        {
            // The header of a new booklet offers the form's qualification and province.
            using (new Script(form =>
            {
                // Before anything is filled, the step checks the qualification and province the
                // new header proposes.
                Assert.Equal("GEOMETRA TN", form.Controls.Find("Qualifica", true)[0].Text + " " + form.Controls.Find("Provincia", true)[0].Text);
                Header(protocol)(form);
            }))
                Click(booklet, "menuItemNew_Click");
            using (new Script(Fill<FormRow9>("EstMedia", "650000")))
                Click(booklet, "menuItemLine9_Click");
            using (new Script(Fill<FormRow1>("NomeStazione", "1")))
                Click(booklet, "menuItemLine1_Click");
            // The observation dialog is followed by a message box, which is answered No.
            using (new Script(Fill<FormRow2>("DirezioneAzimutale", "112.8766", "Distanza", "28.2878"), Answer(DialogResult.No)))
                Click(booklet, "menuItemLine2_Click");
            // SelectionPart routes the insert command to the division overview, which adds an
            // empty division row.
            booklet.SelectionPart = SelectionPart.DivisionOverview;
            Click(booklet, "menuItemInsertRow_Click");
            var grid = Field<DataGridView>(booklet, "dataGridViewDivisionOverview");
            // There are thirteen cells, set left to right. The two nulls leave cells 5 and 6 as
            // the insert created them.
            object[] values = { 1, "F123", 1, 1, 1000000, null, null, "F123", 1, 1, 1000000, 0.04, 0.03 };
            for (int c = 0; c < values.Length; c++)
                if (values[c] != null)
                    grid.Rows[0].Cells[c].Value = values[c];
            // Switching back makes later menu commands act on the booklet rows again.
            booklet.SelectionPart = SelectionPart.Booklet;
        }

        static void Save(FormBooklet booklet)
        {
            // Saving succeeds only if the success message appears and is confirmed.
            using (new Script(Answer(DialogResult.OK, R("SaveSuccessful"))))
                Click(booklet, "menuItemSave_Click");
        }

        /// <summary>A step picking, in the open dialog, the listed booklet of this protocol.</summary>
        static Action<Form> Pick(int protocol) => form =>
        {
            var grid = (DataGridView)Assert.IsType<OpenBooklet>(form).Controls.Find("dataGridViewLibretti", true).Single();
            // Column 1 holds the protocol. The row must be listed exactly once. Setting the
            // current cell in column 0 selects that row before OK is pressed.
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (int)r.Cells[1].Value == protocol).Cells[0];
            ((Button)form.Controls.Find("buttonOk", true).Single()).PerformClick();
        };

        /// <summary>
        /// Each listed row reads as column 0, a slash, then column 1. For example, a booklet stored
        /// by Stored with protocol 201 reads "2024/201".
        /// </summary>
        static string[] Listed(OpenBooklet dialog) =>
            ((DataGridView)dialog.Controls.Find("dataGridViewLibretti", true).Single()).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "/" + r.Cells[1].Value).ToArray();

        /// <summary>
        /// The default year is 2024. Tests that find "24401" or "24601" in a message are matching
        /// that year's last two digits followed by the protocol.
        /// </summary>
        static Libretto Stored(int protocol, enumStato state, int year = 2024)
        {
            // The booklet is built from fixed DAT text, with only the year and protocol inserted.
            var libretto = new Libretto(Encoding.Default.GetBytes("0|0103" + year + "|" + protocol + "|0100|0010|F123|ROSSI MARIO|GEOMETRA|TN|1234|\r\n9|500|10|20|650000|1.0-RTAA|FR||\r\n1|1|\r\n2|101|112.87660|28.2878||\r\n"));
            libretto.Stato = state;
            // The stored booklet comes back with IdInDatabase set, which later tests use to read,
            // lock or corrupt it.
            BL.SaveBooklet(libretto, true);
            return libretto;
        }

        [Fact]
        public void NewBookletIsSavedClosedAndOpenedAgainFromTheDialogAndTheRecentList() => Run(() =>
        {
            var booklet = NewEditor();
            Build(booklet, 123);
            Save(booklet);
            string[] rows = Rows(booklet.ActualLoadedLibrettoDat);
            // The first two rows are the header and general data. The station becomes "1|1||", and
            // the observation gets point number 2 even though none was typed.
            Assert.Equal(new[] { "1|1||", "2|2|112.8766|28.2878||" }, rows.Skip(2));
            // The form disposes itself only after the close leaves messages for DoEvents to
            // handle.
            booklet.CloseBooklet();
            Application.DoEvents();
            Assert.True(booklet.IsDisposed);

            booklet = NewEditor();
            using (new Script(Pick(123)))
                Click(booklet, "menuItemOPen_Click");
            Assert.Equal(rows, Rows(booklet.ActualLoadedLibrettoDat));
            // The grid's second text column must show the same lines as the booklet's rows.
            Assert.Equal(rows, Field<DataGridView>(booklet, "dataGridViewBooklet").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["dataGridViewTextBoxColumn2"].FormattedValue));
            Assert.Equal("F123", booklet.ActualLoadedLibrettoDat.ProspettoDivisioneDatiParticelle.Single().ParticellaStatoNuovoIdentificativo);
            Assert.Equal(Year + "123 - ROSSI MARIO", booklet.Text);

            // On the first visit of the division tab, the main window's menus show that tab's items of the booklet form at once.
            Field<TabControl>(booklet, "tabControlMain").SelectedIndex = 1;
            // Insert and model calculation are shown for the division tab, while modify is not.
            Assert.Equal(new[] { true, true, false }, new[] { "menuItemInsertRow", "menuItemCalcModel", "menuItemModify" }.Select(item => ShownVisible(booklet, item)));

            // After a new empty booklet the header is gone. This proves the rows compared next
            // come from reopening, not from memory.
            booklet.CreateNewBooklet(false);
            Assert.Null(booklet.ActualLoadedLibrettoDat.DatiStatistici);
            // The recent list was emptied at the start, so index 1 can only be the booklet saved
            // above.
            Assert.True(booklet.OpenRecentLibretto(1));
            Assert.Equal(rows, Rows(booklet.ActualLoadedLibrettoDat));

            // Protocol 123 is refused with a message and the dialog is filled again with 124. A
            // question is answered Yes, then the success message is confirmed.
            using (new Script(Fill<SaveAsBooklet>("NewProtNr", "123"), Answer(DialogResult.OK, R("InsertProtNumberGreaterThanActualNumber")),
                Fill<SaveAsBooklet>("NewProtNr", "124"), Answer(DialogResult.Yes), Answer(DialogResult.OK, R("SaveSuccessful"))))
                Click(booklet, "menuItemSaveAs_Click");
            Assert.Equal(124, booklet.ActualLoadedLibrettoDat.DatiStatistici.ProtocolloPresentazione);
            Assert.NotNull(BL.GetExistingLibretto(123, (short)Year));
            // Both protocols are stored. Their rows match everywhere except the header row, which
            // holds the protocol.
            Assert.Equal(rows.Skip(1), Rows(new Libretto(BL.ReadBinaryById(BL.GetExistingLibretto(124, (short)Year).Id).Dat)).Skip(1));
        });

        static void Select(FormBooklet booklet, string row)
        {
            // The row is found by its text. With duplicate lines the first match is selected.
            booklet.SelectRowWithIndex(Array.IndexOf(Rows(booklet.ActualLoadedLibrettoDat), row));
            Application.DoEvents();
        }

        /// <summary>
        /// Selecting the last row makes each insert append at the end.
        /// </summary>
        static void SelectLast(FormBooklet booklet) => booklet.SelectRowWithIndex(booklet.ActualLoadedLibrettoDat.RigheLibretto.Count - 1);

        [Fact]
        public void EachRowDialogAddsItsRowsWhichAreModifiedCopiedCutCommentedAndDeleted() => Run(() =>
        {
            var booklet = NewEditor();
            Build(booklet, 125);
            // Each entry is a menu handler and the steps for the windows it opens. Row 4 first
            // gets "x", is refused with a message, and is then filled again with "0".
            var inserts = new (string handler, Action<Form>[] steps)[]
            {
                ("menuItemLine1GPS_Click", new[] { Fill<FormRow1GPS>("NomeStazione", "3", "Coordinate", "4300000.1,900000.2,4600000.3", "AltezzaAntenna", "1.5", "DataInizio", "01032024-10.00", "DataFine", "01032024-11.00", "DOP", "PDOP=3") }),
                ("menuItemLine2GPS_Click", new[] { Fill<FormRow2GPS>("IdentificativoPunto", "201", "Componenti", "1.1,2.2,3.3", "Matrice", "1,2,3,4,5,6", "DOP", "PDOP=2", "AltezzaAntenna", "1.6") }),
                ("menuItemLine3_Click", new[] { Fill<FormRow3>("ListaVertici", "1 2 101 102 103 104 105 106 107 108 109 110") }),
                // A value the row class refuses keeps the dialog open with its message.
                ("menuItemLine4_Click", new[] { Fill<FormRow4>("IdentificativoOrigine", "1", "IdentificativoOrientamento", "2", "Angolo", "x"), Answer(DialogResult.OK), Fill<FormRow4>("Angolo", "0") }),
                ("menuItemLine5_Click", new[] { Fill<FormRow5>("NomePunto", "301", "DistanzaProgressiva", "50.7608", "Squadro", "9.0136") }),
                ("menuItemLine6_Click", new[] { Fill<FormRow6>("Nota", "RILIEVO") }),
                ("menuItemLine7_Click", new[] { Fill<FormRow7>("ListaVertici", "101 102 103", "Colore", "V", "TipoLinea", "T") }),
                ("menuItemLine8_Click", new[] { Fill<FormRow8>("IdentificativoPunto", "PF01/0010/0100", "CoordinataNord", "5100000", "CoordinataEst", "650000", "Attendibilita", "3") }),
                ("menuItemLine2_Click", new[] { Fill<FormRow2>("IdentificativoPunto", "105", "DirezioneAzimutale", "10.5", "DirezioneZenitale", "99.5", "Distanza", "20.25", "AltezzaMira", "1.5"), Answer(DialogResult.No) }),
            };
            foreach (var insert in inserts)
            {
                SelectLast(booklet);
                using (new Script(insert.steps))
                    Click(booklet, insert.handler);
            }
            // The first four rows come from Build. The GPS station also adds a row 6 with its
            // times. Twelve vertices of row 3 are split into a row of ten and a continuation
            // "3|0|109|110|". Colour and line type are joined as "VT".
            Assert.Equal(new[] { "1|3|4300000.1,900000.2,4600000.3|1.5||", "6|L1|01032024-10.00|01032024-11.00|BAS|PDOP=3|", "2|201|1.1,2.2,3.3|1,2,3,4,5,6|PDOP=2|1.6||",
                "3|12|1|2|101|102|103|104|105|106|107|108|", "3|0|109|110|", "4|1|2|0||", "5|301|50.7608|9.0136||", "6|RILIEVO|", "7|3|101|102|103|VT|", "8|PF01/0010/0100|5100000|650000|3||",
                "2|105|10.5|99.5|20.25|1.5||" }, Rows(booklet.ActualLoadedLibrettoDat).Skip(4));

            // Modify: the dialog shows the row (or the whole block) and its edit takes the same place.
            Select(booklet, "4|1|2|0||");
            // The modify dialog is checked to show the current angle before it is changed to 25.
            using (new Script(form => { Assert.Equal("0", form.Controls.Find("Angolo", true)[0].Text); Fill<FormRow4>("Angolo", "25")(form); }))
                Click(booklet, "menuItemModify_Click");
            Select(booklet, "3|0|109|110|");
            // The continuation row is selected, but the edit replaces the whole two-row block with
            // the single row "3|3|1|2|101|".
            using (new Script(Fill<FormRow3>("ListaVertici", "1 2 101")))
                Click(booklet, "menuItemModify_Click");
            Select(booklet, "1|3|4300000.1,900000.2,4600000.3|1.5||");
            using (new Script(Fill<FormRow1GPS>("AltezzaAntenna", "1.7")))
                Click(booklet, "menuItemModify_Click");
            string[] rows = Rows(booklet.ActualLoadedLibrettoDat);
            // The first five rows after Build are checked. The modified rows kept their places.
            Assert.Equal(new[] { "1|3|4300000.1,900000.2,4600000.3|1.7||", "6|L1|01032024-10.00|01032024-11.00|BAS|PDOP=3|", "2|201|1.1,2.2,3.3|1,2,3,4,5,6|PDOP=2|1.6||", "3|3|1|2|101|", "4|1|2|25||" }, rows.Skip(4).Take(5));

            // Copy and paste after the last row, cut and paste, comment and uncomment, delete.
            Select(booklet, "6|RILIEVO|");
            Click(booklet, "menuItemCopy_Click");
            SelectLast(booklet);
            Click(booklet, "menuItemPaste_Click");
            Assert.Equal("6|RILIEVO|", Rows(booklet.ActualLoadedLibrettoDat).Last());
            Select(booklet, "7|3|101|102|103|VT|");
            Click(booklet, "menuItemCut_Click");
            Assert.DoesNotContain("7|3|101|102|103|VT|", Rows(booklet.ActualLoadedLibrettoDat));
            SelectLast(booklet);
            Click(booklet, "menuItemPaste_Click");
            Assert.Equal("7|3|101|102|103|VT|", Rows(booklet.ActualLoadedLibrettoDat).Last());
            Select(booklet, "4|1|2|25||");
            Click(booklet, "menuItemsComment_Click");
            // Commenting turns the row into a row 6 whose text has the pipes replaced by "!".
            Assert.Contains("6|4!1!2!25!!|", Rows(booklet.ActualLoadedLibrettoDat));
            Select(booklet, "6|4!1!2!25!!|");
            Click(booklet, "menuItemsUncomment_Click");
            // Uncommenting puts the row back at the same index it had before it was commented.
            Assert.Equal(Array.IndexOf(rows, "4|1|2|25||"), Array.IndexOf(Rows(booklet.ActualLoadedLibrettoDat), "4|1|2|25||"));
            Select(booklet, "5|301|50.7608|9.0136||");
            // The delete confirmation must quote the row's text.
            using (new Script(Answer(DialogResult.Yes, "5|301|50.7608|9.0136||")))
                Click(booklet, "menuItemDelete_Click");
            Assert.DoesNotContain("5|301|50.7608|9.0136||", Rows(booklet.ActualLoadedLibrettoDat));

            // a row 5 after one on a reference point proposes the next free point number
            SelectLast(booklet);
            using (new Script(Fill<FormRow5>("NomePunto", "PF01/0010/0100", "DistanzaProgressiva", "10", "Squadro", "1")))
                Click(booklet, "menuItemLine5_Click");
            SelectLast(booklet);
            // The proposal is computed from the booklet itself: the largest valid point identifier
            // plus one. The dialog is then cancelled, so nothing is added.
            string next = (booklet.ActualLoadedLibrettoDat.GetMaxValidIdentificativo() + 1).ToString();
            using (new Script(form => { Assert.Equal(next, form.Controls.Find("NomePunto", true)[0].Text); form.DialogResult = DialogResult.Cancel; }))
                Click(booklet, "menuItemLine5_Click");
        });

        [Fact]
        public void OpenDialogListsTheBookletsOfTheSelectableStatesThatMatchTheFilter() => Run(() =>
        {
            // Three booklets in different states: two from the default year and one from 2023.
            Stored(201, enumStato.Inserted);
            Stored(202, enumStato.Validated);
            Stored(203, enumStato.Elaborated, 2023);
            // With the states allowed for opening, the Inserted and Elaborated booklets are listed
            // but the Validated one is not.
            var dialog = new OpenBooklet { StatusSelectable = AllowedStates.LibrettoStatesToOpen };
            dialog.Show();
            Assert.Equal(new[] { "2024/201", "2023/203" }, Listed(dialog));
            dialog.Controls.Find("Year", true)[0].Text = "2023";
            dialog.Search();
            // The year filter narrows the same states to 2023.
            Assert.Equal(new[] { "2023/203" }, Listed(dialog));
            dialog.Controls.Find("Year", true)[0].Text = "";
            // With an empty year and the states allowed for insert, only the Validated booklet is
            // listed.
            dialog.StatusSelectable = AllowedStates.LibrettoAllowedToInsertStates;
            dialog.Search();
            Assert.Equal(new[] { "2024/202" }, Listed(dialog));
        });

        [Fact]
        public void BookletLockedByAnotherUserDoesNotOpenForEditing() => Run(() =>
        {
            long id = Stored(301, enumStato.Inserted).IdInDatabase;
            // A colleague has the booklet open for editing.
            var me = Thread.CurrentPrincipal;
            // Loading as another principal marks the booklet as open for editing by that user.
            Thread.CurrentPrincipal = new BeldetorPrincipal(new BeldetorIdentity { Username = "collega" },
                new[] { new AssignedQualification { Organisation = new Organisation("101", "Katasteramt Trient", "Ufficio del catasto di Trento") } });
            new Beldetor.PGEO.BusinessLogic.LibrettoBL().LoadBooklet(id, true);
            // The test's own principal is restored before the editor opens.
            Thread.CurrentPrincipal = me;
            var booklet = NewEditor();
            // The message must name the other user. OpenBooklet returns false and no header is
            // loaded.
            using (new Script(Pick(301), Answer(DialogResult.OK, "\\collega")))
                Assert.False(booklet.OpenBooklet());
            Assert.Null(booklet.ActualLoadedLibrettoDat.DatiStatistici);
        });

        [Fact]
        public void BookletIsDeletedFromTheMainWindowMenu() => Run(() =>
        {
            long id = Stored(401, enumStato.Inserted).IdInDatabase;
            var booklet = NewEditor();
            // The confirmation quotes the year and protocol, and deleting also disposes the open
            // booklet form.
            using (new Script(Pick(401), Answer(DialogResult.Yes, "24401")))
                MainMenu(booklet, "menuItemDelete_Click");
            Assert.Null(BL.ReadLibrettoById(id));
            Assert.True(booklet.IsDisposed);
        });

        [Fact]
        public void UnparsableBookletOpensInTheTextEditorAndIsStoredAsCorrected() => Run(() =>
        {
            long id = Stored(501, enumStato.Inserted).IdInDatabase;
            var binary = BL.ReadBinaryById(id);
            // A leading byte order mark is removed so the corrected text matches the original.
            string text = Encoding.Default.GetString(binary.Dat).TrimStart('\uFEFF');
            // An identifier that is not a number makes the stored DAT unparsable.
            binary.Dat = Encoding.Default.GetBytes(text.Replace("2|101|", "2|x|"));
            BL.PersistBinary(binary, true, out ValidationError error);
            var booklet = NewEditor();
            // The load first shows a message, then the text editor holding the faulty line. The
            // step replaces the editor's text with the original and presses OK.
            using (new Script(Answer(DialogResult.OK), form =>
            {
                Assert.Contains("2|x|", form.Controls.Find("textBoxLibretto", true)[0].Text);
                Fill<EditBookletText>("textBoxLibretto", text)(form);
            }))
                Assert.True(booklet.LoadLibretto(id));
            // The rows loaded equal the original lines. Trimming each line drops the "\r" left by
            // splitting on "\n".
            Assert.Equal(text.Trim().Split('\n').Select(l => l.Trim()), Rows(booklet.ActualLoadedLibrettoDat));
        });

        [Fact]
        public void FindReplaceAndGoToActOnTheLoadedBooklet() => Run(() =>
        {
            var booklet = NewEditor();
            Build(booklet, 126);
            var grid = Field<DataGridView>(booklet, "dataGridViewBooklet");
            using (new Script(Fill<FormFind>("TextToFind", "28.2878")))
                Click(booklet, "menuItemFind_Click");
            // The match lands on grid index 3, the observation row, after the header, general data
            // and station rows.
            Assert.Equal(3, grid.CurrentRow.Index);
            // Find next reports, in a message quoting the searched text, that there is no further
            // match.
            using (new Script(Answer(DialogResult.OK, "28.2878")))
                Click(booklet, "menuItemFindNext_Click");
            using (new Script(Fill<FormFindAndReplace>("TextToFind", "112.8766", "TextToReplace", "112.9"), Answer(DialogResult.OK, "112.9")))
                Click(booklet, "menuItemReplace_Click");
            // The replace is applied to the booklet's rows, not only to the grid.
            Assert.Equal("2|2|112.9|28.2878||", Rows(booklet.ActualLoadedLibrettoDat)[3]);
            // Row 9 is refused with a message. Row 3 is accepted and, counted from 1, becomes grid
            // index 2.
            using (new Script(Fill<FormGotoRow>("ActualRow", "9"), Answer(DialogResult.OK), Fill<FormGotoRow>("ActualRow", "3")))
                Click(booklet, "menuItemGotoRow_Click");
            Assert.Equal(2, grid.CurrentRow.Index);
        });

        [Fact]
        public void ExportedDatAndPdfImportBackTheSameBooklet() => Run(() =>
        {
            var booklet = NewEditor();
            Build(booklet, 127);
            Save(booklet);
            string[] rows = Rows(booklet.ActualLoadedLibrettoDat);
            string dat = Path.Combine(Folder, "export.dat"), pdf = Path.Combine(Folder, "export.pdf"), attached = Path.Combine(Folder, "attached.pdf");
            // A DAT export succeeds and confirms with a message naming the file.
            using (new Script(Answer(DialogResult.OK, "export.dat")))
                Assert.True((bool)Call(booklet, "ExportFile", dat, false));
            // The booklet PDF is printed; attaching its DAT stops at Aspose's licence, never granted here, and the error is shown.
            using (new Script(Answer(DialogResult.Cancel, "licence")))
                Assert.False((bool)Call(booklet, "ExportFile", pdf, true));
            // The PDF was still written even though the export returned false.
            Assert.StartsWith("%PDF", File.ReadAllText(pdf));
            // The same PDF with the DAT attached as the export attaches it where the licence is granted.
            var util = Get<IPdfUtilBL>();
            // The name, description and DAT path are built from the serialized booklet and the
            // two-digit year plus protocol, for example "24127" in 2024.
            string name = util.GetDatFileName(booklet.ActualLoadedLibrettoDat.SerializeLibrettoAsByteArray(), Year % 100 + "127", out string description, out string datPath);
            var editor = new Aspose.Pdf.Kit.PdfContentEditor();
            editor.BindPdf(new MemoryStream(File.ReadAllBytes(pdf)));
            using (var stream = File.OpenRead(datPath))
                editor.AddDocumentAttachment(stream, name, description);
            using (var output = File.Create(attached))
                editor.Save(output);
            foreach (string file in new[] { dat, attached })
            {
                var other = NewEditor();
                // The import asks about the booklet quoting its year and protocol, then saves it.
                using (new Script(Answer(DialogResult.Yes, Year % 100 + "127"), Answer(DialogResult.OK, R("SaveSuccessful"))))
                    Assert.True((bool)Call(other, "ImportFile", file));
                Assert.Equal(rows, Rows(other.ActualLoadedLibrettoDat));
                // The area typed in Build survives the round trip.
                Assert.Equal(1000000, other.ActualLoadedLibrettoDat.ProspettoDivisioneDatiParticelle.Single().ParticellaStatoNuovoSuperficie);
            }
        });

        [Fact]
        public void IncomesOfTheSelectedDivisionRowComeFromTheTariffTable() => Run(() =>
        {
            var booklet = NewEditor();
            Build(booklet, 128);
            booklet.SelectionPart = SelectionPart.DivisionOverview;
            var grid = Field<DataGridView>(booklet, "dataGridViewDivisionOverview");
            // Cell 9 holds the class, set to 2.
            grid.Rows[0].Cells[9].Value = 2;
            // The crop is chosen in its cell as a user does: the cell shows the crop by name and the row stores its id.
            grid.CurrentCell = grid.Rows[0].Cells[FormBooklet.CELLINDEXDivisionOverviewParticellaStatoNuovoColtura];
            grid.BeginEdit(false);
            var crops = (ComboBox)grid.EditingControl;
            // The editing combo starts on crop "01". Picking "02" by text makes the row store crop
            // id 2.
            Assert.StartsWith("01 ", crops.Text);
            crops.SelectedIndex = crops.FindString("02 ");
            Assert.True(grid.EndEdit(), grid.CurrentCell.ErrorText);
            DatiParticelle parcel = booklet.ActualLoadedLibrettoDat.ProspettoDivisioneDatiParticelle.Single();
            Assert.Equal(2, parcel.ParticellaStatoNuovoColtura);
            Assert.Equal(crops.Text, grid.CurrentCell.FormattedValue);
            // class 2 of crop 2 in district 1: 85000 (dominical) and 45000 (agrarian) lire per hectare, on 100 ha
            booklet.SelectRowWithIndex(0);
            Application.DoEvents();
            using (new Script(Answer(DialogResult.Yes, R("ThereAlreadyExistentRedditiWouldYouLikeToOverwriteTheActualOne"))))
                Click(booklet, "menuItemCalcRiga_Click");
            // The area of 1,000,000 m² is 100 ha, so the dominical income is 85000 × 100 =
            // 8,500,000 lire. At 1936.27 lire per euro this gives 4389.88. The agrarian income is
            // 4,500,000 lire, which gives 2324.06.
            Assert.Equal(4389.88, parcel.ParticellaStatoNuovoRedditoDominicale);
            Assert.Equal(2324.06, parcel.ParticellaStatoNuovoRedditoAgrario);

            // The main window's menu bar, clicked, shows the division tab's items of the booklet form.
            Form main = booklet.MdiParent;
            // The message is handed straight to WndProc, so the main window handles it as it would
            // a real click.
            var click = Message.Create(main.Handle, 0xA1, IntPtr.Zero, IntPtr.Zero);
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, new object[] { click });
            Assert.True(ShownVisible(booklet, "menuItemCalcModel"));

            // A second row is inserted, then deleted again with the Delete key: the grid shows the row that stays.
            Click(booklet, "menuItemInsertRow_Click");
            Assert.Equal(2, booklet.ActualLoadedLibrettoDat.ProspettoDivisioneDatiParticelle.Count);
            booklet.SelectRowWithIndex(0);
            // Row 0 is selected, so the new second row is the one deleted. The Delete key goes
            // through the grid's own key handler and its confirmation.
            using (new Script(Answer(DialogResult.Yes)))
                typeof(DataGridView).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new KeyEventArgs(Keys.Delete) });
            // The remaining parcel is the same object both in the booklet and behind the grid's
            // only row.
            Assert.Same(parcel, booklet.ActualLoadedLibrettoDat.ProspettoDivisioneDatiParticelle.Single());
            Assert.Same(parcel, grid.Rows.Cast<DataGridViewRow>().Single().DataBoundItem);
        });

        [Fact]
        public void NumberedBookletIsPrintedAndOpened() => Run(() =>
        {
            var booklet = NewEditor();
            Build(booklet, 129);
            Click(booklet, "menuItemPrintLibrettoNumerato_Click");
            // The path is whatever Opened reports was handed on for opening after printing.
            string pdf = Opened();
            Assert.EndsWith(".pdf", pdf);
            Assert.StartsWith("%PDF", File.ReadAllText(pdf));
        });

        [Fact]
        public void CentralProcessedBookletIsSetValidAndRestoredAndAnotherCancelled() => Run("ufficio.config", () =>
        {
            // The central configuration needs the survey's points stored before the survey booklet
            // is processed.
            AddSurveyPfs();
            var survey = new Libretto(Encoding.Default.GetBytes(Survey + Parcel));
            BL.SaveBooklet(survey, false);
            // The processed result must be saved without returning an error.
            Assert.Null(BL.SaveProcessed(123, 2023, BL.ElaborazioneCompletaDat(survey, out Libretto processed)));

            var booklet = NewEditor();
            // Setting the booklet valid first opens it through the dialog, then asks for
            // confirmation and reports completion.
            using (new Script(Pick(123), Answer(DialogResult.Yes, R("WouldYouLikeToSetTheStatusOfTheCurrentLibrettoToValid")), Answer(DialogResult.OK, R("OperationCorrectlyCompleted"))))
                booklet.SetStateLibrettoToValid();
            Assert.Equal((long)enumStato.Validated, BL.ReadLibrettoById(survey.IdInDatabase).StatId);
            // After the state change the loaded booklet holds no unsaved changes.
            Assert.Equal(EntityStatus.NotModified, booklet.ActualLoadedLibrettoDat.Status);
            // Restored from the main window through the booklet form's open and save.
            using (new Script(Pick(123), Answer(DialogResult.Yes, R("WouldYouLikeToSetStateOfTheCurrentLibrettoToInserted")), Answer(DialogResult.OK, R("SaveSuccessful"))))
                MainMenu(booklet, "menuItemRestoreBooklet_Click");
            Assert.Equal((long)enumStato.Inserted, BL.ReadLibrettoById(survey.IdInDatabase).StatId);

            Libretto other = Stored(601, enumStato.Inserted);
            using (new Script(Pick(601)))
                Assert.True(booklet.OpenBooklet());
            // Cancelling asks about the booklet by its year and protocol before storing the
            // Cancelled state.
            using (new Script(Answer(DialogResult.Yes, "24601"), Answer(DialogResult.OK, R("OperationCorrectlyCompleted"))))
                Click(booklet, "menuItemSetStateToCancelled_Click");
            Assert.Equal((long)enumStato.Cancelled, BL.ReadLibrettoById(other.IdInDatabase).StatId);
        });
    }
}
