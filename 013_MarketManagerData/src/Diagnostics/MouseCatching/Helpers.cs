/*
 * Delegates for mouse catching: a callback receiving CallbackData, a subscription returning
 * HookResult, and the native hook-procedure signature, plus kernel32's current thread id.
 */
using MarketManager.Core.Diagnostics.Interop;
using System;
using System.Runtime.InteropServices;

namespace MarketManager.Data.Diagnostics.MouseCatching
{
    internal delegate Boolean Callback(CallbackData data);

    internal delegate HookResult Subscribe(Callback callbck);

    public delegate IntPtr HookProcedure(Int32 nCode, IntPtr wParam, IntPtr lParam);

    internal static class ThreadNativeMethods
    {
        [DllImport("kernel32")]
        internal extern static Int32 GetCurrentThreadId();
    }
}
