using System;
using System.Drawing;
using System.Windows.Forms;

namespace Beldetor.PGEO.WinForms.Utilities
{
    /// <summary>Pictures of the screen or of one window, taken with Graphics.CopyFromScreen.</summary>
    public class ScreenCapture
    {
        public Image CaptureScreen()
        {
            return Capture(SystemInformation.VirtualScreen);
        }

        public Image CaptureWindow(IntPtr handle)
        {
            Control control = Control.FromHandle(handle);
            return Capture(control.Parent == null ? control.Bounds : control.Parent.RectangleToScreen(control.Bounds));
        }

        static Image Capture(Rectangle area)
        {
            Bitmap image = new Bitmap(area.Width, area.Height);
            using (Graphics g = Graphics.FromImage(image))
                g.CopyFromScreen(area.Location, Point.Empty, area.Size);
            return image;
        }
    }
}
