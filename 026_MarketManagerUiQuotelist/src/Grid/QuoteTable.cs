
namespace MarketManager.Ui.Quotelist.Grid
{
	/// <summary>
	/// Table control of the quotelist
	/// </summary>
	public class QuoteTable : MarketManager.Ui.Matrix.TableGrid
	{

		/// <summary>
		/// Adds nothing to TableGridControl; it exists as a distinct type for the quotelist.
		/// </summary>
		public QuoteTable()
		{
		}
	}


}
