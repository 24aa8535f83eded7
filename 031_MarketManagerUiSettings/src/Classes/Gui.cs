/*
 * Holds general UI options: tab-style docking, alert popup duration and OK confirmation,
 * frame-only window moving, customer news and lazy loading. ReadSettings copies each value from
 * AppUtils.Settings under its key constant, and SaveSettings writes them all back and persists the
 * store. Nothing happens between those calls, because the properties only hold values. Both
 * methods do nothing when AppUtils.Settings is null.
 */
using MarketManager.Core;
using System.Windows.Forms;

namespace MarketManager.Ui.Settings.Classes
{
	public class Gui : ISetting
	{
		/// <summary>
		/// Each private field is paired with the constant below it, which is the key it is stored
		/// under in AppUtils.Settings.
		/// </summary>
		private bool excelLikeDocking;
		private const string excelLikeDockingKey = "ALLOW_DOCK_AS_TAB";

		private int alertPopupShowDuration;
		private const string alertPopupShowDurationKey = "UNE_ALERT_POPUP_SHOW_TIME";

		private bool alertConfirmationOfReceiptWithOK;
		private const string alertConfirmationOfReceiptWithOKKey = "UNE_ALERT_POPUP_WITH_OK";

		private bool showOnlyBorderWhileMovingWindow;
		private const string showOnlyBorderWhileMovingWindowKey = "CB_ONLY_SHOW_WINDOW_FRAME";

		private bool showCustomerNews;
		private const string showCustomerNewsKey = "SHOW_CUSTOMER_NEWS";

		private bool useLazyLoading;
		private const string useLazyLoadingKey = "USE_LAZY_LOADING";
		
		#region Properties...

		public bool ExcelLikeDocking
		{
			get { return excelLikeDocking; }
			set
			{
				// The setters only assign when the value differs and raise no events, so setting a
				// property changes nothing beyond its field.
				if (value != excelLikeDocking)
				{
					excelLikeDocking = value;
				}
			}
		}

		public int AlertPopupShowDuration
		{
			get { return alertPopupShowDuration; }
			set
			{
				if (value != alertPopupShowDuration)
				{
					alertPopupShowDuration = value;
				}
			}
		}

		public bool AlertConfirmationOfReceiptWithOK
		{
			get { return alertConfirmationOfReceiptWithOK; }
			set
			{
				if (value != alertConfirmationOfReceiptWithOK)
				{
					alertConfirmationOfReceiptWithOK = value;
				}
			}
		}

		public bool ShowOnlyFrameWhileMovingWindow
		{
			get { return showOnlyBorderWhileMovingWindow; }
			set
			{
				if (value != showOnlyBorderWhileMovingWindow)
				{
					showOnlyBorderWhileMovingWindow = value;
				}
			}
		}

		public bool ShowCustomerNews
		{
			get { return showCustomerNews; }
			set
			{
				if (value != showCustomerNews)
				{
					showCustomerNews = value;
				}
			}
		}

		public bool UseLazyLoading
		{
			get { return useLazyLoading; }
			// This setter assigns without comparing first, which gives the same result as the
			// guarded setters above.
			set { useLazyLoading = value; }
		}
		#endregion

		#region Ctor...
		public Gui()
		{
		}
		#endregion

		#region ISettings implementation
		public void ReadSettings()
		{
			// With no settings store, every field keeps its C# default (false or 0) rather than
			// the defaults passed below.
			if (AppUtils.Settings != null)
			{
				ExcelLikeDocking = AppUtils.Settings.GetBool(excelLikeDockingKey, false);
				// The popup duration defaults to 5 when the key is missing. The unit is not
				// defined here.
				AlertPopupShowDuration = AppUtils.Settings.GetInt(alertPopupShowDurationKey, 5);
				AlertConfirmationOfReceiptWithOK = AppUtils.Settings.GetBool(alertConfirmationOfReceiptWithOKKey, false);
				ShowOnlyFrameWhileMovingWindow = AppUtils.Settings.GetBool(showOnlyBorderWhileMovingWindowKey, false);
				// Customer news and lazy loading default to on; the other flags default to off.
				ShowCustomerNews = AppUtils.Settings.GetBool(showCustomerNewsKey, true);
				UseLazyLoading = AppUtils.Settings.GetBool(useLazyLoadingKey, true);
			}
		}

		public bool SaveSettings()
		{
			// Returns false only when there is no settings store. Otherwise all six values are
			// written and Save is called before returning true.
			if (AppUtils.Settings != null)
			{
				// Booleans are stored through bool.ToString, as "True" or "False", and the integer
				// as its decimal text.
				AppUtils.Settings[excelLikeDockingKey] = ExcelLikeDocking.ToString();
				AppUtils.Settings[alertPopupShowDurationKey] = AlertPopupShowDuration.ToString();
				AppUtils.Settings[alertConfirmationOfReceiptWithOKKey] = AlertConfirmationOfReceiptWithOK.ToString();
				AppUtils.Settings[showOnlyBorderWhileMovingWindowKey] = ShowOnlyFrameWhileMovingWindow.ToString();
				AppUtils.Settings[showCustomerNewsKey] = ShowCustomerNews.ToString();
				AppUtils.Settings[useLazyLoadingKey] = UseLazyLoading.ToString();
				AppUtils.Settings.Save();
				return true;
			}
			return false;
		}

		#endregion
	}
}
