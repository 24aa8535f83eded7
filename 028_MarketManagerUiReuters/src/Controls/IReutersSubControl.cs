/*
 * Contract a Reuters host uses to wire in a child view, pass it appearance changes, and read
 * clipboard text and a report object from it.
 */
namespace MarketManager.Ui.Reuters.Controls
{
    #region Using Directives


    using MarketManager.Ui.Look;
    using MarketManager.Ui.Reporting;    

    #endregion Using Directives

    /// <summary>
    /// Implemented explicitly by ReutersQuoteControl for its ReutersControl and GetReportObject
    /// members.
    /// </summary>
    internal interface IReutersSubControl
    {
        ReutersControl ReutersControl { get; set; }
        string ClipBoardText { get; }
        IReportObject GetReportObject();
        void AppearanceChanged(IContentAppearance appearance);
    }
}
