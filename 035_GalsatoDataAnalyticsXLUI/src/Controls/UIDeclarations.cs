using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 1591

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    /// <summary>
    /// The values are powers of two, but the enum has no Flags attribute. Test members by equality,
    /// not by bit masks.
    /// </summary>
    public enum Aggregation
    {
        /// <summary>
        /// Each description holds four comma-terminated slots. Default and Day carry the same text,
        /// so whatever reads the description treats them alike.
        /// </summary>
        [System.ComponentModel.Description("1,0,0,0,")]
        Default = 0,
        [System.ComponentModel.Description("1,0,0,0,")]
        Day = 1,
        [System.ComponentModel.Description("0,1,0,0,")]
        Week = 2,
        [System.ComponentModel.Description("0,0,1,0,")]
        Month = 4,
        /// <summary>
        /// Quartal differs from Month only in the third slot, which is 3 instead of 1.
        /// </summary>
        [System.ComponentModel.Description("0,0,3,0,")]
        Quartal = 8,
        [System.ComponentModel.Description("0,0,0,1,")]
        Year = 16
    }

    public delegate void BasicDataGridCellClickEventHandler(object sender, System.Windows.Forms.DataGridViewCellEventArgs e);

    public delegate void BasicDataGridRowEnterEventHandler(object sender, System.Windows.Forms.DataGridViewCellEventArgs e);

    public delegate void FieldListChangedEventHandler(Galsato.DataAnalyticsXL.UI.Controls.BasicDataGridListCtrl ctrl);

    public delegate void FieldSelectionEventHandler(object sender, System.Windows.Forms.DataGridViewCellEventArgs e);
    /// <summary>
    /// Default must stay first. An unset field of this type is 0, which is Default.
    /// </summary>
    public enum HistoryInputMode
    {
        Default,
        Days,
    }

    /// <summary>
    /// Like Aggregation, the values are single bits with no Flags attribute. Compare them with
    /// equality.
    /// </summary>
    public enum IntradayAggregation
    {
        /// <summary>
        /// Default has the same description text as OneMinute, so the two give the same string once
        /// converted.
        /// </summary>
        [System.ComponentModel.Description("1")]
        Default = 0,
        [System.ComponentModel.Description("0")]
        TickByTick = 1,
        [System.ComponentModel.Description("1")]
        OneMinute = 2,
        [System.ComponentModel.Description("2")]
        TwoMinutes = 4,
        [System.ComponentModel.Description("5")]
        FiveMinutes = 8,
        [System.ComponentModel.Description("10")]
        TenMinutes = 16,
        [System.ComponentModel.Description("15")]
        FifteenMinutes = 32,
        [System.ComponentModel.Description("30")]
        ThirtyMinutes = 64,
        [System.ComponentModel.Description("60")]
        SixtyMinutes = 128,
        /// <summary>
        /// This is the only description that is not numeric. Code that parses these texts as
        /// integers must handle it separately.
        /// </summary>
        [System.ComponentModel.Description("CT")]
        CompleteTimespan = 256,
    }

    /// <summary>
    /// Because of Flags, a value may combine several severities, for example Warning | Important =
    /// 10. Test with HasFlag or a mask. None is 0, so HasFlag(None) is true for every value.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false), System.Flags]
    public enum MessageType
    {
        None = 0,

        Normal = 1,

        Warning = 2,

        Error = 4,

        Important = 8,
    }

    public delegate void TabChangedEventHandler(object sender, Infragistics.Win.UltraWinTabControl.ActiveTabChangedEventArgs e);
}

namespace Galsato.DataAnalyticsXL.UI.Controls.BasicList
{
    // Repeats of the delegates in BasicList/ABasicList.cs, which compile; these stay out.
#if UIDECLARATIONS_REPEATS
    public delegate void OnColumnVisibilityChangeEventHandler(object sender, System.EventArgs e);

    public delegate void OnColumnVisibilityChangedEventHandler(object sender, System.EventArgs e);
#endif

    public delegate void OnDeleteRowEventHandler(object sender, System.EventArgs e);

