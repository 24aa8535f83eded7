/*
 * Two trace listeners prefix each written message with a timestamp before handing it to the
 * underlying file writer, and a small holder wraps a control reference. The exception listener
 * writes a banner when it is created and passes on only messages containing "EXCEPTION" or "PLOG"
 * in any letter case. The text listener passes on everything while its enableLog flag is true; the
 * flag is first read from a setting in the constructor and can be changed at any time afterwards.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using MarketManager.Core;
using MarketManager.Ui;

namespace BRANODOR {
    /// <summary>
    /// Each overload checks its own argument, so a single Write call whose text lacks both keywords
    /// is dropped, even if a later call on the same line has one.
    /// </summary>
    public class RC4ExceptionTraceListener : TextWriterTraceListener {
        public RC4ExceptionTraceListener(String fileName) : base(fileName) {
            base.WriteLine("==============================================================================");
            // Ticks is the raw integer count of 100-nanosecond intervals, giving a sortable start
            // stamp beside the readable one below.
            base.WriteLine("LOGDATE-I:" + DateTime.Now.Ticks);
            base.WriteLine("LOGDATE-E:" + DateTime.Now.ToLongDateString() + ": " + DateTime.Now.ToLongTimeString());
            base.WriteLine("==============================================================================");
        }

        public override void WriteLine(Object o) {
            // The text is upper-cased before the search, so "plog:" and "NullReferenceException"
            // both match. For example, "Caught NullReferenceException" is written as "[<long
            // date>:<long time>]Caught NullReferenceException".
            if(o.ToString().ToUpper().IndexOf("EXCEPTION") >= 0 || o.ToString().ToUpper().IndexOf("PLOG") >= 0) {
                base.WriteLine("[" + GetTime() + "]" + o.ToString());
            }
        }

        public override void Write(Object o) {
            if(o.ToString().ToUpper().IndexOf("EXCEPTION") >= 0 || o.ToString().ToUpper().IndexOf("PLOG") >= 0) {
                base.Write("[" + GetTime() + "]" + o.ToString());
            }
        }

        public override void Write(String message) {
            if(message.ToUpper().IndexOf("EXCEPTION") >= 0 || message.ToUpper().IndexOf("PLOG") >= 0) {
                base.Write("[" + GetTime() + "]" + message);
            }
        }

        public override void WriteLine(String message) {
            if(message.ToUpper().IndexOf("EXCEPTION") >= 0 || message.ToUpper().IndexOf("PLOG") >= 0) {
                base.WriteLine("[" + GetTime() + "]" + message);
            }
        }

        /// <summary>
        /// Gives the date and time to the second, with no milliseconds. DateTime.Now is read twice,
        /// so the date and time parts come from two separate readings.
        /// </summary>
        private string GetTime() {
            return DateTime.Now.ToLongDateString() + ":" + DateTime.Now.ToLongTimeString();
        }
    }

    public class RC4TextWriterTraceListener : TextWriterTraceListener {

        /// <summary>
        /// Defaults to true, so logging stays on when the setting is absent. Every write reads the
        /// flag, so turning it off stops output at once.
        /// </summary>
        private bool _enableLog = true;

        public bool enableLog {
            set {
                _enableLog = value;
            }
            get {
                return _enableLog;
            }
        }

        /// <summary>
        /// The base constructor opens the file before the setting is read.
        /// </summary>
        public RC4TextWriterTraceListener(String fileName) : base(fileName) {
            try {
                // Convert.ToBoolean accepts "true" or "false" in any case. A value it cannot
                // parse, such as "yes", throws FormatException, and the catch below turns logging
                // back on.
                if(AppUtils.Settings["ENABLE_MARKET_MANAGER_LOG"] != null) {
                    enableLog = Convert.ToBoolean(AppUtils.Settings["ENABLE_MARKET_MANAGER_LOG"]);
                }
            }
            catch {
                enableLog = true;
            }
        }

        public override void WriteLine(Object o) {
            if(enableLog) {
                base.WriteLine("[" + GetTime() + "]" + o.ToString());
            }
        }

        public override void Write(Object o) {
            if(enableLog) {
                base.Write("[" + GetTime() + "]" + o.ToString());
            }
        }

        public override void Write(String message) {
            if(enableLog) {
                base.Write("[" + GetTime() + "]" + message);
            }
        }

        public override void WriteLine(String message) {
            if(enableLog) {
                base.WriteLine("[" + GetTime() + "]" + message);
            }
        }

        /// <summary>
        /// Gives the time of day plus the millisecond, with no date. The millisecond is not
        /// zero-padded, so 5 ms appears as ":5".
        /// </summary>
        private string GetTime() {
            // Read once, so the time and the millisecond come from the same instant.
            DateTime oDate = DateTime.Now;
            return oDate.ToLongTimeString() + ":" + oDate.Millisecond;
        }
    }

    /// <summary>
    /// Holds one control, which can be replaced through the setter.
    /// </summary>
    public class WorkspaceItem {

        private Control control = null;

        public WorkspaceItem(Control _control) {
            control = _control;
        }

        public Control Control {
            get {
                return control;
            }
            set {
                control = value;
            }
        }

    };
}
