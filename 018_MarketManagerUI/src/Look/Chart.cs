/*
 * Holds a chart's theme values. These cover three fonts, and four integer widths: the default,
 * drawing tools, series lines and series points. They also cover colors and gradients for the
 * chart body, series area, legend, tooltip, selection, and positive, neutral and negative values.
 * Ten numbered series colors come with ten matching gradients, followed by border, grid and scroll
 * bar colors. As in the other look elements, each property is a field read by its getter and
 * written through ThemeElementBase's Set by reference. The ThemeEditor indexes run from 0 through
 * 53 in declaration order. Each property has exactly one ThemeValuesSource attribute with
 * ThemeValuesId.All and one name.
 */
using System.Drawing;

namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Values for chart appearance.
	/// </summary>
	public class Chart : ThemeElementBase
	{
		/// <summary>
		/// The constructor is internal, so only this assembly creates Chart instances. The field
		/// initializers, which run before this empty body, give every property its starting value.
		/// </summary>
		internal Chart()
		{
		}

		[ThemeEditor(0)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultFont")]
		public FontInfo DefaultFont
		{
			get
			{
				// Like every getter in this class, this one returns the field as stored, with
				// nothing computed or looked up on read.
				return this.defaultFont;
			}
			set
			{
				// Writes pass the field by reference to ThemeElementBase's Set instead of
				// assigning it directly. All fifty-four properties share this setter path.
				Set(ref this.defaultFont, value);
			}
		}

		/// <summary>
		/// LegendFont and DrawingToolFont name the same DefaultFont source as DefaultFont, but each
		/// keeps its own field, so setting one leaves the other two unchanged.
		/// </summary>
		[ThemeEditor(1)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultFont")]
		public FontInfo LegendFont
		{
			get
			{
				return this.legendFont;
			}
			set
			{
				Set(ref this.legendFont, value);
			}
		}

		[ThemeEditor(2)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultFont")]
		public FontInfo DrawingToolFont
		{
			get
			{
				return this.drawingToolFont;
			}
			set
			{
				Set(ref this.drawingToolFont, value);
			}
		}

		/// <summary>
		/// DefaultWidth is an int whose field starts at emptyInt, and its source name matches the
		/// property name.
		/// </summary>
		[ThemeEditor(3)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultWidth")]
		public int DefaultWidth
		{
			get
			{
				return this.defaultWidth;
			}
			set
			{
				Set(ref this.defaultWidth, value);
			}
		}

		/// <summary>
		/// Background and SeriesAreaDefaultBackground both name DefaultBackground, but they are
		/// stored separately, so the chart body and the series area can be themed apart.
		/// </summary>
		[ThemeEditor(4)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultBackground")]
		public Color Background
		{
			get
			{
				return this.background;
			}
			set
			{
				Set(ref this.background, value);
			}
		}

		[ThemeEditor(5)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient BackgroundGradient
		{
			get
			{
				return this.backgroundGradient;
			}
			set
			{
				Set(ref this.backgroundGradient, value);
			}
		}

		[ThemeEditor(6)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultForeground")]
		public Color Foreground
		{
			get
			{
				return this.foreground;
			}
			set
			{
				Set(ref this.foreground, value);
			}
		}

		[ThemeEditor(7)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultBackground")]
		public Color SeriesAreaDefaultBackground
		{
			get
			{
				return this.seriesAreaDefaultBackground;
			}
			set
			{
				Set(ref this.seriesAreaDefaultBackground, value);
			}
		}

		[ThemeEditor(8)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient SeriesAreaDefaultBackgroundGradient
		{
			get
			{
				return this.seriesAreaDefaultBackgroundGradient;
			}
			set
			{
				Set(ref this.seriesAreaDefaultBackgroundGradient, value);
			}
		}

		[ThemeEditor(9)]
		[ThemeValuesSource(ThemeValuesId.All, "AlternateBackground")]
		public Color SeriesAreaAlternateBackground
		{
			get
			{
				return this.seriesAreaAlternateBackground;
			}
			set
			{
				Set(ref this.seriesAreaAlternateBackground, value);
			}
		}

		/// <summary>
		/// SeriesAreaHasBackground is the only bool in this class. Its source is the name "False",
		/// and its field starts at emptyBool.
		/// </summary>
		[ThemeEditor(10)]
		[ThemeValuesSource(ThemeValuesId.All, "False")]
		public bool SeriesAreaHasBackground
		{
			get
			{
				return this.seriesAreaHasBackground;
			}
			set
			{
				Set(ref this.seriesAreaHasBackground, value);
			}
		}

		[ThemeEditor(11)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultForeground")]
		public Color SeriesAreaForeground
		{
			get
			{
				return this.seriesAreaForeground;
			}
			set
			{
				Set(ref this.seriesAreaForeground, value);
			}
		}

		[ThemeEditor(12)]
		[ThemeValuesSource(ThemeValuesId.All, "AlternateBackground")]
		public Color LegendBackground
		{
			get
			{
				return this.legendBackground;
			}
			set
			{
				Set(ref this.legendBackground, value);
			}
		}

		[ThemeEditor(13)]
		[ThemeValuesSource(ThemeValuesId.All, "AlternateForeground")]
		public Color LegendForeground
		{
			get
			{
				return this.legendForeground;
			}
			set
			{
				Set(ref this.legendForeground, value);
			}
		}

		/// <summary>
		/// Selection names ChartSelection, yet its field starts from emptyBackground like the other
		/// background-style colors.
		/// </summary>
		[ThemeEditor(14)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartSelection")]
		public Color Selection
		{
			get
			{
				return this.selection;
			}
			set
			{
				Set(ref this.selection, value);
			}
		}

		/// <summary>
		/// The tooltip pair names HighlightBackground and HighlightForeground. Their fields start
		/// from emptyBackground and emptyForeground respectively.
		/// </summary>
		[ThemeEditor(15)]
		[ThemeValuesSource(ThemeValuesId.All, "HighlightBackground")]
		public Color ToolTipBackground
		{
			get
			{
				return this.toolTipBackground;
			}
			set
			{
				Set(ref this.toolTipBackground, value);
			}
		}

		[ThemeEditor(16)]
		[ThemeValuesSource(ThemeValuesId.All, "HighlightForeground")]
		public Color ToolTipForeground
		{
			get
			{
				return this.toolTipForeground;
			}
			set
			{
				Set(ref this.toolTipForeground, value);
			}
		}

		/// <summary>
		/// DrawingToolWidth is one of four int properties, along with DefaultWidth, SeriesLineWidth
		/// and SeriesPointWidth, and all four start at emptyInt.
		/// </summary>
		[ThemeEditor(17)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartDrawingToolWidth")]
		public int DrawingToolWidth
		{
			get
			{
				return this.drawingToolWidth;
			}
			set
			{
				Set(ref this.drawingToolWidth, value);
			}
		}

		/// <summary>
		/// The two drawing tool colors are separate numbered properties, not a collection. Each
		/// names ChartDrawingToolColor_N, where N matches its own suffix.
		/// </summary>
		[ThemeEditor(18)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartDrawingToolColor_0")]
		public Color DrawingToolColor_0
		{
			get
			{
				return this.drawingToolColor_0;
			}
			set
			{
				Set(ref this.drawingToolColor_0, value);
			}
		}

		[ThemeEditor(19)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartDrawingToolColor_1")]
		public Color DrawingToolColor_1
		{
			get
			{
				return this.drawingToolColor_1;
			}
			set
			{
				Set(ref this.drawingToolColor_1, value);
			}
		}

		/// <summary>
		/// Positive, neutral and negative values each get a background, gradient and foreground, in
		/// that order, at indexes 20 through 28. Each gradient names EmptyGradient.
		/// </summary>
		[ThemeEditor(20)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartPositiveValueBackground")]
		public Color PositiveValueBackground
		{
			get
			{
				return this.positiveValueBackground;
			}
			set
			{
				Set(ref this.positiveValueBackground, value);
			}
		}

		[ThemeEditor(21)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient PositiveValueBackgroundGradient
		{
			get
			{
				return this.positiveValueBackgroundGradient;
			}
			set
			{
				Set(ref this.positiveValueBackgroundGradient, value);
			}
		}

		[ThemeEditor(22)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartPositiveValueForeground")]
		public Color PositiveValueForeground
		{
			get
			{
				return this.positiveValueForeground;
			}
			set
			{
				Set(ref this.positiveValueForeground, value);
			}
		}

		[ThemeEditor(23)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartNeutralValueBackground")]
		public Color NeutralValueBackground
		{
			get
			{
				return this.neutralValueBackground;
			}
			set
			{
				Set(ref this.neutralValueBackground, value);
			}
		}

		[ThemeEditor(24)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient NeutralValueBackgroundGradient
		{
			get
			{
				return this.neutralValueBackgroundGradient;
			}
			set
			{
				Set(ref this.neutralValueBackgroundGradient, value);
			}
		}

		[ThemeEditor(25)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartNeutralValueForeground")]
		public Color NeutralValueForeground
		{
			get
			{
				return this.neutralValueForeground;
			}
			set
			{
				Set(ref this.neutralValueForeground, value);
			}
		}

		[ThemeEditor(26)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartNegativeValueBackground")]
		public Color NegativeValueBackground
		{
			get
			{
				return this.negativeValueBackground;
			}
			set
			{
				Set(ref this.negativeValueBackground, value);
			}
		}

		[ThemeEditor(27)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient NegativeValueBackgroundGradient
		{
			get
			{
				return this.negativeValueBackgroundGradient;
			}
			set
			{
				Set(ref this.negativeValueBackgroundGradient, value);
			}
		}

		[ThemeEditor(28)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartNegativeValueForeground")]
		public Color NegativeValueForeground
		{
			get
			{
				return this.negativeValueForeground;
			}
			set
			{
				Set(ref this.negativeValueForeground, value);
			}
		}

		/// <summary>
		/// SeriesLineWidth and SeriesPointWidth name ChartSeriesLineWidth and ChartSeriesPointWidth
		/// and sit at indexes 29 and 30, just before the series colors.
		/// </summary>
		[ThemeEditor(29)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartSeriesLineWidth")]
		public int SeriesLineWidth
		{
			get
			{
				return this.seriesLineWidth;
			}
			set
			{
				Set(ref this.seriesLineWidth, value);
			}
		}

		[ThemeEditor(30)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartSeriesPointWidth")]
		public int SeriesPointWidth
		{
			get
			{
				return this.seriesPointWidth;
			}
			set
			{
				Set(ref this.seriesPointWidth, value);
			}
		}

		/// <summary>
		/// The series colors are ten separate properties at indexes 31 through 40, and each names
		/// ChartSeriesColor_N with N equal to its suffix. For example, SeriesColor_3 sits at index
		/// 34 and names ChartSeriesColor_3.
		/// </summary>
		[ThemeEditor(31)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartSeriesColor_0")]
		public Color SeriesColor_0
		{
			get
			{
				return this.seriesColor_0;
			}
			set
			{
				Set(ref this.seriesColor_0, value);
			}
		}

		[ThemeEditor(32)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartSeriesColor_1")]
		public Color SeriesColor_1
		{
			get
			{
				return this.seriesColor_1;
			}
			set
			{
				Set(ref this.seriesColor_1, value);
			}
		}

		[ThemeEditor(33)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartSeriesColor_2")]
		public Color SeriesColor_2
		{
			get
			{
				return this.seriesColor_2;
			}
			set
			{
				Set(ref this.seriesColor_2, value);
			}
		}

		[ThemeEditor(34)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartSeriesColor_3")]
		public Color SeriesColor_3
		{
			get
			{
				return this.seriesColor_3;
			}
			set
			{
				Set(ref this.seriesColor_3, value);
			}
		}

		[ThemeEditor(35)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartSeriesColor_4")]
		public Color SeriesColor_4
		{
			get
			{
				return this.seriesColor_4;
			}
			set
			{
				Set(ref this.seriesColor_4, value);
			}
		}

		[ThemeEditor(36)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartSeriesColor_5")]
		public Color SeriesColor_5
		{
			get
			{
				return this.seriesColor_5;
			}
			set
			{
				Set(ref this.seriesColor_5, value);
			}
		}

		[ThemeEditor(37)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartSeriesColor_6")]
		public Color SeriesColor_6
		{
			get
			{
				return this.seriesColor_6;
			}
			set
			{
				Set(ref this.seriesColor_6, value);
			}
		}

		[ThemeEditor(38)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartSeriesColor_7")]
		public Color SeriesColor_7
		{
			get
			{
				return this.seriesColor_7;
			}
			set
			{
				Set(ref this.seriesColor_7, value);
			}
		}

		[ThemeEditor(39)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartSeriesColor_8")]
		public Color SeriesColor_8
		{
			get
			{
				return this.seriesColor_8;
			}
			set
			{
				Set(ref this.seriesColor_8, value);
			}
		}

		[ThemeEditor(40)]
		[ThemeValuesSource(ThemeValuesId.All, "ChartSeriesColor_9")]
		public Color SeriesColor_9
		{
			get
			{
				return this.seriesColor_9;
			}
			set
			{
				Set(ref this.seriesColor_9, value);
			}
		}

		/// <summary>
		/// The series gradients follow at indexes 41 through 50. Unlike the series colors, all ten
		/// name the same EmptyGradient source rather than a numbered one.
		/// </summary>
		[ThemeEditor(41)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient SeriesGradient_0
		{
			get
			{
				return this.seriesGradient_0;
			}
			set
			{
				Set(ref this.seriesGradient_0, value);
			}
		}

		[ThemeEditor(42)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient SeriesGradient_1
		{
			get
			{
				return this.seriesGradient_1;
			}
			set
			{
				Set(ref this.seriesGradient_1, value);
			}
		}

		[ThemeEditor(43)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient SeriesGradient_2
		{
			get
			{
				return this.seriesGradient_2;
			}
			set
			{
				Set(ref this.seriesGradient_2, value);
			}
		}

		[ThemeEditor(44)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient SeriesGradient_3
		{
			get
			{
				return this.seriesGradient_3;
			}
			set
			{
				Set(ref this.seriesGradient_3, value);
			}
		}

		[ThemeEditor(45)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient SeriesGradient_4
		{
			get
			{
				return this.seriesGradient_4;
			}
			set
			{
				Set(ref this.seriesGradient_4, value);
			}
		}

		[ThemeEditor(46)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient SeriesGradient_5
		{
			get
			{
				return this.seriesGradient_5;
			}
			set
			{
				Set(ref this.seriesGradient_5, value);
			}
		}

		[ThemeEditor(47)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient SeriesGradient_6
		{
			get
			{
				return this.seriesGradient_6;
			}
			set
			{
				Set(ref this.seriesGradient_6, value);
			}
		}

		[ThemeEditor(48)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient SeriesGradient_7
		{
			get
			{
				return this.seriesGradient_7;
			}
			set
			{
				Set(ref this.seriesGradient_7, value);
			}
		}

		[ThemeEditor(49)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient SeriesGradient_8
		{
			get
			{
				return this.seriesGradient_8;
			}
			set
			{
				Set(ref this.seriesGradient_8, value);
			}
		}

		[ThemeEditor(50)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient SeriesGradient_9
		{
			get
			{
				return this.seriesGradient_9;
			}
			set
			{
				Set(ref this.seriesGradient_9, value);
			}
		}

		/// <summary>
		/// Border and Grid both name the Border source but keep separate fields, so changing one
		/// does not move the other.
		/// </summary>
		[ThemeEditor(51)]
		[ThemeValuesSource(ThemeValuesId.All, "Border")]
		public Color Border
		{
			get
			{
				return this.border;
			}
			set
			{
				Set(ref this.border, value);
			}
		}

		[ThemeEditor(52)]
		[ThemeValuesSource(ThemeValuesId.All, "Border")]
		public Color Grid
		{
			get
			{
				return this.grid;
			}
			set
			{
				Set(ref this.grid, value);
			}
		}

		/// <summary>
		/// ScrollBar names AlternateBackground and is the last property, at index 53.
		/// </summary>
		[ThemeEditor(53)]
		[ThemeValuesSource(ThemeValuesId.All, "AlternateBackground")]
		public Color ScrollBar
		{
			get
			{
				return this.scrollBar;
			}
			set
			{
				Set(ref this.scrollBar, value);
			}
		}

		/// <summary>
		/// These initializers run before the constructor body, so a new Chart holds only
		/// ThemeElementBase's empty values until setters replace them.
		/// </summary>
		FontInfo defaultFont = ThemeElementBase.emptyFontInfo;
		FontInfo legendFont = ThemeElementBase.emptyFontInfo;
		FontInfo drawingToolFont = ThemeElementBase.emptyFontInfo;
		/// <summary>
		/// The int fields (defaultWidth, drawingToolWidth, seriesLineWidth and seriesPointWidth)
		/// all start from emptyInt.
		/// </summary>
		int defaultWidth = ThemeElementBase.emptyInt;
		Color background = ThemeElementBase.emptyBackground;
		Gradient backgroundGradient = ThemeElementBase.emptyGradient;
		Color foreground = ThemeElementBase.emptyForeground;
		Color seriesAreaDefaultBackground = ThemeElementBase.emptyBackground;
		Gradient seriesAreaDefaultBackgroundGradient = ThemeElementBase.emptyGradient;
		Color seriesAreaAlternateBackground = ThemeElementBase.emptyBackground;
		bool seriesAreaHasBackground = ThemeElementBase.emptyBool;
		Color seriesAreaForeground = ThemeElementBase.emptyForeground;
		Color legendBackground = ThemeElementBase.emptyBackground;
		Color legendForeground = ThemeElementBase.emptyForeground;
		/// <summary>
		/// Selection, tooltip background, border, grid and scroll bar start from emptyBackground.
		/// Drawing tool and series colors start from emptyForeground.
		/// </summary>
		Color selection = ThemeElementBase.emptyBackground;
		Color toolTipBackground = ThemeElementBase.emptyBackground;
		Color toolTipForeground = ThemeElementBase.emptyForeground;
		int drawingToolWidth = ThemeElementBase.emptyInt;
		Color drawingToolColor_0 = ThemeElementBase.emptyForeground;
		Color drawingToolColor_1 = ThemeElementBase.emptyForeground;
		Color positiveValueBackground = ThemeElementBase.emptyBackground;
		Gradient positiveValueBackgroundGradient = ThemeElementBase.emptyGradient;
		Color positiveValueForeground = ThemeElementBase.emptyForeground;
		Color neutralValueBackground = ThemeElementBase.emptyBackground;
		Gradient neutralValueBackgroundGradient = ThemeElementBase.emptyGradient;
		Color neutralValueForeground = ThemeElementBase.emptyForeground;
		Color negativeValueBackground = ThemeElementBase.emptyBackground;
		Gradient negativeValueBackgroundGradient = ThemeElementBase.emptyGradient;
		Color negativeValueForeground = ThemeElementBase.emptyForeground;
		int seriesLineWidth = ThemeElementBase.emptyInt;
		int seriesPointWidth = ThemeElementBase.emptyInt;
		/// <summary>
		/// All ten series colors start from the same emptyForeground, so they only differ once
		/// themed values are assigned.
		/// </summary>
		Color seriesColor_0 = ThemeElementBase.emptyForeground;
		Color seriesColor_1 = ThemeElementBase.emptyForeground;
		Color seriesColor_2 = ThemeElementBase.emptyForeground;
		Color seriesColor_3 = ThemeElementBase.emptyForeground;
		Color seriesColor_4 = ThemeElementBase.emptyForeground;
		Color seriesColor_5 = ThemeElementBase.emptyForeground;
		Color seriesColor_6 = ThemeElementBase.emptyForeground;
		Color seriesColor_7 = ThemeElementBase.emptyForeground;
		Color seriesColor_8 = ThemeElementBase.emptyForeground;
		Color seriesColor_9 = ThemeElementBase.emptyForeground;
		Gradient seriesGradient_0 = ThemeElementBase.emptyGradient;
		Gradient seriesGradient_1 = ThemeElementBase.emptyGradient;
		Gradient seriesGradient_2 = ThemeElementBase.emptyGradient;
		Gradient seriesGradient_3 = ThemeElementBase.emptyGradient;
		Gradient seriesGradient_4 = ThemeElementBase.emptyGradient;
		Gradient seriesGradient_5 = ThemeElementBase.emptyGradient;
		Gradient seriesGradient_6 = ThemeElementBase.emptyGradient;
		Gradient seriesGradient_7 = ThemeElementBase.emptyGradient;
		Gradient seriesGradient_8 = ThemeElementBase.emptyGradient;
		Gradient seriesGradient_9 = ThemeElementBase.emptyGradient;
		Color border = ThemeElementBase.emptyBackground;
		Color grid = ThemeElementBase.emptyBackground;
		Color scrollBar = ThemeElementBase.emptyBackground;
	}
}
