/*
 * Describes a request for the STK_ScreenerAlternatives block of one instrument, passing no
 * language to the shared base.
 */
namespace MarketManager.Data.Web.XmlInterface
{
	public class ScreenerAlternativesParameters : InstrumentRequestParameters<GeneratedByXsd.STK_ScreenerAlternatives>
	{
		#region Constructors

		public ScreenerAlternativesParameters(string id, string instrument)
            : base(id, instrument, "STK_ScreenerAlternatives", null)
		{
		}

		#endregion
	}
}
