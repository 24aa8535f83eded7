namespace Galsato.Middleware.Common.DataModel.BaseUtil.BaseClasses
{
    /// <summary>
    /// Authentication of a middleware request: the token made by AuthTokenGenerator for user and
    /// function, and the user's credentials.
    /// </summary>
    public class Header
    {
        public string AuthToken { get; set; }

        public string User { get; set; }

        public string Password { get; set; }

        public string Source { get; set; }
    }
}
