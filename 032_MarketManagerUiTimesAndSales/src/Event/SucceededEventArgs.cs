/*
 * Carries the result of one intraday request to SucceededEvent subscribers: the merged rows, the
 * three converted series, the VWAP, the total trade volume, the caller's user object and the
 * row-limit flag. The constructor stores the list references as given, without copying, so any
 * later change to a list shows through the matching property.
 */
#region Usings

using System;
using System.Collections.Generic;
using MarketManager.Ui.TimesAndSales.Data;

#endregion

namespace MarketManager.Ui.TimesAndSales.Event
{
    public class SucceededEventArgs : EventArgs
    {
        #region Private Members

        private List<AllValueExtended> m_allValues;
        private List<AggregatedTradeValue> m_tradeValues;
        private List<AggregatedTradeValue> m_BidValues;
        private List<AggregatedTradeValue> m_AskValues;
        private double m_vwap;
        private int m_AggregatedVolume;
        private object m_userObject;
        private bool m_maxCountExceeded;

        #endregion

        #region Constructors

        /// <summary>
        /// Bid comes before ask in the parameter list; swapping the two arguments at a call site
        /// would swap the properties with no compile error.
        /// </summary>
        public SucceededEventArgs(List<AllValueExtended> allValues, List<AggregatedTradeValue> tradeValues,
            List<AggregatedTradeValue> bidValues, List<AggregatedTradeValue> askValues, double vwap,
            int aggregatedVolume, object userObject, bool maxCountExceeded)
        {
            m_allValues = allValues;
            m_tradeValues = tradeValues;
            m_AskValues = askValues;
            m_BidValues = bidValues;
            m_vwap = vwap;
            m_AggregatedVolume = aggregatedVolume;
            m_userObject = userObject;
            m_maxCountExceeded = maxCountExceeded;
        }

        #endregion

        #region Properties

        public List<AllValueExtended> AllValues
        {
            get { return m_allValues; }
        }

        public List<AggregatedTradeValue> TradeValues
        {
            get { return m_tradeValues; }
        }

        public List<AggregatedTradeValue> BidValues
        {
            get { return m_BidValues; }
        }

        public List<AggregatedTradeValue> AskValues
        {
            get { return m_AskValues; }
        }

        /// <summary>
        /// This is NaN when the trade list had no volume.
        /// </summary>
        public double Vwap
        {
            get { return m_vwap; }
        }

        public int AggregatedVolume
        {
            get { return m_AggregatedVolume; }
        }

        /// <summary>
        /// UserObject and MaxCountExceeded are the only properties with setters, so a handler can
        /// change them after construction.
        /// </summary>
        public object UserObject
        {
            get { return m_userObject; }
            set { m_userObject = value; }
        }

        public bool MaxCountExceeded
        {
            get { return m_maxCountExceeded; }
            set { m_maxCountExceeded = value; }
        }

        #endregion
    }
}
