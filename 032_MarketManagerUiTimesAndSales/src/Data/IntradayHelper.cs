/*
 * Requests intraday trade, bid and ask series for one instrument from the web request server and
 * turns the reply into rows for a times-and-sales view. GetIntradayData builds one request whose
 * callbacks are SucceededCallback and FailedCallback. On success, GetTradeData converts each of
 * the three series into a list, and CombineData merges the lists by timestamp. SucceededCallback
 * then derives the volume-weighted average price and the total volume from the trade list and
 * raises SucceededEvent with all of it plus the caller's user object. Failures are only logged.
 */
#region Usings

using System;
using System.Collections.Generic;
using MarketManager.Data.Common;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Ui.TimesAndSales.Event;
using MarketManager.Core;
using Raldator.Common.Data;

#endregion

namespace MarketManager.Ui.TimesAndSales.Data
{
    public class IntradayHelper
    {
        #region Public Events

        /// <summary>
        /// Raised once per successful reply, and never raised when the instrument is empty, there
        /// is no main UI instance, or the request fails.
        /// </summary>
        public event System.EventHandler<SucceededEventArgs> SucceededEvent;

        #endregion

        #region Public Methods

        private const string TRANSLATION_PREFIX = "TIMES_AND_SALES_INTRADAYHELPER_";

        public void GetIntradayData(string instrument, DateTime dateTimeFrom, DateTime dateTimeTo, TimeUnit timeUnit,
            int aggregateCount, bool withTrade, bool withBid, bool withAsk, object userObject)
        {
            // A null or empty instrument ends the call without a request, so no event follows.
            if (string.IsNullOrEmpty(instrument))
            {
                return;
            }

            // userObject is handed to the request, and SucceededCallback passes the request's
            // UserData on to the event.
            var xmlInterfaceRequest = new XmlInterfaceRequest<object>(SucceededCallback, FailedCallback, userObject);

            // The key "TimesAndSales" must match the lookup in SucceededCallback, which casts that
            // entry back to IntradayTradeBidAskParameters and reads its trade, ask and bid series.
            xmlInterfaceRequest.Add(new IntradayTradeBidAskParameters("TimesAndSales", instrument, SecType.Index,
                dateTimeFrom, dateTimeTo, aggregateCount, new DataSeries(), new DataSeries(), new DataSeries(), false));

                // If there is no main UI instance, the request is never started here.
                if (MainUi.Instance != null)
                {
                    MainUi.Instance.DataCore.WebRequestServer.BeginRequest(xmlInterfaceRequest);
                }
        }

        #endregion

        #region Private Methods

        private void SucceededCallback(XmlInterfaceRequestBase<object> xmlInterfaceRequest)
        {
            bool maxCountExceeded = false;
            var intradayTradeBidAskParameters =
                (IntradayTradeBidAskParameters)xmlInterfaceRequest["TimesAndSales"];
            var tradeValues =
                GetTradeData(intradayTradeBidAskParameters.DataSeries);
            var askValues =
                GetTradeData(intradayTradeBidAskParameters.AskDataSeries);
            var bidValues =
                GetTradeData(intradayTradeBidAskParameters.BidDataSeries);

            // The trade list is used again below for VWAP, so ask and bid volumes never enter that
            // figure.
            var allValues = CombineData(tradeValues, askValues, bidValues);

            // VWAP = sum(volume × last) / sum(volume) over the trade rows; for example, 100 at 10
            // and 300 at 12 give (1000 + 3600) / 400 = 11.5.
            double priceVolume = 0, volume = 0;
            foreach (TradeValue tradeValue in tradeValues)
            {
                volume += tradeValue.volume;
                priceVolume += (double)(tradeValue.volume) * tradeValue.last;
            }

            // With no trade rows both sums are 0, so the double division yields NaN, and that is
            // the value the event carries.
            double vwap = 0;
            try
            {
                vwap = priceVolume / volume;
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info("VWAP konnte nicht berechnet werden. PriceVolume: " + priceVolume + " / Volume: " +
                                     volume);
            }


            // MaxCountExceeded is also set when the merged row count exactly equals
            // AggregateCount, not only when it is larger.
            if (allValues.Count >= intradayTradeBidAskParameters.AggregateCount)
            {
                maxCountExceeded = true;
            }

            if (SucceededEvent != null)
                SucceededEvent(this,
                    new SucceededEventArgs(allValues, tradeValues, bidValues, askValues, vwap, (int)volume,
                        xmlInterfaceRequest.UserData, maxCountExceeded));
        }

