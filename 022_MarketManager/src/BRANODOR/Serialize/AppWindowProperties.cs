using System;
using System.Windows.Forms;

namespace BRANODOR.Serialize
{
    /// <summary>
    /// Position, size and state of a window, and the number of monitors when they were recorded
    /// (the main window's in Config, an unlinked window's in its workspace element). A width or
    /// height below zero means that no size was recorded.
    /// </summary>
    [Serializable]
    public class AppWindowProperties
    {
        public AppWindowProperties()
        {
            AppWidth = -1;
            AppHeight = -1;
            WindowState = FormWindowState.Normal;
            MonitorCount = 1;
        }

        public int AppX { get; set; }

        public int AppY { get; set; }

        public int AppWidth { get; set; }

        public int AppHeight { get; set; }

        public FormWindowState WindowState { get; set; }

        public int MonitorCount { get; set; }
    }
}
