using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// Kinds of column property change. The values start at 1, so the default 0 matches no member.
    /// </summary>
    public enum ColumnPropertyEvent
    {
        /// <summary>
        /// The TextAlignment of the Column has changed.
        /// </summary>
        TextAlignmentChanged = 1,

        /// <summary>
        /// The ColumnName of the Column has changed.
        /// </summary>
        ColumnNameChanged = 2,

        /// <summary>
        /// The width of the Column has changed.
        /// </summary>
        WidthChanged = 3,

        /// <summary>
        /// The visible state of the column has changed.
        /// </summary>
        VisibleChanged = 4,

        /// <summary>
        /// The visible index of the Column has changed.
        /// </summary>
        VisibleIndexChanged = 5,

        /// <summary>
        /// The format of the Column has changed.
        /// </summary>
        FormatChanged = 6,

        /// <summary>
        /// The upcoming SortDirection has changed.
        /// </summary>
        BeforeSortDirectionChanged = 7,

        /// <summary>
        /// The SortDirection of the Column has changed.
        /// </summary>
        SortDirectionChanged = 8,

        /// <summary>
        /// The IsExplicitWidth has changed.
        /// </summary>
        IsExplicitWidthChanged = 9,

        /// <summary>
        /// The ExplicitWidth of the Column has changed.
        /// </summary>
        ExplicitWidthChanged = 10,

        /// <summary>
        /// The CellViewer of the Column has changed.
        /// </summary>
        CellViewerChanged = 11,

        /// <summary>
        /// The TextOptions of the Column has changed.
        /// </summary>
        TextOptionsChanged = 12,

        /// <summary>
        /// The FieldId of the Column has changed.
        /// </summary>
        BeforeFieldIdChanged = 13,

        /// <summary>
        /// Raised once the FieldId of the column has changed, the counterpart to
        /// BeforeFieldIdChanged.
        /// </summary>
        AfterFieldIdChanged = 14
    }
}
