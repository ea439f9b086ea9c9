using System.Diagnostics;
using System.Windows.Forms;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.BusinessLogicInterface.Prints;
using Beldetor.PGEO.Transversal.Printing;

namespace Beldetor.PGEO.WinForms.Forms.Printing
{
    public static class PrintingUtils
    {
        /// <summary>Makes the report with the print manager and opens it; a failed print shows the error.</summary>
        public static void Print(ReportType reportType, object objectToPrint, ReportPrintData header, string provId, string outputFileName)
        {
            string error;
            string result = BlAgentConfigurationSection.GetAgent("blSection").Get<IPrintManager>().Print(reportType, objectToPrint, header, provId, out error, outputFileName);
            if (!string.IsNullOrEmpty(result))
            {
                // Mono does not open a document by itself: the desktop's opener does.
                if (System.Environment.OSVersion.Platform == System.PlatformID.Unix) Process.Start("xdg-open", "\"" + result + "\""); else
                Process.Start(result);
            }
            else
                MessageBox.Show(error, Properties.Resources.MessageBoxCaptionError);
        }
    }
}
