using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;

using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
    /// <summary>
    /// Provide an job scheduler for the market
    /// server.  Use this to schedule server functions
    /// such as logfile rotation and refresh refdata
    /// </summary>
    public class JobScheduler
    {
        /// <summary>
        /// Shared by every scheduler instance and incremented without a lock, so ids are unique
        /// only while jobs are added from one thread at a time.
        /// </summary>
        private static int m_assignedJobID = 0;

        /// <summary>
        /// Xpath to schedulerjobs configurations
        /// </summary>
        public const string CONFIG_XPATH_SCHEDULERJOBS = "//MarketServerConfig/JobScheduler/Job";

        /// <summary>
        /// Internal timer
        /// </summary>
        private System.Timers.Timer m_TimerJobScheduler = null;

        /// <summary>
        /// Logger
        /// </summary>
        private ILog log = LoggerFactory.GetLogger("JobScheduler");

        /// <summary>
        /// Jobs to execute
        /// </summary>
        private LinkedList<ScheduledCommandJob> m_listJobs = new LinkedList<ScheduledCommandJob>();

        /// <summary>
        /// Flag to dertermine if in the process of closing
        /// </summary>
        private bool m_fClosing = false;

        /// <summary>
        /// Flag to determine if the scheduler has been started
        /// </summary>
        private bool m_fStarted = false;

        /// <summary>
        /// MarketServer configuration
        /// </summary>
        private MarketServerConfig m_msConfig = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public JobScheduler()
        {
        }


        /// <summary>
        /// Initializer.  Setup the job scheduler.
        /// </summary>
        /// <returns>false on failure - adding jobs to schedule.</returns>
        public bool Initialise(MarketServerConfig msConfig)
        {
            // A null configuration leaves the scheduler without jobs or admin commands, and the
            // caller gets false.
            if (msConfig == null)
            {
                log.Warn("Cannot initialize, invalid configuration passed.", Component.None);
                return false;
            }
            m_msConfig = msConfig;


            log.Info("Initialize job schedular definition ...", Component.Core);
            // Admin commands are registered before the schedule is read, so the reload command
            // exists even when no jobs are configured.
            SetupAdminCommands();
           return LoadSchedule();
        }

        /// <summary>
        /// Load up the schedule of jobs
        /// </summary>
        /// <returns></returns>
        private bool LoadSchedule()
        {
            // LocateList returns null until the configuration root has been found, which is
            // treated the same as an empty job list.
            global::System.Xml.XmlNodeList l = m_msConfig.LocateList(CONFIG_XPATH_SCHEDULERJOBS);
            if (l == null || l.Count == 0)
            {
                log.Info("MarketServer job Scheduler : No Jobs defined.", Component.None);
                // When the section is missing or empty the current jobs are cleared, so a reload
                // that removes every job leaves none in place.
                lock (m_listJobs)
                    m_listJobs.Clear();
                return true;
            }

            // Clear current scheduled jobs if any
            LinkedList<ScheduledCommandJob> listOldJobs;
            lock (m_listJobs)
            {
                // Jobs are cleared only when at least one entry exists, so each reload rebuilds
                // the list from scratch rather than adding duplicate jobs.
                listOldJobs = new LinkedList<ScheduledCommandJob>(m_listJobs);
                m_listJobs.Clear();
            }


            foreach (global::System.Xml.XmlElement n in l)
            {
                string strName = n.GetAttribute("name");
                string strScheduledTime = n.GetAttribute("time");
                string strAdminCommand = n.GetAttribute("admincommand");
                string strScheduledDaysFilter = n.GetAttribute("days");
                int nHour;
                int nMinute;

                // The time must be exactly two colon-separated parts, for example "06:30" gives
                // hour 6 and minute 30, while "6:30:00" is skipped.
                string[] strTime = strScheduledTime.Split(':');
                if (strTime.Length != 2)
                {
                    log.Info("MarketServer job Scheduler : Ignoring invalid entry - please check config. Invalid entry:" + strScheduledTime, Component.None);
                    continue;
                }

                try
                {
                    // Convert.ToInt32 does not check the range, so an hour of 25 is accepted and
                    // the job simply never matches the clock.
                    nHour = Convert.ToInt32(strTime[0]);
                    nMinute = Convert.ToInt32(strTime[1]);
                }
                catch (Exception ex)
                {
                    log.Error("MarketServer job Scheduler : Ignoring invalid entry - please check config" + ex.Message, ex, Component.None);
                    continue;
                }

                // A missing name, days or command attribute comes through as an empty string, and
                // an empty days filter means the job runs every day.
                AddSchedulerJob(strName, nHour, nMinute, strScheduledDaysFilter, strAdminCommand);

                // A job that was loaded before keeps the day it last ran, so a reload does not run
                // it a second time that day.
                ScheduledCommandJob jobOld = listOldJobs.FirstOrDefault(j => j.Name == strName && j.Hour == nHour && j.Minute == nMinute && j.Command == strAdminCommand);
                if (jobOld != null)
                    m_listJobs.Last.Value.DayOfYearLastExecuted = jobOld.DayOfYearLastExecuted;
            }


            return true;
        }


        /// <summary>
        /// Start the job scheduler
        /// </summary>
        public void Start()
        {
            // Mark as started
            m_fStarted = true;

            // Setup up interal timer to poke it to check the jobs
            m_TimerJobScheduler = new System.Timers.Timer();
            // Checks run every 5 seconds, so each minute has about twelve chances to match, and
            // the once-per-day guard stops repeats.
            m_TimerJobScheduler.Interval = (double)5 * 1000;
            m_TimerJobScheduler.Elapsed += new ElapsedEventHandler(OnTimerCheckJobs);
            m_TimerJobScheduler.Start();
        }


        /// <summary>
        /// Setup for handling admin commands that affect the job scheduler
        /// </summary>
        public void SetupAdminCommands()
        {
            global::System.String strHelpString;
            CommandHandler cmdHandler;
            AdminCommandDefinition cmdDef;

            cmdHandler = new CommandHandler(this.OnAdminCommand_Reload);

            strHelpString = "Reload the job scheule from the configuration";
            cmdDef = new AdminCommandDefinition("marketservercore.jobscheduler", "reload", strHelpString, cmdHandler);
            // Registering again on each Initialise call may register the same command twice; the
            // admin registry decides how that is handled.
            MarketServerCore.Admin.RegisterCommand(cmdDef);

        }


        public string OnAdminCommand_Reload(AdminCommand cmd)
        {
            global::System.Text.StringBuilder strResult = new System.Text.StringBuilder();

            // This reloads the global configuration and not the one passed to Initialise, so the
            // schedule is read from whatever m_msConfig holds.
            bool fResult = MarketServerCore.Config.Reload();
            if (fResult == true)
            {
                strResult.Append("Reloaded configuration successfully\n");
            }
            else
            {
                strResult.Append("Failed to Reloaded configuration\n");
            }

            // The schedule is read again even if the reload failed, so it then comes from the
            // document as it stood before the reload.
            LoadSchedule();

            return strResult.ToString();
        }


        /// <summary>
        /// Internal timer callback
        /// </summary>
        /// <param name="o"></param>
        /// <param name="eea"></param>
        private void OnTimerCheckJobs(object o, ElapsedEventArgs eea)
        {
            // Skips a tick that was already queued when Stop ran, since the timer may still fire
            // after being stopped.
            if (m_fClosing == true)
                return;

            // The timer is stopped while jobs run so a slow admin command cannot overlap the next
            // tick, and it is restarted when they finish or fail.
            try
            {
                // Ensure no stacking
                m_TimerJobScheduler.Stop();

                // Check the jobs
                CheckJobs();

                // Restart timer
                m_TimerJobScheduler.Start();
            }
            catch (Exception ex)
            {
                // A failed check restarts the timer as well, so the jobs are checked again at
                // the next tick.
                log.Error("JobScheduler : CheckJob : Exception : " + ex.Message, ex, Component.None);
                m_TimerJobScheduler.Start();
                return;
            }
        }


        /// <summary>
        /// Add a job to the list that will be automatically started
        /// if the condition of hour and minute are matched.
        /// </summary>
        /// <param name="nHour"></param>
        /// <param name="nMinute"></param>
        /// <param name="strCommand"></param>
        /// <returns></returns>
        public int AddSchedulerJob(string strName, int nHour, int nMinute, string strDays, string strCommand)
        {
            lock (m_listJobs)
            {
                ScheduledCommandJob job = new ScheduledCommandJob(m_assignedJobID, strName, nHour, nMinute, strDays, strCommand);
                m_listJobs.AddLast(job);
            }

            // This returns the id given to the job, then advances the counter for the next one.
            return m_assignedJobID++;
        }


        /// <summary>
        /// Check the list of jobs, execute any that fulfill the time criteria
        /// </summary>
        public void CheckJobs()
        {
            lock (m_listJobs)
            {
                // The check is made inside the lock so that it cannot interleave with a reload
                // that rebuilds the list.
                if (m_fClosing == true || m_fStarted == false)
                {
                    return;
                }

                // Digits run from 1 for Monday to 7 for Sunday, and a job's days filter must
                // contain these digits, for example "12345" for weekdays.
                string strDayOfWeek = "";

                //
                // Interpret the day of the week
                //
                switch (TimeServer.TimeNow.DayOfWeek)
                {
                    case global::System.DayOfWeek.Monday:
                        strDayOfWeek = "1";
                        break;
                    case global::System.DayOfWeek.Tuesday:
                        strDayOfWeek = "2";
                        break;
                    case global::System.DayOfWeek.Wednesday:
                        strDayOfWeek = "3";
                        break;
                    case global::System.DayOfWeek.Thursday:
                        strDayOfWeek = "4";
                        break;
                    case global::System.DayOfWeek.Friday:
                        strDayOfWeek = "5";
                        break;
                    case global::System.DayOfWeek.Saturday:
                        strDayOfWeek = "6";
                        break;
                    case global::System.DayOfWeek.Sunday:
                        strDayOfWeek = "7";
                        break;
                }


                // The nodes are walked rather than enumerated: a job's reload command clears the
                // list, which detaches the node and ends this pass; the reloaded jobs are checked
                // at the next tick.
                for (LinkedListNode<ScheduledCommandJob> node = m_listJobs.First; node != null; node = node.Next)
                {
                    ScheduledCommandJob Job = node.Value;
                    // The time is read again for each job, so jobs checked across a minute
                    // boundary can compare against different minutes.
                    int nHour = TimeServer.TimeNow.Hour;
                    int nMinute = TimeServer.TimeNow.Minute;
                    int nDayOfTheYear = TimeServer.TimeNow.DayOfYear;

                    //
                    // Check the day of the week is filtered for operation
                    //
                    if (string.IsNullOrEmpty(Job.Days) == false)
                    {
                        // Filtering is a substring test, so any separators in the filter are
                        // ignored and only the digits count.
                        if (Job.Days.IndexOf(strDayOfWeek) == -1)
                            continue;
                    }

                    if (Job.Hour == nHour && Job.Minute == nMinute)
                    {
                        //
                        // Ensure we only try once per day
                        //
                        if (Job.DayOfYearLastExecuted == nDayOfTheYear)
                            continue;

                        log.Debug("Start Command Job : " + Job.Command, Component.Core);
                        // The job is marked as run before the command, so a reload it issues keeps
                        // the mark and a command that throws is not run again at the next tick. A
                        // command that takes longer than a tick keeps the lock held until it finishes.
                        Job.DayOfYearLastExecuted = TimeServer.TimeNow.DayOfYear;
                        string strResult = MarketServerCore.Admin.IssueAdminCommand(Job.Command);
                        log.Debug("Result : " + strResult, Component.Core);
                    }
                }
            }
        }


        /// <summary>
        /// Stop the job scheduler
        /// </summary>
        public void Stop()
        {

            // Mark as closing
            m_fClosing = true;

            try
            {
                if (m_TimerJobScheduler != null)
                {
                    m_TimerJobScheduler.Stop();
                }

                // Any tick still running after this point returns early because of the closing
                // flag.
                m_listJobs.Clear();
                m_listJobs = null;
            }
            catch (Exception)
            {
            }
        }


    }
}
