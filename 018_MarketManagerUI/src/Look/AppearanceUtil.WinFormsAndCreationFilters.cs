/*
 * Applies theme colours and fonts from an appearance object to WinForms controls, MS charts and
 * Xceed grids, and adds creation-filter plumbing that adjusts Infragistics UI elements while they
 * are built. Each ApplyAppearance overload asks GetAppearance for one or more typed appearance
 * facets and copies their colours and fonts onto the control. The container overloads (panels,
 * split containers, group boxes, user controls, forms) pass their children back to the general
 * ApplyAppearance overload when the recursive flag is set, so one call can theme a whole control
 * tree. CreationFilterContainer holds feature objects and forwards each element-creation callback
 * only to the features whose declared element types and phases match. Images lazily builds
 * checkbox bitmaps once and reuses them after that.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Infragistics.Win;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look.Controls;
using Xceed.Grid;

namespace MarketManager.Ui.Look {
	public static partial class AppearanceUtil {

		/// <summary>
		/// Styles the chart, its titles, chart areas, legends and series in that order, all with
		/// the one font from ChartDefaultFont. Series are coloured one by one through a running
		/// index, and a series type outside the handled set throws partway through the loop.
		/// </summary>
		private static void ApplyAppearance(System.Windows.Forms.DataVisualization.Charting.Chart chart, IAppearance appearance) {

			IChartBasicAppearance chartAppearance = GetAppearance<IChartBasicAppearance>(chart, appearance);
			IBorderColorAppearance borderAppearance = GetAppearance<IBorderColorAppearance>(chart, appearance);

			System.Drawing.Font defaultFont = GetFont(chartAppearance.ChartDefaultFont);

			chart.BackColor = chartAppearance.ChartBackground;
			chart.BorderColor = borderAppearance.Border;
			// With Palette set to None the chart draws from PaletteCustomColors, the same ten
			// theme colours that the series loop below uses.
			chart.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.None;
			chart.PaletteCustomColors = new System.Drawing.Color[] { 
				chartAppearance.ChartSeriesColor_0,
				chartAppearance.ChartSeriesColor_1,
				chartAppearance.ChartSeriesColor_2,
				chartAppearance.ChartSeriesColor_3,
				chartAppearance.ChartSeriesColor_4,
				chartAppearance.ChartSeriesColor_5,
				chartAppearance.ChartSeriesColor_6,
				chartAppearance.ChartSeriesColor_7,
				chartAppearance.ChartSeriesColor_8,
				chartAppearance.ChartSeriesColor_9,
			};

			// Titles use the general chart foreground, while the axis titles further down use the
			// series-area foreground.
			foreach (System.Windows.Forms.DataVisualization.Charting.Title title in chart.Titles) {
				title.Font = defaultFont;
				title.ForeColor = chartAppearance.ChartForeground;
			}

			foreach (System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea in chart.ChartAreas) {

				// Gradients are switched off on the strip lines of all four axes (primary and
				// secondary X and Y), so only flat colours show.
				foreach (System.Windows.Forms.DataVisualization.Charting.StripLine stripLine in chartArea.AxisX.StripLines) {
					stripLine.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.None;
				}
				foreach (System.Windows.Forms.DataVisualization.Charting.StripLine stripLine in chartArea.AxisX2.StripLines) {
					stripLine.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.None;
				}
				foreach (System.Windows.Forms.DataVisualization.Charting.StripLine stripLine in chartArea.AxisY.StripLines) {
					stripLine.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.None;
				}
				foreach (System.Windows.Forms.DataVisualization.Charting.StripLine stripLine in chartArea.AxisY2.StripLines) {
					stripLine.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.None;
				}

				chartArea.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.None;

				chartArea.BackColor = chartAppearance.ChartSeriesAreaDefaultBackground;

				// InterlacedColor has an effect only when interlacing is turned on for the X axis.
				// It then alternates with the area background set just above.
				chartArea.AxisX.InterlacedColor = chartAppearance.ChartSeriesAreaAlternateBackground;

				chartArea.ShadowColor = System.Drawing.Color.Transparent;

				// On a ThemeChart the ShowChartBorder flag decides between the theme border colour
				// and Transparent. Any other Chart always gets the theme border.
				if (chart is ThemeChart) {
					if (((ThemeChart)chart).ShowChartBorder) {
						chartArea.BorderColor = chartAppearance.ChartBorder;
					}
					else {
						chartArea.BorderColor = System.Drawing.Color.Transparent;
					}
				}
				else {
					chartArea.BorderColor = chartAppearance.ChartBorder;
				}

				// Only the primary X and Y axes get title, line, grid, label and tick styling. The
				// secondary axes X2 and Y2 are styled here only through their strip lines.
				chartArea.AxisX.TitleForeColor = chartAppearance.ChartSeriesAreaForeground;
				chartArea.AxisX.TitleFont = defaultFont;
				chartArea.AxisY.TitleForeColor = chartAppearance.ChartSeriesAreaForeground;
				chartArea.AxisY.TitleFont = defaultFont;

				chartArea.AxisX.LineColor = chartAppearance.ChartGrid;
				chartArea.AxisY.LineColor = chartAppearance.ChartGrid;
				chartArea.AxisX.MajorGrid.LineColor = chartAppearance.ChartGrid;
				chartArea.AxisY.MajorGrid.LineColor = chartAppearance.ChartGrid;
				chartArea.AxisX.LabelStyle.ForeColor = chartAppearance.ChartForeground;
				chartArea.AxisX.LabelStyle.Font = defaultFont;
				// Turning off label auto-fit keeps the X labels at the assigned font instead of
				// letting the chart shrink or wrap them to fit.
				chartArea.AxisX.IsLabelAutoFit = false;
				chartArea.AxisY.LabelStyle.ForeColor = chartAppearance.ChartForeground;
				chartArea.AxisY.LabelStyle.Font = defaultFont;

				chartArea.AxisX.MajorTickMark.LineColor = chartAppearance.ChartGrid;
				chartArea.AxisY.MajorTickMark.LineColor = chartAppearance.ChartGrid;
			}

			foreach (System.Windows.Forms.DataVisualization.Charting.Legend legend in chart.Legends) {

				legend.BackColor = chartAppearance.ChartLegendBackground;
				legend.ForeColor = chartAppearance.ChartLegendForeground;
				legend.ShadowColor = System.Drawing.Color.Transparent;
				// Legend borders follow the same rule as chart-area borders, with ShowLegendBorder
				// as the switch on a ThemeChart.
				if (chart is ThemeChart) {
					if (((ThemeChart)chart).ShowLegendBorder) {
						legend.BorderColor = chartAppearance.ChartBorder;
					}
					else {
						legend.BorderColor = System.Drawing.Color.Transparent;
					}
				}
				else {
					legend.BorderColor = chartAppearance.ChartBorder;
				}
				legend.Font = defaultFont;
			}

			// Counts only the series that got a colour. For example, with a Column, a Line and a
			// Pie series they receive indexes 0, 1 and 2 in the order of chart.Series.
			int seriesCount = 0;
			System.Drawing.Color[] seriesColors = new System.Drawing.Color[] { 
				chartAppearance.ChartSeriesColor_0,
				chartAppearance.ChartSeriesColor_1,
				chartAppearance.ChartSeriesColor_2,
				chartAppearance.ChartSeriesColor_3,
				chartAppearance.ChartSeriesColor_4,
				chartAppearance.ChartSeriesColor_5,
				chartAppearance.ChartSeriesColor_6,
				chartAppearance.ChartSeriesColor_7,
				chartAppearance.ChartSeriesColor_8,
				chartAppearance.ChartSeriesColor_9,
			};
			foreach (System.Windows.Forms.DataVisualization.Charting.Series series in chart.Series) {

				series.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.None;
				// The negated condition is true when the type is Bar, Column or StackedBar, and
				// the OR adds StackedColumn. Together these four bar and column types get a filled
				// colour and a border.
				if (!(series.ChartType != System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Bar
					&& series.ChartType != System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Column
					&& series.ChartType != System.Windows.Forms.DataVisualization.Charting.SeriesChartType.StackedBar)
					|| series.ChartType == System.Windows.Forms.DataVisualization.Charting.SeriesChartType.StackedColumn) {

					series.Color = IChartBasicAppearanceEx.GetSeriesColor(chartAppearance, seriesCount);
					seriesCount++;
					series.BorderColor = chartAppearance.ChartBorder;
					// For a ThemeChartSeries the per-point colours set next override the series
					// colour just assigned, depending on its FieldChange.
					if (series is ThemeChartSeries) {
						SetSeriesFieldChangeColor(chart, (ThemeChartSeries)series, appearance);
					}
				}
				else if (series.ChartType == System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Pie) {
					series.Color = IChartBasicAppearanceEx.GetSeriesColor(chartAppearance, seriesCount);
					seriesCount++;
					series.BorderColor = chartAppearance.ChartBorder;
				}
				else if (series.ChartType == System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line
					|| series.ChartType == System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Area) {

					// Line and area series also get marker colours that match the series colour,
					// and empty points become transparent so they are drawn as gaps.
					series.Color = IChartBasicAppearanceEx.GetSeriesColor(chartAppearance, seriesCount);
					seriesCount++;
					series.ShadowColor = System.Drawing.Color.Transparent;
					series.MarkerColor = series.Color;
					series.MarkerBorderColor = chartAppearance.ChartBorder;
					series.EmptyPointStyle.Color = System.Drawing.Color.Transparent;
					if (series is ThemeChartSeries) {
						SetSeriesFieldChangeColor(chart, (ThemeChartSeries)series, appearance);
					}
				}
				else {
					// Any other chart type, such as Point or Spline, throws here. Series earlier
					// in the collection have already been restyled by then, and later ones are
					// left as they were.
					throw new ArgumentException("Unbekannter System.Windows.Forms.DataVisualization.Charting Chart Typ (System.Windows.Forms.DataVisualization.Charting.SeriesChartType) " + series.ChartType.ToString() + ".");
				}

				series.Font = defaultFont;
				series.LabelForeColor = chartAppearance.ChartForeground;
			}
		}

		/// <summary>
		/// Colours every data point of the series as negative, neutral or positive from its
		/// FieldChange value. Any other FieldChange value leaves the points as they were, and a
		/// series with no points is left unchanged.
		/// </summary>
		private static void SetSeriesFieldChangeColor(System.Windows.Forms.DataVisualization.Charting.Chart chart, ThemeChartSeries series, IAppearance appearance) {

			IFieldChangeColorsAppearance basicAppearance = GetAppearance<IFieldChangeColorsAppearance>(chart, appearance);
			foreach (System.Windows.Forms.DataVisualization.Charting.DataPoint point in series.Points) {
				switch (series.FieldChange) {
					case FieldChange.Down:
						foreach (System.Windows.Forms.DataVisualization.Charting.DataPoint seriesPoint in series.Points) {
							seriesPoint.Color = basicAppearance.NegativeValuePrimary;
						}
						break;
					case FieldChange.Neutral:
						foreach (System.Windows.Forms.DataVisualization.Charting.DataPoint seriesPoint in series.Points) {
							seriesPoint.Color = basicAppearance.NeutralValuePrimary;
						}
						break;
					case FieldChange.Up:
						foreach (System.Windows.Forms.DataVisualization.Charting.DataPoint seriesPoint in series.Points) {
							seriesPoint.Color = basicAppearance.PositiveValuePrimary;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Applies the plain GridControl styling first. When the grid allows highlighting it then
		/// sets the selection colours; otherwise the selection colours are left as they were.
		/// </summary>
		private static void ApplyAppearance(ThemeXceedGrid grid, IAppearance appearance) {

			ApplyAppearance((GridControl)grid, appearance);

			if (grid.CanHighlight) {
				IHighlightColorsAppearance highlightAppearance = GetAppearance<IHighlightColorsAppearance>(grid, appearance);

				grid.SelectionBackColor = highlightAppearance.HighlightBackground;
				grid.SelectionForeColor = highlightAppearance.HighlightForeground;
			}
		}

		/// <summary>
		/// Sets the Matisse UI style before any colours. The header colours and font go to every
		/// fixed header row, and the header background is also used for the row selector pane and
		/// the fixed column splitter.
		/// </summary>
		private static void ApplyAppearance(GridControl grid, IAppearance appearance) {
			grid.UIStyle = Xceed.UI.UIStyle.Matisse;

			IDefaultColorsAppearance defaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(grid, appearance);

			grid.BackColor = defaultColorsAppearance.DefaultBackground;
			grid.ForeColor = defaultColorsAppearance.DefaultForeground;

			IDefaultFontAppearance defaultFontAppearance = GetAppearance<IDefaultFontAppearance>(grid, appearance);

			grid.Font = GetFont(defaultFontAppearance.DefaultFont);

			ITableHeaderAppearance headerAppearance = GetAppearance<ITableHeaderAppearance>(grid, appearance);

			grid.RowSelectorPane.BackColor = headerAppearance.TableHeaderBackground;
			grid.FixedColumnSplitter.BackColor = headerAppearance.TableHeaderBackground;
			foreach (Row headerRow in grid.FixedHeaderRows) {
				headerRow.BackColor = headerAppearance.TableHeaderBackground;
				headerRow.ForeColor = headerAppearance.TableHeaderForeground;
				headerRow.Font = GetFont(headerAppearance.TableHeaderFont);
			}

			IAlternateColorsAppearance alternateColorsAppearance = GetAppearance<IAlternateColorsAppearance>(grid, appearance);

			ITableGridColorAppearance gridColorAppearance = GetAppearance<ITableGridColorAppearance>(grid, appearance);

			grid.GridLineColor = gridColorAppearance.TableGridColor;
		}

		private static void ApplyAppearance(System.Windows.Forms.Label label, IAppearance appearance) {

			IDefaultFontAppearance fontAppearance = GetAppearance<IDefaultFontAppearance>(label, appearance);

			label.Font = GetFont(fontAppearance.DefaultFont);

			IDefaultColorsAppearance colorAppearance = GetAppearance<IDefaultColorsAppearance>(label, appearance);
			label.BackColor = colorAppearance.DefaultBackground;
			label.ForeColor = colorAppearance.DefaultForeground;
		}

		/// <summary>
		/// Same as the Label overload, plus the link colour taken from the link appearance facet.
		/// </summary>
		private static void ApplyAppearance(System.Windows.Forms.LinkLabel linkLabel, IAppearance appearance) {

			IDefaultFontAppearance fontAppearance = GetAppearance<IDefaultFontAppearance>(linkLabel, appearance);

			linkLabel.Font = GetFont(fontAppearance.DefaultFont);

			IDefaultColorsAppearance colorAppearance = GetAppearance<IDefaultColorsAppearance>(linkLabel, appearance);

			linkLabel.BackColor = colorAppearance.DefaultBackground;
			linkLabel.ForeColor = colorAppearance.DefaultForeground;

			ILinkColorAppearance linkAppearance = GetAppearance<ILinkColorAppearance>(linkLabel, appearance);

			linkLabel.LinkColor = linkAppearance.Link;
		}

		private static void ApplyAppearance(System.Windows.Forms.TextBoxBase textBox, IAppearance appearance) {

			IDefaultColorsAppearance colorAppearance = GetAppearance<IDefaultColorsAppearance>(textBox, appearance);

			textBox.BackColor = colorAppearance.DefaultBackground;
			textBox.ForeColor = colorAppearance.DefaultForeground;

			IDefaultFontAppearance fontAppearance = GetAppearance<IDefaultFontAppearance>(textBox, appearance);

			textBox.Font = GetFont(fontAppearance.DefaultFont);
		}

		/// <summary>
		/// Runs the TextBoxBase overload first, which sets the default font, then removes the
		/// border and replaces that font with the monospaced font when HasMonospacedFont is true.
		/// </summary>
		private static void ApplyAppearance(ThemeRichTextBox themeRichTextBox, IAppearance appearance) {
			ApplyAppearance((System.Windows.Forms.TextBoxBase)themeRichTextBox, appearance);

			themeRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;

			if (themeRichTextBox.HasMonospacedFont) {
				IMonospacedFontAppearance fontAppearance = GetAppearance<IMonospacedFontAppearance>(themeRichTextBox, appearance);
				themeRichTextBox.Font = GetFont(fontAppearance.MonospacedFont);
			}
			else {
				IDefaultFontAppearance fontAppearance = GetAppearance<IDefaultFontAppearance>(themeRichTextBox, appearance);
				themeRichTextBox.Font = GetFont(fontAppearance.DefaultFont);
			}
		}

		/// <summary>
		/// Themes the label itself, then each child control with recursion on, whatever flag the
		/// caller used.
		/// </summary>
		private static void ApplyAppearance(ScrollableLabel scrollableLabel, IAppearance appearance) {

			IDefaultColorsAppearance colorAppearance = GetAppearance<IDefaultColorsAppearance>(scrollableLabel, appearance);
			scrollableLabel.BackColor = colorAppearance.DefaultBackground;
			scrollableLabel.ForeColor = colorAppearance.DefaultForeground;

			IDefaultFontAppearance fontAppearance = GetAppearance<IDefaultFontAppearance>(scrollableLabel, appearance);
			scrollableLabel.Font = GetFont(fontAppearance.DefaultFont);

			foreach (System.Windows.Forms.Control control in scrollableLabel.Controls) {
				ApplyAppearance(control, appearance, true);
			}
		}

		private static void ApplyAppearance(System.Windows.Forms.Splitter splitter, IAppearance appearance) {
			ISplitterColorAppearance splitterColorAppearance = GetAppearance<ISplitterColorAppearance>(splitter, appearance);
			splitter.BackColor = splitterColorAppearance.Splitter;
		}

		/// <summary>
		/// The container's BackColor shows between the two panels, so it takes the splitter colour,
		/// while the panels themselves get the default background from the SplitterPanel overload.
		/// </summary>
		private static void ApplyAppearance(System.Windows.Forms.SplitContainer splitContainer, IAppearance appearance, bool recursive) {

			ISplitterColorAppearance splitterColorAppearance = GetAppearance<ISplitterColorAppearance>(splitContainer, appearance);
			splitContainer.BackColor = splitterColorAppearance.Splitter;

			if (recursive) {
				ApplyAppearance(splitContainer.Panel1, appearance, recursive);
				ApplyAppearance(splitContainer.Panel2, appearance, recursive);
			}
		}

		/// <summary>
		/// Gives the panel the default background. With recursive set it passes each child back to
		/// the general ApplyAppearance overload, which continues down the tree.
		/// </summary>
		private static void ApplyAppearance(System.Windows.Forms.SplitterPanel splitterPanel, IAppearance appearance, bool recursive) {

			IDefaultColorsAppearance backgroundAppearance = GetAppearance<IDefaultColorsAppearance>(splitterPanel, appearance);
			splitterPanel.BackColor = backgroundAppearance.DefaultBackground;

			if (recursive) {
				foreach (System.Windows.Forms.Control control in splitterPanel.Controls) {
					ApplyAppearance(control, appearance, recursive);
				}
			}
		}

		private static void ApplyAppearance(System.Windows.Forms.Panel panel, IAppearance appearance, bool recursive) {

			IDefaultColorsAppearance backgroundAppearance = GetAppearance<IDefaultColorsAppearance>(panel, appearance);
			panel.BackColor = backgroundAppearance.DefaultBackground;

			if (recursive) {
				foreach (System.Windows.Forms.Control control in panel.Controls) {
					ApplyAppearance(control, appearance, recursive);
				}
			}
		}

		/// <summary>
		/// The group box takes its font from the group facet but its colours from the
		/// default-colours facet.
		/// </summary>
		private static void ApplyAppearance(System.Windows.Forms.GroupBox groupBox, IAppearance appearance, bool recursive) {

			IGroupBasicAppearance groupAppearance = GetAppearance<IGroupBasicAppearance>(groupBox, appearance);
			IDefaultColorsAppearance defaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(groupBox, appearance);

			groupBox.Font = GetFont(groupAppearance.GroupFont);

			groupBox.BackColor = defaultColorsAppearance.DefaultBackground;
			groupBox.ForeColor = defaultColorsAppearance.DefaultForeground;

			if (recursive) {
				foreach (System.Windows.Forms.Control childControl in groupBox.Controls) {
					ApplyAppearance(childControl, appearance, recursive);
				}
			}
		}

		/// <summary>
		/// BeginUpdate and EndUpdate bracket the colour, font and line changes so the tree repaints
		/// once at the end rather than after each change.
		/// </summary>
		private static void ApplyAppearance(System.Windows.Forms.TreeView tree, IAppearance appearance) {
			tree.BeginUpdate();

			IDefaultColorsAppearance colorAppearance = GetAppearance<IDefaultColorsAppearance>(tree, appearance);
			tree.BackColor = colorAppearance.DefaultBackground;
			tree.ForeColor = colorAppearance.DefaultForeground;

			IDefaultFontAppearance fontAppearance = GetAppearance<IDefaultFontAppearance>(tree, appearance);
			tree.Font = GetFont(fontAppearance.DefaultFont);

			IGuidanceLineColorAppearance lineAppearance = GetAppearance<IGuidanceLineColorAppearance>(tree, appearance);
			tree.LineColor = lineAppearance.GuidanceLine;

			tree.EndUpdate();
		}

		private static void ApplyAppearance(System.Windows.Forms.WebBrowser webBrowser, IAppearance appearance) {
		}

		/// <summary>
		/// A user control that implements IToolTipManaged also has its tooltip manager themed with
		/// the same appearance before its children are handled.
		/// </summary>
		private static void ApplyAppearance(System.Windows.Forms.UserControl userControl, IAppearance appearance, bool recursive) {

			IDefaultColorsAppearance colorAppearance = GetAppearance<IDefaultColorsAppearance>(userControl, appearance);
			userControl.BackColor = colorAppearance.DefaultBackground;
			userControl.ForeColor = colorAppearance.DefaultForeground;

			if (userControl is IToolTipManaged) {
				ApplyAppearance(((IToolTipManaged)userControl).Manager, appearance);
			}

			if (recursive) {
				foreach (System.Windows.Forms.Control childControl in userControl.Controls) {
					ApplyAppearance(childControl, appearance, recursive);
				}
			}
		}

		/// <summary>
		/// For an IFormManaged form the frame is themed with ConfigFormFrameAppearance from the
		/// global ThemeManager, not with the appearance passed in, while the body, tooltips and
		/// children use the passed appearance.
		/// </summary>
		private static void ApplyAppearance(System.Windows.Forms.Form form, IAppearance appearance, bool recursive) {

			IDefaultColorsAppearance colorAppearance = GetAppearance<IDefaultColorsAppearance>(form, appearance);
			form.BackColor = colorAppearance.DefaultBackground;
			form.ForeColor = colorAppearance.DefaultForeground;

			if (form is IFormManaged) {
				ConfigFormFrameAppearance frameAppearance = MainUi.Instance.ThemeManager.AppearanceManager.GetAppearance<ConfigFormFrameAppearance>();
				ApplyAppearance((IFormManaged)form, (IAppearance)frameAppearance);
			}

			if (form is IToolTipManaged) {
				ApplyAppearance(((IToolTipManaged)form).Manager, appearance);
			}

			if (recursive) {
				foreach (System.Windows.Forms.Control childControl in form.Controls) {
					ApplyAppearance(childControl, appearance, recursive);
				}
			}
		}

		private static void ApplyAppearance(System.Windows.Forms.PictureBox pictureBox, IAppearance appearance) {

			IDefaultColorsAppearance colorAppearance = GetAppearance<IDefaultColorsAppearance>(pictureBox, appearance);
			pictureBox.BackColor = colorAppearance.DefaultBackground;
		}

		/// <summary>
		/// Builds 12x12 checkbox bitmaps from input colours and caches each in a static field. The
		/// first call's appearance fixes the image; later calls return that same bitmap even when
		/// given a different appearance.
		/// </summary>
		private static class Images {

			private static System.Drawing.Image inputCheckBoxUnchecked = null;

			/// <summary>
			/// Returns a new bitmap filled with the input background and outlined with the input
			/// border, plus an open Graphics for it. The caller draws any mark and must dispose the
			/// Graphics.
			/// </summary>
			private static void GetInputCheckBox(IInputAppearance appearance, out System.Drawing.Image image, out System.Drawing.Graphics graphics) {

				image = new System.Drawing.Bitmap(12, 12);

				graphics = System.Drawing.Graphics.FromImage(image);
				graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
				using (System.Drawing.SolidBrush backgroundBrush = new System.Drawing.SolidBrush(appearance.InputBackground)) {
					graphics.FillRectangle(backgroundBrush, new System.Drawing.Rectangle(System.Drawing.Point.Empty, image.Size));
				}

				using (System.Drawing.Pen borderPen = new System.Drawing.Pen(appearance.InputBorder)) {
					// The outline rectangle is 11x11 because GDI+ DrawRectangle covers width+1
					// pixels. A 12x12 rectangle would push the right and bottom edges off the
					// bitmap.
					graphics.DrawRectangle(borderPen, new System.Drawing.Rectangle(System.Drawing.Point.Empty, new System.Drawing.Size(image.Size.Width - 1, image.Size.Height - 1)));
				}
			}

			public static System.Drawing.Image GetInputCheckBoxUnchecked(IInputAppearance appearance) {

				if (inputCheckBoxUnchecked == null) {
					System.Drawing.Image image;
					System.Drawing.Graphics graphics;
					GetInputCheckBox(appearance, out image, out graphics);

					inputCheckBoxUnchecked = image;
					graphics.Dispose();
				}

				return inputCheckBoxUnchecked;
			}

			private static System.Drawing.Image inputCheckBoxChecked = null;

			public static System.Drawing.Image GetInputCheckBoxChecked(IInputAppearance appearance) {

				if (inputCheckBoxChecked == null) {
					System.Drawing.Image image;
					System.Drawing.Graphics graphics;
					GetInputCheckBox(appearance, out image, out graphics);

					// The base box is drawn without anti-aliasing so its edges stay sharp. Only
					// the mark drawn next is smoothed.
					graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

					using (System.Drawing.Pen markPen = new System.Drawing.Pen(appearance.InputForeground, 2.0f)) {
						// The tick is two 2-pixel strokes: down from (2,6) to (4,9), then up to
						// (8,2).
						graphics.DrawLine(markPen, 2, 6, 4, 9);
						graphics.DrawLine(markPen, 4, 9, 8, 2);
					}

					inputCheckBoxChecked = image;
					graphics.Dispose();
				}

				return inputCheckBoxChecked;
			}

			private static System.Drawing.Image inputCheckBoxMixed = null;

			public static System.Drawing.Image GetInputCheckBoxMixed(IInputAppearance appearance) {

				if (inputCheckBoxMixed == null) {
					System.Drawing.Image image;
					System.Drawing.Graphics graphics;
					GetInputCheckBox(appearance, out image, out graphics);

					graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

					using (System.Drawing.SolidBrush markBrush = new System.Drawing.SolidBrush(appearance.InputForeground)) {
						// The mixed-state mark is a filled 7x7 square starting at (2,2), so it
						// covers pixels 2 to 8 and leaves a margin inside the border.
						graphics.FillRectangle(markBrush, new System.Drawing.Rectangle(2, 2, 7, 7));
					}

					inputCheckBoxMixed = image;
					graphics.Dispose();
				}

				return inputCheckBoxMixed;
			}
		}

		/// <summary>
		/// Acts as the Infragistics creation filter and passes each callback to the registered
		/// features whose HandlesElement accepts the element's runtime type and phase. Features run
		/// in the order they were added.
		/// </summary>
		private class CreationFilterContainer : FilterContainerBase, IUIElementCreationFilter {
			
			private List<ICreationFilterFeature> features = new List<ICreationFilterFeature>();

			public CreationFilterContainer(IComponent parent) : base(parent) {
			}

			public void AddFeature(ICreationFilterFeature drawFilterFeature) {
				features.Add(drawFilterFeature);
			}

			public void AfterCreateChildElements(UIElement parent) {
				Type elementType = parent.GetType();
				IEnumerable<ICreationFilterFeature> applyFeatures = features.Where(p => p.HandlesElement(elementType, CreationPhase.AfterCreateChildElements));
				foreach (ICreationFilterFeature feature in applyFeatures) {
					feature.AfterCreateChildElements(parent);
				}
			}

			/// <summary>
			/// Every matching feature runs, but only the last one's return value is kept. With no
			/// matching feature the result is false.
			/// </summary>
			public bool BeforeCreateChildElements(UIElement parent) {
				bool result = false;
				Type elementType = parent.GetType();
				IEnumerable<ICreationFilterFeature> applyFeatures = features.Where(p => p.HandlesElement(elementType, CreationPhase.BeforeCreateChildElements));
				foreach (ICreationFilterFeature feature in applyFeatures) {
					result = feature.BeforeCreateChildElements(parent);
				}
				return result;
			}

			/// <summary>
			/// Returns early once disposed. Otherwise it disposes the features that implement
			/// IDisposable before the base class cleans up.
			/// </summary>
			protected override void Dispose(bool disposing) {
				if (disposed) {
					return;
				}

				if (disposing) {
					foreach (ICreationFilterFeature feature in features) {
						if (feature is IDisposable) {
							((IDisposable)feature).Dispose();
						}
					}

				}

				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Treats equal types as a match, which IsSubclassOf alone does not do. Two null types
		/// count as equal, a single null never matches, and IsSubclassOf follows class inheritance
		/// only, not interfaces.
		/// </summary>
		private static bool IsSameOrSubclass(Type child, Type parent) {
			if (child == parent)
				return true;
			if (child == null || parent == null)
				return false;
			return child.IsSubclassOf(parent);
		}

		/// <summary>
		/// Features declare which UI element types they handle, and in which phases, through
		/// Elements. HandlesElement uses that list to answer the container.
		/// </summary>
		private abstract class CreationFilterFeatureBase : ICreationFilterFeature {

			public abstract System.Collections.ObjectModel.ReadOnlyCollection<IUiElementCreationPhase> Elements { get; }

			/// <summary>
			/// Returns true when some entry's element type equals or is a base class of the given
			/// type and its CreationPhase has the requested phase flag set. A null Elements list
			/// handles nothing.
			/// </summary>
			public bool HandlesElement(Type uiElementType, CreationPhase handlingPhase) {
				if (Elements != null) {
					IEnumerable<IUiElementCreationPhase> phases = Elements.Where(p => IsSameOrSubclass(uiElementType, p.UiElement));
					return phases.Any(p => ExtensionMethods.EnumExtensions.IsFlagSet(p.CreationPhase, handlingPhase));
				}
				else
					return false;
			}


			public abstract void AfterCreateChildElements(UIElement parent);

			public abstract bool BeforeCreateChildElements(UIElement parent);
		}

		/// <summary>
		/// Picks colours by priority: error over highlight over default. Fonts work the same way:
		/// enlarged over bold over default. It then marks the cell as applied through IsApplyed.
		/// </summary>
		private static void ApplyAppearance(IReportCellAppearance cellAppearance, IAppearance appearance) {

			if (cellAppearance.IsError) {
				IErrorColorsAppearance errorColorsAppearance = GetAppearance<IErrorColorsAppearance>(cellAppearance, appearance);
				cellAppearance.CellBackColor = errorColorsAppearance.ErrorBackground;
				cellAppearance.CellForeColor = errorColorsAppearance.ErrorForeground;
			}
			else if (cellAppearance.IsHighlighted) {
				IHighlightColorsAppearance highlightColorsAppearance = GetAppearance<IHighlightColorsAppearance>(cellAppearance, appearance);
				cellAppearance.CellBackColor = highlightColorsAppearance.HighlightBackground;
				cellAppearance.CellForeColor = highlightColorsAppearance.HighlightForeground;
			}
			else {
				IDefaultColorsAppearance defaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(cellAppearance, appearance);
				cellAppearance.CellBackColor = defaultColorsAppearance.DefaultBackground;
				cellAppearance.CellForeColor = defaultColorsAppearance.DefaultForeground;
			}

			if (cellAppearance.IsEnlarged) {
				IEnlargedFontAppearance enlargedFontAppearance = GetAppearance<IEnlargedFontAppearance>(cellAppearance, appearance);
				cellAppearance.CellFont = GetFont(enlargedFontAppearance.EnlargedFont);
			}
			else if (cellAppearance.IsBold) {
				IBoldFontAppearance boldFontAppearance = GetAppearance<IBoldFontAppearance>(cellAppearance, appearance);
				cellAppearance.CellFont = GetFont(boldFontAppearance.BoldFont);
			}
			else {
				IDefaultFontAppearance defaultFontAppearance = GetAppearance<IDefaultFontAppearance>(cellAppearance, appearance);
				cellAppearance.CellFont = GetFont(defaultFontAppearance.DefaultFont);
			}
			cellAppearance.IsApplyed = true;
		}

		#region ThemeControl-Handling

		private partial class ToolTipFeature : CreationFilterFeatureBase {
			private IToolTipAppearance appearance;

			private System.Collections.ObjectModel.ReadOnlyCollection<IUiElementCreationPhase> elements;

			public override System.Collections.ObjectModel.ReadOnlyCollection<IUiElementCreationPhase> Elements {
				get {
					return elements;
				}
			}


		}

		/// <summary>
		/// Moves the editor area of popup menu items so it starts just after the item's text,
		/// measured in the button font.
		/// </summary>
		private class ToolFeature : CreationFilterFeatureBase, IDisposable {
			private IConfigAppearance appearance;

			private System.Collections.ObjectModel.ReadOnlyCollection<IUiElementCreationPhase> elements;

			public override System.Collections.ObjectModel.ReadOnlyCollection<IUiElementCreationPhase> Elements {
				get {
					return elements;
				}
			}

			/// <summary>
			/// Registers interest in PopupMenuItemUIElement and its subclasses in the
			/// after-child-creation phase only.
			/// </summary>
			public ToolFeature(IConfigAppearance appearance) {
				this.appearance = appearance;
				IUiElementCreationPhase[] elementPhases = new IUiElementCreationPhase[] {
					new UiElementHandlingPhase<PopupMenuItemUIElement>(CreationPhase.AfterCreateChildElements)
				};
				this.elements = new System.Collections.ObjectModel.ReadOnlyCollection<IUiElementCreationPhase>(elementPhases);
			}

			/// <summary>
			/// Returning false leaves the normal creation of child elements in place.
			/// </summary>
			public override bool BeforeCreateChildElements(UIElement parent) {
				return false;
			}

			public override void AfterCreateChildElements(UIElement parent) {

				// Acts only when the first child is the text element and the second is the tool
				// editor area. Any other layout is left unchanged.
				if (parent.ChildElements.Count > 1) {
					TextUIElement parentTextElement = parent.ChildElements[0] as TextUIElement;
					ToolEditorAreaUIElement parentToolEditorElement = parent.ChildElements[1] as ToolEditorAreaUIElement;

					if (parentTextElement != null && parentToolEditorElement != null) {
						IButtonHoverAppearance buttonAppearance = GetAppearance<IButtonHoverAppearance>(this, appearance);

						System.Drawing.Size textSize = System.Windows.Forms.TextRenderer.MeasureText(parentTextElement.Text, GetFont(buttonAppearance.ButtonFont));
						// Places the editor 3 pixels after the measured text and keeps its right
						// edge fixed. For example, text at X=10 measuring 50 gives 63; an editor
						// at X=70 with width 100 gets a delta of -7 and becomes X=63, width 107,
						// still ending at 170.
						int nextPosition = parentTextElement.Rect.Location.X + textSize.Width + 3;
						int toolEditorWidthDelta = nextPosition - parentToolEditorElement.Rect.Location.X;

						//position for button
						parentToolEditorElement.Rect = new System.Drawing.Rectangle(nextPosition, parentToolEditorElement.Rect.Location.Y, parentToolEditorElement.Rect.Width - toolEditorWidthDelta, parentToolEditorElement.Rect.Height);
					}
				}
			}

			public void Dispose() {
				Dispose(true);
			}

			public void Dispose(bool disposing) {
				if (disposing) {
				}
			}
		}

		#endregion
	}
}
