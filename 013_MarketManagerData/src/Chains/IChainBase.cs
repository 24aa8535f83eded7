/*
 * Chain contract: read and change capabilities, initialized and valid state, symbol and name, and
 * a read-only element list replaced only through SetElements, plus a recap event. Implementations
 * are disposable.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;

namespace MarketManager.Data.Chains
{
    public interface IChainBase : IDisposable
    {
        event EventHandler<RecapReceivedEventArgs> RecapReceived;

        Boolean CanRead { get; }

        Boolean CanChange { get; }

        Boolean IsInitialized { get; }

        Boolean IsValid { get; }

        String Symbol { get; }

        String Name { get; }

        ReadOnlyCollection<Object> Elements { get; }

        void SetName(String value);

        void SetElements(IEnumerable value);
    }
}
