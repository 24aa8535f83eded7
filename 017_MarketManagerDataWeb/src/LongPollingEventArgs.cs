/*
 * Carries one long-polling response string to event handlers in a read-only field.
 */
using System;
using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Data.Web
{
    public class LongPollingEventArgs : EventArgs
    {
        public readonly string Response;

        public LongPollingEventArgs(string response)
        {
            this.Response = response;
        }
    }
}
