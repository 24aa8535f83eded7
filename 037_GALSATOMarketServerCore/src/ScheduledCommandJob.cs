namespace GALSATO.MarketServer.Core
{
    /// <summary>
    ///     Class to hold job information.
    /// </summary>
    /// <remarks>
    ///     This class essentially defines a job is 'legacy' marketserver scripting. Job is fired off
    /// at appropriate time points.
    /// </remarks>
    public class ScheduledCommandJob
    {
        /// <summary>
        /// Fields are public and set directly by the scheduler; nothing here checks the hour or
        /// minute ranges.
        /// </summary>
        public string           Name;                   // Name / id.
        public int              Hour;                   // Hour of day at this job should be run.
        public int              Minute;                 // minute of the hour at which this job should run.
        public string           Command;                // The command to be run.
        public long             JobID = 0;              // JobUID
        /// <summary>
        /// Zero means the job has not run yet; it holds a day-of-year number, so it tells days
        /// apart only within one year.
        /// </summary>
        public int              DayOfYearLastExecuted = 0;      // Date actually run last.
        public string           Days = null;


        /// <summary>
        ///     Create a new job, from the script engine.
        /// </summary>
        /// <param name="nJobID">Set Job ID if known.</param>
        /// <param name="strName">Name for this job - for admin purposes.</param>
        /// <param name="nHour">Hour of day (0 - 23)</param>
        /// <param name="nMinute">Minute of hour (0 - 59)</param>
        /// <param name="strDays">Weekday text; null == every day.</param>
        /// <param name="strCommand">Mscp style data command or macro id.</param>

        public ScheduledCommandJob(long nJobID, string strName, int nHour, int nMinute, string strDays, string strCommand)
        {
            JobID = nJobID;
            Name = strName;
            Hour = nHour;
            Minute = nMinute;
            Command = strCommand;

            DayOfYearLastExecuted = 0;
            Days = strDays;
        }

    }
}
