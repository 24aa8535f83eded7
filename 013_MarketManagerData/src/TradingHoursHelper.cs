/*
 * Public front for trading-hours requests. It answers from TradingHoursCache when today's cached
 * series is long enough, and otherwise asks TradingHoursProvider, which replies asynchronously.
 * Provider replies that carry a series are cached first and then re-raised through
 * TradingHoursRecieved, so subscribers see both cache hits and web results through the same event.
 */
using System;
using System.Collections.Generic;
using MarketManager.Data.Common;
using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Data
{
    public class TradingHoursHelper
    {
        public event EventHandler<TradingHoursReceivedEventArgs> TradingHoursRecieved;

        private const int _smallAggregatDaysToCall = 100;

        private TradingHoursProvider tradingHoursProvider;

        private TradingHoursCache cachedTradingHours;

        private DataContext dataContext;

        public DataContext DataContext
        {
            get
            {
                return dataContext;
            }
        }

        public TradingHoursHelper(DataCore dataCore)
        {
            dataContext = dataCore.DataContext;
            tradingHoursProvider = new TradingHoursProvider(dataContext);
            tradingHoursProvider.TradingHoursRecieved += tradingHoursProvider_TradingHoursRecieved;
            cachedTradingHours = new TradingHoursCache(dataContext);
        }

        public void OnTradingHoursRecieved(object sender, TradingHoursReceivedEventArgs e)
        {
            TradingHoursRecieved?.Invoke(sender, e);
        }


        /// <summary>
        /// Failures carry no series and are forwarded without touching the cache.
        /// </summary>
        private void tradingHoursProvider_TradingHoursRecieved(object sender, TradingHoursReceivedEventArgs e)
        {
            if (e.TradingHours != null)
            {
                cachedTradingHours.Cache(e.TradingHours);
            }
            OnTradingHoursRecieved(sender, e);
        }

        /// <summary>
        /// Goes straight to the provider without consulting the cache.
        /// </summary>
        private void GetTradingHoursForPool(object identifier, List<string> instruments, int numberOfDays)
        {

            tradingHoursProvider.GetTradingHours(identifier, instruments, numberOfDays);
        }

        private void GetTradingHoursForPool(object identifier, List<string> instruments, Period period)
        {
            // A period that GetDaysToCall cannot map yields null; then no request is made and no
            // event is raised.
            int? numberOfDays = GetDaysToCall(period);
            if (numberOfDays.HasValue)
            {
                tradingHoursProvider.GetTradingHours(identifier, instruments, numberOfDays.Value);
            }
        }

        public void GetTradingHours(object identifier, string instrument, Period period)
        {
            int? numberOfDays = GetDaysToCall(period);
            if (numberOfDays.HasValue)
            {
                GetTradingHours(identifier, instrument, numberOfDays.Value);
            }
        }

        public void GetTradingHours(object identifier, string instrument, int numberOfDays)
        {
            // On a hit the event is raised synchronously on the caller's thread before this method
            // returns, with the cache object as sender rather than the provider.
            if (cachedTradingHours.IsCached(instrument, numberOfDays))
            {
                TradingHoursRecieved?.Invoke(cachedTradingHours, new TradingHoursReceivedEventArgs(identifier, cachedTradingHours[instrument]));
            }
            else
            {
                tradingHoursProvider.GetTradingHours(identifier, instrument, numberOfDays);
            }
        }

        /// <summary>
        /// Cache-only lookup; it never starts a web request.
        /// </summary>
        public bool TryGetTradingHoursSeries(string instrument, int numberOfDays, out TradingHoursSeries tradingHoursSeries)
        {
            if (cachedTradingHours.IsCached(instrument, numberOfDays))
            {
                tradingHoursSeries = cachedTradingHours[instrument];
                return true;
            }
            tradingHoursSeries = null;
            return false;
        }

        /// <summary>
        /// Maps a period to a day count. A Day period uses its own value, so 5 days gives 5; other
        /// units whose enum value is below 4 get the fixed 100 days; all remaining units return
        /// null.
        /// </summary>
        private int? GetDaysToCall(Period period)
        {
            int? daysToCall = new int?();
            if (period.Type == TimeUnit.Day)
            {
                daysToCall = new int?(period.Value);
                return daysToCall;
            }
            if ((int)period.Type < 4)
            {
                daysToCall = new int?(_smallAggregatDaysToCall);
            }
            return daysToCall;
        }
    }
}
