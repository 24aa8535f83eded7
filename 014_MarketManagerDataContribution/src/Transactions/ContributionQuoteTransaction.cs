/*
 * Records one field value for an instrument as a transaction. It adds the instrument, field id,
 * value, security type, precision and a creation timestamp to the base transaction fields. Every
 * value is fixed in the constructor and exposed only through getters.
 */
using System;

namespace MarketManager.Data.Contribution.Transactions
{
    internal class ContributionQuoteTransaction : ContributionTransaction
    {
        #region Members

        private string m_instrument;
        private string m_fieldId;
        /// <summary>
        /// Typed as object, so the value keeps whatever the caller passed, including a boxed number
        /// or null.
        /// </summary>
        private object m_value;
        private int m_secType;
        private DateTime m_time;
        private int m_precision;

        #endregion

        #region Properties

        public string Instrument
        {
            get { return m_instrument; }
        }

        public string FieldId
        {
            get { return m_fieldId; }
        }

        public object Value
        {
            get { return m_value; }
        }

        public int SecType
        {
            get { return m_secType; }
        }

        public DateTime Time
        {
            get { return m_time; }
        }

        public int Precision
        {
            get { return m_precision; }
        }

        #endregion

        public ContributionQuoteTransaction(string instrument, string exchange, int secType, string fieldId, object value, string destination, 
            int precision, ContributionActionType eventType, ContributionDataMode dataMode)
        {
            m_instrument = instrument;
            m_fieldId = fieldId;
            m_value = value;
            m_actionType = eventType;
            // The time comes from the local clock when the transaction is built, not from the
            // caller, so it marks when the quote was added rather than any market time.
            m_time = DateTime.Now;
            m_exchange = exchange;
            m_secType = secType;
            m_destination = destination;
            m_dataMode = dataMode;
            m_precision = precision;
        }
    }
}
