/*
 * Holds the extended page search flag and keeps it under "PAGE_SEARCH_EXTENDED" in
 * AppUtils.Settings.
 */
using MarketManager.Core;

namespace MarketManager.Ui.Settings.Classes
{
	public class Pages : ISetting
	{
		private bool extendedPageSearch = false;

		public bool ExtendetPageSearch
		{
			get { return extendedPageSearch; }
			set { extendedPageSearch = value; }
		}

		public Pages()
		{}
		public Pages(bool extendedPageSearch)
		{
			this.extendedPageSearch = extendedPageSearch;
		}

		#region ISettings implementation

		public void ReadSettings()
		{
			if (AppUtils.Settings != null)
			{
				extendedPageSearch = AppUtils.Settings.GetBool("PAGE_SEARCH_EXTENDED", false);
			}
		}

		public bool SaveSettings()
		{
			if (AppUtils.Settings != null)
			{
				// The key is removed and then added again, and the value is passed as a bool
				// instead of text. Returns false only when there is no store.
				AppUtils.Settings.Remove("PAGE_SEARCH_EXTENDED");
				AppUtils.Settings.Add("PAGE_SEARCH_EXTENDED", extendedPageSearch);
				AppUtils.Settings.Save();
			}
			else
			{
				return false;
			}
			return true;
		}

		#endregion
	}
}
