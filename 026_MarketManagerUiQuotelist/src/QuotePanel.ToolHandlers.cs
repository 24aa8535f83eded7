/*
 * Handles the quote panel's toolbar and popup-menu tools, and the per-column styling those tools
 * trigger. Instance handlers react to dropdown, closeup and value-change events for the selected
 * column (its title, alignment and format). Column styles go through ApplyColumnAppearance, which
 * swaps the cell painters in both the main grid and the parallel headerGrid, then recomputes row
 * heights, repaints and resizes. Static helpers rebuild the "table from" popup menus:
 * CreateMenuItems clears the menu and adds the user-heading submenu, then the standard headings
 * for the control type, then an other-headings submenu. IsStandardHeader and IsOtherHeader decide
 * which HeadingsManager rows go into which list. Tool keys combine an action prefix (insert,
 * append or change) with the heading name or its hash code.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Raldator.Common.Data;
using Raldator.Gdi;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Ui.ColumnAndRowAppearance;
using MarketManager.Ui.HeadingsManager;
using HeadingCaptionRow = MarketManager.Core.Xml.Schemes.Headings.HeadingCaptionRow;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Quotelist.CellViewer;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Data;
using MarketManager.Ui.Quotelist.Grid;
using MarketManager.Ui.Quotelist.Look;
using MarketManager.Ui.Quotelist.Rows;
using Xceed.Grid;
using Xceed.Grid.Editors;
using AppUtils = MarketManager.Core.AppUtils;
using ColumnStyle = MarketManager.Ui.HeadingsManager.ColumnStyle;

namespace MarketManager.Ui.Quotelist
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    ///   Basisklasse für QuoteListen
    /// </summary>
    public partial class QuotePanel :
        FieldsControl,
        IConnectableControl,
        ISupportInitialize,
        IControlType,
        IReportControl,
        IReportOwner,
        MarketManager.Ui.Controls.IFixHeaderTable,
        ISupportQuotePanelScrollOnRowSelection,
        IIgnoreApplyAppearance,
        ITooltipTableContainer
    {
        #region Protected Helper Methods
        /// <summary>
        /// Refreshes the active-template caption, then enables SAVE_HEADER only when
        /// HasUnderlyingUserHeader is true. Always returns true.
        /// </summary>
        public bool HandleTemplateBeforeToolDropDown(PopupMenuTool popupTool)
        {
            SetActiveNameToDisplayToolName(popupTool);

            if (popupTool.Tools.Exists("SAVE_HEADER"))
            {
                popupTool.Tools["SAVE_HEADER"].SharedProps.Enabled = HasUnderlyingUserHeader;
            }

            return true;
        }

        /// <summary>
        /// Builds the caption from the translated "ACTIVE_TABLE" text, a space and a name. The name
        /// is underlyingHeader mapped to its visible name when that is set, otherwise
        /// underlyingUserHeader as stored, otherwise the translated unknown text. The caption is
        /// set on InstanceProps, so only this menu's instance of the tool changes.
        /// </summary>
        public void SetActiveNameToDisplayToolName(PopupMenuTool popupTool)
        {
            // set active name in header
            string key = "ACTIVE_TABLE";
            var headerDisplayName = "";
            if (!string.IsNullOrEmpty(underlyingHeader))
            {
                headerDisplayName = StandardQuoteListHeader.GetHeadingVisibleNameFromName(underlyingHeader);
            }
            else
            {
                headerDisplayName = !string.IsNullOrEmpty(underlyingUserHeader) ? underlyingUserHeader :
                    AppUtils.Translations["SAVE_HEADER.unbekannt"];
            }

            if (popupTool.Tools.Exists(key))
            {
                var tool = popupTool.Tools[key];
                tool.InstanceProps.Caption = AppUtils.Translations[key] + " " + headerDisplayName;
            }
        }

        /// <summary>
        /// Edits the selected column's style in a themed dialog and does nothing when no column is
        /// selected. The column's existing ColumnStyle object is passed in when there is one,
        /// otherwise a new one. The result is applied only when the dialog returns OK, and the
        /// control is disposed in either case.
        /// </summary>
        private void ShowColumnAppearanceDialog()
        {
            if (selectedColumn != null)
            {
                var appearanceControl =
                    new ColumnAndRowAppearanceBaseControl();

                var appearance = new ColumnStyle(true);
                if (selectedColumn.ColumnStyle != null)
                    appearance = selectedColumn.ColumnStyle;

                appearanceControl.UserAppearanceSettings = appearance;

                if (ThemeDialog.ShowConfigControl(
                        appearanceControl,
                        AppUtils.Translations["COLUMN_STYLE_DIALOG.Spaltenstyle"]) == DialogResult.OK)
                {
                    ApplyColumnAppearance(selectedColumn, (ColumnStyle)appearanceControl.UserAppearanceSettings);
                }

                appearanceControl.Dispose();
                appearanceControl = null;
            }
        }

        /// <summary>
        /// Non-extended mode clears FontInfo and sets FontHeightDifference to 3, so
        /// GetColumnAppearance builds a font 3 larger than the content font, e.g. size 9 becomes
        /// 12. Extended mode sets the difference to 0. That leaves any FontInfo already in the
        /// style as the font, or the content font when the style has none.
        /// </summary>
        private void HighlightColumn(bool extended)
        {
            if (selectedColumn != null)
            {
                if (selectedColumn.ColumnStyle == null)
                {
                    selectedColumn.ColumnStyle = new ColumnStyle(true);
                }

                if (!extended)
                {
                    selectedColumn.ColumnStyle.FontInfo = null;
                    selectedColumn.ColumnStyle.FontHeightDifference = 3;
                }
                else
                {
                    selectedColumn.ColumnStyle.FontHeightDifference = 0;
                }

                ApplyColumnAppearance(selectedColumn, selectedColumn.ColumnStyle);
            }
        }

        /// <summary>
        /// Pushes the content appearance and its selection colors onto every QuotelistTextRow among
        /// the header rows, then invalidates each row so it repaints. Runs only when text rows may
        /// be enabled and the appearance implements ITableTextRowAppearance. It also casts the
        /// appearance to ISelectionColorsAppearance, so the appearance must implement both
        /// interfaces.
        /// </summary>
        private void ApplyTextRowAppearance()
        {
            if (canTextRowBeEnabled && contentAppearance is ITableTextRowAppearance)
            {
                foreach (Xceed.Grid.Row row in gridControl.HeaderRows)
                {
                    if (row is Rows.QuotelistTextRow)
                    {
                        (row as QuotelistTextRow).DefaultAppearance = contentAppearance as ITableTextRowAppearance;
                        (row as QuotelistTextRow).SelectedBackColor =
                            (contentAppearance as ISelectionColorsAppearance).SelectionBackground;
                        (row as QuotelistTextRow).SelectedForeColor =
                            (contentAppearance as ISelectionColorsAppearance).SelectionForeground;
                        row.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Applies a style to a column and to its counterpart at the same index in headerGrid,
        /// keeping the painters and ColumnStyle of both grids in step.
        /// </summary>
        private void ApplyColumnAppearance(QuoteListColumn column, ColumnStyle columnStyle)
        {
            // A column-specific painter that is in use before the call is remembered and disposed
            // at the end. The shared valuePainter is never captured here, so it is never disposed
            // by this method.
            PainterBase removePainter = null;
            if (!((column.CellViewerManager as BaseCellViewer).ValuePainter == valuePainter))
            {
                removePainter = (column.CellViewerManager as BaseCellViewer).ValuePainter;
            }

            // A null or empty style returns both columns to the shared painter and is stored as
            // null, so later code sees no style rather than an empty one.
            if (columnStyle == null ||
                (columnStyle != null && columnStyle.IsEmpty()))
            {
                (column.CellViewerManager as BaseCellViewer).ValuePainter = valuePainter;
                (headerGrid.Columns[column.Index].CellViewerManager as BaseCellViewer).ValuePainter = valuePainter;
                columnStyle = null;
            }
            else if (contentAppearance is QuoteListContentAppearance)
            {
                // Each non-empty style gets its own ContentPainter, built from the content
                // appearance with the style's colors and font applied.
                ContentPainter painter = new ContentPainter(GetColumnAppearance(columnStyle));
                (column.CellViewerManager as BaseCellViewer).ValuePainter = painter;
                (headerGrid.Columns[column.Index].CellViewerManager as BaseCellViewer).ValuePainter = painter;
            }

            column.ColumnStyle = columnStyle;
            (headerGrid.Columns[column.Index] as QuoteListColumn).ColumnStyle = columnStyle;

            // Row heights are recomputed before repainting and sizing because a style can change
            // the font size.
            InitRowsHeight();

            // Columns with FieldID "18" are repainted through their cell viewer; all other columns
            // use RepaintColumnCells.
            if (column.FieldID.Equals("18"))
            {
                RepaintColumnCellsWithCellViewer(column);
            }
            else
            {
                RepaintColumnCells(column, false);
            }

            // The column is auto-sized so its width fits the text in the new font.
            AutoSizeColumn(column,false);
            if (removePainter != null)
            {
                removePainter.Dispose();
                removePainter = null;
            }
        }

        /// <summary>
        /// Overlays the style onto the content appearance. A set back color or fore color is used
        /// for both default and alternate rows, so that color does not alternate in this column.
        /// FontInfo takes precedence over FontHeightDifference. A difference applies only when it
        /// is positive and is added to the current default font size, keeping the font's name and
        /// style. Example: a difference of 3 on a size-9 font gives 12.
        /// </summary>
        private QuoteListContentAppearance GetColumnAppearance(ColumnStyle columnStyle)
        {
            var columnAppearance = (QuoteListContentAppearance)contentAppearance;
            if (columnStyle.BackColor != null)
            {
                columnAppearance.DefaultBackground = (Color)columnStyle.BackColor;
                columnAppearance.AlternateBackground = (Color)columnStyle.BackColor;
            }

            if (columnStyle.ForeColor != null)
            {
                columnAppearance.DefaultForeground = (Color)columnStyle.ForeColor;
                columnAppearance.AlternateForeground = (Color)columnStyle.ForeColor;
            }

            if (columnStyle.FontInfo != null)
            {
                columnAppearance.DefaultFont = columnStyle.FontInfo.Value;
            }
            else if (columnStyle.FontHeightDifference != null && columnStyle.FontHeightDifference.Value > 0)
            {
                columnAppearance.DefaultFont = new FontInfo(columnAppearance.DefaultFont.Name, columnAppearance.DefaultFont.Size + columnStyle.FontHeightDifference.Value, columnAppearance.DefaultFont.Style);
            }
            return columnAppearance;
        }
        
        /// <summary>
        /// Shortens text to nrDigits characters plus "..." when it is longer. Null, empty or short
        /// input comes back unchanged. Example: "Volatility" with nrDigits 4 gives "Vola...", while
        /// "Bid" with 4 stays "Bid".
        /// </summary>
        private string ExtractFromString(string input, int nrDigits)
        {
            if (string.IsNullOrEmpty(input))
                return input;
            if (input.Length <= nrDigits)
                return input;

            return input.Substring(0, nrDigits) + "...";
        }

        /// <summary>
        /// Registers the tool with the manager once, then places it in the popup directly after the
        /// "NAME" tool, or at the end when there is no NAME tool. An existing entry is removed
        /// first so it moves to that spot, and the caption is set on the shared props. Example:
        /// with NAME at index 2, the tool is inserted at index 3. Errors are logged at Info level
        /// and swallowed.
        /// </summary>
        private static void InsertOriginFieldNameTool(UltraToolbarsManager toolbarsManager, ToolBase toolToAdd, string caption, PopupMenuTool targetPopupMenu)
        {
            try
            {
                if (!toolbarsManager.Tools.Exists(toolToAdd.Key)) toolbarsManager.Tools.Add(toolToAdd);

                if (targetPopupMenu != null)
                {
                    var insertIndex = -1;
                    if (targetPopupMenu.Tools.Exists("NAME"))
                    {
                        var x = targetPopupMenu.Tools["NAME"];
                        insertIndex = x.Index + 1;
                    }

                    if (targetPopupMenu.Tools.Exists(toolToAdd.Key))
                    {
                        targetPopupMenu.Tools.RemoveAt(targetPopupMenu.Tools.IndexOf(toolToAdd.Key));
                        if (insertIndex > -1) targetPopupMenu.Tools.InsertTool(insertIndex, toolToAdd.Key);
                        else targetPopupMenu.Tools.AddTool(toolToAdd.Key);
                    }
                    else if (insertIndex > -1) targetPopupMenu.Tools.InsertTool(insertIndex, toolToAdd.Key);
                    else targetPopupMenu.Tools.AddTool(toolToAdd.Key);

                    targetPopupMenu.Tools[toolToAdd.Key].SharedProps.Caption = caption;
                }
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info(@"QuotePanel:: Fehler aufgetreten: " + e);
            }
        }

        /// <summary>
        /// Removes the tool only from the popup; its registration in the toolbars manager stays.
        /// Nothing happens when the manager does not know the key. Expects a non-null
        /// targetPopupMenu.
        /// </summary>
        private static void RemoveTool(UltraToolbarsManager toolbarsManager, string toolKey,
            PopupMenuTool targetPopupMenu)
        {
            if (toolbarsManager.Tools.Exists(toolKey))
            {
                if (targetPopupMenu.Tools.Exists(toolKey))
                    targetPopupMenu.Tools.RemoveAt(targetPopupMenu.Tools.IndexOf(toolKey));
            }
        }

        /// <summary>
        /// Uses the same placement logic as InsertOriginFieldNameTool, but at the given index; a
        /// negative index appends at the end. A null targetPopupMenu only registers the tool with
        /// the manager.
        /// </summary>
        private static void InsertTool(UltraToolbarsManager toolbarsManager, ToolBase toolToAdd, string caption, int insertIndex, PopupMenuTool targetPopupMenu)
        {
            try
            {
                if (!toolbarsManager.Tools.Exists(toolToAdd.Key))
                    toolbarsManager.Tools.Add(toolToAdd);

                if (targetPopupMenu != null)
                {
                    if (targetPopupMenu.Tools.Exists(toolToAdd.Key))
                    {
                        targetPopupMenu.Tools.RemoveAt(targetPopupMenu.Tools.IndexOf(toolToAdd.Key));
                        if (insertIndex > -1) targetPopupMenu.Tools.InsertTool(insertIndex, toolToAdd.Key);
                        else targetPopupMenu.Tools.AddTool(toolToAdd.Key);
                    }
                    else if (insertIndex > -1) targetPopupMenu.Tools.InsertTool(insertIndex, toolToAdd.Key);
                    else targetPopupMenu.Tools.AddTool(toolToAdd.Key);

                    targetPopupMenu.Tools[toolToAdd.Key].SharedProps.Caption = caption;
                }
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info(@"QuotePanel:: Fehler aufgetreten: " + e);
            }
        }




        /// <summary>
        /// Opens the headings manager with the dialog appearance and initializes its grids, passing
        /// showSaveHeader through. It then links the manager to this panel before showing it. The
        /// dialog result is not used, and the control is disposed once ShowConfigControl returns.
        /// </summary>
        private void ShowTableTemplateConfigDialog(bool showSaveHeader)
        {
            HeadingsManagerControl HMC = new HeadingsManagerControl();
            HMC.ConfigAppearance = MainUi.Instance.ThemeManager.AppearanceManager.GetAppearance<DialogConfigAppearance>();

            HMC.InitializeGrids(showSaveHeader);
            HMC.UnderlyingQuotePanel = this;

            ThemeDialog.ShowConfigControl(HMC, AppUtils.Translations["SAVE_HEADER.FormCaption"]);
            HMC.Dispose();
            HMC = null;
        }

        #endregion

        #region IQuoteListToolHandler Members

        #region IQuoteListLoadHandler Members

        #region Toolbar/Footer definitions

        #region AfterToolCloseup

        /// <summary>
        /// Occurs after closeup of a tool.
        /// </summary>
        /// <param name="e"></param>
        public virtual void AfterToolCloseup(ToolDropdownEventArgs e)
        {
            // Detaches the key-down handler from every tool collected in testBoxToolKeyDownList
            // and clears the list, so the next dropdown starts without handlers left over from
            // this one.
            foreach (var toolbarsToolEventHandler in testBoxToolKeyDownList)
            {
                toolbarsToolEventHandler.ToolKeyDown -= popupMenuTextBoxToolKeyDown;
            }
            testBoxToolKeyDownList.Clear();

            // PRINT is enabled again on every closed popup menu that contains it.
            if (e.Tool is PopupMenuTool)
            {
                if ((e.Tool as PopupMenuTool).Tools.Exists("PRINT"))
                {
                    (e.Tool as PopupMenuTool).Tools["PRINT"].SharedProps.Enabled = true;
                }
            }
        }

        #endregion

        #region ToolValueChanged
        /// <summary>
        /// Ignores changes while canUpdate is false. Otherwise it applies the tool's value to the
        /// selected column, and does nothing when no column is selected.
        /// </summary>
        public void ToolValueChanged(ToolEventArgs e)
        {
            if (canUpdate == false) return;
            switch (e.Tool.Key)
            {
                // Empty text is ignored, so clearing the box keeps the old title.
                case "NAME":
                    TextBoxTool NameTextTool = e.Tool as TextBoxTool;
                    if (selectedColumn != null && NameTextTool.Text.Length > 0)
                    {
                        selectedColumn.Title = NameTextTool.Text;
                        SetControlHeightAndPosition();
                    }
                    break;
                // Only LEFT, RIGHT and CENTER change the column; any other value leaves it as it
                // is. The column manager row cell is centered in every case, whatever alignment is
                // chosen.
                case "ALIGNMENT":
                    ComboBoxTool ComboTool = e.Tool as ComboBoxTool;
                    if (selectedColumn != null)
                    {
                        if (ComboTool.Value != null)
                        {
                            switch (ComboTool.Value.ToString())
                            {
                                case "LEFT":
                                    selectedColumn.HorizontalAlignment =
                                        Xceed.Grid.HorizontalAlignment.Left;
                                    break;
                                case "RIGHT":
                                    selectedColumn.HorizontalAlignment =
                                        Xceed.Grid.HorizontalAlignment.Right;
                                    break;
                                case "CENTER":
                                    selectedColumn.HorizontalAlignment =
                                        Xceed.Grid.HorizontalAlignment.Center;
                                    break;
                            }
                            columnManagerRow.Cells[selectedColumn.Index].HorizontalAlignment =
                                Xceed.Grid.HorizontalAlignment.Center;
                        }
                    }
                    break;
                // The column is auto-sized after a format change because the formatted text can be
                // wider or narrower.
                case "FORMAT":
                    ComboBoxTool FormatComboTool = e.Tool as ComboBoxTool;
                    if (selectedColumn != null)
                    {
                        if (FormatComboTool.Value != null)
                        {
                            setColumnFormat(selectedColumn, FormatComboTool.Value.ToString());
                            AutoSizeColumn(selectedColumn, false);
                        }
                    }
                    break;
            }
        }
        #endregion

        #endregion

        #endregion

        #endregion

        /// <summary>
        /// Returns QuoteIndex; the property is virtual, so derived panels can return another type.
        /// </summary>
        public virtual ControlType ControlType
        {
            get { return ControlType.QuoteIndex; }
        }

        #region Static methods

        #region Static Toolbars/Footer definitions
        /// <summary>
        /// Acts only on popup menu tools whose key ends with "TABLE_FROM". Each pair of template
        /// and plain keys maps to one prefix (insert, append or change), which begins every
        /// generated item key. Other keys with that ending are left untouched.
        /// </summary>
        public static void HandleBeforeTemplateToolDropdown(ToolBase tool, ControlType controlType,
            string defaultTableTemplate)
        {
            if (!tool.Key.EndsWith("TABLE_FROM") || !(tool is PopupMenuTool)) return;

            switch (tool.Key)
            {
                case "PM_TEMPLATE_INSERT_TABLE_FROM":
                case "PM_INSERT_TABLE_FROM":
                    CreateMenuItems(tool as PopupMenuTool, "insert", controlType, defaultTableTemplate);
                    break;
                case "PM_TEMPLATE_APPEND_TABLE_FROM":
                case "PM_APPEND_TABLE_FROM":
                    CreateMenuItems(tool as PopupMenuTool, "append", controlType, defaultTableTemplate);
                    break;
                case "PM_TEMPLATE_CHANGE_TABLE_FROM":
                case "PM_CHANGE_TABLE_FROM":
                    CreateMenuItems(tool as PopupMenuTool, "change", controlType, defaultTableTemplate);
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the popup from scratch each time it is called: user-heading submenu first, then
        /// standard headings, then the other-headings submenu at the end. That submenu is the
        /// instance registered in the toolbars manager under pm_tool_otherHeading. It is emptied,
        /// marked first in its group so a separator precedes it, and refilled.
        /// </summary>
        private static void CreateMenuItems(PopupMenuTool parentTool, string prefix, ControlType type,
            string defaultTableTemplate)
        {
            parentTool.Tools.Clear();

            CreateUserHeaderPopupMenu(parentTool, prefix);
            CreateHeaderTools(parentTool, prefix, type, defaultTableTemplate);

            var tmpTool = new PopupMenuTool(pm_tool_otherHeading);
            tmpTool.SharedProps.Caption = AppUtils.Translations[pm_tool_otherHeading];
            tmpTool.SharedProps.ToolTipText = tmpTool.SharedProps.Caption;
            tmpTool = parentTool.ToolbarsManager.Tools[pm_tool_otherHeading] as PopupMenuTool;
            tmpTool.Tools.Clear();
            tmpTool.InstanceProps.IsFirstInGroup = true;
            tmpTool.SharedProps.Caption = AppUtils.Translations[pm_tool_otherHeading];
            if (!parentTool.Tools.Exists(pm_tool_otherHeading))
                parentTool.Tools.InsertTool(parentTool.Tools.Count, pm_tool_otherHeading);

            // Passing the submenu makes CreateHeaderTools take its branch for a parent whose key
            // equals pm_tool_otherHeading, which adds the headings IsOtherHeader accepts.
            CreateHeaderTools(tmpTool, prefix, type, defaultTableTemplate);
        }

        /// <summary>
        /// Fills the user-heading submenu registered in the toolbars manager; if none is
        /// registered, it returns without touching the parent. Item keys are the prefix,
        /// "UserHeading_" and the hash code of the heading name, e.g. "appendUserHeading_" followed
        /// by that number. The heading name is the caption.
        /// </summary>
        private static void CreateUserHeaderPopupMenu(PopupMenuTool parentTool, string keyPrefix)
        {
            var tmpTool = new PopupMenuTool(pm_tool_userHeading);
            tmpTool.SharedProps.Caption = AppUtils.Translations[pm_tool_userHeading];
            tmpTool.SharedProps.ToolTipText = tmpTool.SharedProps.Caption;

            if (!parentTool.ToolbarsManager.Tools.Exists(pm_tool_userHeading)) return;

            tmpTool = parentTool.ToolbarsManager.Tools[pm_tool_userHeading] as PopupMenuTool;
            tmpTool.Tools.Clear();

            var hash = 0;
            if (HeadingsManager.HeadingsManager.Instance != null)
            {
                var userHeadings = HeadingsManager.HeadingsManager.Instance.UserHeadings.HeadingCaption;
                var foundHeadings = GetHeadings(userHeadings.Select(), true);

                foreach (HeadingCaptionRow headingRow in foundHeadings)
                {
                    CreateAndAddMenuItem(tmpTool,
                        string.Format("{0}{1}", keyPrefix + "UserHeading_", headingRow.Name.GetHashCode()),
                        headingRow.Name);
                    // hash counts the items added rather than holding a hash value; zero means no
                    // user headings were found.
                    hash += 1;
                }
            }

            // When the submenu is inserted, it goes to position 0 and is disabled if no items were
            // added.
            if (!parentTool.Tools.Exists(pm_tool_userHeading))
            {
                parentTool.Tools.InsertTool(0, pm_tool_userHeading);
                parentTool.Tools[pm_tool_userHeading].SharedProps.Enabled = hash > 0;
            }
        }

        /// <summary>
        /// Creates and registers a ButtonTool only when the popup lacks the key, but adds an
        /// instance to the popup on each call. Callers in this file clear the popups before adding.
        /// </summary>
        public static void CreateAndAddMenuItem(PopupMenuTool
            parentTool, string headerKey, string caption)
        {
            if (!parentTool.Tools.Exists(headerKey))
            {
                var tmpTool = new ButtonTool(headerKey);
                tmpTool.SharedProps.Caption = caption;
                if (!parentTool.ToolbarsManager.Tools.Exists(tmpTool.Key))
                    parentTool.ToolbarsManager.Tools.Add(tmpTool);
            }

            parentTool.Tools.AddTool(headerKey);
        }

        /// <summary>
        /// As above, as a state button with the image, checked when selected.
        /// </summary>
        public void CreateAndAddMenuItem(PopupMenuTool parentTool, string key, string caption, Image image, bool selected)
        {
            // Unlike the static overload, the tool is registered and added once per key, and later
            // calls only refresh Checked. If the key belongs to a tool of another type, the cast
            // yields null and Checked is left alone.
            if (!parentTool.ToolbarsManager.Tools.Exists(key))
            {
                var tmpTool = new StateButtonTool(key);
                tmpTool.SharedProps.Caption = caption;
                tmpTool.SharedProps.AppearancesSmall.Appearance.Image = image;
                parentTool.ToolbarsManager.Tools.Add(tmpTool);
            }
            if (!parentTool.Tools.Exists(key))
                parentTool.Tools.AddTool(key);
            var stateTool = parentTool.Tools[key] as StateButtonTool;
            if (stateTool != null)
                stateTool.Checked = selected;
        }

        /// <summary>
        /// Adds headings from the standard table to parentTool. A "TABLE_FROM" menu gets the
        /// headings IsStandardHeader accepts, and the pm_tool_otherHeading submenu gets those
        /// IsOtherHeader accepts; any other parent gets none. Keys are the prefix, "Heading_" and
        /// the name, e.g. "insertHeading_QuoteIndex".
        /// </summary>
        public static void CreateHeaderTools(PopupMenuTool parentTool, string prefix, ControlType type,
            string defaultTableTemplate)
        {
            try
            {
                var removeSeparator = false;
                // When the menu already holds tools, such as the user-heading submenu, the first
                // standard heading is marked first in group so a separator is drawn. The flag then
                // clears, so only one separator is added.
                if (parentTool.Tools.Count > 0)
                {
                    removeSeparator = true;

                }
                // A missing HeadingsManager throws into the catch below, which logs it and leaves
                // the menu with whatever was added before.
                if (HeadingsManager.HeadingsManager.Instance == null)
                    throw new NullReferenceException("HeadingsManager Instance is null");

                var standardHeadingsDataTable = HeadingsManager.HeadingsManager.Instance.StandardHeadings.HeadingCaption;
                var fittingHeadings = GetHeadings(standardHeadingsDataTable.Select(), false);

                foreach (HeadingCaptionRow headingRow in fittingHeadings)
                {
                    var key = prefix + "Heading_" + headingRow.Name;
                    if (parentTool.Key.EndsWith("TABLE_FROM") && IsStandardHeader(headingRow, type, defaultTableTemplate))
                    {
                        CreateAndAddMenuItem(parentTool, key, headingRow.VisibleName);
                        if (removeSeparator)
                        {
                            parentTool.Tools[key].InstanceProps.IsFirstInGroup = true;
                            removeSeparator = false;
                        }
                    }
                    if (parentTool.Key.Equals(pm_tool_otherHeading) && IsOtherHeader(headingRow, type, defaultTableTemplate))
                        CreateAndAddMenuItem(parentTool, key, headingRow.VisibleName);
                }
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info(e);
            }
        }

        /// <summary>
        /// Rejects rows whose EditableBy or Overridable is null, and rows that are not overridable.
        /// For QuoteIndex without a default template it accepts rows editable by "QuoteList". With
        /// template "QuoteIndex" or "Options Underlying" it accepts only the row of that name. For
        /// ImpliedVolatility it accepts only "Arbitrage Liste", and other control types get false.
        /// </summary>
        private static bool IsStandardHeader(HeadingCaptionRow headingRow, ControlType controlType,
            string defaultTableTemplate)
        {
            if (headingRow.IsEditableByNull() || headingRow.IsOverridableNull() || !headingRow.Overridable) return false;
            if ((controlType == ControlType.QuoteIndex &&
                 string.IsNullOrEmpty(defaultTableTemplate) &&
                 headingRow.EditableBy.Equals("QuoteList"))
                || (controlType == ControlType.ImpliedVolatility &&
                    headingRow.Name.Equals("Arbitrage Liste"))
                || (controlType == ControlType.QuoteIndex
                    && !string.IsNullOrEmpty(defaultTableTemplate) &&
                    defaultTableTemplate.Equals("QuoteIndex") &&
                    headingRow.Name.Equals("QuoteIndex")) ||

                (
                    (controlType == ControlType.QuoteIndex) &&
                    headingRow.Name.Equals("Options Underlying") &&
                    !string.IsNullOrEmpty(defaultTableTemplate) &&
                    defaultTableTemplate.Equals("Options Underlying")
                )
                )

                return true;
            return false;
        }

        /// <summary>
        /// Mirrors IsStandardHeader on the same eligible rows, negating only the last test of each
        /// case, so in the covered cases each eligible row goes to exactly one of the two lists. A
        /// QuoteIndex panel whose template is any other non-empty name, e.g. "Foo", matches no case
        /// in either method and gets no headings.
        /// </summary>
        private static bool IsOtherHeader(HeadingCaptionRow headingRow, ControlType controlType,
            string defaultTableTemplate)
        {
            if (headingRow.IsEditableByNull() || headingRow.IsOverridableNull() || !headingRow.Overridable) return false;
            if ((
                    (controlType == ControlType.QuoteIndex) &&
                    string.IsNullOrEmpty(defaultTableTemplate) &&
                    !headingRow.EditableBy.Equals("QuoteList")
                ) ||
                (controlType == ControlType.ImpliedVolatility &&
                 !headingRow.Name.Equals("Arbitrage Liste")) ||
                (controlType == ControlType.QuoteIndex &&
                 !string.IsNullOrEmpty(defaultTableTemplate) &&
                 defaultTableTemplate.Equals("QuoteIndex") &&
                 !headingRow.Name.Equals("QuoteIndex")) ||

                (
                    (controlType == ControlType.QuoteIndex) &&
                    !string.IsNullOrEmpty(defaultTableTemplate) &&
                    defaultTableTemplate.Equals("Options Underlying") &&
                    !headingRow.Name.Equals("Options Underlying")
                )
            )
                return true;

            return false;
        }
        #endregion
        #endregion
    }
}
