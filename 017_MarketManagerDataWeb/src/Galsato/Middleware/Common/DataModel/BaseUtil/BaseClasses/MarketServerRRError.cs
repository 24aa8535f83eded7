namespace Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses
{
    /// <summary>
    /// Outcome of a middleware call: a positive ErrorCode is a failure described by ErrorMessage.
    /// </summary>
    public class MarketServerRRError
    {
        public long ErrorCode { get; set; }

        public string ErrorMessage { get; set; }
    }
}
