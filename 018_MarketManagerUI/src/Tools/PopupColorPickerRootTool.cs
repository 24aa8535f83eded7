/*
 * Marks a Tools.xml entry as a popup color picker, which RootToolList turns into a
 * ThemeImagePopupColorPickerTool; it adds nothing to RootTool.
 */
using System.Xml.Serialization;

using MarketManager.Core;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Tools {
	public class PopupColorPickerRootTool : RootTool {
		#region Konstruktoren
		public PopupColorPickerRootTool(string name, string instanceCaption, ImageId imageId)
			: base(name, instanceCaption,imageId) {
		}

		public PopupColorPickerRootTool(string name)
			: this(name, null, ImageId.None) {
		}

		/// <summary>
		/// Parameterless form for XmlSerializer, leaving name and caption null.
		/// </summary>
		public PopupColorPickerRootTool()
			: this(null, null, ImageId.None) {
		}
		#endregion
	}
}
