/*
 * Wraps each Infragistics toolbar tool kind used here (button, state button, text box, combo box,
 * label, popup menu, popup color picker) in a subclass that implements IImageTool and remembers an
 * ImageId given at construction. The id is only stored; the picture arrives later through
 * SetImage. RootToolList's SetToolProperties resolves the id through the active theme and passes
 * the image in. It skips tools whose id is ImageId.None and tools whose display style is
 * image-only on toolbars or text-only in menus. MenuList passes Menu.ImageId to
 * ThemeImagePopupMenuTool but does not call SetImage itself.
 */
using System.Windows.Forms;
using System.Drawing;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinToolbars;

using MarketManager.Ui.Look;

namespace MarketManager.Ui.Tools {
	#region ThemeImageButtonTool, ControlTypeThemeImageButtonTool

	/// <summary>
	/// ButtonTool, dessen Icon einfach über die ImageId gesetzt werden kann.
	/// </summary>
	public class ThemeImageButtonTool : ButtonTool, IImageTool {

		#region Members
		/// <summary>
		/// Protected, unlike the private id fields of the sibling classes, so
		/// ControlTypeThemeImageButtonTool inherits it; it is set once in the constructor and only
		/// read afterwards.
		/// </summary>
		protected ImageId imageId;
		#endregion

		#region ThemeImageButtonTool
		/// <summary>
		/// key becomes the tool's key in the toolbars manager; imageId is kept for a later theme
		/// lookup and loads no image by itself.
		/// </summary>
		public ThemeImageButtonTool(string key, ImageId imageId)
			: base(key) {

			this.imageId = imageId;
		}
		#endregion

		#region Properties

		public ImageId ImageId {
			get { return this.imageId; }
		}
		#endregion

		/// <summary>
		/// Writes only the small appearance of the shared properties, so every instance of this
		/// tool shows the image while large appearances stay untouched; call it after the theme has
		/// turned ImageId into an image.
		/// </summary>
		public void SetImage(Image image) {
			this.SharedProps.AppearancesSmall.Appearance.Image = image;
		}
	}
	#endregion

	#region ControlTypeThemeImageButtonTool

	/// <summary>
	/// Button that also carries the ControlType parsed from its Tools.xml entry; CreateButtonTool
	/// builds every button as this type, with ControlType.Unknown when the entry names none or one
	/// that does not parse.
	/// </summary>
	public class ControlTypeThemeImageButtonTool : ThemeImageButtonTool, IImageTool  {
		private ControlType controlType;
		public ControlTypeThemeImageButtonTool(string key, ControlType controlType, ImageId imageId) : base(key, imageId) {
			this.controlType = controlType;
		}

		public ControlType ControlType {
			get { return this.controlType; }
		}
	}
	#endregion

	#region ThemeImagePopupColorPickerTool

	/// <summary>
	/// Same id-and-SetImage pattern as ThemeImageButtonTool, on a popup color picker;
	/// CreatePopupColorPickerTool is the factory that builds it.
	/// </summary>
	public class ThemeImagePopupColorPickerTool : PopupColorPickerTool, IImageTool {
		#region Members
		private ImageId imageId;
		#endregion

		#region ThemeImagePopupColorPickerTool
		public ThemeImagePopupColorPickerTool(string key, ImageId imageId)
			: base(key) {

			this.imageId = imageId;
		}
		#endregion

		#region Properties

		public ImageId ImageId {
			get { return this.imageId; }
		}
		#endregion

		public void SetImage(Image image) {
			this.SharedProps.AppearancesSmall.Appearance.Image = image;
		}
	}
	#endregion

	#region ThemeImageStateButtonTool

	public class ThemeImageStateButtonTool : StateButtonTool, IImageTool {
		#region Members
		private ImageId imageId;
		#endregion

		#region ThemeImageStateButtonTool
		public ThemeImageStateButtonTool(string key, ImageId imageId)
			: base(key) {

			this.imageId = imageId;
		}
		#endregion

		#region Properties

		public ImageId ImageId {
			get { return this.imageId; }
		}
		#endregion

		public void SetImage(Image image) {
			this.SharedProps.AppearancesSmall.Appearance.Image = image;
		}
	}
	#endregion

	#region ThemeImageTextBoxTool

	public class ThemeImageTextBoxTool : TextBoxTool, IImageTool {
		#region Members
		private ImageId imageId;
		#endregion

		#region ThemeImageTextBoxTool
		public ThemeImageTextBoxTool(string key, ImageId imageId)
			: base(key) {

			this.imageId = imageId;
		}
		#endregion

		#region Properties

		public ImageId ImageId {
			get { return this.imageId; }
		}
		#endregion

		public void SetImage(Image image) {
			this.SharedProps.AppearancesSmall.Appearance.Image = image;
		}
	}
	#endregion

	#region ThemeImageComboBoxTool

	public class ThemeImageComboBoxTool : ComboBoxTool, IImageTool {
		#region Members
		private ImageId imageId;
		#endregion

		#region ThemeImageComboBoxTool
		public ThemeImageComboBoxTool(string key, ImageId imageId)
			: base(key) {

			this.imageId = imageId;
		}
		#endregion

		#region Properties

		public ImageId ImageId {
			get { return this.imageId; }
		}
		#endregion

		public void SetImage(Image image) {
			this.SharedProps.AppearancesSmall.Appearance.Image = image;
		}
	}
	#endregion

	#region ThemeImageLabelTool

	public class ThemeImageLabelTool : LabelTool, IImageTool {
		#region Members
		private ImageId imageId;
		#endregion

		#region ThemeImageLabelTool
		public ThemeImageLabelTool(string key, ImageId imageId)
			: base(key) {

			this.imageId = imageId;
		}
		#endregion

		#region Properties

		public ImageId ImageId {
			get { return this.imageId; }
		}
		#endregion

		public void SetImage(Image image) {
			this.SharedProps.AppearancesSmall.Appearance.Image = image;
		}
	}
	#endregion

	#region ThemeImagePopupMenuTool

	/// <summary>
	/// Popup menu variant, created by MenuList from Menu entries with the menu name as both key and
	/// initial caption.
	/// </summary>
	public class ThemeImagePopupMenuTool : PopupMenuTool, IImageTool {
		#region Members
		private ImageId imageId;
		#endregion

		#region ThemeImagePopupMenuTool
		public ThemeImagePopupMenuTool(string key, ImageId imageId)
			: base(key) {

			this.imageId = imageId;
		}
		#endregion

		#region Properties

		public ImageId ImageId {
			get { return this.imageId; }
		}
		#endregion

		public void SetImage(Image image) {
			this.SharedProps.AppearancesSmall.Appearance.Image = image;
		}
	}
	#endregion
}
