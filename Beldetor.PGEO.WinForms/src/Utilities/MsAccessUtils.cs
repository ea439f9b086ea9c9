using System;
using System.Threading;
using System.Windows.Forms;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.WinForms.Properties;
using TransversalSettings = Beldetor.PGEO.Transversal.Properties.Settings;

namespace Beldetor.PGEO.WinForms.Utilities
{
    /// <summary>The lock file of the MS Access database and the switch to another database folder.</summary>
    public static class MsAccessUtils
    {
        public static TimeSpan LockWaitTimeout = TimeSpan.FromSeconds(30);
        static string originalMsAccessPath;

        /// <summary>
        /// Takes the lock file; while another user holds it, tells who and (OK) retries each second until
        /// LockWaitTimeout, or (Cancel) gives up. lockFileFullPath is what UnlockMsAccessDb needs.
        /// </summary>
        public static bool AcquireMsAccessDbLock(ILibrettoBL librettoBL, out string lockFileFullPath)
        {
            string lockedBy = librettoBL.LockMsAccessDb(out lockFileFullPath);
            if (string.IsNullOrEmpty(lockedBy))
                return true;
            if (MessageBox.Show(string.Format(Resources.DBlockedBy0Aspettare, lockedBy), Resources.DBlocked, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                return false;
            DateTime end = DateTime.Now + LockWaitTimeout;
            while (DateTime.Now < end)
            {
                Cursor.Current = Cursors.WaitCursor;
                Thread.Sleep(1000);
                lockedBy = librettoBL.LockMsAccessDb(out lockFileFullPath);
                if (string.IsNullOrEmpty(lockedBy))
                    return true;
            }
            MessageBox.Show(string.Format(Resources.DBWaitLockTimeoutExpiredLockedBy0, lockedBy), Resources.DBlocked, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        /// <summary>Makes the MS Access data layer use the database in mdbDirectory until ResetDb.</summary>
        public static void SetDb(string mdbDirectory)
        {
            if (originalMsAccessPath == null)
                originalMsAccessPath = TransversalSettings.Default.UserMSAccessPath;
            TransversalSettings.Default.UserMSAccessPath = mdbDirectory;
        }

        /// <summary>Back to the database used before SetDb.</summary>
        public static void ResetDb()
        {
            if (originalMsAccessPath == null)
                return;
            TransversalSettings.Default.UserMSAccessPath = originalMsAccessPath;
            originalMsAccessPath = null;
        }
    }
}
