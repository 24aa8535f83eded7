/*
 * Pairs an instrument with a field id for one subscription.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MarketManager.Ui.Addin.Data
{
    [ComVisible(false)]
    internal class SubscribeData
    {
        private string m_instrument;
        public string Instrument
        {
            get
            {
                return m_instrument;
            }
            set
            {
                m_instrument = value;
            }
        }

        private string m_fieldId;
        public string FieldId
        {
            get
            {
                return m_fieldId;
            }
            set
            {
                m_fieldId = value;
            }
        }

        /// <summary>
        /// Only the constructor upper-cases the instrument, so "abc" becomes "ABC"; the Instrument
        /// setter stores text as given. A null instrument throws here.
        /// </summary>
        public SubscribeData(string instrument, string fieldId)
        {
            m_instrument = instrument.ToUpper();
            m_fieldId = fieldId;
        }
    }
}
