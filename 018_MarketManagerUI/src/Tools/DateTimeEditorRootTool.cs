/*
 * Root tool type for date-time editors; the name-only and parameterless constructors pass a null
 * caption and ImageId.None to the base constructor.
 */
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Tools
{
	public class DateTimeEditorRootTool : RootTool
	{

		/// <summary>
		/// Standardkonstruktor
		/// </summary>
		public DateTimeEditorRootTool(string name, string instanceCaption, ImageId imageId)
			: base(name, instanceCaption, imageId)
		{
		}

		public DateTimeEditorRootTool(string name)
			: this(name, null, ImageId.None)
		{
		}

		public DateTimeEditorRootTool()
			: this(null, null, ImageId.None)
		{
		}
	}
}
