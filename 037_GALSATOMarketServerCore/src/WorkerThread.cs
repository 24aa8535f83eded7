namespace GALSATO.MarketServer.Core
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Threading;
    using GALSATO.MarketServer.Core.Logging;

    /// <summary> The worker thread.</summary>
    public class WorkerThread
    {
        /// <summary> The m_assigned timer id.</summary>
        private static int m_assignedTimerID = 100;

        /// <summary>The scheduler_ resolution.</summary>
        private const int SCHEDULER_RESOLUTION = 10;

        /// <summary> The current job.</summary>
        private WorkerThreadJob m_CurrentJob;

        /// <summary>The log.</summary>
        private readonly ILog log = LoggerFactory.GetLogger("WorkerThread");                  

        /// <summary> The m_list jobs.</summary>
        private LinkedList<WorkerThreadJob> m_listJobs = new LinkedList<WorkerThreadJob>();

        /// <summary> The m_worker thread.</summary>
        private Thread m_WorkerThread = null;

        /// <summary>The m_f closing.</summary>
        private bool m_fClosing = false;

        /// <summary>The m_f started.</summary>
        private bool m_fStarted = false;

        /// <summary>The m_n load factor.</summary>
        public int m_nLoadFactor = 0;

        /// <summary>The m_ busy count.</summary>
        public long m_BusyCount = 0;

        /// <summary>The m_ not busy count.</summary>
        public long m_NotBusyCount = 0;

        /// <summary>The m_object lock.</summary>
        private object m_objectLock = new object();

        /// <summary>Gets the load factor.</summary>
        public int LoadFactor
        {
            get { return this.m_nLoadFactor; }
        }

        /// <summary>Gets the current job.</summary>
        public WorkerThreadJob CurrentJob
        {
            get { return this.m_CurrentJob; }
        }

        /// <summary>The start.</summary>
        /// <param name="name">The name.</param>
        public void Start(string name)
        {
            // Started is set before the thread runs; ProcessJobs returns false until it is set.
            this.m_fStarted = true;
            this.m_WorkerThread = new Thread(this.TheWorkerThreadThread);
            this.m_WorkerThread.Name = name;
            this.m_WorkerThread.Start();
        }

        /// <summary>The the worker thread thread.</summary>
        private void TheWorkerThreadThread()
        {
            while (!this.m_fClosing)
            {
                bool fBusy = false;
                try
                {
                    // An exception from a pass counts as idle, so the loop sleeps before the next
                    // pass instead of spinning.
                    fBusy = this.ProcessJobs();
                }
                catch (ThreadAbortException)
                {
                    // Normal when closing.
                }
                catch (Exception te)
                {
                    log.Error("Exception detected processing job : " + te.Message , te, Component.None);
                }

                if (!fBusy)
                {
                    this.m_NotBusyCount++;
                    // BusyCount is the run of consecutive busy passes and is cleared on the first
                    // idle pass.
                    this.m_BusyCount = 0;
                    Thread.Sleep(SCHEDULER_RESOLUTION);
                }
                else
                {
                    this.m_BusyCount++;
                }
            }
        }

        /// <summary>The add worker thread event callback.</summary>
        /// <param name="strName">The str name.</param>
        /// <param name="interval">The interval.</param>
        /// <param name="nLoadFactor">The n load factor.</param>
        /// <param name="cb">The cb.</param>
        /// <returns>The System.Int32.</returns>
        public int AddWorkerThreadEventCallback(string strName, long interval, int nLoadFactor, WorkerThreadEventCallback cb)
        {
            // The load factor is added outside the lock, unlike the subtraction in
            // RemoveWorkerThreadEventCallback.
            this.m_nLoadFactor += nLoadFactor;

            int nJobId = Interlocked.Increment(ref m_assignedTimerID) - 1;
            lock (this.m_objectLock)
            {
                WorkerThreadJob j = new WorkerThreadJob(strName, nJobId, interval, nLoadFactor, cb);
                this.m_listJobs.AddLast(j);
            }

            // The id is taken atomically before the job is added, so the returned value
            // matches the job even when other calls run at the same time.
            return nJobId;
        }

        /// <summary>The remove worker thread event callback.</summary>
        /// <param name="nWorkerJobId">The n worker job id.</param>
        /// <returns>The System.Boolean.</returns>
        public bool RemoveWorkerThreadEventCallback(int nWorkerJobId)
        {
            WorkerThreadJob jobToRemove = null;

            // Only the first job with a matching id is removed; an unknown id returns false and
            // leaves the load factor unchanged.
            lock (this.m_objectLock)
            {
                // find the entry to remove...
                foreach (WorkerThreadJob wtj in this.m_listJobs)
                {
                    if (wtj.m_JobID == nWorkerJobId)
                    {
                        jobToRemove = wtj;
                        break;
                    }
                }

                if (jobToRemove != null)
                {
                    this.m_nLoadFactor -= jobToRemove.m_nLoadFactor;
                    this.m_listJobs.Remove(jobToRemove);
                    jobToRemove = null;
                    return true;
                }
            }

            return false;
        }

        /// <summary>Iterates all jobs and returns true if there is any work to do.</summary>
        /// <returns>The System.Boolean.</returns>
        public bool ProcessJobs()
        {
            bool fContinueScheduling = false;
            bool fBusy = false;

            // The whole pass holds the job lock, so adding or removing jobs waits until every busy
            // job has gone idle.
            lock (this.m_objectLock)
            {
                if (this.m_fClosing || !this.m_fStarted)
                {
                    return false;
                }

                do
                {
                    fContinueScheduling = false;

                    LinkedListNode<WorkerThreadJob> jobNode = this.m_listJobs.First;

                    while (jobNode != null)
                    {
                        WorkerThreadJob j = jobNode.Value;

                        // Since thread has a resolution of several ms etc, this will only add increments of 100 etc
                        // to the interval if the thread is overscheduled and hardly form an accurate measure.
                        // It's worth it however to ensure that the jobs are not over-scheduled.

                        j.m_IntervalSinceExecution += SCHEDULER_RESOLUTION;

                        // A job that reported work last time runs again at once, ignoring its
                        // interval.
                        if ((j.m_IntervalSinceExecution >= j.m_lInterval) || j.m_fWasBusy)
                        {
                            try
                            {
                                this.m_CurrentJob = j;
                                j.m_fWasBusy = j.m_cb(j.m_JobID);
                                j.m_IntervalSinceExecution = 0;

                                if (j.m_fWasBusy)
                                {
                                    j.m_lWorkCount++;
                                }
                                else
                                {
                                    j.m_lNoWorkCount++;
                                }

                                // Any busy job repeats the whole list pass, so busy jobs are
                                // polled in a tight loop until all report idle.
                                fContinueScheduling |= j.m_fWasBusy;
                                this.m_CurrentJob = null;
                            }
                            catch (ThreadAbortException)
                            {
                                log.Warn("Ignoring ThreadAbortException, assume we are shutting down.", Component.None);
                            }
                            catch (Exception ex)
                            {
                                string job = "UnknownJob";
                                if (this.m_CurrentJob != null)
                                {
                                    job = this.m_CurrentJob.m_strName;
                                }

                                log.Error("Exception detected processing job : " + job + ":" + ex.Message , ex, Component.None);
                                // A throwing job ends the repeat loop for this pass, though its
                                // busy flag from the earlier run is kept.
                                fContinueScheduling = false;
                            }

                            if (fContinueScheduling)
                            {
                                // At least one job was busy this pass through the job list
                                // We may need to recycle when we're finished to check for more work.
                                fBusy = true;
                            }

                            j.m_lTicks++;
                        }

                        jobNode = jobNode.Next;
                    }
                }
                while (fContinueScheduling);
            }

            return fBusy;
        }

        /// <summary>The stop.</summary>
        public void Stop()
        {
            try
            {
                this.m_fClosing = true;
                if (this.m_WorkerThread != null)
                {
                    log.Info("Stopping worker " + this.m_WorkerThread.Name + " ...", Component.None);
                    // Thread.Abort ends the loop; the abort is caught in the loop and in
                    // ProcessJobs.
                    this.m_WorkerThread.Abort();
                    this.m_WorkerThread = null;
                }
                // Only once the thread is aborted: a pass still running would read the null list.
                this.m_listJobs.Clear();
                // The job list is set to null, so any later Add, Remove or status call on this
                // worker throws or returns an empty string.
                this.m_listJobs = null;
            }
            catch(Exception se)
            {
                log.Error("Exception while stopping worker thread: " + se.Message, se, Component.None);
            }
        }

        /// <summary>The current status.</summary>
        /// <returns>The System.String.</returns>
        public string CurrentStatus()
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                // BusyCount is passed but has no placeholder, so only the job count and load
                // factor are printed.
                sb.AppendFormat("{0,4} {1,4} | ", this.m_listJobs.Count, this.m_nLoadFactor, this.m_BusyCount);
                if (this.m_CurrentJob != null)
                {
                    lock (this.m_CurrentJob)
                    {
                        sb.AppendFormat("{0,-12} {1}/{2}", this.m_CurrentJob.m_strName, this.m_CurrentJob.m_lWorkCount, this.m_CurrentJob.m_lNoWorkCount);
                    }
                }

                sb.AppendFormat("\n");
            }
            catch (Exception)
            {
            }

            return sb.ToString();
        }

        /// <summary>The status.</summary>
        /// <returns>The System.String.</returns>
        public string Status()
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                sb.AppendFormat("loadfactor{0,4} jobcount{1,4} busycount{2,4}\n", this.m_nLoadFactor, this.m_listJobs.Count, this.m_BusyCount);
                if (this.m_CurrentJob != null)
                {
                    lock (this.m_CurrentJob)
                    {
                        sb.AppendFormat("current job : {0,-12} {1}/{2}\n\n", this.m_CurrentJob.m_strName, this.m_CurrentJob.m_lWorkCount, this.m_CurrentJob.m_lNoWorkCount);
                    }
                }

                sb.Append("Jobtable:\n");
                foreach (WorkerThreadJob j in this.m_listJobs)
                {
                    if (j != null)
                    {
                        lock (j)
                        {
                            sb.AppendFormat("{0,-12} load[{1}] posWorkCount[{2}]/negWorkCount[{3}] interval[{4}] sincelast[{5}]", j.m_strName, j.m_nLoadFactor, j.m_lWorkCount, j.m_lNoWorkCount, j.m_lInterval, j.m_IntervalSinceExecution);
                        }
                    }
                    sb.AppendFormat("\n");
                }
            }
            catch (Exception)
            {
            }

            return sb.ToString();
        }

        /// <summary>The worker thread event callback.</summary>
        /// <param name="nTimerID">The n timer id.</param>
        /// <returns>The System.Boolean.</returns>
        public delegate bool WorkerThreadEventCallback(int nTimerID);
    }

    /// <summary> The worker thread job.</summary>
    public class WorkerThreadJob
    {
        /// <summary> The m_str name.</summary>
        public string m_strName;

        /// <summary> The m_l interval.</summary>
        public long m_lInterval = 0;

        /// <summary> The m_interval since execution.</summary>
        public long m_IntervalSinceExecution = 0;

        /// <summary> The m_cb.</summary>
        public WorkerThread.WorkerThreadEventCallback m_cb = null;

        /// <summary> The m_job id.</summary>
        public int m_JobID = 0;

        /// <summary>The m_l ticks.</summary>
        public long m_lTicks = 0;

        /// <summary> The m_n load factor.</summary>
        public int m_nLoadFactor = 0;

        /// <summary> The m_l work count.</summary>
        public long m_lWorkCount = 0;

        /// <summary> The m_l no work count.</summary>
        public long m_lNoWorkCount = 0;

        /// <summary> The m_f was busy.</summary>
        public bool m_fWasBusy = false;

        /// <summary>Initialises a new instance of the <see cref="WorkerThreadJob"/> class.</summary>
        /// <param name="strName">The str name.</param>
        /// <param name="JobID">The job id.</param>
        /// <param name="interval">The interval.</param>
        /// <param name="nLoadFactor">The n load factor.</param>
        /// <param name="cb">The cb.</param>
        public WorkerThreadJob(string strName, int JobID, long interval, int nLoadFactor, WorkerThread.WorkerThreadEventCallback cb)
        {
            this.m_strName = strName;
            this.m_lInterval = interval;
            this.m_JobID = JobID;
            this.m_cb = cb;
            this.m_IntervalSinceExecution = 0;
            this.m_nLoadFactor = nLoadFactor;
        }
    }
}
