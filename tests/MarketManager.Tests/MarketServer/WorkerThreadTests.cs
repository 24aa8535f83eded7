using System.Collections.Generic;
using System.Threading;
using GALSATO.MarketServer.Core.Logging;
using Xunit;

namespace MarketManager.Tests.MarketServer
{
    /// <summary>
    /// The worker threads of the market-server client's core (037 ThreadPool and WorkerThread).
    /// </summary>
    [Collection("MarketServerClient")]
    public class WorkerThreadTests
    {
        [Fact]
        public void AWorkerPassingOverItsJobsWhileThePoolStopsEndsWithoutAJobError()
        {
            int worker = 0;
            int stopper = Thread.CurrentThread.ManagedThreadId;
            List<string> errors = new List<string>();
            ManualResetEventSlim stopping = new ManualResetEventSlim();
            ManualResetEventSlim errorLogged = new ManualResetEventSlim();
            // Stop logs "Stopping worker" before it aborts the thread: the job, held until then,
            // lets the worker go on with its pass there.
            LoggerCache.NewLogEntry onEntry = (message, logger, component, level) =>
            {
                if (Thread.CurrentThread.ManagedThreadId == worker && level == Severity.ERROR)
                {
                    lock (errors) errors.Add(message.ToString());
                    errorLogged.Set();
                }
                else if (Thread.CurrentThread.ManagedThreadId == stopper && message.ToString().StartsWith("Stopping worker"))
                {
                    stopping.Set();
                    errorLogged.Wait(2000);
                }
            };
            LoggerFactory.Cache.OnNewLogEntry += onEntry;
            try
            {
                GALSATO.MarketServer.Core.ThreadPool pool = new GALSATO.MarketServer.Core.ThreadPool(null, "test", 1);
                // A job that reports work makes the worker pass over its job list again.
                pool.RequestWorkerThread().AddWorkerThreadEventCallback("busy", 10, 1, id =>
                {
                    worker = Thread.CurrentThread.ManagedThreadId;
                    stopping.Wait();
                    return true;
                });
                while (Volatile.Read(ref worker) == 0) Thread.Sleep(10);
                pool.Stop();
            }
            finally
            {
                LoggerFactory.Cache.OnNewLogEntry -= onEntry;
            }
            lock (errors) Assert.Empty(errors);
        }
    }
}
