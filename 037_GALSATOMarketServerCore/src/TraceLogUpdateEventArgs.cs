/*
 * Carries one trace-log message as read-only event data.
 */
namespace GALSATO.MarketServer.Core
{
    public class TraceLogUpdateEventArgs
    {
        public readonly MarketServerTraceLogMsg TraceLogMsg;

        public TraceLogUpdateEventArgs(MarketServerTraceLogMsg tlMsg)
        {
            TraceLogMsg = tlMsg;
        }
    }
}
