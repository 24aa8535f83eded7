/*
 * Names element property changes, from viewer and editor swaps to instrument and size-mode
 * changes.
 */
namespace MarketManager.Ui.Matrix.BaseComponents
{
    public enum ElementPropertyEvent
    {
        CellViewerChanged = 0,

        CellEditorChanged = 1,

        VisibleChanged = 2,

        SplitChanged = 3,

        BeforeInstrumentChanging = 4,

        InstrumentChanged = 5,

        AutoSizeModeChanged = 6
    }
}
