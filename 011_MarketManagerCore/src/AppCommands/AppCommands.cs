/*
 * Holds one process-wide FIFO queue of AppCommandBase objects behind static members, and the
 * private constructor blocks instances. Enqueue adds a command and then raises CommandEnqueued
 * with a null sender, so a subscriber can react by calling Dequeue, which returns commands in
 * arrival order. A subscriber exception is logged and not rethrown.
 */
using MarketManager.Core.Util.Text;
using System;
using System.Collections.Generic;

namespace MarketManager.Core.AppCommands
{
    public class AppCommands
    {
        const string traceClassId = "AppCommands";

        public static event EventHandler CommandEnqueued;

        private AppCommands()
        {

        }

        public static int Count
        {
            get
            {
                return queue.Count;
            }
        }

        #region ReportCommand Members

        static void OnCommandEnqueued()
        {
            if (CommandEnqueued != null)
            {
                try
                {
                    CommandEnqueued(null, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Error(ex);
                }
            }
        }

        static Queue<AppCommandBase> queue = new Queue<AppCommandBase>();

        public static void Enqueue(AppCommandBase command)
        {
            queue.Enqueue(command);

            OnCommandEnqueued();
        }

        /// <summary>
        /// Queue&lt;T&gt;.Dequeue throws InvalidOperationException on an empty queue, so check
        /// Count first.
        /// </summary>
        public static AppCommandBase Dequeue()
        {
            return queue.Dequeue();
        }

        #endregion
    }
}
