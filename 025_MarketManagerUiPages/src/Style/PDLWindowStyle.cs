using System;
using MarketManager.Ui.Style;

namespace MarketManager.Ui.Pages.Style
{
	/// <summary>
	/// Display style of a page window, stored with its PDLWindowElement. The page colours and
	/// fonts come from the page's content appearance, so the style holds no values of its own.
	/// </summary>
	[Serializable]
	public class PDLWindowStyle : StyleBase
	{
	}
}
