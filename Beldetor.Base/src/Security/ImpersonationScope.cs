using System;
using System.Security.Principal;

namespace Beldetor.Base.Security
{
    /// <summary>
    /// Remembers the current Windows identity and, with revertToSelf, runs the scope as the process
    /// identity until disposed.
    /// </summary>
    public sealed class ImpersonationScope : IDisposable
    {
        private WindowsImpersonationContext context;

        public ImpersonationScope(bool revertToSelf)
        {
            PreviousWindowsIdentity = WindowsIdentity.GetCurrent();
            if (revertToSelf)
                context = WindowsIdentity.Impersonate(IntPtr.Zero);
        }

        public WindowsIdentity PreviousWindowsIdentity { get; private set; }

        public void Dispose()
        {
            if (context != null)
            {
                context.Undo();
                context = null;
            }
        }
    }
}
