using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BRANODOR.Workspace;

namespace MarketManager.Ui.Frame.Workspace
{
    /// <summary>
    /// The worksheets whose windows are to be disconnected from the feed after their tab was left
    /// (setting DELAY_WORKSHEET_DISCONNECT): each item runs its disconnect on the UI thread once
    /// its delay is over, unless the main window took it out of the queue because the worksheet
    /// was selected again in between.
    /// </summary>
    public class DisconnectWorksheetQueue : List<DisconnectWorksheetQueue.DisconnectWorksheetQueueItem>
    {
        /// <summary>
        /// How long a disconnect waits, in milliseconds.
        /// </summary>
        public const int Delay = 5000;

        private readonly Timer timer = new Timer();

        public DisconnectWorksheetQueue()
        {
            this.timer.Interval = 500;
            this.timer.Tick += this.Timer_Tick;
        }

        public void Enqueue(DisconnectWorksheetQueueItem item)
        {
            this.Add(item);
            this.timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            DateTime now = DateTime.Now;
            foreach (DisconnectWorksheetQueueItem item in this.ToArray())
            {
                if (now >= item.Due)
                {
                    this.Remove(item);
                    item.Disconnect(item.Worksheet);
                }
            }
            if (this.Count == 0)
            {
                this.timer.Stop();
            }
        }

        public class DisconnectWorksheetQueueItem
        {
            public DisconnectWorksheetQueueItem(Worksheet worksheet, Action<Worksheet> disconnect)
            {
                this.Worksheet = worksheet;
                this.Disconnect = disconnect;
                this.Due = DateTime.Now.AddMilliseconds(Delay);
            }

            public Worksheet Worksheet { get; private set; }

            public Action<Worksheet> Disconnect { get; private set; }

            public DateTime Due { get; private set; }
        }
    }
}
