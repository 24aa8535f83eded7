/*
 * Tracks the set of market-data fields one consumer holds, grouped by instrument, and keeps that
 * set registered with a FieldServer so that requests and releases are made under the consumer's
 * identity. Field updates reach the owner in one of two ways: per field through a Field.Changed
 * handler, or in batches through the field cache's Changing and Changed events. Batches are
 * filtered down to the fields this consumer holds and, when a strangler interval is set, throttled
 * by a UI timer that delivers only the latest batch per tick. Add and Remove can be suspended,
 * which queues them for in-order replay on the final resume, and the whole set can be disconnected
 * into a snapshot and later re-added. Provider, instrument and recap notifications from the server
 * are forwarded to optional callbacks, and one syncRoot lock guards the field set, the queue and
 * the snapshot.
 */
using MarketManager.Core;
using System;
using System.Collections.Generic;


namespace MarketManager.Data.Fields
{
    /// <summary>
    /// The mode is chosen at construction: either a per-field handler (fieldChangedHandler) or
    /// cache-level handlers (fieldCacheChangedHandler and/or fieldCacheChangingHandler). The
    /// protected constructors let a subclass act as its own consumer by overriding the virtual On*
    /// methods.
    /// </summary>
    public class FieldsConsumer : IDisposable
    {
        /// <summary>
        /// Passed to the availability callback to say which server event produced the accompanying
        /// field dictionary.
        /// </summary>
        public enum AvailabilityChangedReason
        {
            ProviderAvailable,
            ProviderUnavailable,
            InstrumentUnavailable,
            // The name the Reuters window (028) gives it: fields of an instrument became unavailable.
            FieldsUnavailable = InstrumentUnavailable
        }

        /// <summary>
        /// fields maps each instrument id to the fields of that instrument that the event concerns.
        /// </summary>
        public delegate void AvailabilityChangedDelegate(AvailabilityChangedReason reason, Dictionary<string, FieldList> fields);
        /// <summary>
        /// Called with no arguments when the server reports recaps for this consumer while it is
        /// connected.
        /// </summary>
        public delegate void RecapReceivedDelegate();

        #region private class Strangler

        /// <summary>
        /// Throttles cache events: handlers store the newest dictionary with AddData, and each
        /// timer tick hands it to the callback once. With a 200 ms interval, an update stored at 10
        /// ms and another at 60 ms yield a single delivery that carries only the 60 ms dictionary.
        /// </summary>
        private abstract class StranglerBase : IDisposable
        {
            protected EventHandler<FieldCache.FieldCacheChangedEventArgs> callback;
            protected object sender;
            protected Dictionary<string, FieldList> data;
            /// <summary>
            /// A Windows Forms timer raises Tick through the message loop of the thread it belongs
            /// to, so the callback runs there rather than on the thread that called AddData.
            /// </summary>
            private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

            protected abstract void timer_Tick(object sender, EventArgs e);

            public StranglerBase(EventHandler<FieldCache.FieldCacheChangedEventArgs> callback, int interval)
            {
                if (callback == null)
                {
                    throw new ArgumentNullException("callback");
                }

                // An interval of 0 never reaches here, because InitializeStranglers creates no
                // strangler in that case. Any value from 1 to 99 throws from this constructor.
                if (interval < 100)
                {
                    throw new ArgumentOutOfRangeException("interval");
                }

                this.callback = callback;
                this.timer.Interval = interval;
                this.timer.Tick += new EventHandler(this.timer_Tick);
                // The timer runs from construction until Dispose and ticks even when nothing is
                // pending; the tick handlers return at once when data is null.
                this.timer.Enabled = true;
            }

            public int Interval
            {
                get
                {
                    return this.timer.Interval;
                }
            }

            /// <summary>
            /// This replaces the pending data; it does not merge with it. Data is cleared once a
            /// tick has delivered it.
            /// </summary>
            public void AddData(object sender, Dictionary<string, FieldList> data)
            {
                this.sender = sender;
                this.data = data;
            }

            /// <summary>
            /// Stops the timer and detaches the tick handler; a batch still pending at that point
            /// is dropped, not delivered.
            /// </summary>
            public void Dispose()
            {
                this.timer.Enabled = false;
                this.timer.Tick -= new EventHandler(this.timer_Tick);
            }
        }

        private class StranglerByChanged : StranglerBase
        {
            public StranglerByChanged(EventHandler<FieldCache.FieldCacheChangedEventArgs> fieldCacheChangedHandler, int interval)
                : base(fieldCacheChangedHandler, interval)
            {
            }

            /// <summary>
            /// Takes the pending dictionary and nulls the field before invoking the callback, so
            /// data stored by AddData during the callback waits for the next tick instead of being
            /// repeated or lost.
            /// </summary>
            protected override void timer_Tick(object sender, EventArgs e)
            {
                if (this.data != null)
                {
                    Dictionary<string, FieldList> data = this.data;
                    this.data = null;
                    callback(sender, new FieldCache.FieldCacheChangedEventArgs(data, FieldCache.FieldCacheChangeType.Update));
                }
            }
        }

        /// <summary>
        /// Throttles the Changing event, then publishes through the cache's own Changed event
        /// whatever fields the Changing handler added during the call.
        /// </summary>
        private class StranglerByChanging : StranglerBase
        {
            private ExtendedFieldCache fieldCache;

            public StranglerByChanging(ExtendedFieldCache fieldCache, EventHandler<FieldCache.FieldCacheChangedEventArgs> fieldCacheChangingHandler, int interval)
                : base(fieldCacheChangingHandler, interval)
            {
                if (fieldCache == null)
                {
                    throw new ArgumentNullException("fieldCache");
                }
                this.fieldCache = fieldCache;
            }

