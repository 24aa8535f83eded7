/*
 * Base arguments for alert notifications that hold one MessageBase-derived message, set once in
 * the constructor and exposed as a read-only field.
 */
using System;
using MarketManager.Data.GenericServers.Messages.Alerts;

namespace MarketManager.Data.Alert.EventArgs
{
    public class NotificationEventArgs<T> : System.EventArgs where T : MessageBase
    {
        #region Fields

        public readonly T Message;

        #endregion

        #region Constructors

        public NotificationEventArgs(T message)
        {
            Message = message;
        }

        #endregion
    }
}
