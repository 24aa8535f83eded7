namespace Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses
{
    /// <summary>
    /// Base of every middleware request document: the caller's culture and the auth header.
    /// </summary>
    public class Request
    {
        public string Culture { get; set; }

        public Header Header { get; set; }
    }
}
