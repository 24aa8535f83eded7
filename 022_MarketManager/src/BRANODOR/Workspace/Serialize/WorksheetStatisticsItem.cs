/*
 * Holds a worksheet's activity history as a stack with the newest entry on top, plus a creation
 * timestamp. Stack<T> has no Add method, which XmlSerializer needs for collections, so the stack
 * is ignored and ActivitiesList is serialized instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace BRANODOR.Workspace.Serialize
{
    [XmlInclude(typeof(WorksheetStatistics.WorksheetActivity))]
    [Serializable]
    public class WorksheetStatisticsItem
    {
        private Stack<WorksheetStatistics.WorksheetActivity> activities = new Stack<WorksheetStatistics.WorksheetActivity>();
        [XmlIgnore]
        public Stack<WorksheetStatistics.WorksheetActivity> Activities
        {
            get { return activities; }
            set { activities = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public WorksheetStatistics.WorksheetActivity[] ActivitiesList
        {
            get
            {
                return activities.ToArray();
            }
            set
            {
                // Example: pushing A, B, C gives ToArray [C, B, A]. Reversing gives A, B, C, the
                // constructor pushes them in that order, and C ends on top again. A null value
                // throws.
                activities = new Stack<WorksheetStatistics.WorksheetActivity>(Enumerable.Reverse(value));
            }
        }

        /// <summary>
        /// The default is the local time at construction, and deserialization replaces it with the
        /// stored value.
        /// </summary>
        private DateTime creationDate = DateTime.Now;
        public DateTime CreationDate
        {
            get { return creationDate; }
            set { creationDate = value; }
        }
    }
}
