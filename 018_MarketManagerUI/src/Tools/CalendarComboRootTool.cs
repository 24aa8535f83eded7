/*
 * Root tool type for calendar combos whose shorter constructors fill in a null caption and
 * ImageId.None before calling the base constructor.
 */
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Tools
{
	public class CalendarComboRootTool : RootTool
	{

		/// <summary>
		/// Standardkonstruktor
		/// </summary>
		public CalendarComboRootTool(string name, string instanceCaption, ImageId imageId)
			: base(name, instanceCaption, imageId)
		{
		}

		public CalendarComboRootTool(string name)
			: this(name, null, ImageId.None)
		{
		}

		public CalendarComboRootTool()
			: this(null, null, ImageId.None)
		{
		}
	}
}
