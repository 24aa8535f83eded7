/*
 * Caches the last contributed field values for each combination of instrument, exchange, security
 * type and destination, and sends quote updates through ContributionServiceHelper. In PutFields,
 * the main path, the cache finds or creates the InstrumentFieldDict for the composite key and
 * copies its fields. It then writes the incoming values, either all of them or, in OnlyChanges
 * mode, only those that differ, and contributes. The copy is put back when nothing was written or
 * the helper answers Error. Deleting an instrument sends a delete request and raises
 * ContributionQuoteEvent; Clear drops the cache without doing either.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


using MarketManager.Data.Contribution.Core;

using MarketManager.Data.Contribution.Settings;
using MarketManager.Data.Contribution.Interfaces;

namespace MarketManager.Data.Contribution.Quotes
{
    /// <summary>
    /// One field's cached value and precision. A later write of the same field changes this object
    /// in place.
    /// </summary>
    [ComVisible(false)]
    public class ContributionField
    {
        #region private members

        private string m_fieldId;
        private object m_value;
        private int m_precision;

        #endregion

        public string FieldId
        {
            get { return this.m_fieldId; }
            set { this.m_fieldId = value; }
        }

        public object Value
        {
            get { return this.m_value; }
            set { this.m_value = value; }
        }
        public int Precision
        {
            get { return this.m_precision; }
            set { this.m_precision = value; }
        }

        public ContributionField(string fieldId, object value, int precision)
        {
            m_fieldId = fieldId;
            m_value = value;
            m_precision = precision;
        }
    }

    /// <summary>
    /// Event data for an action on one instrument field. Result has a setter, so it can be changed
    /// after the event is raised.
    /// </summary>
    [ComVisible(false)]
    public class ContributionQuoteCacheEventArgs : EventArgs
    {
        string m_instrument = null;
        string m_fieldId = null;
        object m_value = null;

        QuoteContributionResult m_result = null;

        public string Instrument
        {
            get { return this.m_instrument; }
        }
        public string FieldId
        {
            get { return this.m_fieldId; }
        }
        public object Value
        {
            get { return this.m_value; }
        }
        public QuoteContributionResult Result
        {
            get { return this.m_result; }
            set { this.m_result = value; }
        }

        public ContributionQuoteCacheEventArgs(string instrument, string fieldId, object value, QuoteContributionResult result)
        {
            this.m_instrument = instrument;
            this.m_fieldId = fieldId;
            this.m_value = value;
            this.m_result = result;
        }
    }

    [ComVisible(false)]
    class ContributionQuoteCache : ISettingsConsumer
    {
        #region private members
        /// <summary>
        /// Keyed by InstrumentsDict.BuildKey over instrument, exchange, secType and destination.
        /// </summary>
        InstrumentsDict m_instrumentFields;
        ContributionServiceHelper m_ContributionServiceHelper = null;
        #endregion 

        #region public events
        public event EventHandler<ContributionQuoteCacheEventArgs> ContributionQuoteEvent;
        #endregion 



        internal ContributionQuoteCache(ContributionServiceHelper contributionHelper)
        {
            m_instrumentFields = new InstrumentsDict();
            m_ContributionServiceHelper = contributionHelper;
        }

        /// <summary>
        /// Single-field form of PutFields, wrapping the id and value in one-element arrays.
        /// </summary>
        internal bool PutField(string instrument, string exchange, int secType, string fieldId, object value, string destination, int Precision, ContributionDataMode dataMode)
        {
            return PutFields(instrument, exchange, secType, new string[] { fieldId }, new object[] { value }, destination, Precision, dataMode);
        }

        /// <summary>
        /// The loop runs over values, so fieldIds must have at least as many entries, and one
        /// precision applies to every field in the call. Returns true when at least one field was
        /// written, even if the helper then answers Error.
        /// </summary>
        internal bool PutFields(string instrument, string exchange, int secType, string[] fieldIds, object[] values, 
            string destination, int precision, ContributionDataMode dataMode)
        {
            bool success = false;
            ContributionQuoteResultType quoteResult = ContributionQuoteResultType.Unknown;

            bool add = false;

            InstrumentFieldDict instrumentFields = null;
            // Set when this key has no cache entry yet; the flag is passed on to the helper.
            bool toAddChanged = false;
            if (!m_instrumentFields.TryGetValue(instrument, exchange, secType, destination, out instrumentFields))
            {
                instrumentFields = new InstrumentFieldDict();
                instrumentFields.Exchange = exchange;
                instrumentFields.SecType = secType;
                instrumentFields.Destination = destination;
                m_instrumentFields.Add(instrument, exchange, secType, destination, instrumentFields);
                toAddChanged = true;
            }
            else if (!instrumentFields.Exchange.Equals(exchange) || !instrumentFields.Destination.Equals(destination)
                        || instrumentFields.SecType != secType)
            {
                // Reached when the stored entry's exchange, destination or security type differ
                // from this call's. The old entry is deleted, which sends its delete request, and
                // an empty entry takes its place.
                DeleteInstrument(instrument, exchange, secType, destination);

                instrumentFields = new InstrumentFieldDict();
                m_instrumentFields.Add(instrument, exchange, secType, destination, instrumentFields);
                toAddChanged = true;
            }
            // A copy of the fields as they are before this put, for the restore further down.
            InstrumentFieldDict backupFields = new InstrumentFieldDict();
            backupFields.Exchange = instrumentFields.Exchange;
            backupFields.SecType = instrumentFields.SecType;
            backupFields.Destination = instrumentFields.Destination;
            foreach (ContributionField field in instrumentFields.FieldValues.Values)
                backupFields.PutFieldValue(field.FieldId, field.Value, field.Precision);

            for (int index = 0; index < values.Length; index++)
            {
                //Only put the field if we should overwrite or the values differ from before
                if (dataMode == ContributionDataMode.OnlyChanges)
                {
                    object oldValue = GetField(instrument, exchange, secType, destination, fieldIds[index]);
                    // A field is written when a non-null value meets no cached entry, or when the
                    // cached entry does not Equal the new value. A null value with no cached entry
                    // is skipped. For example, with nothing cached, values {1.5, null} write only
                    // the first field.
                    if (((values[index] != null) && (oldValue == null))
                        || ((oldValue != null) && (!(oldValue.Equals(values[index])))))
                    {
                        add = true;
                    }
                    else
                    {
                        add = false;
                    }
                }
                else
                {
                    // Any mode other than OnlyChanges writes every field.
                    add = true;
                }

                if (add)
                {
                    success = instrumentFields.PutFieldValue(fieldIds[index], values[index], precision);
                    instrumentFields.Exchange = exchange;
                    instrumentFields.SecType = secType;
                    instrumentFields.Destination = destination;
                    // Overrides PutFieldValue's result, so a single written field is enough to
                    // trigger the contribution below.
                    success = true;
                }
            }

            if (success)
            {
                // Sends every fieldId and value passed in, not only the ones written.
                quoteResult = m_ContributionServiceHelper.ContributeQuote(instrument, exchange,
                    (uint)secType, destination, fieldIds, values, precision, toAddChanged);
            }

            // Putting the copy back removes the values written in this call from the cache. When
            // nothing was written, the restore reproduces the same fields, so an OnlyChanges call
            // with no changed values sends nothing and returns false.
            if (!success || quoteResult == ContributionQuoteResultType.Error)
            {
                m_instrumentFields.Remove(InstrumentsDict.BuildKey(instrument, exchange, secType, destination));
                m_instrumentFields.Add(instrument, exchange, secType, destination, backupFields);
            }

            return success;
        }

        /// <summary>
        /// Returns null when the key has no entry or the field id is unknown. Otherwise it returns
        /// whatever InstrumentFieldDict.GetField returns for that id.
        /// </summary>
        internal object GetField(string instrument, string exchange, int secType, string destination, string fieldId)
        {
            object value = null;
            InstrumentFieldDict fields = null;

            if (m_instrumentFields.TryGetValue(instrument, exchange, secType, destination, out fields))
            {
                value = fields.GetField(fieldId);
            }
            return value;
        }

        /// <summary>
        /// The delete request uses the stored entry's exchange and security type. The event reports
        /// field id "-1", the instrument as the value and a successful Delete result. It is raised
        /// only for a key that existed and only when a handler is attached.
        /// </summary>
        internal void DeleteInstrument(string instrument, string exchange, int secType, string destination)
        {
            InstrumentFieldDict instrumentFields;
            if (m_instrumentFields.TryGetValue(instrument, exchange, secType, destination, out instrumentFields))
            {
                m_ContributionServiceHelper.DeleteRequest(instrument, instrumentFields.Exchange, (uint)instrumentFields.SecType,
                    destination, RequestDeletionReasonType.Deleted);
                m_instrumentFields.Remove(InstrumentsDict.BuildKey(instrument, exchange, secType, destination));

                //Ctrl UI
                if (this.ContributionQuoteEvent != null)
                    this.ContributionQuoteEvent(this, new ContributionQuoteCacheEventArgs(instrument, "-1", instrument, new QuoteContributionResult(ContributionActionType.Delete, true)));
            }
        }

        /// <summary>
        /// Removing the last field deletes the whole instrument, which sends its delete request and
        /// raises the event.
        /// </summary>
        internal void DeleteFieldForInstrument(string instrument, string exchange, int secType, string destination, string fieldId)
        {
            InstrumentFieldDict instrumentFields;
            if (m_instrumentFields.TryGetValue(instrument, exchange, secType, destination, out instrumentFields))
            {
                instrumentFields.RemoveField(fieldId);
                //remove instrument if it got empty
                if (instrumentFields.Count == 0)
                    DeleteInstrument(instrument, exchange, secType, destination);
            }
        }

        /// <summary>
        /// Drops every entry locally, with no delete requests and no event.
        /// </summary>
        internal void Clear()
        {
            m_instrumentFields.Clear();
        }

        public void ApplySettings(string configName, ContributionSettings.SettingsRow settings, ContributionSettings.FailReactionRow failReaction)
        {
        }
    }

    /// <summary>
    /// A Dictionary whose single string key is built from four parts.
    /// </summary>
    [ComVisible(false)]
    class InstrumentsDict : Dictionary<string, InstrumentFieldDict>
    {
        #region Utility

        public bool TryGetValue(string instrument, string exchange, int secType, 
            string destination, out InstrumentFieldDict instrumentFields)
        {
            instrumentFields = null;
            string key = BuildKey(instrument, exchange, secType, destination);
            return this.TryGetValue(key, out instrumentFields);
            
        }

        /// <summary>
        /// Like Dictionary.Add, this throws ArgumentException when the key is already present,
        /// which is why the restore in PutFields removes the key first.
        /// </summary>
        public void Add(string instrument, string exchange, int secType, string destination,
            InstrumentFieldDict instrumentFields)
        {
            string key = BuildKey(instrument, exchange, secType, destination);
            this.Add(key, instrumentFields);
        }

        /// <summary>
        /// Instrument "A", exchange "B", secType 7 and destination "C" give "A-B-7-C". A null part
        /// adds an empty string.
        /// </summary>
        public static string BuildKey(string instrument, string exchange, int secType, string destination)
        {
            return instrument + "-" + exchange + "-" + secType + "-" + destination;
        }

        #endregion 
    }

    /// <summary>
    /// Outcome of one quote action. The parameterless constructor starts it as Unknown and
    /// unsuccessful.
    /// </summary>
    [ComVisible(false)]
    public class QuoteContributionResult
    {
        ContributionActionType m_actionType = ContributionActionType.Unknown;
        bool m_success = false;

        public ContributionActionType ActionType
        {
            get { return this.m_actionType; }
            set { this.m_actionType = value; }
        }
        public bool Success
        {
            get { return this.m_success; }
            set { this.m_success = value; }
        }

        public QuoteContributionResult(ContributionActionType actionType, bool success)
        {
            this.m_actionType = actionType;
            this.m_success = success;
        }

        public QuoteContributionResult()
            : this(ContributionActionType.Unknown, false)
        { }
    }

}
