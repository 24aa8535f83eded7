using System;

namespace BRANODOR.Workspace
{
    /// <summary>
    /// Statistics of a worksheet; WorksheetStatisticsItem keeps its activities, newest on top,
    /// and writes them as XML.
    /// </summary>
    public class WorksheetStatistics
    {
        /// <summary>
        /// One activity of a worksheet, as kept on WorksheetStatisticsItem.Activities.
        /// </summary>
        [Serializable]
        public class WorksheetActivity
        {
        }
    }
}
