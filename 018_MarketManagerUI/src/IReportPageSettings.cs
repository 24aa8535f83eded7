/*
 * An object whose report page settings can be read and replaced.
 */
namespace MarketManager.Ui
{
    public interface IReportPageSettings
    {
        ReportPageSettings ReportPageSettings { get; set; }
    }
}
