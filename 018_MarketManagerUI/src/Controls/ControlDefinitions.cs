/*
 * Holds small contracts for a selected quote panel and a splash screen, plus enums for the
 * instrument list mode and the kind of time range, which includes a None value.
 */
namespace MarketManager.Ui.Controls
{
    public interface ISelectedQuotePanelControl
    {
        object SelectedQuotePanel { get; }
    }

    public interface ISplashScreen
    {
        string Version { get; set; }
        string Status { get; set; }
        void Show();
        void Close();
        void Dispose();
    }

    public enum InstrumentListModeEnum
    {
        Instruments,
        Index
    }
    public enum TimeRangeType
    {
        IntraDay,
        Historical,
        None
    }
}
