/*
 * Keeps one Field object per instrument and field id, created from metadata the first time it is
 * looked up and stored under an instrument-plus-field-id key. Batches of FieldCacheChange records
 * are written into these fields under fieldsLock and grouped per instrument. Each batch is then
 * announced through Changing, then Changed, then Recap or Update depending on the change type.
 * Handlers added to Changing are placed in the invocation list by ChangingEventHelper, so handlers
 * whose target types are registered in ChangingDependencies run in dependency order. SimulateRecap
 * and the Subscribe helpers replay an instrument's currently valid fields to a listener before it
 * starts receiving live changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using MarketManager.Data;
using MarketManager.Data.Fields;
using static MarketManager.Core.AppUtils;

namespace MarketManager.Data.Fields
{
    public class FieldCache : IDisposable
    {
        /// <summary>
        /// One incoming value for one field of an instrument, with its quality, mode and digit
        /// count; Add copies each part onto the cached Field, and the shorter constructors pass -1
        /// as the digit count.
        /// </summary>
        public class FieldCacheChange
        {
            public readonly string Instrument;
            public readonly string FieldId;
            public readonly object Value;
            public readonly Field.DataQuality DataQuality;
            public readonly Field.DataMode DataMode;
            public readonly int Digits;

            public FieldCacheChange(string instrument, string fieldId, object value, Field.DataQuality dataQuality, Field.DataMode dataMode, int digits)
            {
                this.Instrument = instrument;
                this.FieldId = fieldId;
                this.Value = value;
                this.DataQuality = dataQuality;
                this.DataMode = dataMode;
                this.Digits = digits;
            }

            public FieldCacheChange(string instrument, string fieldId, object value, Field.DataQuality dataQuality, Field.DataMode dataMode)
                : this(instrument, fieldId, value, dataQuality, dataMode, -1)
            {
            }

            /// <summary>
            /// A change whose quality and mode are not known.
            /// </summary>
            public FieldCacheChange(string instrument, string fieldId, object value)
                : this(instrument, fieldId, value, Field.DataQuality.Unknown, Field.DataMode.Unknown, -1)
            {
            }
        }

        /// <summary>
        /// Carries the fields touched by one change, keyed by instrument; the dictionary passed in
        /// is stored by reference, so handlers see the same FieldList objects and the cache's own
        /// Field instances.
        /// </summary>
        public class FieldCacheChangedEventArgs : EventArgs
        {
            private Dictionary<string, FieldList> fields;
            private FieldCacheChangeType changeType;

            public FieldCacheChangedEventArgs(Dictionary<string, FieldList> fields, FieldCacheChangeType changeType)
                : base()
            {
                this.fields = fields;
                this.changeType = changeType;
            }

            public Dictionary<string, FieldList> Fields
            {
                get { return fields; }
            }

            public FieldCacheChangeType ChangeType
            {
                get { return changeType; }
            }
        }

        public enum FieldCacheChangeType
        {
             /// <summary>
             /// The aliases share their values, so None equals Unknown and a change made with
             /// Requested raises Recap exactly as Recap does.
             /// </summary>
             Unknown
            ,Recap
            ,PartialRecap
            ,Update
            ,SimulatedRecap
            // The names the times and sales window (023) reads: no change, and the recap it asked for
            ,None = Unknown
            ,Requested = Recap
        }

        private class ChangingCallOrderDependencies
        {
            struct OrderedDelegate
            {
                public Delegate Delegate;
                public int Index;

                public OrderedDelegate(Delegate @delegate, int index)
                {
                    this.Delegate = @delegate;
                    this.Index = index;
                }
            }

            private FieldCache fieldCache;
            private object syncRoot = new object();

            private Dictionary<Type, List<Type>> dependencies = new Dictionary<Type, List<Type>>();

            internal ChangingCallOrderDependencies(FieldCache fieldCache)
            {
                if (fieldCache == null)
                {
                    throw new ArgumentNullException("fieldCache");
                }

                this.fieldCache = fieldCache;
            }

            private bool ContainsParent(Type type)
            {
                return this.dependencies.ContainsKey(type);
            }

            private bool ContainsChild(Type type)
            {
                foreach (var children in this.dependencies.Values)
                {
                    if (children.Contains(type))
                    {
                        return true;
                    }
                }
                return false;
            }

            private bool Contains(Type type)
            {
                return ContainsParent(type) || ContainsChild(type);
            }

            private bool Exists(Type parent, Type child)
            {
                if (parent != null && child != null)
                {
                    List<Type> children;
                    if (this.dependencies.TryGetValue(parent, out children))
                    {
                        foreach (var aChild in children)
                        {
                            if (aChild == child || Exists(aChild, child))
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }

            public void Add(Type parent, Type child)
            {
                lock (this.syncRoot)
                {
                    if (Exists(child, parent))
                    {
                        throw new InvalidOperationException("Invalid dependency because of circular reference.");
                    }
                
                    List<Type> children;
                    if (!this.dependencies.TryGetValue(parent, out children))
                    {
                        children = new List<Type>();
                        this.dependencies.Add(parent, children);
                    }
                    if (!children.Contains(child))
                    {
                        children.Add(child);
                    }

                    this.UpdateDelegates();
                }
            }

            private int CompareDelegates(OrderedDelegate lhs, OrderedDelegate rhs)
            {
                if (lhs.Delegate == rhs.Delegate)
                {
                    return 0;
                }

                var lhsType = lhs.Delegate.Target.GetType();
                var rhsType = rhs.Delegate.Target.GetType();

                if (Exists(lhsType, rhsType))
                {
                    return 1;
                }
                else if (Exists(rhsType, lhsType))
                {
                    return -1;
                }
                else if (Contains(lhsType))
                {
                    return -1;
                }
                else if (Contains(rhsType))
                {
                    return 1;
                }

                return lhs.Index - rhs.Index;
            }

            private void UpdateDelegates()
            {
                lock (this.syncRoot)
                {
                    if (this.fieldCache.changing != null)
                    {
                        List<OrderedDelegate> delegates = new List<OrderedDelegate>();
                        int index = 0;
                        foreach (var @delegate in this.fieldCache.changing.GetInvocationList())
                        {
                            delegates.Add(new OrderedDelegate(@delegate, index++));
                            this.fieldCache.changing -= (EventHandler<FieldCacheChangedEventArgs>)@delegate;
                        }
                        delegates.Sort(this.CompareDelegates);
                        foreach (var @delegate in delegates)
                        {
                            this.fieldCache.changing += (EventHandler<FieldCacheChangedEventArgs>)@delegate.Delegate;
                        }
                    }
                }
            }

            public void UpdateDelegates(Type target)
            {
                lock (this.syncRoot)
                {
                    if (ContainsParent(target) || ContainsChild(target))
                    {
                        UpdateDelegates();
                    }
                }
            }

            public void InserHandler(EventHandler<FieldCacheChangedEventArgs> handler)
            {
                lock (this.syncRoot)
                {
                    Type target = handler.Target.GetType();
                    if (this.fieldCache.changing != null && Contains(target))
                    {
                        Delegate[] delegates = fieldCache.changing.GetInvocationList();
                        int pos = -1;
                        Type preType = null;
                        for (int i = 0; i < delegates.Length; i++)
                        {
                            Delegate addedDelegate = delegates[i];
                            Type current = addedDelegate.Target.GetType();

                            if (current == preType)
                            {
                                continue;
                            }

                            if (!(Exists(current, target) == false && (!Exists(target, preType) || Exists(target, current))) ||
                                Contains(current) == false)
                            {
                                pos = i;
                                break;
                            }
                            preType = current;
                        }
                        if (pos > -1)
                        {
                            fieldCache.changing = null;
                            for (int i = 0; i < delegates.Length; i++)
                            {
                                if (i == pos)
                                {
                                    fieldCache.changing += handler;
                                }
                                fieldCache.changing += (EventHandler<FieldCacheChangedEventArgs>)delegates[i];
                            }
                        }
                    }
                    else
                    {
                        fieldCache.changing += handler;
                    }
                }
            }
        }

        /// <summary>
        /// Places Changing handlers in the invocation list by the position of their target type in
        /// Dependencies.OrderedItems, rebuilding the multicast delegate when a handler must go
        /// somewhere other than the end.
        /// </summary>
        private class ChangingEventHelper
        {
            private FieldCache fieldCache;
            private object syncRoot = new object();

            private Dependencies<Type> dependencies = new Dependencies<Type>();

            public ChangingEventHelper(FieldCache fieldCache)
            {
                this.fieldCache = fieldCache;
            }

            public Dependencies<Type> Dependencies
            {
                get { return this.dependencies; }
            }

            /// <summary>
            /// The new handler goes before the first existing delegate whose target type comes
            /// later in OrderedItems or is not registered (index -1), or at the end if there is
            /// none. Example: after Dependencies.Add(A, B), OrderedItems is [B, A]; with the list
            /// [a1 of A, x unregistered], a B handler lands at index 0 giving [b, a1, x], and a
            /// later A handler passes b and a1 and stops at x, giving [b, a1, a2, x].
            /// </summary>
            public void InserHandler(EventHandler<FieldCacheChangedEventArgs> handler)
            {
                lock (this.syncRoot)
                {
                    var target = handler.Target != null ? handler.Target.GetType() : null;
                    // Static handlers (null Target), handlers of unregistered types and the very
                    // first handler are simply appended.
                    if (this.fieldCache.changing != null && target != null && this.dependencies.Contains(target))
                    {
                        var pos = this.dependencies.OrderedItems.IndexOf(target);
                        var delegates = this.fieldCache.changing.GetInvocationList();
                        int index = -1;
                        for (int i = 0; i < delegates.Length; i++)
                        {
                            var delegateTarget = delegates[i].Target;
                            var i2 = delegateTarget != null ? this.dependencies.OrderedItems.IndexOf(delegateTarget.GetType()) : -1;
                            if (i2 > pos || i2 == -1)
                            {
                                index = i;
                                break;
                            }
                        }
                        // No later or unregistered delegate exists, so the handler belongs after
                        // all current ones.
                        if (index == -1)
                        {
                            index = delegates.Length;
                        }
                        // The event is cleared and rebuilt; += appends in call order, so the new
                        // list is the old one with the handler spliced in at index.
                        this.fieldCache.changing = null;
                        for (int i = 0; i < delegates.Length; i++)
                        {
                            if (i == index)
                            {
                                this.fieldCache.changing += handler;
                            }
                            this.fieldCache.changing += (EventHandler<FieldCacheChangedEventArgs>)delegates[i];
                        }
                        // The loop above never reaches i == delegates.Length, so the append-at-end
                        // case is done here.
                        if (index == delegates.Length)
                        {
                            this.fieldCache.changing += handler;
                        }
                    }
                    else
                    {
                        this.fieldCache.changing += handler;
                    }
                }
            }
        }

        private static string emptyDateString = "00.00.0000";
        public static string EmptyDateString
        {
            get { return emptyDateString; }
        }

        private static string uniqueKeySeparator = ":";

        /// <summary>
        /// Every Field the cache has created, keyed by GetKey; entries are added on first lookup by
        /// the private indexer and dropped by Remove.
        /// </summary>
        private Dictionary<string, Field> fields = new Dictionary<string, Field>();

        private FieldMetaDataDict metaData;
        public FieldMetaDataDict MetaData
        {
            get { return metaData; }
        }

        /// <summary>
        /// Guards fields and the values Add writes; Monitor locks are reentrant, so methods already
        /// holding it can call the locking indexers and GetExistingFields.
        /// </summary>
        private object fieldsLock = new object();
        /// <summary>
        /// Static and reassigned by each constructor, so it refers to the fieldsLock of the cache
        /// constructed most recently.
        /// </summary>
        private static object syncRoot;
        internal static object SyncRoot
        {
            get { return syncRoot; }
        }

        private readonly ChangingEventHelper changingEventHelper;

        /// <summary>
        /// Backing delegate for Changing; ChangingEventHelper reads its invocation list and
        /// reassigns it directly to reorder handlers.
        /// </summary>
        private event EventHandler<FieldCacheChangedEventArgs> changing;

        public event EventHandler<FieldCacheChangedEventArgs> Changing
        {
            // Adding goes through the helper so the handler takes its dependency-ordered place;
            // removal needs no ordering and works on the delegate directly.
            add
            {
                this.changingEventHelper.InserHandler(value);
            }
            remove
            {
                this.changing -= value;
            }
        }

        [Obsolete("Use Changing instead.")]
        public event EventHandler<FieldCacheChangedEventArgs> BeforeChanged
        {
            add { this.Changing += value; }
            remove { this.Changing -= value; }
        }

        /// <summary>
        /// Exceptions are logged, not rethrown; a multicast call stops at the first handler that
        /// throws, so handlers after it are not called for that change.
        /// </summary>
        private void OnChanging(FieldCacheChangedEventArgs e)
        {
            var eventHandler = this.changing;
            if (eventHandler != null)
            {
                try
                {
                    eventHandler(this, e);
                }
                catch (Exception ex)
                {
                    Logger.Info("FieldCache: Fehler in Changing: " + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Plain event without ordering, raised after all Changing handlers for the same change.
        /// </summary>
        public event EventHandler<FieldCacheChangedEventArgs> Changed;

        protected void OnChangedInternal(FieldCacheChangedEventArgs e)
        {
            EventHandler<FieldCacheChangedEventArgs> eventHandler = this.Changed;
            if (eventHandler != null)
            {
                try
                {
                    eventHandler(this, e);
                }
                catch (Exception ex)
                {
                    Logger.Info("FieldCache: Fehler in OnChangedInternal: " + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Nothing is raised for an empty dictionary; otherwise Changing runs before Changed, and
        /// only Recap or Update add a third event, so PartialRecap, SimulatedRecap and Unknown
        /// raise just the first two. The count is of instruments, so one instrument with an empty
        /// FieldList still raises events.
        /// </summary>
        private void OnChanged(FieldCacheChangedEventArgs e)
        {
            if (e.Fields.Count > 0)
            {
                this.OnChanging(e);
                this.OnChangedInternal(e);

                if (e.ChangeType == FieldCacheChangeType.Recap)
                {
                    this.OnRecap(e);
                }
                else if (e.ChangeType == FieldCacheChangeType.Update)
                {
                    this.OnUpdate(e);
                }
            }
        }

        /// <summary>
        /// Raised after Changed, only for Recap and its alias Requested.
        /// </summary>
        public event EventHandler<FieldCacheChangedEventArgs> Recap;

        private void OnRecap(FieldCacheChangedEventArgs e)
        {
            EventHandler<FieldCacheChangedEventArgs> eventHandler = this.Recap;
            if (eventHandler != null)
            {
                try
                {
                    eventHandler(this, e);
                }
                catch (Exception ex)
                {
                    Logger.Info("FieldCache: Fehler in OnRecap: " + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Raised after Changed, only for changes of type Update.
        /// </summary>
        public event EventHandler<FieldCacheChangedEventArgs> Update;

        private void OnUpdate(FieldCacheChangedEventArgs e)
        {
            EventHandler<FieldCacheChangedEventArgs> eventHandler = this.Update;
            if (eventHandler != null)
            {
                try
                {
                    eventHandler(this, e);
                }
                catch (Exception ex)
                {
                    Logger.Info("FieldCache: Fehler in OnUpdate: " + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Returns the cached field or creates it on first request, with the metadata for fieldId
        /// choosing the Field subclass through CreateField and valueType passed along for
        /// overrides. A null from CreateField is returned without being stored, so the next request
        /// tries again; an unknown field id is logged and yields null. Reading therefore can add an
        /// entry, which later appears in GetExistingFields when validity is not required.
        /// </summary>
        private Field this[string instrument, string fieldId, Type valueType]
        {
            get
            {
                string key = GetKey(instrument, fieldId);
                Field field;
                if (!fields.TryGetValue(key, out field))
                {
                    FieldMetaData metaData = this.metaData[fieldId];
                    if (metaData != null)
                    {
                        field = this.CreateField(metaData, instrument, valueType);
                        if (field != null)
                        {
                            lock (this.fieldsLock)
                            {
                                // Taken here as well because the unlocked path of the internal
                                // indexer reaches this point without holding fieldsLock.
                                fields.Add(key, field);
                            }
                        }
                    }
                    else
                    {
                        Logger.Info("FieldCache: Unbekanntes Feld angefordert: '" + fieldId + "'.");
                        field = null;
                    }
                }
                return field;
            }
        }

        internal Field this[string instrument, string fieldId, Type valueType, bool @lock]
        {
            get
            {
                if (@lock)
                {
                    lock (this.fieldsLock)
                    {
                        return this[instrument, fieldId, valueType];
                    }
                }
                else
                {
                    return this[instrument, fieldId, valueType];
                }
            }
        }

        public Field this[string instrument, string fieldId, bool @lock]
        {
            get
            {
                return this[instrument, fieldId, null, @lock];
            }
        }

        /// <summary>
        /// The common lookup: no value type hint, with locking.
        /// </summary>
        public Field this[string instrument, string fieldId]
        {
            get
            {
                return this[instrument, fieldId, true];
            }
        }

        /// <summary>
        /// Only the metadata's Id is used, so fieldMetaData must not be null.
        /// </summary>
        public Field this[string instrument, FieldMetaData fieldMetaData, bool @lock]
        {
            get
            {
                return this[instrument, fieldMetaData.Id, @lock];
            }
        }

        public Field this[string instrument, FieldMetaData fieldMetaData]
        {
            get
            {
                return this[instrument, fieldMetaData, true];
            }
        }

        /// <summary>
        /// Callers register ordering between handler target types here; after Add(parent, child),
        /// Changing handlers targeting a child instance run before those targeting a parent
        /// instance.
        /// </summary>
        public Dependencies<Type> ChangingDependencies
        {
            get { return this.changingEventHelper.Dependencies; }
        }

        /// <summary>
        /// The format settings go into static fields of NumericField and DateTimeField, so they
        /// apply to every such field in the process, not just this cache; only the first two
        /// arguments are checked for null.
        /// </summary>
        public FieldCache(NumberFormatInfo numberFormatInfo, DateTimeFormatInfo dateTimeFormatInfo, NumberFormatInfo systemNumberFormatInfo, DateTimeFormatInfo systemDateTimeFormatInfo)
        {
            if (numberFormatInfo == null)
            {
                throw new ArgumentNullException("numberFormatInfo");
            }
            if (dateTimeFormatInfo == null)
            {
                throw new ArgumentNullException("dateTimeFormatInfo");
            }

            FieldCache.syncRoot = this.fieldsLock;
            this.changingEventHelper = new ChangingEventHelper(this);

            this.metaData = CreateMetaDataDict();

            NumericField.numberFormatInfo = numberFormatInfo;
            NumericField.systemNumberFormatInfo = systemNumberFormatInfo;

            DateTimeField.dateTimeFormatInfo = dateTimeFormatInfo;
            DateTimeField.systemDateTimeFormatInfo = systemDateTimeFormatInfo;
        }

        /// <summary>
        /// Called from the constructor, so an override runs before the subclass's own constructor
        /// body has executed.
        /// </summary>
        protected virtual FieldMetaDataDict CreateMetaDataDict()
        {
            return new FieldMetaDataDict();
        }

        /// <summary>
        /// Date and Time both map to DateTimeField; any other data type yields null, which the
        /// indexer returns as no field. valueType is not read here and is only passed on for
        /// overrides.
        /// </summary>
        protected virtual Field CreateField(FieldMetaData metaData, string instrument, Type valueType)
        {
            Field field = null;
            switch (metaData.DataType)
            {
                case FieldDataType.Double:
                    field = new DoubleField(metaData, instrument);
                    break;
                case FieldDataType.Int:
                    field = new IntegerField(metaData, instrument);
                    break;
                case FieldDataType.String:
                    field = new StringField(metaData, instrument);
                    break;
                case FieldDataType.Date:
                case FieldDataType.Time:
                    field = new DateTimeField(metaData, instrument);
                    break;
                case FieldDataType.StringList:
                    field = new StringListField(metaData, instrument);
                    break;
            }
            return field;
        }

        /// <summary>
        /// Example: instrument "X" and field "7" give "X:7".
        /// </summary>
        private static string GetKey(string instrument, string fieldId)
        {
            return instrument + FieldCache.uniqueKeySeparator + fieldId;
        }

        private static string GetInstrument(string uniqueKey)
        {
            int splitter = uniqueKey.LastIndexOf(FieldCache.uniqueKeySeparator);
            return uniqueKey.Substring(0, splitter);
        }

        private static string GetFieldId(string uniqueKey)
        {
            int splitter = uniqueKey.LastIndexOf(FieldCache.uniqueKeySeparator);
            return uniqueKey.Substring(splitter + 1);
        }

        /// <summary>
        /// With e given, changes are merged into e.Fields and no event is raised here, leaving that
        /// to whoever owns e. With e null, a fresh dictionary is built and OnChanged runs once
        /// after the lock is released, so handlers run without fieldsLock unless the caller holds
        /// it.
        /// </summary>
        private void Add(List<FieldCacheChange> changes, FieldCacheChangeType changeType, FieldCacheChangedEventArgs e)
        {
            bool onChangedFromAdd = false;
            Dictionary<string, FieldList> updatedFields = null;
            lock (this.fieldsLock)
            {
                if (e != null)
                {
                    updatedFields = e.Fields;
                }
                else
                {
                    updatedFields = new Dictionary<string, FieldList>();
                    onChangedFromAdd = true;
                }
                foreach (FieldCacheChange fieldCacheChange in changes)
                {
                    string instrument = fieldCacheChange.Instrument;
                    string fieldId = fieldCacheChange.FieldId;
                    // The first lookup has no type hint; only when it yields nothing and a value
                    // is present is it retried with the value's runtime type, so an overriding
                    // CreateField can choose a class from the value.
                    Field field = this[instrument, fieldId];
                    if (field == null && fieldCacheChange.Value != null)
                    {
                        field = this[instrument, fieldId, fieldCacheChange.Value.GetType(), true];
                    }
                    if (field != null)
                    {
                        field.Quality = fieldCacheChange.DataQuality;
                        field.Mode = fieldCacheChange.DataMode;
                        // A change built without a digit count writes -1 here.
                        field.Digits = fieldCacheChange.Digits;
                        field.Value = fieldCacheChange.Value;

                        if (updatedFields != null)
                        {
                            FieldList fieldList = null;
                            if (!updatedFields.TryGetValue(instrument, out fieldList))
                            {
                                fieldList = new FieldList();
                                updatedFields.Add(instrument, fieldList);
                            }
                            // A field changed several times in one batch keeps the last value but
                            // appears only once in its instrument's list.
                            if (!fieldList.Contains(field))
                            {
                                fieldList.Add(field);
                            }
                        }
                    }
                    else
                    {
                        // A change whose field cannot be found or created is logged and skipped,
                        // and the rest of the batch is still applied.
                        Logger.Info("FieldCache: Change konnte nicht eingefügt werden, weil field==null für fieldId '" + fieldId + "'.");
                    }
                }
            }
            if (onChangedFromAdd)
            {
                this.OnChanged(new FieldCacheChangedEventArgs(updatedFields, changeType));
            }
        }

        public void Add(List<FieldCacheChange> changes, FieldCacheChangeType changeType)
        {
            this.Add(changes, changeType, null);
        }

        public void Add(FieldCacheChange change, FieldCacheChangeType changeType)
        {
            var changeList = new List<FieldCacheChange>();
            changeList.Add(change);
            this.Add(changeList, changeType, null);
        }
        /// <summary>
        /// For callers building one combined event: changes are merged into e.Fields using
        /// e.ChangeType, no event is raised, and e must not be null.
        /// </summary>
        public void Add(List<FieldCacheChange> changes, FieldCacheChangedEventArgs e)
        {
            this.Add(changes, e.ChangeType, e);
        }

        /// <summary>
        /// Keys that are absent are ignored; a removed Field stays usable wherever it is still
        /// referenced, and the next lookup creates a new one.
        /// </summary>
        public void Remove(string instrument, string[] fieldIds)
        {
            lock (this.fieldsLock)
            {
                int length = fieldIds.Length;
                for (int i = 0; i < length; i++)
                {
                    fields.Remove(GetKey(instrument, fieldIds[i]));
                }
            }
        }

        /// <summary>
        /// Keys are rebuilt from each field's instrument and metadata id, so any Field with
        /// matching values removes the cached entry.
        /// </summary>
        public void Remove(Field[] fields)
        {
            lock (this.fieldsLock)
            {
                foreach (var field in fields)
                {
                    this.fields.Remove(GetKey(field.Instrument, field.MetaData.Id));
                }
            }
        }
        /// <summary>
        /// Walks the metadata rather than the dictionary, so the result follows metadata order and
        /// holds only ids that have metadata; fields are read directly and never created here, and
        /// validValuesOnly false also returns fields without a valid value.
        /// </summary>
        public FieldList GetExistingFields(string instrument, bool validValuesOnly)
        {
            FieldList existingFields = new FieldList();
            lock (this.fieldsLock)
            {
                foreach (FieldMetaData data in this.metaData)
                {
                    string key = FieldCache.GetKey(instrument, data.Id);
                    Field field;
                    if (fields.TryGetValue(key, out field))
                    {
                        if (field.HasValidValue || !validValuesOnly)
                        {
                            existingFields.Add(field);
                        }
                    }
                }
            }
            return existingFields;
        }

        /// <summary>
        /// The snapshot of valid source fields is taken under the lock and applied afterwards as
        /// one Recap for the target, carrying quality, mode and digits with each value; events are
        /// raised after the lock is released.
        /// </summary>
        protected void CopyFields(string sourceInstrument, string targetInstrument)
        {
            List<FieldCacheChange> changes = new List<FieldCacheChange>();
            lock (fieldsLock)
            {
                foreach (Field field in GetExistingFields(sourceInstrument, true))
                {
                    changes.Add(new FieldCacheChange(targetInstrument, field.MetaData.Id, field.Value, field.Quality, field.Mode, field.Digits));
                }
            }
            this.Add(changes, FieldCacheChangeType.Recap);
        }

        /// <summary>
        /// Takes the calendar date from dateField and the hour, minute, second and millisecond from
        /// timeField, dropping the rest of each; any null, non-date/time or invalid field gives
        /// false with DateTime.MinValue.
        /// </summary>
        public static bool GetTimeStamp(Field dateField, Field timeField, out DateTime timeStamp)
        {
            if (dateField != null && dateField.IsDateTimeValue && dateField.HasValidValue && timeField != null && timeField.IsDateTimeValue && timeField.HasValidValue)
            {
                DateTime date = dateField.DateTimeValue;
                DateTime time = timeField.DateTimeValue;
                timeStamp = new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second, time.Millisecond);
                return true;
            }
            timeStamp = DateTime.MinValue;
            return false;
        }

        public bool GetTimeStamp(string instrument, string dateField, string timeField, out DateTime timeStamp)
        {
            return FieldCache.GetTimeStamp(this[instrument, dateField], this[instrument, timeField], out timeStamp);
        }

        /// <summary>
        /// Field ids read by the FieldList overload of GetTimeStamp: one for the date and two for
        /// the time, tried in this order.
        /// </summary>
        private string fieldIdDate = "25";
        private string fieldIdTime0 = "82";
        private string fieldIdTime1 = "26";

        /// <summary>
        /// The date falls back to the cache when the list lacks it, and that lookup can create the
        /// field; the time is taken only from the list, first fieldIdTime0 then fieldIdTime1. Only
        /// a missing time is logged, while a time with a missing or invalid date returns false
        /// silently through the static overload.
        /// </summary>
        public bool GetTimeStamp(FieldList fieldList, string instrument, out DateTime timeStamp)
        {
            var date = fieldList.Find(fieldIdDate);
            if (date == null)
            {
                date = this[instrument, fieldIdDate];
            }
            var time = fieldList.Find(fieldIdTime0);
            if (time == null)
            {
                time = fieldList.Find(fieldIdTime1);
            }

            if (time != null)
            {
                return GetTimeStamp(date, time, out timeStamp);
            }

            Logger.Info("FieldCache: Es konnte zu einem Tick kein Zeitstempel gefunden werden.");
            timeStamp = DateTime.MinValue;

            return false;
        }

        /// <summary>
        /// Replays the instrument's currently valid fields as a SimulatedRecap through Changing and
        /// Changed while holding the lock, so no Add can change them meanwhile; Recap and Update
        /// are not raised for this type. With ignoreEmpty false, an instrument with no valid fields
        /// still produces an event carrying an empty list.
        /// </summary>
        public virtual void SimulateRecap(string instrument, bool ignoreEmpty)
        {
            lock (this.fieldsLock)
            {
                var fieldList = this.GetExistingFields(instrument, true);
                if (fieldList.Count > 0 || !ignoreEmpty)
                {
                    var result = new Dictionary<string, FieldList>();
                    result.Add(instrument, fieldList);
                    this.OnChanged(new FieldCacheChangedEventArgs(result, FieldCacheChangeType.SimulatedRecap));
                }
            }
        }

        /// <summary>
        /// Same snapshot, delivered only to callback and without the exception logging the events
        /// use, so an exception from callback reaches the caller.
        /// </summary>
        public virtual void SimulateRecap(string instrument, EventHandler<FieldCacheChangedEventArgs> callback, bool ignoreEmpty)
        {
            lock (this.fieldsLock)
            {
                var fieldList = this.GetExistingFields(instrument, true);
                if (fieldList.Count > 0 || !ignoreEmpty)
                {
                    var result = new Dictionary<string, FieldList>();
                    result.Add(instrument, fieldList);
                    callback(this, new FieldCacheChangedEventArgs(result, FieldCacheChangeType.SimulatedRecap));
                }
            }
        }

        /// <summary>
        /// Holding fieldsLock across the replay and the subscription keeps Add from changing values
        /// between the snapshot the callback sees and its subscription; the callback is added
        /// through Changing, so ChangingDependencies decides its position.
        /// </summary>
        public void SubscribeBeforeChangedAndSimulateRecap(string instrument, EventHandler<FieldCacheChangedEventArgs> callback, bool ignoreEmpty)
        {
            lock (this.fieldsLock)
            {
                SimulateRecap(instrument, callback, ignoreEmpty);
                this.Changing += callback;
            }
        }

        /// <summary>
        /// Each instrument gets its own replay call, then the callback is subscribed once.
        /// </summary>
        public void SubscribeBeforeChangedAndSimulateRecap(string[] instruments, EventHandler<FieldCacheChangedEventArgs> callback, bool ignoreEmpty)
        {
            lock (this.fieldsLock)
            {
                int length = instruments.Length;
                for (int i = 0; i < length; i++)
                {
                    SimulateRecap(instruments[i], callback, ignoreEmpty);
                }

                this.Changing += callback;
            }
        }

        /// <summary>
        /// As the Changing variant, but the callback goes to Changed, which has no dependency
        /// ordering and runs after all Changing handlers.
        /// </summary>
        public void SubscribeChangedAndSimulateRecap(string instrument, EventHandler<FieldCacheChangedEventArgs> callback, bool ignoreEmpty)
        {
            lock (this.fieldsLock)
            {
                SimulateRecap(instrument, callback, ignoreEmpty);
                this.Changed += callback;
            }
        }

        public void SubscribeChangedAndSimulateRecap(string[] instruments, EventHandler<FieldCacheChangedEventArgs> callback, bool ignoreEmpty)
        {
            lock (this.fieldsLock)
            {
                int length = instruments.Length;
                for (int i = 0; i < length; i++)
                {
                    SimulateRecap(instruments[i], callback, ignoreEmpty);
                }

                this.Changed += callback;
            }
        }

        /// <summary>
        /// Drops the references to the metadata and the field dictionary; subscribed handlers are
        /// left in place.
        /// </summary>
        public void Dispose()
        {
            if (this.metaData != null)
            {
                this.metaData = null;
            }

            if (this.fields != null)
            {
                this.fields = null;                
            }
        }
    }
}
