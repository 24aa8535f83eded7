/*
 * Toolbar root tool type for buttons; each shorter constructor passes a null instance caption and,
 * unless one is given, ImageId.None to the three-argument base constructor.
 */
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Tools
{
	public class ButtonRootTool : RootTool
	{

		/// <summary>
		/// Standardkonstruktor
		/// </summary>
		public ButtonRootTool(string name, string instanceCaption, ImageId imageId)
			: base(name, instanceCaption, imageId)
		{
		}

		public ButtonRootTool(string name)
			: this(name, null, ImageId.None)
		{
		}

		public ButtonRootTool(string name, ImageId imageId)
			: this(name, null, imageId)
		{
		}

		public ButtonRootTool()
			: this(null, null, ImageId.None)
		{
		}
	}
}
