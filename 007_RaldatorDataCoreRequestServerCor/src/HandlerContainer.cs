namespace Raldator.DataCore.RequestServer.Core
{
    /// <summary>
    /// Called with the URL of an entry whose HTTP cache should be reloaded.
    /// </summary>
    public delegate void HttpCacheReloadCallbackDelegate(string url);

    /// <summary>
    /// Override enum for price via local configuration.
    /// </summary>
    public enum PriceOverride
    {
        /// <summary>
        /// No overriding of prices is needed, so ignore overriding configuration.
        /// </summary>
        None = 0,

        FTREFF = 1,

        DMXML = 2
    }

    /// <summary>
    /// Called with a code to reload; the returned flag reports the outcome to the caller.
    /// </summary>
    public delegate bool ReloadCallbackDelegate(string galsatoCode);
}
