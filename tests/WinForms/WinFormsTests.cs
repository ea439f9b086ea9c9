/*
 * Each test hands its body to TestDomain.Run, which loads one of the program's config files in a
 * fresh application domain. Inside that domain the body uses the shared BL object and the Answer
 * helper brought in from TestDomain. Answer dismisses each modal window with a chosen result and
 * can first hand the form to a callback. The two mail tests start a one-mail SMTP receiver before
 * triggering the send. They then wait for the session to finish and decode the text part with
 * Body.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Beldetor.PGEO.Authentication;
using Beldetor.PGEO.Transversal;
using Beldetor.PGEO.WinForms.Forms.Util;
using Beldetor.PGEO.WinForms.Utilities;
using Xunit;
using static Beldetor.Tests.TestDomain;

namespace Beldetor.Tests
{
    /// <summary>
    /// The program's start pieces, each in an application domain whose config is one of the program's (WinForms/App.config
    /// local, ufficio.config central) or the mail one; windows run under Xvfb, modal ones are answered by a timer.
    /// </summary>
    public class WinFormsTests
    {
        /// <summary>
        /// Every test here uses a config file from the WinForms folder and passes bare: true.
        /// </summary>
        static void Run(string config, CrossAppDomainDelegate body) => TestDomain.Run("WinForms/" + config, body, bare: true);

        /// <summary>An SMTP server on this machine that keeps the data of one mail.</summary>
        static Func<string> ReceiveOneMail()
        {
            // The port is fixed, so only one receiver can listen at a time. It is started before
            // returning so a sender can connect at once.
            var listener = new TcpListener(IPAddress.Loopback, 2525);
            listener.Start();
            var mail = new StringBuilder();
            // Serves a single connection. It greets with 220 and answers 250 to every command, and
            // after DATA it answers 354 and keeps lines until a lone ".". The session ends on QUIT
            // or when the client closes.
            var thread = new Thread(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream()))
                using (var writer = new StreamWriter(client.GetStream()) { NewLine = "\r\n", AutoFlush = true })
                {
                    writer.WriteLine("220 localhost");
                    for (string line; (line = reader.ReadLine()) != null && !line.StartsWith("QUIT");)
                        if (line == "DATA") { writer.WriteLine("354 go"); while ((line = reader.ReadLine()) != ".") mail.AppendLine(line); writer.WriteLine("250 ok"); }
                        else writer.WriteLine("250 ok");
                    writer.WriteLine("221 bye");
                }
                // Stopping frees the port for the next test's receiver.
                listener.Stop();
            });
            thread.Start();
            // The mail text is read only after Join, once the thread has stopped writing to the
            // builder. After 10 s without that, the test fails with "no mail".
            return () => { Assert.True(thread.Join(10000), "no mail"); return mail.ToString(); };
        }

        /// <summary>The first base64 part of a mail: its text.</summary>
        static string Body(string mail) =>
            Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Replace(Regex.Match(mail, @"base64\s*?\n\s*?\n([\w+/=\s]+?)\n\s*?\n").Groups[1].Value, @"\s", "")));

        [Theory]
        [InlineData("App.config")]
        [InlineData("ufficio.config")]
        public void DummyPrincipalPassesTheOfficeAndUserChecks(string config)
        {
            Run(config, () =>
            {
                // The dummy principal is set before BL is queried, since the checks below read
                // from it.
                Thread.CurrentPrincipal = AuthenticationProviderPGEO.GetDummyPrincipal();
                // Tells which config file this run has from the domain's own setup.
                bool central = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile.EndsWith("ufficio.config");
                Assert.Equal(central, BL.IsCentralOracleDatabaseUsed());
                Assert.Equal(101, BL.OfficeId);
                Assert.Equal(central ? Environment.UserName : Environment.MachineName + "\\" + Environment.UserName, BL.UserName);
            });
        }

        [Fact]
        public void MsAccessLockIsRefusedWhileAnotherUserHoldsTheLockFile()
        {
            Run("App.config", () =>
            {
                // Each run uses a fresh temporary folder holding pregeo.lck, the lock file next to
                // the database.
                string folder = Path.Combine(Path.GetTempPath(), "lock-" + Guid.NewGuid().ToString("N")), lockFile = Path.Combine(folder, "pregeo.lck"), path;
                Directory.CreateDirectory(folder);
                AuthConnectionString.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.Combine(folder, "pregeo.mdb");
                Thread.CurrentPrincipal = AuthenticationProviderPGEO.GetDummyPrincipal();
                // The lock file's first line names its holder, here another user.
                File.WriteAllText(lockFile, "OFFICE\\colleague\r\n");
                // While the lock is held, acquiring fails. The window shown about it is answered
                // with Cancel.
                using (Answer(DialogResult.Cancel))
                    Assert.False(MsAccessUtils.AcquireMsAccessDbLock(BL, out path));
                // A refused attempt leaves the other user's lock file untouched.
                Assert.Equal("OFFICE\\colleague", File.ReadLines(lockFile).First());
                File.Delete(lockFile);
                // Once the file is gone, the lock can be taken. Unlocking then deletes the file
                // again.
                Assert.True(MsAccessUtils.AcquireMsAccessDbLock(BL, out path));
                BL.UnlockMsAccessDb(path);
                Assert.False(File.Exists(lockFile));
                Directory.Delete(folder, true);
            });
        }

        [Fact]
        public void ExceptionDialogShowsTheReportAndMailsItWithTheScreenshot()
        {
            Run("mail.config", () =>
            {
                // A GIF of the screen in the temp folder becomes the mail attachment.
                string shot = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".gif");
                new ScreenCapture().CaptureScreen().Save(shot, System.Drawing.Imaging.ImageFormat.Gif);
                var mail = ReceiveOneMail();
                var dialog = new ExceptionDialog { OccuredException = new InvalidOperationException("boom"), MessageToInclude = "the report", ScreenShotLocation = shot,
                    MailServer = "localhost", MailShouldSendedOnException = true, MailFrom = "pgeo@localhost", MailTo = "support@localhost" };
                string shown = null;
                // Records the text of each of the dialog's top-level controls as the dialog is
                // answered with OK.
                using (Answer(DialogResult.OK, f => { shown = string.Join("|", f.Controls.Cast<Control>().Select(c => c.Text)); return false; }))
                    dialog.ShowDialog();
                Assert.Contains("boom", shown);
                Assert.Contains(shot, shown);
                Assert.Contains("the report", shown);
                string received = mail();
                // The subject is built from the exception's message. The report text goes into the
                // base64 body, and the screenshot travels as a named attachment.
                Assert.Contains("Subject: Exception: boom", received);
                Assert.Contains("the report", Body(received));
                Assert.Contains("filename=" + Path.GetFileName(shot), received);
                File.Delete(shot);
            });
        }

        [Fact]
        public void UserRequestMailArrivesWithTheWindowScreenshot()
        {
            Run("mail.config", () =>
            {
                var mail = ReceiveOneMail();
                // A shown window supplies the handle whose screenshot goes into the request.
                var window = new Form { Text = "main" };
                window.Show();
                bool sent = false;
                using (Answer(DialogResult.OK, f =>
                {
                    // Only the request form is acted on.
                    if (!(f is UserRequest)) return false;
                    // The sent flag makes the subject fill and the click happen once, even if the
                    // callback runs again. BeginInvoke runs the click on the form's message loop
                    // after the callback returns.
                    if (!sent)
                    {
                        f.Controls.Find("textBoxSubject", true)[0].Text = "please add a feature";
                        f.BeginInvoke((Action)((Button)f.Controls.Find("buttonOk", true)[0]).PerformClick);
                    }
                    return sent = true;
                }))
                    UserRequest.ShowWithWindowScreenshot("context", "localhost", false, "pgeo@localhost", "support@localhost", true, window.Handle);
                string received = mail();
                // The mail carries the GIF screenshot and the FeatureRequest text. The decoded
                // body holds both the typed subject and the context string.
                Assert.Contains("image/gif", received);
                Assert.Contains("FeatureRequest", received);
                Assert.Contains("please add a feature", Body(received));
                Assert.Contains("context", Body(received));
                window.Close();
            });
        }
    }
}
