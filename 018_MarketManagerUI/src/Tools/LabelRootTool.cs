/*
 * Root tool type for labels; each shorter constructor chains to the three-argument one with a null
 * instance caption and, if not supplied, ImageId.None.
 */
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Tools
{
	public class LabelRootTool : RootTool
	{
		/// <summary>
		/// Standardkonstruktor
		/// </summary>
		public LabelRootTool(string name, string instanceCaption, ImageId imageId)
			: base(name, instanceCaption, imageId)
		{
		}

		public LabelRootTool(string name)
			: this(name, null, ImageId.None)
		{
		}

		public LabelRootTool(string name, ImageId imageId)
			: this(name, null, imageId)
		{
		}

		public LabelRootTool()
			: this(null, null, ImageId.None)
		{

		}
	}
}
