/*
 * A fixed set of worker threads, all created and started by the constructor. The thread count
 * comes from the "threadpool.threadcount" parameter or the caller's default. Callers ask for a
 * thread through RequestWorkerThread, which favours an idle thread and otherwise picks the least
 * loaded one. Stop stops each thread and clears its slot, after which the status and request
 * methods find empty slots.
 */
using System;
using System.Threading;
using System.Text;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
    public class ThreadPool
    {
        private ILog           log = LoggerFactory.GetLogger(typeof(ThreadPool).Name);

        /// <summary>
        /// One slot per worker; after Stop every slot is null.
        /// </summary>
        private WorkerThread[] m_ThreadPool = null;
        private int            m_nThreadCount = 4;

        public ThreadPool(MarketServerParameterSet mspsConfig, string strName, int nDefaultThreads)
        {
            if (mspsConfig == null)
            {
                m_nThreadCount = nDefaultThreads;
            }
            else
            {
                // The parameter value overrides the default only when a parameter set is given.
                m_nThreadCount = mspsConfig.GetParameterAsInt("threadpool.threadcount", nDefaultThreads);
            }

            log.Info("Initializing pool '" + strName + "' with ThreadCount: " + m_nThreadCount, Logging.Component.None);

            m_ThreadPool = new WorkerThread[m_nThreadCount];
            // Threads are named "Worker #1" to "Worker #n", starting at one, while array indexes
            // start at zero.
            for (int c = 0; c < m_nThreadCount; c++) 
            {
                m_ThreadPool[c] = new WorkerThread();
                m_ThreadPool[c].Start("Worker #" + (c + 1));
            }
        }

        public void Stop()
        {

            for (int c = 0; c < m_nThreadCount; c++)
            {
                try
                {
                    try
                    {
                        try
                        {
                            // An exception from one thread's Stop is logged, so the remaining
                            // threads are still stopped.
                            m_ThreadPool[c].Stop();
                        }
                        catch (Exception e)
                        {
                            log.Error("When shutting down Thread " + c + "in Pool: " + e.Message, e, Logging.Component.None);
                        }
                    }
                    finally
                    {
                        // The slot is cleared whether or not Stop succeeded; the outer catch
                        // swallows anything thrown while logging.
                        m_ThreadPool[c] = null;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public String PoolStatus()
        {
            StringBuilder    sb = new StringBuilder();

            sb.AppendFormat("MarketServer ThreadPool Status. ThreadCount [{0}] \n\n", m_nThreadCount);

            // Header columns: id, job count, load and current job, padded to match the per-thread
            // rows.
            sb.AppendFormat("{0,-2} {1,4} {2,4} | {3,-12}\n", "id", "jcnt", "load", " currentjob");

            for (int c = 0; c < m_nThreadCount; c++)
            {
                sb.AppendFormat("{0,2} {1}", c, m_ThreadPool[c].CurrentStatus());
            }

            sb.Append("\n\n");

            return sb.ToString();
        }

        public String WorkerThreadStatus(int nIdx)
        {
            StringBuilder   sb = new StringBuilder();

            // Only indexes at or above the thread count are caught here.
            if (nIdx >= m_nThreadCount)
            {
                return "WorkerThread Status : Invalid Index";

            }

            sb.AppendFormat("WorkerThread Status [{0}] \n\n", nIdx);

            WorkerThread wt = m_ThreadPool[nIdx];

            sb.Append(m_ThreadPool[nIdx].Status());

            sb.Append("\n\n");

            return sb.ToString();
        }

        /// <summary>
        /// Select a reasonably inactive thread to use.
        /// </summary>

        public WorkerThread RequestWorkerThread()
        {
            // Needs at least one thread, since slot 0 is read first. For loads [3, 1, 1, 2] the
            // result is index 1, because a later equal load never replaces it; for [2, 0, 5, 1]
            // index 1 is returned at once as idle.
            int nLowWTIdx = 0;
            int nLowLoad = m_ThreadPool[0].LoadFactor;

            for (int c = 0; c < m_nThreadCount; c++)
            {
                if (m_ThreadPool[c].LoadFactor == 0)
                {
                    return m_ThreadPool[c];
                }

                if ( m_ThreadPool[c].LoadFactor < nLowLoad)
                {
                    nLowLoad = m_ThreadPool[c].LoadFactor;
                    nLowWTIdx = c;
                }
            }

            return m_ThreadPool[nLowWTIdx];
        }
    }
}
