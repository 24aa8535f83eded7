/*
 * Carries the caller's identifier plus either a trading-hours series or the exception that
 * replaced it; each public constructor sets exactly one of the two.
 */
using System;
using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Data
{
    public class TradingHoursReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Opaque value echoed back from the request, so handlers can tell replies apart.
        /// </summary>
        private object identifier;

        private TradingHoursSeries tradingHours;

        private Exception exception;

        public object Identifier
        {
            get
            {
                return identifier;
            }
        }

        public TradingHoursSeries TradingHours
        {
            get
            {
                return tradingHours;
            }
        }

        public Exception Exception
        {
            get
            {
                return exception;
            }
        }

        /// <summary>
        /// True whenever no exception was given, even if the series passed in was null.
        /// </summary>
        public bool ReceiveSuccessfull
        {
            get
            {
                return (exception == null);
            }
        }

        /// <summary>
        /// Shared by both public constructors, so the identifier is stored in one place.
        /// </summary>
        private TradingHoursReceivedEventArgs(object identifier)
        {
            this.identifier = identifier;
        }

        public TradingHoursReceivedEventArgs(object identifier, TradingHoursSeries tradingHours)
            : this(identifier)
        {
            this.tradingHours = tradingHours;
        }

        public TradingHoursReceivedEventArgs(object identifier, Exception exception)
            : this(identifier)
        {
            this.exception = exception;
        }
    }
}
