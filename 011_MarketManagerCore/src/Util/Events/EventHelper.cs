/*
 * Static helpers that raise EventHandler and EventHandler<T> delegates without letting subscriber
 * exceptions escape. A null handler is skipped; otherwise the handler is invoked with the given
 * sender and args, and any exception is written to AppUtils.Logger. The shorter overloads forward
 * to the five-argument forms with a null traceInstanceId, and one of them supplies
 * EventArgs.Empty.
 */
using System;

namespace MarketManager.Core.Util.Events
{
    public static class EventHelper
    {

        public static void CallEventHandler(EventHandler handler, object sender, EventArgs e, string traceClassId, string traceInstanceId)
        {
            if (handler != null)
            {
                try
                {
                    // Invoking a multicast delegate stops at the first subscriber that throws, so
                    // later subscribers are not called for that event.
                    handler(sender, e);
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Error(ex);
                }
            }
        }

        public static void CallEventHandler(EventHandler handler, object sender, EventArgs e, string traceClassId)
        {
            CallEventHandler(handler, sender, e, traceClassId, null);
        }

        /// <summary>
        /// Ruft einen Event-Handler per definitionem mit object sender, EventArgs.Empty auf.
        /// </summary>
        /// <param name="handler"></param>
        /// <param name="sender"></param>
        public static void CallEventHandler(EventHandler handler, object sender, string traceClassId)
        {
            CallEventHandler(handler, sender, EventArgs.Empty, traceClassId, null);
        }

        public static void CallEventHandler<T>(EventHandler<T> handler, object sender, T e, string traceClassId, string traceInstanceId) where T : EventArgs
        {
            if (handler != null)
            {
                try
                {
                    handler(sender, e);
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Error(ex);
                }
            }
        }

        public static void CallEventHandler<T>(EventHandler<T> handler, object sender, T e, string traceClassId) where T : EventArgs
        {
            CallEventHandler(handler, sender, e, traceClassId, null);
        }
    }
}
