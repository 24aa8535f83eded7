using System.Collections.Generic;

namespace MarketManager.Ui.Addin
{
    /// <summary>
    /// The queue through which web results and deferred work reach Excel: callbacks of any thread
    /// enqueue, the timer macro's call on Excel's thread dequeues.
    /// </summary>
    public class CommandQueue
    {
        private readonly Queue<CommandQueueEntry> entries = new Queue<CommandQueueEntry>();

        public void Enqueue(CommandQueueEntry entry)
        {
            lock (entries)
            {
                entries.Enqueue(entry);
            }
        }

        public CommandQueueEntry Dequeue()
        {
            lock (entries)
            {
                return entries.Dequeue();
            }
        }

        public int GetCount()
        {
            lock (entries)
            {
                return entries.Count;
            }
        }
    }
}
