/*
 * Models one block of an XmlInterface request. A subclass builds its RequestedBlock in
 * BeginCreateRequestedBlock and reports completion to the request object. Later, the response
 * block and any error are each stored once through internal setters. When enabled, a time-to-live
 * is parsed from the response's ttl value, which is a duration in a form such as P1DT2H30M.
 * SearchParameters<T> turns query, paging and sort values into block parameters. On response it
 * casts the block to T and, if T carries finder metadata, indexes that metadata by type.
 * TraceRawData writes the request, response and error as XML to the log.
 */
using MarketManager.Core;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace MarketManager.Data.Web.XmlInterface
{
    /// <summary>
    /// Base for per-block request parameters. Derived classes must supply
    /// BeginCreateRequestedBlock, and may override ResponseBlock, RequestBlockCount, Canceled,
    /// Cancel and CreateAdditionalParameters.
    /// </summary>
    public abstract class RequestParametersBase
    {
        private string id;
        /// <summary>
        /// Assigned only through the ResponseBlock setter, which refuses a second non-null
        /// assignment; derived classes read it directly, e.g. SearchParameters.Result.
        /// </summary>
        protected GeneratedByXsd.BlockType responseBlock;
        protected GeneratedByXsd.ErrorType error;

        /// <summary>
        /// readTimeToLive decides whether the ResponseBlock setter parses the block's ttl; only
        /// this overload can turn it on, the single-argument one passes false.
        /// </summary>
        protected RequestParametersBase(string id, bool readTimeToLive)
        {
            this.id = id;
            this.readTimeToLive = readTimeToLive;
        }
        protected RequestParametersBase(string id) : this(id, false) { }
        /// <summary>
        /// Null until a derived BeginCreateRequestedBlock assigns it, so RequestedBlock and
        /// TraceRawData may see null before then.
        /// </summary>
        protected GeneratedByXsd.RequestedBlockType requestedBlock = null;
        /// <summary>
        /// Created lazily by AddParameters, so it stays null when no additional parameters were
        /// added.
        /// </summary>
        protected List<RequestParametersBase> additionalParameters = null;

        private bool canceled = false;
        /// <summary>
        /// Guards only the write in Cancel; the Canceled getter reads the flag without taking this
        /// lock.
        /// </summary>
        protected object canceledLock = new object();

        /// <summary>
        /// The colons are quoted so they stay literal ':' instead of being replaced by the
        /// culture's time separator, e.g. 2020-01-02T03:04:05 regardless of culture.
        /// </summary>
        protected static string dateTimeFormatString = "yyyy-MM-ddTHH':'mm':'ss";
        protected static string dateFormatString = "yyyy-MM-dd";
        #region properties
        public string Id
        {
            get { return this.id; }
            // Internal setter lets the request machinery reassign the id after construction;
            // TraceRawData logs whatever value is current.
            internal set { this.id = value; }
        }

        public GeneratedByXsd.RequestedBlockType RequestedBlock
        {
            get { return this.requestedBlock; }
        }

        /// <summary>
        /// Implementations build requestedBlock and then call RegisterCreateRequestBlockCompleted
        /// on the passed request, as SearchParameters does.
        /// </summary>
        protected internal abstract void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase);

        internal virtual GeneratedByXsd.BlockType ResponseBlock
        {
            set
            {
                // Once a non-null block is stored, any further assignment throws; assigning null
                // while still unset leaves it unset, so a later real block is still accepted.
                if (this.responseBlock != null)
                {
                    throw new InvalidOperationException("ResponseBlock is already set.");
                }
                this.responseBlock = value;
                // TTL is read only when requested in the constructor and a block was actually
                // given; on parse failure timeToLive keeps its previous value (null initially) and
                // only a log line is written.
                if (this.readTimeToLive && this.responseBlock != null)
                {
                    TimeSpan timeToLive;
                    if (TryParseTimeSpan(this.responseBlock.ttl, out timeToLive))
                    {
                        this.timeToLive = timeToLive;
                    }
                    else
                    {
                        AppUtils.Logger.Info("RequestParametersBase: TimeToLive konnte nicht gelesen werden.");
                    }
                }
            }
            get { return this.responseBlock; }
        }

        /// <summary>
        /// Base always reports one block per parameters object; derived classes can override this.
        /// </summary>
        public virtual int RequestBlockCount
        {
            get { return requestBlockCount; }
        }

        private int requestBlockCount = 1;

        public GeneratedByXsd.ErrorType Error
        {
            get { return this.error; }
            internal set
            {
                // Same once-only rule as ResponseBlock: the first non-null error wins and later
                // assignments throw.
                if (error != null)
                {
                    throw new InvalidOperationException("Error is already set.");
                }
                this.error = value;
                if (this.error != null)
                {
                    // Logs key, description and level, printing "?" when the optional level has no
                    // value.
                    AppUtils.Logger.Info("RequestParametersBase: Folgender Fehler wurde vom XmlInterface zurückgegeben für Block '"
                        + this.error.key + "':" + this.error.description + ", Level: " + (this.error.level.HasValue ? this.error.level.Value.ToString() : "?") + ".");
                }
            }
        }

        public virtual bool Canceled
        {
            get { return canceled; }
        }

        /// <summary>
        /// Appends a nested parameters object, creating the list on first use; duplicates are not
        /// checked.
        /// </summary>
        protected void AddParameters(RequestParametersBase parameters)
        {
            if (this.additionalParameters == null)
            {
                this.additionalParameters = new List<RequestParametersBase>();
            }
            this.additionalParameters.Add(parameters);
        }

        /// <summary>
        /// Hook for derived classes; the base contributes no additional parameters and returns 0.
        /// </summary>
        protected internal virtual int CreateAdditionalParameters(IXmlInterfaceRequestBase request)
        {
            return 0;
        }

        #endregion properties

        /// <summary>
        /// Each flag selects a section; a null section writes a placeholder line instead of XML.
        /// Any exception is caught and logged, so tracing never fails the caller.
        /// </summary>
        public void TraceRawData(bool request, bool response, bool error)
        {
            try
            {
                using (MemoryStream mstream = new MemoryStream())
                {
                    using (StreamWriter sw = new StreamWriter(mstream))
                    {
                        // AutoFlush pushes each WriteLine into mstream immediately, which keeps
                        // the header text ordered before the XML that XmlSerializer writes
                        // straight into the same stream.
                        sw.AutoFlush = true;
                        sw.WriteLine("RequestParametersBase: RawData für: " + this.id);
                        if (request)
                        {
                            if (this.requestedBlock == null)
                            {
                                sw.WriteLine("RequestedBlock ist null.");
                            }
                            else
                            {
                                XmlSerializer serializer = new XmlSerializer(typeof(GeneratedByXsd.RequestedBlockType));
                                serializer.Serialize(mstream, this.requestedBlock);
                                mstream.Flush();
                                // Writes a line break after the serialized XML so the next section
                                // starts on its own line.
                                sw.WriteLine(string.Empty);
                            }
                        }
                        if (response)
                        {
                            if (this.responseBlock == null)
                            {
                                sw.WriteLine("ResponseBlock ist null.");
                            }
                            else
                            {
                                // Uses the runtime type so derived block types are serialized with
                                // all their members, not just BlockType's.
                                XmlSerializer serializer = new XmlSerializer(this.responseBlock.GetType());
                                serializer.Serialize(mstream, this.responseBlock);
                                mstream.Flush();
                                sw.WriteLine(string.Empty);
                            }
                        }
                        if (error)
                        {
                            if (this.error == null)
                            {
                                sw.WriteLine("Error ist null.");
                            }
                            else
                            {
                                XmlSerializer serializer = new XmlSerializer(typeof(GeneratedByXsd.ErrorType));
                                serializer.Serialize(mstream, this.error);
                            }
                        }
                    }
                    // ToArray is valid here even though the writer's dispose closed the stream;
                    // the collected bytes are decoded as UTF-8 into one log entry.
                    byte[] buffer = mstream.ToArray();
                    AppUtils.Logger.Info(Encoding.UTF8.GetString(buffer, 0, buffer.Length));
                }
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info("RequestParametersBase: Fehler in TraceRawData: " + e.Message);
            }
        }

        /// <summary>
        /// Convenience overload that traces all three sections.
        /// </summary>
        public void TraceRawData()
        {
            this.TraceRawData(true, true, true);
        }

        /// <summary>
        /// Sets the flag once under the lock; there is no way to clear it again.
        /// </summary>
        public virtual void Cancel()
        {
            lock (this.canceledLock)
            {
                if (!this.canceled)
                {
                    this.canceled = true;
                }
            }
        }

        #region TTL
        // von https://msdn.microsoft.com/en-us/library/system.xml.xmlconvert.totimespan(v=vs.110).aspx
        // Years, Months don't work jet.
        private static Regex timeSpanRegEx =
            new Regex(@"^(P((?<Years>\d+)Y)?((?<Months>\d+)M)?((?<Days>\d+)D)?)(T((?<Hours>\d+)H)?((?<Minutes>\d+)M)?((?<Seconds>\d+((.)?(\d)?(\d)?))S)?)$");

        private const string timeSpanRegExGroupDays = "Days";
        private const string timeSpanRegExGroupHours = "Hours";
        private const string timeSpanRegExGroupMinutes = "Minutes";
        private const string timeSpanRegExGroupSeconds = "Seconds";

        // timeSpan wird auf TimeSpan.MinValue gesetzt wenn Parsen nicht erfolgreich war.
        private static bool TryParseTimeSpan(string text, out TimeSpan timeSpan)
        {
            // MinValue is the documented result on failure; callers should rely on the bool return
            // instead.
            timeSpan = TimeSpan.MinValue;
            Match match = timeSpanRegEx.Match(text);
            if (match.Success)
            {
                int days;
                int hours;
                int minutes;
                int seconds;
                int milliSeconds;
                // Missing groups count as zero, so "PT5M" gives 0 days, 0 hours, 5 minutes.
                // Short-circuiting stops at the first group whose digits don't fit an int.
                if (GetValue(match, timeSpanRegExGroupDays, out days)
                    && GetValue(match, timeSpanRegExGroupHours, out hours)
                    && GetValue(match, timeSpanRegExGroupMinutes, out minutes)
                    && GetSeconds(match, out seconds, out milliSeconds))
                {
                    // Example: "P2DT3H4M5.25S" gives 2 days, 3 h, 4 min, 5 s and 250 ms.
                    timeSpan = new TimeSpan(days, hours, minutes, seconds, milliSeconds);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true with value 0 when the group did not match; returns false only when matched
        /// digits can't be parsed as int, e.g. an overflowing value.
        /// </summary>
        private static bool GetValue(Match match, string groupName, out int value)
        {
            value = 0;
            Group group = match.Groups[groupName];
            bool success = group.Success;
            if (success)
            {
                if (!int.TryParse(group.Value, out value))
                {
                    AppUtils.Logger.Info("RequestParametersBase: Ungültiger Wert '" + group.Value + "' in group '" + groupName + "'.");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Seconds may carry a fraction; it is parsed with invariant culture so '.' is the decimal
        /// point whatever the machine's locale.
        /// </summary>
        private static bool GetSeconds(Match match, out int seconds, out int milliSeconds)
        {
            string groupName = timeSpanRegExGroupSeconds;
            seconds = 0;
            milliSeconds = 0;
            Group group = match.Groups[groupName];
            bool success = group.Success;
            if (success)
            {
                float fseconds;
                if (float.TryParse(group.Value, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture.NumberFormat, out fseconds))
                {
                    seconds = (int)fseconds;
                    // Splits the fraction into whole milliseconds by truncation: 30.5 gives 30 s
                    // and 500 ms.
                    milliSeconds = (int)((fseconds - seconds) * 1000);
                }
                else
                {
                    AppUtils.Logger.Info("RequestParametersBase: Ungültiger Wert '" + group.Value + "' in group '" + groupName + "'.");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Stays null unless readTimeToLive was set and the response's ttl parsed successfully.
        /// </summary>
        private TimeSpan? timeToLive = null;
        private bool readTimeToLive = false;

        /// <summary>
        /// TimeToLive kann wenn PC-Uhrzeit, bzw. Zeitzone falsch eingestellt ist gelegentlich falsch sein.
        /// </summary>
        public TimeSpan? TimeToLive
        {
            get { return this.timeToLive; }
        }
        #endregion TTL
    }

    /// <summary>
    /// Parameters for a search-style block whose response is expected as type T; the block key
    /// defaults to T's type name.
    /// </summary>
    public class SearchParameters<T> : RequestParametersBase where T : class
    {
        private string query;
        private int offset;
        private int count;
        private string sortBy;
        private bool ascending;
        /// <summary>
        /// Exposed through AdditionalParameters, so callers can add entries before
        /// BeginCreateRequestedBlock appends them to the block.
        /// </summary>
        private List<GeneratedByXsd.RequestedBlockTypeParameter> additionalSearchParameters = new List<GeneratedByXsd.RequestedBlockTypeParameter>();
        /// <summary>
        /// When null or empty, BeginCreateRequestedBlock falls back to typeof(T).Name as the block
        /// key.
        /// </summary>
        private string service;
        private bool includeWeeklies = false;

        public SearchParameters(string id, string query, int offset, int count, string sortBy, bool ascending, string service, bool includeWeeklies = false)
            : base(id)
        {
            this.query = query;
            this.offset = offset;
            this.count = count;
            this.sortBy = sortBy;
            this.ascending = ascending;
            this.service = service;
            this.includeWeeklies = includeWeeklies;
        }

        public SearchParameters(string id, string query, int offset, int count, string sortBy, bool ascending, bool includeWeeklies = false)
            : this(id, query, offset, count, sortBy, ascending, null, includeWeeklies) { }

        /// <summary>
        /// Bare form: no query, offset and count 0, no sort, so the built block carries only
        /// offset=0 and count=0 plus any additional parameters.
        /// </summary>
        public SearchParameters(string id) : this(id, null, 0, 0, null, false, null, false) { }

        public string Query
        {
            get { return this.query; }
        }
        public int Offset
        {
            get { return this.offset; }
        }
        public int Count
        {
            get { return this.count; }
        }

        public string SortBy
        {
            get { return this.sortBy; }
        }
        public bool Ascending
        {
            get { return this.ascending; }
        }

        public List<GeneratedByXsd.RequestedBlockTypeParameter> AdditionalParameters
        {
            get { return this.additionalSearchParameters; }
        }

        public T Result
        {
            // Null both before a response arrives and when the received block is not a T.
            get { return this.responseBlock as T; }
        }

        /// <summary>
        /// Stays null until a response of a type implementing IFinderWithMetadata with a non-null
        /// Metadata array is set.
        /// </summary>
        private Dictionary<string, SearchMetadataEntries> metadata = null;

        public GeneratedByXsd.BlockType GetResponeBlock()
        {
            return this.ResponseBlock;
        }

        internal override GeneratedByXsd.BlockType ResponseBlock
        {
            set
            {
                // Base setter runs first, so the once-only rule and TTL parsing apply before
                // metadata is read from the new block.
                base.ResponseBlock = value;
                T result = this.Result;
                if (result != null && result is GeneratedByXsd.IFinderWithMetadata)
                {
                    GeneratedByXsd.FinderTypedMetaList[] metaArray = ((GeneratedByXsd.IFinderWithMetadata)result).Metadata;
                    if (metaArray != null)
                    {
                        this.metadata = new Dictionary<string, SearchMetadataEntries>();
                        foreach (GeneratedByXsd.FinderTypedMetaList m in metaArray)
                        {
                            SearchMetadataEntries entry;
                            // A list without elements still gets an empty entry, so every listed
                            // type is present as a key.
                            if (m.element != null)
                            {
                                entry = new SearchMetadataEntries(m);
                            }
                            else
                            {
                                entry = new SearchMetadataEntries();
                            }
                            // Keyed by the list's type; a second list with the same type makes
                            // Dictionary.Add throw, which escapes the setter after the block is
                            // already stored.
                            this.metadata.Add(m.type, entry);
                        }
                    }
                }
            }
            get { return base.ResponseBlock; }
        }

        public Dictionary<string, SearchMetadataEntries> Metadata
        {
            get { return this.metadata; }
        }

        protected internal override void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase)
        {
            GeneratedByXsd.RequestedBlockType requestedBlock = new MarketManager.Data.Web.XmlInterface.GeneratedByXsd.RequestedBlockType();
            // An explicit service name overrides the type-derived key, letting one response type
            // serve several services.
            if (!string.IsNullOrEmpty(this.service))
            {
                requestedBlock.key = this.service;
            }
            else
            {
                requestedBlock.key = typeof(T).Name;
            }
            requestedBlock.id = this.Id;
            string queryParameterName = "query";
            // These three search types expect the text under "searchstring"; every other T uses
            // "query".
            if (typeof(T) == typeof(MarketManager.Data.Web.XmlInterface.GeneratedByXsd.MSC_BasicSearch)
                || typeof(T) == typeof(MarketManager.Data.Web.XmlInterface.GeneratedByXsd.MSC_BasicQuoteSearch)
                || typeof(T) == typeof(MarketManager.Data.Web.XmlInterface.GeneratedByXsd.MSC_Chains))
            {
                queryParameterName = "searchstring";
            }
            List<GeneratedByXsd.RequestedBlockTypeParameter> parameter = new List<MarketManager.Data.Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter>();
            // Parameter order is query, includeWeeklies, offset, count, then sortBy and ascending,
            // then the caller's additional parameters.
            if (this.query != null)
            {
                parameter.Add(new MarketManager.Data.Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter(queryParameterName, this.query));
            }
            if (this.includeWeeklies)
            {
                parameter.Add(new MarketManager.Data.Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("includeWeeklies", "true"));
            }
            parameter.Add(new MarketManager.Data.Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("offset", this.offset.ToString()));
            parameter.Add(new MarketManager.Data.Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("count", this.count.ToString()));
            // ascending is sent only together with sortBy, since it means nothing without a sort
            // field.
            if (this.sortBy != null)
            {
                parameter.Add(new MarketManager.Data.Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("sortBy", this.sortBy));
                parameter.Add(new MarketManager.Data.Web.XmlInterface.GeneratedByXsd.RequestedBlockTypeParameter("ascending", this.ascending ? "true" : "false"));
            }
            parameter.AddRange(this.additionalSearchParameters);
            requestedBlock.parameter = parameter.ToArray();
            // Stored before registering completion, so the request sees a fully built
            // RequestedBlock when it is notified.
            this.requestedBlock = requestedBlock;
            xmlInterfaceRequestBase.RegisterCreateRequestBlockCompleted(this);
        }
    }
}
