/*
 * Holds what a search returns. A shared base carries the id, query, paging numbers and metadata,
 * and a result class adds the instrument list, per-type counts and a FieldManager whose cache
 * entry is released on dispose; a separate data object describes one ED entry. A result is built
 * either from server data or from an error message alone. In the error form, the paging numbers
 * keep their int.MinValue marker and the data references stay null. Disposing a result removes its
 * FieldManager from the cache and drops the instrument list.
 */
using System;
using System.Collections.Generic;
using MarketManager.Data.Web.XmlInterface;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Data.Fields;

namespace MarketManager.Data.Search.SearchServer
{
    public class SearchRequestResult : SearchRequestResultBase, IDisposable
    {
        FieldManager fieldManager = null;
        List<string> instruments = null;
        /// <summary>
        /// Empty by default, so the first constructor and the error constructor still expose a
        /// usable dictionary; the second constructor replaces it with the caller's, which may be
        /// null.
        /// </summary>
        Dictionary<string, string> typeCount = new Dictionary<string,string>();

        public SearchRequestResult(string id, List<string> instruments, Dictionary<string, Web.XmlInterface.SearchMetadataEntries> metadata, int count, int offset, int total, string query, FieldManager fieldManager) :
            base(id, metadata, count, offset, total, query)
        {
            this.instruments = instruments;
            this.fieldManager = fieldManager;
        }

        public SearchRequestResult(string id, List<string> instruments, Dictionary<string, Web.XmlInterface.SearchMetadataEntries> metadata, int count, int offset, int total, string query, FieldManager fieldManager, Dictionary<string, string> typeCount)
            :base(id, metadata, count, offset, total, query)
        {
            this.instruments = instruments;
            this.fieldManager = fieldManager;
            this.typeCount = typeCount;
        }

        /// <summary>
        /// Error form: instruments and fieldManager stay null, TypeCount stays empty, and the base
        /// keeps Count, Offset and Total at int.MinValue.
        /// </summary>
        public SearchRequestResult(string errorMessage) :
            base(errorMessage)
        {

        }

        public List<string> Instruments
        {
            get { return instruments; }
        }

        public Dictionary<string, string> TypeCount
        {
            get { return typeCount; }
        }
        
        #region IDisposable Members

        /// <summary>
        /// Each reference is checked before it is cleared, so a second call finds both null and
        /// does nothing; after disposal Instruments returns null.
        /// </summary>
        public void Dispose()
        {
            if (this.fieldManager != null)
            {
                this.fieldManager.RemoveFromCache();
                this.fieldManager = null;
            }
            if (this.instruments != null)
            {
                this.instruments = null;
            }
        }

        #endregion
    }

    public abstract class SearchRequestResultBase : IDisposable
    {
        protected Dictionary<string, Web.XmlInterface.SearchMetadataEntries> metadata;
        protected string id;
        /// <summary>
        /// int.MinValue stays in place when the error constructor is used, which sets an error
        /// result apart from a real count of zero.
        /// </summary>
        protected int count = int.MinValue;
        protected int offset = int.MinValue;
        protected int total = int.MinValue;
        protected string query;
        /// <summary>
        /// Set only by the error constructor; null for a result built from server data.
        /// </summary>
        protected string errorMessage;

        public SearchRequestResultBase(string id, Dictionary<string, Web.XmlInterface.SearchMetadataEntries> metadata, int count, int offset, int total, string query)
        {
            this.id = id;
            this.metadata = metadata;
            this.count = count;
            this.offset = offset;
            this.total = total;
            this.query = query;
        }

        public SearchRequestResultBase(string errorMessage)
        {
            this.errorMessage = errorMessage;
        }

        public string ErrorMessage
        {
            get { return this.errorMessage; }
        }

        public string Id
        {
            get { return this.id; }
        }

        public Dictionary<string, Web.XmlInterface.SearchMetadataEntries> Metadata
        {
            get { return this.metadata; }
        }
        
        public string Query
        {
            get { return this.query; }
        }

        public int Count
        {
            get { return this.count; }
        }

        public int Offset
        {
            get { return this.offset; }
        }

        public int Total
        {
            get { return this.total; }
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (this.metadata != null)
            {
                this.metadata = null;
            }
        }

        #endregion
    }

    /// <summary>
    /// One ED entry in finder form. The constructor sets the release identifiers, texts and dates,
    /// while week day, country, flag and event text are filled in later through setters and stay
    /// null until then.
    /// </summary>
    public class SearchRequestResultEDDataObject : Web.XmlInterface.GeneratedByXsd.IFinderElement
    {
        string eventCode;
        string realeaseUId;
        string releasedFor;
        string articleUrl;
        string[] attributes;
        private DateTime? releasedOn;
        private DateTime? modifyDate;
        private DateTime? previousDate;
        private string weekDay;
        private string country;
        private string countryFlag;
        private string eventText;

        public SearchRequestResultEDDataObject(string realeaseUId, string eventCode, string releasedFor, string articleUrl, string[] attributes, DateTime? releasedOn, DateTime? modifyDate, DateTime? previousDate)
        {
            this.realeaseUId = realeaseUId;
            this.eventCode = eventCode;
            this.releasedFor = releasedFor;
            this.articleUrl = articleUrl;
            this.attributes = attributes;
            this.releasedOn = releasedOn;
            this.modifyDate = modifyDate;
            this.previousDate = previousDate;
        }

        public string RealeaseUId
        {
            get { return this.realeaseUId; }
        }

        public string EventCode
        {
            get { return this.eventCode; }
        }

        public string ReleasedFor
        {
            get { return this.releasedFor; }
        }

        public string ArticleUrl
        {
            get { return this.articleUrl; }
        }
        
        public string[] Attributes
        {
            get { return this.attributes; }
        }
        
        /// <summary>
        /// Returns the stored nullable unchanged: null when no release time was given, otherwise
        /// the same date and time.
        /// </summary>
        public DateTime? ReleasedOn
        {
            get
            {
                if (releasedOn == null)
                    return null;
                else 
                    return releasedOn.Value;
            }
        }
             
        public DateTime? ModifyDate
        {
            get { return this.modifyDate; }
        }
        
        public DateTime? PreviousDate
        {
            get { return this.previousDate; }
        }
        
        public TimeSpan ReleasedOnTime
        {
            // Reads Value without a null check, so it throws InvalidOperationException when no
            // release time was given; check ReleasedOn first.
            get { return releasedOn.Value.TimeOfDay; }
        }


        public string WeekDay
        {
            get { return this.weekDay; }
            set { this.weekDay = value; }
        }
        
        public string Country
        {
            get { return this.country; }
            set { this.country = value; }
        }
        
        public string CountryFlag
        {
            get { return this.countryFlag; }
            set { this.countryFlag = value; }
        }
        
        public string EventText
        {
            get { return this.eventText; }
            set { this.eventText = value; }
        }
        
        /// <summary>
        /// Builds the instrument code by appending the fixed suffix to the release id, so "4711"
        /// becomes "4711.ED.MMF"; with no release id it returns an empty string rather than the
        /// bare suffix.
        /// </summary>
        public string Instrument
        {
            get
            {
                if (this.realeaseUId != null)
                {
                    return this.realeaseUId + ".ED.MMF";
                }

                return "";
            }
        }
    }
}
