/*
 * Handles leaving the application and several main-window jobs that share its state: saving
 * settings, toolbar layout and the workspace on exit, clearing the temp folder, worksheet tab
 * icons, moving floating panes between worksheets, printing, permission overlays, standard styles
 * and templates, bank-folder bookmarks and the standard workspace. On exit, ExitApplication calls
 * SaveAndExitApplication, which persists settings first, then asks about unsaved workspace changes
 * and finally closes external windows and calls Exit. HasChanged and workspaceFileName decide
 * whether and where the workspace is written. ControlFileInfos holds the per-control-type standard
 * style and template paths. Those paths are read and reset by the Apply and Save methods.
 */
namespace MarketManager.Ui.Frame
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;

    using MarketManager.BaseTypes.Scheme;
    using MarketManager.Data;
    using MarketManager.Ui.Bankordner;
    using MarketManager.Ui.Frame.Controls;
    using MarketManager.Ui.Frame.Workspace;
    using MarketManager.Ui.Chart;
    using MarketManager.Ui.Matrix;
    using MarketManager.Ui.News;
    using MarketManager.Ui.Search;
    using MarketManager.Ui.Settings;
    using MarketManager.Ui.Tools;

    using MessageBox = System.Windows.Forms.MessageBox;
    using MarketManager.Ui.Look;
    using MarketManager.Ui.Look.Controls;
    using Infragistics.Win.UltraWinToolbars;
    using Infragistics.Win.UltraWinDock;

    using MarketManager.Ui.Browser;
    using MarketManager.Ui.galsatoCms;
    using MarketManager.BaseTypes;
    using MarketManager.Core;
    using MarketManager.Data.Update;
    using BRANODOR.Workspace;
    using Infragistics.Win.UltraWinTabControl;
    using Infragistics.Win.UltraWinDock;
    using Infragistics.Win.UltraWinEditors;



    using Timer = System.Timers.Timer;
    using Xceed.Grid;
    using System.Net.Mail;

    using System.Runtime.InteropServices;

    public partial class MainForm : Form, IMainUi, IToolEventHandler, IDataContextOwner
    {
        /// <summary>
        /// Builds a toolbar-layout record from the toolbars manager, with one settings row per
        /// toolbar holding its key and its docked row, column and position.
        /// </summary>
        private MarketManager.BaseTypes.Scheme.ToolBarSettings GetToolBarSettings()
        {
            ToolBarSettings settings = new MarketManager.BaseTypes.Scheme.ToolBarSettings();

            try
            {
                foreach (UltraToolbar tb in toolbarsManager.Toolbars)
                {
                    string key = tb.Key;

                    object oRow = tb.DockedRow;
                    object oCol = tb.DockedColumn;
                    object oPos = tb.DockedPosition;

                    // The docked values are unboxed as int. A value that is not a boxed int throws
                    // InvalidCastException, which the catch below only logs, so the caller then
                    // gets the rows added before that toolbar.
                    int row = (int)oRow;
                    int col = (int)oCol;
                    int pos = (int)oPos;

                    settings.Settings.AddSettingsRow(row, col, key, pos);

                }
                // AcceptChanges marks the added rows as unchanged. It is skipped when any toolbar
                // fails above.
                settings.AcceptChanges();
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so callers always receive a settings object,
                // possibly with fewer rows than there are toolbars.
                AppUtils.Logger.Info("Fehler in GetToolBarSettings: " + e.ToString());
            }

            return settings;
        }

        private string GetToolbarSettingsFileName()
        {
            // The file name is fixed and lives in the per-user directory from the settings, so it
            // does not depend on the open workspace.
            return System.IO.Path.Combine(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.User), "ToolbarSettings.xml");
        }

        /// <summary>
        /// Responsible for all saving actions at the exit of the application
        /// </summary>
        private void SaveAllApplicationData()
        {
            // The question is asked only when the workspace has unsaved changes.
            if (HasChanged)
            {
                // Frage 'Workspace' speichern?
                DialogResult result = ThemeMessageBox.ShowQuery(this, AppUtils.Translations["FRAME.MAINFORM_Änderungen speichern"], CustomButtonDefinition.Sets.YesNo);

                if (result == DialogResult.Yes)
                {
                    // With a known workspaceFileName the workspace is written in place. Otherwise
                    // the save-as path runs, and its result is not used here.
                    if (!String.IsNullOrEmpty(this.workspaceFileName))
                    {
                        SaveApplication(workspaceFileName);
                    }
                    else
                    {
                        SaveApplicationAs();
                    }
                }
                else
                {
                    // Answering No drops the change flag without writing the workspace.
                    HasChanged = false;
                }
            }
            // Settings and toolbar layout are saved whether or not the workspace was saved.
            // HasChanged ends false in every case, including a save-as that wrote nothing.
            SaveDynamicAppsettings();
            SaveToolbarSettings();
            //Set HasChanged to false
            HasChanged = false;
        }

        /// <summary>
        /// Responsible for all saving actions at the exit of the application
        /// </summary>
        private bool SaveAndExitApplication()
        {
            // Application settings, toolbar layout, culture and file defaults are persisted before
            // the save question. They are therefore kept even when the user then cancels and the
            // application stays open.
            this.SaveDynamicAppsettings();
            this.SaveToolbarSettings();
            // A culture picked during the session sits in TempCulture. It is copied into CULTURE
            // and cleared before Settings.Save, so the saved settings carry it. Example:
            // TempCulture "en-US" becomes CULTURE "en-US", and TempCulture becomes empty.
            var currentCulture = MarketManager.Core.AppUtils.Settings.TempCulture;
            if (!String.IsNullOrEmpty(currentCulture))
            {
                MarketManager.Core.AppUtils.Settings["CULTURE"] = currentCulture;
                MarketManager.Core.AppUtils.Settings.TempCulture = "";
            }
            MarketManager.Core.AppUtils.Settings.Save();
            ControlFileInfos.SaveFileDefaults();
            bool exitApplication = false;
            // Without unsaved changes the exit goes ahead at once. Otherwise the Yes/No/Cancel
            // answer decides.
            if (HasChanged)
            {
                // Frage 'Workspace' speichern?
                DialogResult result = Look.Controls.ThemeMessageBox.ShowQuery(this, AppUtils.Translations["FRAME.MAINFORM_Änderungen speichern"], CustomButtonDefinition.Sets.YesNoCancel);
                if (result == DialogResult.Yes)
                {
                    if (string.IsNullOrEmpty(this.workspaceFileName))
                    {
                        // The exit only goes ahead when the save-as path actually wrote a file;
                        // otherwise the application stays open like on Cancel.
                        if (!this.SaveApplicationAs())
                        {
                            return false;
                        }
                        exitApplication = true;
                    }
                    else
                    {
                        // With a known file the result of SaveApplication is not inspected, so the
                        // exit proceeds once it returns.
                        this.SaveApplication(this.workspaceFileName);
                        exitApplication = true;
                    }
                }
                // No exits without writing the workspace. The changes made since the last save are
                // not stored.
                if (result == DialogResult.No)
                {
                    exitApplication = true;
                }
                // Cancel returns before any window is closed, so the application stays open and
                // the caller sees false.
                if (result == DialogResult.Cancel)
                {
                    // SaveAlert Abbruch (beim Programmende => kein ExitApplication)
                    exitApplication = false;
                    return false;
                }
            }
            else
            {
                exitApplication = true;
            }

            // A dialog result other than Yes, No or Cancel leaves exitApplication false, so Exit
            // is not called although the method returns true.
            if (exitApplication)
            {
                // External windows are closed before Exit. Their FormClosing handler is detached
                // first, so form_FormClosing does not run for these closes.
                foreach (Form form in externalWindows)
                {
                    form.FormClosing -= form_FormClosing;
                    form.Close();
                }

                this.Exit();
            }

            // False only on Cancel or a save-as that reported failure. Every other path returns
            // true.
            return true;
        }

        /// <summary>
        /// Always tries to delete all files in temp
        /// </summary>
        private void DeleteAllFilesInTemp()
        {
            AppUtils.Logger.Info("start delete of files in temp");

            // IOExceptions are counted, and the failed file names and the last error text are
            // kept, so they can be reported together after the loop. Other per-file errors are
            // logged at once, and the loop continues with the next file.
            int ioHits = 0;
            string lastError = string.Empty;
            List<string> failedFiles = new List<string>();

            try
            {
                string tempDir = AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Temp);

                // Directory.GetFiles without a pattern lists only files directly in the temp
                // directory, so subdirectories are left alone. A missing directory throws here and
                // ends up in the outer catch.
                string[] files = Directory.GetFiles(tempDir);

                foreach (string file in files)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (IOException e)
                    {
                        ++ioHits;
                        failedFiles.Add(Path.GetFileName(file));
                        lastError = e.ToString();
                    }
                    catch (Exception e)
                    {
                        AppUtils.Logger.Info(e);
                    }
                }
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info(e);
            }

            // Example: two files failing with IOException give a line with the count 2, two
            // "Failed file" lines with their names, and then the text of the last IOException
            // only.
            if (ioHits > 0)
            {
                AppUtils.Logger.Info(string.Format("{0} IOExceptions occured, while deleting files in temp.", ioHits));
                
                foreach (var failedFile in failedFiles)
                {
                    AppUtils.Logger.Info(string.Format("Failed file '{0}'", failedFile));
                }

                AppUtils.Logger.Info("Last IOException:");
                AppUtils.Logger.Info(lastError);
            }
        }

        /// <summary>
        /// Is called when user tries to exit
        /// </summary>
        private bool ExitApplication()
        {
            // Passes on SaveAndExitApplication's result. False tells the caller the user stayed in
            // the application.
            return SaveAndExitApplication();
        }

        private void SetWorksheetCompositeKey(string key)
        {
            // Acts on the selected worksheet and does nothing when none is selected.
            if (GetSelectedWorksheet() != null)
            {
                SetWorksheetCompositeKey(GetSelectedWorksheet(), key);
            }
        }

        private void SetWorksheetCompositeKey(Worksheet worksheet, string key)
        {
            // The key is stored first because GetWorksheetImageId reads WorkSheetKey to pick the
            // tab icon. Tab sizes and the worksheet controls are updated afterwards.
            worksheet.WorkSheetKey = key;
            SetWorksheetTabImages(worksheet);
            SetTabSizes();
            SetKeyForWorksheetControls(worksheet);
        }

        private void SetWorksheetTabImages(Worksheet worksheet)
        {
            AppearanceUtil.ApplyAppearance(worksheet.Tab, ThemeManager.ActiveTheme, imageId: this.GetWorksheetImageId(worksheet));
        }

        private ImageId GetWorksheetImageId(Worksheet worksheet)
        {
            bool hasKey = false;
            bool isReadOnly = false;
            ImageId imageId = ImageId.Empty;

            // A worksheet counts as read-only only when it is linked to a bank-folder entry
            // without write permission. An unlinked worksheet is never read-only here.
            if (!string.IsNullOrEmpty(worksheet.BankOrdnerId))
            {
                if (!IsBankordnerEntryWritePermissioned(worksheet.BankOrdnerId))
                {
                    isReadOnly = true;
                }
            }

            if (!string.IsNullOrEmpty(worksheet.WorkSheetKey))
            {
                hasKey = true;
            }
            // The four combinations map as follows: key and read-only give
            // KeyAndReadOnlyBankOrdner, key alone gives Key, read-only alone gives
            // ReadOnlyBankOrdner, and neither keeps ImageId.Empty.
            if (isReadOnly && hasKey)
            {
                imageId = ImageId.KeyAndReadOnlyBankOrdner;
            }
            else if (!isReadOnly && hasKey)
            {
                imageId = ImageId.Key;
            }
            else if (isReadOnly && !hasKey)
            {
                imageId = ImageId.ReadOnlyBankOrdner;
            }

            return imageId;
        }

        private void ResetCompositeKey()
        {
            // Clears the key and tooltip of the selected worksheet and redraws its icon, so a
            // read-only bank-folder icon remains where it applies. Unlike
            // SetWorksheetCompositeKey, this does not update the worksheet controls.
            if (GetSelectedWorksheet() != null)
            {
                selectedWorksheet.WorkSheetKey = "";
                selectedWorksheet.Tab.ToolTipText = "";
                SetWorksheetTabImages(GetSelectedWorksheet());
                SetTabSizes();
            }
        }

        public void MoveAllFloatingWindows(Worksheet oldWorksheet, Worksheet selectedWorksheet)
        {

            // Moves the floating panes of oldWorksheet over to selectedWorksheet. Any missing
            // worksheet, group form or dock manager stops the move without changes.
            if (oldWorksheet == null || selectedWorksheet == null)
            {
                return;
            }

            if (oldWorksheet.GroupForm == null || selectedWorksheet.GroupForm == null)
            {
                return;
            }

            if (oldWorksheet.GroupForm.UDM == null || selectedWorksheet.GroupForm.UDM == null)
            {
                return;
            }

            // Skipped entirely while isWorkspaceLoading is set.
            if (isWorkspaceLoading)
            {
                return;
            }

            try
            {
                oldWorksheet.GroupForm.ResetMaximizedFloatingWindow();

                // The target worksheet gets a FloatingDockManager built from the old one before
                // the panes are taken from the old worksheet and added to the new one.
                selectedWorksheet.GroupForm.floatingDockManager = new FloatingDockManager(oldWorksheet.GroupForm.floatingDockManager);

                List<FloatingPaneElement> floatingPaneElements = oldWorksheet.GroupForm.RemoveAndListFloatingPanes();
                
                // With no floating panes, only the manager is copied and the old list cleared.
                if (floatingPaneElements.Count > 0)
                {
                    selectedWorksheet.GroupForm.AddPagesForExistingControl(floatingPaneElements, false);
                }

                // Clear the Lists of the Old DockManager (Window.Close on finalize would remove the pane)
                oldWorksheet.GroupForm.floatingDockManager.List.Clear();
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the move stops at the failing step without
                // informing the caller.
                AppUtils.Logger.Info(ex);
            }

        }

        private int GetControlCountForDockAreaPane(Worksheet worksheet, DockableGroupPane dockPane)
        {
            // Counts the worksheet's panes hosting a QuickAccessPanel whose first child lies in
            // dockPane, found through GetDockPaneForControl. Example: three hosted controls, two
            // of them inside dockPane, give 2. Panels without children are skipped.
            int result = 0;

            // Returns 0 and logs when any link down to ControlPanes is missing, so callers cannot
            // tell this case from a pane with no controls.
            if (worksheet == null || worksheet.GroupForm == null || worksheet.GroupForm.UDM == null || worksheet.GroupForm.UDM.ControlPanes == null)
            {
                AppUtils.Logger.Info("MainForm: Fehler beim Zählen der Controls für ein DockAreaPane. ControlPanes nicht verfügbar.");
                return 0;
            }

            {
                foreach (Infragistics.Win.UltraWinDock.DockableControlPane pane in worksheet.GroupForm.UDM.ControlPanes)
                {
                    if (pane.Control != null && pane.Control is BRANODOR.Workspace.QuickAccessPanel)
                    {
                        if (pane.Control.Controls.Count > 0)
                        {
                            if (dockPane.Contains(GetDockPaneForControl(pane.Control.Controls[0]),true))
                            {
                                result++;
                            }
                        }
                    }
                }
            }

            return result;
        }

        private ArrayList CreateWorksheetControlList()
        {
            // Collects the first child of each non-empty QuickAccessPanel on the selected
            // worksheet, hidden panels included. GetSelectedWorksheet must not return null here.
            ArrayList instrumentHostControls = GetSelectedWorksheet().GroupForm.GetControls();
            ArrayList worksheetControls = new ArrayList();
            foreach (Control control in instrumentHostControls)
            {
                // Probe ob worksheet.Controls[i] die QuickAccessPanele erreicht
                if (control is QuickAccessPanel && control.Controls.Count > 0)
                {
                    Control mainUiControl = (control as QuickAccessPanel).Controls[0];
                    worksheetControls.Add(mainUiControl);
                }
            }
            return worksheetControls;
        }

        private List<IReportControl> GetReportControlList(Worksheet worksheet)
        {
            // Unlike CreateWorksheetControlList, this keeps only visible panels and only children
            // that implement IReportControl. Hidden or non-report controls are therefore left out
            // of printing.
            ArrayList instrumentHostControls = worksheet.GroupForm.GetControls();
            List<IReportControl> worksheetControls = new List<IReportControl>();
            foreach (Control control in instrumentHostControls)
            {
                // Probe ob worksheet.Controls[i] die QuickAccessPanele erreicht
                if (control is QuickAccessPanel && control.Controls.Count > 0)
                {
                    if ((control as QuickAccessPanel).Visible)
                    {
                        Control mainUiControl = (control as QuickAccessPanel).Controls[0];
                        if (mainUiControl is IReportControl)
                        {
                            worksheetControls.Add(mainUiControl as IReportControl);
                        }
                    }
                }
            }
            return worksheetControls;
        }

        private void PrintWorksheet()
        {
            // Prints the report controls of the selected worksheet only.
            List<IReportControl> reportControls = this.GetReportControlList(this.GetSelectedWorksheet());
            this.PrintControls(reportControls);
        }

        private void PrintWorkspace()
        {
            List<IReportControl> reportControls = new List<IReportControl>();

            // Report controls are gathered in the order of the worksheets collection and printed
            // in one PrintControls call.
            foreach (Worksheet worksheet in this.worksheets)
            {
                reportControls.AddRange(this.GetReportControlList(worksheet));
            }

            this.PrintControls(reportControls);
        }

        private void MarketServerPermissionChanged(object sender, EventArgs e)
        {
            try
            {
                // The explicit throws turn a missing toolbarCreator or bankOrdnerTree into a
                // logged message naming the field. The three steps below run in order, and a
                // failure in one skips the rest.
                if (toolbarCreator == null)
                {
                    throw new NullReferenceException("The value of 'toolbarCreator' is Null.");
                }

                if (bankOrdnerTree == null)
                {
                    throw new NullReferenceException("The value of 'bankOrdnerTree' is Null.");
                }

                toolbarCreator.CheckToolbarPermissions();
                EnableDisableControlsDuePermission();
                bankOrdnerTree.LoadData(true);
            }
            catch (Exception exc)
            {
                AppUtils.Logger.Info("MainForm - Exception - Message: " + exc?.Message);
                AppUtils.Logger.Info("MainForm - Exception - StackTrace: " + exc?.StackTrace);
            }

            return;
        }

        private void EnableDisableControlsDuePermission()
        {
            // Reapplies permission and support state to every pane of every worksheet. Each
            // worksheet must have its GroupForm and UDM set.
            foreach (Worksheet worksheet in worksheets)
            {
                foreach (Infragistics.Win.UltraWinDock.DockableControlPane pane in worksheet.GroupForm.UDM.ControlPanes)
                {
                    EnabledDisableControlDuePermissions(pane);
                }
            }
        }

        private bool IsControlTypeSupported(ControlType controlType)
        {
            // The list is rebuilt on each call. These four control types count as unsupported, and
            // all others as supported. Example: ControlType.Browser gives false.
            ICollection<ControlType> notSupportedControlTypes = new List<ControlType>()
            {
                  ControlType.Browser
                , ControlType.Tradebase // Control sollte entfernt werden, deshalb nicht mehr unterstützt.
                , ControlType.VerticalQuoteSource // Control sollte entfernt werden, deshalb nicht mehr unterstützt.
                , ControlType.DepthOTC
            };

            return !notSupportedControlTypes.Contains<ControlType>(controlType);
        }

        private void EnabledDisableControlDuePermissions(DockableControlPane pane)
        {
            // Puts a pane into one of three states. An unsupported type is disabled, its children
            // hidden and a Removed overlay added. A type without permission is disabled, its
            // children hidden and a NotPermissioned overlay added. A permitted type is enabled,
            // its children shown and its NotPermissioned overlay removed.
            if (pane != null && pane.Control != null)
            {
                bool isWorksheetControlPermissioned = true;
                bool isControlTypeSupported = true;

                // Both flags are overwritten for each IControlType child, so the last such child
                // decides. A pane without one counts as supported and permissioned.
                foreach (Control control in pane.Control.Controls)
                {
                    if (control is IControlType)
                    {
                        isControlTypeSupported = this.IsControlTypeSupported(((IControlType)control).ControlType);
                        isWorksheetControlPermissioned = this.IsControlPermissioned(((IControlType)control).ControlType);
                    }
                }

                if (!isControlTypeSupported)
                {
                    NoControlOverlayPanel overlayPanel = new NoControlOverlayPanel();
                    pane.Control.Enabled = false;
                    
                    foreach (Control control in pane.Control.Controls)
                    {
                        control.Visible = false;
                    }

                    // The Removed overlay is docked at the top and brought in front of the hidden
                    // children. A failed Add is only logged, and the pane stays disabled.
                    overlayPanel.DisplayReason = NoControlOverlayPanel.Reason.Removed;
                    overlayPanel.Dock = DockStyle.Top;
                    try
                    {
                        pane.Control.Controls.Add(overlayPanel);
                    }
                    catch (Exception ex)
                    {
                        AppUtils.Logger.Info(ex);
                    }
                    overlayPanel.BringToFront();
                    pane.Control.Invalidate();
                }
                else
                {
                    // Permission handling applies only to QuickAccessPanel hosts. Other supported
                    // panes are left as they are.
                    if (pane.Control is QuickAccessPanel)
                    {
                        if (!isWorksheetControlPermissioned)
                        {
                            QuickAccessPanel quickAccessPanel = pane.Control as QuickAccessPanel;

                            // IsEmbeddedComponentPermissioned holds the current state, so the
                            // overlay is added only on the change from permitted to not permitted.
                            // Repeated permission events then leave the pane unchanged.
                            if (quickAccessPanel.IsEmbeddedComponentPermissioned)
                            {
                                pane.Control.Enabled = false;
                                foreach (Control control in pane.Control.Controls)
                                {
                                    control.Visible = false;
                                }

                                // Setze die Flag der Berechtigung
                                quickAccessPanel.IsEmbeddedComponentPermissioned = false;

                                // Füge das Overlay Panel hinzu
                                NoControlOverlayPanel overlayPanel = new NoControlOverlayPanel();
                                overlayPanel.DisplayReason = NoControlOverlayPanel.Reason.NotPermissioned;
                                overlayPanel.Dock = DockStyle.Top;
                                try
                                {
                                    pane.Control.Controls.Add(overlayPanel);
                                }
                                catch (Exception ex)
                                {
                                    AppUtils.Logger.Info(ex);
                                }
                                overlayPanel.BringToFront();
                                pane.Control.Invalidate();
                            }
                        }
                        else
                        {
                            (pane.Control as QuickAccessPanel).IsEmbeddedComponentPermissioned = true;
                            pane.Control.Enabled = true;
                            foreach (Control control in pane.Control.Controls)
                            {
                                control.Visible = true;
                            }

                            // Showing all children above also made any overlay visible. Only the
                            // last NotPermissioned overlay found is removed, and other children
                            // stay visible.
                            Control controlBlockMsg = null;
                            foreach (Control control in pane.Control.Controls)
                            {
                                if (control is NoControlOverlayPanel && ((NoControlOverlayPanel)control).DisplayReason == NoControlOverlayPanel.Reason.NotPermissioned)
                                {
                                    controlBlockMsg = control;
                                }
                            }

                            if (controlBlockMsg != null)
                            {
                                pane.Control.Controls.Remove(controlBlockMsg);
                            }
                            pane.Control.Invalidate();
                        }
                    }
                }
            }
        }

        private bool CheckEnableFeedDisconnect()
        {
            // Defaults to true when COMPONENT_DISCONNECT is not set. A stored value goes through
            // Convert.ToBoolean, so text such as "false" in any case gives false, and text that is
            // not a boolean throws FormatException.
            bool value = true;
            if (MarketManager.Core.AppUtils.Settings["COMPONENT_DISCONNECT"] != null)
            {
                value = Convert.ToBoolean(MarketManager.Core.AppUtils.Settings["COMPONENT_DISCONNECT"]);
            }

            return value;
        }

        private void GroupForm_TabGroupChanged(DockablePaneBase dockablePane)
        {
        }

        private void SaveLayoutAsStandard(Style.IStylable styleable, ControlType controlType)
        {
            // ChartTemplate layouts are stored under MultiChart. A null file name from SaveLayout
            // leaves the current standard untouched.
            if(controlType == ControlType.ChartTemplate)
            {
                controlType = ControlType.MultiChart;
            }

            string layoutFileName = SaveLayout(styleable, controlType);
            if (layoutFileName != null)
            {
                this.ControlFileInfos[controlType].DefaultStyle = layoutFileName;
            }

        }

        private void ApplyStandardStyle(Style.IStylable styleable, ControlType controlType)
        {
            // Both template types read the MultiChart standard, which matches where
            // SaveLayoutAsStandard stores chart-template layouts.
            if ((controlType == ControlType.MarketListTemplate) || (controlType == ControlType.ChartTemplate))
            {
                controlType = ControlType.MultiChart;
            }
            if (this.ControlFileInfos[controlType] != null)
            {
                string styleFileName = this.ControlFileInfos[controlType].DefaultStyleFileName;

                // Prüfe, ob die StyleDatei überhaupt existiert. Falls nicht, setze sie zurück.
                if (!File.Exists(styleFileName))
                {
                    AppUtils.Logger.Info("MainForm: Zum ControlType '" + controlType.ToString() +  "' wurde der zu ladende StandartStyle nicht an der erwarteten Position " + styleFileName + " gefunden.");
                    // A missing or empty user path falls back to the factory style file. The
                    // factory file is used, and the user entry cleared, only when that file
                    // exists. Otherwise styleFileName keeps its original value.
                    string factorySettingStyleFileName = ControlFileInfo.GetFactorySettingStyleFileName(controlType);
                    if (File.Exists(factorySettingStyleFileName))
                    {
                        styleFileName = factorySettingStyleFileName;
                        this.ControlFileInfos[controlType].DefaultStyle = string.Empty;
                        AppUtils.Logger.Info("MainForm: Der StandartStyle wurde auf den GALSATO-Standart zurückgesetzt.");
                    }
                } 
                // The style is loaded only into a stylable object that already has a Style, and
                // only when a file name remains.
                if (styleable != null && styleable.Style != null && !string.IsNullOrEmpty(styleFileName))
                {
                    MarketManager.Ui.Serialization.SerializationHelper.DeserializeStyleFromFile(styleable, styleFileName);
                }
            }
        }

        /// <summary>
        /// DefaultStyle is cleared on the entry for controlType as given, before ApplyStandardStyle
        /// maps template types to MultiChart.
        /// </summary>
        private void ApplyFactoryDefaultStyle(Style.IStylable styleable, ControlType controlType)
        {
            // Wenn der Benutzer die Werkeinstellung wiederherstellen will, muss die eigene 
            // Standartdatei und ihr Name gelöscht werden...
            this.ControlFileInfos[controlType].DefaultStyle = string.Empty;

            // ...und daraufhin der Standart wieder angewandt werden.
            this.ApplyStandardStyle(styleable, controlType);

        }

        private void SaveTemplateAsStandard(Template.ITemplate iTemplate, ControlType controlType)
        {
            string templateFileName = SaveTemplate(iTemplate, controlType);
            // An empty name from SaveTemplate means nothing was written, and the standard template
            // is left as it was.
            if (templateFileName != string.Empty)
            {
                // Ein existierendes ControlFileInfo mit passendem ControlType muß es geben, sonst kann der Pfad nicht gespeichert werden.
                ControlFileInfo controlFileInfo = ControlFileInfos[controlType];
                if (controlFileInfo == null)
                {
                    AppUtils.Logger.Info("MainForm: Keine ControlFileInfo zu " + controlType.ToString() + " gefunden. Vorlage nicht als Standart gespeichert.");
                }
                else
                    controlFileInfo.DefaultFile = templateFileName;
            }
        }

        /// <summary>
        /// Resolves the standard template file for controlType with the same factory fallback as
        /// ApplyStandardStyle. When iTemplate is given, it then builds a replacement control and
        /// swaps it in through ExchangeControl. With a null iTemplate, only the file check and
        /// reset happen.
        /// </summary>
        private void ApplyStandardTemplate(Template.ITemplate iTemplate, ControlType controlType)
        {
            // Ein existierendes ControlFileInfo mit passendem ControlType muß es geben, sonst kann der Pfad nicht gespeichert werden.
            ControlFileInfo controlFileInfo = ControlFileInfos[controlType];
            if (controlFileInfo != null)
            {
                // fileName aus ControlFileInfo
                string templateFileName = controlFileInfo.DefaultFileFileName;

                // Prüfe, ob die DefaultFile überhaupt existiert. Falls nicht, setze sie zurück.
                if (!File.Exists(templateFileName))
                {
                    AppUtils.Logger.Info("MainForm: Zum ControlType '" + controlType.ToString() + "' wurde die zu ladende StandartVorlage nicht an der erwarteten Position " + templateFileName + " gefunden.");
                    string factorySettingTemplateFileName = ControlFileInfo.GetFactorySettingPatternFileName(controlType);
                    if (File.Exists(factorySettingTemplateFileName))
                    {
                        templateFileName = factorySettingTemplateFileName;
                        controlFileInfo.DefaultFile = string.Empty;
                        AppUtils.Logger.Info("MainForm: Der StandartVorlage wurde auf den GALSATO-Standart zurückgesetzt.");
                    }
                } 

                //Prüfe, ob wir ein iTemplate als Parameter haben. Das iTemplate-Control wird dann mit der aus der Datei geladenen Struktur ausgetauscht
                if (iTemplate != null)
                {
                    // In der Datei sind alle Informationen bezüglich Template und EmbeddedComponents 
                    // oder ClientWindow vorhanden. (es wird das ganze Control mit Template und 
                    // allen EmbeddedComponents serialisiert)
                    Control templateResultControl = null;
                    // The name is empty only when the user entry was empty and no factory file
                    // exists. In that case a fresh control for controlType is created through
                    // AddChart instead, not shown in a new worksheet.
                    if (!string.IsNullOrEmpty(templateFileName))
                    {
                        templateResultControl = (Control)MarketManager.Ui.Serialization.SerializationHelper.DeserializeTemplateFromFile(themeManager.AppearanceManager, iTemplate, templateFileName);
                    }
                    else
                    {
                        templateResultControl = AddChart(controlType: controlType, embeddedChartControl: null, showInNewWorksheet: false);
                    }

                    if (templateResultControl != null)
                    {
                        if (templateResultControl is MarketManager.Ui.Style.IStylable)
                        {
                            // Der Style wird auf das Ergenis-Control angewendet
                            this.ApplyStandardStyle(templateResultControl as MarketManager.Ui.Style.IStylable, controlType);
                        }

                        // The new control takes the place of the template control passed in. A
                        // null result leaves the old control in place.
                        this.ExchangeControl(templateResultControl, (Control)iTemplate);
                    }
                }
            }
            else
            {
                AppUtils.Logger.Info("MainForm: Für das Anwenden der Standart-Vorlage wurde für den ControlType " + controlType.ToString() + " kein passendes ControlFileInfo gefunden. Standart nicht angewender.");
            }
        }

        private void ApplyFactoryDefaultTemplate(Template.ITemplate iTemplate, ControlType controlType)
        {
            // Ein existierendes ControlFileInfo mit passendem ControlType muß es geben, sonst kann der Pfad nicht gelöscht werden.
            ControlFileInfo controlFileInfo = ControlFileInfos[controlType];
            // When no ControlFileInfo exists, this method and ApplyStandardTemplate each log it,
            // and no template is applied.
            if (controlFileInfo != null)
            {
                // DefaultFile löschen
                controlFileInfo.DefaultFile = string.Empty;
            }
            else
            {
                AppUtils.Logger.Info("MainForm: Für das Anwenden der Werkseinstellung-Vorlage wurde für den ControlType " + controlType.ToString() + " kein passendes ControlFileInfo gefunden. Werkseinstellung nicht Wiederhergestellt.");
            }
            // Das Template der Datei anwenden (im Prinzip das gleiche wie im Standart, nur das User-Defined sich geändert hat)
            this.ApplyStandardTemplate(iTemplate, controlType);
        }

        /// <summary>
        /// Walks up the Parent chain from sender, sender itself included, and returns the first
        /// DockableWindow, or null when the chain ends without one.
        /// </summary>
        private Infragistics.Win.UltraWinDock.DockableWindow SearchParentUpToDockableWindow(Control sender)
        {
            Infragistics.Win.UltraWinDock.DockableWindow dockableWindow = null;
            Control parentControl = sender;
            while (!(parentControl is Infragistics.Win.UltraWinDock.DockableWindow) && parentControl != null)
            {
                parentControl = parentControl.Parent;
            }
            if (parentControl != null && parentControl is Infragistics.Win.UltraWinDock.DockableWindow)
            {
                dockableWindow = parentControl as Infragistics.Win.UltraWinDock.DockableWindow;
            }
            return dockableWindow;
        }

        private void bankOrdnerTree_BookmarkCreated(string bankordnerId, Control control)
        {
            // Records the new bookmark id on the control's QuickAccessPanel. If the selected
            // worksheet is itself linked to a bank-folder entry, the user is either told it cannot
            // be updated without write permission or asked whether to update its bookmark now.
            QuickAccessPanel quickAccessPanel = GetQuickAccessPanelForControl(control);
            if (quickAccessPanel != null)
            {
                quickAccessPanel.BankOrdnerId = bankordnerId;
                if (!string.IsNullOrEmpty(selectedWorksheet.BankOrdnerId))
                {
                    if (!bankOrdnerTree.IsWritePermissionedForSpecificNode(selectedWorksheet.BankOrdnerId))
                    {
                        ThemeMessageBox.ShowInformation(this, Translator.Translation("FRAME.MAINFORM_Worksheet ist mit dem Bankordner verbunden") + System.Environment.NewLine + Translator.Translation("FRAME.MAINFORM_Durch Ablage im Bankordner muss Worksheet im Bankordner aktualisiert werden") + System.Environment.NewLine + Translator.Translation("FRAME.MAINFORM_Aktualisierung nicht möglich da keine Schreibberechtigung") + System.Environment.NewLine + Translator.Translation("FRAME.MAINFORM_Worksheet in persönlichen Ordner ablegen"));
                    }
                    else
                    {
                        if (ThemeMessageBox.ShowQuery(this, Translator.Translation("FRAME.MAINFORM_Worksheet ist im Navigator mit einem Lesezeichen verbunden") + System.Environment.NewLine + Translator.Translation("FRAME.MAINFORM_Um Änderungen im Lesezeichen zu speichern muß Lesezeichen aktualisiert werden") + System.Environment.NewLine + Translator.Translation("FRAME.MAINFORM_Aktualisierung jetzt vornehmen"), CustomButtonDefinition.Sets.YesNo) == DialogResult.Yes)
                        {
                            UpdateWorksheetBookmark(selectedWorksheet);
                        }
                    }
                }
            }


        }

        public void SaveWorksheetAsBookmark(Worksheet worksheet)
        {
            List<Exception> updateException;
            this.SaveWorksheetAsBookmark(worksheet, out updateException);

            // Serialization and tree errors are collected and shown together once the bookmark is
            // created.
            if (updateException != null && updateException.Count > 0)
            {
                this.ShowBankTreeUpdateExceptionMessage(updateException);
            }
        }

        public void SaveWorksheetAsBookmark(Worksheet worksheet, out List<Exception> updateException)
        {
            MarketManager.Ui.Frame.Controls.SaveWorksheetAnswer yesToAllFlag = MarketManager.Ui.Frame.Controls.SaveWorksheetAnswer.YesAll;
            // The answer flag starts at YesAll and is passed by ref through serialization.
            string content = worksheet.SerializeCompleteWorksheetAsXml(true, false, ref yesToAllFlag, out updateException);

            // The bookmark is created from the worksheet XML, with the tab text as its name. The
            // returned id links the worksheet to the new entry.
            string id = this.bankOrdnerTree.CreateWorksheetOrWorkspaceBookMark("0002", typeof(MarketManager.Ui.Frame.Workspace.Serialize.SingleWorksheetElement).FullName,
                            ControlType.Worksheet.ToString(), worksheet.Tab.Text, content);

            worksheet.BankOrdnerId = id;

            // jedesmal alles überschreiben!
            yesToAllFlag = MarketManager.Ui.Frame.Controls.SaveWorksheetAnswer.YesAll;

            // The flag was reset above because the first serialization may change it by ref. The
            // second call builds an object snapshot kept as OriginBankordnerControlData, and its
            // exceptions are appended to those from the XML pass.
            Workspace.Serialize.SingleWorksheetElement originBankordnerControlData;

            List<Exception> controlUpdateException;

            originBankordnerControlData = worksheet.SerializeCompleteWorksheet(false, false, ref yesToAllFlag, true, out controlUpdateException);

            worksheet.OriginBankordnerControlData = originBankordnerControlData;
            updateException.AddRange(controlUpdateException);
        }

        public void UpdateWorksheetBookmark(Worksheet worksheet)
        {
            List<Exception> updateException;

            this.UpdateWorksheetBookmark(worksheet, out updateException);

            if (updateException != null && updateException.Count > 0)
            {
                this.ShowBankTreeUpdateExceptionMessage(updateException);
            }
        }

        public void UpdateWorksheetBookmark(Worksheet worksheet, out List<Exception> updateException)
        {
            MarketManager.Ui.Frame.Controls.SaveWorksheetAnswer yesToAllFlag = MarketManager.Ui.Frame.Controls.SaveWorksheetAnswer.YesAll;
            // Overwrites the existing bookmark named by BankOrdnerId with the current XML and tab
            // text. An exception from the update joins the serialization errors, and the result
            // state is then checked for user warnings.
            string content = worksheet.SerializeCompleteWorksheetAsXml(true, false, ref yesToAllFlag, out updateException);

            Exception exception;
            Bankordner.BankTree.UpdateBookMarkResult result = bankOrdnerTree.UpdateBookMark(worksheet.BankOrdnerId, worksheet.Tab.Text, content, true, out exception);
            if(exception != null)
            {
                updateException.Add(exception);
            }

            CheckBookmarkUpdateResult(result);
        }

        public bool IsBankOrdnerIdExists(string bankOrdnerId)
        {
            // True when the bank-folder tree holds a node for the id.
            return bankOrdnerTree.GetNodeFromID(bankOrdnerId) != null;
        }

        private void CheckBookmarkUpdateResult(BankTree.UpdateBookMarkResult result)
        {
            // Only NotFound and NotWritePermitted warn the user, each with the entry name
            // formatted into the message. All other states pass silently.
            if (result.State == BankTree.UpdateBookMarkResultEnum.NotFound)
            {
                ThemeMessageBox.ShowWarning(this,string.Format(Translator.Translation("Lesezeichen existiert nicht mehr", "BOOKMARK_"), result.EntryName));
            }
            if (result.State == BankTree.UpdateBookMarkResultEnum.NotWritePermitted)
            {
                ThemeMessageBox.ShowWarning(this,string.Format(Translator.Translation("FRAME.MAINFORM_keine Schreibberechtigung für Lesezeichen"), result.EntryName));
            }
        }

        private void SetStandardWorkspace()
        {
            // Without a workspace file the user must save first. The setting is written only when
            // SaveApplicationAs reports success, and it then stores whatever workspaceFileName
            // holds.
            if (!string.IsNullOrEmpty(workspaceFileName))
            {
                AppUtils.Settings["STANDARD_WORKSPACE"] = workspaceFileName;
                AppUtils.Settings.Save();
            }
            else
            {
                if (SaveApplicationAs())
                {
                    AppUtils.Settings["STANDARD_WORKSPACE"] = workspaceFileName;
                    AppUtils.Settings.Save();
                }
            }
        }

        private void ResetStandardWorkspace()
        {
            // An empty STANDARD_WORKSPACE value is stored and saved at once.
            AppUtils.Settings["STANDARD_WORKSPACE"] = "";
            AppUtils.Settings.Save();

        }

        private void EnableDisableSaveMenuItem(bool enable)
        {
            ToolBase toolBase;

            // Looks up the SAVE tool through MainUi.Instance. When no such tool exists, the call
            // does nothing.
            if (MainUi.Instance.TryGetTool("SAVE", out toolBase))
            {
                toolBase.SharedProps.Enabled = enable;
            }
        }

        private void CreateAndShowPdfViewer(Control popupControl, PdfType pdfType, string title,MarketManager.Ui.DataObject dataObject)
        {
            string instrument = GetSelectedInstrument(dataObject);

            // A PDF viewer is added to the workspace only when an instrument is resolved from
            // dataObject. Otherwise nothing happens.
            if (!string.IsNullOrEmpty(instrument))
            {
                PdfDisplayControl pdfViewer = new PdfDisplayControl(pdfType);
                pdfViewer.Instrument = instrument;
                AddItemToWorkspace(title, pdfViewer, true, true);
            }
        }

    }
}
