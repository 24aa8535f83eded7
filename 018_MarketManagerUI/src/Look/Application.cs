/*
 * Holds the theme values of the application frame. Plain values, such as colours and a font, each
 * have a setter that goes through the base class Set. Nested elements for dialogs, dock forms,
 * bars and tool tips have only getters. The constructor passes each nested element to Register;
 * field initializers run before the constructor body, so none of them is null at that point.
 * ThemeEditor numbers the properties 0 to 21 in alphabetical order, and ThemeValuesSource names a
 * source value under ThemeValuesId.All for each plain value.
 */
using System.Drawing;

namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Values of the application frame: dialogs and dock forms, tool bars, tool tips, scroll bars and the colours of the image sets.
	/// </summary>
	public class Application : ThemeElementBase
	{
		internal Application()
		{
			// Each of the eight element fields is registered once, in alphabetical order. The four
			// FormFrame fields are distinct instances, so the default and selection frames, and
			// the dialog and dock form frames, are set separately.
			Register(this.defaultDialog);
			Register(this.defaultDockForm);
			Register(this.navigationBar);
			Register(this.scrollBar);
			Register(this.selectionDialog);
			Register(this.selectionDockForm);
			Register(this.toolBar);
			Register(this.toolTip);
		}

		[ThemeEditor(0)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultBackground")]
		public Color DefaultBackground
		{
			get { return this.defaultBackground; }
			set { Set(ref this.defaultBackground, value); }
		}

		[ThemeEditor(1)]
		public FormFrame DefaultDialog
		{
			get { return this.defaultDialog; }
		}

		[ThemeEditor(2)]
		public FormFrame DefaultDockForm
		{
			get { return this.defaultDockForm; }
		}

		[ThemeEditor(3)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultFont")]
		public FontInfo DefaultFont
		{
			get { return this.defaultFont; }
			set { Set(ref this.defaultFont, value); }
		}

		[ThemeEditor(4)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultForeground")]
		public Color DefaultForeground
		{
			get { return this.defaultForeground; }
			set { Set(ref this.defaultForeground, value); }
		}

		[ThemeEditor(5)]
		[ThemeValuesSource(ThemeValuesId.All, "DisabledBackground")]
		public Color DisabledBackground
		{
			get { return this.disabledBackground; }
			set { Set(ref this.disabledBackground, value); }
		}

		[ThemeEditor(6)]
		[ThemeValuesSource(ThemeValuesId.All, "DisabledForeground")]
		public Color DisabledForeground
		{
			get { return this.disabledForeground; }
			set { Set(ref this.disabledForeground, value); }
		}

		/// <summary>
		/// Focus has no source of its own name; it reads the SelectionBackground source.
		/// </summary>
		[ThemeEditor(7)]
		[ThemeValuesSource(ThemeValuesId.All, "SelectionBackground")]
		public Color Focus
		{
			get { return this.focus; }
			set { Set(ref this.focus, value); }
		}

		/// <summary>
		/// GuidanceLine and Splitter both take their value from the Border source.
		/// </summary>
		[ThemeEditor(8)]
		[ThemeValuesSource(ThemeValuesId.All, "Border")]
		public Color GuidanceLine
		{
			get { return this.guidanceLine; }
			set { Set(ref this.guidanceLine, value); }
		}

		[ThemeEditor(9)]
		[ThemeValuesSource(ThemeValuesId.All, "Image")]
		public Color ImageMain
		{
			get { return this.imageMain; }
			set { Set(ref this.imageMain, value); }
		}

		/// <summary>
		/// The disabled image colour reuses the DisabledForeground source. The image text colours
		/// below reuse the default and disabled background and foreground sources.
		/// </summary>
		[ThemeEditor(10)]
		[ThemeValuesSource(ThemeValuesId.All, "DisabledForeground")]
		public Color ImageMainDisabled
		{
			get { return this.imageMainDisabled; }
			set { Set(ref this.imageMainDisabled, value); }
		}

		[ThemeEditor(11)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultBackground")]
		public Color ImageTextBackground
		{
			get { return this.imageTextBackground; }
			set { Set(ref this.imageTextBackground, value); }
		}

		[ThemeEditor(12)]
		[ThemeValuesSource(ThemeValuesId.All, "DisabledBackground")]
		public Color ImageTextBackgroundDisabled
		{
			get { return this.imageTextBackgroundDisabled; }
			set { Set(ref this.imageTextBackgroundDisabled, value); }
		}

		[ThemeEditor(13)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultForeground")]
		public Color ImageTextForeground
		{
			get { return this.imageTextForeground; }
			set { Set(ref this.imageTextForeground, value); }
		}

		[ThemeEditor(14)]
		[ThemeValuesSource(ThemeValuesId.All, "DisabledForeground")]
		public Color ImageTextForegroundDisabled
		{
			get { return this.imageTextForegroundDisabled; }
			set { Set(ref this.imageTextForegroundDisabled, value); }
		}

		/// <summary>
		/// Nested elements have neither a setter nor a value source; their values are held in their
		/// own properties, and no code in this class replaces the instance.
		/// </summary>
		[ThemeEditor(15)]
		public NavigationBarElement NavigationBar
		{
			get { return this.navigationBar; }
		}

		[ThemeEditor(16)]
		public ScrollBarElement ScrollBar
		{
			get { return this.scrollBar; }
		}

		[ThemeEditor(17)]
		public FormFrame SelectionDialog
		{
			get { return this.selectionDialog; }
		}

		[ThemeEditor(18)]
		public FormFrame SelectionDockForm
		{
			get { return this.selectionDockForm; }
		}

		[ThemeEditor(19)]
		[ThemeValuesSource(ThemeValuesId.All, "Border")]
		public Color Splitter
		{
			get { return this.splitter; }
			set { Set(ref this.splitter, value); }
		}

		[ThemeEditor(20)]
		public ToolBarElement ToolBar
		{
			get { return this.toolBar; }
		}

		[ThemeEditor(21)]
		public ToolTipElement ToolTip
		{
			get { return this.toolTip; }
		}

		/// <summary>
		/// Every colour field, the foreground ones included, starts as
		/// ThemeElementBase.emptyBackground, and the font starts as emptyFontInfo.
		/// </summary>
		Color defaultBackground = ThemeElementBase.emptyBackground;
		FormFrame defaultDialog = new FormFrame();
		FormFrame defaultDockForm = new FormFrame();
		FontInfo defaultFont = ThemeElementBase.emptyFontInfo;
		Color defaultForeground = ThemeElementBase.emptyBackground;
		Color disabledBackground = ThemeElementBase.emptyBackground;
		Color disabledForeground = ThemeElementBase.emptyBackground;
		Color focus = ThemeElementBase.emptyBackground;
		Color guidanceLine = ThemeElementBase.emptyBackground;
		Color imageMain = ThemeElementBase.emptyBackground;
		Color imageMainDisabled = ThemeElementBase.emptyBackground;
		Color imageTextBackground = ThemeElementBase.emptyBackground;
		Color imageTextBackgroundDisabled = ThemeElementBase.emptyBackground;
		Color imageTextForeground = ThemeElementBase.emptyBackground;
		Color imageTextForegroundDisabled = ThemeElementBase.emptyBackground;
		NavigationBarElement navigationBar = new NavigationBarElement();
		ScrollBarElement scrollBar = new ScrollBarElement();
		FormFrame selectionDialog = new FormFrame();
		FormFrame selectionDockForm = new FormFrame();
		Color splitter = ThemeElementBase.emptyBackground;
		ToolBarElement toolBar = new ToolBarElement();
		ToolTipElement toolTip = new ToolTipElement();
	}
}