        /// <summary>
        /// This only logs the exception and does not raise SucceededEvent, so subscribers get no
        /// signal that the request failed.
        /// </summary>
        private void FailedCallback(XmlInterfaceRequestBase<object> xmlInterfaceRequest,
            Exception ex)
        {
            AppUtils.Logger.Info(ex);
        }

        /// <summary>
        /// Turns each row of one series into a trade value and labels the rows that set a new
        /// running high or low. Column indices are looked up once, and the -1 default is never used
        /// because every read is guarded by the same Contains check.
        /// </summary>
        private List<AggregatedTradeValue> GetTradeData(IDataSeries dataSeries)
        {
            int idLast = -1, idOpen = -1, idHigh = -1, idLow = -1, idClose = -1;

            if (dataSeries.InnerValueMapping.Contains(DataValue.Last))
            {
                idLast = dataSeries.InnerValueMapping[DataValue.Last];
            }

            if (dataSeries.InnerValueMapping.Contains(DataValue.Close))
            {
                idClose = dataSeries.InnerValueMapping[DataValue.Close];
            }

            if (dataSeries.InnerValueMapping.Contains(DataValue.Open))
            {
                idOpen = dataSeries.InnerValueMapping[DataValue.Open];
            }

            if (dataSeries.InnerValueMapping.Contains(DataValue.High))
            {
                idHigh = dataSeries.InnerValueMapping[DataValue.High];
            }

            if (dataSeries.InnerValueMapping.Contains(DataValue.Low))
            {
                idLow = dataSeries.InnerValueMapping[DataValue.Low];
            }

            List<AggregatedTradeValue> tradeValues = new List<AggregatedTradeValue>();
            // The extremes start at 0 and Double.MaxValue, so a positive first price becomes both
            // high and low, and the i > 0 guards leave that first row unlabelled.
            double highestPrice = 0;
            double lowestPrice = Double.MaxValue;

            for (int i = 0; i < dataSeries.Count; i++)
            {
                try
                {
                    AggregatedTradeValue tradeValue = new AggregatedTradeValue();
                    tradeValue.time = dataSeries[i].TimeStamp;

                    if (dataSeries.InnerValueMapping.Contains(DataValue.Last))
                    {
                        // Example with last prices 10, 12, 11, 9: row 0 sets both extremes to 10
                        // with no label, row 1 is labelled high (12), row 2 gets no label, and row
                        // 3 is labelled low (9).
                        tradeValue.last = dataSeries[i].Values[idLast];
                        //new high found, set high
                        if (tradeValue.last > highestPrice)
                        {
                            if (i > 0) tradeValue.highLow = Translator.Translation("UNIVERSAL.Hoch");
                            highestPrice = tradeValue.last;
                        }

                        //new low found, set low
                        if (tradeValue.last < lowestPrice)
                        {
                            if (i > 0) tradeValue.highLow = Translator.Translation("UNIVERSAL.Tief");
                            lowestPrice = tradeValue.last;
                        }
                    }
                    // If a series has both Last and Close, Close is checked against the same
                    // running extremes after Last, so its label can replace the one Last set.
                    if (dataSeries.InnerValueMapping.Contains(DataValue.Close))
                    {
                        tradeValue.Close = dataSeries[i].Values[idClose];
                        //new high found, set high
                        if (tradeValue.Close > highestPrice)
                        {
                            if (i > 0) tradeValue.highLow = Translator.Translation("UNIVERSAL.Hoch");
                            highestPrice = (double)tradeValue.Close;
                        }

                        //new low found, set low
                        if (tradeValue.Close < lowestPrice)
                        {
                            if (i > 0) tradeValue.highLow = Translator.Translation("UNIVERSAL.Tief");
                            lowestPrice = (double)tradeValue.Close;
                        }
                    }
                    if (dataSeries.InnerValueMapping.Contains(DataValue.Volume))
                    {
                        // Volume comes from the row's Volume property, not from a value column;
                        // the mapping entry only decides whether it is read.
                        tradeValue.volume = (ulong)dataSeries[i].Volume;
                    }
                    if (dataSeries.InnerValueMapping.Contains(DataValue.Open))
                    {
                        tradeValue.Open = dataSeries[i].Values[idOpen];
                    }
                    if (dataSeries.InnerValueMapping.Contains(DataValue.High))
                    {
                        tradeValue.High = dataSeries[i].Values[idHigh];
                    }
                    if (dataSeries.InnerValueMapping.Contains(DataValue.Low))
                    {
                        tradeValue.Low = dataSeries[i].Values[idLow];
                    }

                    // A row that throws anywhere above is logged and dropped, so the returned list
                    // can be shorter than the series.
                    tradeValues.Add(tradeValue);
                }
                catch (Exception e)
                {
                    AppUtils.Logger.Info(e);
                }
            }

            return tradeValues;
        }

