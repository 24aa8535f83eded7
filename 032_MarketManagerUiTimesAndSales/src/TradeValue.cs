namespace MarketManager.Ui.TimesAndSales
{
	using System;

	/// <summary>
	/// One trade row, identified by its time.
	/// </summary>
	public class TradeValue
    {
        public DateTime time;		// key

		public double last;
		public ulong volume;
		public string highLow; 	// newHigh "N" newLow "W" else "";

	}
}
