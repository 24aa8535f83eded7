/*
 * Copies a theme's colours, fonts and images onto Infragistics list views, trees and grids, and
 * colours a single grid cell by the alert status held in its Tag. Each control method starts from
 * SetUltraControlBaseDefaults and the control's current border styles, then fetches typed facets
 * of the IAppearance one at a time and writes their values into the control's appearance objects.
 * Optional facets (scrollbar, focus, theme) are fetched with Try methods, and the scrollbar result
 * is used twice: once for colours and again to decide whether a ScrollBarFeature is drawn. Each
 * control method ends by building a DrawFilterContainer bound to the control, adding paint
 * features in order, and installing it with SetFilter. The grid also installs a
 * CreationFilterContainer for tooltips, and it throws ApplicationException for click actions or
 * column styles it does not handle.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinScrollBar;

using MarketManager.Ui.Look.Controls;
using Galsato.Middleware.DataModel.Alert;
using Raldator.Gdi;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// Provides static methods for setting and applying various <see cref="Theme"/> properties. 
    /// </summary>
    public static partial class AppearanceUtil
    {
        #region User Interface - UltraWinListView

        /// <summary>
        /// Themes an UltraListView in stages: border and header styles, then body, sub-item, column
        /// header, scrollbar and selection colours, and finally a draw filter whose features depend
        /// on which optional facets the appearance supplies and on ShowGroups.
        /// </summary>
        private static void ApplyAppearance(UltraListView listView, IAppearance appearance)
        {
            // Runs first, so any property it touches that is assigned again below ends up with the
            // theme value set here.
            SetUltraControlBaseDefaults(listView);

            // The current style is passed in so GetThemeBorderStyle can derive the themed value
            // from it; the header style on the next line uses the parameterless overload instead.
            listView.BorderStyle = GetThemeBorderStyle(listView.BorderStyle);

            listView.ViewSettingsDetails.ColumnHeaderStyle = GetThemeBorderStyle();

            listView.ViewSettingsDetails.ColumnHeaderBorderStyle = GetThemeBorderStyle(listView.ViewSettingsDetails.ColumnHeaderBorderStyle);

            // The input and disabled facets style both the list body and the detail sub-items, so
            // cells match the surrounding list in the enabled and the disabled state alike.
            IInputAppearance input = GetAppearance<IInputAppearance>(listView, appearance);
            IDisabledColorsAppearance disabled = GetAppearance<IDisabledColorsAppearance>(listView, appearance);

            // General.
            listView.Appearance.BackColor = input.InputBackground;
            listView.Appearance.ForeColor = input.InputForeground;
            listView.Appearance.BackColorDisabled = disabled.DisabledBackground;
            listView.Appearance.ForeColorDisabled = disabled.DisabledForeground;
            listView.Appearance.BorderColor = input.InputBorder;
            listView.Appearance.BorderColor3DBase = input.InputBorder;
            ApplyFont(listView.Appearance.FontData, input.InputFont);

            // Sub Items.
            listView.ViewSettingsDetails.SubItemAppearance.BackColor = input.InputBackground;
            listView.ViewSettingsDetails.SubItemAppearance.ForeColor = input.InputForeground;
            listView.ViewSettingsDetails.SubItemAppearance.BackColorDisabled = disabled.DisabledBackground;
            listView.ViewSettingsDetails.SubItemAppearance.ForeColorDisabled = disabled.DisabledForeground;

            ApplyFont(listView.ViewSettingsDetails.SubItemAppearance.FontData, input.InputFont);

            // Column headers take the table header colours and font; the gradient is switched off
            // so the flat header background shows exactly as set.
            ITableHeaderAppearance tableHeader = GetAppearance<ITableHeaderAppearance>(listView, appearance);

            // Column Header.
            listView.ViewSettingsDetails.ColumnHeaderAppearance.BackColor = tableHeader.TableHeaderBackground;
            listView.ViewSettingsDetails.ColumnHeaderAppearance.BackGradientStyle = GradientStyle.None;
            listView.ViewSettingsDetails.ColumnHeaderAppearance.ForeColor = tableHeader.TableHeaderForeground;
            ApplyFont(listView.ViewSettingsDetails.ColumnHeaderAppearance.FontData, tableHeader.TableHeaderFont);

            // One grid line colour is used for header and sub-item borders, including the 3D base
            // colour, so header lines and cell lines match.
            ITableGridColorAppearance tableGridColor = GetAppearance<ITableGridColorAppearance>(listView, appearance);

            // Column Header.
            listView.ViewSettingsDetails.ColumnHeaderAppearance.BorderColor = tableGridColor.TableGridColor;
            listView.ViewSettingsDetails.ColumnHeaderAppearance.BorderColor3DBase = tableGridColor.TableGridColor;

            // Sub Items.
            listView.ViewSettingsDetails.SubItemAppearance.BorderColor = tableGridColor.TableGridColor;
            listView.ViewSettingsDetails.SubItemAppearance.BorderColor3DBase = tableGridColor.TableGridColor;

            // The out value is read again further down, so the result of
            // TryGetScrollbarColorsAppearance decides both whether these colours are set and
            // whether a ScrollBarFeature is added to the draw filter.
            IScrollbarColorsAppearance scrollbar;
            if (TryGetScrollbarColorsAppearance(appearance, out scrollbar))
            {
                // Scrollbar.
                listView.ScrollBarLook.Appearance.BackColor = scrollbar.ScrollbarBackground;
                listView.ScrollBarLook.Appearance.ForeColor = scrollbar.ScrollbarForeground;
                listView.ScrollBarLook.Appearance.BorderColor = scrollbar.ScrollbarBorder;
                listView.ScrollBarLook.Appearance.BorderColor3DBase = scrollbar.ScrollbarBorder;

                // The track background is not a separate facet value; it is derived by passing the
                // scrollbar foreground through GetNegativ.
                listView.ScrollBarLook.TrackAppearance.BackColor = GetNegativ(scrollbar.ScrollbarForeground);
            }

            // Active and selected items get identical colours, so the focused item is not set
            // apart from other selected items by colour.
            ISelectionColorsAppearance selectionColors = GetAppearance<ISelectionColorsAppearance>(listView, appearance);

            // Selection.
            listView.ItemSettings.ActiveAppearance.BackColor = selectionColors.SelectionBackground;
            listView.ItemSettings.ActiveAppearance.ForeColor = selectionColors.SelectionForeground;
            listView.ItemSettings.SelectedAppearance.BackColor = selectionColors.SelectionBackground;
            listView.ItemSettings.SelectedAppearance.ForeColor = selectionColors.SelectionForeground;

            IFocusAppearance focus;

            // A new container bound to this list view is created on every call; features are added
            // to it in order and it only takes effect when SetFilter installs it at the end.
            DrawFilterContainer drawFilter = new DrawFilterContainer(listView);

            if(TryGetFocusAppearance(appearance, out focus))
            {
                // Added only when the appearance supplies focus settings; otherwise no focus
                // rectangle feature is drawn by this container.
                drawFilter.AddFeature(new FocusRectangleFeature(focus));
            }

            // The image painter is added in every case, with UseGuaranteedContranstCheckBox
            // switched on.
            drawFilter.AddFeature(new ImagePainterFeature(appearance) { UseGuaranteedContranstCheckBox = true });

            if (scrollbar != null)
                drawFilter.AddFeature(new ScrollBarFeature(scrollbar));

            // List Features.
            if(listView.ShowGroups)
            {
                // Group.
                listView.GroupAppearance.ForeColor = input.InputForeground;

                // Group headers use the input foreground with the bold font, and group separator
                // lines come from ListGroupLineFeature; when ShowGroups is false at the time of
                // this call none of this is applied, so turning groups on afterwards requires
                // calling this again.
                IBoldFontAppearance boldFont = GetAppearance<IBoldFontAppearance>(listView, appearance);
                ApplyFont(listView.GroupAppearance.FontData, boldFont.BoldFont);

                drawFilter.AddFeature(new ListGroupLineFeature(appearance));
            }

            // Runs last, after every feature has been added to the container.
            SetFilter(listView, drawFilter);
        }

        #endregion

        #region User Interface - UltraWinTree

        /// <summary>
        /// A plain UltraTree has no tooltip manager to theme, so it goes straight to the shared
        /// routine.
        /// </summary>
        private static void ApplyAppearance(UltraTree tree, IAppearance appearance)
        {
            ApplyAppearanceInternal(tree, appearance);
        }

        /// <summary>
        /// ThemeTree first themes its tooltip manager, reached through the IToolTipManaged
        /// interface, and then receives exactly the same styling as a plain UltraTree.
        /// </summary>
        private static void ApplyAppearance(ThemeTree tree, IAppearance appearance)
        {
            ApplyAppearance(((IToolTipManaged)tree).Manager, appearance);
            ApplyAppearanceInternal(tree, appearance);
        }

        /// <summary>
        /// Shared tree styling used by both tree overloads; unlike the list view it takes body
        /// colours and font from the default facets, and its draw filter carries only the optional
        /// focus and scrollbar features.
        /// </summary>
        private static void ApplyAppearanceInternal(UltraTree tree, IAppearance appearance)
        {
            SetUltraControlBaseDefaults(tree);

            tree.BorderStyle = GetThemeBorderStyle(tree.BorderStyle);

            // The tree body uses the default font and colour facets, whereas the list view body
            // uses the input facet.
            IDefaultFontAppearance defaultFont = GetAppearance<IDefaultFontAppearance>(tree, appearance);
            ApplyFont(tree.Appearance.FontData, defaultFont.DefaultFont);

            IDefaultColorsAppearance defaultColors = GetAppearance<IDefaultColorsAppearance>(tree, appearance);

            // General.
            tree.Appearance.BackColor = defaultColors.DefaultBackground;
            tree.Appearance.BackGradientStyle = GradientStyle.None;
            tree.Appearance.ForeColor = defaultColors.DefaultForeground;

            IBorderColorAppearance borderColor = GetAppearance<IBorderColorAppearance>(tree, appearance);

            // Border.
            tree.Appearance.BorderColor = borderColor.Border;
            tree.Appearance.BorderColor3DBase = borderColor.Border;

            // The selected node gets a flat selection background with the gradient turned off.
            ISelectionColorsAppearance selectionColors = GetAppearance<ISelectionColorsAppearance>(tree, appearance);

            // Selection.
            tree.Override.SelectedNodeAppearance.BackColor = selectionColors.SelectionBackground;
            tree.Override.SelectedNodeAppearance.BackGradientStyle = GradientStyle.None;
            tree.Override.SelectedNodeAppearance.ForeColor = selectionColors.SelectionForeground;

            IInputAppearance input = GetAppearance<IInputAppearance>(tree, appearance);
            IDisabledColorsAppearance disabled = GetAppearance<IDisabledColorsAppearance>(tree, appearance);

            // Editor.
            tree.Override.UseEditor = DefaultableBoolean.True;
            tree.Override.LabelEditAppearance.BackColor = input.InputBackground;
            tree.Override.LabelEditAppearance.ForeColor = input.InputForeground;
            tree.Override.LabelEditAppearance.BackColorDisabled = disabled.DisabledBackground;
            tree.Override.LabelEditAppearance.ForeColorDisabled = disabled.DisabledForeground;
            tree.Override.LabelEditAppearance.BorderColor = input.InputBorder;
            tree.Override.LabelEditAppearance.BorderColor3DBase = input.InputBorder;
            ApplyFont(tree.Override.LabelEditAppearance.FontData, input.InputFont);

            IScrollbarColorsAppearance scrollbar;
            if (TryGetScrollbarColorsAppearance(appearance, out scrollbar))
            {
                // Scrollbar.
                tree.ScrollBarLook.ViewStyle = ScrollBarViewStyle.Default;
                tree.ScrollBarLook.Appearance.BackColor = scrollbar.ScrollbarBackground;
                tree.ScrollBarLook.Appearance.BackGradientStyle = GradientStyle.None;
                tree.ScrollBarLook.Appearance.ForeColor = scrollbar.ScrollbarForeground;
                tree.ScrollBarLook.Appearance.BorderColor = scrollbar.ScrollbarBorder;
                tree.ScrollBarLook.Appearance.BorderColor3DBase = scrollbar.ScrollbarBorder;

                tree.ScrollBarLook.TrackAppearance.BackColor = GetNegativ(scrollbar.ScrollbarForeground);
            }

            // Node connector lines take the guidance line colour.
            IGuidanceLineColorAppearance guidanceLine = GetAppearance<IGuidanceLineColorAppearance>(tree, appearance);

            // Guidance Line.
            tree.NodeConnectorColor = guidanceLine.GuidanceLine;

            IFocusAppearance focus;

            // Same container pattern as the list view, but with neither image painter nor group
            // line feature.
            DrawFilterContainer drawFilter = new DrawFilterContainer(tree);

            if(TryGetFocusAppearance(appearance, out focus))
            {
                drawFilter.AddFeature(new FocusRectangleFeature(focus));
            }

            if (scrollbar != null)
                drawFilter.AddFeature(new ScrollBarFeature(scrollbar));

            SetFilter(tree, drawFilter);
        }

        #endregion

        #region User Interface - UltraWinGrid

        /// <summary>
        /// Themes an UltraGrid: layout limits and border styles, body, header, row selector,
        /// alternate row and grid line colours, sort images, selection colours chosen by
        /// CellClickAction, per-column settings, the add row, then a tooltip creation filter and a
        /// draw filter.
        /// </summary>
        private static void ApplyAppearanceInternal(UltraGrid grid, IAppearance appearance)
        {
            SetUltraControlBaseDefaults(grid);

            // A grid that implements IToolTipManaged has its tooltip manager themed with the same
            // appearance before the grid itself.
            if(grid is IToolTipManaged)
            {
               ApplyAppearance(((IToolTipManaged)grid).Manager, appearance);
            }

            if(grid is IToolTipManaged)
            {
               ApplyAppearance(((IToolTipManaged)grid).Manager, appearance);
            }

            // General.
            grid.DisplayLayout.MaxColScrollRegions = 1;
            grid.DisplayLayout.MaxRowScrollRegions = 1;
            grid.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
            grid.DisplayLayout.BorderStyle = GetThemeBorderStyle(grid.DisplayLayout.BorderStyle);
            grid.DisplayLayout.Override.HeaderStyle = GetThemeBorderStyle();
            // GetThemeButtonStyle receives the grid as well as its current button style.
            grid.DisplayLayout.Override.ButtonStyle = GetThemeButtonStyle(grid, grid.DisplayLayout.Override.ButtonStyle);
            grid.DisplayLayout.Override.BorderStyleCell = GetThemeBorderStyle(grid.DisplayLayout.Override.BorderStyleCell);
            grid.DisplayLayout.Override.BorderStyleRow = GetThemeBorderStyle(grid.DisplayLayout.Override.BorderStyleCell);

            // Layout and normal rows share the default colours, so empty space below the last row
            // matches the rows.
            IDefaultColorsAppearance defaultColors = GetAppearance<IDefaultColorsAppearance>(grid, appearance);

            grid.DisplayLayout.Appearance.BackColor = defaultColors.DefaultBackground;
            grid.DisplayLayout.Appearance.ForeColor = defaultColors.DefaultForeground;
            grid.DisplayLayout.Override.RowAppearance.BackColor = defaultColors.DefaultBackground;
            grid.DisplayLayout.Override.RowAppearance.ForeColor = defaultColors.DefaultForeground;

            IBorderColorAppearance borderColor = GetAppearance<IBorderColorAppearance>(grid, appearance);

            grid.DisplayLayout.Appearance.BorderColor = borderColor.Border;
            grid.DisplayLayout.Appearance.BorderColor3DBase = borderColor.Border;

            // The table body font is kept in a local because the template add row reuses it
            // further down.
            ITableBodyFontAppearance tableFont = GetAppearance<ITableBodyFontAppearance>(grid, appearance);

            ApplyFont(grid.DisplayLayout.Override.RowAppearance.FontData, tableFont.TableBodyFont);

            // As in the list view, the out value is checked again when the draw filter is built.
            IScrollbarColorsAppearance scrollbar;
            if (TryGetScrollbarColorsAppearance(appearance, out scrollbar))
            {
                grid.DisplayLayout.ScrollBarLook.Appearance.BackColor = scrollbar.ScrollbarBackground;
                grid.DisplayLayout.ScrollBarLook.Appearance.ForeColor = scrollbar.ScrollbarForeground;
                grid.DisplayLayout.ScrollBarLook.Appearance.BorderColor = scrollbar.ScrollbarBorder;
                grid.DisplayLayout.ScrollBarLook.Appearance.BorderColor3DBase = scrollbar.ScrollbarBorder;

                grid.DisplayLayout.ScrollBarLook.TrackAppearance.BackColor = GetNegativ(scrollbar.ScrollbarForeground);
            }

            // Headers and hot-tracked headers share the same font and colours, so hovering over a
            // header does not change its look; row selectors are styled with the same header
            // values.
            ITableHeaderAppearance tableHeader = GetAppearance<ITableHeaderAppearance>(grid, appearance);

            // Table Header.
            ApplyFont(grid.DisplayLayout.Override.HeaderAppearance.FontData, tableHeader.TableHeaderFont);
            grid.DisplayLayout.Override.HeaderAppearance.BackColor = tableHeader.TableHeaderBackground;
            grid.DisplayLayout.Override.HeaderAppearance.ForeColor = tableHeader.TableHeaderForeground;
            grid.DisplayLayout.Override.HeaderAppearance.BackGradientStyle = GradientStyle.None;
            ApplyFont(grid.DisplayLayout.Override.HotTrackHeaderAppearance.FontData, tableHeader.TableHeaderFont);
            grid.DisplayLayout.Override.HotTrackHeaderAppearance.BackColor = tableHeader.TableHeaderBackground;
            grid.DisplayLayout.Override.HotTrackHeaderAppearance.ForeColor = tableHeader.TableHeaderForeground;

            // Row Selector.
            ApplyFont(grid.DisplayLayout.Override.RowSelectorAppearance.FontData, tableHeader.TableHeaderFont);
            grid.DisplayLayout.Override.RowSelectorAppearance.BackColor = tableHeader.TableHeaderBackground;
            grid.DisplayLayout.Override.RowSelectorAppearance.ForeColor = tableHeader.TableHeaderForeground;
            grid.DisplayLayout.Override.RowSelectorAppearance.BackGradientStyle = GradientStyle.None;
            ApplyFont(grid.DisplayLayout.Override.HotTrackRowSelectorAppearance.FontData, tableHeader.TableHeaderFont);
            grid.DisplayLayout.Override.HotTrackRowSelectorAppearance.BackColor = tableHeader.TableHeaderBackground;
            grid.DisplayLayout.Override.HotTrackRowSelectorAppearance.ForeColor = tableHeader.TableHeaderForeground;

            // Alternate rows take their own background and foreground; their border is set with
            // the other grid lines below.
            IAlternateColorsAppearance alternateColors = GetAppearance<IAlternateColorsAppearance>(grid, appearance);

            // Alternating Rows.
            grid.DisplayLayout.Override.RowAlternateAppearance.BackColor = alternateColors.AlternateBackground;
            grid.DisplayLayout.Override.RowAlternateAppearance.ForeColor = alternateColors.AlternateForeground;

            // One grid line colour is applied to rows, alternate rows, cells and column headers.
            ITableGridColorAppearance tableGridColor = GetAppearance<ITableGridColorAppearance>(grid, appearance);

            // Rows.
            grid.DisplayLayout.Override.RowAppearance.BorderColor = tableGridColor.TableGridColor;
            grid.DisplayLayout.Override.RowAppearance.BorderColor3DBase = tableGridColor.TableGridColor;
            grid.DisplayLayout.Override.RowAlternateAppearance.BorderColor = tableGridColor.TableGridColor;
            grid.DisplayLayout.Override.RowAlternateAppearance.BorderColor3DBase = tableGridColor.TableGridColor;

            // Cells.
            grid.DisplayLayout.Override.CellAppearance.BorderColor = tableGridColor.TableGridColor;
            grid.DisplayLayout.Override.CellAppearance.BorderColor3DBase = tableGridColor.TableGridColor;

            // Columns.
            grid.DisplayLayout.Override.HeaderAppearance.BorderColor = tableGridColor.TableGridColor;
            grid.DisplayLayout.Override.HeaderAppearance.BorderColor3DBase = tableGridColor.TableGridColor;

            Theme theme;

            // Sort indicator images are replaced only when a Theme can be obtained from the
            // appearance; otherwise the grid keeps the indicators it already has.
            if(IAppearanceEx.TryGetTheme(appearance, out theme))
            {
                grid.DisplayLayout.SortIndicatorAscendingImage = theme.GetImage(ImageId.Table_Ascending);
                grid.DisplayLayout.SortIndicatorDescendingImage = theme.GetImage(ImageId.Table_Descending);
            }

            // Selection styling depends on CellClickAction; any value other than CellSelect,
            // RowSelect or EditAndSelectText throws, leaving the settings made so far in place and
            // no filters installed.
            ISelectionColorsAppearance selectionColors = GetAppearance<ISelectionColorsAppearance>(grid, appearance);

            // Selection.
            switch(grid.DisplayLayout.Override.CellClickAction)
            {
                case CellClickAction.CellSelect:
                    grid.DisplayLayout.Override.SelectedCellAppearance.BackColor = selectionColors.SelectionBackground;
                    grid.DisplayLayout.Override.SelectedCellAppearance.ForeColor = selectionColors.SelectionForeground;

                    // The active cell is also highlighted only when SelectTypeRow is neither
                    // Extended nor SingleAutoDrag; for example, with Single both the active cell
                    // and the selected cells use the selection colours, while with Extended only
                    // selected cells do.
                    if(grid.DisplayLayout.Override.SelectTypeRow != Infragistics.Win.UltraWinGrid.SelectType.Extended && grid.DisplayLayout.Override.SelectTypeRow != Infragistics.Win.UltraWinGrid.SelectType.SingleAutoDrag)
                    {
                        grid.DisplayLayout.Override.ActiveCellAppearance.BackColor = selectionColors.SelectionBackground;
                        grid.DisplayLayout.Override.ActiveCellAppearance.ForeColor = selectionColors.SelectionForeground;
                    }

                    break;

                // Row selection colours selected rows and, under the same SelectTypeRow condition,
                // both the active row and the cells of the active row.
                case CellClickAction.RowSelect:
                    grid.DisplayLayout.Override.SelectedRowAppearance.BackColor = selectionColors.SelectionBackground;
                    grid.DisplayLayout.Override.SelectedRowAppearance.ForeColor = selectionColors.SelectionForeground;

                    if(grid.DisplayLayout.Override.SelectTypeRow != Infragistics.Win.UltraWinGrid.SelectType.Extended && grid.DisplayLayout.Override.SelectTypeRow != Infragistics.Win.UltraWinGrid.SelectType.SingleAutoDrag)
                    {
                        grid.DisplayLayout.Override.ActiveRowAppearance.BackColor = selectionColors.SelectionBackground;
                        grid.DisplayLayout.Override.ActiveRowAppearance.ForeColor = selectionColors.SelectionForeground;

                        grid.DisplayLayout.Override.ActiveRowCellAppearance.BackColor = selectionColors.SelectionBackground;
                        grid.DisplayLayout.Override.ActiveRowCellAppearance.ForeColor = selectionColors.SelectionForeground;
                    }

                    break;

                // Edit mode colours selected rows and, under the same condition, the active row,
                // but leaves ActiveRowCellAppearance as it is so the cell being edited keeps its
                // own look.
                case CellClickAction.EditAndSelectText:

                    grid.DisplayLayout.Override.SelectedRowAppearance.BackColor = selectionColors.SelectionBackground;
                    grid.DisplayLayout.Override.SelectedRowAppearance.ForeColor = selectionColors.SelectionForeground;

                    if(grid.DisplayLayout.Override.SelectTypeRow != Infragistics.Win.UltraWinGrid.SelectType.Extended && grid.DisplayLayout.Override.SelectTypeRow != Infragistics.Win.UltraWinGrid.SelectType.SingleAutoDrag)
                    {
                        grid.DisplayLayout.Override.ActiveRowAppearance.BackColor = selectionColors.SelectionBackground;
                        grid.DisplayLayout.Override.ActiveRowAppearance.ForeColor = selectionColors.SelectionForeground;
                    }

                    break;

                default:
                    throw new ApplicationException("Unhandeled cell click action '" + grid.DisplayLayout.Override.CellClickAction.ToString() + "' in " + " ApplyAppearance for UltraGrid.");
            }

            // Visits every column of every band; each column's own header appearance is reset so
            // it no longer overrides the header appearance set on the layout, and cell tooltips
            // are hidden.
            foreach(UltraGridBand band in grid.DisplayLayout.Bands)
            {
                foreach(UltraGridColumn column in band.Columns)
                {
                    column.Header.Appearance.Reset();
                    column.TipStyleCell = TipStyle.Hide;

                    switch(column.Style)
                    {
                        // Button columns get their cell button appearance from
                        // ApplyButtonAppearance with this grid and appearance.
                        case ColumnStyle.Button:
                            ApplyButtonAppearance(grid, column.CellButtonAppearance, appearance);
                            break;

                        case ColumnStyle.Default:
                            break;

                        // Only a value list that is an UltraDropDown is themed; any other value
                        // list type is left untouched.
                        case ColumnStyle.DropDownList:
                            if(column.ValueList is UltraDropDown)
                            {
                                ApplyAppearance(column.ValueList as UltraDropDown, appearance);
                            }

                            break;

                        // Any other column style throws, ending the call partway through the
                        // columns with earlier settings kept and no filters installed.
                        default:
                            throw new ApplicationException("Unhandeled column style '" + column.Style.ToString() + "' in " +
                                                           " ApplyAppearance for UltraGrid.");
                    }
                }
            }

            // The template add row is highlighted only when AllowAddNew holds an explicit value
            // other than No; with Default or No it keeps its current appearance.
            if(grid.DisplayLayout.Override.AllowAddNew != AllowAddNew.No && grid.DisplayLayout.Override.AllowAddNew != AllowAddNew.Default)
            {
                IHighlightColorsAppearance highlightColors = GetAppearance<IHighlightColorsAppearance>(grid, appearance);

                grid.DisplayLayout.Override.TemplateAddRowAppearance.BackColor = highlightColors.HighlightBackground;
                grid.DisplayLayout.Override.TemplateAddRowAppearance.ForeColor = highlightColors.HighlightForeground;
                ApplyFont(grid.DisplayLayout.Override.TemplateAddRowAppearance.FontData, tableFont.TableBodyFont);
            }

            // The tooltip creation filter is installed before the draw filter is built.
            CreationFilterContainer creationFilter = new CreationFilterContainer(grid);

            creationFilter.AddFeature(new ToolTipFeature(appearance));

            SetFilter(grid, creationFilter);

            IFocusAppearance focus;

            // The focus rectangle is only drawn when the appearance supplies focus settings, the
            // scrollbar feature only when scrollbar colours exist. The image painter and grid
            // features are always added.
            DrawFilterContainer drawFilter = new DrawFilterContainer(grid);

            if(TryGetFocusAppearance(appearance, out focus))
            {
                drawFilter.AddFeature(new FocusRectangleFeature(focus));
            }

            // Features are added in a fixed order: optional focus rectangle, optional scrollbar,
            // then the image painter and the grid feature in every case.
            if (scrollbar != null)
                drawFilter.AddFeature(new ScrollBarFeature(scrollbar));
            drawFilter.AddFeature(new ImagePainterFeature(appearance) { UseGuaranteedContranstCheckBox = true });
            // GridFeature receives the border and default colour facets fetched earlier.
            drawFilter.AddFeature(new GridFeature(borderColor, defaultColors));

            SetFilter(grid, drawFilter);
        }

        /// <summary>
        /// Plain wrapper so UltraGrid has an ApplyAppearance overload like the other control types.
        /// </summary>
        private static void ApplyAppearance(UltraGrid grid, IAppearance appearance)
        {
            ApplyAppearanceInternal(grid, appearance);
        }

        /// <summary>
        /// Colours one alert status cell from the text of its Tag; the text must name an
        /// AlertStatus member exactly, since Enum.IsDefined with a string matches names
        /// case-sensitively, so numeric text such as "1" or any other string leaves the cell
        /// unchanged.
        /// </summary>
        private static void ApplyAppearance(UltraGridCell cell, IAppearance appearance)
        {
            // Symbol Grid - Alert status cell

            if(Enum.IsDefined(typeof(AlertStatus), cell.Tag.ToString()))
            {
                AlertStatus status = (AlertStatus)Enum.Parse(typeof(AlertStatus), cell.Tag.ToString());

                // Uses the field change colour facet: primary values become the background and
                // secondary values the foreground.
                IFieldChangeColorsAppearance alert = GetAppearance<IFieldChangeColorsAppearance>(cell, appearance);

                // Alert and Alerted map to the positive colours, Reset to the neutral colours, and
                // AllowReset to the negative colours.
                switch(status)
                {
                    case AlertStatus.Alert:
                    case AlertStatus.Alerted:
                        cell.Appearance.BackColor = alert.PositiveValuePrimary;
                        cell.Appearance.ForeColor = alert.PositiveValueSecondary;
                        break;

                    case AlertStatus.Reset:
                        cell.Appearance.BackColor = alert.NeutralValuePrimary;
                        cell.Appearance.ForeColor = alert.NeutralValueSecondary;
                        break;

                    case AlertStatus.AllowReset:
                        cell.Appearance.BackColor = alert.NegativeValuePrimary;
                        cell.Appearance.ForeColor = alert.NegativeValueSecondary;
                        break;

                    // Any other defined status falls back to the negative colours, the same as
                    // AllowReset.
                    default:
                        cell.Appearance.BackColor = alert.NegativeValuePrimary;
                        cell.Appearance.ForeColor = alert.NegativeValueSecondary;
                        break;
                }
            }
        }

        #endregion
    }
}
