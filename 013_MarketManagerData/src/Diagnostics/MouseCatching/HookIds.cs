using MarketManager.Core.Diagnostics.Interop;
using System;

namespace MarketManager.Data.Diagnostics.MouseCatching
{
    /// <summary>
    /// Define windows api ids for hooks
    /// </summary>
    internal static class HookIds
    {
        /// <summary>
        /// Hook ids for SetWindowsHookEx. The _LL variants are low-level hooks that see input
        /// system-wide.
        /// </summary>
        internal const Int32 WH_MOUSE = 7;
        internal const Int32 WH_KEYBOARD = 2;
        internal const Int32 WH_MOUSE_LL = 14;
        internal const Int32 WH_KEYBOARD_LL = 13;
    }
}
