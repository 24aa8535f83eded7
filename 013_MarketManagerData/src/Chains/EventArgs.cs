/*
 * Defines the exception ChainBase throws when reading or changing is not permitted, and the event
 * argument types that carry a changed value or a recap's validity.
 */
using System;

namespace MarketManager.Data.Chains
{
    public class NotPermissionedException : Exception
    {
        public NotPermissionedException()
        {
        }
    }

    public class ChangedEventArgs<T> : EventArgs
    {
        public T NewValue { get; private set; }

        public ChangedEventArgs(T newValue)
        {
            this.NewValue = newValue;
        }
    }

    public class RecapReceivedEventArgs : EventArgs
    {
        public bool IsValid { get; private set; }

        public RecapReceivedEventArgs(bool isValid)
        {
            this.IsValid = isValid;
        }
    }
}
