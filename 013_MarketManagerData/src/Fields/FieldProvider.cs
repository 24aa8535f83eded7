/*
 * Defines the base for field providers, which serve field values per instrument to consumers
 * through a shared FieldServer and its FieldCache. The constructor binds a provider to one server,
 * subscribes to its InstrumentUnavailable event and then runs InitializeMetaData; Dispose removes
 * that subscription. Suspend and Resume keep a nesting counter under a lock. They call the
 * OnRequestProcessingSuspended and OnRequestProcessingResumed hooks only at the outer edges, and
 * subclasses use these hooks to hold back requests and later replay them. When the server reports
 * an instrument unavailable, the provider drops its pending recaps for that instrument.
 */
using System;
using System.Collections.Generic;
namespace MarketManager.Data.Fields
{
    internal abstract class FieldProvider
    {
        public abstract string Id { get; }
        /// <summary>
        /// Registers a consumer's interest in one field of one instrument; the Release overloads
        /// below undo it for one field, for one whole instrument, or for everything the consumer
        /// holds.
        /// </summary>
        protected internal abstract void Request(object consumer, string instrument, string fieldId, bool update);
        protected internal abstract void Release(object consumer, string instrument, string fieldId);
        protected internal abstract void Release(object consumer, string instrument);
        protected internal abstract void Release(object consumer);
        protected internal abstract void AddPendingRecapForAll();
        protected abstract void AddPendingRecapForAllInternal(IEnumerable<KeyValuePair<string, Dictionary<string, List<object>>>> dictionary);
        protected internal abstract bool IsMsApiDependent(string instrument, string fieldId);

        
        protected FieldServer fieldServer;

        /// <summary>
        /// Set by a subclass that can hold requests back; while false, SuspendRequestProcessing and
        /// ResumeRequestProcessing throw NotSupportedException.
        /// </summary>
        protected bool suspendedRequestProcessingSupported;

        private object requestProcessingLock = new object();

        private readonly object cacheLock = new object();

        /// <summary>
        /// Nesting depth of suspensions, guarded by requestProcessingLock; any value above zero
        /// counts as suspended.
        /// </summary>
        private int requestProcessingSuspended;

        protected string[] fieldIds;

        /// <summary>
        /// Lock object shared with subclasses; HistFieldProvider takes it while draining the
        /// requests it queued during a suspension.
        /// </summary>
        protected object cb = new object();
        /// <summary>
        /// Leaves fieldServer null, subscribes to no event and skips InitializeMetaData; Dispose
        /// checks for that null.
        /// </summary>
        protected FieldProvider()
        {
        }
        public FieldProvider(FieldServer fieldServer)
        {
            if (fieldServer == null)
            {
                throw new ArgumentNullException("fieldServer");
            }

            this.fieldServer = fieldServer;

            this.fieldServer.InstrumentUnavailable += FieldServer_InstrumentUnavailable;

            // A virtual call from the base constructor: an override runs before the derived
            // constructor body, so it cannot rely on fields that body sets.
            InitializeMetaData();
        }

        protected virtual void InitializeMetaData()
        {
        }

        internal FieldServer FieldServer
        {
            get { return fieldServer; }
        }

        internal FieldCache FieldCache
        {
            get
            {
                return fieldServer.FieldCache;
            }
        }


        /// <summary>
        /// Taken while a provider changes its requests together with its entries in the field cache.
        /// </summary>
        protected object CacheLock
        {
            get { return cacheLock; }
        }

        protected void RemoveFromCache(string instrument)
        {
        }

        protected void RemoveFromCache(string instrument, params string[] fieldIds)
        {
        }



        protected internal virtual void RefreshSnapshotInstruments()
        {
            // empty
        }

        public bool RequestProcessingSuspended
        {
            get
            {
                return requestProcessingSuspended > 0;
            }
        }

        public bool SuspendedRequestProcessingSupported
        {
            get { return suspendedRequestProcessingSupported; }
        }

        protected virtual void OnRequestProcessingSuspended()
        {
        }

        public void SuspendRequestProcessing()
        {
            if (!SuspendedRequestProcessingSupported)
            {
                throw new NotSupportedException("Suspending request processing not supported");
            }

            lock (requestProcessingLock)
            {
                requestProcessingSuspended++;
                // Only the first of nested suspensions fires the hook; suspending twice leaves the
                // count at 2 and fires it once.
                if (requestProcessingSuspended == 1)
                {
                    OnRequestProcessingSuspended();
                }
            }
        }

        public void ResumeRequestProcessing()
        {
            if (!SuspendedRequestProcessingSupported)
            {
                throw new NotSupportedException("Suspending request processing not supported");
            }

            lock (requestProcessingLock)
            {
                // The count never goes below zero. Example: after two suspends, the first resume
                // leaves 1 and stays suspended, and the second reaches 0 and fires the hook. A
                // resume with no matching suspend keeps the count at 0 and fires the hook again.
                if (requestProcessingSuspended > 0)
                {
                    requestProcessingSuspended--;
                }
                if (requestProcessingSuspended == 0)
                {
                    OnRequestProcessingResumed();
                }
            }
        }

        protected virtual void OnRequestProcessingResumed()
        {
        }

        private static readonly string inactiveProviderId = "~";

        internal virtual bool HasSnapshotInstruments
        {
            get { return false; }
        }


        internal virtual bool IsSnapshotField(FieldMetaData fieldMetaData, string instrument)
        {
            return false;
        }

        public static string InactiveProviderId
        {
            get { return inactiveProviderId; }
        }

        public virtual void Dispose()
        {
            if (fieldServer != null)
            {
                fieldServer.InstrumentUnavailable -= FieldServer_InstrumentUnavailable;
            }
        }

        protected virtual void FieldServer_InstrumentUnavailable(object sender, FieldServer.InstrumentUnavailableEventArgs e)
        {
            // Callbacks of the pending recap list are suspended around the removal and resumed
            // once it is done.
            fieldServer.PendingRecaps.SuspendCallbacks();
            RemoveAllPendingRecap(e.Instrument);
            fieldServer.PendingRecaps.ResumeCallbacks();
        }

        protected virtual void RemoveAllPendingRecap(string instrument)
        {
            fieldServer.PendingRecaps.Remove(this, instrument);
        }
    }
}
