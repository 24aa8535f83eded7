/*
 * Logging contract with an initialization call, five severity methods that accept any object, and
 * a Queue of key/value string pairs.
 */
using MarketManager.Core.Util.Status;
using System.Collections.Generic;

namespace MarketManager.Core
{
    public interface ILogger
    {
        List<KeyValuePair<string, string>> Queue { get; }

        void InitializeLog();

        void Info(object message);

        void Warn(object message);

        void Error(object message);

        void Fatal(object message);

        void Debug(object message);
    }
}
