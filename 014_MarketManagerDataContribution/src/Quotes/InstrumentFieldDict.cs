/*
 * Holds one instrument's contributed fields by field id, together with the exchange, security type
 * and destination they belong to. PutFieldValue adds a ContributionField or updates an existing
 * one in place. ContributionQuoteCache uses Count to remove an instrument once its last field is
 * gone.
 */
using System;
using System.Collections.Generic;

using System.Diagnostics;

namespace MarketManager.Data.Contribution.Quotes
{
    class InstrumentFieldDict
    {
        int m_secType;

        string m_exchange;

        string m_destination;

        /// <summary>
        /// Kept apart from the per-field precision that PutFieldValue stores.
        /// </summary>
        int m_precision;

        
        public int SecType
        {
            get { return this.m_secType; }
            set { this.m_secType = value; }
        }
        public string Exchange
        {
            get { return this.m_exchange; }
            set { this.m_exchange = value; }
        }
        public string Destination
        {
            get { return this.m_destination; }
            set { this.m_destination = value; }
        }
        public int Precision
        {
            get { return this.m_precision; }
            set { this.m_precision = value; }
        }



        #region private members

        private Dictionary<string, ContributionField> m_fieldValues;

        #endregion
    
    /// <summary>
    /// Returns the live dictionary, so changes made through it show up in this instance.
    /// </summary>
    public Dictionary<string, ContributionField> FieldValues
    {
        get{return m_fieldValues;}
    }

    public InstrumentFieldDict()
    {
        m_fieldValues = new Dictionary<string, ContributionField>();
    }

    /// <summary>
    /// An update reuses the existing ContributionField object, so anyone holding it sees the new
    /// value and precision. Any exception, including the one a null fieldId causes, is written to
    /// Trace and reported as false instead of thrown.
    /// </summary>
    public bool PutFieldValue(string fieldId, object value, int precision)
    {
        bool success = false;
        try
        {
            ContributionField contributionField = null;
            if (m_fieldValues.TryGetValue(fieldId, out contributionField))
            {
                contributionField.Value = value;
                contributionField.Precision = precision;
            }
            else
            {
                m_fieldValues.Add(fieldId, new ContributionField(fieldId, value, precision));
            }
            success = true;
        }
        catch (Exception e)
        {
            success = false;
            Trace.WriteLine(e);
        }
        return success;
    }
    
    /// <summary>
    /// Swaps in a copy of the given dictionary, taken before the old dictionary is cleared, so
    /// anyone still holding the old one through FieldValues sees it emptied.
    /// </summary>
    public bool PutFieldValues(Dictionary<string, ContributionField> fieldValues)
    {
        Dictionary<string, ContributionField> copy = new Dictionary<string, ContributionField>(fieldValues);
        m_fieldValues.Clear();
        m_fieldValues = copy;

        return true;
    }

    /// <summary>
    /// A null or empty fieldId returns null without a lookup, as does an unknown id.
    /// </summary>
    public ContributionField GetField(string fieldId)
    {
        ContributionField field = null;
        if (!String.IsNullOrEmpty(fieldId))
        {
            m_fieldValues.TryGetValue(fieldId, out field);
        }
        return field;
    }

    /// <summary>
    /// Removing an unknown id does nothing; a null id throws ArgumentNullException.
    /// </summary>
    public void RemoveField(string fieldId)
    {
        m_fieldValues.Remove(fieldId);
    }
    
    
    
    public int Count
    {
        get{return m_fieldValues.Count;}
    }
    }
}
