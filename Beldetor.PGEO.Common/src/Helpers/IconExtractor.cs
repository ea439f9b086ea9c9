using System.Drawing;

namespace Beldetor.PGEO.Common.Helpers
{
    /// <summary>
    /// Icon of a file for AssemblyInfoHelper.AssemblyImage. Portable: the file's associated icon
    /// through System.Drawing, or null when none can be read.
    /// </summary>
    public class IconExtractor
    {
        private readonly string file;

        public IconExtractor(string file, int index, int size, bool large)
        {
            this.file = file;
        }

        public Icon GetIcon()
        {
            try
            {
                return Icon.ExtractAssociatedIcon(file);
            }
            catch
            {
                return null;
            }
        }
    }
}
