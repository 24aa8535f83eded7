using System;
using MarketManager.Data.Diagnostics.MouseCatching;

namespace MarketManager.Core.Diagnostics.Interop
{
    /// <summary>
    /// A hook that was set: its handle and the procedure that must stay alive as long as the hook.
    /// Disposing it removes the hook.
    /// </summary>
    internal sealed class HookResult : IDisposable
    {
        public HookResult(HookProcedureHandle handle, HookProcedure procedure)
        {
            Handle = handle;
            Procedure = procedure;
        }

        public HookProcedureHandle Handle { get; private set; }

        public HookProcedure Procedure { get; private set; }

        public void Dispose()
        {
            Handle.Dispose();
        }
    }
}
