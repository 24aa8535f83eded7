/*
 * Keeps the main window's worksheet tabs, docked panes and saved application settings in step with
 * what the user does. Tab styling ends in SetTabSizes, which measures every tab. Pane replacement
 * and the composite-key toggle start from GroupForm requests that store the target pane in a
 * field. The status text is marshalled to the UI thread. At startup InitApplicationSettings loads
 * AppSettings.xml into config, then the toolbar layout, then applies the saved window bounds, and
 * the location and size handlers keep config current afterwards. UpdateWorkspaceHistory rotates
 * five recent-workspace slots and writes config back through SaveDynamicAppsettings.
 */
using System;
using MarketManager.Ui.Frame.Controls;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Config = BRANODOR.Serialize.Config;
using System.Xml.Serialization;
using MarketManager.BaseTypes.Scheme;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Common;
using MarketManager.Data.Update;
using MarketManager.Data.Web;
using MarketManager.Ui.Alerts;
using MarketManager.Ui.Chart;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Main.Style;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Navigator;
using MarketManager.Ui.News;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Reuters;
using MarketManager.Ui.Search;
using MarketManager.Ui.Settings;
using MarketManager.Ui.Style;
using MarketManager.Ui.TimesAndSales;
using MarketManager.Ui.Tools;
using BRANODOR.Serialize;
using BRANODOR.Workspace;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinStatusBar;



namespace MarketManager.Ui.Frame
{
    public partial class MainForm : Form, IMainUi, IToolEventHandler, IDataContextOwner
    {
        #region minimize/restore window space

        /// <summary>
        ///     MinimizeWindowSpace
        ///     Work around to minimize window space.
        /// </summary>
        private void MinimizeWindowSpace()
        {
            // Each sheet's group form is hidden while the pane captions change between BeginUpdate
            // and EndUpdate, then shown again, so every worksheet, not only the visible one, gets
            // the same caption state.
            foreach (Worksheet sheet in worksheets)
            {   
                sheet.GroupForm.Visible = false;     
                sheet.GroupForm.UDM.BeginUpdate();

                foreach (DockableControlPane pane in sheet.GroupForm.UDM.ControlPanes)
                {
                    // Turning off every pane caption gives the caption strip's height to the
                    // panes' content; RestoreWindowSpace sets the same property back to True for
                    // the same set of panes.
                    pane.Settings.ShowCaption = DefaultableBoolean.False;
                    pane.Settings.ShowCaption = DefaultableBoolean.False;
                }

                sheet.GroupForm.UDM.EndUpdate();
                sheet.GroupForm.Visible = true;
            }
        }

        /// <summary>
        ///     RestoreWindowSpace
        ///     Restores the window space minimized by MinimizeWindowSpace.
        /// </summary>
        private void RestoreWindowSpace()
        {
            // Mirrors MinimizeWindowSpace exactly, so it also covers panes added to any worksheet
            // after the minimize call.
            foreach (Worksheet sheet in worksheets)
            {
                sheet.GroupForm.Visible = false;
                sheet.GroupForm.UDM.BeginUpdate();

                foreach (DockableControlPane pane in sheet.GroupForm.UDM.ControlPanes)
                {
                    pane.Settings.ShowCaption = DefaultableBoolean.True;
                    pane.Settings.ShowCaption = DefaultableBoolean.True;
                }

                sheet.GroupForm.UDM.EndUpdate();
                sheet.GroupForm.Visible = true;
            }
        }

        #endregion
        #region tabs

        /// <summary>
        /// Applies the tab styles.
        /// </summary>
        private void ApplyTabStyles()
        {
            // Reapplies each sheet's own stored Style to its tab. ApplySingletabStyle recomputes
            // all tab sizes on every call, so N worksheets cause N full sizing passes.
            foreach (Worksheet sheet in worksheets)
            {
                ApplySingletabStyle(sheet, sheet.Tab, sheet.Style);
            }
        }

