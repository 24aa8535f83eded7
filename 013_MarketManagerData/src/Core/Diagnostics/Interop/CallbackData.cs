using System;

namespace MarketManager.Core.Diagnostics.Interop
{
    /// <summary>
    /// What a hook procedure received: the message (wParam) and its data (lParam).
    /// </summary>
    internal struct CallbackData
    {
        public CallbackData(IntPtr message, IntPtr data)
            : this()
        {
            Message = message;
            Data = data;
        }

        public IntPtr Message { get; private set; }

        public IntPtr Data { get; private set; }
    }
}