        /// <summary>
        /// Merges three lists into rows ordered by time, in the same way as the merge step of merge
        /// sort; the output is ascending only if each input is. currentTime always equals the
        /// smallest unconsumed head, so each pass consumes at least one entry and the loop ends.
        /// </summary>
        private List<AllValueExtended> CombineData(List<AggregatedTradeValue> tradeValues,
            List<AggregatedTradeValue> askValues, List<AggregatedTradeValue> bidValues)
        {
            List<AllValueExtended> allValues = new List<AllValueExtended>();

            // Starts from the earliest first element; if all three lists are empty, the loop below
            // never runs and an empty list is returned.
            DateTime currentTime = DateTime.MaxValue;
            if (askValues.Count > 0)
            {
                if (currentTime > askValues[0].time)
                {
                    currentTime = askValues[0].time;
                }
            }

            if (bidValues.Count > 0)
            {
                if (currentTime > bidValues[0].time)
                {
                    currentTime = bidValues[0].time;
                }
            }

            if (tradeValues.Count > 0)
            {
                if (currentTime > tradeValues[0].time)
                {
                    currentTime = tradeValues[0].time;
                }
            }

            int askPointer = 0, bidPointer = 0, tradePointer = 0;
            // The loop runs while any list still has entries; the condition is false only when all
            // three pointers have reached their ends.
            while (!(askPointer == askValues.Count && bidPointer == bidValues.Count) || !(tradePointer == tradeValues.Count))
            {
                // For each side with no entry at currentTime, that side's fields stay null. For
                // example, ask [9:00], bid [9:00, 9:01] and trade [9:01] give a 9:00 row with ask
                // and bid, then a 9:01 row with bid and last.
                AllValueExtended currentValue = new AllValueExtended();
                DateTime lowestFollowingTime = DateTime.MaxValue;

                currentValue.time = currentTime;
               
                if (askPointer < askValues.Count && currentTime == askValues[askPointer].time)
                {
                    currentValue.ask = askValues[askPointer].last;
                    currentValue.askVolume = askValues[askPointer].volume;
                    // The high/low label comes from the first side that has one, checked in the
                    // order ask, bid, trade.
                    if (String.IsNullOrEmpty(currentValue.highLow))
                    {
                        currentValue.highLow = askValues[askPointer].highLow;
                    }
                    // Each list gives up at most one entry per pass, so two trades with the same
                    // time produce two rows with that time.
                    askPointer++;
                }

                if (bidPointer < bidValues.Count && currentTime == bidValues[bidPointer].time)
                {
                    currentValue.bid = bidValues[bidPointer].last;
                    currentValue.bidVolume = bidValues[bidPointer].volume;
                    if (String.IsNullOrEmpty(currentValue.highLow))
                    {
                        currentValue.highLow = bidValues[bidPointer].highLow;
                    }
                    bidPointer++;
                }

                if (tradePointer < tradeValues.Count && currentTime == tradeValues[tradePointer].time)
                {
                    currentValue.last = tradeValues[tradePointer].last;
                    currentValue.lastVolume = tradeValues[tradePointer].volume;
                    if (String.IsNullOrEmpty(currentValue.highLow))
                    {
                        currentValue.highLow = tradeValues[tradePointer].highLow;
                    }
                    tradePointer++;
                }

                // The next time is the minimum of the remaining heads; once all lists are used up
                // it stays DateTime.MaxValue, but the loop stops at that point.
                if (askPointer < askValues.Count)
                {
                    lowestFollowingTime = askValues[askPointer].time;
                }
                if (bidPointer < bidValues.Count && lowestFollowingTime > bidValues[bidPointer].time)
                {
                    lowestFollowingTime = bidValues[bidPointer].time;
                }
                if (tradePointer < tradeValues.Count && lowestFollowingTime > tradeValues[tradePointer].time)
                {
                    lowestFollowingTime = tradeValues[tradePointer].time;
                }

                currentTime = lowestFollowingTime;
                allValues.Add(currentValue);
            }
            return allValues;
        }
        #endregion
    }
}