        /// <summary>
        /// Applies the single tab style.
        /// </summary>
        /// <param name="sheet">The sheet.</param>
        /// <param name="tab">The tab.</param>
        /// <param name="tabStyle">The tab style.</param>
        private void ApplySingletabStyle(Worksheet sheet, UltraTab tab, SingleTabStyle tabStyle)
        {
            // A style different from the sheet's current one becomes the sheet's style, so later
            // ApplyTabStyles passes reuse it.
            if (!sheet.Style.Equals(tabStyle))
            {
                sheet.Style = tabStyle;
            }
            // The trimmed name is written back into the style, so the stored name and the tab text
            // stay identical; for example " Bonds " becomes "Bonds" in both.
            tabStyle.TAB_NAME = tabStyle.TAB_NAME.Trim();
            tab.Text = tabStyle.TAB_NAME;
            // Properties left null here are handed to ApplyAppearance as null, meaning this style
            // supplies no value for them.
            Color? backColor = null, foreColor = null;
            FontInfo? font = null;
            // A non-default style supplies back colour, fore colour and font (when FontMmf4
            // exists). A default style supplies only the values whose Mmf4Set flag is true.
            // Example: a default style with only BackColorMmf4Set gives backColor, with foreColor
            // and font left null. A default style with no Mmf4 values skips ApplyAppearance
            // entirely.
            if (!tabStyle.IsMMF3Default || tabStyle.IsMmf4ValuesSet)
            {
                if (!tabStyle.IsMMF3Default || tabStyle.BackColorMmf4Set)
                {
                    backColor = tabStyle.ColorMmf4.BackColor;
                }
                if (!tabStyle.IsMMF3Default || tabStyle.ForeColorMmf4Set)
                {
                    foreColor = tabStyle.ColorMmf4.ForeColor;
                }
                if ((!tabStyle.IsMMF3Default || tabStyle.FontMmf4Set) && tabStyle.FontMmf4 != null)
                {
                    font = tabStyle.FontMmf4.FontInfo;
                }
                AppearanceUtil.ApplyAppearance(tab, themeManager.ActiveTheme, foreColor, backColor, font, GetWorksheetImageId(sheet));
            }
            // With LOAD_FIRST_WORKSHEET on (default false), only the tab at index 0 is selected
            // and each style's IsSelected is ignored. Otherwise a tab is selected when its style
            // says so.
            if (AppUtils.ApplicationSettings.GetBool("LOAD_FIRST_WORKSHEET", false))
            {
                if (sheet.Tab.Index == 0)
                {
                    tab.Selected = true;
                }
            }
            else if (tabStyle.IsSelected)
            {
                tab.Selected = true;
            }
            // Runs after the text and font change, because the widths depend on both.
            SetTabSizes();
        }

        /// <summary>
        /// Gives each worksheet tab a fixed width from its own measured text and gives all tabs one
        /// shared height, the tallest measured text plus padding.
        /// </summary>
        private void SetTabSizes()
        {
            // Both sizes are in pixels. The extra width reserved for a tab decorator is taken to
            // be minTabHeight.
            const int hPadding = 6;
            const int decoratorSize = MainForm.minTabHeight;
            // The Graphics object is used only for MeasureString and is disposed in the finally
            // block on every path.
            Graphics g = MAIN_TAB.CreateGraphics();

            int maxWidth = minTabWidth;
            int maxHeight = minTabHeight;

            try
            {
                foreach (Worksheet sheet in worksheets)
                {
                    // Resolves the font the tab actually shows, including inherited appearance, so
                    // the measured text matches the rendered text.
                    AppearanceData ad = new AppearanceData();
                    sheet.Tab.ResolveAppearance(ref ad, AppearancePropFlags.FontData, TabState.None);
                    FontInfo fontInfo = AppearanceUtil.GetFontInfo(ad.FontData);
                    Font font = AppearanceUtil.GetFont(fontInfo);

                    // Width is reset for every sheet, so each tab gets its own width, while
                    // maxHeight keeps growing across all sheets.
                    maxWidth = minTabWidth;
                    SizeF textSize = g.MeasureString(sheet.Tab.Text, font);
                    // Example: text measuring 80.6 px becomes (int)80 + 6 = 86, or minTabWidth if
                    // that is larger.
                    maxWidth = Math.Max(maxWidth, (int)textSize.Width + hPadding);
                   
                    bool hasDecorator = false;
                    bool hasPermissionDecorator = false;
                    if (!string.IsNullOrEmpty(sheet.BankOrdnerId))
                    {
                        //... Reserve space for the bankordner lock decorator, if necessary.
                        if (!IsBankordnerEntryWritePermissioned(sheet.BankOrdnerId))
                        {
                            hasPermissionDecorator = true;
                        }
                    }
                    //... Reserve space for the composite key decorator, if a composite key is present.
                    if (!string.IsNullOrEmpty(sheet.WorkSheetKey))
                    {
                        hasDecorator = true;
                    }
                    // The non-short-circuit | gives the same result as || here. Either decorator
                    // reserves space, and having both still reserves only one decoratorSize.
                    // Example: 86 + minTabHeight.
                    if (hasDecorator |  hasPermissionDecorator)
                    {
                        maxWidth = Math.Max(maxWidth, (int)textSize.Width + hPadding + decoratorSize);
                    }
                    // FixedWidth is set even when no decorator applies, so a tab that lost its key
                    // shrinks back on the next pass.
                    sheet.Tab.FixedWidth = maxWidth;
                   
                    // The height is the maximum over all sheets, starting from minTabHeight.
                    maxHeight = Math.Max(maxHeight, (int)textSize.Height + hPadding);
                }
                // Only the height of TabSize changes; widths are carried by each tab's FixedWidth.
                MAIN_TAB.TabSize = new Size(MAIN_TAB.TabSize.Width, maxHeight);
            }
            catch (Exception ex)
            {
                // An exception is logged and ends the loop. Tabs already processed keep their new
                // widths, and the shared height is not applied on that pass.
                AppUtils.Logger.Info("MainForm. SetTabSizes(). " + ex.Message);
                AppUtils.Logger.Info("MainForm. SetTabSizes(). " + ex.StackTrace);
            }
            finally
            {
                g.Dispose();
            }
        }
        #endregion



