/*
 * Supplies field values for instruments marked with a "$" prefix. It sends their rics,
 * comma-joined, to an asynchronous web service and turns each response into field-cache changes.
 * Field ids and data types come from an XML field map loaded in InitializeMetaData, which also
 * sets the static ids of the chain, page and ric fields that the response handlers write to. Each
 * ric in a response is classified as page, quote or chain, and the learned RicType is kept in
 * ricTypes for later lookups. A chain's cache entry is held back until every member ric of unknown
 * type has been answered, and PendingChainRicsManager then publishes it. While request processing
 * is suspended, rics are queued and sent as one batch on resume.
 */
using System;
using System.Collections.Generic;
using MarketManager.Core;
using MarketManager.Data.ReutersDataService;
using System.Net;
using MarketManager.Data.Common;
using MarketManager.Data.Xml.Schemes;
using System.IO;
using MarketManager.Core.Xml;
using static MarketManager.Data.DataCore.Permissions;
using System.Globalization;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Zugriff auf Informationen von Reuters.
    /// </summary>
    internal class ReutersFieldProvider : FieldProviderByInstrument
    {
        #region private:
        /// <summary>
        /// Marks an absent value: ConvertValue returns null for it in numeric and date fields,
        /// while string fields keep it as text.
        /// </summary>
        private const string noValue = "n.a.";
        /// <summary>
        /// Shared by all instances and used for both number and date parsing in ConvertValue.
        /// </summary>
        private static CultureInfo cultureInfoEnUS = new CultureInfo("en-US");//englisch für Dezimalpunkt bei Reuters-Zahlen

        /// <summary>
        /// Static ids set by InitializeMetaData from the field-map rows whose Reuters name is
        /// CHAIN, PAGE or RIC. They stay null until a map containing such a row is loaded, and
        /// every instance shares them.
        /// </summary>
        private static string fieldIdChain = null;
        private static string fieldIdPage = null;
        private static string fieldIdRic = null; //Sonderfall: kein Reuters-Feld

        private DataCore dataCore;
        private ReutersService service;
        /// <summary>
        /// Fixed at construction from a permission and sent with every service request.
        /// </summary>
        private bool international;

        /// <summary>
        /// Non-null only between OnRequestProcessingSuspended and OnRequestProcessingResumed. While
        /// it exists, OnInstrumentAdded queues rics here, without duplicates, instead of sending
        /// them.
        /// </summary>
        private List<string> pendingRicRequests;
        /// <summary>
        /// Holds chain cache changes that wait for member rics of unknown type; SaveRicType reports
        /// every ric it sees to it.
        /// </summary>
        private PendingChainRicsManager pendingChainRics;

        /// <summary>
        /// Keyed by Reuters field name (the map's ReutersId); ProcessQuote uses it to turn the
        /// field names of a quote into field metadata.
        /// </summary>
        private Dictionary<string, FieldMetaData> fieldMapping = new Dictionary<string, FieldMetaData>();

        /// <summary>
        /// Learned type per ric, without the prefix. Unknown is never stored, so an absent entry
        /// and Unknown mean the same to GetRicType.
        /// </summary>
        private Dictionary<string, RicType> ricTypes = new Dictionary<string, RicType>();

        /// <summary>
        /// Milliseconds. RequestRics skips a ric whose last quote arrived less than this long ago:
        /// with a quote stored at time t, a request at t+400 ms is dropped and one at t+1200 ms is
        /// sent.
        /// </summary>
        private int quoteRefreshIntervall = 1000;
        /// <summary>
        /// Time of the last processed quote per ric. Only ProcessQuote writes it, so pages and
        /// chains are never throttled.
        /// </summary>
        private Dictionary<string, DateTime> quoteTimeStamps = new Dictionary<string, DateTime>();

        /// <summary>
        /// Instruments whose data has arrived; HasCurrentData answers from this list. Entries are
        /// added after a processed response or a completed chain and removed in
        /// OnInstrumentRemoved.
        /// </summary>
        private List<string> currentInstruments = new List<string>();

        /// <summary>
        /// Consumer token used when a chain requests or releases its member instruments. Equality
        /// and hash depend only on the chain ric, so the instance created on removal equals the one
        /// created in ProcessChain, and IsChainRequest recognises members held only by chains.
        /// </summary>
        private class ChainConsumer
        {
            private readonly string Chain;
            public ChainConsumer(string chain)
            {
                Chain = chain;
            }
            public override int GetHashCode()
            {
                return Chain.GetHashCode();
            }
            public override bool Equals(object obj)
            {
                return (obj is ChainConsumer) && ((ChainConsumer)obj).Chain == Chain;
            }
            public static bool operator ==(ChainConsumer lhs, ChainConsumer rhs)
            {
                // With both operands non-null it compares by chain ric; otherwise object.Equals
                // yields true only when both are null.
                return !((object)lhs == null || (object)rhs == null) ? lhs.Equals((object)rhs) : object.Equals((object)lhs, (object)rhs);
            }
            public static bool operator !=(ChainConsumer lhs, ChainConsumer rhs)
            {
                return !(lhs == rhs);
            }
        }

        /// <summary>
        /// Tracks chain cache changes that wait on member rics, locking its list on syncRoot. When
        /// the last awaited ric of an entry is seen, the entry is removed, its change is pushed to
        /// the field cache and the chain becomes current.
        /// </summary>
        private class PendingChainRicsManager
        {
            /// <summary>
            /// One held-back chain change plus the member rics still awaited. The constructor
            /// requires a non-null change and a non-empty list.
            /// </summary>
            private class PendingChainRics
            {
                public readonly FieldCache.FieldCacheChange Change;
                private readonly List<string> unknownChainRics;

                public PendingChainRics(FieldCache.FieldCacheChange change, List<string> unknownChainRics)
                {
                    if((object)change == null)
                    {
                        throw new ArgumentNullException("change");
                    }
                    if(unknownChainRics == null)
                    {
                        throw new ArgumentNullException("unknownChainRics");
                    }
                    if(unknownChainRics.Count == 0)
                    {
                        throw new ArgumentException("At least one entry required.", "unknownChainRics");
                    }

                    this.Change = change;
                    this.unknownChainRics = unknownChainRics;
                }

                /// <summary>
                /// True only when this call removed the ric and left the list empty, so an entry
                /// reports completion once. A ric not in the list, or one arriving after
                /// completion, returns false.
                /// </summary>
                public bool Remove(string ric)
                {
                    return unknownChainRics.Remove(ric) && unknownChainRics.Count == 0;
                }
            }

            /// <summary>
            /// Back reference used to reach the field cache and the provider's recap and
            /// current-instrument bookkeeping.
            /// </summary>
            private ReutersFieldProvider provider;
            private object syncRoot = new object();
            private List<PendingChainRics> list = new List<PendingChainRics>();

            public PendingChainRicsManager(ReutersFieldProvider provider)
            {
                if(provider == null)
                {
                    throw new ArgumentNullException("provider");
                }

                this.provider = provider;
            }

            /// <summary>
            /// Called from ProcessChain with a non-empty, de-duplicated list; the PendingChainRics
            /// constructor throws on an empty one.
            /// </summary>
            public void Add(FieldCache.FieldCacheChange change, List<string> unresolvedRics)
            {
                lock(syncRoot)
                {
                    list.Add(new PendingChainRics(change, unresolvedRics));
                }
            }

            public void Remove(string ric)
            {
                lock(syncRoot)
                {
                    // Completed entries are collected first and removed in a second loop, because
                    // removing from list while enumerating it would throw.
                    List<PendingChainRics> l = new List<PendingChainRics>();
                    foreach(PendingChainRics pending in list)
                    {
                        if(pending.Remove(ric))
                        {
                            l.Add(pending);
                        }
                    }
                    foreach(PendingChainRics pending in l)
                    {
                        list.Remove(pending);
                        string instrument = pending.Change.Instrument;
                        AppUtils.Logger.Info("PendingChainRicsManager: Alle Rics aufgelöst für Chain '" + ReutersFieldProvider.GetRic(instrument) + "'.");
                        // Publishes the held change as an update, then clears the chain's pending
                        // recap and marks it current. These are the same finishing steps the
                        // response handler gives other processed rics.
                        provider.FieldCache.Add(pending.Change, FieldCache.FieldCacheChangeType.Update);
                        provider.RemovePendingRecap(instrument);
                        provider.AddCurrentInstrument(instrument);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Private; instances are made through Create, which supplies the service url. The
        /// completion event is wired before any request can be sent, and the international
        /// permission is read once.
        /// </summary>
        private ReutersFieldProvider(DataCore dataCore, FieldServer fieldServer, string url, IWebProxy webProxy)
            : base(fieldServer)
        {
            if(dataCore == null)
            {
                throw new ArgumentNullException("dataCore");
            }

            this.dataCore = dataCore;
            pendingChainRics = new PendingChainRicsManager(this);

            this.service = new ReutersService();
            this.service.Url = url;
            this.service.Proxy = webProxy;
            this.service.GenericRequestCompleted += new GenericRequestCompletedEventHandler(service_GenericRequestCompleted);

            // Allows the base class to suspend request processing, which this class answers by
            // queuing in OnRequestProcessingSuspended and OnRequestProcessingResumed.
            this.suspendedRequestProcessingSupported = true;

            this.international = this.dataCore.AdditionalPermissions.IsPermissioned(DataCore.Permissions.PermissionableFunction.ReutersInternational);
        }

        /// <summary>
        /// Der ProviderId.
        /// </summary>
        public new const string ProviderId = "Reuters";
        /// <summary>
        /// Zum Unterscheiden von Reuters-, MS- und Sonstigen-Instrumenten.
        /// </summary>
        public const string InstrumentPrefix = "$";
        /// <summary>
        /// The completion handler splits the echoed request string on the same character, so both
        /// sides must keep using it.
        /// </summary>
        private const char separator = ',';//Separator zum Konkatenieren der einzelnen ric für eine Anfrage

        /// <summary>
        /// Der Id des Providers.
        /// </summary>
        public override String Id
        {
            get
            {
                return ProviderId;
            }
        }

        /// <summary>
        /// Reuters field names with special handling. CHAIN, PAGE and RIC identify the map rows
        /// whose ids are kept in the static fields. _TYPE in a quote carries the security type and
        /// is not looked up in the field map.
        /// </summary>
        private const string reutersFieldIdChain = "CHAIN";
        private const string reutersFieldIdPage = "PAGE";
        private const string reutersFieldIdRic = "RIC";
        private const string reutersFieldIdSecType = "_TYPE";

        /// <summary>
        /// Maps a type name from the field map to FieldDataType; any other name, including null,
        /// falls back to String.
        /// </summary>
        private static FieldDataType GetFieldDataType(string dataTypeAsString)
        {
            FieldDataType fieldDataType = FieldDataType.String;
            switch(dataTypeAsString)
            {
                case "Object":
                    fieldDataType = FieldDataType.Object;
                    break;
                case "String":
                    fieldDataType = FieldDataType.String;
                    break;
                case "Int":
                    fieldDataType = FieldDataType.Int;
                    break;
                case "Double":
                    fieldDataType = FieldDataType.Double;
                    break;
                case "Date":
                    fieldDataType = FieldDataType.Date;
                    break;
                case "Time":
                    fieldDataType = FieldDataType.Time;
                    break;
            }

            return fieldDataType;
        }

        [Serializable]
        public class ReutersFieldMapItem : FieldMetaData
        {
            private string reutersId;

            public ReutersFieldMapItem(string providerId, string fieldId, string reutersId, FieldDataType dataType, string name, string description)
                : base(fieldId, providerId, name, "", description, dataType, false, false)
            {
                this.reutersId = reutersId;
            }

            public string ReutersId
            {
                get
                {
                    return reutersId;
                }
            }
        }

        /// <summary>
        /// Initialisierung des FieldCache.
        /// </summary>
        protected override void InitializeMetaData()
        {
            // Reads ReutersFieldMap.xml from the field-map directory. On success each row becomes
            // a ReutersFieldMapItem, registered in the field cache and in fieldMapping by its
            // Reuters name. If loading fails, the provider offers no field ids.
            string filename = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.FieldMaps), "ReutersFieldMap.xml");
            ReutersFieldMap fieldMap = new ReutersFieldMap();
            if(XmlSerializationHelper.LoadXmlFile(filename, fieldMap, true))
            {
                List<FieldMetaData> list = new List<FieldMetaData>();
                foreach(ReutersFieldMap.FieldRow fieldRow in fieldMap.Field.Rows)
                {
                    ReutersFieldMapItem fieldMapItem = new ReutersFieldMapItem(Id, fieldRow.Id, fieldRow.ReutersId, GetFieldDataType(fieldRow.Type), fieldRow.Name, fieldRow.Description);
                    // If the map has several rows with the same special Reuters name, the last one
                    // wins.
                    if(fieldMapItem.ReutersId == reutersFieldIdChain)
                    {
                        fieldIdChain = fieldMapItem.Id;
                    }
                    else if(fieldMapItem.ReutersId == reutersFieldIdPage)
                    {
                        fieldIdPage = fieldMapItem.Id;
                    }
                    else if(fieldMapItem.ReutersId == reutersFieldIdRic)
                    {
                        fieldIdRic = fieldMapItem.Id;
                    }
                    list.Add(fieldMapItem);
                }
                // Metadata is registered before fieldMapping is filled. Dictionary.Add throws on a
                // repeated Reuters name, so each ReutersId in the map must be unique.
                FieldCache.MetaData.Add(this.Id, list);

                List<string> ids = new List<string>();
                foreach(ReutersFieldMapItem fieldMapItem in list)
                {
                    ids.Add(fieldMapItem.Id);
                    this.fieldMapping.Add(fieldMapItem.ReutersId, fieldMapItem);
                }
                this.fieldIds = ids.ToArray();
            }
            else
            {
                this.fieldIds = new string[0];
            }
        }

        protected internal override bool IsMsApiDependent(string instrument, string fieldId)
        {
            return false;
        }

        /// <summary>
        /// Der FieldId des Chain-Field.
        /// </summary>
        public static string FieldIdChain
        {
            get
            {
                return fieldIdChain;
            }
        }

        /// <summary>
        /// Der FieldId des Page-Field.
        /// </summary>
        public static string FieldIdPage
        {
            get
            {
                return fieldIdPage;
            }
        }

        /// <summary>
        /// Der FieldId des Ric-Field.
        /// </summary>
        public static string FieldIdRic
        {
            get
            {
                return fieldIdRic;
            }
        }

        /// <summary>
        /// Zugriffsart (Standard | Ausland) für Web-Service. Kann im Programmablauf nicht ändern.
        /// </summary>
        public bool International
        {
            get
            {
                return this.international;
            }
        }

        /// <summary>
        /// True while any instrument has update consumers; RefreshSnapshotInstruments re-requests
        /// exactly these.
        /// </summary>
        internal override bool HasSnapshotInstruments
        {
            get
            {
                return this.updateInstruments.Count > 0;
            }
        }

        /// <summary>
        /// Instanziert einen ReutersFieldProvider.
        /// </summary>
        /// <param name="dataCore">Abbild des Versorgers auf den darunterliegenden Datenspeicher</param>
        /// <param name="fieldProvider">Der erzeugte ReutersFieldProvider.</param>
        /// <returns>True, wenn der Provider erfolgreich erzeugt wurde.</returns>
        public static bool Create(DataCore dataCore, FieldServer fieldServer, out ReutersFieldProvider fieldProvider)
        {
            // The url and proxy come from the url manager under the REUTERSWEBSERVICE key. A null
            // or empty url is logged and yields false with fieldProvider set to null, so callers
            // must check the return value.
            string url;
            IWebProxy webProxy;
            AppUtils.UrlManager.GetUrlAndProxy("REUTERSWEBSERVICE", out url, out webProxy);
            if(!String.IsNullOrEmpty(url))
            {
                fieldProvider = new ReutersFieldProvider(dataCore, fieldServer, url, webProxy);
                return true;
            }
            else
            {
                AppUtils.Logger.Info("ReutersFieldProvider: Instanziierung fehlgeschlagen wegen ungültigem Url für Webservice (null or empty).");
            }

            fieldProvider = null;
            return false;
        }

        protected override void OnRequestProcessingSuspended()
        {
            base.OnRequestProcessingSuspended();
            // Starts a fresh queue that OnInstrumentAdded fills while processing is suspended.
            this.pendingRicRequests = new List<string>();
        }

        protected override void OnRequestProcessingResumed()
        {
            base.OnRequestProcessingResumed();
            // All queued rics go out as one comma-joined request. The queue is then dropped, so
            // later calls send directly.
            if(this.pendingRicRequests.Count > 0)
            {
                RequestRics(this.pendingRicRequests);
            }
            this.pendingRicRequests = null;
        }

        /// <summary>
        /// Feststellen, ob der instrument Reuters-Instrument ist, ob der Instrumenten-String mit "$" beginnt.
        /// </summary>
        /// <param name="instrument">Das zuprüfende Instrument.</param>
        /// <returns>True, wenn das instrument mit "$" beginnt, sonst false.</returns>
        public static bool IsReutersInstrument(string instrument)
        {
            return instrument.StartsWith(InstrumentPrefix);
        }

        /// <summary>
        /// Holt den ric für ein Reuters-Instrument..
        /// </summary>
        /// <param name="instrument">Das Instrument, für das der Ric abgefragt wird.</param>
        /// <returns>Den Ric für das abgefragte Instrument. Ist das Instrument nicht länger als "$", wird String.Empty geliefert.</returns>
        public static string GetRic(string instrument)
        {
            // Precondition: the instrument carries the prefix, because the first
            // InstrumentPrefix.Length characters are dropped without a check. Example: "$ABC.DE"
            // gives "ABC.DE", and "$" gives String.Empty.
            if(instrument.Length > InstrumentPrefix.Length)
            {
                return instrument.Substring(InstrumentPrefix.Length);
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Holt den instrument für ein Reuters-Instrument..
        /// </summary>
        /// <param name="ric">Das ric für das das Instrument abgefragt wird.</param>
        /// <returns>Das Instrument zum ric, mit vorangestelltem "$".</returns>
        public static string GetInstrument(string ric)
        {
            return InstrumentPrefix + ric;
        }

        /// <summary>
        /// Takes an instrument, not a ric, and strips the prefix before the lookup. Rics never
        /// seen, or seen only with Unknown, return Unknown.
        /// </summary>
        public RicType GetRicType(string instrument)
        {
            RicType ricType;
            if(this.ricTypes.TryGetValue(ReutersFieldProvider.GetRic(instrument), out ricType))
            {
                return ricType;
            }
            else
            {
                return RicType.Unknown;
            }
        }

        /// <summary>
        /// Stores a known type and logs when it changes. Unknown is never stored, so an earlier
        /// known type survives a later technical error. Every call, Unknown included, notifies
        /// pendingChainRics, so a chain member counts as answered even when its outcome is an
        /// error.
        /// </summary>
        private void SaveRicType(string ric, RicType ricType)
        {
            if(ricType != RicType.Unknown)
            {
                RicType formerRictype;
                if(this.ricTypes.TryGetValue(ric, out formerRictype) && formerRictype != ricType)
                {
                    AppUtils.Logger.Info("ReutersFieldProvider: Änderung des RicType für '" + ric + "' von " + formerRictype.ToString() + " nach " + ricType.ToString() + ".");
                }
                ricTypes[ric] = ricType;
            }
            this.pendingChainRics.Remove(ric);
        }

        #region Request processing
        /// <summary>
        /// An instrument becomes current only after a processed response or a completed chain has
        /// added it to currentInstruments.
        /// </summary>
        protected override bool HasCurrentData(string instrument)
        {
            return this.currentInstruments.Contains(instrument);
        }

        /// <summary>
        /// Wird aufgerufen nachdem ein Instrument hinzugefügt wurde. Anfrage an Reuters absetzen.
        /// </summary>
        /// <param name="request">Die ursprüngliche Anfrage</param>
        protected override void OnInstrumentAdded(FieldProviderByInstrument.InstrumentRequest request)
        {
            // While processing is suspended the ric is queued once; otherwise it is sent at once
            // as a one-element request.
            string ric = GetRic(request.Instrument);

            if(this.RequestProcessingSuspended)
            {
                if(!this.pendingRicRequests.Contains(ric))
                {
                    this.pendingRicRequests.Add(ric);
                }
            }
            else
            {
                List<string> rics = new List<string>();
                rics.Add(ric);
                RequestRics(rics);
            }

            // An update request changes the set of snapshot instruments, so the server is told to
            // recompute HasSnapshotInstruments.
            if(request.Update)
            {
                fieldServer.UpdateHasSnapshotInstruments();
            }
        }

        /// <summary>
        /// Wird aufgeruren nachdem ein Instrument entfernt wurde, Cache clearen für dieses Instrument.
        /// </summary>
        /// <param name="request">Die ursprüngliche Anfrage</param>
        protected override void OnInstrumentRemoved(FieldProviderByInstrument.InstrumentRequest request)
        {
            string instrument = request.Instrument;
            // Cleanup happens only once no recap or update consumer remains for the instrument.
            if(!(this.recapInstruments.ContainsKey(instrument) || this.updateInstruments.ContainsKey(instrument)))
            {
                string ric = GetRic(instrument);

                RicType ricType;
                // For a chain, the member instruments stored in its chain field are released with
                // a ChainConsumer equal to the one that requested them. The releases are bracketed
                // by suspend and resume so that any resulting requests are batched. The cast
                // requires the cached chain field of the instrument to be a ReutersChainField.
                if(this.ricTypes.TryGetValue(ric, out ricType) && ricType == RicType.Chain)
                {
                    string[] instruments = ((ReutersChainField)this.FieldCache[instrument, fieldIdChain]).Instruments;
                    if(instruments != null && instruments.Length > 0)
                    {
                        ChainConsumer chainConsumer = new ChainConsumer(ric);
                        SuspendRequestProcessing();
                        foreach(string instr in instruments)
                        {
                            Release(chainConsumer, instr);
                        }
                        ResumeRequestProcessing();
                    }
                }

                RemoveFromCache(request.Instrument);
                this.currentInstruments.Remove(instrument);
            }

            if(request.Update)
            {
                fieldServer.UpdateHasSnapshotInstruments();
            }

            // Runs whether or not consumers remain.
            RemovePendingRecap(instrument);
        }

        /// <summary>
        /// Re-requests every instrument with update consumers in one batch. RequestRics still drops
        /// quotes fresher than quoteRefreshIntervall.
        /// </summary>
        protected internal override void RefreshSnapshotInstruments()
        {
            List<string> rics = new List<string>();
            foreach(string instrument in this.updateInstruments.Keys)
            {
                rics.Add(GetRic(instrument));
            }
            RequestRics(rics);
        }
        #endregion Request processing

        #region Request/Response
        /// <summary>
        /// Each ric whose GetRicType lookup yields Unavailable is reported to the server instead of
        /// being sent, and quotes fresher than quoteRefreshIntervall are skipped. The rest are
        /// joined with the separator, so ABC.DE and XYZ.L become "ABC.DE,XYZ.L". That string
        /// travels in a RequestId passed as user state, so the completion handler can match the
        /// response. An empty filtered list sends nothing.
        /// </summary>
        private void RequestRics(List<String> rics)
        {
            List<string> ricsFiltered = new List<string>();
            foreach(string ric in rics)
            {
                RicType ricType = this.GetRicType(ric);
                if(ricType == RicType.Unavailable)
                {
                    this.fieldServer.OnInstrumentUnavailable(new FieldServer.InstrumentUnavailableEventArgs(GetInstrument(ric), null, GetUnavailabilityReason(ricType)));
                }
                else
                {
                    DateTime timeStamp;
                    if(this.quoteTimeStamps.TryGetValue(ric, out timeStamp))
                    {
                        if((DateTime.Now - timeStamp).TotalMilliseconds < this.quoteRefreshIntervall)
                        {
                            continue;
                        }
                    }
                    ricsFiltered.Add(ric);
                }
            }
            if(ricsFiltered.Count > 0)
            {
                RequestId requestId = new RequestId(String.Join(separator.ToString(), ricsFiltered.ToArray()));
                // The logged-in user and the international flag accompany every request; the
                // result arrives in service_GenericRequestCompleted.
                this.service.GenericRequestAsync(this.dataCore.LoginStatus.User, requestId.Request, this.international, requestId);
                AppUtils.Logger.Info("ReutersFieldProvider: Anfrage abgesetzt: " + requestId.Request);
            }
        }

        /// <summary>
        /// Per-request token. A process-wide counter, guarded by a lock, gives each instance an Id,
        /// and Request holds the comma-joined rics that the handler compares with the response. At
        /// long.MaxValue the counter resets to 0 and is then incremented, so the next Id is 1.
        /// </summary>
        class RequestId
        {
            private static long id = 0;
            private static object syncRoot = new Object();

            public readonly long Id;
            public readonly string Request;

            public RequestId(string request)
            {
                lock(syncRoot)
                {
                    if(id == long.MaxValue)
                    {
                        id = 0;
                    }
                    id++;
                    this.Id = id;
                }
                this.Request = request;
            }

            public override string ToString()
            {
                return this.Request;
            }
        }

        /// <summary>
        /// True unless some instrument in updateInstruments has a consumer that is not a
        /// ChainConsumer. Instruments without update consumers are ignored, so an empty array, or
        /// one with nothing registered, returns true. The handler uses the result to decide whether
        /// chains in a response are expanded.
        /// </summary>
        private bool IsChainRequest(string[] instruments)
        {
            foreach(string instrument in instruments)
            {
                Dictionary<string, List<object>> dataConsumers;
                if(updateInstruments.TryGetValue(instrument, out dataConsumers))
                {
                    foreach(List<object> fieldConsumers in dataConsumers.Values)
                    {
                        foreach(object fieldConsumer in fieldConsumers)
                        {
                            if(!(fieldConsumer is ChainConsumer))
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }
        #endregion Request/Response

        private void AlterResponse(GenericRequestCompletedEventArgs e)
        {
            if(e.Result.ReutersError.IsError)
            {
                e.Result.ReutersError.IsError = false;
                string[] instruments = e.Result.Request.Split(ReutersFieldProvider.separator);
                e.Result.Pages = new ReutersPage[instruments.Length];
                for(int i = 0; i < instruments.Length; i++)
                {
                    ReutersPage page = new ReutersPage();
                    e.Result.Pages[i] = page;
                    page.RequestedRic = instruments[i];
                    switch(page.RequestedRic)
                    {
                        case "A":
                            page.PageText = @"<element>
<instrumentdata>
<iid>2934405.iid</iid>
<isin>LU0277593512</isin>
<wkn>A0MJRB</wkn>\r<name>(L) LIQUID EURO PREMIUM A CAP</name>
<type>FND</type>
</instrumentdata>
<quotedata>
<qid>4939740.qid</qid>
<vwdcode>U0277593512.FONDS.EUR</vwdcode>
<mmwkn>W00S39D</mmwkn>
<marketGalsato>FONDS</marketGalsato>
<marketName>außerbörslich</marketName>
<currencyIso>UR</currencyIso>
<quotedPer>UNIT</quotedPer>
</quotedata>
<pricedatatype>fund-ÄÖÜ</pricedatatype>
<name>(L) LIQUID EURO PREMIUM A CAP</ame>
";
                            break;
                        case "B":
                            page.PageText = "abcde" + Environment.NewLine + "fghij" + Environment.NewLine + "klmno" + Environment.NewLine + "pqrst" + Environment.NewLine + "uvwxy";
                            break;
                        default:
                            page.PageText = "NIX";
                            break;
                    }
                }
            }
        }

        #region Processing of responses
        /// <summary>
        /// Validates the response against its RequestId, reports failures per instrument, then
        /// processes pages, quotes and chains into one change list. Unknown and error rics are
        /// recorded, the changes are written to the cache in one update, and the processed rics are
        /// marked current.
        /// </summary>
        private void service_GenericRequestCompleted(object sender, GenericRequestCompletedEventArgs e)
        {
            ReutersResponse result = e.Result;
            string request = result.Request;

            //überprüfen, ob Anfrage mit Response übereinstimmt
            bool responseExpected = false;

            RequestId requestId = e.UserState as RequestId;
            // A response is accepted only when its user state is a RequestId whose request string
            // equals the one echoed by the service; any other response is logged and dropped.
            if(requestId != null && requestId.Request == request)
            {
                responseExpected = true;
            }

            if(!responseExpected)
            {
                AppUtils.Logger.Info("ReutersFieldProvider: GenericRequestCompleted für Request '" + request + "' bei ungültigem UserState '" + (e.UserState != null ? e.UserState.ToString() : "null") + "'.");
                return;
            }

            string[] rics = request.Split(ReutersFieldProvider.separator);
            string[] instruments = new string[rics.Length];
            // Rics are trimmed after splitting, so "ABC.DE, XYZ.L" yields "ABC.DE" and "XYZ.L";
            // instruments are rebuilt by adding the prefix.
            for(int j = 0; j < rics.Length; j++)
            {
                rics[j] = rics[j].Trim();
                instruments[j] = ReutersFieldProvider.GetInstrument(rics[j]);
            }

            // On a transport failure every requested instrument is reported unavailable with
            // RequestError, and nothing is cached or typed.
            if(e.Error != null)
            {
                AppUtils.Logger.Info("ReutersFieldProvider: GenericRequestCompleted fehlgeschlagen für Request '" + request + "' mit AsyncError: " + e.Error.Message);
                for(int i = 0; i < instruments.Length; i++)
                {
                    this.fieldServer.OnInstrumentUnavailable(new FieldServer.InstrumentUnavailableEventArgs(instruments[i], null, UnavailabilityReason.RequestError));
                }
                return;
            }

            // On a service error, a technical error passes Unknown, which keeps any earlier type,
            // and any other error stores Unavailable. Both cases report every instrument with
            // RequestError and, through SaveRicType, still settle chains waiting on these rics.
            if(result.ReutersError.IsError)
            {
                string message = "ReutersFieldProvider: GenericRequestCompleted fehlgeschlagen für Request '" + request + "' mit ";
                RicType ricType;
                if(result.ReutersError.IsvwdTechnicalError)
                {
                    message += "GalsatoTechnicalError: " + result.ReutersError.GalsatoTechnicalErrorText;
                    ricType = RicType.Unknown;
                }
                else
                {
                    message += "ReuterError: " + result.ReutersError.ErrorText;
                    ricType = RicType.Unavailable;
                }
                AppUtils.Logger.Info(message);

                for(int i = 0; i < instruments.Length; i++)
                {
                    SaveRicType(rics[i], ricType);
                    this.fieldServer.OnInstrumentUnavailable(new FieldServer.InstrumentUnavailableEventArgs(instruments[i], null, UnavailabilityReason.RequestError));
                }
                return;
            }

            List<FieldCache.FieldCacheChange> changes = new List<FieldCache.FieldCacheChange>();
            List<string> processedRics = new List<string>();

            // Pages and quotes are handled in response order and append to the same change list.
            int countPages = result.Pages.Length;
            for(int i = 0; i < countPages; i++)
            {
                ReutersPage page = result.Pages[i];
                ProcessPage(page, changes);
                processedRics.Add(page.RequestedRic);
            }

            int countQuotes = result.Quotes.Length;
            for(int i = 0; i < countQuotes; i++)
            {
                ReutersQuote quote = result.Quotes[i];
                ProcessQuote(quote, changes);
                processedRics.Add(quote.RequestedRic);
            }

            int countChains = 0;
            // When every requested instrument is held only by chains, chains in the response just
            // have their type recorded. They are not expanded, countChains stays 0, and their rics
            // are not marked current. Otherwise all chains are processed.
            if(result.ChainList.Length > 0)
            {
                if(!IsChainRequest(instruments))
                {
                    countChains = result.ChainList.Length;
                }
                else
                {
                    foreach(ReutersChain chain in result.ChainList)
                    {
                        SaveRicType(chain.RequestedRic, RicType.Chain);
                    }
                }
            }

            for(int i = 0; i < countChains; i++)
            {
                ReutersChain chain = result.ChainList[i];
                bool recapPending;
                ProcessChain(chain, changes, out recapPending);
                // A chain still waiting on members is left out here; PendingChainRicsManager marks
                // it current once complete.
                if(!recapPending)
                {
                    processedRics.Add(chain.RequestedRic);
                }
            }

            // Unknown rics are typed Unavailable with reason NotFound; error rics are passed as
            // Unknown with reason NotDefined.
            ProcessUnknownRics(result.UnknownRics);
            ProcessErrorRics(result.ErrorRics);

            // All changes from one response go to the cache in a single update.
            if(changes.Count > 0)
            {
                FieldCache.Add(changes, FieldCache.FieldCacheChangeType.Update);
            }

            // Processed rics clear their pending recap and become current after the cache update,
            // so HasCurrentData turns true only once their values are stored.
            foreach(string ric in processedRics)
            {
                string instrument = FieldServer.GetInstrumentFromRic(ric);
                RemovePendingRecap(instrument);
                AddCurrentInstrument(instrument);
            }
        }

        private void AddCurrentInstrument(string instrument)
        {
            if(!this.currentInstruments.Contains(instrument))
            {
                this.currentInstruments.Add(instrument);
            }
        }

        /// <summary>
        /// Stores the whole page text under the page field in pull mode and types the ric as Page.
        /// </summary>
        private void ProcessPage(ReutersPage page, List<FieldCache.FieldCacheChange> changes)
        {
            string ric = page.RequestedRic;
            SaveRicType(ric, RicType.Page);
            AppUtils.Logger.Info("ReutersFieldProvider: Page '" + ric + "' empfangen.");
            string instrument = GetInstrument(ric);
            changes.Add(new FieldCache.FieldCacheChange(instrument, fieldIdPage, page.PageText, Field.DataQuality.Realtime, Field.DataMode.Pull));
        }

        /// <summary>
        /// Converts a field's text by its data type, with null meaning no value. For doubles,
        /// digits receives the count of characters after the '.': "12.345" has it at index 2 of 6
        /// characters, giving 6-2-1 = 3. "100" gives 0, and so does ".5", since index 0 is not
        /// greater than 0. Other types leave digits untouched.
        /// </summary>
        private static object ConvertValue(FieldMetaData fieldMetaData, string input, ref int digits)
        {
            switch(fieldMetaData.DataType)
            {
                case FieldDataType.Double:
                    if(input.Length > 0 && input != noValue && input != noValue)
                    {
                        double outputDouble;
                        // NumberStyles.Number accepts surrounding white space, a leading sign,
                        // thousands separators and one decimal point, so "1,234.5" parses to
                        // 1234.5 with 1 digit.
                        if(Double.TryParse(input, NumberStyles.Number, ReutersFieldProvider.cultureInfoEnUS.NumberFormat, out outputDouble))
                        {
                            int index = input.IndexOf(cultureInfoEnUS.NumberFormat.NumberDecimalSeparator);
                            digits = index > 0 ? input.Length - index - 1 : 0;
                            return outputDouble;
                        }
                        else
                        {
                            AppUtils.Logger.Info("ReutersFieldProvider: ungültiger Wert '" + input + "' für " + fieldMetaData.Id + ".");
                        }
                    }
                    return null;
                case FieldDataType.Int:
                    if(input.Length > 0 && input != noValue)
                    {
                        uint outputUint;
                        // Parsed as unsigned, so a negative value such as "-5", or one above
                        // UInt32.MaxValue, fails, is logged and yields null. A successful result
                        // is boxed as uint.
                        if(UInt32.TryParse(input, NumberStyles.Integer, ReutersFieldProvider.cultureInfoEnUS.NumberFormat, out outputUint))
                        {
                            return outputUint;
                        }
                        else
                        {
                            AppUtils.Logger.Info("ReutersFieldProvider: ungültiger Wert '" + input + "' für " + fieldMetaData.Id + ".");
                        }
                    }
                    return null;
                case FieldDataType.Date:
                case FieldDataType.Time:
                    // Only date and time text is trimmed here; the number styles above already
                    // allow surrounding white space.
                    input = input.Trim();
                    if(input.Length > 0 && input != noValue)
                    {

                        DateTime outputTime;
                        if(DateTime.TryParse(input, ReutersFieldProvider.cultureInfoEnUS.DateTimeFormat, DateTimeStyles.None, out outputTime))
                        {
                            return outputTime;
                        }
                        else
                        {
                            AppUtils.Logger.Info("ReutersFieldProvider: ungültiger Wert '" + input + "' für " + fieldMetaData.Id + ".");
                        }
                    }
                    return null;
                case FieldDataType.String:
                    // Strings pass through unchanged, including empty text and "n.a.".
                    return input;

                // Object, the type GetFieldDataType yields for "Object", lands here and produces
                // null.
                default:
                    AppUtils.Logger.Info("ReutersFieldProvider: unbekannter FieldDataType: " + fieldMetaData.DataType.ToString());
                    return null;
            }
        }

        /// <summary>
        /// Maps the security-type code of a quote's _TYPE field. Several codes share one SecType,
        /// and any code not listed gives Unknown, which the caller ignores.
        /// </summary>
        private SecType GetSecType(string reutersSecType)
        {
            //"BON|CIN|COM|COP|CUR|CWA|ETF|FND|FON|FUN|FX|IKN|IRT|IWA|LBO|LIN|LKT|LSH|LZE|MIS|OPT|PIN|SHA|STO|SWP|WAR|ZER|ZIN";
            switch(reutersSecType)
            {
                case "STO":
                    return SecType.Stock;
                case "IND":
                    return SecType.Index;
                case "FUN":
                    return SecType.Fund;
                case "FU1":
                    return SecType.Fund;
                case "WAR":
                case "WA1":
                    return SecType.Warrant;
                case "FUT":
                case "CFU":
                    return SecType.Future;
                case "CUR":
                    return SecType.Currency;
                case "BON":
                case "BO1":
                case "ZBO":
                    return SecType.Bond;
                case "IN1":
                case "IN2":
                case "IN3":
                    return SecType.Bond;
                case "CER":
                case "CE1":
                    return SecType.Certificate;
                case "COP":
                case "OPT":
                    return SecType.Option;
                case "COM":
                    return SecType.Commodity;
                default:
                    return SecType.Unknown;
            }
        }

        /// <summary>
        /// Types the ric as Quote and turns each mapped quote field into a push change for the
        /// instrument. _TYPE goes to the server's security-type cache, and unmapped field names are
        /// only logged.
        /// </summary>
        private void ProcessQuote(ReutersQuote quote, List<FieldCache.FieldCacheChange> changes)
        {
            string ric = quote.RequestedRic;
            SaveRicType(ric, RicType.Quote);
            AppUtils.Logger.Info("ReutersFieldProvider: Quote '" + ric + "' empfangen.");
            string instrument = GetInstrument(ric);
            bool hasRic = false;
            foreach(RQF fieldItem in quote.FieldList)
            {
                // Keyed by ric without the prefix, and not stored as a field of its own.
                if(fieldItem.F == reutersFieldIdSecType)
                {
                    SecType secType = GetSecType(fieldItem.V);
                    if(secType != SecType.Unknown)
                    {
                        fieldServer.SecurityTypeCache[ric] = secType;
                    }
                }
                else
                {
                    FieldMetaData fieldMetaData;
                    if(fieldMapping.TryGetValue(fieldItem.F, out fieldMetaData))
                    {
                        // Stays -1 unless the value is a double, meaning no decimal count is
                        // given.
                        int decimalPlaces = -1;
                        object value = ConvertValue(fieldMetaData, fieldItem.V, ref decimalPlaces);
                        // Values that fail conversion are dropped rather than stored as null.
                        if(value != null)
                        {
                            changes.Add(new FieldCache.FieldCacheChange(instrument, fieldMetaData.Id, value, Field.DataQuality.Realtime, Field.DataMode.Push, decimalPlaces));
                            if(fieldMetaData.Id == fieldIdRic)
                            {
                                hasRic = true;
                            }
                        }
                    }
                    else
                    {
                        AppUtils.Logger.Info("ReutersFieldProvider: Daten für unbekanntes Feld '" + fieldItem.F + "'");
                    }
                }
            }
            // Every quote gets a RIC field: if the response supplied none that converted, the
            // prefixed instrument string itself is stored as its value.
            if(!hasRic)
            {
                changes.Add(new FieldCache.FieldCacheChange(instrument, fieldIdRic, instrument, Field.DataQuality.Realtime, Field.DataMode.Push, -1));
            }
            // Timestamp read by RequestRics for throttling.
            this.quoteTimeStamps[ric] = DateTime.Now;
        }

        /// <summary>
        /// Builds the chain field, an array of member instruments in response order, and decides
        /// whether it can be published now. If any member's type is Unknown, the change is parked
        /// in pendingChainRics, those members are requested under a ChainConsumer for this chain
        /// inside a suspend/resume bracket, and recapPending is true.
        /// </summary>
        private void ProcessChain(ReutersChain chain, List<FieldCache.FieldCacheChange> changes, out bool recapPending)
        {
            string ric = chain.RequestedRic;
            SaveRicType(ric, RicType.Chain);
            AppUtils.Logger.Info("ReutersFieldProvider: Chain '" + ric + "' empfangen.");
            string instrument = GetInstrument(ric);
            List<String> chainList = new List<string>();
            foreach(RCF fieldItem in chain.FieldList)
            {
                // Duplicate members stay in the instruments array, but each unknown ric is awaited
                // only once.
                chainList.Add(fieldItem.RIC);
            }

            string[] instruments = new string[chainList.Count];
            List<string> unknownRicList = new List<string>();
            for(int j = 0; j < chainList.Count; j++)
            {
                string rici = chainList[j];
                string instrumenti = ReutersFieldProvider.GetInstrument(rici);
                instruments[j] = instrumenti;
                // GetRicType takes an instrument, so the prefixed form is passed.
                if(GetRicType(instrumenti) == RicType.Unknown && !unknownRicList.Contains(rici))
                {
                    unknownRicList.Add(rici);
                }
            }

            FieldCache.FieldCacheChange fieldCacheChange = new FieldCache.FieldCacheChange(instrument, fieldIdChain, instruments, Field.DataQuality.Realtime, Field.DataMode.Push);
            if(unknownRicList.Count == 0)
            {
                recapPending = false;
                changes.Add(fieldCacheChange);
            }
            else
            {
                recapPending = true;
                this.pendingChainRics.Add(fieldCacheChange, unknownRicList);

                ChainConsumer chainConsumer = new ChainConsumer(ric);
                SuspendRequestProcessing();
                for(int i = 0; i < unknownRicList.Count; i++)
                {
                    // Only the RIC field of each member is requested. When a response handler
                    // calls SaveRicType for that member, the member is removed from the parked
                    // entry.
                    Request(chainConsumer, GetInstrument(unknownRicList[i]), fieldIdRic, true);
                }
                ResumeRequestProcessing();
            }
        }

        internal override bool IsSnapshotField(FieldMetaData fieldMetaData, string instrument)
        {
            return true;
        }

        /// <summary>
        /// Unknown gives NotDefined and Unavailable gives NotFound; any other type gives the
        /// generic Unknown reason.
        /// </summary>
        private static UnavailabilityReason GetUnavailabilityReason(RicType ricType)
        {
            UnavailabilityReason unavailabilityReason = UnavailabilityReason.Unknown;
            switch(ricType)
            {
                case RicType.Unknown:
                    unavailabilityReason = UnavailabilityReason.NotDefined;
                    break;
                case RicType.Unavailable:
                    unavailabilityReason = UnavailabilityReason.NotFound;
                    break;
            }
            return unavailabilityReason;
        }

        /// <summary>
        /// Records the type of each ric and reports its instrument unavailable with the matching
        /// reason; a null array is ignored.
        /// </summary>
        private void ProcessRics(string[] rics, RicType ricType)
        {
            if(rics != null)
            {
                foreach(string ric in rics)
                {
                    SaveRicType(ric, ricType);
                    AppUtils.Logger.Info("ReutersFieldProvider: " + ricType.ToString() + " '" + ric + "' empfangen.");
                    this.fieldServer.OnInstrumentUnavailable(new FieldServer.InstrumentUnavailableEventArgs(GetInstrument(ric), null, GetUnavailabilityReason(ricType)));
                }
            }
        }

        private void ProcessUnknownRics(string[] unknownRics)
        {
            ProcessRics(unknownRics, RicType.Unavailable);
        }

        private void ProcessErrorRics(string[] errorRics)
        {
            ProcessRics(errorRics, RicType.Unknown);
        }
        #endregion
    }
}