    // Repeats of the delegates in BasicList/BasicListImpl.cs and BasicList/ABasicList.cs, which
    // compile: they name the FilterListeEventArgs that is declared, which FieldSelection's
    // handler takes. These stay out.
#if UIDECLARATIONS_REPEATS
    public delegate void OnFilterListEventHandler(object sender, System.EventArgs e);

    public delegate void OnFilteredListEventHandler(object sender, Galsato.DataAnalyticsXL.UI.Controls.BasicList.FilterListeEventArgs e);

    public delegate void OnRowAddEventHandler(object sender, System.EventArgs e);

    public delegate void OnRowAddedEventHandler(object sender, System.EventArgs e);

    public delegate void OnRowRemoveEventHandler(object sender, System.EventArgs e);

    public delegate void OnRowRemovedEventHandler(object sender, System.EventArgs e);
#endif
}

namespace Galsato.DataAnalyticsXL.UI.Controls.BasicList.Interfaces
{
    /// <summary>
    /// Contains information about one cell(Row-Column) of a row
    /// </summary>

    public interface IBasicCell
    {
        bool IsEmpty();

        System.Type ValueType { get; set; }

        int? GetIntValue();

        double? GetDoubleValue();

        string GetStringValue();

        object GetValue();
    }

    public interface IBasicList
    {
        /// <summary>
        /// When set, cell types may be checked against ColumnType on add. Rows that do not match
        /// can then be rejected, and the bool results report this.
        /// </summary>
        bool CheckTypes { get; set; }

        /// <summary>
        /// This is the column whose cell value serves as the row key for the key-based lookups.
        /// </summary>
        int IndexUniqueKey { get; set; }

        /// <summary>
        /// Add a column to the table
        /// </summary>

        void AddColumn(IBasicListColumn column);

        /// <summary>
        /// Return the Number of columns in the table
        /// </summary>

        int ColumnCount();

        /// <summary>
        /// Add an invisible column to the table
        /// </summary>
        void AddInvisibleColumn(int index);
        /// <summary>
        /// Use the same index that was passed to AddInvisibleColumn.
        /// </summary>
        void RemoveInvisibleColumn(int index);

        /// <summary>
        /// Return the Number of rows in the table
        /// </summary>

        int NumberOfRows();

        /// <summary>
        /// Add a row to the table
        /// </summary>
        bool AddRow(IBasicListDataRow rowData);

        /// <summary>
        /// Adds all Rows of the list
        /// </summary>
        bool AddAll(System.Collections.Generic.List<IBasicListDataRow> rowData);

        /// <summary>
        /// Removes a row from the table
        /// </summary>
        bool RemoveRow(int index);

        /// <summary>
        /// Returns a specific row
        /// </summary>

        IBasicListDataRow GetRow(object key);

        /// <summary>
        /// An int argument binds to this overload, not to GetRow(object). To look up a row whose
        /// key is an int, cast the key to object.
        /// </summary>
        IBasicListDataRow GetRow(int index);

        /// <summary>
        /// Add a new row with key and rowData
        /// </summary>
        bool InsertRow(string key, IBasicListDataRow rowData, bool append);
        /// <summary>
        /// This overload inserts by position. The string overload inserts by key, and its append
        /// flag chooses where the row goes.
        /// </summary>
        bool InsertRow(int index, IBasicListDataRow rowData);
        bool ContainsRowData(IBasicListDataRow rowData);
    }

    /// <summary>
    /// Holds the header information for a column
    /// </summary>
    public interface IBasicListColumn
    {
        IBasicListHeader Header { get; set; }
        System.Type ColumnType { get; set; }
    }

    /// <summary>
    /// Holds all cell information for one row.
    /// </summary>

    public interface IBasicListDataRow
    {
        System.Collections.Generic.List<IBasicCell> RowData { get; set; }
    }

    /// <summary>
    /// Encapsulates header information
    /// </summary>
    public interface IBasicListHeader
    {
        string Id { get; set; }
        string Text { get; set; }
    }
}

