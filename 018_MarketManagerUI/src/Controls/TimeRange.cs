using System;

namespace MarketManager.Ui.Controls
{
    /// <summary>
    /// TimeRange collects all of required information to perform TimeRange related operations
    /// </summary>
    public class TimeRange
    {
        /// <summary>
        /// TimeRange type
        /// </summary>
        public TimeRangeType TimeRangeType { get; set; }

        #region private fields

        /// <summary>
        /// Defaults: start is today at the current hour and minute, end is today at the current
        /// minute with 59 seconds.
        /// </summary>
        private DateTime startDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 0, 0, 0);
        private DateTime startTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
        private DateTime startDateTime = DateTime.Now;
        private DateTime endDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 23, 59, 59);
        private DateTime endTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, DateTime.Now.Hour, DateTime.Now.Minute, 59);
        private DateTime endDateTime = DateTime.Now;

        #endregion

        #region constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public TimeRange()
        {
            TimeRangeType = TimeRangeType.None;
        }

        /// <summary>
        /// Constructor of TimeRange
        /// </summary>
        /// <param name="timeRangeType">TimeRange type to configure Settings by type</param>
        public TimeRange(TimeRangeType timeRangeType)
            : this()
        {
            TimeRangeType = timeRangeType;
        }

        /// <summary>
        /// Constructor of TimeRange
        /// </summary>
        /// <param name="timeRangeType">TimeRange type to configure Settings by type</param>
        /// <param name="startDateTime">Start DateTime</param>
        /// <param name="endDateTime">End DateTime</param>
        public TimeRange(TimeRangeType timeRangeType, DateTime startDateTime, DateTime endDateTime)
            : this(timeRangeType, startDateTime, startDateTime, endDateTime, endDateTime)
        { }

        /// <summary>
        /// Constructor of TimeRange
        /// </summary>
        /// <param name="timeRangeType">TimeRange type to configure Settings by type</param>
        /// <param name="startDate">Start Date</param>
        /// <param name="startTime">Start Time</param>
        /// <param name="endDate">End Date</param>
        /// <param name="endTime">End Time</param>
        public TimeRange(TimeRangeType timeRangeType, DateTime startDate, DateTime startTime, DateTime endDate, DateTime endTime)
            : this(timeRangeType)
        {
            // Setters run in this order, but each sets an independent field, so the order does not
            // affect the result.
            this.StartDate = startDate;
            this.StartTime = startTime;
            this.EndDate = endDate;
            this.EndTime = endTime;
        }

        #endregion

        #region public properties

        /// <summary>
        /// StartDateTime
        /// </summary>
        public DateTime StartDateTime
        {
            get
            {
                // Date and time parts are merged here on every read; the stored start and end
                // fields only cache the last result.
                startDateTime = new DateTime(startDate.Year, startDate.Month, startDate.Day, startTime.Hour, startTime.Minute, 0);
                endDateTime = new DateTime(endDate.Year, endDate.Month, endDate.Day, endTime.Hour, endTime.Minute, 59);

                // If start falls after end, the two are swapped so the start never comes after the
                // end. Seconds stay 0 on the start and 59 on the end, so a range set to 14:30
                // through 09:15 on one day yields 09:15:00 to 14:30:59.
                if (startDateTime.CompareTo(endDateTime) > 0)
                {
                    startDateTime = new DateTime(endDate.Year, endDate.Month, endDate.Day, endTime.Hour, endTime.Minute, 0);
                    endDateTime = new DateTime(startDate.Year, startDate.Month, startDate.Day, startTime.Hour, startTime.Minute, 59);
                }

                return startDateTime;
            }
        }

        /// <summary>
        /// EndDateTime
        /// </summary>
        public DateTime EndDateTime
        {
            get
            {
                // Same merge and swap as StartDateTime, so both properties agree whichever is read
                // first.
                startDateTime = new DateTime(startDate.Year, startDate.Month, startDate.Day, startTime.Hour, startTime.Minute, 0);
                endDateTime = new DateTime(endDate.Year, endDate.Month, endDate.Day, endTime.Hour, endTime.Minute, 59);

                if (startDateTime.CompareTo(endDateTime) > 0)
                {
                    startDateTime = new DateTime(endDate.Year, endDate.Month, endDate.Day, endTime.Hour, endTime.Minute, 0);
                    endDateTime = new DateTime(startDate.Year, startDate.Month, startDate.Day, startTime.Hour, startTime.Minute, 59);
                }

                return endDateTime;
            }
        }

        /// <summary>
        /// StartDate
        /// </summary>
        public DateTime StartDate
        {
            set
            {
                // Only the calendar day is kept; the time of day comes from StartTime.
                startDate = new DateTime(value.Year, value.Month, value.Day, 0, 0, 0);
            }
        }

        /// <summary>
        /// StartTime
        /// </summary>
        public DateTime StartTime
        {
            set
            {
                // Only hour and minute are kept, on a placeholder date, with seconds zeroed; the
                // date comes from StartDate.
                startTime = new DateTime(1, 1, 1, value.Hour, value.Minute, 0);
            }
        }

        /// <summary>
        /// EndDate
        /// </summary>
        public DateTime EndDate
        {
            set
            {
                endDate = new DateTime(value.Year, value.Month, value.Day, 23, 59, 59);
            }
        }

        /// <summary>
        /// EndTime
        /// </summary>
        public DateTime EndTime
        {
            set
            {
                // Seconds are fixed at 59 so the end minute is counted in full.
                endTime = new DateTime(1, 1, 1, value.Hour, value.Minute, 59);
            }
        }

        #endregion

        #region public methods
        /// <summary>
        /// InitializeDateTimes
        /// </summary>
        /// <param name="startDateTime">Start date time</param>
        /// <param name="endDateTime">End date time</param>
        public void InitializeDateTimes(DateTime startDateTime, DateTime endDateTime)
        {
            // The same value supplies both the date part and the time part, so seconds and below
            // are dropped: start rounds down to its minute and end is raised to that minute's 59th
            // second.
            InitializeDateTimes(startDateTime, startDateTime, endDateTime, endDateTime);
        }

        /// <summary>
        /// InitializeDateTimes
        /// </summary>
        /// <param name="startDate">Start Date</param>
        /// <param name="startTime">Start Time</param>
        /// <param name="endDate">End Date</param>
        /// <param name="endTime">End Time</param>
        public void InitializeDateTimes(DateTime startDate, DateTime startTime, DateTime endDate, DateTime endTime)
        {
            this.StartDate = startDate;
            this.StartTime = startTime;
            this.EndDate = endDate;
            this.EndTime = endTime;
        }

        #endregion
    }
}
