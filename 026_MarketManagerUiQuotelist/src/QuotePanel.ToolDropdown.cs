/*
 * Prepares the quote panel's popup menus just before they drop down, and applies values typed into
 * text box tools inside those menus. BeforeToolDropdown picks a branch from the tool key and
 * passes column header menus to HeaderBeforeToolDropDown. That method shows, hides, enables and
 * fills tools from selectedColumn, its field metadata and the cell viewers registered for its
 * field. The static helpers HandleToolChangeVisible and HandleToolChangeEnabled change a tool only
 * when the dropping menu contains it. Typed values take effect either when a text box leaves edit
 * mode or when Return is pressed in it, through a key handler that InitTextBoxTool attaches once
 * per tool.
 */
using System;
using MarketManager.Ui.Look;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Raldator.Common.Data;
using Raldator.Gdi;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Common;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Data.Fields;
using MarketManager.Data.Web;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using MarketManager.Ui.Controls;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Data;
using MarketManager.Ui.Quotelist.Search;
using Xceed.Grid;
using HorizontalAlignment = Xceed.Grid.HorizontalAlignment;

namespace MarketManager.Ui.Quotelist
{
	public partial class QuotePanel : FieldsControl, IConnectableControl, ISupportInitialize, IControlType,
	                          IReportControl, IReportOwner, IFixHeaderTable, ISupportQuotePanelScrollOnRowSelection,
	                          IIgnoreApplyAppearance, ITooltipTableContainer
	{
		/// <summary>
		/// Branches are tested in order on e.Tool.Key, so a key starting with "PM_COLUMN" is always
		/// taken by the first branch. The TABLE_SEARCH step at the end runs after whichever branch
		/// matched, or after none.
		/// </summary>
		public virtual void BeforeToolDropdown(BeforeToolDropdownEventArgs e)
		{
			try
			{
				// Stays true for the whole preparation and is cleared in the finally block, also
				// after an exception was caught and logged.
				isHandlingBeforeToolDropDown = true;
				bool handled = false;
				if (e.Tool.Key.StartsWith("PM_COLUMN"))
				{
					handled = HeaderBeforeToolDropDown(e, handled);
				}
				else if (e.Tool.Key.EndsWith("TABLE_FROM") && this != null)
				{
					// Keys ending in "TABLE_FROM", such as "PM_TEMPLATE_INSERT_TABLE_FROM", go to
					// the template handler together with the panel's control type.
					HandleBeforeTemplateToolDropdown(e.Tool, ControlType);
				}
				else if (e.Tool.Key.Equals("PM_QUOTELIST_COLUMN"))
				{
					// Gets the same header preparation as the column menus, plus the
					// delete-column-style item. That item is shown only when the selected column
					// has a non-empty ColumnStyle; no selection, a null style or an empty style
					// all hide it.
					handled = HeaderBeforeToolDropDown(e, handled);

					if (((e.Tool as PopupMenuTool).Tools.Exists("DELETE_COLUMN_STYLE")))
					{
						if (selectedColumn != null && selectedColumn.ColumnStyle != null)
						{
							ColumnAndRowAppearance.ColumnAndRowAppearanceSettings settings = selectedColumn.ColumnStyle;
							if (!settings.IsEmpty())
							{
								(e.Tool as PopupMenuTool).Tools["DELETE_COLUMN_STYLE"].InstanceProps.Visible =
									DefaultableBoolean.True;
							}
							else
							{
								(e.Tool as PopupMenuTool).Tools["DELETE_COLUMN_STYLE"].InstanceProps.Visible =
									DefaultableBoolean.False;
							}
						}
						else
						{
							(e.Tool as PopupMenuTool).Tools["DELETE_COLUMN_STYLE"].InstanceProps.Visible =
								DefaultableBoolean.False;
						}
					}
				} // PM_QUOTELIST_TEMPLATE
				else if (e.Tool.Key.Equals("PM_QUOTELIST_TEMPLATE"))
				{
					// The insert-table-from item is made visible every time the template menu
					// opens, before the template handler runs.
					if (((e.Tool as PopupMenuTool).Tools.Exists("PM_TEMPLATE_INSERT_TABLE_FROM")))
					{
						(e.Tool as PopupMenuTool).Tools["PM_TEMPLATE_INSERT_TABLE_FROM"].InstanceProps.Visible = DefaultableBoolean.True;
					}
					HandleTemplateBeforeToolDropDown(e.Tool as PopupMenuTool);
				}
				else if (e.Tool.Key.Equals("PM_QUOTE_LIST"))
				{
					// The three state buttons mirror the current instrument column, header and
					// footer flags.
					FlippStateButton(e.Tool as PopupMenuTool, "STATE_SHOW_INSTRUMENT_COLUMN", InstrumentColumnVisible);
					FlippStateButton(e.Tool as PopupMenuTool, "STATE_QUOTELIST_ADD_HEADER", isHeaderPresent);
					FlippStateButton(e.Tool as PopupMenuTool, "STATE_QUOTELIST_ADD_FOOTER", isFooterPresent);

					// These tools are looked up in the ToolbarsManager's whole collection and
					// changed through SharedProps, so every instance of them is affected. Exactly
					// one of the hide/show pair ends up visible.
					if ((e.Tool.ToolbarsManager.Tools.Exists("HIDE_INSTRUMENT_COLUMN")))
					{
						e.Tool.ToolbarsManager.Tools["HIDE_INSTRUMENT_COLUMN"].SharedProps.Visible = InstrumentColumnVisible;
					}
					if ((e.Tool.ToolbarsManager.Tools.Exists("SHOW_INSTRUMENT_COLUMN")))
					{
						e.Tool.ToolbarsManager.Tools["SHOW_INSTRUMENT_COLUMN"].SharedProps.Visible = !InstrumentColumnVisible;
					}

					if ((e.Tool.ToolbarsManager.Tools.Exists("QUOTELIST_ADD_HEADER")))
					{
						ButtonTool addButton = e.Tool.ToolbarsManager.Tools["QUOTELIST_ADD_HEADER"] as ButtonTool;
						ButtonTool removeButton = e.Tool.ToolbarsManager.Tools["QUOTELIST_REMOVE_HEADER"] as ButtonTool;
						// Add and remove act as a pair: with no header only add is visible, with a
						// header only remove is visible.
						if (!IsHeaderPresent)
						{
							addButton.SharedProps.Visible = true;
							removeButton.SharedProps.Visible = false;
						}
						else
						{
							addButton.SharedProps.Visible = false;
							removeButton.SharedProps.Visible = true;
						}
						handled = true;
					}
					if ((e.Tool.ToolbarsManager.Tools.Exists("QUOTELIST_ADD_FOOTER")))
					{
						ButtonTool addButton = e.Tool.ToolbarsManager.Tools["QUOTELIST_ADD_FOOTER"] as ButtonTool;
						ButtonTool removeButton = e.Tool.ToolbarsManager.Tools["QUOTELIST_REMOVE_FOOTER"] as ButtonTool;
						// Same add/remove pairing for the footer.
						if (!IsFooterPresent)
						{
							addButton.SharedProps.Visible = true;
							removeButton.SharedProps.Visible = false;
						}
						else
						{
							addButton.SharedProps.Visible = false;
							removeButton.SharedProps.Visible = true;
						}
						handled = true;
					}
					if ((e.Tool.ToolbarsManager.Tools.Exists("DELETE_ROWS")))
					{
						ButtonTool deleteButton = e.Tool.ToolbarsManager.Tools["DELETE_ROWS"] as ButtonTool;
						// Delete rows is enabled only while at least one grid row is selected.
						if (GridControl.SelectedRows.Count > 0)
						{
							deleteButton.SharedProps.Enabled = true;
						}
						else
						{
							deleteButton.SharedProps.Enabled = false;
						}
					}
				}
				else if (e.Tool.Key.Equals(PopupMenuPdf))
				{
					// Rebuilds the PDF menu from mouseupCell's value, but only when that value
					// holds a non-empty ReportType array.
					if (mouseupCell != null)
					{
						ReportType[] data = null;
						NewCertificateEmissionsReportsField fieldValue = null;
						if (mouseupCell.Value != null)
						{
							fieldValue = mouseupCell.Value as NewCertificateEmissionsReportsField;
							data = fieldValue.Value as ReportType[];
						}

						if (data != null && data.Length >= 1)
						{
							PopupMenuTool menu = e.Tool as PopupMenuTool;
							// Old items are cleared only when at least one report exists; with no
							// data the previous items stay. Each report whose type is not "PIB"
							// becomes an item keyed "pdfUrl_" plus its url and captioned with its
							// title, e.g. url "a.pdf" gives key "pdfUrl_a.pdf".
							menu.Tools.Clear();
							foreach (ReportType report in data)
							{
								if (report.type != "PIB")
								{
									CreateAndAddMenuItem(menu, "pdfUrl_" + report.url, report.title);
								}
							}
						}
					}
				}

				// Search is enabled only when the search helper returns at least one field id.
				if (e.Tool is PopupMenuTool && (e.Tool as PopupMenuTool).Tools.Exists("TABLE_SEARCH"))
				{
					(e.Tool as PopupMenuTool).Tools["TABLE_SEARCH"].SharedProps.Enabled = searchDialogHelper.GetFieldIdForSearch().Count > 0;
				}
			}
			catch (Exception ex)
			{
				// Errors are logged at info level and not rethrown to the caller.
				AppUtils.Logger.Info(ex);
			}
			finally
			{
				isHandlingBeforeToolDropDown = false;
			}
		}

        /// <summary>
        /// Prepares a column header menu from selectedColumn. The incoming handled value is
        /// overwritten, and the result is true only when the key starts with "PM_COLUMN". canUpdate
        /// is false while tools are changed and is set back to true at the end, also after a caught
        /// exception.
        /// </summary>
        protected bool HeaderBeforeToolDropDown(BeforeToolDropdownEventArgs e, bool handled)
        {
            handled = false;
            canUpdate = false;
            try
            {
                if (e.Tool.Key.StartsWith("PM_COLUMN"))
                {
                    handled = true;
                    bool clearHeadingVisible = false;
                    if (selectedColumn != null)
                    {
                        // The instrument column cannot be deleted, so DELETE_COLUMN is hidden for
                        // it and shown for every other column type.
                        if (selectedColumn.ColumnType == HeadingsManager.QuotelistColumnType.Instrument)
                            clearHeadingVisible = false;
                        else
                            clearHeadingVisible = true;
                        HandleToolChangeVisible(e, "DELETE_COLUMN", clearHeadingVisible);
                        var text = selectedColumn.FieldName;
                        FieldMetaData data = QuoteListColumn.GetMetaData(selectedColumn);
                        // The caption prefers the metadata name and falls back to the field name.
                        // It is passed with 20 to ExtractFromString, then formatted with the field
                        // id into the translated "OrigName_FieldID" text.
                        text = data != null ? data.Name : selectedColumn.FieldName;

                        InsertOriginFieldNameTool(e.Tool.ToolbarsManager, new LabelTool("fieldCaptionTool"),
                          string.Format(Translator.Translation("OrigName_FieldID", toolbar_prefix), ExtractFromString(text, 20), selectedColumn.FieldID), e.Tool as PopupMenuTool);

                        HandleToolChangeVisible(e, "SORT_ASCENDING", selectedColumn.CanBeSorted);
                        HandleToolChangeVisible(e, "SORT_DESCENDING", selectedColumn.CanBeSorted);
                        // Lock and unlock appear only for comment columns, and only one of them:
                        // lock while the column is unlocked, unlock while it is locked.
                        HandleToolChangeVisible(e, "LOCK_COMMENT_COLUMN", selectedColumn is QuotelistCommentColumn && !(((selectedColumn as QuotelistCommentColumn).IsLocked) == HeadingsManager.QuotelistColumnLocked.Locked));
                        HandleToolChangeVisible(e, "UNLOCK_COMMENT_COLUMN", selectedColumn is QuotelistCommentColumn && (((selectedColumn as QuotelistCommentColumn).IsLocked) == HeadingsManager.QuotelistColumnLocked.Locked));
                    }
                }

				List<FieldIdAdditionalCellViewer> cellViewerList = null;
				string orgfieldid;
				// A dynamic field is resolved to its origin field id, which is then used to choose
				// the cell viewers. Only dynamic fields show EDIT_PERF_COLUMN.
				if (Fields.FieldServer.IsDynamicField(selectedColumn.FieldID, out orgfieldid))
				{
					cellViewerList = fieldIdCellViewerList.GetCellViewerListFromFieldId(orgfieldid);
					HandleToolChangeVisible(e, "EDIT_PERF_COLUMN", true);
				}
				else
				{
					cellViewerList = fieldIdCellViewerList.GetCellViewerListFromFieldId(selectedColumn.FieldID);
					HandleToolChangeVisible(e, "EDIT_PERF_COLUMN", false);
				}

				if (cellViewerList != null)
				{
					// The cell viewer submenu is cleared and refilled on every drop-down. The
					// entry whose CellViewerTypeName equals the string form of the column's
					// current CellViewerManager is marked selected.
					if ((e.Tool as PopupMenuTool).Tools.Exists("PM_QUOTE_CELLVIEWER"))
					{
						HandleToolChangeVisible(e, "PM_QUOTE_CELLVIEWER", true);
						(e.Tool.ToolbarsManager.Tools["PM_QUOTE_CELLVIEWER"] as PopupMenuTool).Tools.Clear();
						// The flag is forced true while the items are created and then restored to
						// whatever the caller had set.
						bool tmp = isHandlingBeforeToolDropDown;
						isHandlingBeforeToolDropDown = true;

						foreach (var m in cellViewerList)
						{
							bool selected = false;
							if (selectedColumn != null && selectedColumn.CellViewerManager != null)
							{
								selected = m.CellViewerTypeName == selectedColumn.CellViewerManager.ToString();
							}
							this.CreateAndAddMenuItem(e.Tool.ToolbarsManager.Tools["PM_QUOTE_CELLVIEWER"] as PopupMenuTool,
							  m.MenuKey, m.DisplayName, m.DisplayImage, selected);
						}

						isHandlingBeforeToolDropDown = tmp;
					}
				}
				else
				{
					// Fields with no registered cell viewers hide the submenu.
					HandleToolChangeVisible(e, "PM_QUOTE_CELLVIEWER", false);
				}

                // The width box shows the current width, and the insert box is cleared and
                // enabled.
                InitTextBoxTool(e, "WIDTH", selectedColumn.Width.ToString(), true);
                InitTextBoxTool(e, "INSERT_COLUMN_WITH_FIELDNR", string.Empty, true);

                if (selectedColumn != null)
                {
                    // The instrument column cannot have its field replaced, so both the replace
                    // box and the replace command are disabled for it.
                    var enabled = !(selectedColumn is QuotelistInstrumentColumn);
                    InitTextBoxTool(e, "REPLACE_COLUMN_WITH_FIELDNR", string.Empty, enabled);
                    HandleToolChangeEnabled(e, "REPLACE_COLUMN", enabled);
                }

                if (e.Tool.ToolbarsManager.Tools.Exists("NAME"))
                {
                    var nameTextBox = e.Tool.ToolbarsManager.Tools["NAME"] as TextBoxTool;
                    nameTextBox.Text = selectedColumn.Title;
                }

                if (e.Tool.ToolbarsManager.Tools.Exists("ALIGNMENT"))
                {
                    string alignment = "";
                    // Any alignment other than center or right, including left, maps to "LEFT".
                    switch (selectedColumn.HorizontalAlignment)
                    {
                        case HorizontalAlignment.Center:
                            alignment = "CENTER";
                            break;
                        case HorizontalAlignment.Right:
                            alignment = "RIGHT";
                            break;
                        case HorizontalAlignment.Left:
                            alignment = "LEFT";
                            break;
                        default:
                            alignment = "LEFT";
                            break;
                    }
                    var alignmentCB = e.Tool.ToolbarsManager.Tools["ALIGNMENT"] as ComboBoxTool;
                    var vl = new ToolbarsValueLists();
                    vl.SetAlignmentValueList(alignmentCB);
                    alignmentCB.Value = alignment;
                }

                if (e.Tool.ToolbarsManager.Tools.Exists("FORMAT"))
                {
                    var formatCB = e.Tool.ToolbarsManager.Tools["FORMAT"] as ComboBoxTool;
                    // The format list is emptied first. Double fields get the decimal format list
                    // with the column's current FormatSpecifier selected, and other data types get
                    // the no-format list. When metadata is missing the list stays empty.
                    formatCB.ValueList.ValueListItems.Clear();
                    FieldMetaData fieldMetaData = QuoteListColumn.GetMetaData(selectedColumn);
                    if (fieldMetaData != null)
                    {
                        if (fieldMetaData.DataType == FieldDataType.Double)
                        {
                            var vl = new ToolbarsValueLists();
                            vl.SetDecimalFormatValueList(formatCB);
                            formatCB.Value = selectedColumn.FormatSpecifier;
                        }
                        else
                        {
                            var vl = new ToolbarsValueLists();
                            vl.SetNoFormatValueList(formatCB);
                        }
                    }
                }

                // Print is enabled only while the panel holds at least one instrument.
                HandleToolChangeEnabled(e, "PRINT", Instruments.Length > 0);

                HandleToolChangeEnabled(e, "OVERRIDE_HEADER", HasUnderlyingUserHeader);
                if (e.Tool.ToolbarsManager.Tools.Exists("HIGHLIGHT_COLUMN"))
                {
                    var state = false;
                    // The highlight button is checked only when the column style enlarges the
                    // font, i.e. FontHeightDifference is above zero.
                    if (selectedColumn != null && selectedColumn.ColumnStyle != null && selectedColumn.ColumnStyle.FontHeightDifference > 0)
                    {
                        state = true;
                    }
                    ((e.Tool.ToolbarsManager.Tools["HIGHLIGHT_COLUMN"] as StateButtonTool)).Checked = state;
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }

            canUpdate = true;
            return handled;
        }

        /// <summary>
        /// Does nothing unless the dropping tool is a popup menu that contains the key. The change
        /// goes through SharedProps, so it reaches every instance of that tool.
        /// </summary>
        public static void HandleToolChangeEnabled(BeforeToolDropdownEventArgs e, string key, bool enabled)
        {
            if (e.Tool is PopupMenuTool)
            {
                if ((e.Tool as PopupMenuTool).Tools.Exists(key))
                {
                    (e.Tool as PopupMenuTool).Tools[key].SharedProps.Enabled = enabled;
                }
            }
        }

        /// <summary>
        /// Visibility is set through InstanceProps, so only the instance in the dropping menu
        /// changes. The bool is converted to the toolbar's DefaultableBoolean by ThirdPartyCaster.
        /// </summary>
        public static void HandleToolChangeVisible(BeforeToolDropdownEventArgs e, string key, bool visible)
        {
            if (e.Tool is PopupMenuTool)
            {
                if ((e.Tool as PopupMenuTool).Tools.Exists(key))
                {
                    (e.Tool as PopupMenuTool).Tools[key].InstanceProps.Visible = ThirdPartyCaster.GetInfragisticsBoolean(visible);
                }
            }
        }

        /// <summary>
        /// Sets the text and enabled state each time the menu opens. testBoxToolKeyDownList records
        /// tools that already have the Return handler, so it is attached once per tool; the removal
        /// before adding also keeps at most one subscription of this handler.
        /// </summary>
        private void InitTextBoxTool(BeforeToolDropdownEventArgs e, string key, string text, bool enabled)
        {
            if (e.Tool is PopupMenuTool && (e.Tool as PopupMenuTool).Tools.Exists(key))
            {
                TextBoxTool tool = (e.Tool.ToolbarsManager.Tools[key] as TextBoxTool);
                tool.Text = text;
                tool.SharedProps.Enabled = enabled;
                if (!testBoxToolKeyDownList.Contains(tool))
                {
                    tool.ToolKeyDown -= popupMenuTextBoxToolKeyDown;
                    tool.ToolKeyDown += popupMenuTextBoxToolKeyDown;
                    testBoxToolKeyDownList.Add(tool);
                }
            }
        }

        /// <summary>
        /// Applies a text box value when the tool leaves edit mode, with the same rules as the
        /// Return-key handler below. Text stays empty when the sender is not a TextBoxTool.
        /// </summary>
        public void BeforeToolExitEditMode(object sender, BeforeToolExitEditModeEventArgs e)
        {
            FieldMetaData metaData;
            string code = "";
            string text = "";
            if (sender is TextBoxTool)
            {
                text = (sender as TextBoxTool).Text;
            }

            switch (e.Tool.Key)
            {
                case "WIDTH":
                    // IsWidthValid must pass before int.Parse runs. The value becomes both the
                    // current and the explicit width, and the column is marked as explicitly
                    // sized, e.g. "120" sets both to 120.
                    if (selectedColumn != null && IsWidthValid(text))
                    {
                        selectedColumn.Width = int.Parse(text);
                        selectedColumn.ExplicitWidth = int.Parse(text);
                        selectedColumn.IsExcplicitWidth = true;
                    }
                    break;
                case "REPLACE_COLUMN_WITH_FIELDNR":
                    code = text;
                    // The typed code must be a key in the field cache metadata; unknown codes are
                    // ignored without a message.
                    if (base.FieldServer.FieldCache.MetaData.TryGetValue(code, out metaData))
                    {
                        ReplaceColumnField(selectedColumn, code);
                    }
                    break;
                case "INSERT_COLUMN_WITH_FIELDNR":
                    code = text;
                    if (base.FieldServer.FieldCache.MetaData.TryGetValue(code, out metaData))
                    {
                        // The new column is added with -1 as its position and then moved directly
                        // after the selected column; for a selected column at visible index 3, the
                        // new one goes to 4. The owning popup is then closed and the new column
                        // auto-sized.
                        QuoteListColumn newColumn = AddColumn(code, -1);
                        if (selectedColumn != null && newColumn != null)
                        {
                            SetVisibleIndexToColumn(newColumn, (selectedColumn.VisibleIndex + 1));
                            if(e.Tool.OwningMenu != null)
                            {
                                (e.Tool.OwningMenu as PopupToolBase).ClosePopup();
                            }

                            AutoSizeColumn(newColumn, true);
                        }
                    }
                    break;
                case "NAME":
                    // Empty names are ignored. After a rename, the control's height and position
                    // are recalculated.
                    if (selectedColumn != null && text.Length > 0)
                    {
                        selectedColumn.Title = text;
                        SetControlHeightAndPosition();
                    }
                    break;
            }
        }

          /// <summary>
          /// Only Return acts; other keys return at once. A value can therefore be applied either
          /// by Return or by leaving edit mode, and both paths use the same validation.
          /// </summary>
          private void popupMenuTextBoxToolKeyDown(object sender, ToolKeyEventArgs e)
          {
                Keys key = e.KeyData;
                if (key != Keys.Return)
                    return;

                TextBoxTool tool = (sender as TextBoxTool);
                if (tool.Key.Equals("WIDTH"))
                {
                    if (selectedColumn != null && IsWidthValid(tool.Text))
                    {
                            selectedColumn.Width = int.Parse(tool.Text);
                            selectedColumn.ExplicitWidth = int.Parse(tool.Text);
                            selectedColumn.IsExcplicitWidth = true;
                    }
                }
                else
                {
                   // Any box other than WIDTH is read as a field code, but only the insert and
                   // replace keys act on it.
                   string code = tool.Text;
                    FieldMetaData metaData;
                    if (base.FieldServer.FieldCache.MetaData.TryGetValue(code, out metaData))
                    { 
                            if (tool.Key.Equals("INSERT_COLUMN_WITH_FIELDNR"))
                            {
                                QuoteListColumn newColumn = AddColumn(code, -1);
                                if (selectedColumn != null && newColumn != null)
                                {
                                    SetVisibleIndexToColumn(newColumn, (selectedColumn.VisibleIndex + 1));

                                    if(e.Tool.OwningMenu != null)
                                    {
                                        (e.Tool.OwningMenu as PopupToolBase).ClosePopup();
                                    }

                                    AutoSizeColumn(newColumn, true);
                                }
                            }
                            else if (tool.Key.Equals("REPLACE_COLUMN_WITH_FIELDNR"))
                            {
                                ReplaceColumnField(selectedColumn, code);
                            }
                    }
              }
          }
	}
}