namespace Galsato.DataAnalyticsXL.UI.Controls.Interfaces
{
    public interface IHistoryDataOptions
    {
        bool SortDescending { get; }
        bool WithDividends { get; }
        bool WithCorporateActions { get; }
        bool FillData { get; }
        string FillOption { get; }
    }
}

namespace Galsato.DataAnalyticsXL.UI.Controls.Interfaces
{
    public interface IHistoryOutputFields
    {
        bool LMEOutputDate { get; }
        bool LMEOutputProvEval { get; }
        bool LMEOutputFinalEval { get; }
        bool LMEOutputUnofficialBid { get; }
        bool LMEOutputUnofficialAsk { get; }
        bool LMEOutputOfficialBid { get; }
        bool LMEOutputOfficialAsk { get; }
        bool LMEOutputTrade { get; }
        bool NonFondsOutputDate { get; }
        bool NonFondsOutputOpen { get; }
        bool NonFondsOutputHigh { get; }
        bool NonFondsOutputLow { get; }
        bool NonFondsOutputClose { get; }
        bool NonFondsOutputVolume { get; }
        bool FondsOutputDate { get; }
        bool FondsOutputIssue { get; }
        bool FondsOutputRedemption { get; }
        bool BondsYield { get; }
        bool BondsPrice { get; }
        bool IsFunds { get; }
        bool IsLME { get; }
        /// <summary>
        /// The default for informInputStateChange is compiled into each caller. Changing it has no
        /// effect on callers until they are rebuilt.
        /// </summary>
        void UpdateAvailableFields(MarketManager.Data.Common.SecType secType, bool lmeComposite, bool lmeWarehouse,
            bool informInputStateChange = true);
        /// <summary>
        /// This list should reflect the flags set by the last UpdateAvailableFields call.
        /// </summary>
        System.Collections.Generic.List<string> OutputFormatFields { get; }
    }
}

namespace Galsato.DataAnalyticsXL.UI.Controls.Interfaces
{
    public interface IOutputOptions
    {
        string ClearOption { get; }
        string Linewise { get; }
        string FunctionText { get; }
    }
}

namespace Galsato.DataAnalyticsXL.UI.Controls.Interfaces
{
    /// <summary>
    /// Exposed to COM, so its method order and signatures form a binary contract. Add members only
    /// at the end.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public interface IRequestStatusControl
    {
        void SetOutStandingHistoricalRequests(int count);
        void SetFailedHistoricalRequests(int count);
        void SetOutStandingIntradayRequests(int count);
        void SetFailedIntradayRequests(int count);
        void SetOutStandingIndexCompositionRequests(int count);
        void SetFailedIndexCompositionRequests(int count);
        void SetOutStandingInterestRateRequests(int count);
        void SetFailedInterestRateRequests(int count);
    }
}

namespace Galsato.DataAnalyticsXL.UI.Interfaces
{
    internal interface IDaxlTreeControl
    {
        void ApplyChanges();
        /// <summary>
        /// An empty list means the input is valid. Each string is one message to show.
        /// </summary>
        System.Collections.Generic.List<string> ValidateInput();

        /// <summary>
        /// Enables applying the current input. It is expected to follow ValidateInput.
        /// </summary>
        bool CanApply { get; }
        bool CanAssume { get; }

        int VisibilityHeight { get; }
        int VisibilityWidth { get; }

        /// <summary>
        /// Raised when the input changes, so the host can recheck CanApply and CanAssume.
        /// </summary>
        event System.EventHandler DaxlInputChanged;
        /// <summary>
        /// Raised when VisibilityHeight or VisibilityWidth changes, so the host can resize.
        /// </summary>
        event System.EventHandler InputSizeChanged;

        /// <summary>
        /// Dispose is declared here, not inherited from IDisposable. A variable of this type cannot
        /// be used in a using statement, so callers must call Dispose explicitly.
        /// </summary>
        void Dispose();
    }

