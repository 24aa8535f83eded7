/*
 * Holds one portfolio flag, whether the rate is filled on an initial buy or sell, and keeps it in
 * AppUtils.Settings.
 */
using MarketManager.Core;

namespace MarketManager.Ui.Settings.Classes
{
	public class Portfolio : ISetting
	{
		private bool fillRateOnBuySellInitial = false;
		public Portfolio()
		{
		}

		public bool FillRateOnBuySellInitial
		{
			get { return fillRateOnBuySellInitial; }
			set { fillRateOnBuySellInitial = value; }
		}

		#region ISettings implementation

		public void ReadSettings()
		{
			if (AppUtils.Settings != null)
			{
				FillRateOnBuySellInitial = AppUtils.Settings.GetBool("PORTFOLIO_FILLRATEONBUYSELLINITIAL", false);
			}
		}

		public bool SaveSettings()
		{
			if (AppUtils.Settings != null)
			{
				AppUtils.Settings["PORTFOLIO_FILLRATEONBUYSELLINITIAL"] = FillRateOnBuySellInitial.ToString();
				AppUtils.Settings.Save();
			}
			// Returns true whether or not a settings store was present.
			return true;
		}

		#endregion
	}
}
