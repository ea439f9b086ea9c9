using System;
using System.Windows.Forms;

namespace Beldetor.PGEO.WinForms.Utilities
{
    /// <summary>
    /// Wait cursor while the UI thread works on a user action: set when a click or Enter reaches the
    /// message loop, reset when the thread is idle again. Portable: no user32 calls, so no
    /// cross-thread busy probe, and Delay and MainWindowHandle are only kept for the callers.
    /// </summary>
    public static class AutoWaitCursor
    {
        static Filter filter;

        public static Cursor Cursor { get; set; } = Cursors.WaitCursor;
        public static TimeSpan Delay { get; set; }
        public static IntPtr MainWindowHandle { get; set; }

        public static void Start()
        {
            if (filter != null)
                return;
            filter = new Filter();
            Application.AddMessageFilter(filter);
            Application.Idle += (s, e) =>
            {
                if (filter.Busy)
                {
                    filter.Busy = false;
                    Cursor.Current = Cursors.Default;
                }
            };
        }

        class Filter : IMessageFilter
        {
            public bool Busy;

            public bool PreFilterMessage(ref Message m)
            {
                // WM_LBUTTONUP, WM_LBUTTONDBLCLK, WM_KEYDOWN of Enter
                if (m.Msg == 0x202 || m.Msg == 0x203 || (m.Msg == 0x100 && (int)m.WParam == 13))
                {
                    Busy = true;
                    Cursor.Current = AutoWaitCursor.Cursor;
                }
                return false;
            }
        }
    }
}