            protected override void timer_Tick(object sender, EventArgs e)
            {
                if (this.data != null)
                {
                    Dictionary<string, FieldList> data = this.data;
                    this.data = null;
                    // This copy holds its own FieldList instances, so changes the callback makes
                    // to a list can be seen when the lists are compared afterwards.
                    Dictionary<string, FieldList> fields = new Dictionary<string, FieldList>();
                    // Each list is copied field by field, and the callback receives these copies
                    // while data keeps the lists as they were; the comparison below relies on that
                    // difference.
                    foreach (var pair in data)
                    {
                        FieldList copy = new FieldList();
                        foreach (Field field in pair.Value)
                        {
                            copy.Add(field);
                        }
                        fields.Add(pair.Key, copy);
                    }
                    // The callback may append fields to the copied lists; those additions are what
                    // the loop below finds.
                    callback(sender, new FieldCache.FieldCacheChangedEventArgs(fields, FieldCache.FieldCacheChangeType.Update));

                    // Collects what the callback added. For instrument X with original [A] and
                    // copy [A, B] afterwards, notified is [B]. An instrument key that the callback
                    // added and that is not in data is taken whole, and instruments with nothing
                    // new are left out.
                    var notifiedFields = new Dictionary<string, FieldList>();
                    foreach (var instrument in fields)
                    {
                        FieldList list;
                        if (data.TryGetValue(instrument.Key, out list))
                        {
                            var notified = new FieldList();
                            foreach (var field in instrument.Value)
                            {
                                if (!list.Contains(field))
                                {
                                    notified.Add(field);
                                }
                            }

                            if (notified.Count > 0)
                            {
                                notifiedFields.Add(instrument.Key, notified);
                            }
                        }
                        else
                        {
                            notifiedFields.Add(instrument.Key, instrument.Value);
                        }
                    }

                    // FireChanged is raised only when the callback added something, so an
                    // unmodified batch produces no extra Changed event.
                    if (notifiedFields.Count > 0)
                    {
                        fieldCache.FireChanged(new FieldCache.FieldCacheChangedEventArgs(notifiedFields, FieldCache.FieldCacheChangeType.Update));
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Raised by Dispose before any cleanup, while the field server and the field set are still
        /// in place.
        /// </summary>
        public event EventHandler Disposing;

        public void OnDisposing()
        {
            if (Disposing != null)
            {
                Disposing(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Guards fields, disconnectedFields, delayedActions, the suspension counters and the
        /// pending flags. The C# lock is reentrant on the same thread, and the nested Add and
        /// Remove calls made from ResumeAddRemove and ReConnect depend on that.
        /// </summary>
        private object syncRoot = new object();
        private FieldServer fieldServer;
        /// <summary>
        /// The identity under which fields are requested from and released to the server, and
        /// against which provider and recap events are matched.
        /// </summary>
        private object consumer;
        /// <summary>
        /// The connected field set, mapping instrument id to the fields held for it; an instrument
        /// key is dropped when Remove empties its list.
        /// </summary>
        private Dictionary<string, FieldList> fields = new Dictionary<string, FieldList>();
        protected Field.ChangedEventHandler fieldChangedHandler;
        private EventHandler<FieldCache.FieldCacheChangedEventArgs> fieldCacheChangedHandler;
        private EventHandler<FieldCache.FieldCacheChangedEventArgs> fieldCacheChangingHandler;
        private RecapReceivedDelegate recapReceivedCallback;
        /// <summary>
        /// Nesting count; while it is above zero, Add and Remove calls are queued into
        /// delayedActions instead of being applied.
        /// </summary>
        private int addAndRemoveSuspended = 0;
        private List<DelayedAction> delayedActions = new List<DelayedAction>();
        /// <summary>
        /// Non-null exactly while disconnected. It holds the snapshot that ReConnect re-adds, and
        /// in that state Add and Remove edit it instead of the live set.
        /// </summary>
        private Dictionary<string, FieldList> disconnectedFields = null;
        /// <summary>
        /// Set only for the duration of ReConnect's re-add, so a Disconnect issued from a handler
        /// fired during that Add throws.
        /// </summary>
        private bool isReConnecting = false;
        /// <summary>
        /// pendingReconnect and pendingDisconnect record a ReConnect or Disconnect requested while
        /// add and remove were suspended. The two cancel each other and are applied by the final
        /// ResumeAddRemove.
        /// </summary>
        private bool pendingReconnect = false;
        private bool pendingDisconnect = false;
        private AvailabilityChangedDelegate availabilityChangedCallback;
        /// <summary>
        /// True only while Dispose runs; it stops OnRecapReceived from invoking the recap callback.
        /// </summary>
        private bool isDisposing = false;

        #region constructors

        /// <summary>
        /// The public constructors take the field server from the context's DataCore and forward to
        /// the internal overloads.
        /// </summary>
        public FieldsConsumer(DataContext context, object consumer,
                Field.ChangedEventHandler fieldChangedHandler,
                RecapReceivedDelegate recapReceivedCallback,
                AvailabilityChangedDelegate availabilityChangedCallback)
            : this(context, context.DataCore.FieldServer, consumer, fieldChangedHandler, recapReceivedCallback, availabilityChangedCallback)
        {
        }

        public FieldsConsumer(DataContext context, object consumer,
            Field.ChangedEventHandler fieldChangedHandler)
            : this(context, context.DataCore.FieldServer, consumer, fieldChangedHandler)
        {
        }

        public FieldsConsumer(DataContext context, object consumer,
            EventHandler<FieldCache.FieldCacheChangedEventArgs> fieldCacheChangedHandler,
            EventHandler<FieldCache.FieldCacheChangedEventArgs> fieldCacheChangingHandler,
            RecapReceivedDelegate recapReceivedCallback,
            AvailabilityChangedDelegate availabilityChangedCallback)
            : this(context, context.DataCore.FieldServer, consumer, fieldCacheChangedHandler, fieldCacheChangingHandler, recapReceivedCallback, availabilityChangedCallback)
        {
        }

        public FieldsConsumer(DataContext context, object consumer,
            EventHandler<FieldCache.FieldCacheChangedEventArgs> fieldCacheChangedHandler,
            RecapReceivedDelegate recapReceivedCallback,
            AvailabilityChangedDelegate availabilityChangedCallback)
            : this(context, context.DataCore.FieldServer, consumer, fieldCacheChangedHandler, recapReceivedCallback, availabilityChangedCallback)
        {
        }

        public FieldsConsumer(DataContext context, object consumer, EventHandler<FieldCache.FieldCacheChangedEventArgs> fieldCacheChangedHandler)
            : this(context, context.DataCore.FieldServer, consumer, fieldCacheChangedHandler)
        {
        }

        /// <summary>
        /// The protected constructors build a consumer that is its own owner, with events going to
        /// the subclass's overrides of OnFieldChanged, OnFieldCacheChanged and
        /// OnFieldCacheChanging.
        /// </summary>
        protected FieldsConsumer(DataContext context, bool useFieldChanged, bool useFieldCacheChanging, int stranglerInterval)
            : this(context, context.DataCore.FieldServer, useFieldChanged, useFieldCacheChanging, stranglerInterval)
        {
        }

        protected FieldsConsumer(DataContext context, bool useFieldChanged, bool useFieldCacheChanging)
            : this(context, context.DataCore.FieldServer, useFieldChanged, useFieldCacheChanging)
        {
        }

        protected FieldsConsumer(DataContext context, bool useFieldChanged)
            : this(context, context.DataCore.FieldServer, useFieldChanged)
        {
        }

        /// <summary>
        /// Shared base of every constructor chain. It validates the arguments, registers this
        /// instance with the context, and subscribes to the server's provider, instrument and recap
        /// events, and on request to the cache's Changed and Changing events.
        /// </summary>
        private FieldsConsumer(DataContext context, FieldServer fieldServer, object consumer, bool addFieldCacheChangedHandler, bool addFieldCacheChangingHandler)
        {
            if (fieldServer == null)
            {
                throw new ArgumentNullException("fieldServer");
            }

            if (consumer == null)
            {
                throw new ArgumentNullException("consumer");
            }

            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Registration with the context happens only after all three arguments have passed the
            // null checks.
            context.SubscribeFieldsConsumer(this);

            this.fieldServer = fieldServer;
            // These handlers are attached before consumer is assigned below, so until that
            // assignment they see consumer as null.
            fieldServer.ProviderAvailable += new EventHandler<FieldServer.ProviderAvailableEventArgs>(this.fieldServer_ProviderAvailable);
            fieldServer.ProviderUnavailable += new EventHandler<FieldServer.ProviderUnavailableEventArgs>(this.fieldServer_ProviderUnavailable);
            fieldServer.InstrumentUnavailable += new EventHandler<FieldServer.InstrumentUnavailableEventArgs>(this.fieldServer_Unavailable);
            if (addFieldCacheChangedHandler)
            {
                this.fieldServer.FieldCache.Changed += new EventHandler<FieldCache.FieldCacheChangedEventArgs>(this.fieldCache_Changed);
            }
            if (addFieldCacheChangingHandler)
            {
                this.fieldServer.FieldCache.Changing += new EventHandler<FieldCache.FieldCacheChangedEventArgs>(this.fieldCache_Changing);
            }
            this.fieldServer.RecapsReceived += new EventHandler<FieldServer.RecapsReceivedEventArgs>(this.fieldServer_RecapsReceived);

            // this must be set in every case!
            this.consumer = consumer;
        }

        /// <summary>
        /// Per-field mode: neither cache event is subscribed, and updates arrive through
        /// Field.Changed on each added field.
        /// </summary>
        internal FieldsConsumer(DataContext context, FieldServer fieldServer, object consumer, Field.ChangedEventHandler fieldChangedHandler,
            RecapReceivedDelegate recapReceivedCallback,
            AvailabilityChangedDelegate availabilityChangedCallback)
            : this(context, fieldServer, consumer, false, false)
        {
            if (fieldChangedHandler == null)
            {
                throw new ArgumentNullException("fieldChangedHandler");
            }
            this.fieldChangedHandler = fieldChangedHandler;
            this.recapReceivedCallback = recapReceivedCallback;
            this.availabilityChangedCallback = availabilityChangedCallback;
        }

        internal FieldsConsumer(DataContext context, FieldServer fieldServer, object consumer, Field.ChangedEventHandler fieldChangedHandler)
            : this(context, fieldServer, consumer, fieldChangedHandler, null, null)
        {
        }


        /// <summary>
        /// Cache mode: each cache event is subscribed only when its handler is given, and at least
        /// one of the two must be given.
        /// </summary>
        internal FieldsConsumer(DataContext context, FieldServer fieldServer, object consumer,
            EventHandler<FieldCache.FieldCacheChangedEventArgs> fieldCacheChangedHandler,
            EventHandler<FieldCache.FieldCacheChangedEventArgs> fieldCacheChangingHandler,
            RecapReceivedDelegate recapReceivedCallback,
            AvailabilityChangedDelegate availabilityChangedCallback)
            : this(context, fieldServer, consumer, fieldCacheChangedHandler != null, fieldCacheChangingHandler != null)
        {
            if (fieldCacheChangedHandler == null && fieldCacheChangingHandler == null)
            {
                throw new ArgumentNullException("fieldCacheChangedHandler and fieldCacheChangingHandler");
            }
            this.fieldCacheChangedHandler = fieldCacheChangedHandler;
            this.fieldCacheChangingHandler = fieldCacheChangingHandler;
            this.recapReceivedCallback = recapReceivedCallback;
            this.availabilityChangedCallback = availabilityChangedCallback;
        }

        internal FieldsConsumer(DataContext context, FieldServer fieldServer, object consumer, EventHandler<FieldCache.FieldCacheChangedEventArgs> fieldCacheChangedHandler,
            RecapReceivedDelegate recapReceivedCallback,
            AvailabilityChangedDelegate availabilityChangedCallback)
            : this(context, fieldServer, consumer, fieldCacheChangedHandler, null, recapReceivedCallback, availabilityChangedCallback)
        {
        }

        private FieldsConsumer(DataContext context, FieldServer fieldServer, object consumer, EventHandler<FieldCache.FieldCacheChangedEventArgs> fieldCacheChangedHandler)
            : this(context, fieldServer, consumer, fieldCacheChangedHandler, null, null)
        {
        }

        /// <summary>
        /// The base receives a throwaway object only to pass its null check, and consumer is
        /// replaced with this right after. In per-field mode the cache Changed event is not
        /// subscribed. Changing is still subscribed whenever useFieldCacheChanging is set, but no
        /// Changing handler is assigned in that mode, so fieldCache_Changing returns at once.
        /// </summary>
        protected FieldsConsumer(DataContext context, FieldServer fieldServer, bool useFieldChanged, bool useFieldCacheChanging, int stranglerInterval)
            : this(context, fieldServer, new object(), !useFieldChanged, useFieldCacheChanging)
        {
            consumer = this;
            if (useFieldChanged)
            {
                fieldChangedHandler = new Field.ChangedEventHandler(this.OnFieldChanged);
            }
            else
            {
                this.fieldCacheChangedHandler = new EventHandler<FieldCache.FieldCacheChangedEventArgs>(this.OnFieldCacheChanged);
                if (useFieldCacheChanging)
                {
                    this.fieldCacheChangingHandler = new EventHandler<FieldCache.FieldCacheChangedEventArgs>(this.OnFieldCacheChanging);
                }
            }

            // Must run after the handlers are assigned, since a strangler is created only for a
            // handler that is already set.
            InitializeStranglers(stranglerInterval);
        }

        /// <summary>
        /// A strangler interval of 0 means events are not throttled.
        /// </summary>
        protected FieldsConsumer(DataContext context, FieldServer fieldServer, bool useFieldChanged, bool useFieldCacheChanging)
            : this(context, fieldServer, useFieldChanged, useFieldCacheChanging, 0)
        {
        }

        protected FieldsConsumer(DataContext context, FieldServer fieldServer, bool useFieldChanged)
            : this(context, fieldServer, useFieldChanged, false)
        {
        }

        #endregion


        #region properties

        public FieldServer FieldServer
        {
            get
            {
                return fieldServer;
            }
        }

        public object Consumer
        {
            get
            {
                return consumer;
            }
        }

        public RecapReceivedDelegate RecapReceivedCallback
        {
            get
            {
                return recapReceivedCallback;
            }
        }

        /// <summary>
        /// Counts connected instruments only; the snapshot is not counted, so the value is 0 after
        /// Disconnect.
        /// </summary>
        public int InstrumentCount
        {
            get
            {
                return fields.Count;
            }
        }

        public bool IsAddAndRemoveSuspended
        {
            get
            {
                lock (syncRoot)
                {
                    return addAndRemoveSuspended > 0;
                }
            }
        }

        public bool IsDisconnected
        {
            get
            {
                lock (syncRoot)
                {
                    return this.disconnectedFields != null;
                }
            }
        }

        /// <summary>
        /// True once InitializeStranglers has created a strangler for the Changed handler.
        /// </summary>
        public bool IsChangedStrangled
        {
            get
            {
                return this.stranglerByChanged != null;
            }
        }

        public bool IsChangingStrangled
        {
            get
            {
                return this.stranglerByChanging != null;
            }
        }

        #endregion

        #region private methods Stranglers

        StranglerByChanged stranglerByChanged = null;
        StranglerByChanging stranglerByChanging = null;

        /// <summary>
        /// Creates a strangler for each cache handler already set; an interval of 0 or less leaves
        /// events unthrottled. The Changing strangler casts the server's cache to
        /// ExtendedFieldCache, so a cache of another type causes an InvalidCastException.
        /// </summary>
        protected void InitializeStranglers(int interval)
        {
            if (interval > 0)
            {
                if (this.fieldCacheChangedHandler != null)
                {
                    stranglerByChanged = new StranglerByChanged(this.fieldCacheChangedHandler, interval);
                }

                if (this.fieldCacheChangingHandler != null)
                {
                    stranglerByChanging = new StranglerByChanging((ExtendedFieldCache)this.fieldServer.FieldCache, this.fieldCacheChangingHandler, interval);
                }
            }
        }

        #endregion

        #region protected methods Events Handling

        /// <summary>
        /// By default forwards to the callback given at construction; a subclass can override this
        /// to react itself.
        /// </summary>
        protected virtual void OnAvailabilityChanged(AvailabilityChangedReason reason, Dictionary<string, FieldList> unavailableFields)
        {
            if (availabilityChangedCallback != null)
            {
                availabilityChangedCallback(reason, unavailableFields);
            }
        }

        /// <summary>
        /// Fires only when the event applies to this consumer and at least one held field is
        /// affected. GetFields passes a copy of the held set, not the live lists.
        /// </summary>
        private void fieldServer_ProviderUnavailable(object sender, FieldServer.ProviderUnavailableEventArgs e)
        {
            if (e.AppliesTo(consumer))
            {
                Dictionary<string, FieldList> unavailableFields = e.GetUnavailableFields(GetFields());
                if (unavailableFields.Count > 0)
                {
                    OnAvailabilityChanged(AvailabilityChangedReason.ProviderUnavailable, unavailableFields);
                }
            }
        }

        /// <summary>
        /// Unlike the unavailable case, the callback runs for every ProviderAvailable event, with
        /// no consumer check and even when the resulting dictionary is empty.
        /// </summary>
        private void fieldServer_ProviderAvailable(object sender, FieldServer.ProviderAvailableEventArgs e)
        {
            Dictionary<string, FieldList> unavailableFields = e.GetUnavailableFields(GetFields());
            OnAvailabilityChanged(AvailabilityChangedReason.ProviderAvailable, unavailableFields);
        }

        /// <summary>
        /// Reports the instrument only if this consumer holds it, and the dictionary handed on
        /// contains this consumer's own list for that instrument rather than a copy.
        /// </summary>
        private void fieldServer_Unavailable(object sender, FieldServer.InstrumentUnavailableEventArgs e)
        {
            FieldList list;
            if (fields.TryGetValue(e.Instrument, out list))
            {
                var unavailableFields = new Dictionary<string, FieldList>();
                unavailableFields.Add(e.Instrument, list);
                OnAvailabilityChanged(AvailabilityChangedReason.InstrumentUnavailable, unavailableFields);
            }
        }

        protected virtual void OnFieldCacheChanged(object sender, FieldCache.FieldCacheChangedEventArgs e)
        {
        }

        protected virtual void OnFieldCacheChanging(object sender, FieldCache.FieldCacheChangedEventArgs e)
        {
        }

        protected virtual void OnFieldChanged(Field field)
        {
        }

        /// <summary>
        /// Intersects an event's dictionary with the held set, keeping per instrument only the
        /// fields this consumer holds and dropping instruments that end up empty. It loops over
        /// whichever dictionary has fewer instruments and looks the keys up in the other. Held
        /// {X:[A,B]} and received {X:[B,C], Y:[D]} give {X:[B]}.
        /// </summary>
        private Dictionary<string, FieldList> GetModifiedFields(Dictionary<string, FieldList> fields)
        {
            var modifiedFields = new Dictionary<string, FieldList>();
            // With nothing held the result is empty, so the cache handlers forward nothing.
            if (this.fields.Count > 0)
            {
                if (this.fields.Count <= fields.Count)
                {
                    foreach (string iid in this.fields.Keys)
                    {
                        FieldList received;
                        if (fields.TryGetValue(iid, out received))
                        {
                            FieldList collected = this.fields[iid];
                            FieldList modified = new FieldList();
                            foreach (Field field in received)
                            {
                                if (collected.Contains(field))
                                {
                                    modified.Add(field);
                                }
                            }
                            if (modified.Count > 0)
                            {
                                modifiedFields.Add(iid, modified);
                            }
                        }
                    }
                }
                else
                {
                    foreach (var pair in fields)
                    {
                        FieldList list;
                        if (this.fields.TryGetValue(pair.Key, out list))
                        {
                            FieldList modified = new FieldList();
                            foreach (Field field in pair.Value)
                            {
                                if (list.Contains(field))
                                {
                                    modified.Add(field);
                                }
                            }
                            if (modified.Count > 0)
                            {
                                modifiedFields.Add(pair.Key, modified);
                            }
                        }
                    }
                }
            }

            return modifiedFields;
        }

        /// <summary>
        /// Filters the cache's Changing event down to held fields. An Update batch then goes to the
        /// strangler if one exists; every other change type goes straight to the handler, so it is
        /// never throttled.
        /// </summary>
        private void fieldCache_Changing(object sender, FieldCache.FieldCacheChangedEventArgs e)
        {
            if (fieldCacheChangingHandler != null && !IsFieldChangeSuspended)
            {
                lock (syncRoot)
                {
                    Dictionary<string, FieldList> fields = e.Fields;
                    Dictionary<string, FieldList> modifiedFields = GetModifiedFields(fields);

                    if (modifiedFields.Count > 0)
                    {
                        if (stranglerByChanging != null && e.ChangeType == FieldCache.FieldCacheChangeType.Update)
                        {
                            this.stranglerByChanging.AddData(sender, modifiedFields);
                        }
                        else
                        {
                            fieldCacheChangingHandler(sender, new FieldCache.FieldCacheChangedEventArgs(modifiedFields, e.ChangeType));

                            // synchronize collected fields with modified fields
                            foreach (var pair in modifiedFields)
                            {
                                FieldList fieldList;
                                // fields here is the event's own dictionary, not this.fields. Each
                                // list of modifiedFields is a new list, so a field the handler
                                // appended would otherwise stay local; this merges such fields
                                // into e.Fields, and a new instrument key the handler added is
                                // inserted whole.
                                if (fields.TryGetValue(pair.Key, out fieldList))
                                {
                                    foreach (Field field in pair.Value)
                                    {
                                        if (!fieldList.Contains(field))
                                        {
                                            fieldList.Add(field);
                                        }
                                    }
                                }
                                else
                                {
                                    fields.Add(pair.Key, pair.Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same filtering and strangler routing as fieldCache_Changing, without any write-back into
        /// the event.
        /// </summary>
        private void fieldCache_Changed(object sender, FieldCache.FieldCacheChangedEventArgs e)
        {
            if (fieldCacheChangedHandler != null && !IsFieldChangeSuspended)
            {
                lock (syncRoot)
                {
                    var modifiedFields = GetModifiedFields(e.Fields);

                    if (modifiedFields.Count > 0)
                    {
                        if (stranglerByChanged != null && e.ChangeType == FieldCache.FieldCacheChangeType.Update)
                        {
                            this.stranglerByChanged.AddData(sender, modifiedFields);
                        }
                        else
                        {
                            fieldCacheChangedHandler(sender, new FieldCache.FieldCacheChangedEventArgs(modifiedFields, e.ChangeType));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The recap callback is skipped while Dispose runs.
        /// </summary>
        protected virtual void OnRecapReceived()
        {
            if (recapReceivedCallback != null && !isDisposing)
            {
                recapReceivedCallback();
            }
        }

        /// <summary>
        /// Compares consumer by reference, and ignores recaps that arrive while disconnected.
        /// </summary>
        private void fieldServer_RecapsReceived(object sender, FieldServer.RecapsReceivedEventArgs e)
        {
            if (e.Consumer == consumer)
            {
                if (!IsDisconnected)
                {
                    OnRecapReceived();
                }
            }
        }

        /// <summary>
        /// Attached to each held field in per-field mode; events are dropped while field changes
        /// are suspended.
        /// </summary>
        private void Field_Changed(Field sender)
        {
            if (!IsFieldChangeSuspended)
            {
                fieldChangedHandler(sender);
            }
        }

        #endregion

        #region field change suspension

        /// <summary>
        /// Nesting count of SuspendFieldChangeEvents calls. While it is above zero, Field_Changed
        /// and both cache handlers drop events rather than queueing them.
        /// </summary>
        int fieldChangeSuspend = 0;

        internal bool IsFieldChangeSuspended
        {
            get
            {
                return fieldChangeSuspend > 0;
            }
        }

        internal void SuspendFieldChangeEvents()
        {
            lock (syncRoot)
            {
                fieldChangeSuspend++;
            }
        }

        /// <summary>
        /// Never lets the count go below zero, so an unmatched resume is ignored.
        /// </summary>
        internal void ResumeFieldChangeEvents()
        {
            lock (syncRoot)
            {
                if (IsFieldChangeSuspended)
                {
                    fieldChangeSuspend--;
                }
            }
        }

        #endregion

        #region Add Instruments & Fields

        /// <summary>
        /// Adds one field to the connected set. For a new field it subscribes Field.Changed, pushes
        /// the current value to the per-field handler, optionally pushes a one-field Update to the
        /// cache handlers, and requests the field from the server. Only then does it append the
        /// field to the instrument's list, whose key may already exist with an empty list. Null and
        /// already-held fields are ignored.
        /// </summary>
        private void AddInternal(Field field, bool callFieldCacheChangedHandler)
        {
            if (field != null)
            {
                string instrument = field.Instrument;
                FieldList list;
                if (!fields.TryGetValue(instrument, out list))
                {
                    list = new FieldList();
                    fields.Add(instrument, list);
                }
                if (!list.Contains(field))
                {
                    if (fieldChangedHandler != null)
                    {
                        this.SubscribeFieldChangedInternal(field);
                        // Only fields that already carry a valid value produce an immediate
                        // callback; the others report through Field.Changed once a value arrives.
                        if (field.HasValidValue)
                        {
                            fieldChangedHandler(field);
                        }
                    }

                    // Single adds pass true; the batch Add passes false and sends one combined
                    // event instead. Both handlers get a null sender and the same args object,
                    // with Changing called first.
                    if (callFieldCacheChangedHandler && field.HasValidValue)
                    {
                        Dictionary<string, FieldList> fields = new Dictionary<string, FieldList>();
                        FieldList fieldList = new FieldList();
                        fieldList.Add(field);
                        fields.Add(field.Instrument, fieldList);
                        FieldCache.FieldCacheChangedEventArgs args = new FieldCache.FieldCacheChangedEventArgs(fields, FieldCache.FieldCacheChangeType.Update);
                        if (fieldCacheChangingHandler != null)
                        {
                            fieldCacheChangingHandler(null, args);
                        }

                        if (fieldCacheChangedHandler != null)
                        {
                            fieldCacheChangedHandler(null, args);
                        }
                    }
                    fieldServer.Request(consumer, field, true);
                    list.Add(field);
                }
            }
        }

        virtual protected void SubscribeFieldChangedInternal(Field field)
        {
            field.Changed += new Field.ChangedEventHandler(this.Field_Changed);
        }

        /// <summary>
        /// Routes by state. While disconnected, the field goes only into the snapshot, without a
        /// server request and with duplicates skipped. While suspended, the add is queued;
        /// otherwise the field is added at once.
        /// </summary>
        public void Add(Field field)
        {
            if (field != null)
            {
                lock (syncRoot)
                {
                    if (IsDisconnected)
                    {
                        FieldList fieldsOfInstrument;
                        if (!this.disconnectedFields.TryGetValue(field.Instrument, out fieldsOfInstrument))
                        {
                            fieldsOfInstrument = new FieldList();
                            this.disconnectedFields.Add(field.Instrument, fieldsOfInstrument);
                        }

                        if (!fieldsOfInstrument.Contains(field))
                        {
                            fieldsOfInstrument.Add(field);
                        }
                    }
                    else
                    {
                        if (IsAddAndRemoveSuspended)
                        {
                            delayedActions.Add(new DelayedAction(field, true));
                        }
                        else
                        {
                            AddInternal(field, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If the cache lookup yields null, Add(Field) ignores it.
        /// </summary>
        public void Add(string instrument, string fieldId)
        {
            Add(fieldServer.FieldCache[instrument, fieldId]);
        }

        /// <summary>
        /// Batch add: each field goes through AddInternal without its own cache event. Those with a
        /// valid value are grouped by instrument into one Update, which is sent to the Changing
        /// handler and then the Changed handler.
        /// </summary>
        public void Add(IEnumerable<Field> fields)
        {
            lock (syncRoot)
            {
                try
                {
                    if (IsDisconnected)
                    {
                        // Each field goes through Add(Field), which takes its own disconnected
                        // branch and records it in the snapshot.
                        foreach (Field field in fields)
                        {
                            this.Add(field);
                        }
                    }
                    else if (IsAddAndRemoveSuspended)
                    {
                        foreach (Field field in fields)
                        {
                            delayedActions.Add(new DelayedAction(field, true));
                        }
                    }
                    else
                    {
                        // Request processing stays suspended for the whole loop and the
                        // notification, and the finally block resumes it even if either throws.
                        fieldServer.SuspendRequestProcessing();
                        try
                        {

                            Dictionary<string, FieldList> fieldsToBeNotified = new Dictionary<string, FieldList>();
                            // Hinzufügen
                            foreach (Field field in fields)
                            {
                                AddInternal(field, false);
                                if (field.HasValidValue)
                                {
                                    FieldList list;
                                    if (!fieldsToBeNotified.TryGetValue(field.Instrument, out list))
                                    {
                                        list = new FieldList();
                                        fieldsToBeNotified.Add(field.Instrument, list);
                                    }
                                    list.Add(field);
                                }
                            }

                            if (fieldsToBeNotified.Count > 0)
                            {
                                FieldCache.FieldCacheChangedEventArgs e = new FieldCache.FieldCacheChangedEventArgs(fieldsToBeNotified, FieldCache.FieldCacheChangeType.Update);
                                if (fieldCacheChangingHandler != null)
                                {
                                    fieldCacheChangingHandler(null, e);
                                }

                                if (fieldCacheChangedHandler != null)
                                {
                                    fieldCacheChangedHandler(null, e);
                                }
                            }
                        }
                        finally
                        {
                            fieldServer.ResumeRequestProcessing();
                        }
                    }
                }
                catch (NullReferenceException ex)
                {
                      // A NullReferenceException or IndexOutOfRangeException is logged and
                      // swallowed, so the caller gets no exception and fields added before the
                      // failure stay added. Any other exception is logged and rethrown.
                      AppUtils.Logger.Info(ex.Message);
                      AppUtils.Logger.Info(ex.StackTrace);
                      AppUtils.Logger.Info(ex.InnerException?.Message);
                      AppUtils.Logger.Info(ex.InnerException?.StackTrace);
                }
                catch (IndexOutOfRangeException ex)
                {
                    AppUtils.Logger.Info(ex.Message);
                    AppUtils.Logger.Info(ex.StackTrace);
                    AppUtils.Logger.Info(ex.InnerException?.Message);
                    AppUtils.Logger.Info(ex.InnerException?.StackTrace);
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info(ex.Message);
                    AppUtils.Logger.Info(ex.StackTrace);
                    AppUtils.Logger.Info(ex.InnerException?.Message);
                    AppUtils.Logger.Info(ex.InnerException?.StackTrace);

                    throw ex;
                }
                
            }
        }

        /// <summary>
        /// Looks each id up in the cache, drops null results, and adds the rest as one batch;
        /// nothing happens if no id resolves.
        /// </summary>
        public void Add(string instrument, params string[] fieldIds)
        {
            List<Field> list = new List<Field>();
            foreach (string fieldId in fieldIds)
            {
                Field field = fieldServer.FieldCache[instrument, fieldId];
                if (field != null)
                {
                    list.Add(field);
                }
            }

            if (list.Count > 0)
            {
                Add(list);
            }
        }

        #endregion

        #region Remove Instruments & Fields

        /// <summary>
        /// Mirrors Add(Field). While disconnected the field leaves only the snapshot, and while
        /// suspended a remove is queued. Otherwise a held field is unsubscribed, released from the
        /// server under consumer and taken out of its list, and the instrument key is dropped when
        /// the list becomes empty. Removing a field that is not held does nothing.
        /// </summary>
        public void Remove(Field field)
        {
            if (field != null)
            {
                lock (syncRoot)
                {
                    if (IsDisconnected)
                    {
                        FieldList list;
                        if (disconnectedFields.TryGetValue(field.Instrument, out list))
                        {
                            list.Remove(field);
                        }
                    }
                    else
                    {
                        if (IsAddAndRemoveSuspended)
                        {
                            delayedActions.Add(new DelayedAction(field, false));
                        }
                        else
                        {
                            string instrument = field.Instrument;
                            FieldList list;
                            if (fields.TryGetValue(instrument, out list))
                            {
                                if (list.Contains(field))
                                {
                                    this.UnSubscribeFieldChangedInternal(field);

                                    if (fieldChangedHandler != null)
                                    {
                                        fieldServer.Release(consumer, field);
                                    }
                                    else
                                    {
                                        fieldServer.Release(consumer, field);
                                    }
                                    list.Remove(field);
                                    if (list.Count == 0)
                                    {
                                        fields.Remove(instrument);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        virtual protected void UnSubscribeFieldChangedInternal(Field field)
        {
            field.Changed -= new Field.ChangedEventHandler(this.Field_Changed);
        }

        public void Remove(string instrument, string fieldId)
        {
            Remove(fieldServer.FieldCache[instrument, fieldId]);
        }

        /// <summary>
        /// Removes all fields of one instrument. While suspended, it queues a remove for each field
        /// held at that moment. When connected, it unsubscribes every field and releases the
        /// instrument from the server in one call rather than field by field.
        /// </summary>
        public void Remove(string instrument)
        {
            lock (syncRoot)
            {
                if (IsDisconnected)
                {
                    this.disconnectedFields.Remove(instrument);
                }
                else if (IsAddAndRemoveSuspended)
                {
                    FieldList fields;
                    if (this.fields.TryGetValue(instrument, out fields))
                    {
                        foreach (Field field in fields)
                        {
                            delayedActions.Add(new DelayedAction(field, false));
                        }
                    }
                }
                else
                {
                    FieldList fields;
                    if (this.fields.TryGetValue(instrument, out fields))
                    {

                        foreach (Field field in fields)
                        {
                            this.UnSubscribeFieldChangedInternal(field);
                        }

                        fieldServer.Release(consumer, instrument);
                        this.fields.Remove(instrument);
                    }
                }
            }
        }

        #endregion

        #region Add and Remove Suspension

        /// <summary>
        /// Calls nest, and each must be paired with ResumeAddRemove; only the resume that brings
        /// the count to zero replays the queue.
        /// </summary>
        public void SuspendAddRemove()
        {
            lock (syncRoot)
            {
                addAndRemoveSuspended++;
            }
        }

        /// <summary>
        /// A resume at count zero is ignored.
        /// </summary>
        public void ResumeAddRemove()
        {
            lock (syncRoot)
            {
                if (IsAddAndRemoveSuspended)
                {
                    addAndRemoveSuspended--;
                    if (addAndRemoveSuspended == 0)
                    {
                        if (delayedActions.Count > 0)
                        {
                            // Recap callbacks from the server's pending recaps are held back while
                            // the queued actions replay.
                            fieldServer.PendingRecaps.SuspendCallbacks();
                            try
                            {
                                List<Field> fields = new List<Field>();

                                // Replays in original order, batching consecutive adds: [add A,
                                // add B, remove C, add D] becomes Add([A,B]), Remove(C), Add([D]).
                                // Flushing the batch before each remove keeps an add followed by a
                                // remove of the same field in order. The count is already zero
                                // here, so Add and Remove act instead of queueing again.
                                foreach (DelayedAction action in delayedActions)
                                {
                                    if (action.Add)
                                    {
                                        fields.Add(action.Field);
                                    }
                                    else
                                    {
                                        if (fields.Count > 0)
                                        {
                                            Add(fields);
                                            // Clearing after the call works because
                                            // Add(IEnumerable) has finished enumerating the list
                                            // by the time it returns.
                                            fields.Clear();
                                        }
                                        Remove(action.Field);
                                    }
                                }
                                delayedActions.Clear();

                                if (fields.Count > 0)
                                {
                                    Add(fields);
                                }
                            }
                            catch (Exception e)
                            {
                                // Errors during replay are logged and swallowed; the pending
                                // Disconnect or ReConnect below still runs.
                                AppUtils.Logger.Info("FieldsConsumer: Fehler in ResumeAddRemove (" + e.Message + ").");
                            }
                            finally
                            {
                                fieldServer.PendingRecaps.ResumeCallbacks();
                            }
                        }

                        // At most one pending request is applied, and both flags are reset either
                        // way.
                        if (pendingReconnect ^ pendingDisconnect)
                        {
                            if (pendingReconnect)
                            {
                                ReConnect();
                            }

                            if (pendingDisconnect)
                            {
                                Disconnect();
                            }
                        }
                        pendingReconnect = false;
                        pendingDisconnect = false;
                    }

                }
            }
        }
        #endregion

        #region Disconnect and ReConnect

        /// <summary>
        /// While suspended, the request is only recorded: a pending ReConnect cancels it and clears
        /// itself, so a ReConnect followed by a Disconnect in one suspension leaves nothing
        /// pending. Otherwise it snapshots the held set, releases everything through Clear, and
        /// keeps the snapshot for ReConnect.
        /// </summary>
        public void Disconnect()
        {
            lock (syncRoot)
            {
                if (IsAddAndRemoveSuspended)
                {
                    if (!pendingReconnect)
                    {
                        pendingDisconnect = true;
                    }
                    pendingReconnect = false;
                }
                else
                {
                    if (IsDisconnected)
                    {
                        throw new InvalidOperationException("Already disconnected.");
                    }

                    if (isReConnecting)
                    {
                        throw new InvalidOperationException("Already reconnecting.");
                    }

                    // GetFields runs before Clear because Clear empties the held set; the snapshot
                    // uses new lists, so it survives the Clear.
                    Dictionary<string, FieldList> fields = GetFields();
                    this.Clear();
                    this.disconnectedFields = fields;
                }
            }
        }

        /// <summary>
        /// Symmetric to Disconnect while suspended. Otherwise it flattens the snapshot into one
        /// list and clears disconnectedFields first, so the Add below takes the connected path. It
        /// then re-adds all fields as one batch, which requests them again and notifies the cache
        /// handlers of those with valid values.
        /// </summary>
        public void ReConnect()
        {
            lock (syncRoot)
            {
                if (IsAddAndRemoveSuspended)
                {
                    if (!pendingDisconnect)
                    {
                        pendingReconnect = true;
                    }
                    pendingDisconnect = false;
                }
                else
                {
                    if (this.disconnectedFields == null)
                    {
                        throw new InvalidOperationException("Not disconnected.");
                    }

                    if (isReConnecting)
                    {
                        throw new InvalidOperationException("Already reconnecting.");
                    }

                    isReConnecting = true;
                    try
                    {
                        List<Field> fields = new List<Field>();

                        foreach (var pair in this.disconnectedFields)
                        {
                            foreach (Field field in pair.Value)
                            {
                                fields.Add(field);
                            }
                        }
                        this.disconnectedFields = null;
                        this.Add(fields);
                    }
                    finally
                    {
                        isReConnecting = false;
                    }
                }
            }
        }

        #endregion

        #region Clear

        /// <summary>
        /// Refuses to run while add and remove are suspended, throwing InvalidOperationException
        /// with an empty message. When connected, it unsubscribes every field, releases each
        /// instrument from the server and empties the set; when disconnected, it empties only the
        /// snapshot and stays disconnected.
        /// </summary>
        public void Clear()
        {
            lock (syncRoot)
            {
                if (IsAddAndRemoveSuspended)
                {
                    throw new InvalidOperationException("");
                }

                if (IsDisconnected)
                {
                    this.disconnectedFields.Clear();
                }
                else
                {
                    foreach (var pair in fields)
                    {
                        string instrument = pair.Key;
                        foreach (Field field in pair.Value)
                        {
                            UnSubscribeFieldChangedInternal(field);
                        }

                        fieldServer.Release(consumer, instrument);
                    }

                    fields.Clear();
                }
            }
        }

        #endregion

        #region Query

        /// <summary>
        /// Checks the connected set only; the snapshot is not consulted while disconnected, and
        /// field must not be null.
        /// </summary>
        public bool ContainsField(Field field)
        {
            lock (syncRoot)
            {
                FieldList list;
                if (fields.TryGetValue(field.Instrument, out list))
                {
                    return list.Contains(field);
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Searches every held instrument for the id and returns true on the first match.
        /// </summary>
        public bool ContainsField(string fieldId)
        {
            lock (syncRoot)
            {
                foreach (FieldList list in fields.Values)
                {
                    if (list.Contains(fieldId))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool ContainsInstrument(string instrument)
        {
            lock (syncRoot)
            {
                return fields.ContainsKey(instrument);
            }
        }

        /// <summary>
        /// Returns a copy of the held instrument ids, ordered as the dictionary enumerates them.
        /// </summary>
        public string[] GetInstruments()
        {
            lock (syncRoot)
            {
                string[] result = new string[fields.Count];
                int i = 0;
                foreach (string key in fields.Keys)
                {
                    result[i++] = key;
                }
                return result;
            }
        }

        /// <summary>
        /// Builds a new dictionary with new lists that reference the same Field objects, so callers
        /// can change the lists without touching the held set.
        /// </summary>
        public Dictionary<string, FieldList> GetFields()
        {
            Dictionary<string, FieldList> result = new Dictionary<string, FieldList>();

            lock (syncRoot)
            {
                foreach (var pair in fields)
                {
                    FieldList list = new FieldList();
                    foreach (Field field in pair.Value)
                    {
                        list.Add(field);
                    }

                    result.Add(pair.Key, list);
                }

                return result;
            }
        }

        /// <summary>
        /// Returns null, not an empty array, for an instrument that is not held.
        /// </summary>
        public Field[] GetFields(string instrument)
        {
            lock (syncRoot)
            {
                FieldList list;
                if (fields.TryGetValue(instrument, out list))
                {
                    return list.ToArray();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Looks only in the connected set and returns null when the instrument is not held.
        /// </summary>
        public Field GetField(string instrument, string fieldId)
        {
            FieldList list;
            if (fields.TryGetValue(instrument, out list))
            {
                return list.Find(fieldId);
            }
            else
            {
                return null;
            }
        }

        public bool TryGetField(string instrument, string fieldId, out Field field)
        {
            field = GetField(instrument, fieldId);
            return field != null;
        }

        /// <summary>
        /// Both fields must be held by this consumer before the cache is asked to combine them;
        /// otherwise timeStamp is DateTime.MinValue and the result is false.
        /// </summary>
        public bool TryGetTimeStamp(string instrument, string dateFieldId, string timeFieldId, out DateTime timeStamp)
        {
            Field date = GetField(instrument, dateFieldId);
            Field time = GetField(instrument, timeFieldId);
            if (date != null && time != null)
            {
                return this.FieldServer.FieldCache.GetTimeStamp(instrument, dateFieldId, timeFieldId, out timeStamp);
            }

            timeStamp = DateTime.MinValue;
            return false;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Implements the IDisposable interface. Disposes this instance, cleans up and unregisters from
        /// the attached field server.
        /// </summary>
        public virtual void Dispose()
        {
            // The order matters: isDisposing is set first so the OnRecapReceived call below
            // invokes no recap callback, and Disposing is raised before anything is released.
            this.isDisposing = true;
            OnDisposing();

            if (fieldServer != null)
            {
                // Lowers the suspension count by one and replays queued actions if it reaches
                // zero. Clear then throws if the count is still above zero.
                ResumeAddRemove();
                Clear();
                OnRecapReceived();

                if (this.stranglerByChanged != null)
                {
                    this.stranglerByChanged.Dispose();
                    this.stranglerByChanged = null;
                }

                if (this.stranglerByChanging != null)
                {
                    this.stranglerByChanging.Dispose();
                    this.stranglerByChanging = null;
                }

                // The server and cache handlers are detached only after the stranglers are
                // stopped, so no tick can deliver data once disposal is under way.
                fieldServer.ProviderAvailable -= new EventHandler<FieldServer.ProviderAvailableEventArgs>(this.fieldServer_ProviderAvailable);
                fieldServer.ProviderUnavailable -= new EventHandler<FieldServer.ProviderUnavailableEventArgs>(this.fieldServer_ProviderUnavailable);
                fieldServer.InstrumentUnavailable -= new EventHandler<FieldServer.InstrumentUnavailableEventArgs>(this.fieldServer_Unavailable);
                if (fieldServer.FieldCache != null)
                {
                    fieldServer.FieldCache.Changed -= new EventHandler<FieldCache.FieldCacheChangedEventArgs>(this.fieldCache_Changed);
                    fieldServer.FieldCache.Changing -= new EventHandler<FieldCache.FieldCacheChangedEventArgs>(this.fieldCache_Changing);
                }
                fieldServer.RecapsReceived -= new EventHandler<FieldServer.RecapsReceivedEventArgs>(this.fieldServer_RecapsReceived);

                // With the server nulled, a second Dispose skips this block and only raises
                // Disposing again.
                fieldServer = null;
            }

            this.isDisposing = false;
        }
        #endregion

        /// <summary>
        /// A queued Add or Remove recorded while suspended; Add is true for an add and false for a
        /// remove.
        /// </summary>
        private struct DelayedAction
        {
            private Field field;
            private bool add;

            public DelayedAction(Field field, bool add)
            {
                this.field = field;
                this.add = add;
            }

            public Field Field
            {
                get
                {
                    return field;
                }
            }

            public bool Add
            {
                get
                {
                    return add;
                }
            }
        }
    }
}
