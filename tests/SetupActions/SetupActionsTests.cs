/*
 * Runs the setup-actions program as a separate mono process in a fresh temporary folder and checks
 * what it leaves there. The folder and the mode are passed as arguments. When the folder holds the
 * config named after the mode, that file is copied over the WinForms program's config. When it is
 * missing, the program ends with a non-zero exit code and writes no config.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Beldetor.Tests
{
    public class SetupActionsTests
    {
        static Process Run(string folder, params string[] args)
        {
            string exe = Path.Combine(folder, "IT.JALNORIA.SetupActions.exe");
            // The executable is copied from the test output into the folder, overwriting an
            // earlier copy.
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(SetupActionsTests).Assembly.Location), "IT.JALNORIA.SetupActions.exe"), exe, true);
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args))
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, RedirectStandardInput = true };
            var p = Process.Start(psi);
            // Standard input is closed at once, so any read from it ends instead of waiting for a
            // user.
            p.StandardInput.Close();
            // Waits at most a minute for the process to end.
            p.WaitForExit(60000);
            return p;
        }

        static string NewFolder()
        {
            // A random name gives each test its own empty folder.
            string d = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(d);
            return d;
        }

        [Fact]
        public void CopiesTheModeConfigOverTheProgramConfig()
        {
            string d = NewFolder();
            File.WriteAllText(Path.Combine(d, "ufficio.config"), "<configuration>central</configuration>");
            var p = Run(d, d, "ufficio");
            Assert.Contains("UFFICIO", p.StandardOutput.ReadToEnd());
            Assert.Equal("<configuration>central</configuration>", File.ReadAllText(Path.Combine(d, "Beldetor.PGEO.WinForms.exe.config")));
        }

        [Fact]
        public void MissingModeConfigStopsWithoutWritingTheProgramConfig()
        {
            string d = NewFolder();
            var p = Run(d, d, "nomode");
            Assert.NotEqual(0, p.ExitCode);
            Assert.False(File.Exists(Path.Combine(d, "Beldetor.PGEO.WinForms.exe.config")));
        }
    }
}
