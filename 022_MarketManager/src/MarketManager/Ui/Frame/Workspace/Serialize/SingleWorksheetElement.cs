using System;

namespace MarketManager.Ui.Frame.Workspace.Serialize
{
    /// <summary>
    /// A whole worksheet as its XML (a worksheet bookmark, a sheet of the workspace, the unlinked
    /// windows): the version of the workspace format, the windows (ControlData), the dock
    /// manager's layout (DockData), the maximized pane, and unless only the layout is kept the
    /// style, bookmark id and instrument key.
    /// </summary>
    [Serializable]
    public class SingleWorksheetElement
    {
        public string Version { get; set; }

        public string ControlData { get; set; }

        public string DockData { get; set; }

        public string MaximizationData { get; set; }

        public string StyleData { get; set; }

        public string BankordnerId { get; set; }

        public string CompositeKey { get; set; }
    }
}
