/*
 * Loads the ForwardExchange rows of the shared ValutaInterpolation data into a map from exchange
 * id to an InterpolationValutaExchangeData value. The load happens once, through a lazily created
 * shared instance. Each value carries the exchange name and the Bid, Ask, Last and PrevDayClose
 * values of its row, which the property names treat as field ids. Any failure while reading the
 * rows is rethrown as CorruptedConfigFileException.
 */
using System;
using System.Collections.Generic;
using MarketManager.Data.Xml.Schemes;
using MarketManager.Core;

namespace MarketManager.Data.Fields
{
    internal class InterpolationValutaExchange
    {
        #region Fields
        /// <summary>
        /// Maps each exchange id to its field data; filled once by InitExchangeData, called from
        /// the constructor.
        /// </summary>
        private Dictionary<string, InterpolationValutaExchangeData> InterpolationValutaRequests;
        #endregion
        #region Levels
        #region Singleton Implementation
        private static InterpolationValutaExchange InterpolationExchangeInfo;
        internal static InterpolationValutaExchange ExchangeInfo
        {
            get
            {
                // First access builds the instance and loads the data, so it is also where a
                // corrupt configuration first throws.
                if (InterpolationExchangeInfo == null)
                {
                    InterpolationExchangeInfo = new InterpolationValutaExchange();
                }
                return InterpolationExchangeInfo;
            }
        }
        #endregion
        #region Indexer
        internal InterpolationValutaExchangeData this[string exchangeKey]
        {
            get {
                InterpolationValutaExchangeData currencyData;
                // The value is a struct, so for an unknown key TryGetValue yields the default
                // value with every string null, not null itself. Callers can tell a miss by
                // ExchangeId being null.
                InterpolationValutaRequests.TryGetValue(exchangeKey,out currencyData);
                return currencyData;
            }
        }
        #endregion
        #endregion

        private void InitExchangeData()
        {
            InterpolationValutaRequests = new Dictionary<string, InterpolationValutaExchangeData>();
            ValutaInterpolation valutaInterpolationDataLayer =
                ValutaInterpolationFieldProvider.ValutaInterpolationData;
            // An exception from any row accessor or from building an entry leaves the map partly
            // filled, and the exception is rethrown wrapped.
            try
            {
                foreach (ValutaInterpolation.ForwardExchangeRow forwardExchangeRow
                        in valutaInterpolationDataLayer.ForwardExchange.Rows)
                {
                    // Only the first row for an id is kept; later rows with the same id are
                    // ignored instead of throwing.
                    if (!InterpolationValutaRequests.ContainsKey(forwardExchangeRow.id))
                    {
                        InterpolationValutaExchangeData exchangeData =
                                                        new InterpolationValutaExchangeData(forwardExchangeRow.id,
                                                                                            forwardExchangeRow.ExchangeName,
                                                                                            forwardExchangeRow.Bid,
                                                                                            forwardExchangeRow.Ask,
                                                                                            forwardExchangeRow.Last,
                                                                                            forwardExchangeRow.PrevDayClose);
                        InterpolationValutaRequests.Add(forwardExchangeRow.id, exchangeData);
                    }

                }
            }
            catch (Exception ex)
            {
                throw new MarketManager.Core.CorruptedConfigFileException("ValutaInterpolation.xml",
                    "Failed to interpret interpolation date file.", ex);
            }
        }
        #region Construction
        private InterpolationValutaExchange()
        {
            InitExchangeData();
        }
        #endregion
    }

    /// <summary>
    /// This is a value type, so the indexer returns copies; setting a property on a returned copy
    /// does not change the stored entry.
    /// </summary>
    internal struct InterpolationValutaExchangeData
    {
        private string exchangeId;
        public string ExchangeId
        {
            get { return exchangeId; }
            set { exchangeId = value; }
        }
        private string exchangeName;
        public string ExchangeName
        {
            get { return exchangeName; }
            set { exchangeName = value; }
        }
        private string bidFieldId;
        public string BidFieldId
        {
            get { return bidFieldId; }
            set { bidFieldId = value; }
        }
        private string askFieldId;
        public string AskFieldId
        {
            get { return askFieldId; }
            set { askFieldId = value; }
        }
        private string lastFieldId;
        public string LastFieldId
        {
            get { return lastFieldId; }
            set { lastFieldId = value; }
        }
        private string prevDayCloseFieldId;
        public string PrevDayCloseFieldId
        {
            get { return prevDayCloseFieldId; }
            set { prevDayCloseFieldId = value; }
        }
        internal InterpolationValutaExchangeData(string exchangeId, string exchangeName, string bidFieldId, string askFieldId, string lastFieldId, string prevDayCloseFieldId)
        {
            this.exchangeId = exchangeId;
            this.exchangeName = exchangeName;
            this.bidFieldId = bidFieldId;
            this.askFieldId = askFieldId;
            this.lastFieldId = lastFieldId;
            this.prevDayCloseFieldId = prevDayCloseFieldId;
        }
    }
}
