/*
 * Starts the desktop application and, if startup fails, shows an error report. Main runs these
 * steps in order: it refuses a second instance, upgrades saved settings, sets the thread culture,
 * gets the security principal, and records start statistics. It then sets up either the
 * central-database context or local connection strings, tests the database connection, and only
 * after that runs the start form. Connection strings are resolved through an event handler that
 * reads values assigned in Main. Any exception from Main or the UI thread goes to a shared
 * reporter, which captures the screen, logs a detailed report and opens a modal exception dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Beldetor.Authentication;
using Beldetor.Authentication.Configuration;
using Beldetor.Authentication.Entities;
using Beldetor.Base.Agent.Configuration;
using Beldetor.Base.Configuration.Exceptions;
using Beldetor.Base.DataAccess;
using Beldetor.Base.Utils;
using Beldetor.PGEO.Authentication;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.PGEO.WinForms.Forms.Util;
using Beldetor.PGEO.WinForms.Utilities;
using System.Configuration;
using System.Diagnostics;

namespace Beldetor.PGEO.WinForms
{
    //had to change form startup to Sub Main startup to be able to do Software starties before application launch
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            #region single instance
            //check if this process is not already running.. if it is already running.. just exit

            Thread.Sleep(PGEO.WinForms.Properties.Settings.Default.WaitTime);

            // After the configured startup wait, processes with this executable's name are
            // counted; the current process is one of them, so a count above one means another copy
            // is already running.
            var n = Process.GetCurrentProcess().ProcessName;
            if (Process.GetProcessesByName(n).Length > 1)
            {
                // Returning here ends Main before the exception handler, settings or culture are
                // touched, so the second copy leaves no trace besides the message box.
                MessageBox.Show(Properties.Resources.ApplicationAlreadyRunning, n, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            #endregion single instance

            try
            {
                // Registered before any form exists, so exceptions raised on the UI thread during
                // the message loop are routed to the report dialog and then end the process.
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                //Upgrade settings according to our release, if needed (we must use a flag because Upgrade doesn't clear user settings)
                if (Properties.Settings.Default.CallUpgrade)
                {
                    // Upgrade pulls values saved by the previous release; clearing the flag and
                    // saving makes this run once rather than on every start.
                    Properties.Settings.Default.Upgrade();
                    Properties.Settings.Default.CallUpgrade = false;
                    Properties.Settings.Default.Save();
                }

                // An empty stored culture falls back to Italian and is persisted, so the culture
                // step below always receives a name.
                if (string.IsNullOrEmpty(Properties.Settings.Default.CultureSelected))
                {
                    Properties.Settings.Default.CultureSelected = "it-IT";
                    Properties.Settings.Default.Save();
                }

                StartForm startFormFinalOne;
                try
                {
                    // The culture comes from settings, but its number format is replaced with the
                    // invariant one, so for "it-IT" the value 1.5 is written "1.5" rather than
                    // "1,5" while dates and other formats stay Italian.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(Properties.Settings.Default.CultureSelected);
                    Thread.CurrentThread.CurrentCulture.NumberFormat = CultureInfo.InvariantCulture.NumberFormat;
                }
                catch (NotSupportedException noEx)
                {
                    // An unknown or malformed culture name leaves the thread culture unchanged;
                    // that culture's name is saved so the next start does not fail the same way.
                    Logger.Write("Culture was not ok. CultureSelected: " + Properties.Settings.Default.CultureSelected + "   Exception: " + noEx.ToString());
                    Properties.Settings.Default.CultureSelected = Thread.CurrentThread.CurrentCulture.Name;
                    Properties.Settings.Default.Save();
                }
                catch (ArgumentException argEx)
                {
                    Logger.Write("Culture was not ok. CultureSelected: " + Properties.Settings.Default.CultureSelected + "   Exception: " + argEx.ToString());
                    Properties.Settings.Default.CultureSelected = Thread.CurrentThread.CurrentCulture.Name;
                    Properties.Settings.Default.Save();
                }

                Logger.Write(string.Format("CurrentCulture before is   {0}.\nCurrentUICulture before is {1}.", CultureInfo.CurrentCulture.Name, CultureInfo.CurrentUICulture.Name));


                //sometimes CurrentCulture and CurrentUICulture are in conflict. Like CurrentCulture is "de-DE" and CurrentUICulture is "en-EN"
                //good rule:  as we manipulate mainly software specific messages we stick to the CurrentUICulture setting in Windows
                Localization.SetCurrentUICultureAsCurrentCulture();
                // When the check returns true, the culture now on the thread replaces the stored
                // one, so settings follow the adjusted culture.
                if (Localization.CheckCurrentUICulture())
                {
                    Properties.Settings.Default.CultureSelected = Thread.CurrentThread.CurrentCulture.Name;
                    Properties.Settings.Default.Save();
                }

                Logger.Write(string.Format("CurrentCulture after  is   {0}.\nCurrentUICulture before is {1}.", CultureInfo.CurrentCulture.Name, CultureInfo.CurrentUICulture.Name));


                //als ResourceManager created at class initialization has a different culture setting we encounter a not localized system
                //best always to adapt the culture of the resource manager to the current setting
                IT.JALNORIA.ResourceManager.ResourceManager.Culture = Thread.CurrentThread.CurrentCulture;

                // The start form is created here rather than just before Application.Run because
                // reading its Handle below forces the window handle to exist, and the wait cursor
                // needs it.
                startFormFinalOne = new StartForm();

                // Autowaitcursor per il controllo dei cursori durante l'interazione con l'interfaccia
                AutoWaitCursor.Cursor = Cursors.WaitCursor;
                // The wait cursor appears only when the UI has been busy for more than 25 ms.
                AutoWaitCursor.Delay = new TimeSpan(0, 0, 0, 0, 25);
                AutoWaitCursor.MainWindowHandle = startFormFinalOne.Handle;
                AutoWaitCursor.Start();

                // Gestione connessioni a database
                DataAccessHelper.CustomizeConnectionString += CustomizeConnectionString;

                //// Autenticazione e accesso agli oggetti di sicurezza
                //la.Authentication ci da l'oggetto BeldetorPrincipal
                //il manager utente non dovrebbe chiamare connection string del data layer e non dovrebbe avere una connection string specifica
                IAuthenticationProvider provider = AuthenticationConfigurationSection.Get().AuthenticationProvider;
                // A missing provider in the authentication section yields a dummy principal
                // instead of a failure; only a provider that returns null stops the start.
                BeldetorPrincipal principal = null;

                if (provider == null)
                {
                    principal = AuthenticationProviderPGEO.GetDummyPrincipal();
                }
                else
                {
                    principal = provider.GetCurrentPrincipal(AuthenticationConfigurationSection.Get().ServiceInstanceUID);
                }

                // With no principal the process ends with exit code -1; Environment.Exit stops it
                // at once, so nothing after this branch runs.
                if (principal == null)
                {
                    Logger.Write("BeldetorPrincipal is null -> No Application Start");
                    Application.Exit();
                    Environment.Exit(-1);
                }
                else
                {
                    Logger.Write(ProcessUtils.GetPrincipalInformation());
                    Thread.CurrentPrincipal = principal;

                    LogInfoAboutContext();
                    // A stored first-start time later than now is reset to now; the last-start
                    // time and launch counter change on every successful authentication and are
                    // saved together.
                    if (Properties.Settings.Default.FirstStartDateTime > DateTime.Now)
                    {
                        Properties.Settings.Default.FirstStartDateTime = DateTime.Now;
                    }
                    Properties.Settings.Default.LastStartDateTime = DateTime.Now;
                    Properties.Settings.Default.ApplicationLaunchedCount = Properties.Settings.Default.ApplicationLaunchedCount + 1;
                    Properties.Settings.Default.Save();

                    Logger.Write(FileUtils.RemoveReadOnlyFlagAccessFile());

                    // All data operations in Main go through this business-logic object from the
                    // "blSection" agent section; whether the central database is used decides
                    // which context branch runs below.
                    var libretto = BlAgentConfigurationSection.GetAgent("blSection").Get<ILibrettoBL>();
                    var aggiuntaTitoloWindow = string.Empty;

                    if (libretto.IsCentralOracleDatabaseUsed())
                    {
                        // The user's office is looked up by username; its German name is used when
                        // the thread language is "de", otherwise the Italian name.
                        UtenteUfficio utenteUfficio = libretto.ReadUtenteUfficioById(principal.BeldetorIdentity.Username);
                        Ufficio ufficio = libretto.ReadUfficioById(utenteUfficio.UffiId);
                        string ufficioDenominazione = ufficio.DenominazioneIt;

                        if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName == "de")
                            ufficioDenominazione = ufficio.DenominazioneDe;

                        aggiuntaTitoloWindow = Properties.Resources.Office + ufficioDenominazione;

                        // fill ContextInfo to act as central information source about the current professional context
                        var versioneApplicazione = new Version(Application.ProductVersion);
                        ContextInfo.AppVersion = string.Format(IT.JALNORIA.ResourceManager.ResourceManager.GetString("InfoVersioneUfficio"), versioneApplicazione.ToString(3));
                        ContextInfo.WorkOffice = string.Format(IT.JALNORIA.ResourceManager.ResourceManager.GetString("InfoUfficio"), ufficioDenominazione);
                        string Prov = string.Empty;
                        // The office id alone picks the province label: ids 101 to 112 give the TN
                        // resource, 201 to 210 the BZ resource, and any other id, e.g. 150, gives
                        // "N.D.".
                        if (utenteUfficio.UffiId >= 101 && utenteUfficio.UffiId <= 112)
                            Prov = IT.JALNORIA.ResourceManager.ResourceManager.GetString("ProvinciaTN");
                        else if (utenteUfficio.UffiId >= 201 && utenteUfficio.UffiId <= 210)
                            Prov = IT.JALNORIA.ResourceManager.ResourceManager.GetString("ProvinciaBZ");
                        else
                            Prov = "N.D.";
                        ContextInfo.WorkProvince = string.Format(IT.JALNORIA.ResourceManager.ResourceManager.GetString("InfoProvincia"), Prov);
                    }
                    // In local mode the office suffix stays empty, so the title holds only the
                    // username.
                    startFormFinalOne.Text = "Pregeo 9-RTAA   User: " + principal.BeldetorIdentity.Username + aggiuntaTitoloWindow;

                    if (!libretto.IsCentralOracleDatabaseUsed())
                    {
                        // Local mode builds config keys from the enum name plus a fixed suffix;
                        // the {0} placeholder in each stored string is filled with the startup
                        // folder, so the database files are looked up next to the executable.
                        string key = ConnectionString.TestataLineaProfessionistaSqlite.ToString() + "MSAccess";
                        // These assignments come before the connection test at the check below,
                        // because CustomizeConnectionString reads these values when the data layer
                        // resolves a connection.
                        AuthConnectionString.ConnectionString = string.Format(ConfigurationManager.ConnectionStrings[key].ConnectionString, Application.StartupPath);
                        key = ConnectionString.TAF.ToString() + "MSAccess";
                        AuthConnectionString.TAFConnectionString = string.Format(ConfigurationManager.ConnectionStrings[key].ConnectionString, Application.StartupPath);
                        // fill ContextInfo
                        var versioneApplicazione = new Version(Application.ProductVersion);
                        ContextInfo.AppVersion = string.Format(IT.JALNORIA.ResourceManager.ResourceManager.GetString("InfoVersioneProfessionista"), versioneApplicazione.ToString(3));
                        ContextInfo.WorkOffice = string.Empty;
                        ContextInfo.WorkProvince = string.Empty;

                    }

                    // If the test fails, an error box is shown and Main returns without running
                    // the message loop.
                    if (libretto.TestConnectionAndPreCache())
                    {
                        //for localheadquarter only: clear all locks if not working local
                        if (!libretto.IsCentralOracleDatabaseUsed() && string.IsNullOrEmpty(Transversal.Properties.Settings.Default.UserMSAccessPath))
                        {
                            // Locks are cleared only in local mode and only when no user database
                            // path is configured; the central database and user-chosen files keep
                            // their locks.
                            libretto.UnlockAll();
                        }
                        ///Start the UI
                        Application.Run(startFormFinalOne);
                    }
                    else
                    {
                        MessageBox.Show(Properties.Resources.NoDbConnectionCheckSettingsForUsageOfLocalAccessFileOrCentralDbPleaseContactAdministrator, Properties.Resources.MessageBoxCaptionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures during startup, before or around the message loop, are reported the
                // same way as UI-thread exceptions but without a forced exit.
                FlushAndShowExceptionDialog(ex);
            }
            catch
            {
                FlushAndShowExceptionDialog(new Exception("Catch not .net Exception"));
            }
        }

        /// <summary>
        /// PGEO needs a local connection string when not in central operation mode. To ensure that no hardcoded 
        /// connection strings are necessary the connection strings are read from the standard configuration file 
        /// and replaced by the correct user configured connection strings
        /// </summary>
        static void CustomizeConnectionString(object sender, CustomizeConnectionStringEventArgs e)
        {
            // The data layer passes a connection name in the event args; the handler swaps it for
            // the value held by AuthConnectionString, and an empty result is treated as a
            // configuration error rather than passed on.
            var tmpConnStr = AuthConnectionString.GetConnectionString(e.ConnectionString);
            if (string.IsNullOrEmpty(tmpConnStr))
            {
                throw new BeldetorConfigurationException(string.Format("No connection string '{0}' found in .config file!", e.ConnectionString));
            }
            e.ConnectionString = tmpConnStr;
        }

        static void LogInfoAboutContext()
        {
            // The log entry holds the first 50 characters of the version history, the primary
            // screen's bounds and working area, and the principal details.
            var assemblyInfoHelper = new AssemblyInfoHelper(@Assembly.GetExecutingAssembly());
            Logger.Write(assemblyInfoHelper.AssemblyVersionHistory.Substring(0, 50) +
                         Environment.NewLine + Environment.NewLine +
                         "Screen Bounds: " + Screen.PrimaryScreen.Bounds.ToString() +
                         " WorkingArea: " + Screen.PrimaryScreen.WorkingArea.ToString() +
                         Environment.NewLine + Environment.NewLine +
                         ProcessUtils.GetPrincipalInformation()
                         );
        }
        #region testplatz l2e exception
        /// <summary>
        /// The modal dialog blocks until the user closes it; only then does the process exit with
        /// code -1.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            FlushAndShowExceptionDialog(e.Exception);
            Environment.Exit(-1);
        }

        private static void FlushAndShowExceptionDialog(Exception ex)
        {
            //take a screen capture
            var screenCapture = new ScreenCapture();
            // The screen is captured first, before any dialog opens, so the image shows the
            // application as it was when the error occurred.
            Image image = screenCapture.CaptureScreen();

            //try to gather more context info and write to Trace
            var sbo = new StringBuilder();

            var addInfo = "";
            List<string> loadedAssemblies; //passed by reference we must create a var so that function is can copy it to variable
            // Besides the version string, this call fills the list of loaded assemblies used
            // further down.
            string upgradeinfo = ProcessUtils.GetAssemblyVersion("Pregeo", "", out addInfo, out loadedAssemblies);
            sbo.AppendLine("Pregeo Version:" + upgradeinfo);
            sbo.AppendLine("-------");

            //write message to trace
            sbo.AppendLine("Exception");
            sbo.AppendLine(ex.ToString());
            sbo.AppendLine("-------");
            sbo.AppendLine("Loaded Assemblies");
            // Sorting with the default string comparer lists assemblies in name order in the
            // report.
            loadedAssemblies.Sort();
            foreach (var r in loadedAssemblies)
            {
                sbo.AppendLine(r);
            }

            //show exeption dialog and pass mail info
            var dialog = new ExceptionDialog()
                             {
                                 OccuredException = ex,
                                 MailServer = Properties.Settings.Default.MailServer,
                                 MailServerUseDefaultCredentials =
                                     Properties.Settings.Default.MailServerUseDefaultCredentials,
                                 MailShouldSendedOnException = Properties.Settings.Default.MailShouldSendedOnException,
                                 MailFrom = Properties.Settings.Default.MailFrom,
                                 MailTo = Properties.Settings.Default.MailTo
                             };

            // The report ends with the Windows identity, the principal details and the mail
            // settings, so a logged report shows whether and where a mail would be sent.
            sbo.AppendLine("");
            sbo.Append("WindowsIdentity.Name: ");
            sbo.AppendLine(WindowsIdentity.GetCurrent().Name);
            sbo.AppendLine("User details: ");
            sbo.AppendLine(ProcessUtils.GetPrincipalInformation());
            sbo.Append("MailSettings from Config: MailShouldSended: ");
            sbo.Append(Properties.Settings.Default.MailShouldSendedOnException);
            sbo.Append("   MailUseDefaultCredentials: ");
            sbo.AppendLine(Properties.Settings.Default.MailServerUseDefaultCredentials.ToString());
            sbo.Append("MailSettings from Config: MailServer:       ");
            sbo.Append(Properties.Settings.Default.MailServer);
            sbo.Append("  From: ");
            sbo.Append(Properties.Settings.Default.MailFrom);
            sbo.Append("  To: ");
            sbo.AppendLine(Properties.Settings.Default.MailTo);
            // The same text goes to the log and into the dialog, so the report survives even if
            // the dialog is dismissed without sending.
            Logger.Write(sbo);
            dialog.MessageToInclude = sbo.ToString();

            //pass screenshot
            string fspng = "";
            // Screenshot goes to the Trace folder under the startup path (made when missing) and is
            // overwritten by each new error.
            fspng = System.IO.Path.Combine(Application.StartupPath, "Trace", "image.gif");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fspng));
            image.Save(fspng, ImageFormat.Gif);
            // The dialog receives only the file path; the image itself stays on disk.
            dialog.ScreenShotLocation = fspng;

            // Buffered trace output is written out before the modal dialog blocks, so the log is
            // complete even if the process then exits or is killed.
            Trace.Flush();

            dialog.ShowDialog();
        }
        #endregion testplatz l2e exception
    }
}
