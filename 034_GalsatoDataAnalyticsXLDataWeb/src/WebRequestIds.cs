/*
 * Declares string constants for LME composite and warehouse request ids. As const fields, their
 * values are copied into calling assemblies at compile time, so changing one requires rebuilding
 * those callers.
 */
namespace Galsato.DataAnalyticsXL.Data.Web
{
	public class WebRequestIds
	{
		public const string LME_COMPOSITE_PROVEVALUATION = "LME_Composite_ProvEvaluation";
		public const string LME_COMPOSITE_INTERPOCLOSING = "LME_Composite_InterpoClosing";
		public const string LME_COMPOSITE_UNOFFICIALBID  = "LME_Composite_UnofficialBid";
		public const string LME_COMPOSITE_UNOFFICIALASK = "LME_Composite_UnofficialAsk";
		public const string LME_COMPOSITE_OFFICIALBID = "LME_Composite_OfficialBid";
		public const string LME_COMPOSITE_OFFICIALASK = "LME_Composite_OfficialAsk";
		public const string LME_COMPOSITE_TRADE = "LME_Composite_Trade";
		public const string LME_WAREHOUSE_SETTLEMENT = "LME_Warehouse_Settlement";
	}
}
