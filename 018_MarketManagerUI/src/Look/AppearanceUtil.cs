/*
 * Applies the active theme's colors, fonts and images to Windows Forms and Infragistics controls.
 * Each typed ApplyAppearance overload casts the general IAppearance to the narrow appearance
 * interfaces it needs through GetAppearance, sets properties on the control and often passes the
 * same appearance on to its child controls. GetAppearance shows an error box and throws when the
 * appearance lacks a needed interface. Shared parts such as the tool tip, focus, scrollbar and
 * context menu appearances come from the theme manager of MainUi.Instance, and the Try helpers
 * return false while either of those is null. The object-typed entry points choose an overload by
 * runtime type, and two static sets list control types that theming should pass over.
 */
using Raldator.Gdi;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinScrollBar;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinTree;
using MarketManager.Data;
using MarketManager.Ui;
using MarketManager.Ui.Controls;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Scrolling;
using MarketManager.Ui.SortAddRemoveLists;
using MarketManager.Ui.Style.Configuration;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Look
{
	public static partial class AppearanceUtil
	{
		/// <summary>
		/// Runs once, before the class is first used, so both ignore sets are filled before any
		/// theming code can read them. Adding a type twice to a HashSet is ignored, so a duplicate
		/// entry here would be harmless.
		/// </summary>
		static AppearanceUtil()
		{
			// these are data sources that show in the property editor, that should be ignored for
			// most UI elements, i.e. colors on these shouldn't be set
			ignoredControlTypesByName.Add("Infragistics.Win.ValueListDropDownUnsafe");

			// these are controls create by the Infragistics 3rd party controls (like UnpinnedTabArea for ultra dock)
			ignoredControlTypes.Add(typeof(UnpinnedTabArea));
			// The docking manager creates these controls itself, so they have no place in the
			// application's own control tree.
			ignoredControlTypes.Add(typeof(AutoHideControl));

			// controls that are shown in property grids, which shouldn't be themed by themeutil, but
			// by the property editor / control
			ignoredControlTypes.Add(typeof(LightnessControl));
			// The editors from here on are drawn by the property editor that hosts them, so
			// general theming must leave them alone.
			ignoredControlTypes.Add(typeof(HueAndSaturationControl));
			ignoredControlTypes.Add(typeof(FontInfoValueEditor));
			ignoredControlTypes.Add(typeof(BorderEditor));
			ignoredControlTypes.Add(typeof(LinkEditor));
			ignoredControlTypes.Add(typeof(DelayedEditor));
			ignoredControlTypes.Add(typeof(ChartSeriesColorEditor));
			ignoredControlTypes.Add(typeof(ChartColorCoupleEditor));
			ignoredControlTypes.Add(typeof(ChartDrawingToolEditor));
			ignoredControlTypes.Add(typeof(ChartSelectionEditor));
			ignoredControlTypes.Add(typeof(BackgroundForegroundEditor));
			ignoredControlTypes.Add(typeof(PrimarySecondaryEditor));
			ignoredControlTypes.Add(typeof(ActiveInactiveEditor));
			ignoredControlTypes.Add(typeof(ThemePreviewControl));
			ignoredControlTypes.Add(typeof(LineWidthEditor));

			// the page bar under paged tables themes itself: its buttons take no table look
			ignoredControlTypes.Add(typeof(PagerControl));
		}

		/// <summary>
		/// Static field initializers run before the static constructor body, so both sets already
		/// exist when the constructor adds to them. This set holds full type names as strings, for
		/// types that are matched by name instead of by a Type object.
		/// </summary>
		private static HashSet<string> ignoredControlTypesByName = new HashSet<string>();
		/// <summary>
		/// Holds Type objects. The constructor adds only the exact types listed there.
		/// </summary>
		private static HashSet<Type> ignoredControlTypes = new HashSet<Type>();


		/// <summary>
		/// The four SetFilter overloads follow the same steps for creation or draw filters, on
		/// either a component manager or a control. The filter being replaced is disposed only if
		/// it implements IDisposable. The property is cleared, and then the new container is
		/// assigned. Passing null as the new container just disposes and removes the old filter.
		/// </summary>
		private static void SetFilter(UltraComponentControlManagerBase infragisticsManager, CreationFilterContainer creationFilter)
		{
			if (infragisticsManager.CreationFilter != null)
			{
				// If the instance passed in is the one already assigned, it is disposed here and
				// then assigned again.
				if (infragisticsManager.CreationFilter is IDisposable)
					((IDisposable)infragisticsManager.CreationFilter).Dispose();
				infragisticsManager.CreationFilter = null;
			}

			infragisticsManager.CreationFilter = creationFilter;
		}

		private static void SetFilter(UltraComponentControlManagerBase infragisticsManager, DrawFilterContainer drawFilter)
		{
			if (infragisticsManager.DrawFilter != null)
			{
				if (infragisticsManager.DrawFilter is IDisposable)
					((IDisposable)infragisticsManager.DrawFilter).Dispose();
				infragisticsManager.DrawFilter = null;
			}

			infragisticsManager.DrawFilter = drawFilter;
		}

		private static void SetFilter(UltraControlBase infragisticsControl, CreationFilterContainer creationFilter)
		{
			if (infragisticsControl.CreationFilter != null)
			{
				if (infragisticsControl.CreationFilter is IDisposable)
					((IDisposable)infragisticsControl.CreationFilter).Dispose();
				infragisticsControl.CreationFilter = null;
			}

			infragisticsControl.CreationFilter = creationFilter;
		}

		private static void SetFilter(UltraControlBase infragisticsControl, DrawFilterContainer drawFilter)
		{
			if (infragisticsControl.DrawFilter != null)
			{
				if (infragisticsControl.DrawFilter is IDisposable)
					((IDisposable)infragisticsControl.DrawFilter).Dispose();
				infragisticsControl.DrawFilter = null;
			}

			infragisticsControl.DrawFilter = drawFilter;
		}

		/// <summary>
		/// Inverts each color channel. For example, R=10, G=200, B=255 becomes R=245, G=55, B=0.
		/// This FromArgb overload always gives alpha 255, so a semi-transparent input comes back
		/// opaque.
		/// </summary>
		private static Color GetNegativ(this Color color)
		{
			return Color.FromArgb(255 - color.R, 255 - color.G, 255 - color.B);
		}

		/// <summary>
		/// Tries to read the appearance as interface T. The obj argument is used only to name the
		/// failing control's type in the message. On failure, the user sees an error box first, and
		/// then InvalidOperationException ends the calling ApplyAppearance, so any properties it
		/// set before this call stay applied.
		/// </summary>
		private static T GetAppearance<T>(this object obj, IAppearance appearance)
		{
			if (appearance is T castAppearance)
				return castAppearance;
			else
			{
				var message = "Failed to cast " + appearance.GetType().Name + " to " + typeof(T).Name + " for " + obj.GetType().FullName + ".";
				ThemeMessageBox.ShowError(null, message);
				throw new InvalidOperationException(message);
			}
		}

		/// <summary>
		/// Builds a new Font on every call. Font is IDisposable, so whatever receives it owns it.
		/// </summary>
		public static Font GetFont(FontInfo fontInfo)
		{
			return new Font(fontInfo.Name, fontInfo.Size, fontInfo.Style);
		}

		#region SharedProps

		/// <summary>
		/// Picks the config or the content tool tip appearance to match the kind of the given
		/// appearance. IConfigAppearance is tested first, so an appearance that implements both
		/// interfaces gets the config variant. An appearance of neither kind throws instead of
		/// returning false. False means only that MainUi or its theme manager is not available yet.
		/// </summary>
		private static bool TryGetToolTipAppearance(IAppearance appearance, out IToolTipAppearance toolTipAppearance)
		{
			var mainUi = MainUi.Instance;
			if (mainUi != null)
			{
				var themeManager = mainUi.ThemeManager;
				if (themeManager != null)
				{
					if (appearance is IConfigAppearance)
						toolTipAppearance = (IToolTipAppearance)themeManager.AppearanceManager.GetAppearance<ConfigToolTipAppearance>();
					else if (appearance is IContentAppearance)
						toolTipAppearance = (IToolTipAppearance)themeManager.AppearanceManager.GetAppearance<ContentToolTipAppearance>();
					else
						throw new ArgumentException("Invalid appearance in TryGetToolTipAppearance. IConfigAppearance or IContentAppearance expected.");
					return true;
				}
			}

			toolTipAppearance = null;
			return false;
		}

		/// <summary>
		/// Works like TryGetToolTipAppearance, but for the focus appearance: config before content,
		/// an exception for other kinds, and false only when MainUi or its theme manager is
		/// missing.
		/// </summary>
		private static bool TryGetFocusAppearance(this IAppearance appearance, out IFocusAppearance focusAppearance)
		{
			var mainUi = MainUi.Instance;
			if (mainUi != null)
			{
				var themeManager = mainUi.ThemeManager;
				if (themeManager != null)
				{
					if (appearance is IConfigAppearance)
						focusAppearance = (IFocusAppearance)themeManager.AppearanceManager.GetAppearance<ConfigFocusAppearance>();
					else if (appearance is IContentAppearance)
						focusAppearance = (IFocusAppearance)themeManager.AppearanceManager.GetAppearance<ContentFocusAppearance>();
					else
						throw new ArgumentException("Invalid appearance in TryGetFocusAppearance. IConfigAppearance or IContentAppearance expected.");
					return true;
				}
			}

			focusAppearance = null;
			return false;
		}

		/// <summary>
		/// Returns the theme manager's scrollbar appearance whenever MainUi and its theme manager
		/// both exist.
		/// </summary>
		private static bool TryGetScrollbarColorsAppearance(this IAppearance appearance, out IScrollbarColorsAppearance scrollBarColorsAppearance)
		{
			var mainUi = MainUi.Instance;
			if (mainUi != null)
			{
				var themeManager = mainUi.ThemeManager;
				if (themeManager != null)
				{
					scrollBarColorsAppearance = (IScrollbarColorsAppearance)themeManager.AppearanceManager.GetAppearance<ScrollbarAppearance>();
					return true;
				}
			}

			scrollBarColorsAppearance = null;
			return false;
		}

		/// <summary>
		/// Reads the context menu appearance straight from the theme manager, so context menus get
		/// their look without a caller passing an appearance in.
		/// </summary>
		private static bool TryGetContextMenuAppearance(out ContextMenuAppearance contextMenuAppearance)
		{
			var mainUi = MainUi.Instance;
			if (mainUi != null)
			{
				var themeManager = mainUi.ThemeManager;
				if (themeManager != null)
				{
					contextMenuAppearance = themeManager.AppearanceManager.GetAppearance<ContextMenuAppearance>();
					return true;
				}
			}

			contextMenuAppearance = default;
			return false;
		}

		/// <summary>
		/// Hands off to ToolTipFeature, so callers outside this class can build tool tip items.
		/// </summary>
		public static IToolTipItem GetToolTip(string text, IAppearance appearance)
		{
			return ToolTipFeature.GetToolTip(text, appearance);
		}

		#endregion

		#region ApplyAppearance Overloads

		/// <summary>
		/// The border is removed, and the same default background is used for both the control and
		/// the font preview area, so the preview blends into its host.
		/// </summary>
		private static void ApplyAppearance(FontViewer fontViewer, IAppearance appearance)
		{
			fontViewer.BorderStyle = BorderStyle.None;
			
			var defaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(fontViewer, appearance);
			fontViewer.BackColor = defaultColorsAppearance.DefaultBackground;
			fontViewer.FontBackColor = defaultColorsAppearance.DefaultBackground;
			fontViewer.FontForeColor = defaultColorsAppearance.DefaultForeground;
		}

		/// <summary>
		/// The grid is themed as a whole first, and then each additional header cell gets the table
		/// header font and colors. With no additional header cells, the header appearance is never
		/// requested, so a missing ITableHeaderAppearance throws only when at least one such cell
		/// exists.
		/// </summary>
		private static void ApplyAppearance(AdditionalGrid grid, IAppearance appearance)
		{
			ApplyAppearanceInternal(grid, appearance);

			foreach (var additionalHeaderCell in grid.AdditionalHeader)
			{
				var tableHeaderAppearance = GetAppearance<ITableHeaderAppearance>(grid, appearance);
				ApplyFont(additionalHeaderCell.Appearance.FontData, tableHeaderAppearance.TableHeaderFont);
				additionalHeaderCell.Appearance.BackColor = tableHeaderAppearance.TableHeaderBackground;
				additionalHeaderCell.Appearance.ForeColor = tableHeaderAppearance.TableHeaderForeground;
			}
		}

		/// <summary>
		/// The frame uses the alternate colors, while each clock face uses the default colors.
		/// Children that are not LabeledClock are left unchanged.
		/// </summary>
		private static void ApplyAppearance(ClocksControl clocksControl, IAppearance appearance)
		{
			var alternateColorsAppearance = GetAppearance<IAlternateColorsAppearance>(clocksControl, appearance);
			var defaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(clocksControl, appearance);
			var fieldChangeColorsAppearance = GetAppearance<IFieldChangeColorsAppearance>(clocksControl, appearance);
			var defaultFontAppearance = GetAppearance<IDefaultFontAppearance>(clocksControl, appearance);
			var borderColorAppearance = GetAppearance<IBorderColorAppearance>(clocksControl, appearance);
			var fontAppearance = GetAppearance<IDefaultFontAppearance>(clocksControl, appearance);

			clocksControl.BackColor = alternateColorsAppearance.AlternateBackground;
			clocksControl.ForeColor = alternateColorsAppearance.AlternateForeground;
			clocksControl.BorderColor = borderColorAppearance.Border;

			foreach (Control control in clocksControl.Controls)
			{
				if (control is LabeledClock labeledClock)
				{
					labeledClock.Label.BackColor = alternateColorsAppearance.AlternateBackground;
					labeledClock.Label.ForeColor = alternateColorsAppearance.AlternateForeground;

					labeledClock.Clock.BackColor = alternateColorsAppearance.AlternateBackground;
					labeledClock.Clock.DialColor = defaultColorsAppearance.DefaultBackground;
					labeledClock.Clock.BorderColor = defaultColorsAppearance.DefaultForeground;
					labeledClock.Clock.HourAndMinHand = defaultColorsAppearance.DefaultForeground;
					// The second hand takes the neutral change color. A clock running fast takes
					// the negative color and one running slow takes the positive color, the same
					// colors used for falling and rising values.
					labeledClock.Clock.SecHand = fieldChangeColorsAppearance.NeutralValuePrimary;
					labeledClock.Clock.RunFastTimeDifference = fieldChangeColorsAppearance.NegativeValuePrimary;
					labeledClock.Clock.RunSlowTimeDifference = fieldChangeColorsAppearance.PositiveValuePrimary;
					labeledClock.Clock.TextColor = defaultColorsAppearance.DefaultForeground;

					labeledClock.Label.Font = GetFont(fontAppearance.DefaultFont);
				}
			}
		}

		/// <summary>
		/// Without a theme manager this returns with no change. The corner square takes the
		/// scrollbar foreground color, so it matches the scrollbar parts beside it.
		/// </summary>
		private static void ApplyAppearance(ScrollbarCornerPanel scrollbarCornerPanel, IAppearance appearance, bool recursive)
		{
			if (!TryGetScrollbarColorsAppearance(appearance, out var scrollBarColorsAppearance))
				return;

			scrollbarCornerPanel.BackColor = scrollBarColorsAppearance.ScrollbarForeground;
		}

		/// <summary>
		/// Resets the Infragistics defaults on the inner group box and the check editor before any
		/// color is set, so the values set below are not overwritten by those defaults.
		/// </summary>
		private static void ApplyAppearance(RtsGroupBoxBase groupBoxBase, IAppearance appearance, bool recursive)
		{
			SetUltraControlBaseDefaults(groupBoxBase.InnerGroupBox);
			SetUltraControlBaseDefaults(groupBoxBase.UltraCheckEditor);

			var defaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(groupBoxBase, appearance);
			var disabledColorsAppearance = GetAppearance<IDisabledColorsAppearance>(groupBoxBase, appearance);

			groupBoxBase.InnerGroupBox.Appearance.BackColor = defaultColorsAppearance.DefaultBackground;
			groupBoxBase.InnerGroupBox.Appearance.ForeColor = defaultColorsAppearance.DefaultForeground;
			// The border color equals the background color, so the inner group box frame is not
			// visible.
			groupBoxBase.InnerGroupBox.Appearance.BorderColor = defaultColorsAppearance.DefaultBackground;
			groupBoxBase.InnerGroupBox.Appearance.BackColorDisabled = Color.Transparent;
			groupBoxBase.InnerGroupBox.Appearance.ForeColorDisabled = disabledColorsAppearance.DisabledForeground;

			// Without a theme, the expansion indicator images keep whatever they were set to
			// before.
			if (IAppearanceEx.TryGetTheme(appearance, out var theme))
			{
				groupBoxBase.InnerGroupBox.ExpansionIndicatorExpanded = theme.GetImage(ImageId.Command_ExpandVertical);
				groupBoxBase.InnerGroupBox.ExpansionIndicatorCollapsed = theme.GetImage(ImageId.Command_CollapseVertical);
			}

			// Header group boxes draw their caption in the bold font, and all others use the
			// default font. Both branches use the same header colors.
			if (groupBoxBase.IsHeaderGroupBox)
			{
				var boldFontAppearance = GetAppearance<IBoldFontAppearance>(groupBoxBase, appearance);

				groupBoxBase.InnerGroupBox.HeaderAppearance.BackColor = defaultColorsAppearance.DefaultBackground;
				groupBoxBase.InnerGroupBox.HeaderAppearance.ForeColor = defaultColorsAppearance.DefaultForeground;
				ApplyFont(groupBoxBase.InnerGroupBox.HeaderAppearance.FontData, boldFontAppearance.BoldFont);
			}
			else
			{
				var defaultFontAppearance = GetAppearance<IDefaultFontAppearance>(groupBoxBase, appearance);
				groupBoxBase.InnerGroupBox.HeaderAppearance.BackColor = defaultColorsAppearance.DefaultBackground;
				groupBoxBase.InnerGroupBox.HeaderAppearance.ForeColor = defaultColorsAppearance.DefaultForeground;
				ApplyFont(groupBoxBase.InnerGroupBox.HeaderAppearance.FontData, defaultFontAppearance.DefaultFont);
			}

			groupBoxBase.Panel1.BackColor = defaultColorsAppearance.DefaultBackground;
			groupBoxBase.Panel2.BackColor = defaultColorsAppearance.DefaultBackground;
			groupBoxBase.BackColor = defaultColorsAppearance.DefaultBackground;
			groupBoxBase.BorderStyle = BorderStyle.None;

			// The check editor is themed on every call, whether recursive is true or not.
			ApplyAppearance(groupBoxBase.UltraCheckEditor, appearance);

			if (recursive)
			{
				// Recursion visits only the inner group box's children. Controls placed directly
				// in Panel1 or Panel2 are not reached from here.
				foreach (Control control in groupBoxBase.InnerGroupBox.Controls)
				{
					ApplyAppearance(control, appearance);
				}
			}
		}

		/// <summary>
		/// Unlike the group box, this overload always themes its child controls, because it takes
		/// no recursive flag.
		/// </summary>
		private static void ApplyAppearance(ConfigControl configControl, IAppearance appearance)
		{
			if (IAppearanceEx.TryGetTheme(appearance, out var theme))
			{
				var rightButtonImage = theme.GetImage(ImageId.Navigation_Next);
				var leftButtonImage = theme.GetImage(ImageId.Navigation_Previous);
				var downButtonImage = theme.GetImage(ImageId.Navigation_NextUp);
				var upButtonImage = theme.GetImage(ImageId.Navigation_PreviousDown);
				var neverShowItemButton = theme.GetImage(ImageId.Navigation_FirstUp);
				var alwaysShowItemButton = theme.GetImage(ImageId.Navigation_LastDown);
				configControl.SetImages(rightButtonImage, leftButtonImage, downButtonImage, upButtonImage, neverShowItemButton, alwaysShowItemButton);
			}
			else
				configControl.ClearImages();

			foreach (Control control in configControl.Controls)
			{
				ApplyAppearance(control, appearance);
			}
		}

		/// <summary>
		/// The color and font picker overloads follow one pattern: font first, then colors, then
		/// each child control through the three-argument overload with true as its last argument.
		/// Cast failures in GetAppearance stop the call before any child is visited.
		/// </summary>
		public static void ApplyAppearance(ColorSelector colorSelector, IAppearance appearance)
		{
			var defaultFontAppearance = GetAppearance<IDefaultFontAppearance>(colorSelector, appearance);
			colorSelector.Font = GetFont(defaultFontAppearance.DefaultFont);

			var defaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(colorSelector, appearance);
			colorSelector.BackColor = defaultColorsAppearance.DefaultBackground;
			colorSelector.ForeColor = defaultColorsAppearance.DefaultForeground;

			foreach (Control control in colorSelector.Controls)
			{
				ApplyAppearance(control, appearance, true);
			}
		}

		public static void ApplyAppearance(Controls.ColorEditor colorEditor, IAppearance appearance)
		{
			colorEditor.BorderStyle = BorderStyle.None;

			var defaultFontAppearance = GetAppearance<IDefaultFontAppearance>(colorEditor, appearance);
			colorEditor.Font = GetFont(defaultFontAppearance.DefaultFont);

			var defaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(colorEditor, appearance);
			colorEditor.BackColor = defaultColorsAppearance.DefaultBackground;
			colorEditor.ForeColor = defaultColorsAppearance.DefaultForeground;

			foreach (Control control in colorEditor.Controls)
			{
				ApplyAppearance(control, appearance, true);
			}
		}

		/// <summary>
		/// Unlike ColorSelector, this control also has selection colors and a border color, and
		/// each comes from its own appearance interface.
		/// </summary>
		public static void ApplyAppearance(KnownColorsControl knownColorsControl, IAppearance appearance)
		{
			var defaultFontAppearance = GetAppearance<IDefaultFontAppearance>(knownColorsControl, appearance);
			knownColorsControl.Font = GetFont(defaultFontAppearance.DefaultFont);

			var defaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(knownColorsControl, appearance);
			knownColorsControl.BackColor = defaultColorsAppearance.DefaultBackground;
			knownColorsControl.ForeColor = defaultColorsAppearance.DefaultForeground;

			var selectionColorsAppearance = GetAppearance<ISelectionColorsAppearance>(knownColorsControl, appearance);
			knownColorsControl.SelectionBackColor = selectionColorsAppearance.SelectionBackground;
			knownColorsControl.SelectionForeColor = selectionColorsAppearance.SelectionForeground;

			var borderColorAppearance = GetAppearance<IBorderColorAppearance>(knownColorsControl, appearance);
			knownColorsControl.BorderColor = borderColorAppearance.Border;

			foreach (Control control in knownColorsControl.Controls)
			{
				ApplyAppearance(control, appearance, true);
			}
		}

		public static void ApplyAppearance(RecentColorsControl recentColorsControl, IAppearance appearance)
		{
			var defaultFontAppearance = GetAppearance<IDefaultFontAppearance>(recentColorsControl, appearance);
			recentColorsControl.Font = GetFont(defaultFontAppearance.DefaultFont);

			var defaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(recentColorsControl, appearance);
			recentColorsControl.BackColor = defaultColorsAppearance.DefaultBackground;
			recentColorsControl.ForeColor = defaultColorsAppearance.DefaultForeground;

			var selectionColorsAppearance = GetAppearance<ISelectionColorsAppearance>(recentColorsControl, appearance);
			recentColorsControl.SelectionBackColor = selectionColorsAppearance.SelectionBackground;
			recentColorsControl.SelectionForeColor = selectionColorsAppearance.SelectionForeground;

			var borderColorAppearance = GetAppearance<IBorderColorAppearance>(recentColorsControl, appearance);
			recentColorsControl.BorderColor = borderColorAppearance.Border;

			foreach (Control control in recentColorsControl.Controls)
			{
				ApplyAppearance(control, appearance, true);
			}
		}

		public static void ApplyAppearance(FontSelector fontSelector, IAppearance appearance)
		{
			var defaultFontAppearance = GetAppearance<IDefaultFontAppearance>(fontSelector, appearance);
			fontSelector.Font = GetFont(defaultFontAppearance.DefaultFont);

			var defaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(fontSelector, appearance);
			fontSelector.BackColor = defaultColorsAppearance.DefaultBackground;
			fontSelector.ForeColor = defaultColorsAppearance.DefaultForeground;

			foreach (Control control in fontSelector.Controls)
			{
				ApplyAppearance(control, appearance, true);
			}
		}

		/// <summary>
		/// The border uses the input border color, not the general border color that the other
		/// pickers use. The control must implement IToolTipManaged, or the cast below throws
		/// InvalidCastException.
		/// </summary>
		public static void ApplyAppearance(FontFamiliesControl fontFamiliesControl, IAppearance appearance)
		{
			var defaultFontAppearance = GetAppearance<IDefaultFontAppearance>(fontFamiliesControl, appearance);
			fontFamiliesControl.Font = GetFont(defaultFontAppearance.DefaultFont);

			var defaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(fontFamiliesControl, appearance);
			fontFamiliesControl.BackColor = defaultColorsAppearance.DefaultBackground;
			fontFamiliesControl.ForeColor = defaultColorsAppearance.DefaultForeground;

			var selectionColorsAppearance = GetAppearance<ISelectionColorsAppearance>(fontFamiliesControl, appearance);
			fontFamiliesControl.SelectionBackColor = selectionColorsAppearance.SelectionBackground;
			fontFamiliesControl.SelectionForeColor = selectionColorsAppearance.SelectionForeground;

			var inputAppearance = GetAppearance<IInputAppearance>(fontFamiliesControl, appearance);
			fontFamiliesControl.BorderColor = inputAppearance.InputBorder;

			// Themes the tool tip manager that belongs to this control, so its tool tips match the
			// control.
			ApplyAppearance(((IToolTipManaged)fontFamiliesControl).Manager, appearance);

			foreach (Control control in fontFamiliesControl.Controls)
			{
				ApplyAppearance(control, appearance, true);
			}
		}

		/// <summary>
		/// FontControl and ColorControl do not walk their child controls.
		/// </summary>
		public static void ApplyAppearance(FontControl fontControl, IAppearance appearance)
		{
			var defaultFontAppearance = GetAppearance<IDefaultFontAppearance>(fontControl, appearance);
			fontControl.Font = GetFont(defaultFontAppearance.DefaultFont);

			var defaultColorsAppearance = GetAppearance<IDefaultColorsAppearance>(fontControl, appearance);
			fontControl.BackColor = defaultColorsAppearance.DefaultBackground;
			fontControl.ForeColor = defaultColorsAppearance.DefaultForeground;

			var borderColorAppearance = GetAppearance<IBorderColorAppearance>(fontControl, appearance);
			fontControl.BorderColor = borderColorAppearance.Border;
		}

		public static void ApplyAppearance(ColorControl colorControl, IAppearance appearance)
		{
			var borderColorAppearance = GetAppearance<IBorderColorAppearance>(colorControl, appearance);
			colorControl.BorderColor = borderColorAppearance.Border;
		}

		/// <summary>
		/// Takes no appearance argument. Without a theme manager it does nothing, and the menu
		/// keeps its current colors.
		/// </summary>
		private static void ApplyAppearance(CustomContextMenuStripBase contextMenuStrip)
		{
			if (TryGetContextMenuAppearance(out var contextMenuAppearance))
			{
				var buttonHoverAppearance = GetAppearance<IButtonHoverAppearance>(contextMenuStrip, contextMenuAppearance);
				var borderColorAppearance = GetAppearance<IBorderColorAppearance>(contextMenuStrip, contextMenuAppearance);

				// The renderer receives the hover background, the hover border and the outer
				// border color.
				contextMenuStrip.SetRendererColors(buttonHoverAppearance.ButtonHoverBackground, buttonHoverAppearance.ButtonHoverBorder, borderColorAppearance.Border);

				// Only the top-level entries in Items are styled here. Entries inside submenus are
				// not visited by this loop.
				foreach (ToolStripItem ts in contextMenuStrip.Items)
				{
					ts.BackColor = buttonHoverAppearance.ButtonDefaultBackground;
					ts.ForeColor = buttonHoverAppearance.ButtonDefaultForeground;
					ts.Font = GetFont(buttonHoverAppearance.ButtonFont);
				}
			}
		}

		/// <summary>
		/// Dispatches by runtime type, testing types in the order written, and the first match
		/// wins. A toolbars manager needs two appearances (the first two are passed); every other
		/// type uses only the first, so any extra appearances are ignored. An object that matches
		/// no type passes through with no change and no error.
		/// </summary>
		public static void ApplyAppearance(object obj, params IAppearance[] appearances)
		{
			if (appearances == null || appearances.Length < 1)
				throw new ArgumentException("At least one appearance is required.");

			if (obj is UltraToolbarsManager)
			{
				if (appearances.Length > 1)
					ApplyAppearance((UltraToolbarsManager)obj, appearances[0], appearances[1]);
				else
					throw new ArgumentException("Two appearances required for UltraToolbarsManager.");
			}
			else if (obj is CellToolTip)
				ApplyAppearance((UltraToolTipManager)obj, appearances[0]);
			else if (obj is UltraDockManager)
				ApplyAppearance((UltraDockManager)obj, appearances[0]);
			else if (obj is UltraDesktopAlert)
				ApplyAppearance((UltraDesktopAlert)obj, appearances[0]);
			else if (obj is UltraGridCell)
				ApplyAppearance((UltraGridCell)obj, appearances[0]);
			else if (obj is IReportCellAppearance)
				ApplyAppearance((IReportCellAppearance)obj, appearances[0]);
		}

		/// <summary>
		/// With a single appearance argument, C# picks this overload over the params overload,
		/// because an overload that needs no params expansion is preferred. Controls go to the
		/// Control overload first, and then the object goes through the runtime-type dispatch as
		/// well.
		/// </summary>
		public static void ApplyAppearance(object obj, IAppearance appearance)
		{
			if (obj is Control)
				ApplyAppearance((Control)obj, appearance);
			// The array is built explicitly so that the call binds to the params overload. Passing
			// the appearance on its own here would call this same method again without end.
			ApplyAppearance(obj, new IAppearance[] { appearance });
		}

		#endregion
	}
}
