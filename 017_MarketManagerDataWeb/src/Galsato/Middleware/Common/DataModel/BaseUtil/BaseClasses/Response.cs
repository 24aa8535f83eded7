namespace Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses
{
    /// <summary>
    /// Base of every middleware response document; Error holds the outcome, ErrorCode 0 is success.
    /// </summary>
    public class Response
    {
        public MarketServerRRError Error { get; set; }
    }
}
