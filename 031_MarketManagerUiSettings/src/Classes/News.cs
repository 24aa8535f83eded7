/*
 * Holds three news search values and moves them between its fields and AppUtils.Settings. Saving
 * also persists the store.
 */
using MarketManager.Core;

namespace MarketManager.Ui.Settings.Classes
{
    public class News : ISetting
	{
		private int newsExtendedSearchCount = 0;
		private int emptySearchStartDayOffset = 0;
		private int newsTimeInHours = 0;

		#region Properties...

		public int NewsExtendedSearchCount
		{
			get { return newsExtendedSearchCount; }
			set { newsExtendedSearchCount = value; }
		}
		public int EmptySearchStartDayOffset
		{
			get { return emptySearchStartDayOffset; }
			set { emptySearchStartDayOffset = value; }
		}
		public int NewsTimeInHours
		{
			get { return newsTimeInHours; }
			set { newsTimeInHours = value; }
		}
		#endregion

		#region Ctor...

		public News()
		{
		}
		#endregion

		#region ISettings implementation
		public void ReadSettings()
		{
			if (AppUtils.Settings != null)
			{
				// The defaults are 30 for the extended search count, 14 for the empty-search
				// start-day offset and 2 for the news time in hours. Without a settings store, all
				// three remain 0.
				newsExtendedSearchCount = AppUtils.Settings.GetInt("NEWS_EXTENDED_SEARCH_COUNT", 30);
				emptySearchStartDayOffset = AppUtils.Settings.GetInt("NEWS_EMPTY_SEARCH_STARTDAY_OFFSET", 14);
				newsTimeInHours = AppUtils.Settings.GetInt("NEWS_TIME_IN_HOURS", 2);
			}
		}

		public bool SaveSettings()
		{
			if (AppUtils.Settings != null)
			{
				AppUtils.Settings["NEWS_EXTENDED_SEARCH_COUNT"] = NewsExtendedSearchCount.ToString();
				AppUtils.Settings["NEWS_EMPTY_SEARCH_STARTDAY_OFFSET"] = emptySearchStartDayOffset.ToString();
				AppUtils.Settings["NEWS_TIME_IN_HOURS"] = newsTimeInHours.ToString();
				AppUtils.Settings.Save();
			}
			// Returns true even when there was no settings store to write to.
			return true;
		}


		#endregion
	}
}
