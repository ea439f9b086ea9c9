using System.Windows.Forms;
using Beldetor.PGEO.WinForms.Properties;

namespace Beldetor.PGEO.WinForms.Utilities
{
    /// <summary>Numbers typed in text boxes: a text that is no number sets the box's error and gives the fallback.</summary>
    public static class DataTypeConverterFrontend
    {
        public static int ConvertToInt32(ErrorProvider errorProvider, TextBox textBox, int fallback)
        {
            int value;
            return Check(errorProvider, textBox, int.TryParse(textBox.Text, out value)) ? value : fallback;
        }

        public static short ConvertToShort(ErrorProvider errorProvider, TextBox textBox, short fallback)
        {
            short value;
            return Check(errorProvider, textBox, short.TryParse(textBox.Text, out value)) ? value : fallback;
        }

        static bool Check(ErrorProvider errorProvider, TextBox textBox, bool parsed)
        {
            errorProvider.SetError(textBox, parsed ? string.Empty : Resources.NotAValidNumberInt32);
            return parsed;
        }
    }
}
