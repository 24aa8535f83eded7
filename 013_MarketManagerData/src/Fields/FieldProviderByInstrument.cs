namespace MarketManager.Data.Fields
{
    using System;
    using System.Collections.Generic;

    /// <summary> Abstract base class for instrument-based field providers. </summary>
    /// <remarks> This class provides the basic functionality for all instrument-based field providers. </remarks>
    internal abstract class FieldProviderByInstrument : FieldProvider
    {
        /// <summary> Determines if the specified instrument has current data. </summary>
        /// <param name="instrument"> The instrument. </param>
        /// <returns> True if the instrument has current data; otherwise, false. </returns>
        protected abstract bool HasCurrentData(string instrument);

        /// <summary> Initializes a new instance of the <see cref="FieldProviderByInstrument" /> class. </summary>
        /// <param name="fieldServer"> The fieldServer. Multiple field-providers may share one <see cref="FieldServer" />. </param>
        public FieldProviderByInstrument(FieldServer fieldServer) : base(fieldServer) { }

        /// <summary> Gets instruments of consumers for FieldProviderInstrument(s). </summary>
        /// <remarks> Containts the actually used instruments by substitute consumers for FieldProvider(s). </remarks>
        protected Dictionary<string, Dictionary<string, List<object>>> recapInstruments = new Dictionary<string, Dictionary<string, List<object>>>();

        /// <summary> Gets instruments of consumers for UpdateFieldProviderInstruments(s). </summary>
        /// <remarks> Containts the actually used instruments by substitute consumers. </remarks>
        protected Dictionary<string, Dictionary<string, List<object>>> updateInstruments = new Dictionary<string, Dictionary<string, List<object>>>();

        /// <summary>
        /// Gets avaliable instruments by a given a list of consumers.
        /// </summary>
        /// <param name="consumers">Consumer instance to identify the subscribing consumer.</param>
        /// <param name="update">Value indicating update or recap.</param>
        /// <returns>The avaliable instruments.</returns>
        protected List<string> GetInstruments(List<object> consumers, bool update) {
            // Returns each instrument at least once when any of its fields has at least one of the
            // given consumers; an empty consumer list gives an empty result. The lock is the same
            // one Request and Release take, so the nested dictionaries cannot change mid-walk.
            lock (this.cb) {
                var result = new List<string>();
                // Order follows the dictionary enumeration, so callers should not rely on it.
                foreach (KeyValuePair<string, Dictionary<string, List<object>>> pair in this.GetInstruments(update)) {
                    var found = false;
                    foreach (var list in pair.Value.Values) {
                        foreach (var consumer in list) {
                            if (consumers.Contains(consumer)) {
                                found = true;
                                break;
                            }
                        }
                        // Only the inner loop is left by the first break; this second check stops
                        // scanning the remaining fields once a match is known.
                        if (found) {
                            break;
                        }
                    }
                    if (found) {
                        result.Add(pair.Key);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Moves every subscription held under oldInstrument to newInstrument as substitute
        /// consumers, so the original consumers keep receiving values under the new name.
        /// </summary>
        protected virtual void HandleNameChange(string oldInstrument, string newInstrument, bool update) {
            // Runs before the lock so cached values already sit under every alias when the
            // re-issued requests below look for current data.
            this.CopyCaches(newInstrument);
            if (this.SuspendedRequestProcessingSupported) {
                // Request processing stays suspended while requests are re-issued in bulk and is
                // resumed only afterwards, so the batch is handled together.
                SuspendRequestProcessing();
            }
            lock (this.cb) {
                // A snapshot is taken because Request below writes into the same dictionaries;
                // iterating the live collection while it changes would throw.
                var bufferedInstruments = new Dictionary<string, List<object>>();

                Dictionary<string, List<object>> instruments;
                if (this.GetInstruments(update).TryGetValue(oldInstrument, out instruments)) {
                    foreach (KeyValuePair<string, List<object>> instrument in instruments) {
                        // Each consumer list is copied, not shared, so later additions to the old
                        // entry do not leak into the loop.
                        bufferedInstruments.Add(instrument.Key, new List<object>(instrument.Value));
                    }
                }
                foreach (KeyValuePair<string, List<object>> fieldIdValue in bufferedInstruments) {
                    string fieldId = fieldIdValue.Key;
                    foreach (object consumer in fieldIdValue.Value) {
                        // A consumer that is already a SubstituteConsumer is wrapped again; its
                        // hash code comes from the struct's own id, which is the same for both
                        // wrappers.
                        Request(new SubstituteConsumer(consumer), newInstrument, fieldId, update);
                    }
                }
            }
            if (this.SuspendedRequestProcessingSupported) {
                ResumeRequestProcessing();
            }
        }

        /// <summary> Copies the caches of the source to all of its aliases. </summary>
        private void CopyCaches(string source) {
            // The alias is first resolved to its name, so the copy reaches every alias of that
            // name, including the source itself.
            var name = fieldServer.InstrumentAliases.GetNameFromAlias(source);
            var aliases = fieldServer.InstrumentAliases.GetAliases(name);
            foreach (string alias in aliases) {
                // Kopiere SecurityTypeCache
                this.CopySecurityTypeCache(source, alias);

                // Kopiere den FieldCache
                ((ExtendedFieldCache)this.FieldCache).CopyFieldsInternal(source, alias);

                // Frage danach den alle Werte einmalig ab
                fieldServer.AddRequestedOnceInstrument(alias, source);
            }
        }

        /// <summary> Copies the security type cache. </summary>
        /// <param name="source">The source.</param>
        /// <param name="alias">The alias.</param>
        private void CopySecurityTypeCache(string source, string alias) {
            // An existing entry under the alias is never overwritten, and nothing happens when the
            // source has no entry.
            if (!fieldServer.SecurityTypeCache.Contains(alias) && fieldServer.SecurityTypeCache.Contains(source)) {
                fieldServer.SecurityTypeCache[alias] = fieldServer.SecurityTypeCache[source];
            }
        }

        /// <summary>
        /// The base version always reports Unknown, which Request treats as not unavailable: a
        /// pending recap is queued and OnInstrumentAdded is raised.
        /// </summary>
        protected virtual InstrumentAvailability IsAvailable(string instrument, bool update) {
            return InstrumentAvailability.Unknown;
        }

        protected virtual void OnInstrumentAdded(InstrumentRequest request) { }
        protected virtual void OnInstrumentRemoved(InstrumentRequest request) { }

        /// <summary> Consolidates the field ids. </summary>
        /// <remarks> This method copies all members of the source which are not
        /// in target to the target list. </remarks>
        /// <param name="source"> The source. </param>
        /// <param name="target"> The target. </param>
        private void ConsolidateFieldIds(IEnumerable<string> source, List<string> target) {
            foreach (string fieldId in source) {
                if (!target.Contains(fieldId)) {
                    target.Add(fieldId);
                }
            }
        }

        /// <summary> Gets all currently requested instruments.</summary>
        /// <param name="update"> <i>true</i> for update requests, <i>false</i> for recap requests. </param>
        /// <returns> The requested instruments. </returns>
        /// <remarks> The collection is organized by instrument, field and consumer. </remarks>
        protected Dictionary<string, Dictionary<string, List<object>>> GetInstruments(bool update) {
            // false selects the recap table and true the update table; the two are kept apart, so
            // one consumer can hold both kinds for the same field.
            if (!update) {
                return this.recapInstruments;
            } else {
                return this.updateInstruments;
            }
        }

        /// <summary>
        /// Marks a consumer forwarded to another instrument name, so the Release overloads do not
        /// forward it a second time. Equality uses only the wrapped object's hash code, so two
        /// different consumers with equal hash codes count as one.
        /// </summary>
        internal struct SubstituteConsumer {
            private int id;
            private object consumer;

            public SubstituteConsumer(object consumer) {
                this.id = consumer.GetHashCode();
                this.consumer = consumer;
            }

            public int Id {
                get { return id; }
            }

            public object Consumer {
                get { return consumer; }
            }

            public override int GetHashCode() {
                return this.id;
            }

            public override bool Equals(object obj) {
                return obj is SubstituteConsumer && ((SubstituteConsumer)obj).id == this.id;
            }

            public static bool operator ==(SubstituteConsumer lhs, SubstituteConsumer rhs) {
                return lhs.Equals(rhs);
            }

            public static bool operator !=(SubstituteConsumer lhs, SubstituteConsumer rhs) {
                return !(lhs == rhs);
            }
        }

        /// <summary>
        /// Equals compares Instrument and Update, but GetHashCode falls back to the default struct
        /// hash; keep both consistent before using this as a dictionary key.
        /// </summary>
        protected struct InstrumentRequest {
            public readonly string Instrument;
            public readonly bool Update;

            public InstrumentRequest(string instrument, bool update) {
                this.Instrument = instrument;
                this.Update = update;
            }

            public override bool Equals(object obj) {
                if (obj is InstrumentRequest) {
                    InstrumentRequest fieldRequest = (InstrumentRequest)obj;
                    return fieldRequest.Instrument == this.Instrument && fieldRequest.Update == this.Update;
                } else {
                    return false;
                }
            }

            public override int GetHashCode() {
                return base.GetHashCode();
            }

            public static bool operator ==(InstrumentRequest lhs, InstrumentRequest rhs) {
                return lhs.Equals(rhs);
            }

            public static bool operator !=(InstrumentRequest lhs, InstrumentRequest rhs) {
                return !lhs.Equals(rhs);
            }
        }

        /// <summary> Initializes a subscription-request. </summary>
        /// <param name="consumer"> Instance of an object requesting values of an instrument. </param>
        /// <param name="instrument"> Symbol of the instrument to add. </param>
        /// <param name="fieldId"> An instrument field name requested to read. </param>
        /// <param name="update"> <b>true</b> to subscribe for updates or <b>false</b> to request for recaps only. </param>
        protected internal override void Request(object consumer, string instrument, string fieldId, bool update) {
            // Becomes true only when the instrument had no entry in the chosen table, so
            // OnInstrumentAdded fires once per instrument and kind.
            bool added = false;
            // The table is picked outside the lock; this is fine only because both tables are
            // assigned once at field initialisation.
            Dictionary<string, Dictionary<string, List<object>>> instruments = this.GetInstruments(update);
            lock (this.cb) {

                Dictionary<string, List<object>> fieldIds;
                if (!instruments.TryGetValue(instrument, out fieldIds)) {
                    fieldIds = new Dictionary<string, List<object>>();
                    instruments.Add(instrument, fieldIds);
                    added = true;
                }
                List<object> consumers;
                if (!fieldIds.TryGetValue(fieldId, out consumers)) {
                    consumers = new List<object>();
                    fieldIds.Add(fieldId, consumers);
                }
                // A repeated request from the same consumer for the same field changes nothing and
                // queues no recap.
                if (!consumers.Contains(consumer)) {
                    consumers.Add(consumer);


                    // Despite its name, this is true when the provider reports the instrument
                    // Unavailable.
                    var isAvailable = this.IsAvailable(instrument, update) == InstrumentAvailability.Unavailable;

                    // With current data or an unavailable instrument no fetch will come, so the
                    // per-field recap is added and then removed at once; waiting is pointless, and
                    // the Add/Remove pair is what lets PendingRecaps act on it.
                    if (this.HasCurrentData(instrument) || isAvailable) {
                        fieldServer.PendingRecaps.Add(consumer, this, instrument, fieldId);
                        fieldServer.PendingRecaps.Remove(consumer, this, instrument, fieldId);
                    } else {
                        // Otherwise the recap is queued per instrument, without a field, until
                        // data arrives.
                        this.AddPendingRecap(consumer, instrument);
                    }
                }
                // Availability is checked again here, so an unavailable instrument is recorded but
                // never started.
                if (added && this.IsAvailable(instrument, update) != InstrumentAvailability.Unavailable) {
                    this.OnInstrumentAdded(new InstrumentRequest(instrument, update));
                }
                // When the instrument has a mapped name, the same field is requested there too,
                // under a SubstituteConsumer wrapper.
                var alias = fieldServer.InstrumentAliases.GetName(instrument);
                if (alias != null) {
                    fieldServer.Request(new SubstituteConsumer(consumer), alias, fieldId, update);
                }
            }
        }

        /// <summary> Releases the specified consumer. </summary>
        /// <param name="consumer"> The consumer. </param>
        /// <param name="instrument"> The instrument to unsubscribe. </param>
        /// <param name="fieldId"> The field to unsubscribe. </param>
        protected internal override void Release(object consumer, string instrument, string fieldId) {
            lock (this.cb) {
                // Both the recap and update tables are cleared, because the caller does not say
                // which kind it held.
                foreach (bool update in new bool[] { false, true }) {
                    Dictionary<string, Dictionary<string, List<object>>> instruments = this.GetInstruments(update);
                    Dictionary<string, List<object>> fieldIds;
                    List<object> consumers;
                    if (instruments.TryGetValue(instrument, out fieldIds) && fieldIds.TryGetValue(fieldId, out consumers)) {
                        if (consumers.Remove(consumer)) {
                            // Empty levels are pruned from the bottom up, and OnInstrumentRemoved
                            // fires only when the whole instrument entry goes.
                            if (consumers.Count == 0 && (fieldIds.Remove(fieldId)) && fieldIds.Count == 0) {
                                instruments.Remove(instrument);
                                this.OnInstrumentRemoved(new InstrumentRequest(instrument, update));
                            }
                        }
                    }
                }
                var alias = fieldServer.InstrumentAliases.GetName(instrument);
                // A SubstituteConsumer is not forwarded again, which keeps alias chains from
                // echoing releases back and forth.
                if (alias != null && !(consumer is SubstituteConsumer)) {
                    fieldServer.Release(new SubstituteConsumer(consumer), alias, fieldId);
                }
            }
        }

        protected internal override void Release(object consumer, string instrument) {
            lock (this.cb) {
                foreach (bool update in new bool[] { false, true }) {
                    Dictionary<string, Dictionary<string, List<object>>> instruments = this.GetInstruments(update);
                    Dictionary<string, List<object>> fieldIds;
                    if (instruments.TryGetValue(instrument, out fieldIds)) {
                        bool removed = false;
                        // Emptied fields are collected first and removed after the loop, because a
                        // dictionary cannot change while it is enumerated.
                        Dictionary<string, InstrumentRequest> fieldIdsToRemove = new Dictionary<string, InstrumentRequest>();
                        foreach (KeyValuePair<string, List<object>> fieldIdValue in fieldIds) {
                            string fieldId = fieldIdValue.Key;
                            List<object> fieldIdValues = fieldIdValue.Value;
                            if (fieldIdValues.Remove(consumer)) {
                                removed = true;
                                if (fieldIdValues.Count == 0) {
                                    fieldIdsToRemove.Add(fieldId, new InstrumentRequest(instrument, update));
                                }
                            }
                        }
                        foreach (KeyValuePair<string, InstrumentRequest> pair in fieldIdsToRemove) {
                            // Every entry here carries the same instrument, so at most one call
                            // removes the instrument and raises OnInstrumentRemoved.
                            if (fieldIds.Remove(pair.Key) && fieldIds.Count == 0) {
                                instruments.Remove(pair.Value.Instrument);
                                this.OnInstrumentRemoved(pair.Value);
                            }
                        }
                    }
                }
                var alias = fieldServer.InstrumentAliases.GetName(instrument);
                if (alias != null && !(consumer is SubstituteConsumer)) {
                    fieldServer.Release(new SubstituteConsumer(consumer), alias);
                }
            }
        }
        /// <summary> Releases the specified consumer. </summary>
        /// <param name="consumer"> The consumer. </param>
        protected internal override void Release(object consumer) {
            // Removes the consumer from every field of every instrument in both tables; only
            // emptied entries are pruned.
            lock (this.cb) {
                foreach (bool update in new bool[] { false, true }) {
                    Dictionary<string, Dictionary<string, List<object>>> instruments = this.GetInstruments(update);
                    List<string> instrumentsToRemove = new List<string>();
                    foreach (KeyValuePair<string, Dictionary<string, List<object>>> instrumentValue in instruments) {
                        string instrument = instrumentValue.Key;
                        bool removed = false;
                        Dictionary<string, List<object>> fieldIds = instrumentValue.Value;
                        List<string> fieldIdsToRemove = new List<string>();
                        foreach (KeyValuePair<string, List<object>> fieldIdValue in fieldIds) {
                            List<object> fieldIdValues = fieldIdValue.Value;
                            if (fieldIdValues.Remove(consumer)) {
                                removed = true;
                                if (fieldIdValues.Count == 0) {
                                    fieldIdsToRemove.Add(fieldIdValue.Key);
                                }
                            }
                        }
                        foreach (string fieldId in fieldIdsToRemove) {
                            fieldIds.Remove(fieldId);
                        }
                        // This also catches instruments that were already empty before this call,
                        // although no such entry is normally left behind.
                        if (fieldIds.Count == 0) {
                            instrumentsToRemove.Add(instrument);
                        }
                    }
                    foreach (string instrument in instrumentsToRemove) {
                        instruments.Remove(instrument);
                        this.OnInstrumentRemoved(new InstrumentRequest(instrument, update));
                    }
                }
                // Only the original consumer is forwarded, wrapped once, so every alias
                // subscription it caused is dropped.
                if (!(consumer is SubstituteConsumer)) {
                    fieldServer.Release(new SubstituteConsumer(consumer));
                }
            }
        }

        /// <summary>
        /// The update table is queued before the recap table.
        /// </summary>
        protected internal override void AddPendingRecapForAll() {
            lock (this.cb) {
                AddPendingRecapForAllInternal(this.updateInstruments);
                AddPendingRecapForAllInternal(this.recapInstruments);
            }
        }

        /// <summary>
        /// The walk runs under cb, the lock Request and Release take.
        /// </summary>
        protected override void AddPendingRecapForAllInternal(IEnumerable<KeyValuePair<string, Dictionary<string, List<object>>>> dictionary) {
            foreach (KeyValuePair<string, Dictionary<string, List<object>>> i in dictionary) {

                var instrument = i.Key;
                foreach (KeyValuePair<string, List<object>> fieldIdValue in i.Value) {
                    var fieldId = fieldIdValue.Key;
                    // Only fields that depend on the market service API are queued again; others
                    // are left as they are.
                    if (IsMsApiDependent(instrument, fieldId)) {
                        foreach (object consumer in fieldIdValue.Value) {
                            fieldServer.PendingRecaps.Add(consumer, this, instrument, fieldId);
                        }
                    }


                }

            }
        }




        protected void AddPendingRecap(object consumer, string instrument) {
            fieldServer.PendingRecaps.Add(consumer, this, instrument);
        }

        protected void RemovePendingRecap(object consumer, string instrument) {
            fieldServer.PendingRecaps.Remove(consumer, this, instrument);
        }

        protected void RemovePendingRecap(string instrument) {
            fieldServer.PendingRecaps.Remove(this, instrument);
        }

        protected void RemovePendingRecap(string instrument, string fieldId) {
            fieldServer.PendingRecaps.Remove(this, instrument, fieldId);
        }
    }
}
