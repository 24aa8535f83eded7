/*
 * Fills a set of target fields for each requested instrument from the first usable source in a
 * prioritised list read from an XML file. Requested instruments are kept in requests, and
 * FieldCache.Changing is only listened to while there is at least one. For each change the config
 * is walked in order, and the first valid non-zero price is copied together with its source id,
 * type name, date, time and quality. Simulated recaps run the same walk, but collect change
 * records and submit them in one FieldCache.Add call. cb and currentDataLock guard the shared
 * dictionaries.
 */
using MarketManager.Core;
using MarketManager.Data.Xml.Schemes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace MarketManager.Data.Fields
{
    abstract class PriorityFieldProviderBase : FieldProviderByInstrument
    {
        protected string traceClassId = "PriorityFieldProviderBase";
        /// <summary>
        /// Keys are the requested instruments and the values stay null. The count moving between
        /// zero and one decides when fieldCache_Changing is attached or detached.
        /// </summary>
        protected Dictionary<string, Object> requests = new Dictionary<string, Object>();

        /// <summary>
        /// Only the keys matter. An instrument gets a key once a price is chosen for it, once it is
        /// reported unavailable, or once this provider's recaps arrive.
        /// </summary>
        protected Dictionary<String, object> currentData = new Dictionary<String, object>();
        protected Object currentDataLock = new object();

        protected FieldIdsData[] config;
        /// <summary>
        /// Deduplicated union of the price, date and time ids of entries that passed CheckFieldId.
        /// One request per id is made for each instrument.
        /// </summary>
        protected string[] sourceFieldIds; // Felder der eingelesenen Config

        protected string configFileName = string.Empty;

        protected string priceFieldId = string.Empty;
        protected string fieldIdFieldId = string.Empty;
        protected string typeFieldId = string.Empty;
        protected string dateFieldId = string.Empty;
        protected string timeFieldId = string.Empty;
        protected string qualityFieldId = string.Empty;

        /// <summary>
        /// config and sourceFieldIds are only set by ReadConfig, which a derived constructor calls.
        /// OnInstrumentAdded dereferences sourceFieldIds.
        /// </summary>
        public PriorityFieldProviderBase(FieldServer fieldServer) : base(fieldServer)
        {
            this.fieldServer = fieldServer;
            this.fieldServer.InstrumentUnavailable += fieldServer_InstrumentUnavailable;
            this.fieldServer.RecapsReceived += fieldServer_RecapsReceived;
        }

        public override string Id
        {
            get { return "priorityFieldProviderBase"; }
        }

        protected abstract List<FieldIdsData> FillListFieldIdData(PriorityFieldIds priorityFieldsIds);

        override protected void OnInstrumentAdded(InstrumentRequest request)
        {
            string instrument = request.Instrument;

            // Adding the same instrument again does nothing, so requests are never duplicated. The
            // first instrument to arrive attaches the Changing handler.
            lock (cb)
            {
                bool wasEmpty = requests.Count == 0;
                if (!requests.ContainsKey(instrument))
                {
                    requests.Add(instrument, null);

                    if (wasEmpty && requests.Count > 0)
                        FieldCache.Changing += fieldCache_Changing;

                    // SimulatedRecapCallback runs the priority walk in collecting mode for the
                    // instruments it is given.
                    FieldCache.SimulateRecap(instrument, SimulatedRecapCallback, true); // Zeigt der Quelle an, dass dieser Wert bald einer aus der MS ist (wird aktuell in "FieldCache.SetValue" verwendet...)

                    fieldServer.SuspendRequestProcessing();

                    for (int i = 0; i < sourceFieldIds.Length; i++)
                        fieldServer.Request(this, instrument, sourceFieldIds[i], request.Update);

                    fieldServer.ResumeRequestProcessing();
                }
            }
        }

        override protected void OnInstrumentRemoved(InstrumentRequest request)
        {
            string instrument = request.Instrument;

            // Locks are taken in the order cb, then currentDataLock, the same order as the other
            // paths. Changing either order risks a deadlock.
            lock (cb)
            {
                lock (currentDataLock)
                {
                    // One Release for each Request made in OnInstrumentAdded. Removing the last
                    // instrument detaches the Changing handler.
                    if (requests.ContainsKey(instrument))
                    {
                        for (int i = 0; i < sourceFieldIds.Length; i++)
                            fieldServer.Release(this, instrument, sourceFieldIds[i]);

                        RemovePendingRecap(instrument);
                        requests.Remove(instrument);
                        if (requests.Count == 0)
                            FieldCache.Changing -= fieldCache_Changing;
                    }

                    if (!GetInstruments(!request.Update).ContainsKey(instrument))
                        RemoveFromCache(instrument);
                }

                // For an update request the current-data marker is also dropped, so HasCurrentData
                // returns false until a price, an unavailability or a recap sets it again.
                if (request.Update)
                    lock (currentDataLock)
                        currentData.Remove(instrument);
            }
        }

        override protected bool HasCurrentData(string instrument)
        {
            lock (currentDataLock)
            {
                return currentData.ContainsKey(instrument);
            }

        }

        /// <summary>
        /// The answer depends only on the source fields, whatever fieldId is asked for: it is true
        /// when the field server reports any source field as dependent.
        /// </summary>
        override protected internal bool IsMsApiDependent(string instrument, string fieldId)
        {
            return sourceFieldIds.Any(p => fieldServer.IsMsApiDependent(instrument, p));
        }

        /// <summary>
        /// With changes null, the cached target field is written directly and added to the field
        /// list of the change being processed. Otherwise only a change record is queued, and that
        /// record also carries the source's Mode.
        /// </summary>
        protected void CopyField(FieldList sourceFieldList, List<FieldCache.FieldCacheChange> changes, Field sourceField, Field targetField)
        {
            if (changes == null)
            {
                targetField.Quality = sourceField.Quality;
                targetField.Digits = sourceField.Digits;
                targetField.Value = sourceField.Value;
                AddOnce(sourceFieldList, targetField);
            }
            else
                changes.Add(new FieldCache.FieldCacheChange(targetField.Instrument, targetField.MetaData.Id, sourceField.Value, sourceField.Quality, sourceField.Mode, sourceField.Digits));
        }


        /// <summary>
        /// Returns true only when the source is among the changed fields, holds a valid value, and
        /// that value is not 0.0. A zero price counts as no price, so the walk moves on. On false
        /// both out values stay Unknown.
        /// </summary>
        protected bool CopyPriceField(FieldList sourceFieldList, List<FieldCache.FieldCacheChange> changes, string quotation, string sourceFieldId, string targetFieldId, out Field.DataQuality dataQuality, out Field.DataMode dataMode)
        {
            dataQuality = Field.DataQuality.Unknown;
            dataMode = Field.DataMode.Unknown;

            Field sourceField = FieldCache[quotation, sourceFieldId];
            if (!sourceFieldList.Contains(sourceField) || !sourceField.HasValidValue)
                return false;

            Field p = FieldCache[quotation, targetFieldId];

            if (sourceField.DoubleValue != 0.0)
            {
                CopyField(sourceFieldList, changes, sourceField, p);
                dataQuality = sourceField.Quality;
                dataMode = sourceField.Mode;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The id and type fields receive the quality and mode of the chosen price, so they match
        /// it.
        /// </summary>
        protected void AddField(FieldList sourceFieldList, List<FieldCache.FieldCacheChange> changes, string quotation, Field.DataQuality dataQuality, Field.DataMode dataMode, string fieldId, string value)
        {
            Field field = FieldCache[quotation, fieldId];

            if (changes == null)
            {
                field.Quality = dataQuality;
                field.Mode = dataMode; // Ist Impliziert durch den Quality-Parameter, der Mode ist jedoch hier vielleicht besser aufgehoben, weil vorhanden...
                field.Value = value;
                AddOnce(sourceFieldList, field);
            }
            else
                changes.Add(new FieldCache.FieldCacheChange(field.Instrument, field.MetaData.Id, value, dataQuality, dataMode));

        }
        /// <summary>
        /// Brings date or time along with the chosen price. An empty id or a missing field leaves
        /// the target untouched. A valid source that changed in this event is copied, and an
        /// unchanged valid source is copied when its value object differs from the target's.
        /// </summary>
        protected void UpdateField(FieldList sourceFieldList, List<FieldCache.FieldCacheChange> changes, string quotation, string sourceFieldId, string targetFieldId)
        {
            if (!String.IsNullOrEmpty(sourceFieldId) && !String.IsNullOrEmpty(targetFieldId))
            {
                Field sourceField = FieldCache[quotation, sourceFieldId];
                Field targetField = FieldCache[quotation, targetFieldId];

                if (sourceField != null && targetField != null)
                {
                    if (sourceFieldList.Contains(sourceField) && sourceField.HasValidValue)
                        CopyField(sourceFieldList, changes, sourceField, targetField);
                    else
                        if (sourceField.HasValidValue && sourceField.Value != targetField.Value) // Value is object...
                    {
                        CopyField(sourceFieldList, changes, sourceField, targetField);
                     }
                        else
                        {
                            // Otherwise the target is reset to Unknown with a null value and added
                            // to the list. This covers a source with no valid value, or the same
                            // value object already in the target.
                            targetField.Quality = Field.DataQuality.Unknown;
                            targetField.Value = null;
                            AddOnce(sourceFieldList, targetField);
                        }

                }
            }
        }

        /// <summary>
        /// The configured quality enum is stored as a long, and the field's own data quality is
        /// Unknown in both branches. Nothing is written when no quality field id is set.
        /// </summary>
        private void SetQualityField(FieldList sourceFieldList, List<FieldCache.FieldCacheChange> changes, string quotation, LastPriceAndYieldQuality quality, Field.DataMode dataMode)
        {
            if (!String.IsNullOrEmpty(qualityFieldId))
            {
                Field field = FieldCache[quotation, qualityFieldId];

                if (changes == null)
                {
                    field.Quality = Field.DataQuality.Unknown;
                    field.Value = (long)quality;
                    AddOnce(sourceFieldList, field);
                }
                else
                    changes.Add(new FieldCache.FieldCacheChange(field.Instrument, field.MetaData.Id, (long)quality, Field.DataQuality.Unknown, dataMode));
            }
        }
       
        protected void AddOnce(FieldList fieldList, Field field)
        {
            if (!fieldList.Contains(field))
                fieldList.Add(field);
        }

        protected void ProcessFieldCacheChange(FieldList sourceFieldList, List<FieldCache.FieldCacheChange> changes, string quotation)
        {
            String instrument = quotation;
            // The source id chosen on the previous pass, read back from the target id field. It
            // limits the walk below.
            String isPreferredFieldId = FieldCache[instrument, fieldIdFieldId].StringValue;

            // Entries are tried in priority order, and entries after the currently chosen one are
            // never reached. Example with config [A, B, C] and B chosen: a change to C alone fails
            // at A, then fails at B, which equals the current id, so the walk stops and C is
            // ignored. A change giving A a valid non-zero value takes A at once.
            foreach (FieldIdsData idsDataEntry in config)
            {
                Field.DataQuality dataQuality;
                Field.DataMode dataMode;
                if (CopyPriceField(sourceFieldList, changes, instrument, idsDataEntry.PriceId, priceFieldId, out dataQuality, out dataMode))
                {
                    AddField(sourceFieldList, changes, instrument, dataQuality, dataMode, fieldIdFieldId, idsDataEntry.PriceId);
                    AddField(sourceFieldList, changes, instrument, dataQuality, dataMode, typeFieldId, FieldCache.MetaData[idsDataEntry.PriceId].Name);
                    UpdateField(sourceFieldList, changes, instrument, idsDataEntry.DateId, dateFieldId);
                    UpdateField(sourceFieldList, changes, instrument, idsDataEntry.TimeId, timeFieldId);
                    SetQualityField(sourceFieldList, changes, instrument, idsDataEntry.Quality, dataMode);

                    // Once a price is taken, the pending recap is cleared, the instrument is
                    // marked, and the walk ends.
                    RemovePendingRecap(instrument);

                    lock (currentDataLock)
                        currentData[instrument] = null;

                    break;
                }

                if (idsDataEntry.PriceId == isPreferredFieldId)
                    break;
            }
        }

        /// <summary>
        /// Marks a requested instrument even though no price exists, so HasCurrentData becomes true
        /// and no recap stays pending for it.
        /// </summary>
        private void fieldServer_InstrumentUnavailable(object sender, FieldServer.InstrumentUnavailableEventArgs e)
        {
            lock (cb)
            {
                if (requests.ContainsKey(e.Instrument))
                {
                    RemovePendingRecap(e.Instrument);

                    lock (currentDataLock)
                        currentData[e.Instrument] = null;
                }
            }
        }

        private void fieldServer_RecapsReceived(object sender, FieldServer.RecapsReceivedEventArgs e)
        {
            // Recaps for other consumers are ignored. For this provider, every requested
            // instrument is marked, whether or not a price was chosen.
            if (e.Consumer == this)
            {
                lock (cb)
                {
                    foreach (var request in requests)
                    {
                        RemovePendingRecap(request.Key);

                        lock (currentDataLock)
                            currentData[request.Key] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Keys of e.Fields are instrument names. Each requested instrument runs the walk in
        /// direct-write mode, so its targets join that instrument's list in this event.
        /// </summary>
        private void fieldCache_Changing(object sender, FieldCache.FieldCacheChangedEventArgs e)
        {
            foreach (KeyValuePair<string, FieldList> item in e.Fields)
            {
                string instrument = item.Key; // nur der Instrumentname aka quotation!!!
                if (requests.ContainsKey(instrument))
                    ProcessFieldCacheChange(item.Value, null, instrument);
            }
        }


        private void SimulatedRecapCallback(object sender, FieldCache.FieldCacheChangedEventArgs e)
        {
            // The list is created only when a requested instrument appears. FieldCache.Add is then
            // called once with all collected records, or not at all when nothing was collected.
            List<FieldCache.FieldCacheChange> changes = null;

            foreach (KeyValuePair<string, FieldList> item in e.Fields)
            {
                string instrument = item.Key;
                if (requests.ContainsKey(instrument))
                {
                    if (changes == null)
                        changes = new List<FieldCache.FieldCacheChange>();

                    ProcessFieldCacheChange(item.Value, changes, instrument);
                }

            }

            if (changes != null && changes.Count > 0)
                FieldCache.Add(changes, FieldCache.FieldCacheChangeType.Update); // HistoryRequest somit ohne Modus. Damit wird der History_Request-Wert verwendet...

        }

        /// <summary>
        /// An empty id passes, so date and time are optional. A non-empty id needs non-null
        /// metadata of the expected type. Example: a DateId registered as String fails, and the
        /// whole entry is rejected.
        /// </summary>
        private bool CheckFieldId(string fieldId, FieldDataType dataType)
        {
            if (!string.IsNullOrEmpty(fieldId))
            {
                var fieldMetaData = FieldCache.MetaData[fieldId];
                return fieldMetaData != null && fieldMetaData.DataType == dataType;
            }
            return true;
        }
        protected void ReadConfig()
        {
            List<FieldIdsData> config = new List<FieldIdsData>();
            PriorityFieldIds priorityFieldIds = new PriorityFieldIds();

            // A failed load is logged as an error and leaves config empty. Then no source fields
            // are requested and no price is ever chosen.
            string pathToConfig = AppUtils.Settings.GetDirectory(Settings.Directory.Config);
            string configFilePath = Path.Combine(pathToConfig, configFileName);

            if (MarketManager.Core.Xml.XmlSerializationHelper.LoadXmlFile(configFilePath, priorityFieldIds, true))
            {
                WriteTraceLineStatic(TraceLevel.Info, traceClassId, null,
                    String.Format("Config gelesen aus '{0}'.", configFilePath), null);
                config = FillListFieldIdData(priorityFieldIds);
            }
            else
            {
                WriteTraceLineStatic(TraceLevel.Error, traceClassId, null,
                    String.Format("Fehler beim Lesen der Config aus '{0}'.", configFilePath), null);
            }

            // Only sourceFieldIds is filtered below. this.config keeps every entry that was read,
            // in file order.
            this.config = config.ToArray();

            //read recaps only from Fields, that have right field Types
            List<String> sourceFieldIdList = new List<string>();

            // Example: entries (P1, D1, T1) and (P2, D1, empty) give the source ids P1, D1, T1,
            // P2. Duplicates and empty ids are skipped.
            foreach (FieldIdsData fieldIds in this.config)
            {
                if (CheckFieldId(fieldIds.PriceId, FieldDataType.Double) &&
                    CheckFieldId(fieldIds.DateId, FieldDataType.Date) &&
                    CheckFieldId(fieldIds.TimeId, FieldDataType.Time))
                {
                    if (!sourceFieldIdList.Contains(fieldIds.PriceId) && !String.IsNullOrEmpty(fieldIds.PriceId))
                        sourceFieldIdList.Add(fieldIds.PriceId);
                    if (!sourceFieldIdList.Contains(fieldIds.DateId) && !String.IsNullOrEmpty(fieldIds.DateId))
                        sourceFieldIdList.Add(fieldIds.DateId);
                    if (!sourceFieldIdList.Contains(fieldIds.TimeId) && !String.IsNullOrEmpty(fieldIds.TimeId))
                        sourceFieldIdList.Add(fieldIds.TimeId);
                }
                else
                    WriteTraceLine(TraceLevel.Error, String.Format("Feldefinition verworfen wegen ungültigem Feld ({0}, {1}, {2})."
                        , fieldIds.PriceId, fieldIds.DateId, fieldIds.TimeId));
            }


            sourceFieldIds = sourceFieldIdList.ToArray();
        }


        /// <summary>
        /// The backing field is static, so one threshold is shared by every provider in this
        /// hierarchy. Its default, Verbose, lets every level through.
        /// </summary>
        static protected TraceLevel TraceLevel
        {
            get { return traceLevel; }
            set { traceLevel = value; }
        }

        protected string TraceInstanceId
        {
            get { return GetHashCode().ToString(); }
        }

        /// <summary>
        /// The parameter traceLevel shadows the static field, so the check compares the message
        /// level with the static TraceLevel property. With Off &lt; Error &lt; Warning &lt; Info
        /// &lt; Verbose, a message passes when its level is at or below the threshold. Which logger
        /// method is used depends only on whether an exception is given.
        /// </summary>
        public static void WriteTraceLineStatic(TraceLevel traceLevel, string classId, string instanceId, string message, Exception ex)
        {
            if (traceLevel <= TraceLevel)
            {
                if (ex != null)
                {
                    message += String.Format(" Exception: {0}", ex.ToString());
                    AppUtils.Logger.Error(message);
                }
                else
                {
                    AppUtils.Logger.Info(message);
                }
            }
        }

        protected void WriteTraceLine(TraceLevel traceLevel, string message, Exception ex)
        {
            WriteTraceLineStatic(traceLevel, traceClassId, TraceInstanceId, message, ex);
        }
        protected void WriteTraceLine(TraceLevel traceLevel, string message)
        {
            WriteTraceLine(traceLevel, message, null);
        }

        protected static TraceLevel traceLevel = TraceLevel.Verbose;
    }
}
