using System;
using Microsoft.Win32.SafeHandles;
using MarketManager.Data.Diagnostics.MouseCatching;

namespace MarketManager.Core.Diagnostics.Interop
{
    /// <summary>
    /// Handle of a Windows hook set by SetWindowsHookEx; releasing it removes the hook.
    /// </summary>
    internal sealed class HookProcedureHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public HookProcedureHandle()
            : base(true)
        {
        }

        protected override bool ReleaseHandle()
        {
            return HookNativeMethods.UnhookWindowsHookEx(handle) != 0;
        }
    }
}
