using System.Windows.Forms;
using Beldetor.PGEO.Common.Helpers;

namespace Beldetor.PGEO.WinForms.Utilities
{
    public static class HelpUtils
    {
        /// <summary>Opens the topic in the help file of the UI language (setting HelpFileMainIT/DE).</summary>
        public static void ShowHelpTopic(Form form, string topic)
        {
            string helpFile = Properties.Settings.Default["HelpFileMain" + Localization.GetCurrentUICultureTwoLetterISOLanguageName().ToUpper()].ToString();
            Help.ShowHelp(form, helpFile, HelpNavigator.Topic, topic);
        }
    }
}
