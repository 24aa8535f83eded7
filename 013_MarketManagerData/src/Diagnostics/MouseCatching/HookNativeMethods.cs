/*
 * Declares the user32 functions that install, remove and chain Windows hooks, calling them with
 * the stdcall convention.
 */
using MarketManager.Core.Diagnostics.Interop;
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace MarketManager.Data.Diagnostics.MouseCatching
{
    internal static class HookNativeMethods
    {
        /// <summary>
        /// The delegate passed as lpfn must stay referenced by managed code while the hook is
        /// installed, or the garbage collector may collect it while Windows still calls it.
        /// SetLastError lets Marshal.GetLastWin32Error report the reason for a failed install.
        /// </summary>
        [DllImport("user32.dll",
            CharSet = CharSet.Auto,
            SetLastError = true,
            CallingConvention = CallingConvention.StdCall)]
        internal extern static HookProcedureHandle SetWindowsHookEx(Int32 idHook, HookProcedure lpfn, IntPtr hMod, Int32 dwThreadId);

        /// <summary>
        /// Returns nonzero on success and zero on failure; the Win32 error code is then available
        /// because SetLastError is set.
        /// </summary>
        [DllImport("user32.dll",
            CharSet = CharSet.Auto,
            SetLastError = true,
            CallingConvention = CallingConvention.StdCall)]
        internal extern static Int32 UnhookWindowsHookEx(IntPtr idHook);

        /// <summary>
        /// A hook procedure hands the event on with this call so that other hooks in the chain
        /// still see it; no SetLastError is set here.
        /// </summary>
        [DllImport("user32.dll",
            CharSet = CharSet.Auto,
            CallingConvention = CallingConvention.StdCall)]
        internal extern static IntPtr CallNextHookEx(IntPtr idHook, Int32 nCode, IntPtr wParam, IntPtr lParam);
    }
}
