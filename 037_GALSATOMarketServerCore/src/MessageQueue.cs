/*
 * Holds a message array with a current count and a high-water level, and formats all three for
 * status output.
 */
namespace GALSATO.MarketServer.Core
{
    public class MessageQueue
    {
        public QueuedMessage[] QueuedMessages = null;
        public int MessagesInQueue = 0;
        public int WatermarkLevel = 0;

        public string Status()
        {
            // QueuedMessages must be assigned before this call, because reading its Length on null
            // throws.
            return string.Format("Queued[{0}] Watermark[{1}] Max[{2}]",
                MessagesInQueue, WatermarkLevel, QueuedMessages.Length);
        }
    }
}
