/*
 * A single hidden WinForms control whose handle, created on the thread that calls CreateInstance,
 * is used to run event handlers and delegates on that thread. The static CallEventHandler methods
 * run handlers directly when no instance exists or the caller is already on that thread; otherwise
 * they marshal them with Invoke or BeginInvoke. Between StartBundling and EndBundling,
 * asynchronous calls made through this class's BeginInvoke are queued instead of posted and
 * grouped by consecutive identical delegates. The queue is flushed when the queued count reaches
 * maxCalls, when the bundling timer ticks, or when bundling ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MarketManager.Core;
using MarketManager.Core.Util.Events;

using System.Windows.Forms;

namespace MarketManager.Data
{
    public class UiThreadHelper:Control
    {
        /// <summary>
        /// One queued BeginInvoke request: the delegate and the argument array it will be called
        /// with.
        /// </summary>
        private class MethodCall
        {
            public Delegate Method;
            public object[] Arguments;

            public MethodCall(Delegate method, object[] arguments)
            {
                Method = method;
                Arguments = arguments;
            }
        }

        /// <summary>
        /// Runs one delegate several times, once per stored argument array, in queue order.
        /// </summary>
        private class MethodCallGroup
        {
            public Delegate Method;
            public List<object[]> Arguments;

            public MethodCallGroup(MethodCall call)
            {
                Method = call.Method;
                Arguments = new List<object[]>();
                Arguments.Add(call.Arguments);
            }
        }


        /// <summary>
        /// Ordered queue of calls in which only neighbouring calls to the same delegate share a
        /// group, so A, A, B, A becomes three groups and the original call order is kept.
        /// </summary>
        private class MethodCallGroups:IEnumerable<MethodCallGroup>
        {
            private int count;
            private List<MethodCallGroup> groups = new List<MethodCallGroup>();

            private MethodCallGroup LastGroup
            {
                get
                {
                    if (groups.Count > 0)
                    {
                        return groups[groups.Count - 1];   
                    }
                    return null;
                } 
            }

            /// <summary>
            /// Number of individual calls queued, not groups; BeginInvoke compares it with
            /// maxCalls.
            /// </summary>
            public int Count
            {
                get
                {
                    return count;
                }
            }

            public void Add(MethodCall call)
            {
                MethodCallGroup lastGroup = LastGroup;
                // Delegate equality compares both target and method, so the same method on two
                // different objects starts a new group.
                if (lastGroup != null && lastGroup.Method == call.Method)
                {
                    lastGroup.Arguments.Add(call.Arguments);
                }
                else
                {
                    lastGroup = new MethodCallGroup(call);
                    groups.Add(new MethodCallGroup(call));
                }
                count++;
            }
            
            public void Clear()
            {
                groups.Clear();
                count = 0;
            }


            public IEnumerator<MethodCallGroup> GetEnumerator()
            {
                return groups.GetEnumerator();
            }
            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        /// <summary>
        /// Writes privileged and user processor time and the handle count to the log every 20
        /// seconds; any exception while logging is swallowed, so the timer keeps running.
        /// </summary>
        class Heartbeat
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

            public Heartbeat()
            {
                timer.Interval = 20000;
                timer.Tick += new EventHandler(timer_Tick);
                timer.Start();
            }

            void timer_Tick(object sender, EventArgs e)
            {
                try
                {
                    System.Diagnostics.Process proc = System.Diagnostics.Process.GetCurrentProcess();
                    AppUtils.Logger.Info("Heartbeat: System: " +
                        proc.PrivilegedProcessorTime.TotalMilliseconds.ToString("#.000") +
                        " ms, Anwendung: " +
                        proc.UserProcessorTime.TotalMilliseconds.ToString("#.000") +
                        " ms, Handles:" +
                        proc.HandleCount.ToString() +
                        ".");
                }
                catch { }
            }
        }

        private static UiThreadHelper instance;
        public static UiThreadHelper Instance { get { return instance; } }
        public static bool HasInstance { get { return instance != null; } }

        /// <summary>
        /// Cached once in the static constructor; the generic overload instead builds a new
        /// delegate on each call.
        /// </summary>
        private static CallEventHandlerInternalDelegate callEventHandlerInternalDelegate;

        static UiThreadHelper()
        {
            callEventHandlerInternalDelegate = CallEventHandlerInternal;
        }

        private UiThreadHelper.Heartbeat heartbeat = new UiThreadHelper.Heartbeat();

        /// <summary>
        /// Queue filled by BeginInvoke while bundling; it is read and cleared only under syncRoot.
        /// </summary>
        private MethodCallGroups calls = new MethodCallGroups();
        private object syncRoot = new object();

        /// <summary>
        /// A value of -1 for both limits means bundling is off; StartBundling sets them to 0 or
        /// more, and EndBundling restores -1.
        /// </summary>
        private int maxCalls = -1;
        private int maxInterval = -1;

        /// <summary>
        /// A WinForms timer, so its Tick runs on the thread that created this instance and needs
        /// that thread's message loop.
        /// </summary>
        private Timer bundlingTimer = new Timer();
        private InvokeMethodCallGroupDelegate invokeMethodCallGroupDelegate;

        private UiThreadHelper()
        {
            invokeMethodCallGroupDelegate = InvokeMethodCallGroup;
            bundlingTimer.Tick += bundlingTimer_Tick;
        }

        
        public static void CreateInstance()
        {
            if (instance == null)
            {
                instance = new UiThreadHelper();
                // Forcing handle creation binds the control to this thread, so InvokeRequired and
                // Invoke work even though the control is never shown.
                instance.CreateHandle();
            }
            else
            {
                AppUtils.Logger.Info("UiThreadHelper: Es wurde versucht eine neue Instanz zu erzeugen, obwohl bereits eine existiert.");
            }
        }

        private static void CallEventHandlerInternal(EventHandler handler, object sender, EventArgs e, string traceClassId)
        {
            EventHelper.CallEventHandler(handler, sender, e, traceClassId);
        }
        private static void CallEventHandlerInternal<T>(EventHandler<T> handler, object sender, T e, string traceClassId) where T:EventArgs
        {
            EventHelper.CallEventHandler<T>(handler, sender, e, traceClassId);
        }
        public static void CallEventHandler(EventHandler handler, object sender, EventArgs e, string traceClassId, bool sync)
        {
            // Without an instance, or when already on the UI thread, the handler runs
            // synchronously here whatever sync says.
            if (HasInstance && instance.InvokeRequired)
            {
                if (sync)
                {
                    instance.Invoke(callEventHandlerInternalDelegate, handler, sender, e, traceClassId);
                }
                else
                {
                    // Goes through this class's BeginInvoke, so while bundling the call is queued
                    // rather than posted.
                    instance.BeginInvoke(callEventHandlerInternalDelegate, handler, sender, e, traceClassId);
                }
            }            
            else
            {
                CallEventHandlerInternal(handler, sender, e, traceClassId);
            }
        }
        public static void CallEventHandler(EventHandler handler, object sender, string traceClassId, bool sync)
        {
            CallEventHandler(handler, sender, System.EventArgs.Empty, traceClassId, sync);
        }

        public static void CallEventHandler<T>(EventHandler<T> handler, object sender, T e, string traceClassId, bool sync)  where T:EventArgs
        {
            if (HasInstance && instance.InvokeRequired)
            {
                if (sync)
                {
                    instance.Invoke(new CallEventHandlerInternalDelegate<T>(CallEventHandlerInternal), handler, sender, e, traceClassId);
                }
                else
                {
                    instance.BeginInvoke(new CallEventHandlerInternalDelegate<T>(CallEventHandlerInternal), handler, sender, e, traceClassId);
                }
            }
            else
            {
                CallEventHandlerInternal<T>(handler, sender, e, traceClassId);
            }
        }

        /// <summary>
        /// Negative limits are clamped to 0. With maxCalls 0, every queued call flushes at once,
        /// since the count is at least 1 after adding. With maxInterval 0, the timer stays off and
        /// only the count or EndBundling flushes. For example, StartBundling(50, 200) flushes at
        /// the 50th queued call or every 200 ms.
        /// </summary>
        public void StartBundling(int maxCalls, int maxInterval)
        {
            if (maxCalls < 0)
                maxCalls = 0;
            this.maxCalls = maxCalls;
            if (maxInterval < 0)
                maxInterval = 0;
            this.maxInterval = maxInterval;
            if (this.maxInterval > 0)
            {                
                bundlingTimer.Interval = this.maxInterval;
                bundlingTimer.Enabled = true;
            }
            else
            {
                bundlingTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Beendet die zeitlich uns zahlenmäßige Begrenzung der Aufrufe und fährt mit dem regulären Verfahren zum 
        /// Aufrufen der Methoden auf dem UI-Thread fort.
        /// </summary>
        public void EndBundling()
        {
            // Resetting the limits first makes IsBundling false, so calls after this point are
            // posted directly; the queued calls are then flushed.
            lock (syncRoot)
            {
                maxCalls = -1;
                maxInterval = -1;
                bundlingTimer.Enabled = false;
                InvokeMethodCallGroups("UiThreadHelper: %1 Call(s) für %2 ausgeführt wegen Beenden der Bündelung.");
            }
        }

        delegate void CallEventHandlerInternalDelegate(EventHandler handler, object sender, EventArgs e, string traceClassId);
        delegate void CallEventHandlerInternalDelegate<T>(EventHandler<T> handler, object sender, T e, string traceClassId) where T : EventArgs;

        delegate void InvokeMethodCallGroupDelegate(MethodCallGroup methodCallGroup);

        /// <summary>
        /// Runs on the UI thread; DynamicInvoke calls the delegate once per queued argument array.
        /// </summary>
        private void InvokeMethodCallGroup(MethodCallGroup methodCallGroup)
        {
            foreach (var item in methodCallGroup.Arguments)
			{
                methodCallGroup.Method.DynamicInvoke(item);			
            }
        }

        /// <summary>
        /// Logs each group with %1 replaced by its call count and %2 by the target's type name (or
        /// the declaring type for static methods) plus the method name. It then posts the whole
        /// group as one message via base.BeginInvoke, which bypasses the queue. Every caller holds
        /// syncRoot.
        /// </summary>
        private void InvokeMethodCallGroups(string trace)
        {
            foreach (var item in this.calls)
            {
                AppUtils.Logger.Info(
                    trace
                    .Replace("%1", item.Arguments.Count.ToString())
                    .Replace("%2", (item.Method.Target != null ? item.Method.Target.GetType().Name : item.Method.Method.DeclaringType.Name) + "." + item.Method.Method.Name)
                    );
                base.BeginInvoke(invokeMethodCallGroupDelegate, item);
            }
            // Cleared after posting, so the count restarts at zero for the next batch.
            this.calls.Clear();
        }

        void bundlingTimer_Tick(object sender, EventArgs e)
        {
            lock (syncRoot)
	        {
                string timeoutTrace = "UiThreadHelper: %1 Call(s) für %2 ausgeführt wegen Überschreiten der maximalen Verzögerung.";
                // Flushes whatever is queued at each interval even if maxCalls was not reached;
                // with an empty queue it does nothing.
                InvokeMethodCallGroups(timeoutTrace);
	        }
        }


        /// <summary>
        /// Hides Control.BeginInvoke, so only calls made through a UiThreadHelper reference are
        /// bundled. While bundling it returns null, so callers get no IAsyncResult to wait on.
        /// </summary>
        public new IAsyncResult BeginInvoke(Delegate method, params object[] args)
        {
            if (IsBundling)
            {
                lock (syncRoot)
                {
                    calls.Add(new MethodCall(method, args));
                    // With maxCalls 3, the third queued call triggers the flush of all three.
                    if (calls.Count >= this.maxCalls)
                    {
                        string countTrace = "UiThreadHelper: %1 Call(s) für %2 ausgeführt wegen Überscheiten der maximalen Callanzahl."; 
                        InvokeMethodCallGroups(countTrace);
                    }
                }
                return null;
            }
            else
            {
                return base.BeginInvoke(method, args);
            }
        }

        /// <summary>
        /// False until StartBundling is called, and false again after EndBundling.
        /// </summary>
        public bool IsBundling
        {
            get
            {
                return maxCalls > -1 || maxInterval > -1;
            }
        }


    }
}