        /// <summary>
        /// Swaps the control inside windowReplacementPane, the pane stored by
        /// GroupForm_RequestShowWindowContentReplacementList, for a new control of newType.
        /// dataObject carries state from the old control to the new one.
        /// </summary>
        private void ReplaceWindowContent(ControlType newType, DataObject dataObject)
        {
            // The finally block clears the flag again, even when creation or insertion throws.
            m_isReplaceControlMode = true;
            try
            {
                Control control = CreateControl(newType, null);
                // When CreateControl returns null, the pane's existing content is left in place.
                if (control != null)
                {
                    windowReplacementPane.Control.SuspendLayout();
                    // The old control first writes its state into dataObject and only then is
                    // disposed. The same dataObject is then given to the new control, so state
                    // carries over when the old control implements IFillDataObjectControl and the
                    // new one ISetDataObjectControl.
                    if (windowReplacementPane.Control.Controls.Count > 0 && windowReplacementPane.Control.Controls[0] != null)
                    {
                        if (windowReplacementPane.Control.Controls[0] is IFillDataObjectControl)
                        {
                            ((IFillDataObjectControl) windowReplacementPane.Control.Controls[0]).FillDataObject(dataObject);
                        }
                        windowReplacementPane.Control.Controls[0].Dispose();
                    }
                    windowReplacementPane.Control.Controls.Clear();
                    // The pane settings are reset before the new control is added, so settings
                    // from the old content are not kept for the new one.
                    windowReplacementPane.ResetSettings();
                    control.Dock = DockStyle.Fill;
                    windowReplacementPane.Control.Controls.Add(control);
                    if (control is ISetDataObjectControl)
                    {
                        (control as ISetDataObjectControl).SetDataObject(dataObject);
                    }
                    if (control is IOpenSizeControl)
                    {
                        // A control that declares opening bounds asks for its pane to be sized to
                        // that size.
                        AutoSizeRequest(control, (control as IOpenSizeControl).OpenBounds.Size);
                    }

                    // A caption the user set on the pane is kept as the title; otherwise an empty
                    // string is passed and SetWindowTitle works from the control.
                    var custom = ((QuickAccessPanel) windowReplacementPane.Control).IsUserCaption;
                    var userCaption = custom ? windowReplacementPane.Text : "";
                    SetWindowTitle(control, userCaption);
                }

                windowReplacementPane.Control.ResumeLayout();
                // The new control is connected to the feed only after layout resumes and after its
                // data object has been set.
                if (control is IDataContextOwner)
                {
                    MainUi.Instance.ConnectControlToFeed(control as IDataContextOwner);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and not rethrown, so the menu action that called this gets
                // no error.
                AppUtils.Logger.Info(ex);
            }
            finally
            {
                m_isReplaceControlMode = false;
            }
        }


        #region Drag'n drop


        /// <summary>
        /// Handles the DragOver event of the MAIN_TAB control.
        /// Allows copying the payload to the selected tab, if possible.
        /// </summary>
        private void MAIN_TAB_DragOver(object sender, DragEventArgs e)
        {
            // The copy effect is offered only when a selected tab maps to a worksheet and the
            // payload is a FieldLists, LayoutElement or ChainSymbol; otherwise e.Effect is left
            // unchanged.
            UltraTab selectedTab = MAIN_TAB.SelectedTab;
            if (selectedTab != null)
            {
                if ((e.Data.GetDataPresent(typeof (FieldLists)) || e.Data.GetDataPresent(typeof (LayoutElement)) || e.Data.GetDataPresent(typeof (ChainSymbol))) &&
                    GetWorkSheetFromTab(selectedTab) != null)
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
        }


        /// <summary>
        /// Handles the DragDrop event of the MAIN_TAB control.
        /// The payload is copied to the selected tab, if possible.
        /// </summary>
        private void MAIN_TAB_DragDrop(object sender, DragEventArgs e)
        {
            UltraTab selectedTab = MAIN_TAB.SelectedTab;
            if (selectedTab != null)
            {
                Worksheet workSheet = GetWorkSheetFromTab(selectedTab);
                if (workSheet != null)
                {
                    // A ChainSymbol takes precedence over FieldLists, and its key comes from the
                    // explicit conversion to string. For FieldLists only the first instrument
                    // becomes the key, and an empty instrument array changes nothing.
                    if (e.Data.GetDataPresent(typeof (ChainSymbol)))
                    {
                        var chainSymbol = e.Data.GetData(typeof (ChainSymbol)) as ChainSymbol;
                        if (chainSymbol != null)
                        {
                            workSheet.WorkSheetKey = (string) chainSymbol;
                        }
                    }
                    else if (e.Data.GetDataPresent(typeof (FieldLists)))
                    {
                        var fl = (FieldLists) e.Data.GetData(typeof (FieldLists));
                        if (fl.Instruments.Length != 0)
                        {
                            workSheet.WorkSheetKey = fl.Instruments[0];
                        }
                    }


                }
                // A layout payload is checked separately, even when the tab has no worksheet and
                // even after a key was set, and it loads the layout's active file name.
                if (e.Data.GetDataPresent(typeof (LayoutElement)))
                {
                    var element = e.Data.GetData(typeof (LayoutElement)) as LayoutElement;
                    LoadWorkSheetLayoutInternal(element.ActiveLayoutFileName);
                }
            }
        }
        #endregion

        #region Composite Keys


        /// <summary>
        ///     Sets the composite tool tip.
        /// </summary>
        /// <param name="sheet">The sheet.</param>
        private void SetCompositeImageAndToolTip(Worksheet sheet)
        {
            // The tooltip reads as the translated label, then " = ", then the key; an empty key
            // leaves just the label and " = ". PerformLayout makes the tab strip lay out again
            // after the change.
            sheet.Tab.ToolTipText = AppUtils.Translations["TB_WORKSHEET_COMPOSITE_KEY"] + " = " + sheet.WorkSheetKey;
            MAIN_TAB.PerformLayout();
        }


        /// <summary>
        ///     Sets the key for worksheet controls.
        /// </summary>
        /// <param name="sheet">The sheet.</param>
        private void SetKeyForWorksheetControls(Worksheet sheet)
        {
            SetCompositeImageAndToolTip(sheet);
            // Only QuickAccessPanels with at least one child are considered, and only their first
            // child. That child takes the sheet key when it implements ICompositeInstrumentControl
            // with the composite instrument enabled; disabled controls keep their own instrument.
            ArrayList panels = sheet.GroupForm.GetControls();
            foreach (Control owner in panels)
            {
                if (owner is QuickAccessPanel  && owner.Controls.Count > 0)
                {
                    Control control = ((QuickAccessPanel)owner).Controls[0];
                    if (control is ICompositeInstrumentControl)
                    {
                        var compositeControl = control as ICompositeInstrumentControl;
                        if (compositeControl.CompositeInstrumentEnabled)
                        {
                            compositeControl.CompositeInstrument = sheet.WorkSheetKey;
                        }
                    }   

                }
            }
        }

        #endregion



        /// <summary>
        ///     Sets the status strip text.
        /// </summary>
        /// <param name = "text">The text.</param>
        /// <param name = "foreColor">Color of the fore.</param>
        private void ProcessSetStatusText(string text, Color foreColor)
        {
            // From a worker thread the update is posted to the UI thread with BeginInvoke, without
            // waiting. On the UI thread it runs directly. While the form is disposing nothing is
            // done.
            if (InvokeRequired && !Disposing)
            {
                BeginInvoke(new ProcessSetStatusTextDelegate(SetStatusText), text, foreColor);
            }
            if (!InvokeRequired && !Disposing)
            {
                SetStatusText(text, foreColor);
            }
        }

        /// <summary>
        ///     Writes the text into the first status bar panel.
        /// </summary>
        /// <param name = "text">The text.</param>
        /// <param name = "foreColor">Color of the fore.</param>
        private void SetStatusText(string text, Color foreColor)
        {
            // Only the first status panel is used. Refresh repaints the bar at once instead of
            // waiting for the next paint cycle.
            STATUSBAR.Panels[0].Text = text;
            STATUSBAR.Panels[0].Appearance.ForeColor = foreColor;
            STATUSBAR.Panels[0].UltraStatusBar.Refresh();
        }



        #region DockableEvents

        /// <summary>
        /// Handles the RequestShowWindowContentReplacementList event of the GroupForm control.
        /// </summary>
        /// <param name="controlPane">The control pane.</param>
        /// <param name="clientRect">The client rect.</param>
        private void GroupForm_RequestShowWindowContentReplacementList(DockableControlPane controlPane, Rectangle clientRect)
        {
            // The pane is stored for ReplaceWindowContent, which the popup's choice leads to
            // later. It is stored and activated even when the PM_REPLACE_CONTROL tool does not
            // exist, in which case no menu appears.
            windowReplacementPane = controlPane;
            controlPane.Activate();
            if (toolbarsManager.Tools.Exists("PM_REPLACE_CONTROL"))
            {
                PopupMenuTool tool = toolbarsManager.Tools["PM_REPLACE_CONTROL"] as PopupMenuTool;
                PopupMenuTag tag = tool.Tag as PopupMenuTag;
                // The tag is created once and reused; every request overwrites both values, so the
                // menu always refers to the latest sending pane.
                if (tag == null)
                {
                    tag = new PopupMenuTag();
                    tool.Tag = tag;
                }
                tag.SetValue(PopupMenuTag.SettingKey.ShowReplaceWindowMenu, true);
                tag.SetValue(PopupMenuTag.SettingKey.ReplaceWindowSendingPane, controlPane);                                
                MainUi.Instance.ShowPopupMenu("PM_REPLACE_CONTROL", this);
            }
        }


        private void GroupForm_RequestShowCompositeKeyOption(DockableControlPane controlPane, Rectangle clientRect)
        {
            // Toggles composite-instrument mode on the pane's first child control. On enabling, a
            // non-empty key on the selected worksheet becomes the control's instrument; on
            // disabling, the current instrument is left as it is. Afterwards the pane's dock
            // settings are reset and the dock window refreshed, so the change shows at once.
            keyOptionPane = controlPane;
            if (keyOptionPane.Control is QuickAccessPanel)
            {
                QuickAccessPanel qap = keyOptionPane.Control as QuickAccessPanel;
                if (qap.Controls.Count > 0)
                {
                    Control control=  qap.Controls[0];
                    if (control is ICompositeInstrumentControl)
                    {
                        ICompositeInstrumentControl compositeControl = control as ICompositeInstrumentControl;
                        compositeControl.CompositeInstrumentEnabled = !compositeControl.CompositeInstrumentEnabled;
                        if (compositeControl.CompositeInstrumentEnabled && GetSelectedWorksheet().WorkSheetKey != null && GetSelectedWorksheet().WorkSheetKey.Length > 0)
                        {
                            compositeControl.CompositeInstrument = GetSelectedWorksheet().WorkSheetKey;
                            control = qap.Controls[0];
                        }
                        if (control != null)
                        {
                            GetDockPaneForControl(control).ResetSettings();
                            GetSelectedWorksheet().GroupForm.RefreshDockWindow(control);
                        }
                    }
                }
            }
        }

        #endregion



        #region TabControlEvents

        private void MAIN_TAB_MouseUp(object sender, MouseEventArgs e)
        {
            // A right click opens the worksheet menu only when a tab is selected.
            if (e.Button == MouseButtons.Right)
            {
                if (MAIN_TAB.SelectedTab != null)
                {
                    MainUi.Instance.ShowPopupMenu("PM_WORKSHEET", this);
                }
            }
        }

        private void MAIN_TAB_Deserialization(object sender, EventArgs e)
        {
            // The overlay is shown only outside workspace loading. MAIN_TAB_Deserialized tests the
            // same flag, so an overlay shown here is hidden there as long as the flag does not
            // change between the two events.
            if (!isWorkspaceLoading)
            {
                ShowOverlay(MainFormOverlay.Trigger.Serialisation);
            }
        }

        private void MAIN_TAB_Deserialized(object sender, EventArgs e)
        {
            if (!isWorkspaceLoading)
            {
                HideOverlay();
            }
        }
        #endregion

        #region Workspace Functions

        /// <summary>
        /// sets the title of the form based on the current workspace filename
        /// </summary>
        private void SetFormTitle()
        {
            // The title is the app title alone, or the app title, " - " and the workspace file
            // name, for example "Title - day.ws".
            if (string.IsNullOrEmpty(workspaceFileName))
            {
                Text = Text = dataCore.GalsatoMasterData.AppTitle;
            }
            else
            {
                Text = Text = dataCore.GalsatoMasterData.AppTitle + " - " + workspaceFileName;
            }
        }

        /// <summary>
        ///     Inits the application settings.
        /// </summary>
        private void InitApplicationSettings()
        {
            // The order matters: config must be loaded before ApplyWindowProperties reads
            // config.AppWindowProperties. LoadDynamicAppsettings always leaves a Config in place
            // and also attaches the location and size handlers, so the bounds applied next are
            // written back into config.
            LoadDynamicAppsettings();
            LoadToolbarSettings();
            ApplyWindowProperties(config.AppWindowProperties);
        }

        /// <summary>
        ///     Updates the workspace history.
        /// </summary>
        /// <param name="updateWSS">if set to <c>true</c> [update WSS].</param>
        private void UpdateWorkspaceHistory(bool updateWSS)
        {
            // Five recent-workspace slots, most recent first. A name already in the list keeps its
            // position. Only when updateWSS is true and the name ends in ".ws" are the matching
            // slots renamed with "s" appended; otherwise the method returns without saving. A new
            // name shifts every slot down, and the old fifth slot is dropped. Example: [a.ws,
            // b.ws, c, d, e] plus f.ws with updateWSS gives [f.wss, a.ws, b.ws, c, d].
            // string.Equals is ordinal, so names that differ only in case are different entries.
            string ws1 = config.WORKSPACE1;
            string ws2 = config.WORKSPACE2;
            string ws3 = config.WORKSPACE3;
            string ws4 = config.WORKSPACE4;
            string ws5 = config.WORKSPACE5;

            if (ws1.Equals(workspaceFileName) || ws2.Equals(workspaceFileName) || ws3.Equals(workspaceFileName) || ws4.Equals(workspaceFileName) || ws5.Equals(workspaceFileName))
            {
                // The non-short-circuit & gives the same result as && for these bools.
                if (workspaceFileName.EndsWith(".ws") & updateWSS)
                {
                    if (ws1.Equals(workspaceFileName))
                    {
                        ws1 = workspaceFileName + "s";
                    }

                    if (ws2.Equals(workspaceFileName))
                    {
                        ws2 = workspaceFileName + "s";
                    }

                    if (ws3.Equals(workspaceFileName))
                    {
                        ws3 = workspaceFileName + "s";
                    }

                    if (ws4.Equals(workspaceFileName))
                    {
                        ws4 = workspaceFileName + "s";
                    }

                    if (ws5.Equals(workspaceFileName))
                    {
                        ws5 = workspaceFileName + "s";
                    }
                }
                else return;
            }
            else
            {
                ws5 = ws4;
                ws4 = ws3;
                ws3 = ws2;
                ws2 = ws1;
                ws1 = workspaceFileName;
                if (workspaceFileName.EndsWith(".ws") & updateWSS)
                {
                    ws1 += "s";
                }
            }
            //Apply worksheet history list
            config.WORKSPACE1 = ws1;
            config.WORKSPACE2 = ws2;
            config.WORKSPACE3 = ws3;
            config.WORKSPACE4 = ws4;
            config.WORKSPACE5 = ws5;

            SaveDynamicAppsettings();
        }

        /// <summary>
        ///     Saves the dynamic appsettings.
        /// </summary>
        private void SaveDynamicAppsettings()
        {
            try
            {
                // When collapsed, the width stored before collapsing is saved, so an expand on the
                // next start has a usable width; when expanded, the current splitter distance is
                // saved.
                if (explorerBar.NavigationPaneExpandedState == NavigationPaneExpandedState.Collapsed)
                {
                    AppUtils.Settings.Add("NAVIGATION_COLLAPSED", true);
                    AppUtils.Settings.Add("NAVIGATION_WITH", splitterDistanceBeforeCollapsed.ToString());
                }
                else
                {
                    AppUtils.Settings.Add("NAVIGATION_COLLAPSED", false);
                    AppUtils.Settings.Add("NAVIGATION_WITH", splitContainer.SplitterDistance.ToString());
                }
                Screen[] allScreens = Screen.AllScreens;
                // The monitor count is saved so ApplyWindowProperties can detect on the next start
                // that fewer monitors are connected.
                config.AppWindowProperties.MonitorCount = allScreens.Length;
                var serializer = new XmlSerializer(typeof (Config));
                // FileMode.Create truncates any existing file. A serialization error is logged,
                // and the stream is still flushed and closed.
                Stream writer = File.Open(GetDynamicAppsettingsFileName(), FileMode.Create);
                try
                {
                    serializer.Serialize(writer, config);
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info(ex);
                }
                writer.Flush();
                writer.Close();
            }
            catch (Exception ex)
            {
                // Failures outside serialization, such as opening the file, are only logged.
                AppUtils.Logger.Info(ex);
            }
        }

        /// <summary>
        ///     Mains the form_ LocationChanged.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void MainForm_LocationChanged(object sender, EventArgs e)
        {
            // The state is always recorded, but coordinates only in the Normal state, so a
            // maximized or minimized window does not overwrite the restore position.
            config.AppWindowProperties.WindowState = WindowState;
            if (WindowState == FormWindowState.Normal)
            {
                config.AppWindowProperties.AppX = Location.X;
                config.AppWindowProperties.AppY = Location.Y;
            }
        }

        /// <summary>
        ///     Mains the form_ SizeChanged.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void MainForm_SizeChanged(object sender, EventArgs e)
        {
            // Same rule as the location handler: width and height are recorded only in the Normal
            // state.
            config.AppWindowProperties.WindowState = WindowState;
            if (WindowState == FormWindowState.Normal)
            {
                config.AppWindowProperties.AppHeight = Height;
                config.AppWindowProperties.AppWidth = Width;
            }
        }

        /// <summary>
        ///     Applies the window properties.
        /// </summary>
        /// <param name="appWindowProperties">The app window properties.</param>
        private void ApplyWindowProperties(AppWindowProperties appWindowProperties)
        {
            // If the settings were saved with more monitors than are now connected, the window
            // fills the primary screen's working area. Otherwise the saved size and position are
            // applied after range checks. Only Maximized is restored; Minimized and Normal both
            // end as Normal.
            FormWindowState state = appWindowProperties.WindowState;
            if (appWindowProperties.MonitorCount > Screen.AllScreens.Length)
            {
                //RESET AppSize into available Screen
                Location = new Point(Screen.PrimaryScreen.WorkingArea.X, Screen.PrimaryScreen.WorkingArea.Y);
                Size = new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);
            }
            else
            {
                SetAppSize(appWindowProperties);
                SetAppPosition(appWindowProperties);
            }
            if (state == FormWindowState.Maximized)
            {
                WindowState = state;
            }
            else
            {
                WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        ///     generic version of applyWindowProperties
        /// </summary>
        /// <param name="appWindowProperties"></param>
        /// <param name="window"></param>
        private void ApplyWindowProperties(AppWindowProperties appWindowProperties, ref Form window)
        {
            // Unlike the parameterless overload, the saved bounds are applied to window unchecked
            // unless the state is Minimized, and no monitor-count check is made. The ref parameter
            // is not reassigned.
            FormWindowState state = appWindowProperties.WindowState;
            if (state != FormWindowState.Minimized)
            {
                window.SetBounds(appWindowProperties.AppX, appWindowProperties.AppY, appWindowProperties.AppWidth, appWindowProperties.AppHeight);
            }

            if (state == FormWindowState.Maximized)
            {
                window.WindowState = state;
            }
            else
            {
                window.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        ///     Sets the width and height, you can pass custom values as well as the appWindowProperties
        /// </summary>
        /// <param name="appWindowProperties"></param>
        private void SetAppSize(AppWindowProperties appWindowProperties)
        {
            // Starts from the primary working area and takes each saved dimension only when it
            // lies in 1 to the combined screen size. Example: saved height 0 keeps the
            // working-area height, and saved width 5000 against a combined width of 3840 keeps the
            // working-area width.
            int height = appWindowProperties.AppHeight;
            int width = appWindowProperties.AppWidth;
            Size newAppSize = Screen.PrimaryScreen.WorkingArea.Size;

            if (height > 0 && !(height > AllScreenSize.Height))
            {
                newAppSize.Height = height;
            }
            if (width > 0 && !(width > AllScreenSize.Width))
            {
                newAppSize.Width = width;
            }
            Size = newAppSize;
        }

        /// <summary>
        ///     Sets the location, you can pass custom values as well as the appWindowProperties.
        /// </summary>
        /// <param name="appWindowProperties"></param>
        private void SetAppPosition(AppWindowProperties appWindowProperties)
        {
            // The saved X and Y are added to the top-left corner of all screens, and each
            // coordinate falls back to that corner when it lands outside it or beyond
            // AllScreenSize. Example on one 1920-wide screen: AppX 100 gives 100, and AppX 5000
            // gives 0.
            int left = TopLeftLocation.X + appWindowProperties.AppX;
            int top = TopLeftLocation.Y + appWindowProperties.AppY;

            if (left < TopLeftLocation.X || left > AllScreenSize.Width)
            {
                left = TopLeftLocation.X;
            }
            if (top < TopLeftLocation.Y || top > AllScreenSize.Height)
            {
                top = TopLeftLocation.Y;
            }
            Location = new Point(left, top);
        }

        /// <summary>
        ///     Sets the width and height, you can pass custom values as well as the appWindowProperties
        /// </summary>
        /// <param name="appWindowProperties"></param>
        private void SetAppSize(AppWindowProperties appWindowProperties, ref Form window)
        {
            // Same rules as the parameterless SetAppSize, applied to the given window instead of
            // this form.
            int height = appWindowProperties.AppHeight;
            int width = appWindowProperties.AppWidth;
            Size newAppSize = Screen.PrimaryScreen.WorkingArea.Size;

            if (height > 0 && !(height > AllScreenSize.Height))
            {
                newAppSize.Height = height;
            }
            if (width > 0 && !(width > AllScreenSize.Width))
            {
                newAppSize.Width = width;
            }
            window.Size = newAppSize;
        }

        /// <summary>
        ///     Sets the location, you can pass custom values as well as the appWindowProperties.
        /// </summary>
        /// <param name="appWindowProperties"></param>
        private void SetAppPosition(AppWindowProperties appWindowProperties, ref Form window)
        {
            // Same rules as the parameterless SetAppPosition, applied to the given window.
            int left = TopLeftLocation.X + appWindowProperties.AppX;
            int top = TopLeftLocation.Y + appWindowProperties.AppY;

            if (left < TopLeftLocation.X || left > AllScreenSize.Width)
            {
                left = TopLeftLocation.X;
            }
            if (top < TopLeftLocation.Y || top > AllScreenSize.Height)
            {
                top = TopLeftLocation.Y;
            }
            window.Location = new Point(left, top);
        }

        /// <summary>
        ///     Gets the size of all screens
        /// </summary>
        /// <value></value>
        /// <returns>A Size object containing the size for the combined width and height for all screens.</returns>
        private Size AllScreenSize
        {
            get
            {
                // Starts from the primary screen's size. For each other screen whose X differs
                // from the primary's, |X| is added to the width, with each distinct X counted
                // once; heights work the same way with Y. Example: primary 1920x1080 at (0,0) and
                // a second screen at (1920,0) give 3840x1080. A screen at (-1280,0) adds 1280, its
                // offset and not its own width.
                var widthEdge = new List<int>();
                var heightEdge = new List<int>();

                int height = Screen.PrimaryScreen.Bounds.Height;
                int width = Screen.PrimaryScreen.Bounds.Width;

                foreach (Screen screen in Screen.AllScreens)
                {
                    if (screen == Screen.PrimaryScreen)
                        continue;

                    if (screen.Bounds.Y != Screen.PrimaryScreen.Bounds.Y
                        && !heightEdge.Contains(screen.Bounds.Y))
                    {
                        height += Math.Abs(screen.Bounds.Y);
                        heightEdge.Add(screen.Bounds.Y);
                    }
                    if (screen.Bounds.X != Screen.PrimaryScreen.Bounds.X
                        && !widthEdge.Contains(screen.Bounds.X))
                    {
                        width += Math.Abs(screen.Bounds.X);
                        widthEdge.Add(screen.Bounds.X);
                    }
                }
                return new Size(width, height);
            }
        }

        /// <summary>
        ///     Gets the top left location of all screens
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        private Point TopLeftLocation
        {
            get
            {
                // Starting at 0 means the result is never positive. Example: screens at (0,0) and
                // (-1920,-200) give (-1920,-200).
                int minX = 0;
                int minY = 0;

                foreach (Screen s in Screen.AllScreens)
                {
                    if (s.Bounds.X < minX) minX = s.Bounds.X;
                    if (s.Bounds.Y < minY) minY = s.Bounds.Y;
                }
                return new Point(minX, minY);
            }
        }

        #endregion

        /// <summary>
        ///     Loads the dynamic appsettings.
        /// </summary>
        private void LoadDynamicAppsettings()
        {
            try
            {
                // A missing file, an open error, a deserialization error or a null result all
                // leave a new Config, so config is never left null here. The finally block
                // attaches both handlers on every path, and each call adds one more subscription.
                Stream reader = File.Open(GetDynamicAppsettingsFileName(), FileMode.Open);
                try
                {
                    var deserializer = new XmlSerializer(typeof (Config));
                    var d = deserializer.Deserialize(reader) as Config;
                    if (d != null)
                    {
                        config = d;
                    }
                    else
                    {
                        config = new Config();
                    }
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info(ex);
                    config = new Config();
                }
                // After a deserialization error the stream is still closed here, because that
                // inner catch does not rethrow.
                reader.Close();
            }
            catch (Exception)
            {
                config = new Config();
            }
            finally
            {
                LocationChanged += MainForm_LocationChanged;
                SizeChanged += MainForm_SizeChanged;
            }
        }

        /// <summary>
        /// Gets the dynamic appsettings filename and path.
        /// </summary>
        /// <returns></returns>
        private string GetDynamicAppsettingsFileName()
        {
            // All three settings files share the user directory from AppUtils.Settings and differ
            // only in name.
            return Path.Combine(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.User), "AppSettings.xml");
        }

        /// <summary>
        /// Gets the main toolbar filename and path.
        /// </summary>
        /// <returns></returns>
        private string GetMainToolBarSettingsFileName()
        {
            return Path.Combine(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.User), "MainBar.xml");
        }

        /// <summary>
        /// Gets the dock windows manager filename and path.
        /// </summary>
        /// <returns></returns>
        private string GetDockManagerFileName()
        {
            return Path.Combine(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.User), "DockWindows.xml");
        }

        #region toolbars

        /// <summary>
        /// Load toolbar settings from the xml file
        /// </summary>
        private void LoadToolbarSettings()
        {
            // Updates are batched between BeginUpdate and an EndUpdate that runs in finally.
            // Existing rows are cleared first, so a missing file leaves toolbarSettings empty.
            // Rows naming a toolbar that does not exist are skipped, and DockedPosition is set
            // only when the row has one.
            toolbarsManager.BeginUpdate();
            try
            {
                toolbarSettings.Clear();
                string fileName = GetToolbarSettingsFileName();
                if (File.Exists(fileName))
                {
                    toolbarSettings.ReadXml(fileName);
                    foreach (BaseTypes.Scheme.ToolBarSettings.SettingsRow row in toolbarSettings.Settings)
                    {
                        if (toolbarsManager.Toolbars.Exists(row.Name))
                        {
                            UltraToolbar toolbar = toolbarsManager.Toolbars[row.Name];
                            if (toolbar != null)
                            {
                                toolbar.DockedRow = row.DockedRow;
                                toolbar.DockedColumn = row.DockedColumn;
                                if (!row.IsDockedPositionNull())
                                {
                                    toolbar.DockedPosition = (DockedPosition) row.DockedPosition;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("Fehler beim Laden der ToolBarSettings: " + ex);
            }
            finally
            {
                toolbarsManager.EndUpdate();
            }
        }

        /// <summary>
        /// Save toolbar settings to the xml file
        /// </summary>
        private void SaveToolbarSettings()
        {
            // Writes only when initialToolBarSettings exists and the layout differs from it: a
            // different toolbar count, or any index whose key, docked row or docked column does
            // not match. Because toolbars are compared by index, a reordering counts as a change.
            // With no initial settings, nothing is written.
            try
            {
                AppUtils.Logger.Info("Save Toolbar Settings");
                bool saveToXML = false;
                if(initialToolBarSettings != null)
                {
                    if (toolbarsManager.Toolbars.Count != initialToolBarSettings.Settings.Rows.Count)
                    {
                        saveToXML = true;
                    }
                    else
                    {
                        for (int i = 0; i < initialToolBarSettings.Settings.Rows.Count; i++)
                        {
                            BaseTypes.Scheme.ToolBarSettings.SettingsRow oldToolbar = initialToolBarSettings.Settings[i];
                            // saveToXMLneeded is true when the toolbar at index i matches the
                            // stored row in key, docked row and docked column; the first mismatch
                            // sets saveToXML and ends the loop.
                            bool saveToXMLneeded = oldToolbar.DockedRow == toolbarsManager.Toolbars[i].DockedRow && oldToolbar.Name == toolbarsManager.Toolbars[i].Key;
                            saveToXMLneeded &= oldToolbar.DockedColumn == toolbarsManager.Toolbars[i].DockedColumn;
                            if (!saveToXMLneeded)
                            {
                                saveToXML = true;
                                break;
                            }
                        }
                    }
                    if (saveToXML)
                    {
                        toolbarSettings.Clear();
                        // The file is rebuilt from GetToolBarSettings, which replaces the
                        // toolbarSettings field, rather than from the rows loaded at startup.
                        toolbarSettings = GetToolBarSettings();
                        toolbarSettings.WriteXml(GetToolbarSettingsFileName());
                    }
                }                
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("Fehler beim Speichern der ToolBarSettings: " + ex);
            }
        }

        #endregion
    }
}