    /// <summary>
    /// Hidden from COM even though the base IDTExtensibility2 is the Office add-in entry contract.
    /// COM clients reach the add-in through the host registration, not through this interface.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IExcelAddin : MarketManager.Data.IDataCoreConsumer, Extensibility.IDTExtensibility2
    {
        event System.EventHandler DataCoreInitialized;
        event System.EventHandler WorksheetChanged;
        event System.EventHandler WorkbookOpen;
        event System.EventHandler Shutdown;
        event System.EventHandler OnThrottleChanged;
        event System.EventHandler<Galsato.DataAnalyticsXL.UI.Data.StatusMessageEventArgs> OnStatusMessage;

        Microsoft.Office.Interop.Excel.Application ExcelApp { get; }

        object GetProperty1033(object target, string name, params object[] args);

        object InvokeMethod1033(object target, string name, params object[] args);

        object InvokeMethodInfo1033(object target, System.Type targetType, string methodName, params object[] args);

        object InvokeMethod1033WithoutExceptionHandling(object target, string name, params object[] args);

        string AppId { get; }

        string User { get; }

        string DmXmlAuthType { get; }

        bool IsInitialised { get; }

        void SaveSetting(string name, object propertyValue);

        string TranslateWithCurrentCulture(string key);

        bool LoadBoolSetting(string name, bool defaultValue);

        /// <summary>
        /// There is no default parameter, so a missing setting yields a value chosen by the
        /// implementation.
        /// </summary>
        System.DateTime LoadDateTimeSetting(string name);

        string LoadStringSetting(string name, string defaultValue);

        string ListSeparator { get; }

        /// <summary>
        /// Check this before touching ExcelApp from event handlers that run late.
        /// </summary>
        bool IsInShutdown { get; }

        Galsato.DataAnalyticsXL.UI.Settings.Settings Settings { get; }

        bool IsRTDLogginEnabled { get; }

        bool IsConnected();

        Galsato.DataAnalyticsXL.UI.Registry.RegistryHelper RegHelper { get; }

        Galsato.DataAnalyticsXL.Logging.BaseLogger RTDLogger { get; }

        void AddMessage(Galsato.DataAnalyticsXL.UI.Data.StatusMessage message);

        /// <summary>
        /// Pair setting this with OnThrottleChanged. Values below MinThrottleInterval should not be
        /// stored.
        /// </summary>
        int Throttle { get; set; }

        bool IsTerminalMode { get; }

        MineNex.Helper.ConvensysHelper ConvensysHelper { get; }

        string RTDFunction { get; }

        bool IsRtdPermissioned { get; }

        bool IsReutersPermissioned { get; }

        bool IsThrottlingPermissioned { get; }

        bool IsConvensysPermissioned { get; }

        bool PermissionsRequested { get; }

        void LoadTemplate(string fileName);

        bool AutoConnect { get; set; }

        bool ManuallSizeInputWindow { get; set; }

        bool ShowRequestState { get; set; }

        int UiLanguage { get; set; }

        int MinThrottleInterval { get; }

        /// <summary>
        /// Reset clears the counters for one request type, while Refresh pushes the current counts
        /// to the status display.
        /// </summary>
        void ResetWebRequestInfos(Galsato.DataAnalyticsXL.Data.Web.RunningRequestInfo.RequestInfoTypeEnum requestType);

        void RefreshWebRequestInfos(Galsato.DataAnalyticsXL.Data.Web.RunningRequestInfo.RequestInfoTypeEnum requestType);
    }

    public interface IExcelWindow
    {
        bool IsMinimized { get; set; }
    }

    public interface IFunctionOptionsControl
    {
        string GetFunctionName();

        string GetFunctionOptions();

        /// <summary>
        /// An empty list means the options are valid. Each string is one message to show.
        /// </summary>
        System.Collections.Generic.List<string> ValidateInput();
    }

    public interface IMessageControl
    {
        void AddMessage(Galsato.DataAnalyticsXL.UI.Data.StatusMessage message);
    }

    public interface IParametersControl
    {
        string GetFormulaText();
    }

    public interface ISettingsControl
    {
        void SaveSettings();

        void LoadSettings();

        /// <summary>
        /// The suffix keeps each settings page's stored names apart when they are saved under one
        /// store.
        /// </summary>
        string SettingsSuffix { get; }
    }
}

#pragma warning restore 1591
