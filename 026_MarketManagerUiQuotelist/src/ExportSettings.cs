/*
 * Holds a file name, a start date-time, an optional end date and three flags as plain read-write
 * properties; no setter checks its value or ties it to the others, so any combination, such as an
 * end before the start, is stored as given.
 */
using System;

namespace MarketManager.Ui.Quotelist
{
    public class ExportSettings
    {
        /// <summary>
        /// Starts as an empty string, so reads return a non-null name until a caller assigns null.
        /// </summary>
        private string fileName = "";
        /// <summary>
        /// Unless set, this holds default(DateTime), which is DateTime.MinValue.
        /// </summary>
        private DateTime dateTimeFrom;
        /// <summary>
        /// Null here means no end date has been given.
        /// </summary>
        private DateTime? dateTo;
        private bool everyDay = false;
        private bool endDay = false;
        private bool dateTimeExt = false;

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public DateTime DateTimeFrom
        {
            get { return dateTimeFrom; }
            set { dateTimeFrom = value; }
        }

        public DateTime? DateTo
        {
            get { return dateTo; }
            set { dateTo = value; }
        }

        public bool EveryDay
        {
            get { return everyDay; }
            set { everyDay = value; }
        }

        public bool EndDay
        {
            get { return endDay; }
            set { endDay = value; }
        }

        public bool DateTimeExt
        {
            get { return dateTimeExt; }
            set { dateTimeExt = value; }
        }
    }

}
