/*
 * Styles Infragistics drop-down grids, tab controls, single tabs, explorer bars and dock managers
 * from an IAppearance by writing colours, fonts and images onto each control's appearance objects.
 * Each overload reads typed sub-appearances through GetAppearance<T>, copies their values onto the
 * control, then builds creation and draw filter containers, adds features to them and installs
 * them with SetFilter. The ThemeTabControl and ThemeExplorerBar overloads call the shared internal
 * method first and then add features to the container it installed, so that call order must be
 * kept. Parts looked up with TryGet (theme, focus, scrollbar colours) are applied only when the
 * lookup succeeds, and tab controls and explorer bars can pass the appearance on to child
 * controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;

using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Look
{
  /// <summary>
  /// Provides functions to assign <see cref="IAppearance"/> to UI-Controls.
  /// </summary>
  public static partial class AppearanceUtil {

    #region ApplyAppearance

    /// <summary>
    /// Styles a drop-down grid: layout and row colours, borders, fonts, header and row-selector
    /// colours, alternate rows, grid lines, sort images and selection colours, then installs a
    /// tooltip creation filter and a focus draw filter.
    /// </summary>
    private static void ApplyAppearance(UltraDropDown dropDown, IAppearance appearance) {
      // Base defaults are applied before any appearance value, so the values below are the ones
      // that remain on the control.
      SetUltraControlBaseDefaults(dropDown);

      //UltraGridBase
      dropDown.DisplayLayout.Override.HeaderStyle = GetThemeBorderStyle();

      //UltraGridBase: DefaultColorsAppearance
      var defaultColorsAppearance = dropDown.GetAppearance<IDefaultColorsAppearance>(appearance);
      // The default colours go both on the layout's appearance and on the row appearance, so rows
      // and the empty area show the same background.
      dropDown.DisplayLayout.Appearance.BackColor = defaultColorsAppearance.DefaultBackground;
      dropDown.DisplayLayout.Appearance.ForeColor = defaultColorsAppearance.DefaultForeground;

      // Rows get their own copy of the defaults; RowAlternateAppearance further down overrides
      // them for alternate rows only.
      dropDown.DisplayLayout.Override.RowAppearance.BackColor = defaultColorsAppearance.DefaultBackground;
      dropDown.DisplayLayout.Override.RowAppearance.ForeColor = defaultColorsAppearance.DefaultForeground;

      //UltraGridBase: BorderColorAppearance
      var borderAppearance = dropDown.GetAppearance<IBorderColorAppearance>(appearance);
      // The plain and 3D-base border colours both get the single Border colour from the border
      // appearance.
      dropDown.DisplayLayout.Appearance.BorderColor = borderAppearance.Border;
      dropDown.DisplayLayout.Appearance.BorderColor3DBase = borderAppearance.Border;

      //DataElement: DefaultFontAppearance
      var defaultFontAppearance = dropDown.GetAppearance<IDefaultFontAppearance>(appearance);
      // Row text uses the default font, while headers and row selectors below use the table header
      // font.
      ApplyFont(dropDown.DisplayLayout.Override.RowAppearance.FontData, defaultFontAppearance.DefaultFont);

      //DataElement: TableHeaderAppearance
      var tableHeaderAppearance = dropDown.GetAppearance<ITableHeaderAppearance>(appearance);
      // Headers, hot-tracked headers, row selectors and hot-tracked row selectors all take the
      // same font and colours from the table header appearance.
      ApplyFont(dropDown.DisplayLayout.Override.HeaderAppearance.FontData, tableHeaderAppearance.TableHeaderFont);
      dropDown.DisplayLayout.Override.HeaderAppearance.BackColor = tableHeaderAppearance.TableHeaderBackground;
      dropDown.DisplayLayout.Override.HeaderAppearance.ForeColor = tableHeaderAppearance.TableHeaderForeground;
      // The gradient is switched off here and on the row selector, so BackColor is drawn as a flat
      // fill.
      dropDown.DisplayLayout.Override.HeaderAppearance.BackGradientStyle = GradientStyle.None;

      // Hot-track header colours equal the normal header colours, so pointing at a header doesn't
      // change its look.
      ApplyFont(dropDown.DisplayLayout.Override.HotTrackHeaderAppearance.FontData, tableHeaderAppearance.TableHeaderFont);
      dropDown.DisplayLayout.Override.HotTrackHeaderAppearance.BackColor = tableHeaderAppearance.TableHeaderBackground;
      dropDown.DisplayLayout.Override.HotTrackHeaderAppearance.ForeColor = tableHeaderAppearance.TableHeaderForeground;

      // Row selectors are styled like headers.
      ApplyFont(dropDown.DisplayLayout.Override.RowSelectorAppearance.FontData, tableHeaderAppearance.TableHeaderFont);
      dropDown.DisplayLayout.Override.RowSelectorAppearance.BackColor = tableHeaderAppearance.TableHeaderBackground;
      dropDown.DisplayLayout.Override.RowSelectorAppearance.ForeColor = tableHeaderAppearance.TableHeaderForeground;
      dropDown.DisplayLayout.Override.RowSelectorAppearance.BackGradientStyle = GradientStyle.None;

      // Hot-tracked row selectors also match the normal header colours.
      ApplyFont(dropDown.DisplayLayout.Override.HotTrackRowSelectorAppearance.FontData, tableHeaderAppearance.TableHeaderFont);
      dropDown.DisplayLayout.Override.HotTrackRowSelectorAppearance.BackColor = tableHeaderAppearance.TableHeaderBackground;
      dropDown.DisplayLayout.Override.HotTrackRowSelectorAppearance.ForeColor = tableHeaderAppearance.TableHeaderForeground;

      //DataElement: AlternateColorsAppearance
      var alternateColorsAppearance = dropDown.GetAppearance<IAlternateColorsAppearance>(appearance);
      // Alternate rows override the row colours set above with the alternate background and
      // foreground.
      dropDown.DisplayLayout.Override.RowAlternateAppearance.BackColor = alternateColorsAppearance.AlternateBackground;
      dropDown.DisplayLayout.Override.RowAlternateAppearance.ForeColor = alternateColorsAppearance.AlternateForeground;

      //DataElement: TableGridColorAppearance
      var gridColorAppearance = dropDown.GetAppearance<ITableGridColorAppearance>(appearance);
      // The grid line colour is written to row, alternate row and cell borders, each in both plain
      // and 3D-base form.
      dropDown.DisplayLayout.Override.RowAppearance.BorderColor = gridColorAppearance.TableGridColor;
      dropDown.DisplayLayout.Override.RowAppearance.BorderColor3DBase = gridColorAppearance.TableGridColor;
      dropDown.DisplayLayout.Override.RowAlternateAppearance.BorderColor = gridColorAppearance.TableGridColor;
      dropDown.DisplayLayout.Override.RowAlternateAppearance.BorderColor3DBase = gridColorAppearance.TableGridColor;
      dropDown.DisplayLayout.Override.CellAppearance.BorderColor = gridColorAppearance.TableGridColor;
      dropDown.DisplayLayout.Override.CellAppearance.BorderColor3DBase = gridColorAppearance.TableGridColor;

      //DataElement: SortIndicatorImages
      Theme theme;
      // Sort images are set only when a theme can be resolved; without one the drop-down keeps the
      // images it already had.
      if (appearance.TryGetTheme(out theme)) {
        dropDown.DisplayLayout.SortIndicatorAscendingImage = theme.GetImage(ImageId.Table_Ascending);
        dropDown.DisplayLayout.SortIndicatorDescendingImage = theme.GetImage(ImageId.Table_Descending);
      }

      // Selection colours are applied either to cells or to rows, depending on how a click selects
      // in this drop-down.
      var selectionColorsAppearance = dropDown.GetAppearance<ISelectionColorsAppearance>(appearance);
      // The click action picks which appearance gets the selection colours; for example a
      // drop-down set to RowSelect gets SelectedRowAppearance and ActiveRowAppearance coloured
      // while the cell appearances stay untouched.
      switch (dropDown.DisplayLayout.Override.CellClickAction) {
        // Cell selection colours both the selected and the active cell.
        case CellClickAction.CellSelect:
          dropDown.DisplayLayout.Override.SelectedCellAppearance.BackColor = selectionColorsAppearance.SelectionBackground;
          dropDown.DisplayLayout.Override.SelectedCellAppearance.ForeColor = selectionColorsAppearance.SelectionForeground;

          dropDown.DisplayLayout.Override.ActiveCellAppearance.BackColor = selectionColorsAppearance.SelectionBackground;
          dropDown.DisplayLayout.Override.ActiveCellAppearance.ForeColor = selectionColorsAppearance.SelectionForeground;
          break;
        // Row selection colours both the selected and the active row.
        case CellClickAction.RowSelect:
          dropDown.DisplayLayout.Override.SelectedRowAppearance.BackColor = selectionColorsAppearance.SelectionBackground;
          dropDown.DisplayLayout.Override.SelectedRowAppearance.ForeColor = selectionColorsAppearance.SelectionForeground;

          dropDown.DisplayLayout.Override.ActiveRowAppearance.BackColor = selectionColorsAppearance.SelectionBackground;
          dropDown.DisplayLayout.Override.ActiveRowAppearance.ForeColor = selectionColorsAppearance.SelectionForeground;
          break;
        // EditAndSelectText is handled like RowSelect and colours whole rows.
        case CellClickAction.EditAndSelectText:
          dropDown.DisplayLayout.Override.SelectedRowAppearance.BackColor = selectionColorsAppearance.SelectionBackground;
          dropDown.DisplayLayout.Override.SelectedRowAppearance.ForeColor = selectionColorsAppearance.SelectionForeground;

          dropDown.DisplayLayout.Override.ActiveRowAppearance.BackColor = selectionColorsAppearance.SelectionBackground;
          dropDown.DisplayLayout.Override.ActiveRowAppearance.ForeColor = selectionColorsAppearance.SelectionForeground;
          break;
        // Default is handled like CellSelect and colours cells.
        case CellClickAction.Default:
          dropDown.DisplayLayout.Override.SelectedCellAppearance.BackColor = selectionColorsAppearance.SelectionBackground;
          dropDown.DisplayLayout.Override.SelectedCellAppearance.ForeColor = selectionColorsAppearance.SelectionForeground;

          dropDown.DisplayLayout.Override.ActiveCellAppearance.BackColor = selectionColorsAppearance.SelectionBackground;
          dropDown.DisplayLayout.Override.ActiveCellAppearance.ForeColor = selectionColorsAppearance.SelectionForeground;
          break;
        // Any click action without a case throws, so a drop-down using another CellClickAction
        // fails here until a case is added for it.
        default:
          throw new ApplicationException("Unhandeled cell click action '" + dropDown.DisplayLayout.Override.CellClickAction.ToString() + "' in  ApplyAppearance for UltraDropDown.");
      }


      // The creation filter container carries the tooltip feature for this drop-down and is
      // installed through SetFilter.
      var creationContainer = new CreationFilterContainer(dropDown);
      creationContainer.AddFeature(new ToolTipFeature(appearance));
      SetFilter(dropDown, creationContainer);

      // The draw filter container is installed even when it holds no feature, which happens when
      // no focus appearance is found.
      IFocusAppearance focusAppearance;
      var drawFilterContainer = new DrawFilterContainer(dropDown);
      if (appearance.TryGetFocusAppearance(out focusAppearance)) {
        drawFilterContainer.AddFeature(new FocusRectangleFeature(focusAppearance));
      }
      SetFilter(dropDown, drawFilterContainer);

    }

    /// <summary>
    /// Runs the shared tab-control styling and then adds the theme's own tab list feature when that
    /// button is enabled.
    /// </summary>
    private static void ApplyAppearance(ThemeTabControl tabControl, IAppearance appearance, Boolean recursive) {
      ApplyAppearanceInternal(tabControl, appearance, recursive);

      // The cast relies on the CreationFilterContainer that ApplyAppearanceInternal has just
      // passed to SetFilter, so the internal call must come first; ShowTabListButton itself is set
      // to False there, and this feature stands in for it.
      if (tabControl.ShowThemeTabListButton) {
        ((CreationFilterContainer)tabControl.CreationFilter).AddFeature(new TabListFeature(appearance, tabControl));
      }
    }
    /// <summary>
    /// Plain tab controls get the shared styling only, without the tab list feature.
    /// </summary>
    private static void ApplyAppearance(UltraTabControlBase tabControl, IAppearance appearance, Boolean recursive) {
      ApplyAppearanceInternal(tabControl, appearance, recursive);
    }
    /// <summary>
    /// Sets style, colours, fonts and scroll button look of a tab control, optionally styles its
    /// child controls, then installs tooltip, focus, tab-drawing and image-painter filters.
    /// </summary>
    private static void ApplyAppearanceInternal(UltraTabControlBase tabControl, IAppearance appearance, Boolean recursive) {
      // Base defaults come first so the fixed style settings and appearance values below are not
      // overwritten.
      SetUltraControlBaseDefaults(tabControl);

      //UltraTabbControl: AppearanceBase
      tabControl.Style = UltraTabControlStyle.VisualStudio2012Dock;
      // The view style is set after Style, and the built-in tab list button is turned off.
      tabControl.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.Default;
      tabControl.ShowTabListButton = DefaultableBoolean.False;

      //UltraTabControlBase: TabControlAppearance
      var tabControlAppearance = tabControl.GetAppearance<ITabControlAppearance>(appearance);
      // Normal and active tabs share TabFont and differ only in colour, default versus selection.
      ApplyFont(tabControl.Appearance.FontData, tabControlAppearance.TabFont);
      tabControl.Appearance.BackColor = tabControlAppearance.TabDefaultBackground;
      tabControl.Appearance.ForeColor = tabControlAppearance.TabDefaultForeground;

      ApplyFont(tabControl.ActiveTabAppearance.FontData, tabControlAppearance.TabFont);
      tabControl.ActiveTabAppearance.BackColor = tabControlAppearance.TabSelectionBackground;
      tabControl.ActiveTabAppearance.ForeColor = tabControlAppearance.TabSelectionForeground;

      // The tab page border colour is written to both the plain and 3D-base border colour of the
      // control appearance.
      tabControl.Appearance.BorderColor = tabControlAppearance.TabPageBorder;
      tabControl.Appearance.BorderColor3DBase = tabControlAppearance.TabPageBorder;

      // The header strip behind the tabs uses the control background, while the client area uses
      // the page background.
      tabControl.TabHeaderAreaAppearance.BackColor = tabControlAppearance.TabControlBackground;
      tabControl.ClientAreaAppearance.BackColor = tabControlAppearance.TabPageBackground;

      //UltraTabControlBase: ScrollbarColorsAppearance
      IScrollbarColorsAppearance scrollbarColorsAppearance;
      // The scroll button colours and the image painter below are only set when the lookup
      // succeeds.
      bool hasScrollbarColorsAppearance = appearance.TryGetScrollbarColorsAppearance(out scrollbarColorsAppearance);

      // The scroll buttons always get the control background and no gradient, even when no
      // scrollbar colours are found.
      tabControl.ScrollButtonAppearance.BackColor = tabControlAppearance.TabControlBackground;
      tabControl.ScrollButtonAppearance.BackGradientStyle = GradientStyle.None;
      // Border, foreground and track border come from the scrollbar colours, which are only
      // assigned when the lookup succeeded.
      if (hasScrollbarColorsAppearance) {
        tabControl.ScrollButtonAppearance.BorderColor = scrollbarColorsAppearance.ScrollbarBorder;
        tabControl.ScrollButtonAppearance.BorderColor3DBase = scrollbarColorsAppearance.ScrollbarBorder;
        tabControl.ScrollButtonAppearance.ForeColor = scrollbarColorsAppearance.ScrollbarForeground;

        // The track border uses GetNegativ of the scrollbar foreground instead of a value from the
        // appearance.
        tabControl.ScrollTrackAppearance.BorderColor = scrollbarColorsAppearance.ScrollbarForeground.GetNegativ();
      }

      //UltraTabControlBase: DisabledColorAppearance
      var disabledColorsAppearance = tabControl.GetAppearance<IDisabledColorsAppearance>(appearance);

      // Only the disabled foreground is taken from the disabled colours here; TabControlFeature
      // gets the whole object for drawing.
      tabControl.Appearance.ForeColorDisabled = disabledColorsAppearance.DisabledForeground;

      // With recursive set, every child control, including the tab pages, goes through the general
      // ApplyAppearance overload before this control's own filters are installed.
      if (recursive) {
        foreach (Control control in tabControl.Controls) {
          ApplyAppearance(control, appearance, recursive);
        }
      }

      // Tooltips are added through a creation filter container installed on the tab control.
      var creationContainer = new CreationFilterContainer(tabControl);
      creationContainer.AddFeature(new ToolTipFeature(appearance));
      SetFilter(tabControl, creationContainer);

      // Draw features are added in order: focus rectangle when available, tab drawing always,
      // image painter only with scrollbar colours.
      var drawFilterContainer = new DrawFilterContainer(tabControl);
      IFocusAppearance focusAppearance;
      if (appearance.TryGetFocusAppearance(out focusAppearance)) {
        drawFilterContainer.AddFeature(new FocusRectangleFeature(focusAppearance));
      }
      // TabControlFeature gets the same tab and disabled colour objects used for the properties
      // above, so drawn tabs use the same colours as those properties.
      drawFilterContainer.AddFeature(
        new TabControlFeature(appearance, tabControlAppearance, disabledColorsAppearance)
      );
      // The image painter needs the scrollbar colours, so it is skipped when the lookup failed.
      if (hasScrollbarColorsAppearance) {
        drawFilterContainer.AddFeature(new ImagePainterFeature(scrollbarColorsAppearance));
      }
      SetFilter(tabControl, drawFilterContainer);
    }
    /// <summary>
    /// Public and hidden from the editor: sets colour, background, font and image of one tab, and
    /// only for the arguments that are not null; for example passing only foreGround changes the
    /// three ForeColors and nothing else.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static void ApplyAppearance(UltraTab tab, Theme activeTheme, Color? foreGround = null, Color? backGround = null, FontInfo? font = null, ImageId? imageId = null) {
      // The foreground goes to the normal, active and selected appearance so the tab text keeps
      // one colour in all three states.
      if (foreGround != null) {
        tab.Appearance.ForeColor = foreGround.Value;
        tab.ActiveAppearance.ForeColor = foreGround.Value;
        tab.SelectedAppearance.ForeColor = foreGround.Value;
      }
      // Every background write is paired with switching off the gradient, so the colour is drawn
      // flat.
      if (backGround != null) {
        tab.Appearance.BackColor = backGround.Value;
        tab.Appearance.BackGradientStyle = GradientStyle.None;
        tab.ActiveAppearance.BackColor = backGround.Value;
        tab.ActiveAppearance.BackGradientStyle = GradientStyle.None;
        tab.SelectedAppearance.BackColor = backGround.Value;
        tab.SelectedAppearance.BackGradientStyle = GradientStyle.None;
      }
      // The font is written to all three appearances, like the colours.
      if (font != null) {
        tab.Appearance.FontData.ApplyFont(font.Value);
        tab.ActiveAppearance.FontData.ApplyFont(font.Value);
        tab.SelectedAppearance.FontData.ApplyFont(font.Value);
      }
      // A null imageId leaves the images alone, while ImageId.None sets all three images to null.
      if (imageId != null) {
        Image image = null;
        Image activeTabImage = null;
        // The image is coloured by a foreground colour; which one depends on whether the tab has
        // its own ForeColor in all three appearances.
        if (imageId != ImageId.None) {
          // When all three tab ForeColors are set, for example after foreGround was passed above,
          // the tab's resolved foreground colours one image used for every state.
          if (tab.Appearance.ForeColor != Color.Empty && tab.ActiveAppearance.ForeColor != Color.Empty && tab.SelectedAppearance.ForeColor != Color.Empty) {
            var appearanceData = new AppearanceData(); //Just one way to access the color
            tab.ResolveAppearance(ref appearanceData, AppearancePropFlags.ForeColor);
            image = activeTheme.GetImage(imageId.Value, appearanceData.ForeColor);
            activeTabImage = image;
          }
          else {
            // Otherwise the normal image takes the tab control's foreground and the active image
            // takes the control's active-tab foreground when set, else it reuses the normal image.
            image = activeTheme.GetImage(imageId.Value, tab.TabControl.Appearance.ForeColor);
            if (tab.TabControl.ActiveTabAppearance.ForeColor != Color.Empty) {
              activeTabImage = activeTheme.GetImage(imageId.Value, tab.TabControl.ActiveTabAppearance.ForeColor);
            }
            else {
              activeTabImage = image;
            }
          }
        }
        // Selected and active appearances share the active image, while the normal appearance gets
        // the plain one.
        tab.Appearance.Image = image;
        tab.ActiveAppearance.Image = activeTabImage;
        tab.SelectedAppearance.Image = activeTabImage;
      }
      
    }

    /// <summary>
    /// Runs the shared explorer-bar styling, then adds focus and explorer-bar drawing to its draw
    /// filter and sets theme collapse and expand images.
    /// </summary>
    private static void ApplyAppearance(ThemeExplorerBar explorerBar, IAppearance appearance) {
      // The casts below rely on ApplyAppearanceInternal having installed a DrawFilterContainer on
      // every path that returns, so this call must come first.
      ApplyAppearanceInternal(explorerBar, appearance);

      IFocusAppearance focusAppearance;
      if (appearance.TryGetFocusAppearance(out focusAppearance)) {
        ((DrawFilterContainer) explorerBar.DrawFilter).AddFeature(new FocusRectangleFeature(focusAppearance));
      }
      ((DrawFilterContainer) explorerBar.DrawFilter).AddFeature(new ExplorerBarFeature());
      
      // Collapse and expand images are set only when a theme is found.
      Theme theme;
      if (appearance.TryGetTheme(out theme)) {
        explorerBar.CollapseImage = theme.GetImage(ImageId.Command_CollapseHorizontal);
        explorerBar.ExpandImage = theme.GetImage(ImageId.Command_ExpandHorizontal);
      }
      
    }
    /// <summary>
    /// Plain explorer bars get the shared styling only.
    /// </summary>
    private static void ApplyAppearance(UltraExplorerBar explorerBar, IAppearance appearance) {
      ApplyAppearanceInternal(explorerBar, appearance);
    }
    /// <summary>
    /// Styles an explorer bar one of two ways depending on the appearance's kind, then always
    /// installs an image-painter draw filter.
    /// </summary>
    private static void ApplyAppearanceInternal(UltraExplorerBar explorerBar, IAppearance appearance) {
      var groupCount = 0;
      // Both flags test the appearance object itself; when it is both kinds, only the settings
      // branch runs.
      var useGroupSettings = (appearance is IConfigAppearance);
      var useGroupContent = (appearance is IContentAppearance);
      // The settings branch styles the bar as an Outlook-style navigation pane with fonts and
      // colours from the appearance.
      if (useGroupSettings) {
        //UltraControlBase: WindowsXPCommandbarDefaults
        SetUltraControlBaseDefaults(explorerBar);

        //UltraWinExplorerBar
        explorerBar.ViewStyle = UltraExplorerBarViewStyle.OutlookNavigationPane;
        // Small group header images, no overflow button area and no group tooltips are fixed parts
        // of this look.
        explorerBar.UseLargeGroupHeaderImages = DefaultableBoolean.False;
        explorerBar.NavigationOverflowButtonAreaVisible = false;
        explorerBar.GroupSettings.ShowToolTips = DefaultableBoolean.False;

        //UltraExplorerBarSettings and UltraExplorerBar: DefaultFontAppearance
        var defaultFontAppearance = explorerBar.GetAppearance<IDefaultFontAppearance>(appearance);
        // The enlarged font is used for the navigation pane header and the collapsed group area;
        // other areas use the default font.
        var enlargedFontAppearance = explorerBar.GetAppearance<IEnlargedFontAppearance>(appearance);
        var defaultColorsAppearance = explorerBar.GetAppearance<IDefaultColorsAppearance>(appearance);
        var selectionColorsAppearance = explorerBar.GetAppearance<ISelectionColorsAppearance>(appearance);
        var borderColorAppearance = explorerBar.GetAppearance<IBorderColorAppearance>(appearance);

        //UltraWinExplorerBar: AppearanceBase
        var appearanceBase = explorerBar.Appearance;
        // The bar, pane header, group headers and overflow area share the default colours, each
        // without a gradient.
        appearanceBase.FontData.ApplyFont(defaultFontAppearance.DefaultFont);
        appearanceBase.BackColor = defaultColorsAppearance.DefaultBackground;
        appearanceBase.BackGradientStyle = GradientStyle.None;
        appearanceBase.ForeColor = defaultColorsAppearance.DefaultForeground;
        appearanceBase.BorderColor = borderColorAppearance.Border;
        appearanceBase.BorderColor3DBase = borderColorAppearance.Border;

        //UltraExplorerBar: NavigationPaneHeaderAppearance
        var appearanceBase2 = explorerBar.GroupSettings.AppearancesSmall.NavigationPaneHeaderAppearance;
        // The navigation pane header uses the enlarged font with the default colours.
        appearanceBase2.FontData.ApplyFont(enlargedFontAppearance.EnlargedFont);
        appearanceBase2.BackColor = defaultColorsAppearance.DefaultBackground;
        appearanceBase2.BackGradientStyle = GradientStyle.None;
        appearanceBase2.ForeColor = defaultColorsAppearance.DefaultForeground;

        //HeaderAppearance
        var appearanceBase3 = explorerBar.GroupSettings.AppearancesSmall.HeaderAppearance;
        appearanceBase3.FontData.ApplyFont(defaultFontAppearance.DefaultFont);
        appearanceBase3.BackColor = defaultColorsAppearance.DefaultBackground;
        appearanceBase3.BackGradientStyle = GradientStyle.None;
        appearanceBase3.ForeColor = defaultColorsAppearance.DefaultForeground;

        //ActiveHeaderAppearance
        explorerBar.GroupSettings.AppearancesSmall.ActiveHeaderAppearance.Reset();

        //SelectedHeaderAppearance
        var appearanceBase5 = explorerBar.GroupSettings.AppearancesSmall.SelectedHeaderAppearance;
        appearanceBase5.FontData.ApplyFont(defaultFontAppearance.DefaultFont);
        appearanceBase5.BackColor = selectionColorsAppearance.SelectionBackground;
        appearanceBase5.BackGradientStyle = GradientStyle.None;
        appearanceBase5.ForeColor = selectionColorsAppearance.SelectionForeground;

        // Hot-tracked headers use the selection colours, so a pointed-at header looks like the
        // selected one.
        explorerBar.GroupSettings.AppearancesSmall.HeaderHotTrackAppearance.BackColor = selectionColorsAppearance.SelectionBackground;
        explorerBar.GroupSettings.AppearancesSmall.HeaderHotTrackAppearance.BackGradientStyle = GradientStyle.None;
        explorerBar.GroupSettings.AppearancesSmall.HeaderHotTrackAppearance.ForeColor = selectionColorsAppearance.SelectionForeground;

        //NavigationOverflowButtonAreaAppearance
        var appearanceBase8 = explorerBar.NavigationOverflowButtonAreaAppearance;
        appearanceBase8.FontData.ApplyFont(defaultFontAppearance.DefaultFont);
        appearanceBase8.BackColor = defaultColorsAppearance.DefaultBackground;
        appearanceBase8.BackGradientStyle = GradientStyle.None;
        appearanceBase8.ForeColor = defaultColorsAppearance.DefaultForeground;

        //NavigationPaneCollapsedGroupAreaAppearance
        var appearanceBase10 = explorerBar.GroupSettings.AppearancesSmall.NavigationPaneCollapsedGroupAreaAppearance;
        appearanceBase10.FontData.ApplyFont(enlargedFontAppearance.EnlargedFont);
        appearanceBase10.BackColor = defaultColorsAppearance.DefaultBackground;
        appearanceBase10.BackGradientStyle = GradientStyle.None;
        appearanceBase10.ForeColor = defaultColorsAppearance.DefaultForeground;

        //NavigationSplitterAppearance
        var appearanceBase12 = explorerBar.NavigationSplitterAppearance;
        // The splitter uses the border colour for background and both border colours.
        appearanceBase12.BackColor = borderColorAppearance.Border;
        appearanceBase12.BorderColor = borderColorAppearance.Border;
        appearanceBase12.BorderColor3DBase = borderColorAppearance.Border;
        appearanceBase12.BackGradientStyle = GradientStyle.None;
        appearanceBase12.ForeColor = Color.Gold;

      }
      else if (useGroupContent) {
        // The content branch passes the appearance on to what the groups contain, and throws when
        // there are no groups.
        if (explorerBar.Groups.Count > 0) {
          // A first group holding exactly one ThemeTree goes to the ThemeTree overload.
          if (explorerBar.Groups[groupCount].Container.Controls.Count == 1 && explorerBar.Groups[0].Container.Controls[0] is ThemeTree) {
            var themeTree = (ThemeTree) explorerBar.Groups[0].Container.Controls[0];
            ApplyAppearance(themeTree, appearance);
          }
          else if (explorerBar.Groups[groupCount].Container.Controls.Count == 1 && !(explorerBar.Groups[0].Container.Controls[0] is IToolTipManaged)) {
            // A single control that doesn't implement IToolTipManaged is styled through the
            // general overload with recursion on.
            ApplyAppearance(explorerBar.Groups[0].Container.Controls[0], appearance, true);
          }
          else {
            // In any other case every group with exactly one control is styled, and that control's
            // tooltip manager is set to watermark style.
            foreach (UltraExplorerBarGroup group in explorerBar.Groups) {
              if (group.Container.Controls.Count == 1) {
                // The cast after this call assumes the control implements IToolTipManaged and
                // throws InvalidCastException if it doesn't.
                ApplyAppearance(group.Container.Controls[0], appearance, true);
                ((IToolTipManaged)group.Container.Controls[0]).Manager.DisplayStyle = ToolTipDisplayStyle.WatermarkStyle;
              }
            }
          }
        }
        else {
          // A content appearance on an explorer bar without groups is rejected with
          // ArgumentException.
          throw new ArgumentException("UltraExplorerBar has not the expected Navigator-Settup.");
        }
      }
      // This filter is installed on every path that doesn't throw, which the ThemeExplorerBar
      // overload depends on when it casts DrawFilter.
      var designContainer = new DrawFilterContainer(explorerBar);
      designContainer.AddFeature(new ImagePainterFeature(appearance));
      SetFilter(explorerBar, designContainer);
    }

    /// <summary>
    /// Styles a dock manager's default pane captions, tabs and pane area, then installs focus and
    /// dock-manager draw features.
    /// </summary>
    private static void ApplyAppearance(UltraDockManager dockManager, IAppearance appearance) {
      // After the base defaults, five Reset calls clear the active caption, active tab, active
      // pane, tab and tab area appearances, so only the values assigned below stay on the default
      // settings.
      SetUltraControlBaseDefaults(dockManager);

      // Default
      dockManager.DefaultPaneSettings.ResetActiveCaptionAppearance();
      dockManager.DefaultPaneSettings.ResetActiveTabAppearance();
      dockManager.DefaultPaneSettings.ResetActivePaneAppearance();
      dockManager.DefaultPaneSettings.ResetTabAppearance();
      dockManager.DefaultGroupSettings.ResetTabAreaAppearance();


      // Tooltips of the dock manager are switched off.
      dockManager.ShowToolTips = false;

      //DockManager: DefaultFontAppearance and DefaultColorsAppearance
      var defaultFontAppearance = dockManager.GetAppearance<IDefaultFontAppearance>(appearance);
      // Default font, colours and background gradient style the inactive pane captions.
      var defaultColorsAppearance = dockManager.GetAppearance<IDefaultColorsAppearance>(appearance);
      var defaultBackgroundGradient = dockManager.GetAppearance<IDefaultBackgroundGradient>(appearance);

      //DockManager: PaneSettings: CaptionAppearance
      var appearanceBase = dockManager.DefaultPaneSettings.CaptionAppearance;
      // The gradient is applied after BackColor through ApplyGradient with the default background
      // gradient.
      appearanceBase.FontData.ApplyFont(defaultFontAppearance.DefaultFont);
      appearanceBase.BackColor = defaultColorsAppearance.DefaultBackground;
      appearanceBase.ApplyGradient(defaultBackgroundGradient.DefaultBackgroundGradient);
      appearanceBase.ForeColor = defaultColorsAppearance.DefaultForeground;

      //DockManager: PaneSettings: ActiveCaptionAppearance
      var appParent = dockManager.DefaultPaneSettings.ActiveCaptionAppearance;
      // Active captions use the selection colours and selection gradient instead of the defaults.
      var selectionColorsAppearance = dockManager.GetAppearance<ISelectionColorsAppearance>(appearance);
      var selectionBackgroundGradient = dockManager.GetAppearance<ISelectionBackgroundGradient>(appearance);
      appParent.BackColor = selectionColorsAppearance.SelectionBackground;
      appParent.ApplyGradient(selectionBackgroundGradient.SelectionBackgroundGradient);
      appParent.ForeColor = selectionColorsAppearance.SelectionForeground;

      //DockManager: BorderColorAppearance
      var borderColorAppearance = dockManager.GetAppearance<IBorderColorAppearance>(appearance);
      // The drag window takes the border colour.
      dockManager.DragWindowColor = borderColorAppearance.Border;

      //TabControlAppearance and ScrollbarColorsAppearance
      var tabControlAppearance = dockManager.GetAppearance<ITabControlAppearance>(appearance);
      // Pane tabs get the tab-control colours: default colours for normal tabs, selection colours
      // for the selected tab, all with TabFont.
      dockManager.DefaultPaneSettings.TabAppearance.BackColor = tabControlAppearance.TabDefaultBackground;
      dockManager.DefaultPaneSettings.TabAppearance.BackGradientStyle = GradientStyle.None;

      dockManager.DefaultPaneSettings.TabAppearance.ForeColor = tabControlAppearance.TabDefaultForeground;
      dockManager.DefaultPaneSettings.SelectedTabAppearance.BackColor = tabControlAppearance.TabSelectionBackground;
      dockManager.DefaultPaneSettings.SelectedTabAppearance.ForeColor = tabControlAppearance.TabSelectionForeground;

      // The pane background uses the tab control background without a gradient.
      dockManager.DefaultPaneSettings.PaneAppearance.BackColor = tabControlAppearance.TabControlBackground;
      dockManager.DefaultPaneSettings.PaneAppearance.BackGradientStyle = GradientStyle.None;

      //Apply Font to Text in TabPages
      dockManager.DefaultPaneSettings.TabAppearance.FontData.ApplyFont(tabControlAppearance.TabFont);

      // The selection border colours are read only to be handed to DockManagerFeature.
      var selectionBorderColorAppearance = dockManager.GetAppearance<ISelectionBorderColorAppearance>(appearance);
      IFocusAppearance focusAppearance;
      // The focus rectangle is added only when a focus appearance exists; the dock-manager feature
      // is always added.
      var drawContainer = new DrawFilterContainer(dockManager);
      if (appearance.TryGetFocusAppearance(out focusAppearance)) {
        drawContainer.AddFeature(new FocusRectangleFeature(focusAppearance));
      }
      // The feature gets the border colours and the tab control background from the appearances
      // read above.
      drawContainer.AddFeature(new DockManagerFeature(borderColorAppearance, selectionBorderColorAppearance, tabControlAppearance.TabControlBackground));
      SetFilter(dockManager, drawContainer);
    }
    #endregion
  }
}
