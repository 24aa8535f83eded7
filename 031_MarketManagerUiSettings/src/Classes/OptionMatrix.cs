/*
 * Stores the option matrix's exchange and exercise-type display orders as plain strings, along
 * with a range percentage. ReadSettings and SaveSettings copy them between the fields and
 * AppUtils.Settings.
 */
using MarketManager.Core;

namespace MarketManager.Ui.Settings.Classes
{
	public class OptionMatrix : ISetting
	{
		private string exchangeDisplayOrder;
		private const string settingsKey_ExchangeDisplayOrder = "OPTIONMATRIX_EXCHANGE_DISPLAYORDER";

		private string exerciseTypeDisplayOrder;
		private const string settingsKey_ExerciseTypeDisplayOrder = "OPTIONMATRIX_EXERCISETYPE_DISPLAYORDER";

        private double rangePercent;
        private const string settingsKey_RangePercent = "OptionMatrix_RangePercent";

        #region Properties...

        public string ExchangeDisplayOrder
		{
			get { return exchangeDisplayOrder; }
			set { exchangeDisplayOrder = value; }
		}
		/// <summary>
		/// These private properties only return the key constants, and both methods use them to
		/// access the store.
		/// </summary>
		private string SettingsKey_exchangeDisplayOrder { get { return settingsKey_ExchangeDisplayOrder; } }

		public string ExerciseTypeDisplayOrder
		{
			get { return exerciseTypeDisplayOrder; }
			set { exerciseTypeDisplayOrder = value; }
		}
		private string SettingsKey_exerciseTypeDisplayOrder { get { return settingsKey_ExerciseTypeDisplayOrder; } }

        public double RangePercent
        {
            get { return rangePercent; }
            set { rangePercent = value; }
        }
        private string SettingsKey_RangePercent { get { return settingsKey_RangePercent; } }

        #endregion

        #region ISettings implementation
        public void ReadSettings()
		{
			if (AppUtils.Settings != null)
			{
				// Missing display orders read as empty strings, and a missing range reads as 0.
				ExchangeDisplayOrder = AppUtils.Settings.GetString(SettingsKey_exchangeDisplayOrder, "");
				ExerciseTypeDisplayOrder = AppUtils.Settings.GetString(SettingsKey_exerciseTypeDisplayOrder, "");
                RangePercent = AppUtils.Settings.GetDouble(SettingsKey_RangePercent, 0);
			}
		}

		public bool SaveSettings()
		{
			if (AppUtils.Settings != null)
			{
				AppUtils.Settings[SettingsKey_exchangeDisplayOrder] = ExchangeDisplayOrder;
				AppUtils.Settings[SettingsKey_exerciseTypeDisplayOrder] = ExerciseTypeDisplayOrder;
                // The range is saved with two decimals in the current culture format, so 7.5
                // becomes "7.50", or "7,50" under a German culture. Any further decimals are lost
                // when saving.
                AppUtils.Settings[SettingsKey_RangePercent] = RangePercent.ToString("F2");

                AppUtils.Settings.Save();
			}
			// Returns true even when there was no settings store to write to.
			return true;
		}
		#endregion
	}
}
