/*
 * Holds a URL and its proxy settings; Clone builds a new instance carrying the same three field
 * values.
 */
namespace GALSATO.MarketServer.Core
{
    public class URLDescription
    {
        public string URL = "";
        public bool UseProxy = true;
        /// <summary>
        /// New instances use the proxy setting "DEFAULT".
        /// </summary>
        public string Proxy = "DEFAULT";

		public URLDescription()
		{
		}

		public URLDescription(string url)
		{
			URL = url;
		}

		public URLDescription Clone()
		{
			URLDescription clone = new URLDescription();
			clone.URL = this.URL;
			clone.UseProxy = this.UseProxy;
			clone.Proxy = this.Proxy;
			return (clone);
		}
    }
}
