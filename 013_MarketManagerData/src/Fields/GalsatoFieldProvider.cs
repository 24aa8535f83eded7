/*
 * Connects a market price service to the field cache, holding one quote request record per (code,
 * update flag) pair with a status that service events move along. InitializeMetaData first reads
 * the XML field map into field metadata and the list of field ids. OnInstrumentAdded and
 * OnInstrumentRemoved drive RequestInternal and ReleaseInternal. The quote update, name change and
 * unavailable-no-retry handlers change request statuses, instrument aliases and the list of
 * snapshot instruments. service_OnQuoteUpdate turns each message into field changes for the code
 * and all of its aliases, using ConvertValue. Most paths change the requests dictionary under the
 * cb lock, and currentInstruments is guarded by currentInstrumentsLock.
 */
namespace MarketManager.Data.Fields
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Threading;
    using MarketManager.Core;
    using MarketManager.Core.Xml;
    using MarketManager.Data.Common;
    using MarketManager.Data.Xml.Schemes;
    using System.IO;
    using GALSATO.MarketServer.Core;
    using GALSATO.MarketServer.MSASubscriber;
    using System.Diagnostics.Tracing;
    using System.Diagnostics;

    /// <summary>Interfaces Galsato Price Service</summary>
    internal class GalsatoFieldProvider : GalsatoProviderByInstrument
    {
        /// <summary>
        /// Dictionary of quote requests by (code, update flag), with helpers that act on an entry
        /// only when its status matches the one asked for.
        /// </summary>
        private class GalsatoQuoteRequests : Dictionary<GalsatoQuoteRequestKey, GalsatoQuoteRequest>
        {
            /// <summary>
            /// Gives true and the request only when the key exists and its status equals
            /// statusToGet; a key stored with any other status counts as not found.
            /// </summary>
            private bool TryGetValueWithStatus(GalsatoQuoteRequestKey requestKey, GalsatoQuoteRequestStatus statusToGet, out GalsatoQuoteRequest request)
            {
                if (TryGetValue(requestKey, out request) && request.Status == statusToGet)
                {
                    return true;
                }
                // Clears the out value, so a request found under the key but with a different
                // status is not handed back to the caller.
                request = null;
                return false;
            }

            /// <summary>Helperfunction to Remove a quote request with status ExpectRecapViaUpdate if existing</summary>
            /// <param name="requestKey">requestKey of the quote request to remove</param>
            /// <remarks>Removes the request if it has the specified status</remarks>
            public bool RemoveWithStatusExpectRecapViaUpdateIfExists(GalsatoQuoteRequestKey requestKey)
            {
                // Called for a snapshot name change and when an update request is released, to
                // drop a recap placeholder whose recap was to arrive through the update stream.
                return RemoveWithStatusIfExists(requestKey, GalsatoQuoteRequestStatus.ExpectRecapViaUpdate);
            }

            /// <summary>
            /// The status check runs before Remove, so an entry with any other status stays; the
            /// result is false both for a missing key and for a status mismatch.
            /// </summary>
            private bool RemoveWithStatusIfExists(GalsatoQuoteRequestKey requestKey, GalsatoQuoteRequestStatus statusToFind)
            {
                GalsatoQuoteRequest request;
                return TryGetValueWithStatus(requestKey, statusToFind, out request) && Remove(requestKey);
            }
        }

        /// <summary>
        /// State of one request: code and mode are fixed at construction, status and reason change
        /// as service events arrive, and the request id is assigned when the request is sent.
        /// </summary>
        private class GalsatoQuoteRequest
        {
            private string galsatoCode;
            private bool update;
            private GalsatoQuoteRequestStatus status;
            private UnavailabilityReason unavailabilityReason;
            private MarketServerRequestID requestId;

            public GalsatoQuoteRequest(string galsatoCode, bool update, GalsatoQuoteRequestStatus status, UnavailabilityReason unavailabilityReason)
            {
                this.galsatoCode = galsatoCode;
                this.update = update;
                this.status = status;
                this.unavailabilityReason = unavailabilityReason;
            }

            /// <summary>
            /// Reason defaults to Unknown; RequestInternal uses this overload for RecapPending and
            /// ExpectRecapViaUpdate entries, which carry no failure.
            /// </summary>
            public GalsatoQuoteRequest(string galsatoCode, bool update, GalsatoQuoteRequestStatus status) :
                this(galsatoCode, update, status, UnavailabilityReason.Unknown)
            {
            }

            public string GalsatoCode
            {
                get { return galsatoCode; }
            }

            public bool Update
            {
                get { return update; }
            }

            public GalsatoQuoteRequestStatus Status
            {
                get { return status; }
                set { status = value; }
            }

            public UnavailabilityReason UnavailabilityReason
            {
                get { return unavailabilityReason; }
                set { unavailabilityReason = value; }
            }

            /// <summary>
            /// Set-once property: the first assignment is kept and any second assignment throws
            /// InvalidOperationException.
            /// </summary>
            public MarketServerRequestID RequestId
            {
                get { return requestId; }
                set
                {
                    if (requestId == null)
                    {
                        requestId = value;
                    }
                    else
                    {
                        throw new InvalidOperationException("RequestId already set.");
                    }
                }
            }
        }

        /// <summary>Two-part key (galsatoCode, Update?) of a quote request</summary>
        private struct GalsatoQuoteRequestKey
        {
            public readonly string GalsatoCode;
            public readonly bool Update;

            public GalsatoQuoteRequestKey(string galsatoCode, bool update)
            {
                GalsatoCode = galsatoCode;
                Update = update;
            }

            /// <summary>
            /// Builds the key for a service request id: a CONTINUOUS request maps to update true,
            /// any other request type to false, and the code comes from requestId.Request.
            /// </summary>
            public static GalsatoQuoteRequestKey FromRequestId(MarketServerRequestID requestId)
            {
                bool update = false;
                if (requestId.DataRequestType == enumDataRequestType.CONTINUOUS)
                {
                    update = true;
                }
                return new GalsatoQuoteRequestKey(requestId.Request, update);
            }

            /// <summary>
            /// Keys are equal when both codes match by ordinal, case-sensitive string equality and
            /// the flags match; null or any other boxed type gives false.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj is GalsatoQuoteRequestKey)
                {
                    GalsatoQuoteRequestKey other = (GalsatoQuoteRequestKey)obj;
                    return other.GalsatoCode == GalsatoCode && other.Update == Update;
                }
                return false;
            }

            public override int GetHashCode()
            {
                // Hashes the code followed by the flag text, so ("X", true) hashes "XTrue"; equal
                // keys always give equal hashes, and a null code still hashes because
                // concatenation treats null as empty.
                return (GalsatoCode + Update.ToString()).GetHashCode();
            }

            /// <summary>
            /// Both operators go through Equals, so == and dictionary lookups agree.
            /// </summary>
            public static bool operator ==(GalsatoQuoteRequestKey lhs, GalsatoQuoteRequestKey rhs)
            {
                return lhs.Equals(rhs);
            }

            public static bool operator !=(GalsatoQuoteRequestKey lhs, GalsatoQuoteRequestKey rhs)
            {
                return !lhs.Equals(rhs);
            }
        }

        private enum GalsatoQuoteRequestStatus
        {
            Unavailable,  // Request failed due to an unavailability
            RecapPending, // Request succeeded, waiting for RecapComplete
            /// <summary>
            /// Only update requests reach this state, set when their complete recap arrives; a
            /// recap-mode request is removed instead. IsAvailable reports Available only in this
            /// state.
            /// </summary>
            RecapCompleted,
            ExpectRecapViaUpdate  // Got no recap since there was an UpdateRequest already. Will receive recap via update.
        }

        /// <summary>
        /// Fixed cultures make parsing independent of the thread culture: en-US numbers use a dot
        /// as decimal separator, and de-DE parses DD.MM.YYYY dates and the time values.
        /// </summary>
        private static CultureInfo cultureInfoEnUS = new CultureInfo("en-US");
        private static CultureInfo cultureInfoDeDE = new CultureInfo("de-DE");

        /// <summary>
        /// Typed reference to the price service; the constructor subscribes to its events, and
        /// Service exposes it to the base class.
        /// </summary>
        private MSAMarketService_Price service;
        /// <summary>Access to the received update</summary>
        /// <remarks>Will temporarily be set to the received update</remarks>
        private MarketTalkIterator iterator;

        /// <summary>Suffix denoting that the requested instrument (typically an elw) is requested as a price snapshot</summary>
        private const string snapshotSuffix = "[S]";

        /// <summary>Contains quote requests by two-part (galsatoCode, Update?) keys.</summary>
        private GalsatoQuoteRequests requests = new GalsatoQuoteRequests();

        /// <summary>
        /// Id of a pseudo field added after the field map entries; every quote update stores the
        /// dumped message header in it.
        /// </summary>
        private string headerFieldId = "GalsatoPriceServiceQuoteUpdateHeader";
        /// <summary>
        /// Field ids that have already logged an invalid value, so each field id logs at most once
        /// for the lifetime of the provider.
        /// </summary>
        private List<string> fieldIdsWithInvalidValue = new List<string>();

        /// <summary>Instruments currently requested as recap or update</summary>
        private List<string> currentInstruments = new List<string>();
        /// <summary>
        /// Guards currentInstruments in service_OnQuoteUpdate, OnInstrumentRemoved and
        /// HasCurrentData.
        /// </summary>
        private object currentInstrumentsLock = new object();

        /// <summary>Instruments requested in update mode as price snapshot</summary>
        private List<string> snapshotInstruments = new List<string>();

        /// <summary>Copy of <see cref="snapshotInstruments"/> for diagnostic purposes</summary>
        private List<string> diagnosticsSnapshotInstruments = new List<string>();
        /// <summary>Lock helper for diagnosticsSnapshotInstruments</summary>
        private object diagnosticsSnapshotInstrumentsLock = new object();

        /// <summary>
        /// Subscribes the three service handlers before registering the admin command; the base
        /// class receives the same service and field server.
        /// </summary>
        public GalsatoFieldProvider(MSAMarketService_Price service, FieldServer fieldServer) : base(service, fieldServer)
        {
            this.service = service;                            

            this.service.OnQuoteUpdate += new MSAMarketService_Price.QuoteUpdateHandler(service_OnQuoteUpdate);
            this.service.OnRequestStatusNameChange += new MSAMarketService.RequestStatusHandler(service_OnRequestStatusNameChange);
            this.service.OnRequestStatusUnavailableNoRetry += new MSAMarketService.RequestStatusHandler(service_OnRequestStatusUnavailableNoRetry);

            RegisterAdminCommands();
        }

        protected internal override MSAMarketService Service
        {
            get { return service; }
        }

        /// <summary>
        /// True while at least one instrument is recorded as a snapshot instrument, which happens
        /// in service_OnRequestStatusNameChange.
        /// </summary>
        internal override bool HasSnapshotInstruments
        {
            get { return snapshotInstruments.Count > 0; }
        }

        /// <summary>
        /// The field metadata is not consulted: every field of an instrument in the snapshot list
        /// counts as a snapshot field.
        /// </summary>
        internal override bool IsSnapshotField(FieldMetaData fieldMetaData, string instrument)
        {
            return snapshotInstruments.Contains(instrument);
        }

        public override string Id
        {
            get { return "galsatoPriceService"; }
        }

        /// <summary>
        /// Builds metadata from GalsatoFieldMap.xml in the config directory, skipping ENT_ rows,
        /// unknown types and non-numeric ids. The header pseudo field is added last even when the
        /// file is missing or fails to load, so fieldIds never comes out empty.
        /// </summary>
        protected override void InitializeMetaData()
        {
            List<string> fieldIds = new List<string>();

            // The map is read from the configured Config directory; a load that returns false
            // leaves only the header field registered.
            string fieldMapFileName = Path.Combine(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Config), "GalsatoFieldMap.xml");
            galsatoFieldmap fieldmap = new galsatoFieldmap();
            try
            {
                if (XmlSerializationHelper.LoadXmlFile(fieldMapFileName, (System.Data.DataSet)fieldmap, System.Data.XmlReadMode.Auto, true))
                {
                    foreach (galsatoFieldmap.FieldRow fieldRow in fieldmap.Field.Rows)
                    {
                        if (fieldRow.Name.StartsWith("ENT_"))
                        {
                            // diese Felder werden im GALSATO-SDK als DerivedFields definiert und nicht von den Urhebern von Field.xml befüllt
                            // (symbole sind aber immer verfügbar)
                            continue;
                        }
                        string id = fieldRow.ID;
                        string type = fieldRow.Type;

                        FieldDataType dataType;
                        // Maps the map's type names: PRICE to Double, SIZE to Int, the three
                        // string variants to String, DATE to Date and TIME to Time; any other type
                        // is logged and the row is skipped.
                        switch (type)
                        {
                            case "PRICE":
                                dataType = FieldDataType.Double;
                                break;
                            case "SIZE":
                                dataType = FieldDataType.Int;
                                break;
                            case "VLLGSTRING":
                            case "VLSHSTRING":
                            case "FLSTRING":
                                dataType = FieldDataType.String;
                                break;
                            case "DATE":
                                dataType = FieldDataType.Date;
                                break;
                            case "TIME":
                                dataType = FieldDataType.Time;
                                break;
                            default:
                                AppUtils.Logger.Info("GalsatoFieldProvider: unbekannter Datentyp: " + type + " für Feld '" + id + "'.");
                                continue;
                        }

                        int dummy;
                        // Ids must parse as an int, so "2039" is accepted while a non-numeric id
                        // is logged and skipped; the parsed number is discarded and the id stays a
                        // string.
                        if (!int.TryParse(id, out dummy))
                        {
                            AppUtils.Logger.Info("GalsatoFieldProvider: ungültiger FieldId: " + id + ".");
                            continue;
                        }

                        // A row marked not visible still becomes visible when the
                        // SHOW_HIDDEN_FIELDS setting is true.
                        bool visible = fieldRow.Visible || AppUtils.Settings.GetBool("SHOW_HIDDEN_FIELDS", false);
                        // The display name is Name_Short, falling back to Name when the short name
                        // is null or empty.
                        FieldCache.MetaData.Add(new FieldMetaData(id, this.Id, string.IsNullOrEmpty(fieldRow.Name_Short) ? fieldRow.Name : fieldRow.Name_Short,
                            fieldRow.DDE, fieldRow.Description, dataType, visible, false));

                        fieldIds.Add(id);
                    }
                }
            }
            catch (Exception e)
            {
                // An exception stops reading the remaining rows; rows added before it stay in both
                // the metadata and fieldIds, and the header field is still added below.
                AppUtils.Logger.Info("GalsatoFieldProvider: Fehler beim Lesen oder Interpretieren der FieldMap '" + fieldMapFileName + "' (" + e.Message + ").");
            }

            // The header field is a hidden String field, and its id is used as both its name and
            // its DDE name.
            FieldCache.MetaData.Add(new FieldMetaData(headerFieldId, Id, headerFieldId, headerFieldId, "", FieldDataType.String, false, false));
            fieldIds.Add(headerFieldId);

            // Replaces the base class field id list with the ids collected above, header included.
            base.fieldIds = fieldIds.ToArray();
        }

        /// <summary>
        /// Resolves the instrument to its mapped name, falling back to the instrument itself, and
        /// checks only the update-mode request; fieldId is ignored. Any status other than
        /// Unavailable counts as dependent, and an unrequested instrument gives false and a log
        /// entry.
        /// </summary>
        protected internal override bool IsMsApiDependent(string instrument, string fieldId)
        {
            string galsatoCode = fieldServer.InstrumentAliases.GetName(instrument);
            if (string.IsNullOrEmpty(galsatoCode))
            {
                galsatoCode = instrument;
            }
            GalsatoQuoteRequest quoteRequest;
            if (requests.TryGetValue(new GalsatoQuoteRequestKey(galsatoCode, true), out quoteRequest))
            {
                return quoteRequest.Status != GalsatoQuoteRequestStatus.Unavailable;
            }
            else
            {
                AppUtils.Logger.Info("DataCore: MsApi dependency checked for unrequested Instrument " + galsatoCode);
                return false;
            }
        }

        /// <summary>
        /// Returns null when the field id has no metadata or the value fails conversion, so callers
        /// can drop unknown or bad fields. For a Double field "12.345" yields 12.345 with digits 3;
        /// other types leave digits at 0.
        /// </summary>
        private FieldCache.FieldCacheChange GetFieldCacheChange(string galsatoCode, string fieldId, string valueString, Field.DataQuality dataQuality, Field.DataMode dataMode)
        {
            int digits = 0;
            FieldMetaData fieldMetaData = FieldCache.MetaData[fieldId];
            if (fieldMetaData != null)
            {
                object value = ConvertValue(fieldMetaData, valueString, ref digits);
                if (value != null)
                {
                    return new FieldCache.FieldCacheChange(galsatoCode, fieldId, value, dataQuality, dataMode, digits);
                }
            }
            return null;
        }

        /// <summary>
        /// Handles every quote message. It sets quality and mode, does the request bookkeeping for
        /// complete recaps, and builds one change list for the code and each alias. It writes the
        /// list to the cache, clears pending recaps and marks aliases as current. Any exception is
        /// logged and not passed back to the service.
        /// </summary>
        private void service_OnQuoteUpdate(MarketServerRequestID requestId, MarketTalk message)
        {
            try
            {
                string galsatoCode = message.Request;
                int secType = message.SecurityType;

                // galsatoPriceService message type enums are differing correctly
                Field.DataQuality dataQuality = Field.DataQuality.Realtime;
                // The delayed prefix is checked before the end-of-day prefix; a code with neither
                // is Realtime.
                if (galsatoCode.StartsWith(FieldServer.DelayedPrefix))
                {
                    dataQuality = Field.DataQuality.Delayed;
                }
                else if (galsatoCode.StartsWith(FieldServer.EndOfDayPrefix))
                {
                    dataQuality = Field.DataQuality.EndOfDay;
                }

                Field.DataMode dataMode = Field.DataMode.Push;
                // Instruments in the snapshot list are written as Pull data, all others as Push.
                if (snapshotInstruments.Contains(galsatoCode))
                {
                    dataMode = Field.DataMode.Pull;
                }

                // The body loop below reads fields through iterator, so it must point at this
                // message before SetFirstBodyField is called.
                iterator.mtf = message;

                // The dumped header becomes the value of the header pseudo field for every alias.
                string headerFieldValue = message.Header.Dump();       // Message Header
                string permissionType = message.Header.GetField(35);   // AdditionalInformation[2] = vdwPermissionType "35" [string]
                string quoteDescription = message.Header.GetField(36); // AdditionalInformation[3] = QuoteDescription = "36" [string]

                bool recap = false;
                FieldCache.FieldCacheChangeType changeType;
                switch (message.DataResponseType)
                {
                    case enumDataResponseType.Recap:
                        // Only a complete recap counts as a recap; a partial recap is written as
                        // PartialRecap and leaves the request records unchanged.
                        if (message.IsRecapComplete())
                        {
                            recap = true;
                            // The code is recorded as requested once here, and every alias is
                            // recorded again inside the loop below.
                            fieldServer.AddRequestedOnceInstrument(galsatoCode);
                            lock (cb)
                            {
                                // For an update request the entry becomes RecapCompleted, and a
                                // recap placeholder for the same code is dropped because its recap
                                // arrived through this update. A complete recap for an unknown
                                // update request is logged and the whole message is discarded
                                // before any field is written.
                                bool isUpdateRequest = message.DataRequestType == enumDataRequestType.CONTINUOUS;
                                GalsatoQuoteRequestKey key = new GalsatoQuoteRequestKey(galsatoCode, isUpdateRequest);
                                if (isUpdateRequest)
                                {
                                    GalsatoQuoteRequest request;
                                    if (requests.TryGetValue(key, out request))
                                    {
                                        request.Status = GalsatoQuoteRequestStatus.RecapCompleted;

                                        GalsatoQuoteRequestKey recapKey = new GalsatoQuoteRequestKey(galsatoCode, false);
                                        GalsatoQuoteRequest recapRequest;
                                        if (requests.TryGetValue(recapKey, out recapRequest))
                                        {
                                            if (recapRequest.Status == GalsatoQuoteRequestStatus.ExpectRecapViaUpdate)
                                            {
                                                // The placeholder has been served, so it is removed;
                                                // a recap entry with any other status is kept and
                                                // only logged.
                                                requests.Remove(recapKey);
                                            }
                                            else
                                            {
                                                AppUtils.Logger.Info("GalsatoFieldProvider: RecapRequest neben laufendem UpdateRequest gefunden, dessen status nicht " + GalsatoQuoteRequestStatus.ExpectRecapViaUpdate + " war.");
                                            }
                                        }
                                        // else case (can happen): update request exists but didn't receive a recap request. Either because the update request was created
                                        // while the recap request ended or because the recap request wasn't completed yet.
                                    }
                                    else
                                    {
                                        AppUtils.Logger.Info("GalsatoFieldProvider: Recap completed for unknown update request '" + galsatoCode + "'.");
                                        // Returning here skips the cache write and the
                                        // currentInstruments update for this message.
                                        return; // ignore update!
                                    }
                                }
                                else
                                {
                                    // A finished recap-mode request leaves the dictionary, so
                                    // recap requests are one-shot; an unknown one is logged but
                                    // its fields are still written.
                                    if (!requests.Remove(key))
                                    {
                                        AppUtils.Logger.Info("GalsatoFieldProvider: Recap completed for unknown recap request '" + galsatoCode + "'.");
                                    }
                                }
                            }
                            changeType = FieldCache.FieldCacheChangeType.Recap;
                        }
                        else
                        {
                            changeType = FieldCache.FieldCacheChangeType.PartialRecap;
                        }
                        break;

                    case enumDataResponseType.UPDATE:
                        changeType = FieldCache.FieldCacheChangeType.Update;
                        break;

                    // Any other response type is still written to the cache, with change type
                    // Unknown.
                    default:
                        changeType = FieldCache.FieldCacheChangeType.Unknown;
                        break;
                }

                List<string> currentRecapInstruments = new List<string>();
                // Lists grouped by change type; changeType is fixed for the message, so in
                // practice a single list collects the changes for every alias.
                Dictionary<FieldCache.FieldCacheChangeType, List<FieldCache.FieldCacheChange>> fieldChanges = new Dictionary<FieldCache.FieldCacheChangeType, List<FieldCache.FieldCacheChange>>();

                // The security type is parsed only for complete recaps; 0 means not parsed, and
                // the type cache is then left unchanged for all aliases.
                SecType convertedSecType = 0;
                if (recap && !SecurityTypeCache.TryParse(secType, out convertedSecType))
                {
                    AppUtils.Logger.Info("GalsatoFieldProvider: Unknown SecType '" + secType.ToString() + "' für recap '" + galsatoCode + "'.");
                }


                // The code and each of its aliases receive the same field values under their own
                // names, so a delayed alias and its base name both get updated.
                foreach (string requestedInstrument in fieldServer.InstrumentAliases.GetNameAndAliases(galsatoCode))
                {
                    if (recap)
                    {
                        if (convertedSecType != 0)
                        {
                            lock (fieldServer.SecurityTypeCache.SyncRoot)
                            {
                                fieldServer.SecurityTypeCache[requestedInstrument] = convertedSecType;
                            }
                        }

                        fieldServer.AddRequestedOnceInstrument(requestedInstrument);
                        currentRecapInstruments.Add(requestedInstrument);   // will update currentInstruments via OnRecapComplete
                    }

                    List<FieldCache.FieldCacheChange> fieldChangeList;
                    if (!fieldChanges.TryGetValue(changeType, out fieldChangeList))
                    {
                        fieldChangeList = new List<FieldCache.FieldCacheChange>();
                        fieldChanges.Add(changeType, fieldChangeList);
                    }

                    // special fields
                    galsatoPermission permission = message.Permission;
                    // Permission, permission type and quote description are stored as fields 211,
                    // 212 and 213, each only when present or non-empty and when conversion
                    // succeeds.
                    if (permission != null)
                    {
                      FieldCache.FieldCacheChange fieldChange = GetFieldCacheChange(requestedInstrument, "211", permission.AsString(), dataQuality, dataMode);
                      if (fieldChange != null)
                      {
                        fieldChangeList.Add(fieldChange);
                      }
                    }
                    if (permissionType.Length > 0)
                    {
                      FieldCache.FieldCacheChange fieldChange = GetFieldCacheChange(requestedInstrument, "212", permissionType, dataQuality, dataMode);
                      if (fieldChange != null)
                      {
                        fieldChangeList.Add(fieldChange);
                      }
                    }
                    if (quoteDescription.Length > 0)
                    {
                      FieldCache.FieldCacheChange fieldChange = GetFieldCacheChange(requestedInstrument, "213", quoteDescription, dataQuality, dataMode);
                      if (fieldChange != null)
                      {
                        fieldChangeList.Add(fieldChange);
                      }
                    }

                    // Field 18 is filled only while it lacks a valid value, with the undelayed
                    // name or, failing that, the instrument itself; later messages leave it alone.
                    Field galsatoCodeField = this.FieldCache[requestedInstrument, "18", false];
                    if (!galsatoCodeField.HasValidValue)
                    {
                        string name = fieldServer.InstrumentAliases.GetNameUndelayed(requestedInstrument);
                        if (name == null)
                        {
                            name = requestedInstrument;
                        }
                        FieldCache.FieldCacheChange fieldChange = GetFieldCacheChange(requestedInstrument, galsatoCodeField.MetaData.Id, name, dataQuality, dataMode);
                        if (fieldChange != null)
                        {
                            fieldChangeList.Add(fieldChange);
                        }
                    }

                    Field headerField = this.FieldCache[requestedInstrument, headerFieldId, false];
                    // The header change is added without the null check used for the other fields.
                    fieldChangeList.Add(GetFieldCacheChange(requestedInstrument, headerField.MetaData.Id, headerFieldValue, dataQuality, dataMode));

                    // reguläre fields im updatemessage body
                    string fieldId = "";
                    string valueString = "";
                    // The iterator restarts for each alias so that every alias gets the full body.
                    iterator.SetFirstBodyField();
                    while (iterator.GetNextBodyField(ref fieldId, ref valueString))
                    {
                        // Symbole abfangen (wire is geta)
                        if (fieldId == "115" && valueString.Length > 0)
                        {
                            // Only the first character is checked; a value starting with code 24
                            // becomes exactly "U", 25 becomes "D" and 32 becomes ".", whatever its
                            // length, and other values pass unchanged.
                            switch ((int)valueString.ToCharArray()[0])
                            {
                                case 24:
                                    valueString = "U";
                                    break;
                                case 25:
                                    valueString = "D";
                                    break;
                                case 32:
                                    valueString = ".";
                                    break;
                                default:
                                    break;
                            }
                        }

                        // detect market_quotation_flag
                        if (fieldId == "2039" && !string.IsNullOrEmpty(valueString))
                        {
                            // A non-empty field 2039 also updates the quotation flag cache for
                            // this alias and is still converted as an ordinary field below.
                            fieldServer.QuotationFlagCache.Update(requestedInstrument, valueString);
                        }

                        // Body fields without metadata or with unparsable values produce null and
                        // are dropped here.
                        FieldCache.FieldCacheChange fieldChange = GetFieldCacheChange(requestedInstrument, fieldId, valueString, dataQuality, dataMode);
                        if (fieldChange != null)
                        {
                            fieldChangeList.Add(fieldChange);
                        }
                    }
                }

                // The cast requires the cache to be an ExtendedFieldCache; otherwise the
                // InvalidCastException ends in the catch below and nothing is written.
                ExtendedFieldCache extendedFieldCache = (ExtendedFieldCache)FieldCache;
                foreach (var item in fieldChanges)
                {
                    // Each batch is written with its change type after all aliases are collected,
                    // so the whole message reaches the cache in one call per type.
                    extendedFieldCache.AddInternal(item.Value, item.Key);
                }

                foreach (string recapInstrument in currentRecapInstruments)
                {
                    // Pending recaps are cleared only after the cache write, and only for complete
                    // recaps, since the list stays empty otherwise.
                    RemovePendingRecap(recapInstrument);
                }

                // An alias becomes current only when it is a key in updateInstruments and not yet
                // listed; recap-only instruments never enter the list, and the Contains check
                // prevents duplicates.
                lock (currentInstrumentsLock)
                {
                    foreach (string recapInstrument in currentRecapInstruments)
                    {
                        if (updateInstruments.ContainsKey(recapInstrument) && !currentInstruments.Contains(recapInstrument))
                        {
                            currentInstruments.Add(recapInstrument);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Swallowing the exception keeps the service callback alive; the failed message is
                // only logged.
                AppUtils.Logger.Info("GalsatoFieldProvider: Unbehandelte Ausnahme in service_OnQuoteUpdate." + Environment.NewLine + exception.ToString());
            }
        }

        /// <summary>
        /// Marks the entry under the old code Unavailable, keeping it in the dictionary, then lets
        /// the base class handle the change. C# locks are reentrant, so callers already holding cb
        /// can call this.
        /// </summary>
        protected override void HandleNameChange(string oldInstrument, string newInstrument, bool update)
        {
            lock (cb)
            {
                GalsatoQuoteRequest request;
                if (requests.TryGetValue(new GalsatoQuoteRequestKey(oldInstrument, update), out request))
                {
                    request.Status = GalsatoQuoteRequestStatus.Unavailable;
                    // update and recap requests are not removed
                }
                base.HandleNameChange(oldInstrument, newInstrument, update);
            }
        }

        /// <summary>
        /// Handles renames from the service. Names with a doubled delayed prefix are ignored, and a
        /// rename to the same name is handled as unavailable. A "[S]" suffix is stripped and the
        /// name recorded as a snapshot instrument. Other renames add an alias and go through
        /// HandleNameChange, and snapshots are finally requested again in recap mode.
        /// </summary>
        private void service_OnRequestStatusNameChange(MSAMarketService service, MarketServerStatusEventArgs e)
        {
            MarketServerRequestID requestId = e.GetMarketServerRequestID();
            string galsatoCode = requestId.Request;
            string newName = e.GetMarketServerStatus().NewName;

            // Workaround: Galsato konstruiert manchmal fehlerhafte Namen wie z.B.: "QIMXY.42002[ADGdel]"  Ignore ...
            if (newName.StartsWith(FieldServer.DelayedPrefix + FieldServer.DelayedPrefix))
            {
                // Nothing is changed for such names: no alias, no status, no snapshot entry.
                return;
            }

            // Workaround: Galsato sendet manchmal NameChange x -> x (im Nachtlauf)
            if (newName == galsatoCode)
            {
                AppUtils.Logger.Info("GalsatoFieldProvider: NameChange mit identischen Instrumenten: " + galsatoCode + " -> " + newName);
                // Passes the same event arguments on, so the unavailable handler reads the status
                // from the same request id.
                service_OnRequestStatusUnavailableNoRetry(service, e); // Request wird als unavailable behandelt
                return;
            }

            bool handled = false;
            bool wasSnapshot = false;

            // we need to track snapshot (E) instruments
            if (newName.EndsWith(snapshotSuffix))
            {
                AppUtils.Logger.Info("GalsatoFieldProvider: NameChange: " + galsatoCode + " -> " + newName);

                // Strips the suffix, so "ABC[S]" becomes "ABC"; the delay check and aliasing below
                // then use the stripped name.
                newName = newName.Remove(newName.Length - snapshotSuffix.Length);
                // The Contains check keeps the snapshot list free of duplicates when the same
                // rename arrives twice.
                if (!snapshotInstruments.Contains(newName))
                {
                    snapshotInstruments.Add(newName);

                    lock (diagnosticsSnapshotInstruments) //diagnostics
                    {
                        diagnosticsSnapshotInstruments.Add(newName);
                    }
                }
                // Notified after every snapshot rename, even when the name was already listed.
                fieldServer.UpdateHasSnapshotInstruments();
                wasSnapshot = true;
                handled = true;
            }

            // has delay status changed?
            if (newName.StartsWith(FieldServer.DelayedPrefix) && !galsatoCode.StartsWith(FieldServer.DelayedPrefix)
                || newName.StartsWith(FieldServer.EndOfDayPrefix) && !galsatoCode.StartsWith(FieldServer.EndOfDayPrefix))
            {
                // instruments going delayed are handled like going unavailable/available

                fieldServer.InstrumentAliases.Add(newName, galsatoCode);

                AppUtils.Logger.Info("GalsatoFieldProvider: NameChange: " + galsatoCode + " -> " + newName);
                // we must take special care here: we released the instrument before it arrived here (due to detaching)
                // we reacquire via an update request, if we were previously "actively detached". If we were previously
                // detached in "quiet" mode, we keep the recap request!

                lock (cb)
                {
                    // A snapshot rename passes update false even for a CONTINUOUS request, so the
                    // recap-mode entry is the one marked unavailable.
                    bool update = requestId.DataRequestType == enumDataRequestType.CONTINUOUS && !wasSnapshot; // workaround for delayed eod handling
                    HandleNameChange(galsatoCode, newName, update);
                }
                handled = true;
            }

            // Reached for a plain rename; a snapshot rename without a delay change adds no alias
            // and skips HandleNameChange.
            if (!handled)
            {
                fieldServer.InstrumentAliases.Add(newName, galsatoCode);

                AppUtils.Logger.Info("GalsatoFieldProvider: NameChange: " + galsatoCode + " -> " + newName);
                HandleNameChange(galsatoCode, newName, requestId.DataRequestType == enumDataRequestType.CONTINUOUS);
            }

            if (wasSnapshot)
            {
                // The recap placeholder is dropped first so that RequestInternal finds no recap
                // entry. Because the name is now a snapshot instrument, it sends a real recap
                // request even when an update entry exists.
                requests.RemoveWithStatusExpectRecapViaUpdateIfExists(new GalsatoQuoteRequestKey(newName, false));

                // "upgrade" request to update mode for snapshot requests
                RequestInternal(newName, false);
            }
        }




        /// <summary>
        /// Maps the request status to a reason: NoPermission to NotPermissioned, NotFound to
        /// NotFound, Ok to NotDefined; any other status stays Unknown and is only logged. For a
        /// known reason both modes of every alias are marked Unavailable and consumers are told.
        /// </summary>
        private void service_OnRequestStatusUnavailableNoRetry(MSAMarketService service, MarketServerStatusEventArgs e)
        {
            MarketServerRequestID requestId = e.GetMarketServerRequestID();
            // Only the code is taken from the key; the update flag is not needed because both
            // modes are marked below.
            string galsatoCode = GalsatoQuoteRequestKey.FromRequestId(requestId).GalsatoCode;
            UnavailabilityReason unavailabilityReason = UnavailabilityReason.Unknown;
            switch (requestId.RequestStatus)
            {
                case enumRequestStatus.NoPermission:
                    unavailabilityReason = UnavailabilityReason.NotPermissioned;
                    break;
                case enumRequestStatus.NotFound:
                    unavailabilityReason = UnavailabilityReason.NotFound;
                    break;
                case enumRequestStatus.Ok:
                    unavailabilityReason = UnavailabilityReason.NotDefined;
                    break;
                default:
                    break;
            }

            if (unavailabilityReason != UnavailabilityReason.Unknown)
            {
                // Records the code as requested once before the aliases are marked.
                fieldServer.AddRequestedOnceInstrument(galsatoCode);

                // Report the error to all known aliases. Either because it might be delayed (reported after a name change) or because it has delayed names.
                string[] aliases = fieldServer.InstrumentAliases.GetNameAndAliases(galsatoCode);

                lock (cb)
                {
                    foreach (string alias in aliases)
                    {
                        AppUtils.Logger.Info("GalsatoFieldProvider: UnavailableNoRetry: " + alias);

                        // Both modes are marked, creating entries without a request id where none
                        // exist, so a later RequestInternal for either mode sees Unavailable and
                        // sends nothing.
                        foreach (bool update in new bool[] { true, false })
                        {
                            GalsatoQuoteRequestKey key = new GalsatoQuoteRequestKey(alias, update);
                            GalsatoQuoteRequest request;
                            if (requests.TryGetValue(key, out request))
                            {
                                request.Status = GalsatoQuoteRequestStatus.Unavailable;
                                request.UnavailabilityReason = unavailabilityReason;
                            }
                            else
                            {
                                request = new GalsatoQuoteRequest(alias, update, GalsatoQuoteRequestStatus.Unavailable, unavailabilityReason);
                                requests.Add(key, request);
                            }
                        }
                    }
                }

                // Events are raised after the cb lock is released, one for each alias.
                foreach (string alias in aliases)
                {
                    fieldServer.OnInstrumentUnavailable(new FieldServer.InstrumentUnavailableEventArgs(alias, null, unavailabilityReason));
                }
            }
            else
            {
                AppUtils.Logger.Info("GalsatoFieldProvider: UnavailableNoRetry (" + requestId.RequestStatus.ToString() + ") wird ignoriert für '" + galsatoCode + "'");
            }
        }

        protected override void OnInstrumentAdded(InstrumentRequest request)
        {
            base.OnInstrumentAdded(request);

            // Requests after the base class has registered the instrument, in the mode the
            // consumer asked for.
            RequestInternal(request.Instrument, request.Update);
        }

        protected override void OnInstrumentRemoved(InstrumentRequest request)
        {
            base.OnInstrumentRemoved(request);

            lock (currentInstrumentsLock)
            {
                // currentInstrumentsLock is taken before ReleaseInternal takes the cb lock, so
                // this path always locks in that order.
                ReleaseInternal(request);
            }
        }

        protected override bool HasCurrentData(string instrument)
        {
            lock (currentInstrumentsLock)
            {
                // True only between a complete recap for an update-mode instrument and the release
                // of its update request.
                return currentInstruments.Contains(instrument);
            }
        }

        protected override InstrumentAvailability IsAvailable(string instrument, bool update)
        {
            GalsatoQuoteRequest request;
            if (requests.TryGetValue(new GalsatoQuoteRequestKey(instrument, update), out request))
            {
                // Only Unavailable and RecapCompleted are definite; RecapPending,
                // ExpectRecapViaUpdate or a missing entry give Unknown. Completed recap-mode
                // entries are removed, so recap-only instruments never report Available.
                switch (request.Status)
                {
                    case GalsatoQuoteRequestStatus.Unavailable:
                        return InstrumentAvailability.Unavailable;
                    case GalsatoQuoteRequestStatus.RecapCompleted:
                        return InstrumentAvailability.Available;
                }
            }
            return InstrumentAvailability.Unknown;
        }

        /// <summary>
        /// Sends the request as CONTINUOUS for update mode and RECAP otherwise, then stores the
        /// returned id and marks the entry RecapPending. A MarketServerException is logged by error
        /// code and leaves the entry without a request id.
        /// </summary>
        private void RequestInternal(GalsatoQuoteRequest request)
        {
            enumDataRequestType requestType = request.Update ? enumDataRequestType.CONTINUOUS : enumDataRequestType.RECAP;
            try
            {
                // If QuoteRequest throws, neither RequestId nor Status is changed, so a new entry
                // keeps the RecapPending status it was created with.
                request.RequestId = service.QuoteRequest(request.GalsatoCode, "", requestType);
                request.Status = GalsatoQuoteRequestStatus.RecapPending;
            }
            catch (MarketServerException e)
            {
                switch (e.ErrorCode)
                {
                    case -80: // MS_STS_ALREADYREQUESTED
                        // Request läuft schon.
                        AppUtils.Logger.Info("GalsatoFieldProvider: MS_STS_ALREADYREQUESTED: " + request.GalsatoCode);
                        break;
                    case -70: // MS_STS_WATCHLISTFULL
                        // Abonnement-Obergrenze erreicht.
                        AppUtils.Logger.Info("GalsatoFieldProvider: MS_STS_WATCHLISTFULL: " + request.GalsatoCode);
                        break;
                    case -40: // MS_STS_NOTPERMISSIONED
                        AppUtils.Logger.Info("GalsatoFieldProvider: MS_STS_NOTPERMISSIONED: " + request.GalsatoCode);
                        break;
                    default:
                        AppUtils.Logger.Info("GalsatoFieldProvider: '" + request.GalsatoCode + "'; " + e.ToString());
                        break;
                }
            }
        }

        /// <summary>
        /// Decides whether to send. An existing Unavailable entry tries to recover through a mapped
        /// name or announces unavailability, while any other existing entry sends nothing. A new
        /// recap entry next to an update entry is usually served from the update, and otherwise a
        /// RecapPending entry is added and sent.
        /// </summary>
        private void RequestInternal(string galsatoCode, bool update)
        {
            GalsatoQuoteRequestKey key = new GalsatoQuoteRequestKey(galsatoCode, update);
            lock (cb)
            {
                GalsatoQuoteRequest request;
                if (requests.TryGetValue(key, out request))
                {
                    // An existing entry with any other status falls through without sending, so
                    // duplicate requests are not sent to the service again.
                    if (request.Status == GalsatoQuoteRequestStatus.Unavailable)
                    {
                        // Look for changed aliases (delayed/EOD) for given GalsatoCode
                        string mappedInstrument = fieldServer.InstrumentAliases.GetName(galsatoCode);
                        if (mappedInstrument != null)
                        {
                            // Detected a delayed name, but only care for it if the delayed/EOD request isn't known as unavailable
                            GalsatoQuoteRequestKey delayedKey = new GalsatoQuoteRequestKey(mappedInstrument, update);
                            GalsatoQuoteRequest delayedRequest;
                            // Switches unless the mapped name's request in the same mode is
                            // already known as Unavailable; in that case nothing is announced.
                            if (!requests.TryGetValue(delayedKey, out delayedRequest) ||
                                (delayedRequest.Status != GalsatoQuoteRequestStatus.Unavailable))
                            {
                                // If the alias was NOT yet (correctly) handled, switch to the delayed name.
                                GalsatoQuoteRequestKey galsatoKey = new GalsatoQuoteRequestKey(galsatoCode, update);
                                GalsatoQuoteRequest galsatoRequest;
                                if (requests.TryGetValue(galsatoKey, out galsatoRequest))
                                {
                                    // Marks the entry under the original code Unavailable, keeping
                                    // it in the dictionary, and lets the base class handle the
                                    // switch.
                                    HandleNameChange(galsatoCode, mappedInstrument, update);
                                }

                                // Consumers are told about the switch to the mapped name.
                                fieldServer.OnNameChanged(new FieldServer.NameChangedEventArgs(galsatoCode, mappedInstrument));

                            }
                        }
                        else
                        {
                            // no recovery possible => Announce unavailability
                            fieldServer.OnInstrumentUnavailable(new FieldServer.InstrumentUnavailableEventArgs(galsatoCode, null, request.UnavailabilityReason));
                        }
                        return;
                    }
                }
                else
                {
                    if (!update)
                    {
                        // Special case (non-snapshot case): A second request (recap) for an already requested instrument (update).
                        // => Don't do anything. We will get the recap with the existing update request. We can tell because the first request remains valid
                        GalsatoQuoteRequestKey updateKey = new GalsatoQuoteRequestKey(galsatoCode, true);
                        if (requests.ContainsKey(updateKey))
                        {
                            if (!snapshotInstruments.Contains(galsatoCode)) // No need to wait for snapshot instruments.
                            {
                                // An instrument already requested once has cached data, so the
                                // recap is simulated from the cache, and no entry is added and
                                // nothing is sent.
                                if(fieldServer.IsRequestedOnce(galsatoCode))
                                {
                                    // If it was requested once, then we need to send the recaps after this request, if there is no recap request sent
                                    fieldServer.FieldCache.SimulateRecap(galsatoCode, false);
                                    return;
                                }
                                else
                                {
                                    // The placeholder records a consumer waiting for the update's
                                    // recap; it is removed when that recap completes, on a
                                    // snapshot rename, or when the update request is released.
                                    request = new GalsatoQuoteRequest(galsatoCode, update, GalsatoQuoteRequestStatus.ExpectRecapViaUpdate);
                                    requests.Add(key, request);
                                    return;
                                }
                            }
                        }
                    }

                    // The entry is added before sending, so even a failed send leaves a
                    // RecapPending entry that blocks resending until it is released.
                    request = new GalsatoQuoteRequest(galsatoCode, update, GalsatoQuoteRequestStatus.RecapPending);
                    requests.Add(key, request);
                    RequestInternal(request);
                }
            }
        }

        /// <returns>True if the instrument requested as an update was exclusively deanonymized due to a snapshot request.</returns>
        private bool ReleaseInternal(GalsatoQuoteRequest request)
        {
            // request might have been released already due to UnavailableNoRetry/NameChange
            bool wasExclusivelyDeanonymized = false;
            // Unavailable requests are skipped entirely: no service release, no snapshot list
            // change and no cache removal.
            if (request.Status != GalsatoQuoteRequestStatus.Unavailable)
            {
                // An update-mode snapshot instrument is taken off the snapshot list instead of
                // being released at the service; the && means Remove is tried only for update
                // requests.
                if (request.Update && snapshotInstruments.Remove(request.GalsatoCode))
                {
                    lock (diagnosticsSnapshotInstruments) //diagnostics
                    {
                        diagnosticsSnapshotInstruments.Remove(request.GalsatoCode);
                    }

                    fieldServer.UpdateHasSnapshotInstruments();
                }
                else
                {
                    try
                    {
                        // Only update requests are released at the service; recap-mode requests
                        // need no release.
                        if (request.Update)
                        {
                            bool releaseSuccess = service.Release(request.RequestId);
                            if (!releaseSuccess)
                            {
                                AppUtils.Logger.Info("GalsatoFieldProvider: ReleaseInternal: service.Release liefert 'false' für '" + request.GalsatoCode + "' (Update).");
                            }

                            GalsatoQuoteRequestKey key = new GalsatoQuoteRequestKey(request.GalsatoCode, false); // Remove pending (ExpectRecapViaUpdate) request
                            // True when a recap placeholder was waiting on this update; the caller
                            // then requests the instrument in recap mode.
                            wasExclusivelyDeanonymized = requests.RemoveWithStatusExpectRecapViaUpdateIfExists(key);
                        }
                    }
                    catch (Exception e)
                    {
                        AppUtils.Logger.Info("GalsatoFieldProvider: ReleaseInternal: Fehler in service.Release: " + e.Message + Environment.NewLine + e.StackTrace);
                    }
                }

                // only release cache records when both recap and update have been released
                if (!GetInstruments(!request.Update).ContainsKey(request.GalsatoCode))
                {
                    RemoveFromCache(request.GalsatoCode);
                    RemovePendingRecap(request.GalsatoCode);
                }
            }
            return wasExclusivelyDeanonymized;
        }

        /// <summary>
        /// Releases and removes the entry for the consumer's mode, whatever ReleaseInternal
        /// returns. An update release also drops the instrument from currentInstruments, and a
        /// missing entry is only logged.
        /// </summary>
        private void ReleaseInternal(InstrumentRequest instrumentRequest)
        {
            lock (cb)
            {
                GalsatoQuoteRequestKey key = new GalsatoQuoteRequestKey(instrumentRequest.Instrument, instrumentRequest.Update);
                GalsatoQuoteRequest request;
                if (requests.TryGetValue(key, out request))
                {
                    bool wasExclusivelyDeanonymized = ReleaseInternal(request);
                    // The entry is removed even when it was Unavailable, so a later add of the
                    // same instrument sends a fresh request.
                    requests.Remove(key);

                    // wasExclusivelyDeanonymized was checked before removing the record
                    if (instrumentRequest.Update)
                    {
                        currentInstruments.Remove(instrumentRequest.Instrument);
                    }

                    // exclusively deanonymized quote requests are implicitly requested in recap mode
                    if (wasExclusivelyDeanonymized)
                    {
                        // Both the update entry and the placeholder are gone by now, so
                        // RequestInternal creates a RecapPending recap entry and sends a real
                        // recap request.
                        RequestInternal(instrumentRequest.Instrument, false);
                    }
                }
                else
                {
                    AppUtils.Logger.Info(string.Format("GalsatoFieldProvider.ReleaseInternal: Request for {0} {1} not found. Could not release", instrumentRequest.Instrument, instrumentRequest.Update));
                }
            }
        }

        /// <summary>Requests the snapshot instruments again in recap mode.</summary>
        /// <remarks>
        /// Snapshot recaps are two-way:
        /// - Recaps are no longer sent for elw snapshots after a certain amount of time (presumably 3 minutes)
        /// - Realtime quotes no longer arrive after a certain amount of time (presumably 2 minutes)
        ///   (For the latter we don't really know, because we only update the recap. There doesn't seem to be a way to query if a quote got released.)
        ///   
        /// The galsatoFieldProvider simulates a recap request for consumers with cached data in order to hide all this from the client side.
        /// Only upon a fresh service connection (OnConnected->FieldServer.Reconnection) we want to update the snapshot instrument caches after 3 minutes.
        /// </remarks>         
        protected internal override void RefreshSnapshotInstruments()
        {
            // Each snapshot instrument is requested in recap mode; an existing recap entry that is
            // not Unavailable is not sent again, per RequestInternal.
            foreach (string snapshotInstrument in snapshotInstruments)
            {
                RequestInternal(snapshotInstrument, false);
            }
        }

        /// <summary>
        /// Sends the recap again for each instrument of the given consumers using its stored recap
        /// entry; the indexer throws KeyNotFoundException when an instrument has no recap entry.
        /// </summary>
        [Obsolete("Use RefreshSnapshotInstruments")]
        public void RefreshRecap(List<object> consumers)
        {
            lock (cb)
            {
                foreach (string instrument in GetInstruments(consumers, false))
                {
                    RequestInternal(requests[new GalsatoQuoteRequestKey(instrument, false)]);
                }
            }
        }

        private void RegisterAdminCommands()
        {
            // Registers the command under "mmf." plus Id, so its prefix is
            // "mmf.galsatoPriceService".
            GALSATO.MarketServer.Core.AdminCommandDefinition command = new GALSATO.MarketServer.Core.AdminCommandDefinition("mmf."+Id, "SnapshotInstruments", "Instruments currently requested in pull mode.", AdminCommandSnapshotInstruments);
            GALSATO.MarketServer.Core.MarketServerCore.Admin.RegisterCommand(command);
        }

        /// <summary>
        /// Lists the diagnostic copy of the snapshot instruments, sorted in place, one per line
        /// after the heading.
        /// </summary>
        private string AdminCommandSnapshotInstruments(GALSATO.MarketServer.Core.AdminCommand adminCommand)
        {
            StringBuilder sb = new StringBuilder("Snapshot instruments in GalsatoFieldProvider:\n");

            lock (diagnosticsSnapshotInstrumentsLock) // diagnostics
            {
                diagnosticsSnapshotInstruments.Sort();
                foreach (string name in diagnosticsSnapshotInstruments)
                {
                    sb.Append("\n" + name);
                }
            }
            return sb.ToString();
        }

        private void TraceInvalidValue(string input, string fieldId)
        {
            // The Contains check makes logging happen once per field id; later invalid values for
            // the same field are dropped silently.
            if (!fieldIdsWithInvalidValue.Contains(fieldId))
            {
                AppUtils.Logger.Info("GalsatoFieldProvider: ungültiger Wert '" + input + "' für " + fieldId + ".");
                fieldIdsWithInvalidValue.Add(fieldId);
            }
        }

        /// <summary>
        /// Returns a boxed double, uint, DateTime or string, or null for empty input, failed
        /// parsing or an unknown type; digits is set only for Double fields.
        /// </summary>
        private object ConvertValue(FieldMetaData fieldMetaData, string input, ref int digits)
        {
            switch (fieldMetaData.DataType)
            {
                case FieldDataType.Double:
                    // Typangabe "PRICE" im field_delf oder "FIELDTYPE: NUMERIC/1/2/4" im Help DDE Topic "VD_FIELDS"
                    if (input.Length > 0)
                    {
                        // GALSATO SDK liefert "PRICE" immer mit punkt als dezimaltrennzeichen

                        // find digits
                        int i = input.IndexOf(cultureInfoEnUS.NumberFormat.NumberDecimalSeparator);
                        // Counts the characters after the first dot: "101.25" gives 6 - 3 - 1 = 2,
                        // "100" gives 0, and ".5" also gives 0 because the dot sits at index 0.
                        digits = i > 0 ? input.Length - i - 1 : 0;

                        double output;
                        // NumberStyles.Number also accepts a leading sign and comma group
                        // separators, so "1,234.5" parses to 1234.5 while digits is counted as 1.
                        if (double.TryParse(input, NumberStyles.Number, cultureInfoEnUS.NumberFormat, out output))
                        {
                            return output;
                        }
                        else
                        {
                            TraceInvalidValue(input, fieldMetaData.Id);
                        }
                    }
                    break;

                case FieldDataType.Int:
                    if (input.Length > 0)
                    {
                        // Typangabe "SIZE" im field_delf oder "FIELDTYPE: NUMERIC/4" im Help DDE Topic "VD_FIELDS"
                        uint output;
                        // Parsed as uint, so a negative value such as "-5" fails and is logged; a
                        // successful result is a boxed uint even though the field type is Int.
                        if (uint.TryParse(input, NumberStyles.Integer, cultureInfoEnUS.NumberFormat, out output))
                        {
                            return output;
                        }
                        else
                        {
                            TraceInvalidValue(input, fieldMetaData.Id);
                        }
                    }
                    break;

                case FieldDataType.Date:
                    {
                        if (input.Length > 0)
                        {
                            // The empty date marker maps to DateTime.MinValue before any parsing;
                            // the Time case below does the same.
                            if (input == FieldServer.EmptyDateString)
                            {
                                return DateTime.MinValue;
                            }

                            // GALSATO SDK liefert "DATE-DDMMYYYY" immer im Format "DD.MM.YYYY"
                            DateTime output;
                            // Parsed with the de-DE date format, so day-first input in DD.MM.YYYY
                            // form is read correctly.
                            if (DateTime.TryParse(input, cultureInfoDeDE.DateTimeFormat, DateTimeStyles.None, out output))
                            {
                                return output;
                            }
                            else
                            {
                                TraceInvalidValue(input, fieldMetaData.Id);
                            }
                        }
                    }
                    break;

                case FieldDataType.Time:
                    if (input.Length > 0)
                    {
                        if (input == FieldServer.EmptyDateString)
                        {
                            return DateTime.MinValue;
                        }

                        // GALSATO SDK liefert "TIME-" immer im Format "HH:MM:SS"
                        DateTime output;
                        // A value holding only a time parses to that time on the current date.
                        if (DateTime.TryParse(input, cultureInfoDeDE.DateTimeFormat, DateTimeStyles.None, out output))
                        {
                            return output;
                        }
                        else
                        {
                            TraceInvalidValue(input, fieldMetaData.Id);
                        }
                    }
                    break;

                case FieldDataType.String:
                    // Strings are returned unchanged, even when empty, while the other types
                    // return null for empty input.
                    return input;

                default:
                    // Unknown data types are logged each time and yield null, so the field is
                    // dropped.
                    AppUtils.Logger.Info("GalsatoFieldProvider: unbekannter FieldDataType: " + fieldMetaData.DataType.ToString());
                    break;
            }
            return null;
        }

        public override void Dispose()
        {
            base.Dispose();
            if (requests != null)
            {
                // The dictionary reference is cleared after base disposal.
                requests = null;
            }
        }
    }
}
