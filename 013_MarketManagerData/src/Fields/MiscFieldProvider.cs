/*
 * Supplies derived per-instrument fields to the field server: news-recency fields built from the
 * last news date and time, and integer flag fields built from quotation flags. OnFieldAdded and
 * OnFieldRemoved keep at most one HasNewsRequest and one FlagFieldRequest per instrument string,
 * plus one shared ClockRequest that exists while any news field is requested. The clock's time is
 * what news age is measured against, and a clock recap or a change of the NEWS_TIME_IN_HOURS
 * setting makes every news request recompute. Flag-field tables are static and are built by
 * FlagFieldRequest.Initialize in the constructor; until that runs, IsFlagField returns false. Each
 * request subscribes to its source fields through FieldsConsumer, writes its derived values into
 * the field cache and clears its pending recaps once its own recap arrives.
 */
using MarketManager.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALSATO.MarketServer.MSASubscriber;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Field provider whose field ids are routed either to a per-instrument HasNewsRequest or to a
    /// per-instrument FlagFieldRequest; ids matching neither are ignored on add and on remove.
    /// </summary>
    internal class MiscFieldProvider : FieldProviderByField
    {
        public const string ProviderId = "MiscFieldProvider";
        /// <summary>
        /// Created when the first news field is added and disposed, then set back to null, once no
        /// HasNewsRequest remains. ActualTime, HasActualTime and DifferenceToActualTime all read
        /// through it.
        /// </summary>
        ClockRequest clockRequest;
        private DataContext context;
        /// <summary>
        /// Keyed by instrument. An entry is removed and disposed once none of its news field ids is
        /// still requested.
        /// </summary>
        private Dictionary<string, HasNewsRequest> hasNewsRequests = new Dictionary<string, HasNewsRequest>();
        /// <summary>
        /// Keyed by instrument. An entry is removed and disposed when its last requested flag field
        /// id is removed.
        /// </summary>
        private Dictionary<string, FlagFieldRequest> flagFieldRequests = new Dictionary<string, FlagFieldRequest>();

        public MiscFieldProvider(DataCore dataCore, FieldServer fieldServer) : base(fieldServer)
        {
            suspendedRequestProcessingSupported = true;
            context = dataCore.DataContext;
            // Rebuilds the static flag tables from the current permissions and configuration and
            // registers their metadata under this provider's Id. IsFlagField depends on these
            // tables.
            FlagFieldRequest.Initialize(this);
            // Unsubscribed again in Dispose.
            AppUtils.Settings.Changed += Settings_Changed;
        }

        public override string Id
        {
            get { return ProviderId; }
        }

        protected override void InitializeMetaData()
        {
            // Registers the three news fields here; the flag fields' metadata is added separately
            // inside FlagFieldRequest.Initialize.
            FieldCache.MetaData.Add(Id, HasNewsRequest.GetFieldMetaDatas());
        }

        protected override void OnFieldAdded(FieldRequest request)
        {
            try
            {
                // Lookup and creation share one lock, so two adds for the same instrument cannot
                // both miss the dictionary and both create a request.
                lock (cb)
                {
                    if (HasNewsRequest.IsHasNewsField(request.FieldId))
                    {
                        // The clock starts with the first news field of any instrument, because
                        // HasNews needs a current time to measure against.
                        if (clockRequest == null)
                        {
                            clockRequest = new ClockRequest(this.context, this);
                            clockRequest.OnRecapRecievedInternal += clockRequest_OnRecapRecievedInternal;
                        }

                        HasNewsRequest hasNewsRequest = null;
                        // Further news field ids of an instrument reuse its existing request. That
                        // request subscribes its source fields only for the first id.
                        if (!this.hasNewsRequests.TryGetValue(request.Instrument, out hasNewsRequest))
                        {
                            hasNewsRequest = new HasNewsRequest(this.context, request.Instrument, this);
                            if (hasNewsRequest != null)
                                this.hasNewsRequests.Add(request.Instrument, hasNewsRequest);
                        }

                        if (hasNewsRequest != null)
                            hasNewsRequest.AddRequestFieldId(request.FieldId);
                    }
                    else if (FlagFieldRequest.IsFlagField(request.FieldId))
                    {
                        FlagFieldRequest flagFieldRequest;
                        // One FlagFieldRequest per instrument serves all of that instrument's flag
                        // fields. Its constructor subscribes the source field and computes values
                        // immediately.
                        if (!this.flagFieldRequests.TryGetValue(request.Instrument, out flagFieldRequest))
                        {
                            flagFieldRequest = new FlagFieldRequest(this.context, request.Instrument, this);
                            this.flagFieldRequests.Add(request.Instrument, flagFieldRequest);
                        }
                        flagFieldRequest.Add(request.FieldId);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged at Info level and swallowed, so the caller gets no signal
                // that the field was not set up.
                AppUtils.Logger.Info($"Fehler in MiscFieldProvider.OnFieldAdded. Instrument: {request.Instrument} FieldId: {request.FieldId}.");
                AppUtils.Logger.Info($"Exception: {ex.ToString()}");
            }
        }

        /// <summary>
        /// Runs on every clock recap, so each news request recomputes HasNews against the fresh
        /// clock time.
        /// </summary>
        private void clockRequest_OnRecapRecievedInternal()
        {
            foreach (var hasNewsRequest in this.hasNewsRequests.Values)
            {
                hasNewsRequest.NewInitHasNewsField();
            }
        }

        protected override void OnFieldRemoved(FieldRequest request)
        {
            lock (cb)
            {
                if (HasNewsRequest.IsHasNewsField(request.FieldId))
                {
                    HasNewsRequest hasNewsRequest = null;

                    if (this.hasNewsRequests.TryGetValue(request.Instrument, out hasNewsRequest))
                    {
                        // RemoveRequestFieldId returns true once the request has no field ids
                        // left. By then it has stopped its timer and unsubscribed its sources, and
                        // only disposal and removal remain.
                        if (hasNewsRequest.RemoveRequestFieldId(request.FieldId))
                        {
                            hasNewsRequest.Dispose();
                            this.hasNewsRequests.Remove(request.Instrument);
                        }
                    }

                    // Checked after every news-field removal, even for an unknown instrument. The
                    // next news field added creates a new clock.
                    if (this.hasNewsRequests.Count == 0 && clockRequest != null)
                    {
                        clockRequest.Dispose();
                        clockRequest = null;
                    }
                }
                else if (FlagFieldRequest.IsFlagField(request.FieldId))
                {
                    FlagFieldRequest flagFieldRequest;
                    if (this.flagFieldRequests.TryGetValue(request.Instrument, out flagFieldRequest))
                    {
                        // The entry is dropped only if the id was actually present and was the
                        // last one. It leaves the dictionary before Dispose, which nulls the
                        // request's id list.
                        if (flagFieldRequest.Remove(request.FieldId) && flagFieldRequest.Count == 0)
                        {
                            this.flagFieldRequests.Remove(request.Instrument);
                            flagFieldRequest.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks the field server about the request object serving that instrument. An unknown field
        /// id, or no request for the instrument, gives false.
        /// </summary>
        protected internal override bool IsMsApiDependent(string instrument, string fieldId)
        {
            if (HasNewsRequest.IsHasNewsField(fieldId))
            {
                HasNewsRequest hasNewsRequest;
                if (this.hasNewsRequests.TryGetValue(instrument, out hasNewsRequest))
                    return this.FieldServer.IsMsApiDependent(hasNewsRequest);
                return false;
            }
            FlagFieldRequest flagFieldRequest;
            return FlagFieldRequest.IsFlagField(fieldId) && this.flagFieldRequests.TryGetValue(instrument, out flagFieldRequest) && this.FieldServer.IsMsApiDependent(flagFieldRequest);
        }

        /// <summary>
        /// Releases the clock's event handler and the clock itself, and the settings subscription,
        /// before the base disposal.
        /// </summary>
        public override void Dispose()
        {
            if (clockRequest != null)
            {
                clockRequest.OnRecapRecievedInternal -= clockRequest_OnRecapRecievedInternal;
                clockRequest.Dispose();
            }
            AppUtils.Settings.Changed -= Settings_Changed;
            base.Dispose();
        }

        /// <summary>
        /// Returns clock time minus the given time, so news older than the clock gives a positive
        /// span: with the clock at 10:30 and time 10:00 the result is 0:30:00. Throws when the
        /// clock has no value yet, which is why NewInitHasNewsField checks HasActualTime first.
        /// </summary>
        public TimeSpan DifferenceToActualTime(DateTime time)
        {
            if (this.clockRequest.ActualTime.HasValue)
                return clockRequest.ActualTime.Value.Subtract(time);
            else
                throw new NullReferenceException("Fehler in MiscFieldProvider: keine aktuelle Zeit vorhanden");
        }

        public DateTime? ActualTime
        {
            get
            {
                return clockRequest.ActualTime;
            }
        }

        public bool HasActualTime
        {
            get
            {
                return clockRequest.ActualTime.HasValue;
            }
        }

        /// <summary>
        /// A new window length affects every instrument's HasNews at once, so all requests
        /// recompute. Each one re-reads the hours value itself.
        /// </summary>
        private void Settings_Changed(object sender, Core.Settings.ChangedEventArgs e)
        {
            if (e.Key == "NEWS_TIME_IN_HOURS")
            {
                foreach (var hasNewsRequest in this.hasNewsRequests.Values)
                {
                    hasNewsRequest.NewInitHasNewsField();
                }
            }
        }

        /// <summary>
        /// Subscribes to one fixed clock instrument and field and caches its DateTime value as the
        /// provider's current time. It raises OnRecapRecievedInternal after each recap.
        /// </summary>
        internal class ClockRequest : FieldsConsumer
        {
            const string clockInstrument = "CLOCK.GALSATO";
            const string clockFieldId = "26";
            /// <summary>
            /// Null until a recap with a valid DateTime value, or a non-recap update, arrives.
            /// </summary>
            DateTime? actualTime;

            internal delegate void RecapRecievedHandler();
            internal event RecapRecievedHandler OnRecapRecievedInternal;


            public DateTime? ActualTime
            {
                get { return actualTime; }
            }


            public ClockRequest(DataContext context, MiscFieldProvider provider)
                : base(context, provider.FieldServer, false, true)
            {
                // Every subscription change in this file is bracketed by SuspendAddRemove and
                // ResumeAddRemove.
                SuspendAddRemove();
                Add(clockInstrument, clockFieldId);
                ResumeAddRemove();
            }

            protected override void OnFieldCacheChanging(object sender, FieldCache.FieldCacheChangedEventArgs e)
            {
                FieldList fl = null;
                // Recap-type changes are left to OnRecapReceived, which reads the value through
                // GetFields and checks that it is valid.
                if (e.Fields.TryGetValue(clockInstrument, out fl) && e.ChangeType != FieldCache.FieldCacheChangeType.Recap)
                    actualTime = fl.Find(clockFieldId).DateTimeValue;
            }

            protected override void OnRecapReceived()
            {
                base.OnRecapReceived();
                // Uses the first field returned for the clock instrument. If it is missing,
                // invalid or not a DateTime, the previous time is kept.
                var fields = GetFields(clockInstrument);
                if (fields != null && fields.Length > 0)
                {
                    Field field = fields[0];
                    if (field.HasValidValue && field.IsDateTimeValue)
                        actualTime = (field.DateTimeValue);
                }

                // Raised after actualTime is updated, so handlers that call NewInitHasNewsField
                // see the new time.
                if (OnRecapRecievedInternal != null)
                    OnRecapRecievedInternal();
            }

            public override void Dispose()
            {
                // Unsubscribes the clock field before the base disposal.
                SuspendAddRemove();
                Remove(clockInstrument, clockFieldId);
                ResumeAddRemove();
                base.Dispose();
            }
        }

        /// <summary>
        /// Per-instrument producer of integer flag fields. It watches one source field of the
        /// instrument; whenever that field changes it recomputes every configured flag field. The
        /// values come from the quotation-flag cache, and the source field's quality and mode are
        /// copied onto them.
        /// </summary>
        private class FlagFieldRequest : FieldsConsumer
        {
            /// <summary>
            /// Loaded once when the type is first used. IsConfigured decides which of the known
            /// field ids get a table entry at all.
            /// </summary>
            static MiscFieldProviderConfig config = MiscFieldProviderConfig.LoadConfigOrDefault();
            public const string FieldIdIsDzDerivative = "106201";
            public const string FieldIdIsDzUnderlying = "106202";
            public const string FieldIdIsGisUnderlying = "106205";
            public const string FieldIdHasDzResearch = "106209";
            /// <summary>
            /// Output field id mapped to the quotation flags passed together to the flag cache. The
            /// output is 1 when the cache reports them set and 0 otherwise, before
            /// UpdateUnderlyingValue adjusts it.
            /// </summary>
            static Dictionary<string, List<QuotationFlagCache.QuotationFlag>> flagsByField;
            /// <summary>
            /// Output field id mapped to other output field ids whose computed values are added up.
            /// Each source id must be a key of flagsByField, since the sum reads the values
            /// gathered in the same pass.
            /// </summary>
            static Dictionary<string, List<string>> fieldsByField;
            /// <summary>
            /// Lets UpdateUnderlyingValue turn each set underlying flag into a GisDerivativeType
            /// bit to combine with OR.
            /// </summary>
            static Dictionary<QuotationFlagCache.QuotationFlag, GisDerivativeType> gisDerivativeTypeByQuotationFlag;
            static List<FieldMetaData> metaData;
            /// <summary>
            /// Used as a set of every flag field id that has metadata. The values are null.
            /// </summary>
            static Dictionary<string, object> supportedFieldIds;

            FieldList fieldList = new FieldList();
            /// <summary>
            /// Requested field ids of this instrument. Set to null by Dispose, after which Add and
            /// Remove do nothing.
            /// </summary>
            List<string> fieldIds = new List<string>();
            MiscFieldProvider fieldProvider;
            /// <summary>
            /// Supplies the instrument and the quality and mode copied onto every derived field.
            /// Its changes are what trigger recomputation.
            /// </summary>
            Field sourceField;

            public FlagFieldRequest(DataContext context, string instrument, MiscFieldProvider fieldProvider)
                : base(context, fieldProvider.fieldServer, false, true)
            {
                this.fieldProvider = fieldProvider;
                this.sourceField = FieldServer.FieldCache[instrument, "2039"];
                // Computes the values into a list that is then discarded, so the cache fields hold
                // current values before the subscription starts.
                UpdateFields();
                // Subscribing the source field is what makes OnFieldCacheChanging and
                // OnRecapReceived run for this instrument.
                Add(this.sourceField);
            }

            public static FieldMetaData[] MetaData
            {
                get { return metaData.ToArray(); }
            }

            public int Count
            {
                get { return fieldIds.Count; }
            }

            private string Instrument
            {
                get
                {
                    if (sourceField != null)
                        return sourceField.Instrument;
                    return null;
                }
            }

            /// <summary>
            /// The order matters: metadata is built from the keys of both field maps, and the
            /// supported-id set is built from that metadata.
            /// </summary>
            public static void Initialize(MiscFieldProvider fieldProvider)
            {
                InitializeFlagsByField();
                InitializeFieldsByField();
                InitializeGisDerivativeTypeByQuotationFlag();
                InitializeMetaData(fieldProvider);
                InitializeSupportedFieldIds();
            }

            /// <summary>
            /// The research field gets an entry only with the DZ_Research permission and at least
            /// one DZ_InHouseOpinion permission, and then covers just the permitted opinion flags.
            /// </summary>
            private static void InitializeFlagsByField()
            {
                flagsByField = new Dictionary<string, List<QuotationFlagCache.QuotationFlag>>();
                AddFlagsByFieldIfConfigured(FieldIdIsDzDerivative, QuotationFlagCache.QuotationFlag.DZ_Warrant, QuotationFlagCache.QuotationFlag.DZ_Certificate);
                AddFlagsByFieldIfConfigured(FieldIdIsDzUnderlying, QuotationFlagCache.QuotationFlag.Underlying_DZ_Warrants, QuotationFlagCache.QuotationFlag.Underlying_DZ_Certificates, QuotationFlagCache.QuotationFlag.Underlying_DZ_LeverageProduct);
                if (DataCore.Permissions.Instance.IsPermissioned(DataCore.Permissions.PermissionableFunction.DZ_Research))
                {
                    List<QuotationFlagCache.QuotationFlag> quotationFlags = new List<QuotationFlagCache.QuotationFlag>();
                    if (DataCore.Permissions.Instance.IsPermissioned(DataCore.Permissions.PermissionableFunction.DZ_InHouseOpinion1)) { quotationFlags.Add(QuotationFlagCache.QuotationFlag.DZ_HasInHouseOpinion1); }
                    if (DataCore.Permissions.Instance.IsPermissioned(DataCore.Permissions.PermissionableFunction.DZ_InHouseOpinion2)) { quotationFlags.Add(QuotationFlagCache.QuotationFlag.DZ_HasInHouseOpinion2); }
                    if (DataCore.Permissions.Instance.IsPermissioned(DataCore.Permissions.PermissionableFunction.DZ_InHouseOpinion3)) { quotationFlags.Add(QuotationFlagCache.QuotationFlag.DZ_HasInHouseOpinion3); }
                    if (DataCore.Permissions.Instance.IsPermissioned(DataCore.Permissions.PermissionableFunction.DZ_InHouseOpinion4)) { quotationFlags.Add(QuotationFlagCache.QuotationFlag.DZ_HasInHouseOpinion4); }
                    if (quotationFlags.Any())
                        AddFlagsByFieldIfConfigured(FieldIdHasDzResearch, quotationFlags);
                }
            }

            private static void AddFlagsByFieldIfConfigured(string fieldId, params QuotationFlagCache.QuotationFlag[] quotationFlags)
            {
                AddFlagsByFieldIfConfigured(fieldId, new List<QuotationFlagCache.QuotationFlag>(quotationFlags));
            }

            private static void AddFlagsByFieldIfConfigured(string fieldId, List<QuotationFlagCache.QuotationFlag> quotaionList)
            {
                // Unconfigured field ids get no entry, so they have no metadata and IsFlagField
                // rejects them.
                if (config.IsConfigured(fieldId)) { flagsByField.Add(fieldId, quotaionList); }
            }

            /// <summary>
            /// FieldIdIsGisUnderlying needs the VrLogo permission and a configured id, and its
            /// value is the computed FieldIdIsDzUnderlying value.
            /// </summary>
            private static void InitializeFieldsByField()
            {
                fieldsByField = new Dictionary<string, List<string>>();
                if (DataCore.Permissions.Instance.IsPermissioned(DataCore.Permissions.PermissionableFunction.VrLogo))
                {
                    AddFieldsByFieldIfConfigured(FieldIdIsGisUnderlying, FieldIdIsDzUnderlying);
                }
            }

            private static void AddFieldsByFieldIfConfigured(string fieldId, params string[] quotationFlags)
            {
                if (config.IsConfigured(fieldId)) { fieldsByField.Add(fieldId, new List<string>(quotationFlags)); }
            }

            private static void InitializeGisDerivativeTypeByQuotationFlag()
            {
                gisDerivativeTypeByQuotationFlag = new Dictionary<QuotationFlagCache.QuotationFlag, GisDerivativeType>();
                gisDerivativeTypeByQuotationFlag.Add(QuotationFlagCache.QuotationFlag.Underlying_DZ_Certificates, GisDerivativeType.DzCertificate);
                gisDerivativeTypeByQuotationFlag.Add(QuotationFlagCache.QuotationFlag.Underlying_DZ_Warrants, GisDerivativeType.DzWarrant);
                gisDerivativeTypeByQuotationFlag.Add(QuotationFlagCache.QuotationFlag.Underlying_DZ_LeverageProduct, GisDerivativeType.DzLeverageProduct);
            }

            /// <summary>
            /// Flag-map fields pass false as visibleToUser and summed fields pass true. The list is
            /// also registered with the field cache under the provider's Id.
            /// </summary>
            private static void InitializeMetaData(MiscFieldProvider fieldProvider)
            {
                metaData = new List<FieldMetaData>();
                foreach (string fieldId in flagsByField.Keys) { metaData.Add(GetFieldMetaData(fieldId, false)); }
                foreach (string fieldId in fieldsByField.Keys) { metaData.Add(GetFieldMetaData(fieldId, true)); }
                fieldProvider.FieldServer.FieldCache.MetaData.Add(fieldProvider.Id, metaData);
            }

            private static void InitializeSupportedFieldIds()
            {
                supportedFieldIds = new Dictionary<string, object>();
                foreach (FieldMetaData metaData in metaData) { supportedFieldIds.Add(metaData.Id, null); }
            }

            private static FieldMetaData GetFieldMetaData(string fieldId, bool visibleToUser)
            {
                // The key uses the id's last three characters: "106201" gives "FS.MFP.201_Title"
                // and "FS.MFP.201_Desc". With no Translations loaded, these keys themselves become
                // the title and description.
                string baseKey = "FS.MFP." + fieldId.Substring(fieldId.Length - 3);
                string titleKey = baseKey + "_Title", descriptionKey = baseKey + "_Desc";
                if (AppUtils.Translations != null)
                {
                    titleKey = AppUtils.Translations[titleKey];
                    descriptionKey = AppUtils.Translations[descriptionKey];
                }
                return new FieldMetaData(fieldId, ProviderId, titleKey, string.Empty, descriptionKey, FieldDataType.Int, visibleToUser, false);
            }

            internal static bool IsFlagField(string fieldId)
            {
                // Returns false before Initialize has run.
                return supportedFieldIds != null && supportedFieldIds.ContainsKey(fieldId);
            }

            /// <summary>
            /// True only when the flag cache has information for the instrument and reports the
            /// flags set. With no instrument it returns false.
            /// </summary>
            private bool IsFlagSet(params QuotationFlagCache.QuotationFlag[] flags)
            {
                string instrument = Instrument;
                if (!string.IsNullOrEmpty(instrument))
                {
                    bool hasValue, isSet;
                    this.FieldServer.QuotationFlagCache.GetInfo(instrument, out hasValue, out isSet, flags);
                    return hasValue && isSet;
                }
                return false;
            }

            /// <summary>
            /// Records the value in values every time, so later sums can read it. The cache field
            /// is written only if it is an IntegerField and its value changes; it is added to
            /// fieldList once, so only real changes travel with the change list.
            /// </summary>
            private void SetValue(string fieldId, long value, Dictionary<string, long> values, Field sourceField, FieldList fieldList)
            {
                values[fieldId] = value;
                string instrument = Instrument;
                if (!string.IsNullOrEmpty(instrument))
                {
                    Field field = this.FieldServer.FieldCache[instrument, fieldId];
                    if (field is IntegerField)
                    {
                        IntegerField fieldAsInteger = (IntegerField)field;
                        if (value != fieldAsInteger.IntegerValue)
                        {
                            fieldAsInteger.IntegerValue = value;
                            fieldAsInteger.Quality = sourceField.Quality;
                            fieldAsInteger.Mode = sourceField.Mode;
                            if (!fieldList.Contains(fieldAsInteger))
                                fieldList.Add(fieldAsInteger);
                        }
                    }
                }
            }

            /// <summary>
            /// Replaces the plain 1 of FieldIdIsDzUnderlying with a bit combination. Each
            /// individually set underlying flag adds its GisDerivativeType, and DzAny is added if
            /// any bit was found. With warrants and certificates set, the value is DzWarrant |
            /// DzCertificate | DzAny. A value of 0, or any other field, is left unchanged.
            /// </summary>
            private void UpdateUnderlyingValue(string fieldId, ref long value, List<QuotationFlagCache.QuotationFlag> quotationFlags)
            {
                if (value > 0 && fieldId == FieldIdIsDzUnderlying)
                {
                    GisDerivativeType gisDerivativeType = GisDerivativeType.None;
                    foreach (QuotationFlagCache.QuotationFlag quotationFlag in quotationFlags)
                    {
                        if (IsFlagSet(quotationFlag))
                            gisDerivativeType = gisDerivativeType | gisDerivativeTypeByQuotationFlag[quotationFlag];
                    }
                    if (gisDerivativeType != GisDerivativeType.None && fieldId == FieldIdIsDzUnderlying)
                        gisDerivativeType = gisDerivativeType | GisDerivativeType.DzAny;
                    value = (int)gisDerivativeType;
                }
            }

            private void UpdateFields(FieldList fieldList)
            {
                // With no valid source value, nothing is recomputed and the derived fields keep
                // their last values.
                if (this.sourceField != null && this.sourceField.HasValidValue)
                {
                    Dictionary<string, long> values = new Dictionary<string, long>();
                    // Flag-map fields are computed first because the summed fields in the second
                    // loop read their values from the values dictionary.
                    foreach (var keyValuePair in flagsByField)
                    {
                        string fieldid = keyValuePair.Key;
                        long newValue = IsFlagSet(keyValuePair.Value.ToArray()) ? 1 : 0;
                        UpdateUnderlyingValue(fieldid, ref newValue, keyValuePair.Value);
                        SetValue(fieldid, newValue, values, this.sourceField, fieldList);
                    }
                    foreach (var keyValuePair in fieldsByField)
                    {
                        string fieldid = keyValuePair.Key;
                        long newValue = 0;
                        foreach (string sourceFieldId in keyValuePair.Value)
                        {
                            // For FieldIdIsGisUnderlying this adds the single
                            // FieldIdIsDzUnderlying value, so it equals that bit combination.
                            long sourceFieldValue = values[sourceFieldId];
                            newValue = newValue + sourceFieldValue;
                        }
                        SetValue(fieldid, newValue, values, this.sourceField, fieldList);
                    }
                }
            }

            /// <summary>
            /// The list is discarded, so only the cache field objects are updated and no
            /// changed-field list is passed on.
            /// </summary>
            private void UpdateFields()
            {
                UpdateFields(new FieldList());
            }


            protected override void OnFieldCacheChanging(object sender, FieldCache.FieldCacheChangedEventArgs e)
            {
                base.OnFieldCacheChanging(sender, e);
                // Derived fields are appended to the incoming list for this instrument, so they
                // travel with the same change.
                FieldList fl;
                if (e.Fields.TryGetValue(Instrument, out fl))
                    UpdateFields(fl);
            }

            /// <summary>
            /// After a recap the fields are recomputed, then every requested flag id is cleared
            /// from the field server's pending recaps.
            /// </summary>
            protected override void OnRecapReceived()
            {
                base.OnRecapReceived();
                UpdateFields();
                if (fieldIds != null && fieldProvider != null)
                {
                    foreach (string fieldId in fieldIds)
                        this.FieldServer.PendingRecaps.Remove(fieldProvider, Instrument, fieldId);
                }
            }

            public void Add(string fieldId)
            {
                // Duplicate ids are ignored, so one Remove takes an id out again.
                if (fieldIds != null && !fieldIds.Contains(fieldId))
                    fieldIds.Add(fieldId);
            }

            public bool Remove(string fieldId)
            {
                // False when the id was absent or the request is already disposed.
                return fieldIds != null && fieldIds.Remove(fieldId);
            }

            public override void Dispose()
            {
                // References are cleared after the base disposal; later Add and Remove calls then
                // see null fieldIds.
                base.Dispose();
                fieldProvider = null;
                sourceField = null;
                fieldIds = null;
            }
        }

        /// <summary>
        /// Per-instrument producer of the HasNews, NewsTime and NewsDate fields. It subscribes to
        /// the instrument's last news time and date while at least one of its output fields is
        /// requested, copies them into the output fields and sets HasNews to 1 while the news is
        /// within the configured hours of the clock time. A timer resets HasNews when that window
        /// ends.
        /// </summary>
        internal class HasNewsRequest : FieldsConsumer
        {
            private string instrument;
            public const string FieldIdHasNews = "106101";
            public const string FieldIdNewsTime = "106102";
            public const string FieldIdNewsDate = "106103";
            const string FieldIdLastNewsTime = "217";
            const string FieldIdLastNewsDate = "218";
            private MiscFieldProvider provider;
            private Field newsTimeField;
            private Field newsDateField;
            private Field hasNewsField;
            /// <summary>
            /// Refreshed from the setting on each NewInitHasNewsField call.
            /// </summary>
            private int newsTimeInHours;
            /// <summary>
            /// Once true, field ids added later clear their pending recap immediately in
            /// AddRequestFieldId.
            /// </summary>
            private bool recapReceived;
            /// <summary>
            /// A Windows Forms timer, so Tick is raised through the message loop of the thread that
            /// runs it.
            /// </summary>
            Timer timer;

            private List<string> requestFields = new List<string>();

            public static int NewsTimeInHours
            {
                // The setting is read as a double with default 2 and truncated by the int cast:
                // 2.9 gives 2.
                get { return (int)AppUtils.Settings.GetDouble("NEWS_TIME_IN_HOURS", 2); }
            }

            public HasNewsRequest(DataContext context, string instrument, MiscFieldProvider provider)
                : base(context, provider.FieldServer, false, true)
            {
                this.provider = provider;
                this.instrument = instrument;
                this.newsTimeInHours = HasNewsRequest.NewsTimeInHours;
                // The three output field objects are fetched once and changed in place for the
                // life of the request.
                this.newsTimeField = this.provider.FieldCache[this.instrument, FieldIdNewsTime];
                this.newsDateField = this.provider.FieldCache[this.instrument, FieldIdNewsDate];
                this.hasNewsField = this.provider.FieldCache[this.instrument, FieldIdHasNews];
                // Created stopped; NewInitHasNewsField starts it only while HasNews is 1.
                this.timer = new Timer();
                this.timer.Tick += timer_Tick;
            }

            public static bool IsHasNewsField(string fieldId)
            {
                // Exact string comparison against the three output ids.
                if (fieldId.Equals(FieldIdHasNews) ||
               fieldId.Equals(FieldIdNewsDate) ||
               fieldId.Equals(FieldIdNewsTime))
                    return true;
                return false;
            }

            public static List<FieldMetaData> GetFieldMetaDatas()
            {
                // HasNews is an Int field, NewsTime a Time field and NewsDate a Date field, all
                // with translated titles and descriptions.
                return new List<FieldMetaData>(){


                      new FieldMetaData(FieldIdHasNews,
                                           MiscFieldProvider.ProviderId,
                                           AppUtils.Translations["FS.MFP.101_Title"],
                                           string.Empty,
                                           AppUtils.Translations["FS.MFP.101_Desc"],
                                           FieldDataType.Int,
                                           true, false),


                new FieldMetaData(FieldIdNewsTime,
                                     MiscFieldProvider.ProviderId,
                                     AppUtils.Translations["FS.MFP.102_Title"],
                                     string.Empty,
                                     AppUtils.Translations["FS.MFP.102_Desc"],
                                     FieldDataType.Time,
                                     true, false),


                new FieldMetaData(FieldIdNewsDate,
                                     MiscFieldProvider.ProviderId,
                                     AppUtils.Translations["FS.MFP.103_Title"],
                                     string.Empty,
                                     AppUtils.Translations["FS.MFP.103_Desc"],
                                     FieldDataType.Date,
                                     true, false)
                };
            }

            internal static HasNewsRequest Create(DataContext context, string instrument, MiscFieldProvider provider)
            {
                return new HasNewsRequest(context, instrument, provider);
            }

            internal void AddRequestFieldId(string fieldId)
            {
                if (!requestFields.Contains(fieldId))
                {
                    requestFields.Add(fieldId);
                    // Only the first requested id subscribes the source fields; the rest share
                    // that subscription.
                    if (requestFields.Count == 1)
                    {
                        AddSourceFields();
                    }
                    else
                    {
                        // A later id has no recap of its own still to come, because
                        // OnRecapReceived has already cleared this instrument's pending entries,
                        // so its entry is cleared here.
                        if (this.recapReceived)
                            this.provider.FieldServer.PendingRecaps.Remove(this.provider, instrument, fieldId);
                    }
                }
            }

            internal bool RemoveRequestFieldId(string fieldId)
            {
                // Returns true whenever no ids remain, even if fieldId was not in the list.
                if (requestFields.Contains(fieldId)) requestFields.Remove(fieldId);
                if (requestFields.Count == 0)
                {
                    // Stopping the timer keeps a late Tick from pushing a HasNews reset for a
                    // request that is being torn down.
                    timer.Stop();
                    RemoveSourceFields();
                    return true;
                }
                return false;
            }

            private void AddSourceFields()
            {
                SuspendAddRemove();
                Add(instrument, FieldIdLastNewsDate, FieldIdLastNewsTime);
                ResumeAddRemove();
            }

            private void RemoveSourceFields()
            {
                SuspendAddRemove();
                Remove(instrument, FieldIdLastNewsDate);
                Remove(instrument, FieldIdLastNewsTime);
                ResumeAddRemove();
            }

            /// <summary>
            /// Stop makes the timer one-shot. At the end of the window, HasNews is pushed as 0, and
            /// the MinValue arguments leave time and date out.
            /// </summary>
            private void timer_Tick(object sender, EventArgs e)
            {
                timer.Stop();
                InitNewChange(0, DateTime.MinValue, DateTime.MinValue);
            }

            /// <summary>
            /// HasNews is included every time; time and date are added only when not
            /// DateTime.MinValue. The list goes to the field cache as a Recap-type change, and any
            /// failure is logged and swallowed.
            /// </summary>
            private void InitNewChange(long hasNews, DateTime time, DateTime date)
            {
                try
                {
                    List<FieldCache.FieldCacheChange> fcc = new List<FieldCache.FieldCacheChange>();

                    fcc.Add(new FieldCache.FieldCacheChange(instrument,
                                                    FieldIdHasNews,
                                                    hasNews,
                                                    Field.DataQuality.Realtime,
                                                    Field.DataMode.Push,
                                                    0));
                    if (time != DateTime.MinValue)
                        fcc.Add(new FieldCache.FieldCacheChange(instrument,
                                                    FieldIdNewsTime,
                                                    time,
                                                    Field.DataQuality.Realtime,
                                                    Field.DataMode.Push));

                    if (date != DateTime.MinValue)
                        fcc.Add(new FieldCache.FieldCacheChange(instrument,
                                                        FieldIdNewsTime,
                                                        date,
                                                        Field.DataQuality.Realtime,
                                                        Field.DataMode.Push));
                    provider.FieldCache.Add(fcc, FieldCache.FieldCacheChangeType.Recap);
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info($"Fehler in HasNewsRequest.InitNewChange: (FieldCache.Add???): {ex.ToString()}");
                }
            }

            internal void NewInitHasNewsField()
            {
                // Without a clock time, HasNews and the timer are left unchanged.
                if (!provider.HasActualTime)
                    return;

                newsTimeInHours = HasNewsRequest.NewsTimeInHours;
                // The age is measured from the news date field's value plus the time of day of the
                // news time field. With the news at 09:00 on the clock's day and the clock at
                // 10:30, diff is 1:30:00.
                TimeSpan diff = provider.DifferenceToActualTime(newsDateField.DateTimeValue.Add(newsTimeField.DateTimeValue.TimeOfDay));
                // With a 2 hour window, 1:30:00 is inside it, so HasNews is 1 and the timer waits
                // 0:30:00. A negative diff, news later than the clock, also counts as inside and
                // gives a wait longer than the window.
                if (diff < new TimeSpan(newsTimeInHours, 0, 0))
                {
                    hasNewsField.IntegerValue = 1;
                    // Stopping before setting the interval replaces any wait left over from an
                    // earlier evaluation.
                    timer.Stop();
                    TimeSpan wait = new TimeSpan(newsTimeInHours, 0, 0).Subtract(diff);
                    // The whole wait, days included, is used as the interval. With a 2 hour window
                    // and news 30 minutes old, wait is 1:30:00 and the interval is 5,400,000 ms.
                    // The interval is kept between 1 ms and the largest int value.
                    timer.Interval = (int)Math.Max(1, Math.Min(int.MaxValue, wait.TotalMilliseconds));
                    timer.Start();
                }
                else
                {
                    // Outside the window HasNews is 0.
                    hasNewsField.IntegerValue = 0;
                }
            }

            protected override void OnFieldCacheChanging(object sender, FieldCache.FieldCacheChangedEventArgs e)
            {
                try
                {
                    FieldList fl = null;
                    // Copies incoming last news values into the output fields and appends them to
                    // the same change list. Subscribers of the output fields get them together
                    // with the source change.
                    if (e.Fields.TryGetValue(instrument, out fl))
                    {
                        if (fl.Contains(FieldIdLastNewsTime))
                        {
                            newsTimeField.DateTimeValue = fl.Find(FieldIdLastNewsTime).DateTimeValue;
                            fl.Add(newsTimeField);
                        }
                        if (fl.Contains(FieldIdLastNewsDate))
                        {
                            newsDateField.DateTimeValue = fl.Find(FieldIdLastNewsDate).DateTimeValue;
                            fl.Add(newsDateField);
                        }
                        // HasNews is recomputed and appended on every change for this instrument,
                        // even when neither news field changed, such as a clock-driven
                        // re-evaluation.
                        NewInitHasNewsField();
                        fl.Add(hasNewsField);
                    }
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged, and the change list then goes on
                    // without the fields not yet appended.
                    AppUtils.Logger.Info($"HasNewsRequest: Fehler beim OnFieldCacheChanging ({ex.Message}).");
                }
            }

            protected override void OnRecapReceived()
            {
            
                base.OnRecapReceived();
                this.recapReceived = true;
                // All three output ids are cleared whichever of them were requested, and
                // recapReceived lets ids added later clear theirs immediately.
                this.provider.FieldServer.PendingRecaps.Remove(this.provider, instrument, FieldIdHasNews);
                this.provider.FieldServer.PendingRecaps.Remove(this.provider, instrument, FieldIdNewsDate);
                this.provider.FieldServer.PendingRecaps.Remove(this.provider, instrument, FieldIdNewsTime);
            }
        }
    }
}
