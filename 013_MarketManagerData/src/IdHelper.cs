/*
 * Hands out increasing ulong IDs under a lock, starting at 1; once the counter reaches
 * ulong.MaxValue, every later call returns 0.
 */
namespace MarketManager.Data
{
    class IdHelper
    {
        private ulong id;

        public ulong GetNewID
        {
            get
            {
                lock (this)
                {
                    return id == ulong.MaxValue ? 0UL : ++id;
                }
            }
        }
    }
}
