/*
 * Prepares an installed application from the command line in three steps run in order: it copies a
 * mode-specific config over the executable's config, registers an OCX with regsvr32, and, if a
 * third argument is given, grants users change rights on a data folder. Paths for the config and
 * OCX are resolved against this executable's own folder. A config copy failure ends the program.
 * Registration and permission failures are printed and wait for Enter before the program moves on.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace IT.JALNORIA.SetupActions
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("parametri: " + args.Length);
            Console.WriteLine(string.Join(" - ", args));
            FileInfo infoFileEseguibile = new FileInfo(Assembly.GetExecutingAssembly().Location);
            string pathCartellaApplicazione = infoFileEseguibile.DirectoryName;
            // At least two arguments are required; with fewer, indexing throws before any step
            // runs.
            string framework32Folder = args[0];
            string mode = args[1];
            // sovrascrivo il file di configurazione
            try
            {
                // With mode "test", test.config is copied over the existing config, since
                // overwrite is true.
                System.IO.File.Copy(Path.Combine(pathCartellaApplicazione, mode + ".config"), Path.Combine(pathCartellaApplicazione, "Beldetor.PGEO.WinForms.exe.config"), true);
                Console.WriteLine("programma configurato in modalità " + mode.ToUpper());
            }
            catch (Exception ex)
            {                
                Console.WriteLine(ex.Message);
                throw ex;
            }
            // registro il OCX GIS
            try
            {
                // regsvr32 is taken from the folder given as the first argument, not looked up on
                // PATH.
                System.Diagnostics.ProcessStartInfo regsvr32 = new System.Diagnostics.ProcessStartInfo(Path.Combine(framework32Folder, "regsvr32.exe"));
                regsvr32.Arguments = "\"" + Path.Combine(pathCartellaApplicazione, "MapWinGis.ocx") + "\" /s";
                // The message below is printed only after regsvr32 ends with exit code 0; /s
                // suppresses its dialogs.
                System.Diagnostics.Process processoRegsvr32 = System.Diagnostics.Process.Start(regsvr32);
                processoRegsvr32.WaitForExit();
                if (processoRegsvr32.ExitCode != 0)
                    throw new Exception("regsvr32 exit code " + processoRegsvr32.ExitCode);
                Console.WriteLine("libreria gis registrata");
            }
            catch (Exception ex)
            {
                Console.WriteLine("libreria gis NON registrata");
                Console.WriteLine(ex.Message);
                // This waits for Enter so the error can be read, then execution continues to the
                // permissions step.
                Console.ReadLine();
            }
            if (args.Length > 2)
            {
                // IMPOSTO I PERMESSI DI MODIFICA SULLA CARTELLA
                string pathCartellaDati = args[2];
                try
                {
                    System.Diagnostics.ProcessStartInfo cacls = new System.Diagnostics.ProcessStartInfo("cacls");
                    // Quotes are stripped and re-added so a quoted path isn't double-quoted; /E
                    // edits the existing ACL, /T recurses, /C continues past errors.
                    cacls.Arguments = string.Format("\"{0}\" /G BUILTIN\\Users:C /C /E /T", pathCartellaDati.Replace("\"", ""));
                    System.Diagnostics.Process processoCacls = System.Diagnostics.Process.Start(cacls);
                    processoCacls.WaitForExit();
                    if (processoCacls.ExitCode != 0)
                        throw new Exception("cacls exit code " + processoCacls.ExitCode);
                    Console.WriteLine("permessi modificati sulla cartella " + pathCartellaDati);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("impossibile variare i permessi della cartella " + pathCartellaDati);
                    Console.WriteLine(ex.Message);
                    Console.ReadLine();
                }
            }
        }
    }
}
