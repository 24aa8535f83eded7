namespace MarketManager.Data.Fields
{
    using System.Collections;
    using System.Collections.Generic;
    using MarketManager.Core;

    /// <summary> Abstract base class for field-based field providers. </summary>
    /// <remarks> This base class provides the basic request handling functionality. </remarks>
    internal abstract class FieldProviderByField : FieldProvider
    {
        /// <summary> Gets the fields of consumers for FieldProvider(s). </summary>
        /// <remarks> Containts the actually used fields by substitute consumers for FieldProvider(s). </remarks>
        protected ManagedFields recapFields;

        /// <summary> Gets the fields of consumers for UpdateFieldProvider(s). </summary>
        /// <remarks> Containts the actually used fields by substitute consumers for UpdateFieldProvider(s). </remarks>
        protected ManagedFields updateFields;

        /// <summary> Get fields they are stored in the <see cref="FieldProviderByField.recapFields" /> and <see cref="FieldProviderByField.updateFields" /> field. </summary>
        protected ManagedFields GetFields(bool update) {
            // false selects the recap fields and true the update fields, the same convention as
            // the instrument-based provider.
            if (!update) {
                return this.recapFields;
            } else {
                return this.updateFields;
            }
        }

        /// <summary> Handles a new subscription. </summary>
        /// <param name="request"> The request containing the needed informations. </param>
        protected abstract void OnFieldAdded(FieldRequest request);

        /// <summary> Handles the field removing. </summary>
        /// <param name="request"> The request containing the needed informations. </param>
        protected abstract void OnFieldRemoved(FieldRequest request);

        /// <summary>
        /// Both collections are created here because ManagedFields needs the provider reference and
        /// rejects a null one.
        /// </summary>
        public FieldProviderByField(FieldServer fieldServer) : base(fieldServer) {
            this.recapFields = new ManagedFields(this, false);
            this.updateFields = new ManagedFields(this, true);
        }

        /// <summary> Subscribes for a field as update or recap. </summary>
        /// <param name="consumer"> Consumer listening to updates, which might be every instance. </param>
        /// <param name="instrument"> The instrument to observe. </param>
        /// <param name="fieldId"> The field to observe. </param>
        /// <param name="update"> <b>true</b> to subscribe for updates or <b>false</b> to request for recaps only. </param>
        protected internal override void Request(object consumer, string instrument, string fieldId, bool update) {
            this.GetFields(update).Add(fieldId, instrument, consumer);
        }

        /// <summary> Unsubscribes from all fields. </summary>
        /// <param name="consumer"> Consumer listening to updates, which might be every instance. </param>
        protected internal override void Release(object consumer) {
            // A null instrument means all instruments, as handled by ManagedFields.Remove(string,
            // object).
            this.Release(consumer, null);
        }

        /// <summary> Unsubscribes from an instrument. </summary>
        /// <param name="consumer"> Consumer listening to updates, which might be every instance. </param>
        protected internal override void Release(object consumer, string instrument) {
            // Releases from both the recap and update collections, because the kind is not known.
            foreach (bool update in new bool[] { false, true }) {
                this.GetFields(update).Remove(instrument, consumer);
            }
        }

        /// <summary> Unsubscribes from a field. </summary>
        /// <param name="consumer"> Object listening to updates. </param>
        /// <param name="instrument"> The instrument to unsubscribe. </param>
        /// <param name="fieldId"> The field or to unsubscribe. </param>
        protected internal override void Release(object consumer, string instrument, string fieldId) {
            foreach (bool update in new bool[] { false, true }) {
                this.GetFields(update).Remove(fieldId, instrument, consumer);
            }
        }

        /// <summary>
        /// Handles a newly added field unless <see cref="OnBeforeFieldAdded" /> suspends it.
        /// </summary>
        /// <param name="request">Object that contains all informations about the requested field like instrument, field and update / recap.</param>
        private void OnFieldAddedInternal(FieldRequest request) {
            // OnBeforeFieldAdded can set suspended, and then the subclass is never told about the
            // new field.
            bool suspended = false;
            this.OnBeforeFieldAdded(request, ref suspended);

            if (!suspended) {
                this.OnFieldAdded(request);
            }

        }

        /// <summary>
        /// Handles in advance adding fields.
        /// </summary>
        /// <param name="request">Contains informations about field and instrument.</param>
        /// <param name="suspended">Output prevents the 'OnFieldAdded' method.</param>
        protected virtual void OnBeforeFieldAdded(FieldRequest request, ref bool suspended) { }

        /// <summary>
        /// The recap fields are queued before the update fields, the reverse of the
        /// instrument-based order.
        /// </summary>
        protected internal override void AddPendingRecapForAll() {
            lock (this.recapFields.SyncRoot) {
                AddPendingRecapForAllInternal(this.recapFields);
            }
            lock (this.updateFields.SyncRoot) {
                AddPendingRecapForAllInternal(this.updateFields);
            }
        }

        /// <summary>
        /// Here the outer key is the field id and the inner key the instrument, the opposite of
        /// FieldProviderByInstrument.
        /// </summary>
        protected override void AddPendingRecapForAllInternal(IEnumerable<KeyValuePair<string, Dictionary<string, List<object>>>> dictionary) {
            foreach (KeyValuePair<string, Dictionary<string, List<object>>> i in dictionary) {
                var fieldId = i.Key;
                foreach (KeyValuePair<string, List<object>> instrumentValue in i.Value) {

                    var instrument = instrumentValue.Key;
                    if (IsMsApiDependent(instrument, fieldId)) {
                        foreach (object consumer in instrumentValue.Value) {
                            fieldServer.PendingRecaps.Add(consumer, this, instrument, fieldId);
                        }
                    }


                }
            }
        }




        protected void AddPendingRecap(object consumer, string instrument, string fieldId) {
            fieldServer.PendingRecaps.Add(consumer, this, instrument, fieldId);
        }

        protected void RemovePendingRecap(object consumer, string instrument, string fieldId) {
            fieldServer.PendingRecaps.Remove(consumer, this, instrument, fieldId);
        }

        protected void RemovePendingRecap(object consumer, string instrument) {
            fieldServer.PendingRecaps.Remove(consumer, this, instrument);
        }

        protected void RemovePendingRecap(string instrument, string fieldId) {
            fieldServer.PendingRecaps.Remove(this, instrument, fieldId);
        }

        protected struct FieldRequest {
            public readonly string Instrument;
            public readonly string FieldId;
            public readonly bool Update;

            public FieldRequest(string instrument, string fieldID, bool update) {
                this.Instrument = instrument;
                this.FieldId = fieldID;
                this.Update = update;
            }

            public override bool Equals(object obj) {
                if (obj is FieldRequest) {
                    FieldRequest fieldRequest = (FieldRequest)obj;
                    return fieldRequest.FieldId == this.FieldId && fieldRequest.Instrument == this.Instrument && fieldRequest.Update == this.Update;
                } else {
                    return false;
                }
            }

            /// <summary>
            /// Equals compares all three members, but GetHashCode is the default struct hash; keep
            /// them consistent before using this as a key.
            /// </summary>
            public override int GetHashCode() {
                return base.GetHashCode();
            }

            public static bool operator ==(FieldRequest lhs, FieldRequest rhs) {
                return lhs.Equals(rhs);
            }

            public static bool operator !=(FieldRequest lhs, FieldRequest rhs) {
                return !lhs.Equals(rhs);
            }
        }

        /// <summary> Collection of fields and instruments used to store subscription informations. </summary>
        protected class ManagedFields : IEnumerable<KeyValuePair<string, Dictionary<string, List<object>>>> {
            private Dictionary<string, Dictionary<string, List<object>>> fields = new Dictionary<string, Dictionary<string, List<object>>>();
            private Dictionary<object, Dictionary<string, List<string>>> consumers = new Dictionary<object, Dictionary<string, List<string>>>();
            private FieldProviderByField fieldProvider;
            private bool update;
            // The SyncRoot for timing issues with recaps.
            private object syncRoot = new object();

            public ManagedFields(FieldProviderByField fieldProvider, bool update) {
                if (fieldProvider == null) {
                    throw new System.ArgumentNullException("fieldProvider");
                }
                this.fieldProvider = fieldProvider;
                this.update = update;
            }

            public object SyncRoot {
                get { return syncRoot; }
            }

            /// <summary>
            /// A new consumer always gets a pending recap first. It is dropped again when another
            /// consumer already waits on the same field and that one's recap is no longer pending,
            /// because the value is then already known.
            /// </summary>
            public void Add(string fieldId, string instrument, object consumer) {
                lock (syncRoot)  // Included for timing issues with recaps.
                {

                    // Nachsehen, ob schon eine Abfrage des Felds für irgendein Instrument durchgeführt wird.
                    bool added = false;

                    Dictionary<string, List<object>> instrumentDictionary;
                    if (!fields.TryGetValue(fieldId, out instrumentDictionary)) {
                        instrumentDictionary = new Dictionary<string, List<object>>();
                        fields.Add(fieldId, instrumentDictionary);
                    }

                    // Nachsehen, ob schon eine Abfrage von dem Instrument für das Feld durchgeführt wird.
                    List<object> consumerList;
                    object firstConsumer = null;

                    // added is true only for the first subscriber of this field and instrument,
                    // which alone starts the provider request.
                    if (!instrumentDictionary.TryGetValue(instrument, out consumerList)) {
                        consumerList = new List<object>();
                        instrumentDictionary.Add(instrument, consumerList);
                        added = true;
                    } else if (consumerList.Count > 0) {
                        // The earliest existing consumer is captured before the new one is
                        // appended, and serves as the reference for whether data has already
                        // arrived.
                        firstConsumer = consumerList[0];
                    }
                    if (!consumerList.Contains(consumer)) {
                        consumerList.Add(consumer);
                        this.fieldProvider.AddPendingRecap(consumer, instrument, fieldId);
                    }
                    // The final else is reached only when the entry exists but its consumer list
                    // is empty.
                    if (added) {// das bedeutet der Provider wurde noch nicht erfragt.
                        fieldProvider.OnFieldAddedInternal(new FieldRequest(instrument, fieldId, this.update));
                    } else if (firstConsumer != null) {
                        bool hasPendingRecap = fieldProvider.fieldServer.PendingRecaps.Contains(this.fieldProvider, firstConsumer, instrument, fieldId);
                        if (!hasPendingRecap) {
                            fieldProvider.RemovePendingRecap(consumer, instrument, fieldId);
                        }
                    } else {
                        AppUtils.Logger.Info("ManagedFields: fieldProvider darf nicht null sein.");
                    }
                    Dictionary<string, List<string>> instrumentDictionary2;

                    if (!consumers.TryGetValue(consumer, out instrumentDictionary2)) {
                        instrumentDictionary2 = new Dictionary<string, List<string>>();
                        consumers.Add(consumer, instrumentDictionary2);
                    }
                    List<string> fieldIdList;

                    if (!instrumentDictionary2.TryGetValue(instrument, out fieldIdList)) {
                        fieldIdList = new List<string>();
                        instrumentDictionary2.Add(instrument, fieldIdList);
                    }
                    if (!fieldIdList.Contains(fieldId)) {
                        fieldIdList.Add(fieldId);
                    }
                }
            }

            /// <summary>
            /// OnFieldRemoved is raised before the emptied instrument entry is removed, so the
            /// handler still sees the entry.
            /// </summary>
            public void Remove(string fieldId, string instrument, object consumer) {
                lock (this.syncRoot) {
                    Dictionary<string, List<object>> instrumentDictionary;
                    Dictionary<string, List<string>> instrumentDictionary2;
                    List<object> consumerList;
                    if (fields.TryGetValue(fieldId, out instrumentDictionary) && instrumentDictionary.TryGetValue(instrument, out consumerList) && consumerList.Remove(consumer) && consumerList.Count == 0) {
                        this.fieldProvider.OnFieldRemoved(new FieldRequest(instrument, fieldId, this.update));
                        instrumentDictionary.Remove(instrument);
                        if (instrumentDictionary.Count == 0) {
                            fields.Remove(fieldId);
                        }
                    }
                    List<string> fieldIdList;
                    if (consumers.TryGetValue(consumer, out instrumentDictionary2) && instrumentDictionary2.TryGetValue(instrument, out fieldIdList)) {
                        // The pending recap is cleared only when the field really was registered
                        // for this consumer.
                        if (fieldIdList.Remove(fieldId)) {
                            this.fieldProvider.RemovePendingRecap(consumer, instrument, fieldId);
                            if (fieldIdList.Count == 0) {
                                instrumentDictionary2.Remove(instrument);
                            }
                        }
                        // Runs even when fieldIdList.Remove failed, which also prunes an empty
                        // consumer entry.
                        if (instrumentDictionary2.Count == 0) {
                            consumers.Remove(consumer);
                        }
                    }
                }
            }

            /// <summary>
            /// A null instrument releases the consumer from every instrument. Removals are gathered
            /// first and applied after the enumeration.
            /// </summary>
            public void Remove(string instrument, object consumer) {
                lock (this.syncRoot) {
                    List<FieldRequest> fieldToRemove = new List<FieldRequest>();
                    List<string> consumerFieldList = new List<string>();
                    Dictionary<string, List<string>> instrumentDictionary2;
                    foreach (KeyValuePair<string, Dictionary<string, List<object>>> instrumentDictionaryPair in fields) {
                        string fieldId = instrumentDictionaryPair.Key;
                        Dictionary<string, List<object>> instrumentDictionary = instrumentDictionaryPair.Value;
                        List<string> instrumentList = new List<string>();
                        foreach (KeyValuePair<string, List<object>> consumerListPair in instrumentDictionary) {
                            if (instrument == null || instrument == consumerListPair.Key) {
                                List<object> consumerList = consumerListPair.Value;
                                if (consumerList.Contains(consumer)) {
                                    consumerList.Remove(consumer);
                                    if (consumerList.Count == 0) {
                                        instrumentList.Add(consumerListPair.Key);
                                        fieldToRemove.Add(new FieldRequest(consumerListPair.Key, fieldId, update));
                                    }
                                }
                            }
                        }
                        foreach (string consumerInstrument in instrumentList) {
                            instrumentDictionary.Remove(consumerInstrument);
                            if (instrumentDictionary.Count == 0) {
                                consumerFieldList.Add(fieldId);
                            }
                        }
                    }
                    foreach (string fieldId in consumerFieldList) {
                        fields.Remove(fieldId);
                    }
                    // OnFieldRemoved fires after the entries are gone, unlike the per-field
                    // overload.
                    foreach (FieldRequest posting in fieldToRemove) {
                        this.fieldProvider.OnFieldRemoved(posting);
                    }

                    if (instrument == null) {
                        if (consumers.TryGetValue(consumer, out instrumentDictionary2)) {
                            foreach (string consumerInstrument in instrumentDictionary2.Keys) {
                                this.fieldProvider.RemovePendingRecap(consumer, consumerInstrument);
                            }
                            consumers.Remove(consumer);
                        }
                    } else if (consumers.TryGetValue(consumer, out instrumentDictionary2) && instrumentDictionary2.Remove(instrument)) {
                        this.fieldProvider.RemovePendingRecap(consumer, instrument);
                        if (instrumentDictionary2.Count == 0) {
                            consumers.Remove(consumer);
                        }
                    }
                }
            }

            /// <summary>
            /// Not locked, so the result can be outdated when Add or Remove runs at the same time.
            /// </summary>
            public bool Contains(string fieldId, string instrument) {
                Dictionary<string, List<object>> instrumentDictionary;
                return fields.TryGetValue(fieldId, out instrumentDictionary) && instrumentDictionary.ContainsKey(instrument);
            }

            public IEnumerator<KeyValuePair<string, Dictionary<string, List<object>>>> GetEnumerator() {
                return this.fields.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator() {
                return this.GetEnumerator();
            }
        }
    }
}
