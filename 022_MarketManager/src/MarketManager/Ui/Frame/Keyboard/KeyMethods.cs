namespace MarketManager.Ui.Frame.Keyboard
{
    /// <summary>
    /// Summary description for KeyMethods
    /// </summary>
    public enum KeyMethods
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0x0000,
        /// <summary>
        /// Show control
        /// </summary>
        ShowControl = 0x0001,
        /// <summary>
        /// Show process explorer
        /// </summary>
        ShowProcessExplorer = 0x0002,
        /// <summary>
        /// Show data core diagnostics
        /// </summary>
        ShowDataCoreDiagnostics = 0x0003,
        /// <summary>
        /// Minimize Application Space
        /// </summary>
        MinimizeApplicationSpace = 0x0004,
        /// <summary>
        /// Loadd application
        /// </summary>
        LoadApplication = 0x0005,
        /// <summary>
        /// Print Worksheet
        /// </summary>
        PrintWorksheet = 0x0006,
        /// <summary>
        /// Print Workspace
        /// </summary>
        PrintWorkspace = 0x0007,
        /// <summary>
        /// Save application
        /// </summary>
        SaveApplication = 0x0008,
        /// <summary>
        /// Add dynamic control
        /// </summary>
        AddDynamicControl = 0x0009,
        /// <summary>
        /// Show Admin-Bankordner
        /// </summary>
        ShowAdminBankordner = 0x000A,
        /// <summary>
        /// Refresh snapshots
        /// </summary>
        RefreshSnapshots = 0x000B,
        /// <summary>
        /// Restore Application Space
        /// </summary>
        RestoreApplicationSpace = 0x000C,
        /// <summary>
        /// Show info screen
        /// </summary>
        ShowInfoScreen = 0x000D,
        /// <summary>
        /// Show admin browser
        /// </summary>
        ShowAdminBrowser = 0x000E,
        /// <summary>
        /// Show certificate matrix
        /// </summary>
        ShowCertificateMatrixNewIssueDz = 0x000F,
        /// <summary>
        /// Values 0x0010 and 0x0011 are not assigned. Each number is the code for its command, so
        /// changing one changes which command it selects.
        /// </summary>
        RestoreOrMinimizeWindowSpace = 0X0012,
        /// <summary>
        /// Change Worksheet
        /// </summary>
        ChangeWorksheet = 0x0013,
        /// <summary>
        /// Show or hide navigator
        /// </summary>
        ShowHideNavigator = 0x0014,
        /// <summary>
        /// RestoreOrMinimizeApplicationSpace is a separate code from the MinimizeApplicationSpace
        /// and RestoreApplicationSpace commands.
        /// </summary>
        RestoreOrMinimizeApplicationSpace = 0x0015,
        /// <summary>
        /// Close window
        /// </summary>
        CloseWindow = 0x0016,
        /// <summary>
        /// Infragistics UIElement Viewer
        /// </summary>
        ShowInfragisticsUIElementViewer = 0x0017,
        /// <summary>
        /// Set Control notification true
        /// </summary>
        ControlNotifyDisplayTrue = 0x18,
        /// <summary>
        /// Set Control notification false
        /// </summary>
        ControlNotifyDisplayFalse = 0x19
    }
}
