/*
 * Collects field updates for the Excel RTD layer and hands them out in batches, while queuing cell
 * subscriptions and registering them on a timer. Subscribe only queues requests. A one-second
 * Windows Forms timer drains that queue and drops instruments the field server has reported as
 * unavailable. For each remaining pair it enqueues the cached value or an empty placeholder, then
 * passes the pair to the base consumer. Updates from the base class arrive through OnFieldChanged
 * and OnFieldCacheChanged and go into Enqueue, and a consumer empties them with DequeueAll. A
 * Throttle of zero keeps every update in arrival order, while any other value keeps only the
 * newest value per instrument and field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;

namespace MarketManager.Ui.Addin.RTD
{
    using System.Linq;
    using MarketManager.Data;
    using MarketManager.Data.Fields;
    using MarketManager.Ui.Addin.Data;
    using global::Galsato.DataAnalyticsXL.UI;
    using global::Galsato.DataAnalyticsXL.UI.Interfaces;


    [ComVisible(false)]
    internal class RTDFieldsConsumer : FieldsConsumer
    {
        /// <summary>
        /// Smallest accepted throttle interval in milliseconds; a positive Throttle below it
        /// produces an error status message at construction and on every throttle change.
        /// </summary>
        public static readonly int MinThrottleInterval = 100;
        public static readonly int MaxThrottleInterval = 999999;

        /// <summary>
        /// Unthrottled buffer that holds every update in arrival order; it is used only while
        /// Throttle is zero and is guarded by lockObject.
        /// </summary>
        Queue<FieldValue> valuesQueue;
        public Queue<FieldValue> ValuesQueue
        {
            get { return valuesQueue; }
        }

        /// <summary>
        /// Throttled buffer keyed by RTDData.BuildKey(instrument, fieldId); a later update for the
        /// same key overwrites the earlier one, so only the newest survives until DequeueAll.
        /// </summary>
        Dictionary<string, FieldValue> m_valuesDict;
        /// <summary>
        /// Pending subscription requests, filled by Subscribe from any thread and drained by the
        /// timer tick; it shares m_subscribeQueueLockObject with m_unavailableInstruments.
        /// </summary>
        private Queue<SubscribeData> m_subscribeQueue;
        /// <summary>
        /// Instruments reported unavailable, stored as both key and value; the tick uses it only
        /// for membership tests.
        /// </summary>
        private Dictionary<string, string> m_unavailableInstruments;
        /// <summary>
        /// Guards valuesQueue and m_valuesDict in Count, Enqueue and DequeueAll.
        /// </summary>
        private object lockObject;
        private object m_subscribeQueueLockObject;
        private object m_unavailableInstrumentsLockObject;
        private System.Windows.Forms.Timer m_subscribeTimer;
        private int m_oldThrottle;
        public delegate void OnFieldUpddateDelegate();

        public RTDFieldsConsumer(DataContext dataContext, bool _useFieldChanged) : base(dataContext, _useFieldChanged)
        {
            lockObject = new object();

            // The throttling status messages and the OnThrottleChanged subscription are set up
            // only when the add-in exists and throttling is permissioned; the buffers below are
            // created either way.
            if (ExcelAddin.Instance != null && ExcelAddin.Instance.IsThrottlingPermissioned)

            {
                // Example with MinThrottleInterval 100: a Throttle of 50 gives the error message,
                // 250 announces that throttling is on, and 0 announces that it is off.
                if (ExcelAddin.Instance.Throttle > 0 && ExcelAddin.Instance.Throttle < MinThrottleInterval)
                {
                    ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Error,
                        $"{ExcelAddin.Instance.TranslateWithCurrentCulture("TROTTLE_BELOW_MINIMUM")} {MinThrottleInterval} [ms]."));
                }
                else if (ExcelAddin.Instance.Throttle > 0 && ExcelAddin.Instance.Throttle >= MinThrottleInterval)
                {
                    ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal,
                        ExcelAddin.Instance.TranslateWithCurrentCulture("ENABLE_THROTTLING")));
                }
                else if (ExcelAddin.Instance.Throttle == 0)
                {
                    ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal,
                        ExcelAddin.Instance.TranslateWithCurrentCulture("DISBALE_THROTTLING")));
                }


                ExcelAddin.Instance.OnThrottleChanged += Instance_OnThrottleChanged;

            }

            m_subscribeQueueLockObject = new object();
            m_unavailableInstrumentsLockObject = new object();
            m_unavailableInstruments = new Dictionary<string, string>();

            // These are initial capacities only; all three collections grow beyond them as needed.
            valuesQueue = new Queue<FieldValue>(1000);
            m_valuesDict = new Dictionary<string, FieldValue>(1000);
            m_subscribeQueue = new Queue<SubscribeData>(3000);
            // Because this is a Windows Forms timer, ticks run through the message loop of the
            // thread that created this object; the 1000 ms interval bounds how long a subscription
            // waits before it is registered.
            m_subscribeTimer = new System.Windows.Forms.Timer();
            m_subscribeTimer.Tick += new EventHandler(m_subscribeTimer_Tick);
            m_subscribeTimer.Interval = 1000;
            m_subscribeTimer.Enabled = true;
            // Failure reports from the field server mark instruments, so later tick passes skip
            // them.
            this.FieldServer.InstrumentUnavailable += _fieldServer_InstrumentUnavailable;
            ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).Shutdown += Instance_Shutdown;
        }

        /// <summary>
        /// Detaches, stops and disposes the subscription timer and clears the reference, so a
        /// second call does nothing; after this, queued subscriptions are no longer registered.
        /// </summary>
        public void StopTimer()
        {
            if (m_subscribeTimer != null)
            {
                m_subscribeTimer.Tick -= m_subscribeTimer_Tick;
                m_subscribeTimer.Stop();
                m_subscribeTimer.Dispose();
                m_subscribeTimer = null;
            }
        }
        /// <summary>
        /// Reports the new setting. Zero means off, any value under MinThrottleInterval (negatives
        /// included) is an error, and a value equal to RTDServerModule.MinTimerInterval is reported
        /// as the adjusted interval; other values produce no message.
        /// </summary>
        private void Instance_OnThrottleChanged(object sender, EventArgs e)
        {

            if (ExcelAddin.Instance.Throttle == 0)
            {
                ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal,
                    ExcelAddin.Instance.TranslateWithCurrentCulture("DISBALE_THROTTLING")));
            }
            else if (ExcelAddin.Instance.Throttle < MinThrottleInterval)
            {
                ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Error,
                    $"{ExcelAddin.Instance.TranslateWithCurrentCulture("TROTTLE_BELOW_MINIMUM")} {MinThrottleInterval} [ms]."));
            }
            else if (ExcelAddin.Instance.Throttle == RTDServerModule.MinTimerInterval)
            {
                ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal,
                    $"{ExcelAddin.Instance.TranslateWithCurrentCulture("ADJUST_THROTTLE_TO")}: {ExcelAddin.Instance.Throttle} [ms]."));
            }

            m_oldThrottle = ExcelAddin.Instance.Throttle;
        }

        /// <summary>
        /// Clears the base consumer and removes this handler, so it runs at most once per
        /// subscription.
        /// </summary>
        private void Instance_Shutdown(object sender, EventArgs e)
        {
            Clear();

            ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).Shutdown -= Instance_Shutdown;

        }

        /// <summary>
        /// Warns the user, then records the instrument once; duplicates are ignored, and the check
        /// runs under the same lock the tick holds while filtering.
        /// </summary>
        private void _fieldServer_InstrumentUnavailable(object sender, FieldServer.InstrumentUnavailableEventArgs e)
        {
            if (ExcelAddin.Instance != null)
            {
                ExcelAddin.Instance.AddMessage(new global::Galsato.DataAnalyticsXL.UI.Data.StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Warning,
                    $"Instrument '{e.Instrument}' {ExcelAddin.Instance.TranslateWithCurrentCulture("IS_UNAVAILABLE")}"));
            }

            lock (m_subscribeQueueLockObject)
            {
                if (!m_unavailableInstruments.ContainsKey(e.Instrument))
                {
                    m_unavailableInstruments.Add(e.Instrument, e.Instrument);
                }
            }
        }

        private void m_subscribeTimer_Tick(object sender, EventArgs e)
        {
            // The timer stays off while the pass runs and is switched back on at the end, so the
            // next tick comes a full interval after this one finishes.
            m_subscribeTimer.Enabled = false;

            if (!ExcelAddin.Instance.IsRtdPermissioned)
            {

                return;
            }

            // The queue is copied out under the lock and Add runs after the lock is released, so
            // Subscribe callers are not blocked by cache lookups. For example, with A/Bid, X/Bid
            // and A/Ask queued and X unavailable, only A/Bid and A/Ask are added, in that order,
            // and the X request is discarded rather than retried.
            List<SubscribeData> list = new List<SubscribeData>();
            lock (m_subscribeQueueLockObject)
            {
                while (m_subscribeQueue.Count > 0)
                {
                    SubscribeData data = m_subscribeQueue.Dequeue();
                    if (!m_unavailableInstruments.ContainsKey(data.Instrument))
                    {
                        list.Add(data);
                    }
                }
            }

            foreach (SubscribeData dat in list)
            {
                Add(dat.Instrument, dat.FieldId);
            }

            m_subscribeTimer.Enabled = true;
        }

        /// <summary>
        /// Turns every field in every list of the cache change into its own FieldValue and enqueues
        /// it; nothing is buffered while ExcelAddin.Instance is null.
        /// </summary>
        protected override void OnFieldCacheChanged(object sender, FieldCache.FieldCacheChangedEventArgs e)
        {
            if (ExcelAddin.Instance != null)
            {
                foreach (var flist in e.Fields.Values)
                {
                    for (int i = 0; i < flist.Count; i++)
                    {
                        FieldValue value = new FieldValue(flist[i]);
                        Enqueue(value);
                    }
                }
            }
        }

        protected override void OnFieldChanged(Field field)
        {
            if (ExcelAddin.Instance != null)
            {
                var fieldValue = new FieldValue(field);
                Enqueue(fieldValue);
            }
        }

        /// <summary>
        /// Only queues a copy of the instrument and field ID; the pair is registered on the next
        /// timer tick, up to about a second later.
        /// </summary>
        internal void Subscribe(SubscribeData data)
        {
            lock (m_subscribeQueueLockObject)
            {
                m_subscribeQueue.Enqueue(new SubscribeData(data.Instrument, data.FieldId));
            }
        }

        /// <summary>
        /// Counts the buffer the current Throttle selects: queue entries when it is zero, distinct
        /// instrument/field keys otherwise.
        /// </summary>
        public int Count()
        {
            var count = 0;
            lock (lockObject)
            {
                if (ExcelAddin.Instance.Throttle == 0)
                {
                    count= valuesQueue.Count;
                }
                else
                {
                    count= m_valuesDict.Count;
                }
            }

            return count;
        }

        /// <summary>
        /// Example with throttling on: three updates for the same instrument and field before the
        /// next DequeueAll leave one dictionary entry holding the third value; with Throttle zero,
        /// all three are queued.
        /// </summary>
        public void Enqueue(FieldValue value)
        {
            lock (lockObject)
            {
                if (ExcelAddin.Instance.Throttle == 0)
                {
                    valuesQueue.Enqueue(value);
                }
                else
                {

                    m_valuesDict[RTDData.BuildKey(value.Instrument, value.FieldId)] = value;
                }
            }
        }

        /// <summary>
        /// Takes a snapshot and empties the selected buffer in one locked step, so no concurrently
        /// enqueued update is returned twice or dropped in between. Unthrottled results keep
        /// arrival order, and throttled results hold one value per key in dictionary enumeration
        /// order. An empty buffer yields an empty array, not null.
        /// </summary>
        public FieldValue[] DequeueAll()
        {
            FieldValue[] data = null;
            lock (lockObject)
            {
                if (ExcelAddin.Instance.Throttle == 0)
                {
                    data = valuesQueue.ToArray();
                    valuesQueue.Clear();
                }
                else
                {

                    data = new FieldValue[m_valuesDict.Values.Count];
                    m_valuesDict.Values.CopyTo(data, 0);
                    m_valuesDict.Clear();
                }
            }
            return data;
        }

        /// <summary>
        /// Enqueues the cached value when the field cache has one, and otherwise a FieldValue built
        /// from only the instrument and field ID, so the requester receives an entry either way; in
        /// both cases the pair then goes to the base Add.
        /// </summary>
        private void Add(string instrument, string fieldId)
        {
            Field field = this.FieldServer.FieldCache[instrument, fieldId];
            if (field != null)
            {
                Enqueue(new FieldValue(field));
                base.Add(instrument, fieldId);
            }
            else
            {
                Enqueue(new FieldValue(instrument, fieldId));
                base.Add(instrument, fieldId);
            }
        }
    }
}
