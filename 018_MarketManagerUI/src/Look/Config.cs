/*
 * Holds the theme values for the configuration area: colours, fonts, two gradients and one flag,
 * each with a setter that goes through the base class Set. It also holds six nested elements that
 * have only getters. The constructor registers the nested elements; field initializers run first,
 * so all six already exist by then. ThemeEditor numbers the properties 0 to 46 in alphabetical
 * order of their names. ThemeValuesSource gives each plain value a source name under
 * ThemeValuesId.All, which is usually the property's own name but is shared where several
 * properties take the same value.
 */
using System.Drawing;

namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Values of the configuration area of windows (dialogs, settings, headers): fonts, colours and the elements below.
	/// </summary>
	public class Config : ThemeElementBase
	{
		internal Config()
		{
			// The six element fields are registered once each, in the order their properties are
			// declared.
			Register(this.button);
			Register(this.chart);
			Register(this.group);
			Register(this.input);
			Register(this.tabControl);
			Register(this.table);
		}

		/// <summary>
		/// ProgressBarBackground, further down, also reads the AlternateBackground source.
		/// </summary>
		[ThemeEditor(0)]
		[ThemeValuesSource(ThemeValuesId.All, "AlternateBackground")]
		public Color AlternateBackground
		{
			get { return this.alternateBackground; }
			set { Set(ref this.alternateBackground, value); }
		}

		[ThemeEditor(1)]
		[ThemeValuesSource(ThemeValuesId.All, "AlternateForeground")]
		public Color AlternateForeground
		{
			get { return this.alternateForeground; }
			set { Set(ref this.alternateForeground, value); }
		}

		/// <summary>
		/// The four fonts (bold, default, enlarged and monospaced) each have a source of their own
		/// name, and all start as ThemeElementBase.emptyFontInfo.
		/// </summary>
		[ThemeEditor(2)]
		[ThemeValuesSource(ThemeValuesId.All, "BoldFont")]
		public FontInfo BoldFont
		{
			get { return this.boldFont; }
			set { Set(ref this.boldFont, value); }
		}

		/// <summary>
		/// Border is the source for five properties: Border, GuidanceLine, SelectionBorder, Shadow
		/// and Splitter.
		/// </summary>
		[ThemeEditor(3)]
		[ThemeValuesSource(ThemeValuesId.All, "Border")]
		public Color Border
		{
			get { return this.border; }
			set { Set(ref this.border, value); }
		}

		/// <summary>
		/// Button, Chart and the other nested elements have no setter and no value source, and no
		/// code in this class replaces the instance created with the object.
		/// </summary>
		[ThemeEditor(4)]
		public Button Button
		{
			get { return this.button; }
		}

		[ThemeEditor(5)]
		public Chart Chart
		{
			get { return this.chart; }
		}

		/// <summary>
		/// Crown, Diamond and Star each have an active and an inactive colour, each with a source
		/// of the matching name.
		/// </summary>
		[ThemeEditor(6)]
		[ThemeValuesSource(ThemeValuesId.All, "CrownValueActive")]
		public Color CrownValueActive
		{
			get { return this.crownValueActive; }
			set { Set(ref this.crownValueActive, value); }
		}

		[ThemeEditor(7)]
		[ThemeValuesSource(ThemeValuesId.All, "CrownValueInactive")]
		public Color CrownValueInactive
		{
			get { return this.crownValueInactive; }
			set { Set(ref this.crownValueInactive, value); }
		}

		[ThemeEditor(8)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultBackground")]
		public Color DefaultBackground
		{
			get { return this.defaultBackground; }
			set { Set(ref this.defaultBackground, value); }
		}

		/// <summary>
		/// This gradient starts as emptyGradient and is sourced from EmptyGradient, whereas
		/// SelectionBackgroundGradient is sourced from Gradient.
		/// </summary>
		[ThemeEditor(9)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient DefaultBackgroundGradient
		{
			get { return this.defaultBackgroundGradient; }
			set { Set(ref this.defaultBackgroundGradient, value); }
		}

		[ThemeEditor(10)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultFont")]
		public FontInfo DefaultFont
		{
			get { return this.defaultFont; }
			set { Set(ref this.defaultFont, value); }
		}

		[ThemeEditor(11)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultForeground")]
		public Color DefaultForeground
		{
			get { return this.defaultForeground; }
			set { Set(ref this.defaultForeground, value); }
		}

		[ThemeEditor(12)]
		[ThemeValuesSource(ThemeValuesId.All, "Delayed")]
		public Color Delayed
		{
			get { return this.delayed; }
			set { Set(ref this.delayed, value); }
		}

		[ThemeEditor(13)]
		[ThemeValuesSource(ThemeValuesId.All, "DiamondValueActive")]
		public Color DiamondValueActive
		{
			get { return this.diamondValueActive; }
			set { Set(ref this.diamondValueActive, value); }
		}

		[ThemeEditor(14)]
		[ThemeValuesSource(ThemeValuesId.All, "DiamondValueInactive")]
		public Color DiamondValueInactive
		{
			get { return this.diamondValueInactive; }
			set { Set(ref this.diamondValueInactive, value); }
		}

		[ThemeEditor(15)]
		[ThemeValuesSource(ThemeValuesId.All, "DisabledBackground")]
		public Color DisabledBackground
		{
			get { return this.disabledBackground; }
			set { Set(ref this.disabledBackground, value); }
		}

		[ThemeEditor(16)]
		[ThemeValuesSource(ThemeValuesId.All, "DisabledForeground")]
		public Color DisabledForeground
		{
			get { return this.disabledForeground; }
			set { Set(ref this.disabledForeground, value); }
		}

		[ThemeEditor(17)]
		[ThemeValuesSource(ThemeValuesId.All, "EnlargedFont")]
		public FontInfo EnlargedFont
		{
			get { return this.enlargedFont; }
			set { Set(ref this.enlargedFont, value); }
		}

		/// <summary>
		/// The error and highlight colours come in background and foreground pairs, each colour
		/// with a source of its own name.
		/// </summary>
		[ThemeEditor(18)]
		[ThemeValuesSource(ThemeValuesId.All, "ErrorBackground")]
		public Color ErrorBackground
		{
			get { return this.errorBackground; }
			set { Set(ref this.errorBackground, value); }
		}

		[ThemeEditor(19)]
		[ThemeValuesSource(ThemeValuesId.All, "ErrorForeground")]
		public Color ErrorForeground
		{
			get { return this.errorForeground; }
			set { Set(ref this.errorForeground, value); }
		}

		/// <summary>
		/// Focus has no source of its own name: it reads SelectionBackground, as do
		/// ProgressBarForeground and SelectionBackground itself.
		/// </summary>
		[ThemeEditor(20)]
		[ThemeValuesSource(ThemeValuesId.All, "SelectionBackground")]
		public Color Focus
		{
			get { return this.focus; }
			set { Set(ref this.focus, value); }
		}

		[ThemeEditor(21)]
		public GroupElement Group
		{
			get { return this.group; }
		}

		[ThemeEditor(22)]
		[ThemeValuesSource(ThemeValuesId.All, "Border")]
		public Color GuidanceLine
		{
			get { return this.guidanceLine; }
			set { Set(ref this.guidanceLine, value); }
		}

		[ThemeEditor(23)]
		[ThemeValuesSource(ThemeValuesId.All, "HighlightBackground")]
		public Color HighlightBackground
		{
			get { return this.highlightBackground; }
			set { Set(ref this.highlightBackground, value); }
		}

		[ThemeEditor(24)]
		[ThemeValuesSource(ThemeValuesId.All, "HighlightForeground")]
		public Color HighlightForeground
		{
			get { return this.highlightForeground; }
			set { Set(ref this.highlightForeground, value); }
		}

		[ThemeEditor(25)]
		public InputElement Input
		{
			get { return this.input; }
		}

		[ThemeEditor(26)]
		[ThemeValuesSource(ThemeValuesId.All, "Link")]
		public Color Link
		{
			get { return this.link; }
			set { Set(ref this.link, value); }
		}

		[ThemeEditor(27)]
		[ThemeValuesSource(ThemeValuesId.All, "MonospacedFont")]
		public FontInfo MonospacedFont
		{
			get { return this.monospacedFont; }
			set { Set(ref this.monospacedFont, value); }
		}

		/// <summary>
		/// Negative, neutral and positive values each have a primary and a secondary colour, giving
		/// six properties with six distinct sources.
		/// </summary>
		[ThemeEditor(28)]
		[ThemeValuesSource(ThemeValuesId.All, "NegativeValuePrimary")]
		public Color NegativeValuePrimary
		{
			get { return this.negativeValuePrimary; }
			set { Set(ref this.negativeValuePrimary, value); }
		}

		[ThemeEditor(29)]
		[ThemeValuesSource(ThemeValuesId.All, "NegativeValueSecondary")]
		public Color NegativeValueSecondary
		{
			get { return this.negativeValueSecondary; }
			set { Set(ref this.negativeValueSecondary, value); }
		}

		[ThemeEditor(30)]
		[ThemeValuesSource(ThemeValuesId.All, "NeutralValuePrimary")]
		public Color NeutralValuePrimary
		{
			get { return this.neutralValuePrimary; }
			set { Set(ref this.neutralValuePrimary, value); }
		}

		[ThemeEditor(31)]
		[ThemeValuesSource(ThemeValuesId.All, "NeutralValueSecondary")]
		public Color NeutralValueSecondary
		{
			get { return this.neutralValueSecondary; }
			set { Set(ref this.neutralValueSecondary, value); }
		}

		[ThemeEditor(32)]
		[ThemeValuesSource(ThemeValuesId.All, "PositiveValuePrimary")]
		public Color PositiveValuePrimary
		{
			get { return this.positiveValuePrimary; }
			set { Set(ref this.positiveValuePrimary, value); }
		}

		[ThemeEditor(33)]
		[ThemeValuesSource(ThemeValuesId.All, "PositiveValueSecondary")]
		public Color PositiveValueSecondary
		{
			get { return this.positiveValueSecondary; }
			set { Set(ref this.positiveValueSecondary, value); }
		}

		/// <summary>
		/// The progress bar colours reuse the AlternateBackground and SelectionBackground sources
		/// instead of having their own.
		/// </summary>
		[ThemeEditor(34)]
		[ThemeValuesSource(ThemeValuesId.All, "AlternateBackground")]
		public Color ProgressBarBackground
		{
			get { return this.progressBarBackground; }
			set { Set(ref this.progressBarBackground, value); }
		}

		[ThemeEditor(35)]
		[ThemeValuesSource(ThemeValuesId.All, "SelectionBackground")]
		public Color ProgressBarForeground
		{
			get { return this.progressBarForeground; }
			set { Set(ref this.progressBarForeground, value); }
		}

		/// <summary>
		/// The selection background and foreground read sources of their own names, while the
		/// selection gradient comes separately from Gradient.
		/// </summary>
		[ThemeEditor(36)]
		[ThemeValuesSource(ThemeValuesId.All, "SelectionBackground")]
		public Color SelectionBackground
		{
			get { return this.selectionBackground; }
			set { Set(ref this.selectionBackground, value); }
		}

		[ThemeEditor(37)]
		[ThemeValuesSource(ThemeValuesId.All, "Gradient")]
		public Gradient SelectionBackgroundGradient
		{
			get { return this.selectionBackgroundGradient; }
			set { Set(ref this.selectionBackgroundGradient, value); }
		}

		/// <summary>
		/// SelectionBorder reads the Border source, not one of the selection sources.
		/// </summary>
		[ThemeEditor(38)]
		[ThemeValuesSource(ThemeValuesId.All, "Border")]
		public Color SelectionBorder
		{
			get { return this.selectionBorder; }
			set { Set(ref this.selectionBorder, value); }
		}

		[ThemeEditor(39)]
		[ThemeValuesSource(ThemeValuesId.All, "SelectionForeground")]
		public Color SelectionForeground
		{
			get { return this.selectionForeground; }
			set { Set(ref this.selectionForeground, value); }
		}

		[ThemeEditor(40)]
		[ThemeValuesSource(ThemeValuesId.All, "Border")]
		public Color Shadow
		{
			get { return this.shadow; }
			set { Set(ref this.shadow, value); }
		}

		/// <summary>
		/// This is the only boolean: its source is named False, and its field starts as
		/// ThemeElementBase.emptyBool.
		/// </summary>
		[ThemeEditor(41)]
		[ThemeValuesSource(ThemeValuesId.All, "False")]
		public bool ShowMenuShadow
		{
			get { return this.showMenuShadow; }
			set { Set(ref this.showMenuShadow, value); }
		}

		/// <summary>
		/// As in the application frame, Splitter shares the Border source with GuidanceLine.
		/// </summary>
		[ThemeEditor(42)]
		[ThemeValuesSource(ThemeValuesId.All, "Border")]
		public Color Splitter
		{
			get { return this.splitter; }
			set { Set(ref this.splitter, value); }
		}

		[ThemeEditor(43)]
		[ThemeValuesSource(ThemeValuesId.All, "StarValueActive")]
		public Color StarValueActive
		{
			get { return this.starValueActive; }
			set { Set(ref this.starValueActive, value); }
		}

		[ThemeEditor(44)]
		[ThemeValuesSource(ThemeValuesId.All, "StarValueInactive")]
		public Color StarValueInactive
		{
			get { return this.starValueInactive; }
			set { Set(ref this.starValueInactive, value); }
		}

		[ThemeEditor(45)]
		public TabControlElement TabControl
		{
			get { return this.tabControl; }
		}

		[ThemeEditor(46)]
		public TableElement Table
		{
			get { return this.table; }
		}

		/// <summary>
		/// Every colour field, the foreground ones included, starts as
		/// ThemeElementBase.emptyBackground; fonts start as emptyFontInfo, gradients as
		/// emptyGradient and the flag as emptyBool.
		/// </summary>
		Color alternateBackground = ThemeElementBase.emptyBackground;
		Color alternateForeground = ThemeElementBase.emptyBackground;
		FontInfo boldFont = ThemeElementBase.emptyFontInfo;
		Color border = ThemeElementBase.emptyBackground;
		/// <summary>
		/// The nested elements are created along with the object, which lets the constructor
		/// register them.
		/// </summary>
		Button button = new Button();
		Chart chart = new Chart();
		Color crownValueActive = ThemeElementBase.emptyBackground;
		Color crownValueInactive = ThemeElementBase.emptyBackground;
		Color defaultBackground = ThemeElementBase.emptyBackground;
		Gradient defaultBackgroundGradient = ThemeElementBase.emptyGradient;
		FontInfo defaultFont = ThemeElementBase.emptyFontInfo;
		Color defaultForeground = ThemeElementBase.emptyBackground;
		Color delayed = ThemeElementBase.emptyBackground;
		Color diamondValueActive = ThemeElementBase.emptyBackground;
		Color diamondValueInactive = ThemeElementBase.emptyBackground;
		Color disabledBackground = ThemeElementBase.emptyBackground;
		Color disabledForeground = ThemeElementBase.emptyBackground;
		FontInfo enlargedFont = ThemeElementBase.emptyFontInfo;
		Color errorBackground = ThemeElementBase.emptyBackground;
		Color errorForeground = ThemeElementBase.emptyBackground;
		Color focus = ThemeElementBase.emptyBackground;
		GroupElement group = new GroupElement();
		Color guidanceLine = ThemeElementBase.emptyBackground;
		Color highlightBackground = ThemeElementBase.emptyBackground;
		Color highlightForeground = ThemeElementBase.emptyBackground;
		InputElement input = new InputElement();
		Color link = ThemeElementBase.emptyBackground;
		FontInfo monospacedFont = ThemeElementBase.emptyFontInfo;
		Color negativeValuePrimary = ThemeElementBase.emptyBackground;
		Color negativeValueSecondary = ThemeElementBase.emptyBackground;
		Color neutralValuePrimary = ThemeElementBase.emptyBackground;
		Color neutralValueSecondary = ThemeElementBase.emptyBackground;
		Color positiveValuePrimary = ThemeElementBase.emptyBackground;
		Color positiveValueSecondary = ThemeElementBase.emptyBackground;
		Color progressBarBackground = ThemeElementBase.emptyBackground;
		Color progressBarForeground = ThemeElementBase.emptyBackground;
		Color selectionBackground = ThemeElementBase.emptyBackground;
		Gradient selectionBackgroundGradient = ThemeElementBase.emptyGradient;
		Color selectionBorder = ThemeElementBase.emptyBackground;
		Color selectionForeground = ThemeElementBase.emptyBackground;
		Color shadow = ThemeElementBase.emptyBackground;
		bool showMenuShadow = ThemeElementBase.emptyBool;
		Color splitter = ThemeElementBase.emptyBackground;
		Color starValueActive = ThemeElementBase.emptyBackground;
		Color starValueInactive = ThemeElementBase.emptyBackground;
		TabControlElement tabControl = new TabControlElement();
		TableElement table = new TableElement();
	}
}
