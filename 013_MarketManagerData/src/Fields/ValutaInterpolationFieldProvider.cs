/*
 * Prices an instrument for a requested value date (valuta) in one of two ways: it copies a spot
 * instrument quoted for exactly that date, or it interpolates linearly between the two spot
 * instruments whose valuta dates bracket it. The abstract provider keeps state shared by all
 * instances in static fields: the XML interpolation settings, the valuta and exchange
 * dictionaries, the common key list and the PrognosisHandleValuta object that resolves valuta keys
 * to dates. Each provider also keeps its own list of spot instruments that became unavailable.
 * Each nested InterpolationRequestBase consumer asks the provider for a SpotInfo, subscribes to
 * that spot's fields, and on every field-cache change writes copied or interpolated prices plus
 * valuta fields under its own instrument. Valuta events and unavailability make it choose its spot
 * source again.
 */
namespace MarketManager.Data.Fields
{
    using MarketManager.Core;
    using MarketManager.Core.Xml;
    using MarketManager.Data;
    using MarketManager.Data.Xml.Schemes;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Subclasses supply the spot-instrument lookup (SpotInstruments) and the set of instruments
    /// with current data (CurrentInstruments); everything else about choosing and combining spots
    /// lives here.
    /// </summary>
    internal abstract class ValutaInterpolationFieldProvider : FieldProviderByInstrument
    {
        /// <summary>
        /// Valuta keys shared by every provider instance; the constructor fills it and checks
        /// Contains before each Add, so building more providers never duplicates an entry.
        /// </summary>
        internal static List<string> CommonValutaKeys = new List<string>();
        internal const string ProviderId = "ValutaInterpolation";
        private static string ValutaInterpolationDataFile = "ValutaInterpolation.xml";

        /// <summary>
        /// Field ids this provider writes for each request instrument; the four 105xxx ids get
        /// metadata in InitializeMetaData, and ValutaFieldId is written by FillValutaChangeObject
        /// and UpdateValues.
        /// </summary>
        internal const string ValutaFieldId = "141";
        internal const string IsInterpolatedFieldId = "105000";
        internal const string ValutaKeyFieldId = "105007";
        internal const string DaysToValutaFieldId = "105011";
        internal const string StartCalculationDateFieldId = "105012";

        /// <summary>
        /// Instance field, so the null check in the constructor always succeeds and every provider
        /// builds its own table.
        /// </summary>
        private ValutaToValutaInstrumentsDict valutaInstrumentsDict;
        internal static ValutaDict ValutasDict;
        internal static ExchangeDict ExchangeDict;
        /// <summary>
        /// Instruments noted by OnInstrumentAdded and dropped by OnInstrumentRemoved, without
        /// duplicates.
        /// </summary>
        private List<string> reqestedValutaInstruments = new List<string>();
        internal static ValutaInterpolation ValutaInterpolationData;
        private static bool isMetaDataInitialized = false;
        private List<string> requestInstruments = new List<string>();
        /// <summary>
        /// Spot instruments reported unavailable by any request of this provider;
        /// GetSpotInfoInternal and GetSpotInfoBetween skip them when choosing a spot source.
        /// </summary>
        internal List<string> BadSpotInstruments = new List<string>();
        /// <summary>
        /// Created by the first provider constructed, with that provider's context, and then shared
        /// by all later providers and every request they create.
        /// </summary>
        protected internal static PrognosisHandleValuta PrognosisHandleValuta;
        protected MarketManager.Data.DataContext context;

        /// <summary>
        /// The lock protecting requestInstruments in OnInstrumentAdded.
        /// </summary>
        internal readonly object currentInstrumentsLock = new object();
        private object lockObject = new object();

        public event EventHandler DayChanged;

        /// <summary>
        /// The static members are created only while still null. The XML settings, dictionaries and
        /// PrognosisHandleValuta are therefore built once for the whole process, and each later
        /// instance reuses them.
        /// </summary>
        public ValutaInterpolationFieldProvider(MarketManager.Data.DataContext context, FieldServer fieldServer)
            : base(fieldServer)
        {
            this.context = context;
            if (ValutaInterpolationFieldProvider.ValutaInterpolationData == null)
            {
                ValutaInterpolationFieldProvider.ValutaInterpolationData = new ValutaInterpolation();
                // Reads the interpolation settings file from the configured Xml directory into the
                // shared ValutaInterpolationData object.
                XmlSerializationHelper.LoadXmlFile(Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.Xml), ValutaInterpolationDataFile), ValutaInterpolationFieldProvider.ValutaInterpolationData, true);                
            }

            if (ValutasDict == null)
            {
                ValutasDict = new ValutaDict();
            }

            if (ExchangeDict == null)
            {
                ExchangeDict = new ExchangeDict();
            }
            if (valutaInstrumentsDict == null)
            {
                valutaInstrumentsDict = new ValutaToValutaInstrumentsDict();
            }

            if (PrognosisHandleValuta == null)
            {
                PrognosisHandleValuta = new PrognosisHandleValuta(context, this);
            }

            // Fixed keys appended after the table's keys, so CommonValutaKeys keeps the order:
            // table ValutaIds first, then these, then 51Y to 99Y.
            var tempParitets = new List<string>();
            tempParitets.AddRange(new[] { "30M", "6Y", "7Y", "8Y", "9Y", "10Y", "12Y", "15Y", "20Y", "25Y", "30Y", "40Y", "50Y" });             
            foreach (var vInstruments in valutaInstrumentsDict.ValutaToValutaInstrumentsTable)
            {
                foreach (var row in vInstruments.Value)
                {
                    // Each row's ValutaId is stored as text, so keys from the table and the
                    // literal keys below are compared as strings.
                    var vKey = row["ValutaId"].ToString();
                    if (!CommonValutaKeys.Contains(vKey))
                    {
                        CommonValutaKeys.Add(vKey);
                    }
                }
            }

            foreach (var item in tempParitets)
            {
                if (!CommonValutaKeys.Contains(item))
                {
                    CommonValutaKeys.Add(item);
                }
            }

            // Adds "51Y" through "99Y", 49 keys, skipping any already present.
            for (int i = 51; i <= 99; i++)
            {
                if (!CommonValutaKeys.Contains(i.ToString() + "Y"))
                {
                    CommonValutaKeys.Add(i.ToString() + "Y");
                }
            }
        }

        /// <summary>
        /// Linear interpolation by calendar days, with top as the earlier date and bottom as the
        /// later one. Example: top at day 0 with value 1.10, bottom at day 10 with value 1.20,
        /// request at day 3 gives koef 3/10 and the result 1.10 + 0.10 × 0.3 = 1.13.
        /// </summary>
        internal double Interpolation(DateTime dateTop, DateTime dateBottom, DateTime requestDate, double valueTop, double valueBottom)
        {
            double koef = 1;

            // A NaN value, or a date still at MinValue (not yet resolved), gives NaN rather than a
            // number built from a placeholder.
            if (double.IsNaN(valueTop) || double.IsNaN(valueBottom) || (dateTop.Equals(DateTime.MinValue) || dateBottom.Equals(DateTime.MinValue)))
            {
                return double.NaN;
            }            

            // Only the request date is cut to midnight; top and bottom are compared exactly as
            // passed, so they must already be whole dates to match.
            var rqDate = requestDate.Date;
            if (rqDate.Equals(dateTop))
            {
                return valueTop;
            }

            if (rqDate.Equals(dateBottom))
            {
                return valueBottom;
            }

            // When the request falls outside the range, before top or after bottom, koef stays 1
            // and the method returns valueBottom.
            if (rqDate > dateTop && rqDate < dateBottom)
            {
                TimeSpan ts = dateBottom - rqDate;
                TimeSpan ts1 = rqDate - dateTop;
                TimeSpan ts2 = dateBottom - dateTop;
                // Whole days are used, so a time of day on the request date does not shift the
                // weight.
                koef = (double)ts1.Days / (double)ts2.Days;
            }

            double result = ((valueBottom - valueTop) * koef) + valueTop;
            return result;
        }

        /// <summary>
        /// Same date-based result as the five-argument overload. The day counts are checked only
        /// for zero, which returns NaN; they take no part in the weight. This overload does not
        /// check for MinValue dates.
        /// </summary>
        internal double Interpolation(DateTime dateTop, DateTime dateBottom, DateTime requestDate, double valueTop, double valueBottom, int countDaysTop, int countDaysBottom, int countRequestDays)
        {
            double koef = 1;

            if (double.IsNaN(valueTop) || double.IsNaN(valueBottom) ||
                (countDaysTop == 0 || countDaysBottom == 0))
            {
                return double.NaN;
            }

            var rqDate = requestDate.Date;
            if (rqDate.Equals(dateTop))
            {
                return valueTop;
            }

            if (rqDate.Equals(dateBottom))
            {
                return valueBottom;
            }

            if (rqDate > dateTop && rqDate < dateBottom)
            {
                TimeSpan ts = dateBottom - rqDate;
                TimeSpan ts1 = rqDate - dateTop;
                TimeSpan ts2 = dateBottom - dateTop;
                koef = (double)ts1.Days / (double)ts2.Days;
            }

            double result = ((valueBottom - valueTop) * koef) + valueTop;
            return result;            
        }
        
        /// <summary>
        /// Returns null when the request has no valuta info yet, or when its relative valuta key is
        /// known but not yet resolved to a date.
        /// </summary>
        internal SpotInfo GetSpotInfo(InterpolationRequestBase request)
        {
            if (request.ValutaInfo == null)
            {
                return null;
            }

            // A relative request takes its concrete date from PrognosisHandleValuta. The date is
            // written back into request.ValutaInfo, so RequestDate changes as the key resolves.
            if (request.ValutaInfo.IsRelative && PrognosisHandleValuta.HandleValutaRequests.ContainsKey(request.ValutaInfo.ValutaKey))
            {
                if (PrognosisHandleValuta.HandleValutaRequests[request.ValutaInfo.ValutaKey].Valuta.Date != DateTime.MinValue)
                {
                    request.ValutaInfo.RequestDate = PrognosisHandleValuta.HandleValutaRequests[request.ValutaInfo.ValutaKey].Valuta.Date;
                }
                else
                {
                    return null;
                }
            }

            return GetSpotInfoInternal(request);
        }

        /// <summary>
        /// Scans the valuta entries in enumeration order and reports the first whose resolved date
        /// equals the request date, returning its key through exactValutaKey. Null entries are
        /// skipped.
        /// </summary>
        private static bool IsSpotExact(InterpolationRequestBase request, Dictionary<string, IHandleValutaRequest> handleValutaRequests, ref string exactValutaKey)
        {
            int index = -1;
            bool isExact = false;
            foreach (var item in handleValutaRequests)
            {
                index++;

                if (item.Value != null)
                {
                    var vlt = item.Value.Valuta.Date;
                    if (request.RequestDate.Date.Equals(vlt.Date))
                    {
                        isExact = true;
                        exactValutaKey = item.Key;
                        break;
                    }
                }
            }
            return isExact;
        }

        /// <summary>
        /// An exact date match alone is not enough: there must also be a spot instrument for that
        /// key that is not marked bad. Otherwise the request falls back to interpolating between
        /// neighbours.
        /// </summary>
        private SpotInfo GetSpotInfoInternal(InterpolationRequestBase request)
        {
            var exactValutaKey = "";
            if (IsSpotExact(request, PrognosisHandleValuta.HandleValutaRequests, ref exactValutaKey))
            {
                var spotInstr = request.GetSpotInstrument(exactValutaKey);
                if (String.IsNullOrEmpty(spotInstr))
                {
                    return this.GetSpotInfoBetween(request);
                }

                if (BadSpotInstruments.Contains(spotInstr) || String.IsNullOrEmpty(spotInstr))
                {
                    return this.GetSpotInfoBetween(request);                    
                }
                else
                {
                    return new SpotInfoExact(this, exactValutaKey, spotInstr, request);
                }
            }
            else
            {
                return GetSpotInfoBetween(request);
            }            
        }

        /// <summary>
        /// Finds the first valuta entry on or after the request date (topIndex). It then searches
        /// back from topIndex-1 for the nearest usable earlier spot ("top") and forward from
        /// topIndex for the nearest usable later spot ("bottom"). Example: dates at indices 0:D+2,
        /// 1:D+7, 2:D+30 with request D+10 give topIndex 2, top key from index 1 and bottom key
        /// from index 2.
        /// </summary>
        private SpotInfoBetween GetSpotInfoBetween(InterpolationRequestBase request)
        {
            string spotInstrumentTop = "";
            string spotInstrumentBottom = "";
            string topValutaKey = "";
            string bottomValutaKey = "";
            
            int topIndex = -1;
            int index = -1;
            int k = 1;

            // The loop's position counter is used as an index into GetValutaInfoAtIndex, so the
            // dictionary's enumeration order and that index order must agree.
            foreach (var item in PrognosisHandleValuta.HandleValutaRequests)
            {
                index++;
                if (item.Value != null)
                {                    
                    var vlt = item.Value.Valuta.Date;
                    if (!vlt.Equals(DateTime.MinValue))
                    {
                        var finded = false;
                        // The forward search starts only from a resolved entry dated before the
                        // request. A request on or before every resolved date never sets topIndex,
                        // and the method returns null.
                        if (request.RequestDate.Date > vlt.Date)
                        {
                            for (int i = index + k; i < PrognosisHandleValuta.HandleValutaRequests.Count; i++)
                            {
                                // Entries still at MinValue never satisfy this test, so unresolved
                                // keys are passed over.
                                if (request.RequestDate.Date <= PrognosisHandleValuta.GetValutaInfoAtIndex(i).Valuta.Date)
                                {
                                    topIndex = i;
                                    finded = true;
                                    break;
                                }
                            }
                        }

                        if (finded)
                        {
                            break;
                        }
                    }                    
                }                
            }

            if (topIndex == -1)
            {
                return null;
            }

            if ((topIndex - 1) > -1)
            {
                for (int i = topIndex - 1; i >= 0; i--)
                {
                    // Walks backward to the nearest earlier key whose spot instrument exists and
                    // is not bad. If none qualifies, both values end empty and the method returns
                    // null.
                    spotInstrumentTop = request.GetSpotInstrument(PrognosisHandleValuta.GetValutaInfoAtIndex(i).ValutaKey);
                    topValutaKey = PrognosisHandleValuta.GetValutaInfoAtIndex(i).ValutaKey;
                    if (!String.IsNullOrEmpty(spotInstrumentTop) && !BadSpotInstruments.Contains(spotInstrumentTop))
                    {
                        break;
                    }
                    else
                    {
                        spotInstrumentTop = "";
                        topValutaKey = "";
                    }                    
                }
            }            

            // The bottom search includes topIndex itself, so an entry dated exactly on or just
            // after the request can serve as the later spot.
            for (int i = topIndex; i < PrognosisHandleValuta.HandleValutaRequests.Count; i++)
            {
                spotInstrumentBottom = request.GetSpotInstrument(PrognosisHandleValuta.GetValutaInfoAtIndex(i).ValutaKey);
                bottomValutaKey = PrognosisHandleValuta.GetValutaInfoAtIndex(i).ValutaKey;
                if (!String.IsNullOrEmpty(spotInstrumentBottom) && !BadSpotInstruments.Contains(spotInstrumentBottom))
                {
                    break;
                }
                else
                {
                    spotInstrumentBottom = "";
                    bottomValutaKey = "";
                }
            }

            // Both sides are needed for interpolation; a one-sided bracket yields no SpotInfo, and
            // the request then writes only its valuta fields.
            if (String.IsNullOrEmpty(spotInstrumentTop) || String.IsNullOrEmpty(spotInstrumentBottom))
            {
                return null;
            }
            else
            {
                return new SpotInfoBetween(this, topValutaKey, bottomValutaKey, spotInstrumentTop, spotInstrumentBottom, request);
            }
        }

        /// <summary>
        /// The flag is static, so only the first provider instance registers the four fields under
        /// Id. Id is the same constant for every subclass, so the registration covers all of them.
        /// </summary>
        protected override void InitializeMetaData()
        {
            if (!ValutaInterpolationFieldProvider.isMetaDataInitialized)
            {
                List<FieldMetaData> list = new List<FieldMetaData>();

                list.Add(new FieldMetaData(ValutaInterpolationFieldProvider.ValutaKeyFieldId, "ValutaKey", "ValutaKey", AppUtils.Translations["ValutaKey"], FieldDataType.String));
                list.Add(new FieldMetaData(ValutaInterpolationFieldProvider.IsInterpolatedFieldId, "IsInterpolated", "IsInterpolated", AppUtils.Translations["is interpolated"], FieldDataType.String));
                list.Add(new FieldMetaData(ValutaInterpolationFieldProvider.DaysToValutaFieldId, "DaysToValuta", "DaysToValuta", AppUtils.Translations["DaysToValuta"], FieldDataType.Double));
                list.Add(new FieldMetaData(ValutaInterpolationFieldProvider.StartCalculationDateFieldId, "StartCalculationDate", "StartCalculationDate", AppUtils.Translations["StartCalculationDate"], FieldDataType.Date));
                this.FieldCache.MetaData.Add(this.Id, list);
                ValutaInterpolationFieldProvider.isMetaDataInitialized = true;
            }
        }

        /// <summary>
        /// Delegates to the subclass's CurrentInstruments; a null list means no current data.
        /// </summary>
        protected override bool HasCurrentData(string instrument)
        {
            return CurrentInstruments != null && CurrentInstruments.Contains(instrument);
        }

        internal abstract ISpotDict SpotInstruments
        {
            get;
            set;
        }

        internal abstract List<string> CurrentInstruments
        {
            get;
        }

        /// <summary>
        /// Records each instrument once, under lockObject.
        /// </summary>
        protected override void OnInstrumentAdded(MarketManager.Data.Fields.FieldProviderByInstrument.InstrumentRequest request)
        {
            lock (lockObject)
            {
                if (!this.requestInstruments.Contains(request.Instrument))
                {
                    this.requestInstruments.Add(request.Instrument);
                }
            }
        }

        /// <summary>
        /// A single Remove is enough because OnInstrumentAdded never stores an instrument twice.
        /// </summary>
        protected override void OnInstrumentRemoved(MarketManager.Data.Fields.FieldProviderByInstrument.InstrumentRequest request)
        {
            base.OnInstrumentRemoved(request);
            this.requestInstruments.Remove(request.Instrument);
        }

        public override string Id
        {
            get { return ProviderId; }
        }

        private void FieldCache_Changed(object sender, FieldCache.FieldCacheChangedEventArgs e)
        {
        }

        /// <summary>
        /// Raises DayChanged with empty arguments when anyone is subscribed.
        /// </summary>
        protected virtual void OnDayChanged()
        {
            if (this.DayChanged != null)
            {
                this.DayChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns the base class's fieldIds array itself. OnFieldCacheChanging uses it to pick the
        /// fields to interpolate.
        /// </summary>
        internal string[] SourceFieldIds
        {
            get
            {
                return this.fieldIds;
            }
        }

        /// <summary>
        /// Returns the days from today to the valuta date. Relative requests on a 360-day base use
        /// the 360-day count when it is non-negative; every other case uses calendar days. Example:
        /// a request date 45 days after today returns 45 and can be negative for past dates.
        /// </summary>
        public static int GetCountDays(RequestValutaInfo valuta, int interpolationBase)
        {
            if (valuta.IsRelative && interpolationBase == 360)
            {
                int countDays = valuta.GetCountDaysFor360DayYear(interpolationBase);
                if (countDays >= 0)
                {
                    return countDays;
                }
            }
            return (valuta.RequestDate - DateTime.Today).Days;
        }

        /// <summary>
        /// A field consumer for one requested instrument. It keeps a SpotInfo describing where its
        /// prices come from, subscribes to that spot's source fields and republishes them, copied
        /// or interpolated, under its own instrument id.
        /// </summary>
        abstract internal class InterpolationRequestBase : FieldsConsumer
        {
            protected readonly MarketManager.Data.DataContext context;

            private object lockObject = new object();
            private string requestInstrument = "";
            private RequestValutaInfo valutaInfo;
            /// <summary>
            /// The day-count base passed to GetCountDays; only the value 360 takes the
            /// relative-valuta path there.
            /// </summary>
            protected int interpolationBase = 365;
            protected ValutaInterpolationFieldProvider provider;
            protected bool isRelativeRequest;
            protected bool isInterpolated;
            private string exchange = "";

            /// <summary>
            /// Source ids read from the spot instruments. Subclasses may change them; the private
            /// output ids below keep these same defaults.
            /// </summary>
            protected internal string SourceAskFieldId = "28";
            protected internal string SourceBidFieldId = "30";
            protected internal string SourceLastFieldId = "80";
            protected internal string SourcePrevDayCloseFieldId = "122";
            protected internal string SourceDateFieldId = "25";
            protected internal string SourceTimeFieldId = "26";
            protected internal string SourceValutaFieldId = "141";

            private  string AskFieldId = "28";
            private  string BidFieldId = "30";
            private  string LastFieldId = "80";
            private  string PrevDayCloseFieldId = "122";
            private  string DateFieldId = "25";
            private  string TimeFieldId = "26";
            private  string ValutaFieldId = "141";
            
            protected SpotInfo spotInfo;
            private string underlying;
            private bool useDefaultExchangePool;

            /// <summary>
            /// Order matters here. The request checks in with PrognosisHandleValuta and subscribes
            /// to its events, then runs InitRequest, then SetSpotInfo. SetSpotInfo reads
            /// ValutaInfo.ValutaKey without a null check, so InitRequest must assign ValutaInfo.
            /// InitRequest runs from this base constructor, before the subclass constructor body.
            /// </summary>
            protected InterpolationRequestBase(MarketManager.Data.DataContext context, ValutaInterpolationFieldProvider interpolationProvider, string requestInstrument)
                : base(context, interpolationProvider.FieldServer, false, true)
            {
                this.context = context;
                this.provider = interpolationProvider;

                this.requestInstrument = requestInstrument;                

                PrognosisHandleValuta.CheckInInterpolationRequest();
                PrognosisHandleValuta.ValutaValueChanged += PrognosisHandleValuta_ValutaValueChanged;
                PrognosisHandleValuta.ValutaRequestCompleted += PrognosisHandleValuta_ValutaValueChanged1;

                InitRequest();
                SetSpotInfo();
            }

            protected abstract void InitRequest();

            public DateTime RequestDate
            {
                get
                {
                    return valutaInfo.RequestDate;
                }
            }

            public string ProviderId
            {
                get
                {
                    return this.provider.Id;
                }
            }

            public string RequestExchange
            {
                get
                {
                    return this.exchange;
                }
                set
                {
                    this.exchange = value;
                }
            }

            public string Underlying
            {
                get
                {
                    return this.underlying;
                }
                set
                {
                    this.underlying = value;
                }
            }

            public string Instrument
            {
                get
                {
                    return this.requestInstrument;
                }
            }

            public RequestValutaInfo ValutaInfo
            {
                get
                {
                    return valutaInfo;
                }
                set
                {
                    valutaInfo = value;
                }
            }

            public SpotInfo SpotInfo
            {
                get
                {
                    return spotInfo;
                }
            }

            public bool UseDefaultExchangePool
            {
                get
                {
                    return useDefaultExchangePool;
                }
                set
                {
                    useDefaultExchangePool = value;
                }
            }

            /// <summary>
            /// Runs on each field-cache change batch. Entries arriving for the spot instrument(s)
            /// become changes under this request's instrument, so the batch's result list for this
            /// instrument is created if missing.
            /// </summary>
            protected override void OnFieldCacheChanging(object sender, FieldCache.FieldCacheChangedEventArgs e)
            {
                base.OnFieldCacheChanging(sender, e);

                FieldList result;
                if (!e.Fields.TryGetValue(this.Instrument, out result))
                {
                    result = new FieldList();
                    e.Fields.Add(this.Instrument, result);
                }

                DateTime bottomDate = DateTime.MinValue;

                DateTime topDate = DateTime.MinValue;

                List<FieldCache.FieldCacheChange> changes = new List<FieldCache.FieldCacheChange>();

                // Exact spot: the six source fields in this batch are copied one to one, keeping
                // value, quality, mode and digits, and IsInterpolated is set to the translated
                // "no" text.
                if (this.spotInfo is SpotInfoExact)
                {
                    SpotInfoExact si = this.spotInfo as SpotInfoExact;
                    FieldList fl = null;
                    e.Fields.TryGetValue(si.SpotInstrument, out fl);
                    // If the exact spot has nothing in this batch, the method returns before
                    // writing anything, including the valuta fields and the pending-recap removal.
                    if (fl == null)
                    {
                        return;
                    }

                    foreach (Field f in fl)
                    {
                        if (f.MetaData.Id == this.SourceAskFieldId)
                        {
                            changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, this.AskFieldId, f.Value, f.Quality, f.Mode, f.Digits));
                        }
                        else if (f.MetaData.Id == this.SourceBidFieldId)
                        {
                            changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, this.BidFieldId, f.Value, f.Quality, f.Mode, f.Digits));
                        }
                        else if (f.MetaData.Id == this.SourceLastFieldId)
                        {
                            changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, this.LastFieldId, f.Value, f.Quality, f.Mode, f.Digits));
                        }
                        else if (f.MetaData.Id == this.SourcePrevDayCloseFieldId)
                        {
                            changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, this.PrevDayCloseFieldId, f.Value, f.Quality, f.Mode, f.Digits));
                        }
                        else if (f.MetaData.Id == this.SourceDateFieldId)
                        {
                            changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, this.DateFieldId, f.Value, f.Quality, f.Mode, f.Digits));
                        }
                        else if (f.MetaData.Id == this.SourceTimeFieldId)
                        {
                            changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, this.TimeFieldId, f.Value, f.Quality, f.Mode, f.Digits));
                        }                      
                    }

                    changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, ValutaInterpolationFieldProvider.IsInterpolatedFieldId, AppUtils.Translations["UNIVERSAL.nein"], Field.DataQuality.Unknown, Field.DataMode.Pull));
                }
                else if (this.spotInfo is SpotInfoBetween)
                {
                    SpotInfoBetween spotInfo = this.spotInfo as SpotInfoBetween;

                    // Dates for the two bracketing keys, used as the interpolation end points; top
                    // is the earlier date.
                    topDate = ValutaInterpolationFieldProvider.PrognosisHandleValuta.GetValutaInfoAtKey(spotInfo.SpotValutaKeyTop).Valuta.Date;

                    bottomDate = ValutaInterpolationFieldProvider.PrognosisHandleValuta.GetValutaInfoAtKey(spotInfo.SpotValutaKeyBottom).Valuta.Date;

                    FieldList fieldsTop;

                    FieldList fieldsBottom;

                    e.Fields.TryGetValue(spotInfo.SpotInstrumentTop, out fieldsTop);

                    e.Fields.TryGetValue(spotInfo.SpotInstrumentBottom, out fieldsBottom);

                    List<string> instrFields = new List<string>();

                    // The batch is skipped only when neither spot changed. If one spot changed,
                    // its fields are still interpolated using the other's cached value.
                    if (fieldsTop == null && fieldsBottom == null)
                    {
                        return;
                    }

                    if (fieldsTop != null)
                    {
                        // A field is interpolated only if it is one of the provider's source field
                        // ids, arrived in this batch for a spot, and the cached value holds a
                        // double. instrFields keeps each id once across both spots.
                        foreach (string fldTest in provider.SourceFieldIds)
                        {
                            if (fieldsTop.Contains(fldTest))
                            {
                                if (provider.FieldServer.FieldCache[spotInfo.SpotInstrumentTop, fldTest] != null)
                                {
                                    if (provider.FieldServer.FieldCache[spotInfo.SpotInstrumentTop, fldTest].IsDoubleValue)
                                    {
                                        if (!instrFields.Contains(fldTest))
                                        {
                                            instrFields.Add(fldTest);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (fieldsBottom != null)
                    {
                        foreach (string fldTest in provider.SourceFieldIds)
                        {
                            if (fieldsBottom.Contains(fldTest))
                            {
                                if (provider.FieldServer.FieldCache[spotInfo.SpotInstrumentBottom, fldTest] != null)
                                {
                                    if (provider.FieldServer.FieldCache[spotInfo.SpotInstrumentBottom, fldTest].IsDoubleValue)
                                    {
                                        if (!instrFields.Contains(fldTest))
                                        {
                                            instrFields.Add(fldTest);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    foreach (string fldTest in instrFields)
                    {
                        Field fTop = provider.FieldServer.FieldCache[spotInfo.SpotInstrumentTop, fldTest];
                        Field fBottom = provider.FieldServer.FieldCache[spotInfo.SpotInstrumentBottom, fldTest];

                        double valueTop = fTop.DoubleValue;
                        double valueBottom = fBottom.DoubleValue;

                        // Skipped when either side is NaN, so a missing quote leaves the previous
                        // interpolated value in place.
                        if (!(double.IsNaN(valueTop) || double.IsNaN(valueBottom)))
                        {
                            Field.DataQuality quality = Field.DataQuality.Unknown;

                            Field.DataMode mode = Field.DataMode.Pull;

                            double inter = provider.Interpolation(topDate, bottomDate, this.RequestDate, valueTop, valueBottom);

                            // The interpolated value is written under the source id and, below,
                            // under the matching output id.
                            changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, fldTest, inter, quality, mode));

                            if (fldTest == this.SourceAskFieldId)
                            {
                                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, this.AskFieldId, inter, quality, mode));
                            }
                            else if (fldTest == this.SourceBidFieldId)
                            {
                                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, this.BidFieldId, inter, quality, mode));
                            }
                            else if (fldTest == this.SourceLastFieldId)
                            {
                                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, this.LastFieldId, inter, quality, mode));
                            }
                            else if (fldTest == this.SourcePrevDayCloseFieldId)
                            {
                                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, this.PrevDayCloseFieldId, inter, quality, mode));
                            }
                            else if (fldTest == this.SourceDateFieldId)
                            {
                                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, this.DateFieldId, inter, quality, mode));
                            }
                            else if (fldTest == this.SourceTimeFieldId)
                            {
                                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, this.TimeFieldId, inter, quality, mode));
                            }
                        }
                    }
                }

                // The valuta fields are appended to every batch so days-to-valuta and the key stay
                // current.
                this.FillValutaChangeObject(ref changes);

                foreach (FieldCache.FieldCacheChange fc in changes.ToArray())
                {
                    // Each change's cache field is added to the result list for this instrument.
                    result.Add(this.FieldServer.FieldCache[fc.Instrument, fc.FieldId]);
                }

                this.provider.FieldCache.Add(changes, FieldCache.FieldCacheChangeType.Update);
                // The first computed update satisfies any recap waiting for this instrument.
                this.RemovePendingRecap();
            }

            /// <summary>
            /// Adds four changes: the translated valuta key, today as the start date, days to
            /// valuta, and the request date cut to midnight. Days to valuta is 0 when the request
            /// date lies before today; otherwise it comes from GetCountDays, cast to uint.
            /// </summary>
            private void FillValutaChangeObject(ref List<FieldCache.FieldCacheChange> changes)
            {
                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, ValutaKeyFieldId, TranslateValutaKey(this.ValutaInfo.ValutaKey), Field.DataQuality.Unknown, Field.DataMode.Pull));
                DateTime dtRequest = this.ValutaInfo.RequestDate;
                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, StartCalculationDateFieldId, DateTime.Today, Field.DataQuality.Unknown, Field.DataMode.Pull));
                uint daysToValuta = 0;
                if ((dtRequest - DateTime.Today).TotalDays < 0)
                {
                    daysToValuta = 0;
                }
                else
                {
                    daysToValuta = (uint)ValutaInterpolationFieldProvider.GetCountDays(this.ValutaInfo, this.interpolationBase);
                }

                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, DaysToValutaFieldId, daysToValuta, Field.DataQuality.Unknown, Field.DataMode.Pull));
                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, ValutaFieldId, valutaInfo.RequestDate.Date, Field.DataQuality.Unknown, Field.DataMode.Pull));
            }

            /// <summary>
            /// A recap arriving for the source fields also clears this instrument's pending recap.
            /// </summary>
            protected override void OnRecapReceived()
            {
                base.OnRecapReceived();
                this.RemovePendingRecap();
            }

            /// <summary>
            /// Only InstrumentUnavailable is handled: the affected spots are marked bad, then the
            /// spot source is chosen again, which skips them.
            /// </summary>
            protected override void OnAvailabilityChanged(AvailabilityChangedReason reason, Dictionary<string, FieldList> unavailableFields)
            {
                base.OnAvailabilityChanged(reason, unavailableFields);

                switch (reason)
                {
                    case FieldsConsumer.AvailabilityChangedReason.InstrumentUnavailable:
                        this.ProcessInstrumentUnavailable(unavailableFields);
                        this.SetSpotInfo();
                        break;
                }
            }

            private void ProcessInstrumentUnavailable(Dictionary<string, FieldList> unavailableFields)
            {
                //Вполне может быть тут ситуация при которой биржа не осильно котирует выбранный инструмент и придется искать другой,
                //но для начала добавим инструмент в список плохих
                foreach (KeyValuePair<string, FieldList> item in unavailableFields)
                {
                    // The list belongs to the provider, so an instrument marked bad here is also
                    // avoided by every other request of the same provider.
                    if (!this.provider.BadSpotInstruments.Contains(item.Key))
                    {
                        this.provider.BadSpotInstruments.Add(item.Key);
                    }
                }
            }

            /// <summary>
            /// Checks out of PrognosisHandleValuta, releases the spot instruments held through
            /// FieldServer, disposes the SpotInfo and unsubscribes. Setting provider to null
            /// afterwards turns RemovePendingRecap into a no-op.
            /// </summary>
            public void Dispose()
            {
                base.Dispose();
                PrognosisHandleValuta.CheckOutInterpolationRequest();
                if (this.spotInfo != null)
                {
                    if (this.provider != null)
                    {
                        if (this.spotInfo is SpotInfoExact)
                        {
                            this.provider.FieldServer.Release(this, (this.spotInfo as SpotInfoExact).SpotInstrument);
                        }
                        else if (this.spotInfo is SpotInfoBetween)
                        {
                            this.provider.FieldServer.Release(this, (this.spotInfo as SpotInfoBetween).SpotInstrumentTop);

                            this.provider.FieldServer.Release(this, (this.spotInfo as SpotInfoBetween).SpotInstrumentBottom);
                        }
                    }

                    this.spotInfo.Dispose();
                }

                if (this.provider != null)
                {
                    PrognosisHandleValuta.ValutaValueChanged -= PrognosisHandleValuta_ValutaValueChanged;
                    PrognosisHandleValuta.ValutaRequestCompleted -= PrognosisHandleValuta_ValutaValueChanged1;
                    provider = null;
                }
            }

            /// <summary>
            /// A change in valuta values may move the request date or the bracketing keys, so the
            /// spot source is chosen again.
            /// </summary>
            private void PrognosisHandleValuta_ValutaValueChanged(object sender, EventArgs e)
            {
                this.SetSpotInfo();
            }

            /// <summary>
            /// A completed valuta request can resolve a date that was still MinValue, so the spot
            /// source is chosen again as well.
            /// </summary>
            private void PrognosisHandleValuta_ValutaValueChanged1(object sender, EventArgs e)
            {
                this.SetSpotInfo();
            }

            /// <summary>
            /// Looks up the spot for one valuta key by this request's Underlying and
            /// RequestExchange; subclasses may override the lookup.
            /// </summary>
            internal virtual string GetSpotInstrument(string exactValutaKey)
            {
                return provider.SpotInstruments.GetSpotInstrument(this.Underlying, this.RequestExchange, exactValutaKey);
            }

            /// <summary>
            /// Replaces the SpotInfo only when the newly computed one differs, and then
            /// resubscribes to its fields. If nothing new is to be awaited, the pending recap is
            /// cleared. A null result disposes the old SpotInfo and leaves spotInfo null, so no
            /// source fields are requested.
            /// </summary>
            protected virtual void SetSpotInfo()
            {
                SpotInfo temp = provider.GetSpotInfo(this);
                if (this.spotInfo != null && !this.spotInfo.Equals(temp))
                {
                    this.spotInfo.Dispose();
                    this.spotInfo = null;
                    this.spotInfo = temp;
                    this.RequestSpotFields();
                }
                else if (temp != null && this.spotInfo == null)
                {
                    this.spotInfo = temp;
                    this.RequestSpotFields();
                }
                else
                {
                    this.RemovePendingRecap();
                }

                //Здесь мы послылаем значения в поля, нам все-равно интерполированный инструмент или нет, надо обновить значение.
                List<FieldCache.FieldCacheChange> changes = new List<FieldCache.FieldCacheChange>();
                this.FillValutaChangeObject(ref changes);

                this.provider.FieldCache.Add(changes, FieldCache.FieldCacheChangeType.Update);
            }

            /// <summary>
            /// An exact spot subscribes one instrument and a between spot subscribes two; with no
            /// SpotInfo nothing is requested.
            /// </summary>
            private void RequestSpotFields()
            {
                if (this.spotInfo is SpotInfoExact)
                {
                    SpotInfoExact s = this.spotInfo as SpotInfoExact;
                    this.RequestSourceFields(s.SpotInstrument);
                }
                else if (this.spotInfo is SpotInfoBetween)
                {
                    SpotInfoBetween s = this.spotInfo as SpotInfoBetween;
                    this.RequestSourceFields(s.SpotInstrumentTop, s.SpotInstrumentBottom);
                }
            }

            /// <summary>
            /// Clears earlier subscriptions first, so switching spot sources drops the old
            /// instruments. It then adds the six source fields per instrument in one batch between
            /// SuspendAddRemove and ResumeAddRemove, which must stay paired.
            /// </summary>
            protected virtual void RequestSourceFields(params string[] instruments)
            {
                this.Clear();

                this.SuspendAddRemove();

                List<Field> list = new List<Field>();
                foreach (string itm in instruments)
                {
                    list.Add(this.provider.FieldCache[itm, this.SourceAskFieldId]);
                    list.Add(this.provider.FieldCache[itm, this.SourceBidFieldId]);
                    list.Add(this.provider.FieldCache[itm, this.SourceLastFieldId]);
                    list.Add(this.provider.FieldCache[itm, this.SourcePrevDayCloseFieldId]);
                    list.Add(this.provider.FieldCache[itm, this.SourceDateFieldId]);
                    list.Add(this.provider.FieldCache[itm, this.SourceTimeFieldId]);
                }
                if (list.Count > 0)
                {
                    this.Add(list);
                }

                this.ResumeAddRemove();
            }

            /// <summary>
            /// Lets subclasses publish values they computed themselves. Note the mapping: the
            /// valuta parameter goes to StartCalculationDate and valutaValue goes to the Valuta
            /// field.
            /// </summary>
            protected void UpdateValues(double askValue, double bidValue, double lastValue, int askDigits, int bidDigits, int lastDigits, Field.DataQuality askQuality, Field.DataQuality bidQuality, Field.DataQuality lastQuality, Field.DataMode askMode, Field.DataMode bidMode, Field.DataMode lastMode,
        DateTime dateValue, Field.DataQuality dateQuality, Field.DataMode dateMode, DateTime timeValue, Field.DataQuality timeQuality, Field.DataMode timeMode, DateTime valutaValue, uint daysToCalculation, DateTime valuta, string isInterpolated)
            {
                List<FieldCache.FieldCacheChange> changes = new List<FieldCache.FieldCacheChange>();

                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, this.AskFieldId, askValue, askQuality, askMode, askDigits));
                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, this.BidFieldId, bidValue, bidQuality, bidMode, bidDigits));
                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, this.LastFieldId, lastValue, lastQuality, lastMode, lastDigits));
                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, this.DateFieldId, dateValue, dateQuality, dateMode));
                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, this.TimeFieldId, timeValue, timeQuality, timeMode));
                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, ValutaKeyFieldId, TranslateValutaKey(this.ValutaInfo.ValutaKey), Field.DataQuality.Unknown, Field.DataMode.Pull));

                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, DaysToValutaFieldId, daysToCalculation, Field.DataQuality.Unknown, Field.DataMode.Pull));

                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, StartCalculationDateFieldId, valuta, Field.DataQuality.Unknown, Field.DataMode.Pull));

                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, ValutaFieldId, valutaValue, Field.DataQuality.Unknown, Field.DataMode.Pull));

                changes.Add(new FieldCache.FieldCacheChange(this.requestInstrument, ValutaInterpolationFieldProvider.IsInterpolatedFieldId, isInterpolated, Field.DataQuality.Unknown, Field.DataMode.Pull));

                this.provider.FieldCache.Add(changes, FieldCache.FieldCacheChangeType.Update);
                this.RemovePendingRecap();
            }

            /// <summary>
            /// Removes the pending recap for this provider and instrument on the field server; it
            /// does nothing after Dispose has cleared provider.
            /// </summary>
            protected virtual void RemovePendingRecap()
            {
                if (this.provider != null)
                {
                    this.provider.fieldServer.PendingRecaps.Remove(this.provider, this.requestInstrument);
                }
            }

            /// <summary>
            /// Looks up "OUTRIGHT_" plus the key in the translations. If the result is exactly
            /// "OUTRIGHT_", it returns an empty string; any other text is returned as is.
            /// </summary>
            public static string TranslateValutaKey(string valutaKey)
            {
                string rez = AppUtils.Translations["OUTRIGHT_" + valutaKey];
                if (!rez.Equals("OUTRIGHT_"))
                {
                    return rez;
                }
                return "";
            }
        }
    }
}
