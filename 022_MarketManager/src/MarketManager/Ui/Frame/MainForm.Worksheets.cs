/*
 * Builds, loads and removes the worksheet tabs of the main window. Each tab's Tag holds a
 * Worksheet with a docking group form. LoadWorkSheet154 finds the workspace format version and
 * deserializes the element list. It then creates one control per element (by type name, from a
 * Bankordner entry, or through the control converter) and puts each into its QuickAccessPanel on
 * the group form; only after that does it apply the docking layout and maximization state.
 * AddWorksheet, RemoveWorkSheet and RemoveAllWorkSheets keep MAIN_TAB, the shared worksheets list
 * and the group-form event subscriptions in step, and the lookup helpers search that list while
 * walking up a control's parents.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabControl;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Bankordner;
using MarketManager.Ui.Frame.Controls;
using MarketManager.Ui.Frame.Serialize;
using MarketManager.Ui.Frame.Utils;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Serialization;
using MarketManager.Ui.Tools;
using BRANODOR.Workspace;
using BRANODOR.Workspace.Serialize;
using static Galsato.Middleware.Common.DataModel.Navigator.BANKORDNER_GLOBAL;

namespace MarketManager.Ui.Frame
{
        /// <summary>
        /// Main Window of MarketManager. Class partial because of the very large amount of code.
        /// </summary>
    public partial class MainForm : Form, IMainUi, IToolEventHandler, IDataContextOwner
    {
        public static string AppVersion = "3.0";
        /// <summary>
        /// Highest workspace format version the loader accepts: LoadWorkSheet154 returns null for
        /// any newer detected or given version. The comparison is done with System.Version, so it
        /// is numeric per part; for example "10.0" counts as newer than "3.0", although a plain
        /// string comparison would sort it lower.
        /// </summary>
        public static string WorkspaceVersion = "3.0";

        /// <summary>
        /// Both explicit IsDisposed implementations report the form's own disposal state, so the
        /// two interfaces always agree.
        /// </summary>
        bool IDataContextOwner.IsDisposed
        {
            get { return IsDisposed; }
        }

        bool IToolEventHandler.IsDisposed
        {
            get { return IsDisposed; }
        }

        /// <summary>
        /// Immutable pair of toolbar row and column; the constructor takes row first, although the
        /// fields declare column first.
        /// </summary>
        private class ToolbarDockPosition
        {
            public readonly int column;
            public readonly int row;

            public ToolbarDockPosition(int row, int column)
            {
                this.row = row;
                this.column = column;
            }
        }

        /// <summary>
        /// Helper-Class for parsing of additional Controls
        /// </summary>
        private class ControlTypeAssembly
        {
            public ControlType ControlType
	        {
		        get;
		        private set;
	        }  

            public string AssemblyName
	        {
		        get;
		        private set;
	        } 

            /// <summary>
            /// Starts false from the constructor and can be set from outside, unlike ControlType
            /// and AssemblyName, which only the constructor sets.
            /// </summary>
            public bool AssemblyLoaded
	        {
		        get;
		        set;
	        }

            public string ControlTypeName { get; set; }
            public System.Windows.Forms.Control Control { get; set; }
            public System.Reflection.Assembly ControlAssembly { get; set; }


            public ControlTypeAssembly(ControlType _controlType, string _assemblyName, string _controlTypeName)
            {
                this.ControlType = _controlType;
                AssemblyName = _assemblyName;
                this.ControlTypeName = _controlTypeName;
                AssemblyLoaded = false;
            }

        }

        #region Load / Save WorkspaceElement in BankoOrdner

        /// <summary>
        /// Result of LoadControlDataFromBankordner; loaded is true only when the entry's row exists
        /// and its type text parses as a ControlType.
        /// </summary>
        private class BankordnerControlData
        {
            /// <summary>
            /// Lade Control-Daten Informationen aus dem Bankordner
            /// Auch wenn Daten nicht gesetzt werden kann ein Control ausserhalb der Gruppen-Fenstern existieren.
            /// </summary>
            public string controlData;
            public ControlType controlType;
            public bool loaded;

            public BankordnerControlData()
            {
            }
        }

        #endregion

        /// <summary>
        /// Fills newWorksheet from a saved worksheet and returns it. It returns null, after setting
        /// breakLoadingdueFutureVersion, when the format version is newer than WorkspaceVersion.
        /// Layout text comes from UDMStream when that is non-empty, otherwise from the file
        /// fileName; the element list comes from controlStream, otherwise from controlFileName.
        /// IsLoadingWorkSheet is set at the start and cleared at the end of a completed load.
        /// </summary>
        internal BRANODOR.Workspace.Worksheet LoadWorkSheet154(BRANODOR.Workspace.Worksheet newWorksheet, string fileName, string tabName,
            string controlFileName, DeserializeInfoList deserializeInfoList, string controlStream, string UDMStream,
            string workspaceVersion, string bankOrdnerId, string maximizationStream)
        {
            IsLoadingWorkSheet = true;
            // Chooses between the two ways of creating controls below: by type name through
            // reflection when true, through controlConverter when false.
            bool loadByTypeName = false;

            try
            {
                string udmContent = "";

                if (UDMStream != null && UDMStream.Length > 0)
                {
                    udmContent = UDMStream;
                }
                else
                {
                    // Text read from the file serves only for finding the version here; the
                    // docking layout itself is applied further down only from UDMStream.
                    StreamReader reader = new StreamReader(fileName);
                    udmContent = reader.ReadToEnd();
                    reader.Close();
                }

                // Without a given version, the dock assembly namespace written in the layout text
                // decides. Either of the two v8.1 forms gives "2.0", and the v12.1 form, checked
                // afterwards, overrides that with "3.0".
                if (string.IsNullOrEmpty(workspaceVersion))
                {
                    string infragisticsNamespace = "http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinDock/Infragistics2.Win.UltraWinDock.v8.1";
                    int position = udmContent.IndexOf(infragisticsNamespace);

                    if (position < 0)
                    {
                        infragisticsNamespace = "http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinDock/Infragistics.Win.UltraWinDock.v8.1";
                        position = udmContent.IndexOf(infragisticsNamespace);
                    }

                    if (position > 0)
                    {
                        workspaceVersion = "2.0";
                    }

                    infragisticsNamespace = "http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinDock/Infragistics2.Win.UltraWinDock.v12.1";
                    position = udmContent.IndexOf(infragisticsNamespace);

                    if (position > 0)
                    {
                        workspaceVersion = "3.0";
                    }
                }

                // No version found means "1.0", and loadByTypeName stays false, so controls go
                // through controlConverter. For example, a detected "2.0" is not above "3.0", so
                // loadByTypeName becomes true; a passed "4.0" stops the load with null.
                if (string.IsNullOrEmpty(workspaceVersion))
                {
                    workspaceVersion = "1.0";
                }
                else
                {
                    if (new Version(WorkspaceVersion) < new Version(workspaceVersion))
                    {
                        breakLoadingdueFutureVersion = true;
                        return null;
                    }

                    loadByTypeName = true;
                }
            }
            catch (Exception ex)
            {
                // A missing file or an unparsable version text is only logged; loading goes on
                // with loadByTypeName still false.
                AppUtils.Logger.Info("Exception in LoadWorkSheet154(1) beim Ermitteln der Infragistics-Version aus dem geladenen Workspace/Worksheet: " + ex);
            }

            WorksheetElementList elementList = null;

            // Element list from the in-memory stream when given, otherwise from the control file;
            // it may be null, which the code below treats as zero elements.
            if (controlStream != null && controlStream.Length > 0)
            {
                elementList = DeserializeControlStreamList(controlStream);
            }
            else
            {
                elementList = DeserializeControlList(controlFileName);
            }

            loadWorkspaceScreen.SetWorksheetName(tabName);
            loadWorkspaceScreen.ResetWorksheetProgress();

            // The group form stays hidden while its panels are added and is made visible again in
            // the finally block below, even when layout loading fails.
            newWorksheet.GroupForm.Visible = false;

            if (!string.IsNullOrEmpty(bankOrdnerId))
            {
                newWorksheet.BankOrdnerId = bankOrdnerId;
            }

            int elementCount = elementList != null ? elementList.Count : 0;
            loadWorkspaceScreen.SetWorsheetMaximum(elementCount);

            // Panel names already added to the group form during this call; AddControlToWorksheet
            // uses it to add each name only once.
            Dictionary<string, string> quickAccessPanelNames = new Dictionary<string, string>();
            int lowerCpu = AppUtils.Settings.GetInt("LOWER_CPU", 0);
            List<DeserializedWorksheetElement> deserializedElements = new List<DeserializedWorksheetElement>();

            if (elementList != null)
            {
                // First pass only wraps each element and records its key. Every element overwrites
                // WorkSheetKey, so the last element's key is the one kept, and each non-empty key
                // calls SetCompositeImageAndToolTip.
                foreach (WorksheetElement worksheetElement in elementList)
                {
                    DeserializedWorksheetElement deserializedElement = new DeserializedWorksheetElement(worksheetElement, controlCreator, this);
                    deserializedElements.Add(deserializedElement);

                    newWorksheet.WorkSheetKey = worksheetElement.Key;

                    if (worksheetElement.Key != null && worksheetElement.Key.Length > 0)
                    {
                        SetCompositeImageAndToolTip(newWorksheet);
                    }
                }
            }

            // The composite key is set once after the first pass, so the control-creating pass
            // below already sees the final WorkSheetKey.
            if (newWorksheet.WorkSheetKey != string.Empty)
            {
                SetWorksheetCompositeKey(newWorksheet, newWorksheet.WorkSheetKey);
            }

            try
            {
                foreach (DeserializedWorksheetElement element in deserializedElements)
                {
                    string controlData = element.Element.Stream;
                    BankordnerControlData bankordnerData = null;

                    // For an element tied to a Bankordner entry, the entry's data replaces the
                    // element's saved stream. The entry's NAME becomes the panel's user caption,
                    // and the loaded data is kept as OriginBankordnerControlData.
                    if (element.CanLoadFromBankordner)
                    {
                        bankordnerData = LoadControlDataFromBankordner(element.Element.BankordnerId);

                        if (bankordnerData.loaded)
                        {
                            controlData = bankordnerData.controlData;
                            element.QuickAccessPanel.UserCaption = GetControlCaptionFromBankordner(element.Element.BankordnerId);
                            element.QuickAccessPanel.IsUserCaption = true;
                            element.QuickAccessPanel.OriginBankordnerControlData = controlData;
                        }
                    }

                    ISerializableControl control = null;

                    if (loadByTypeName)
                    {
                        // Type names saved by earlier builds are mapped to their current names
                        // before the type is looked up. An assembly that does not load leaves no
                        // type, so only this element's control is not created.
                        Assembly controlAssembly = null;
                        try
                        {
                            controlAssembly = Assembly.Load(element.TranslatedNames.AssemblyName);
                        }
                        catch (Exception ex)
                        {
                            AppUtils.Logger.Info(ex);
                        }
                        string typeName = element.TranslatedNames.TypeName;

                        if (typeName == "BRANODOR.PortfolioManagement.PortfolioWindow1")
                        {
                            typeName = "MarketManager.Ui.Portfolio.PortfolioControl";
                        }
                        else if (typeName == "MarketManager.Ui.Calculator.Bond.BondCalculatorControl")
                        {
                            typeName = "MarketManager.Ui.Calculator.Bond.Bond.BondCalculatorControl";
                        }

                        // Assembly.GetType returns null for an unknown name instead of throwing,
                        // so a missing type reaches DeserializeControlFromType as null and its
                        // failure is logged there.
                        Type controlClassType = controlAssembly == null ? null : controlAssembly.GetType(typeName);

                        if (element.CanLoadFromBankordner)
                        {
                            bool loadedFromBankordner = false;

                            // A loaded entry is deserialized with the type taken from its
                            // MMF_TYPE, not with controlClassType. An exception here is caught
                            // only by the handler around the whole loop, which stops the remaining
                            // elements.
                            if (bankordnerData != null && bankordnerData.loaded)
                            {
                                Type bankordnerControlClassType = GetType(bankordnerData.controlType);
                                control = SerializationHelper.DeserializeControl(themeManager.AppearanceManager, bankordnerControlClassType, controlData);
                                loadedFromBankordner = true;
                            }

                            // When the entry is missing or its type did not parse, the element
                            // falls back to its own saved stream and loses its Bankordner link on
                            // both the element and its panel.
                            if (!loadedFromBankordner)
                            {
                                controlData = element.Element.Stream;
                                AppUtils.Logger.Info("Control with ID '" + element.Element.BankordnerId + "' has been deleted from Bankordner");
                                element.Element.BankordnerId = string.Empty;
                                element.QuickAccessPanel.BankOrdnerId = string.Empty;

                                try
                                {
                                    control = DeserializeControlFromType(controlClassType, controlData);
                                }
                                catch (Exception ex)
                                {
                                    control = null;
                                    AppUtils.Logger.Info(ex);
                                }
                            }
                        }
                        else if (!string.IsNullOrEmpty(controlData))
                        {
                            // Without a Bankordner link, an empty saved stream creates no control
                            // at all, so the element only gets its empty panel below.
                            try
                            {
                                control = DeserializeControlFromType(controlClassType, controlData);
                            }
                            catch (Exception ex)
                            {
                                control = null;
                                AppUtils.Logger.Info(ex);
                            }
                        }

                        // Every control created on the type-name path is disconnected from the
                        // data feed right after it is created.
                        if (control is IDataContextOwner)
                        {
                            MainUi.Instance.DisconnectControlFromFeed(control as IDataContextOwner);
                        }
                    }
                    else
                    {
                        // Older formats create the control through controlConverter from the
                        // element's full type name; without a converter, no control is created and
                        // the element gets its empty panel.
                        if (controlConverter != null)
                        {
                            control = controlConverter.CreateControl(element.Element.ControlTypeFullName, controlData);

                            if (control is ICompositeInstrumentControl)
                            {
                                ICompositeInstrumentControl compositeControl = control as ICompositeInstrumentControl;

                                if (control is IControlType)
                                {
                                    ControlType controlType = (control as IControlType).ControlType;
                                    bool hasWorksheetKey = !string.IsNullOrEmpty(newWorksheet.WorkSheetKey);

                                    // Decides whether the element keeps following the worksheet
                                    // key. The resulting WorkSheetKeyEnabled later becomes the
                                    // control's CompositeInstrumentEnabled in
                                    // AddControlToWorksheet.
                                    switch (controlType)
                                    {
                                        // A quote list that is enabled for the key takes the
                                        // worksheet key as its composite instrument, replacing
                                        // what was saved.
                                        case ControlType.QuoteList:
                                            if (element.Element.WorkSheetKeyEnabled & hasWorksheetKey)
                                            {
                                                compositeControl.CompositeInstrument = newWorksheet.WorkSheetKey;
                                            }
                                            break;

                                        // These types keep their own instrument. If it differs
                                        // from the worksheet key, following is switched off; for
                                        // example, a chart on instrument A in a worksheet keyed B
                                        // stops following.
                                        case ControlType.Chart:
                                        case ControlType.TimesAndSales:
                                        case ControlType.VisualQuote:
                                            if (element.Element.WorkSheetKeyEnabled & hasWorksheetKey)
                                            {
                                                if (control is IInstrumentControl && (control as IInstrumentControl).Instrument != newWorksheet.WorkSheetKey)
                                                {
                                                    element.Element.WorkSheetKeyEnabled = false;
                                                }
                                            }
                                            break;

                                        // Any other composite control keeps following only when
                                        // its own composite instrument equals the non-empty
                                        // worksheet key; an empty composite instrument also
                                        // switches following off.
                                        default:
                                            if (!string.IsNullOrEmpty(newWorksheet.WorkSheetKey))
                                            {
                                                if (!string.IsNullOrEmpty(compositeControl.CompositeInstrument))
                                                {
                                                    if (!compositeControl.CompositeInstrument.Equals(newWorksheet.WorkSheetKey))
                                                    {
                                                        element.Element.WorkSheetKeyEnabled = false;
                                                    }
                                                }
                                                else
                                                {
                                                    element.Element.WorkSheetKeyEnabled = false;
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                    }

                    // An element whose control could not be created (no data, no type, or data that
                    // does not deserialize) still adds its empty panel to the group form, so its
                    // pane in the docking layout finds it.
                    if (control != null && newWorksheet != null)
                    {
                        AddControlToWorksheet(newWorksheet, element, control, ref quickAccessPanelNames);
                    }
                    else
                    {
                        newWorksheet.GroupForm.Controls.Add(element.QuickAccessPanel);
                    }

                    // Progress advances once per element, and DoEvents processes pending window
                    // messages so the load screen keeps painting between elements.
                    loadWorkspaceScreen.IncrementWorksheetProgress();
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                // The first exception ends the remaining elements; panels already added stay on
                // the form, and layout loading below still runs.
                AppUtils.Logger.Info(ex);
            }

            try
            {
                try
                {
                    // The layout is loaded only from UDMStream, after every element's panel is on
                    // the group form; a worksheet read from a file gets no layout here.
                    if (UDMStream != null && UDMStream.Length > 0)
                    {
                        using (Stream udmMemoryStream = MemoryHelper.CreateMemoryStream())
                        {
                            using (StreamWriter writer = new StreamWriter(udmMemoryStream))
                            {
                                writer.Write(UDMStream);
                                writer.Flush();
                                // The writer leaves the stream positioned at its end; rewinding to
                                // 0 lets LoadFromXML read the whole text.
                                udmMemoryStream.Position = 0L;

                                try
                                {
                                    newWorksheet.GroupForm.UDM.LoadFromXML(udmMemoryStream);
                                    // Themes are reapplied only when the layout loaded without an
                                    // exception.
                                    ApplyThemeToWorksheets();
                                }
                                catch (Exception ex)
                                {
                                    AppUtils.Logger.Info(ex);
                                }
                            }
                        }
                    }

                    Application.DoEvents();
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info("LoadWorkSheet154(2): " + ex);
                }
            }
            finally
            {
                newWorksheet.GroupForm.Visible = true;

                // In terminal mode, drag windows are fully opaque and use the standard style.
                if (AppUtils.Settings.TerminalMode)
                {
                    newWorksheet.GroupForm.UDM.DragWindowOpacity = 1d;
                    newWorksheet.GroupForm.UDM.DragWindowStyle = DragWindowStyle.Standard;
                }
            }

            // After the layout is loaded, each pane's settings and those of its parent group are
            // reset. Each pane that hosts a QuickAccessPanel takes the panel's FullTitle as its
            // text, replacing any caption stored in the layout.
            foreach (DockableControlPane pane in newWorksheet.GroupForm.UDM.ControlPanes)
            {
                pane.Settings.Reset();
                pane.Parent.Settings.Reset();

                if (pane.Control is QuickAccessPanel)
                {
                    QuickAccessPanel quickAccessPanel = pane.Control as QuickAccessPanel;
                    pane.Text = quickAccessPanel.FullTitle;
                }
            }

            // Maximization state is restored only when given, and only after the layout and pane
            // titles are in place.
            if (!string.IsNullOrEmpty(maximizationStream))
            {
                newWorksheet.GroupForm.LoadMaximizationStatus(maximizationStream, false);
            }

            loadWorkspaceScreen.SetWorksheetName(tabName);
            loadWorkspaceScreen.ResetWorksheetProgress();

            // Finding the maximized window and wiring window events run last, once the panes are
            // final.
            newWorksheet.GroupForm.FindMaximizedWindow();
            newWorksheet.GroupForm.AssignWindowEvents();
            newWorksheet.GroupForm.PerformLayout();
            Application.DoEvents();

            // Cleared here, at the end of a load that was not stopped for a newer version.
            IsLoadingWorkSheet = false;

            return newWorksheet;
        }

        /// <summary>
        /// Overload without a Bankordner ID and without maximization state.
        /// </summary>
        internal BRANODOR.Workspace.Worksheet LoadWorkSheet154(BRANODOR.Workspace.Worksheet newWorksheet, string fileName, string tabName,
           string controlFileName,
             DeserializeInfoList deserializeInfoList,
           string controlStream, string UDMStream, string workspaceVersion)
        {
            return LoadWorkSheet154(newWorksheet, fileName, tabName, controlFileName, deserializeInfoList,
                controlStream, UDMStream, workspaceVersion, null, null);
        }

        /// <summary>
        /// Overload with maximization state but without a Bankordner ID.
        /// </summary>
        internal BRANODOR.Workspace.Worksheet LoadWorkSheet154(BRANODOR.Workspace.Worksheet newWorksheet, string fileName, string tabName,
            string controlFileName, DeserializeInfoList deserializeInfoList, string controlStream, string UDMStream,
            string workspaceVersion, string maximizationStream)
        {
            return LoadWorkSheet154(newWorksheet, fileName, tabName, controlFileName, deserializeInfoList,
                controlStream, UDMStream, workspaceVersion, null, maximizationStream);
        }


        /// <summary>
        /// Deserializes with the current theme's appearance manager; both fallback branches of the
        /// type-name path use it.
        /// </summary>
        private ISerializableControl DeserializeControlFromType(Type type, string controlData)
        {
            return SerializationHelper.DeserializeControl(themeManager.AppearanceManager, type, controlData);
        }

        /// <summary>
        /// Lade Control-Daten Informationen aus dem Bankordner
        /// Auch wenn Daten nicht gesetzt werden kann ein Control ausserhalb der Gruppen-Fenstern existieren.
        /// </summary>
        private BankordnerControlData LoadControlDataFromBankordner(string bankordnerId)
        {
            // Defaults are not loaded and empty data; an ID with no row returns them unchanged,
            // which the caller treats as a deleted entry.
            BankordnerControlData result = new BankordnerControlData();

            result.loaded = false;
            result.controlData = string.Empty;

            BANKORDNER_GLOBALRow bankordnerRow = bankTreeData.GetRowFromID(bankordnerId);

            if (bankordnerRow != null)
            {
          
                AppUtils.Logger.Info("Load control data from Bankordner-ID: " + bankordnerId);

                // The data is read before the type is checked, so controlData can be non-empty
                // while loaded stays false.
                result.controlData = bankTreeData.GetControlData(bankordnerRow.ID); //XML-Stream from Bankordner

                // Set controlType from Bankordner
                try
                {
                    // Enum.Parse matches member names case-sensitively and also accepts numeric
                    // text. For example, MMF_TYPE "Chart" gives ControlType.Chart and loaded true;
                    // an unknown name or null throws and is only logged.
                    result.controlType = (ControlType)Enum.Parse(typeof(ControlType), bankordnerRow.MMF_TYPE);
                    result.loaded = true;
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info("MainForm: Fehler beim Parsen des ControlTypes '" + bankordnerRow.MMF_TYPE + "' aus dem BankOrdner: " + ex.Message);

                }
            }
            return result;
        }

        private string GetControlCaptionFromBankordner(string bankordnerId)
        {
            // Returns the entry's NAME, or an empty caption when the ID has no row.
            BANKORDNER_GLOBALRow bankordnerRow = bankTreeData.GetRowFromID(bankordnerId);
            string caption = "";

            if (bankordnerRow != null)
            {
                caption = bankordnerRow.NAME;
            }

            return caption;
        }
      

        /// <summary>
        /// Puts a created control into its element's QuickAccessPanel and adds that panel to the
        /// target group form; a null control changes nothing.
        /// </summary>
        private void AddControlToWorksheet(BRANODOR.Workspace.Worksheet targetWorksheet, DeserializedWorksheetElement element,
            ISerializableControl control, ref Dictionary<string, string> quickAccessPanelNames)
        {

            if (control != null)
            {
                if (control is IControlType)
                {
                    // Set the new Control-Permission-Status
                    SetControlPermissionStatistik(control as Control, (control as IControlType).ControlType);
                }

                if (control is ICompositeInstrumentControl)
                {
                    // Copies the flag that the switch in LoadWorkSheet154 may have cleared.
                    ICompositeInstrumentControl ici = control as ICompositeInstrumentControl;
                    ici.CompositeInstrumentEnabled = element.Element.WorkSheetKeyEnabled;
                }
                
                // A control that is itself a QuickAccessPanel is not nested; any other Control
                // fills the element's panel.
                if (!(control is QuickAccessPanel))
                {
                    if (control is Control)
                    {
                        (control as Control).Dock = DockStyle.Fill;
                        
 
                        element.QuickAccessPanel.Controls.Add(control as Control);

                    }
                }

                // Panel names act as a set: the first panel with a name is added to the group
                // form, and a later one with the same name is only logged and not added to the
                // form.
                if (!quickAccessPanelNames.ContainsKey(element.QuickAccessPanel.Name))
                {
                    quickAccessPanelNames.Add(element.QuickAccessPanel.Name, element.QuickAccessPanel.Name);
                    targetWorksheet.GroupForm.Controls.Add(element.QuickAccessPanel);
                }
                else
                {
                    AppUtils.Logger.Info("PLOG: detect double QuickAccessPanel.Name: " + element.QuickAccessPanel.Name);
                }
            }

        }

        #region Controls: Map MMF_TYPE -> Control

        /// <summary>
        /// Read-only view of the flag that CancelDeserialization sets to true.
        /// </summary>
        internal bool IsCancelingDeserialization
        {
            get { return cancelDeserialization; }
        }

        internal void CancelDeserialization()
        {
            cancelDeserialization = true;
        }

        #endregion

        /// <summary>
        /// Creates a worksheet tab with a themed group form, selects it and appends it to
        /// worksheets. For example, with worksheetCount at 2 the new tab is named the translated
        /// FRAME.Worksheet text followed by 3.
        /// </summary>
        private BRANODOR.Workspace.Worksheet AddWorksheet()
        {
            BRANODOR.Workspace.Worksheet oldSheet = selectedWorksheet;
            numWorkspaces += 1;

            string name = AppUtils.Translations["FRAME.Worksheet"] + Interlocked.Increment(ref worksheetCount);

            var dockableWindow = new UltraTab();
            dockableWindow.Text = name;

            BRANODOR.Workspace.Worksheet worksheet = new BRANODOR.Workspace.Worksheet(name, dockableWindow);
            worksheet.GroupForm = new BRANODOR.Workspace.GroupForm1(this);
            worksheet.GroupForm.ApplyTheme(ThemeManager.AppearanceManager);

            worksheet.GroupForm.ControlClosed += GroupForm_ControlClosed;
            AddGroupFormEvents(worksheet.GroupForm);

            // The Tag links the tab to its worksheet; GetSelectedWorksheet reads it back.
            dockableWindow.Tag = worksheet;
            MAIN_TAB.Tabs.Add(dockableWindow);

            SetTabSizes();

            worksheet.GroupForm.Visible = true;
            worksheet.GroupForm.Dock = DockStyle.Fill;
            dockableWindow.TabPage.Controls.Add(worksheet.GroupForm);
            dockableWindow.Visible = true;
            MAIN_TAB.SelectedTab = dockableWindow;

            worksheets.Add(worksheet);

            // Marks the workspace as changed, as removing a worksheet also does.
            HasChanged = true;

            return worksheet;
        }

        private void MAIN_TAB_AddTabRequested(object sender, EventArgs e)
        {
            AddWorksheet();
        }


        /// <summary>
        /// Checks the selected worksheet, not the sender; when its last pane is gone, the composite
        /// key is reset.
        /// </summary>
        private void GroupForm_ControlClosed(BRANODOR.Workspace.GroupForm1 sender)
        {
            if (selectedWorksheet != null)
            {
                if (selectedWorksheet.GroupForm.UDM.ControlPanes.Count == 0)
                {
                    ResetCompositeKey();
                }
            }
        }


        /// <summary>
        /// Removes the worksheet on the given tab. If its group form has changes, the user must
        /// answer Yes, otherwise nothing is removed.
        /// </summary>
        private void RemoveWorkSheet(UltraTab tabToBeRemoved)
        {
            BRANODOR.Workspace.Worksheet worksheetToRemove = null;


            foreach (BRANODOR.Workspace.Worksheet worksheet in worksheets)
            {
                if (worksheet.Tab.Equals(tabToBeRemoved))
                {
                    bool removeWorksheet = false;
                    if (worksheet.GroupForm.HasChanged)
                    {
                        var result = ThemeMessageBox.ShowQuery(this, Translator.Translation("FRAME.MAINFORM_Worksheet_geändert_schliessen"), CustomButtonDefinition.Sets.YesNo);

                        if (result == DialogResult.Yes)
                        {
                            removeWorksheet = true;
                        }
                    }

                    // An unchanged form is removed without asking.
                    if (!worksheet.GroupForm.HasChanged)
                    {
                        removeWorksheet = true;
                    }

                    if (removeWorksheet)
                    {
                        MAIN_TAB.Tabs.Remove(tabToBeRemoved);
                        worksheetToRemove = worksheet;
                    }
                }

                if (worksheetToRemove != null)
                {
                    try
                    {
                        //Einzelfenster kann an ein anderes Workseet gehangen werden
                        MoveAllFloatingWindows(worksheet, selectedWorksheet);


                        // Set before the panes close, and reset in the catch when the removal
                        // fails.
                        worksheetToRemove.GroupForm.IsRemoving = true;

                        // first, remove all the panes
                        DockableControlPane[] panes = (DockableControlPane[])worksheetToRemove.GroupForm.UDM.ControlPanes.All;

                        // Iterates an array taken before any pane closes; each hosted control is
                        // disposed and cleared before its pane is closed.
                        foreach (DockableControlPane pane in panes)
                        {
                            if (pane.Control != null)
                            {
                                pane.Control.Dispose();
                                pane.Control = null;
                            }
                            pane.Close();
                        }

                        // Handlers are detached before the worksheet is dropped from the list and
                        // disposed.
                        UnsubscribeWorksheetEvents(worksheet);
                        worksheetToRemove.GroupForm.ControlClosed -= GroupForm_ControlClosed;
                        worksheets.Remove(worksheetToRemove);
                        worksheetToRemove.Dispose();

                        SetTabSizes();

                        HasChanged = true;
                    }
                    catch (Exception ex)
                    {
                        AppUtils.Logger.Info( ex );
                        worksheetToRemove.GroupForm.IsRemoving = false;
                    }

                    // Stops after the first worksheet that was removed.
                    break;
                }
            }

        }

        private void RemoveAllWorkSheets()
        {
            // Resetting the counter makes the next AddWorksheet name end in 1.
            worksheetCount = 0;
            
            foreach (BRANODOR.Workspace.Worksheet worksheet in worksheets)
            {
                UnsubscribeWorksheetEvents( worksheet );

                // Each group form is disposed and released, and a garbage collection is forced
                // once per worksheet.
                worksheet.GroupForm.Dispose();
                worksheet.GroupForm = null;
                GC.Collect();
            }

            MAIN_TAB.Tabs.Clear();

            worksheets.Clear();

            // FormClosing is detached first, so form_FormClosing does not run for the windows
            // closed here.
            foreach (Form window in externalWindows)
            {
                window.FormClosing -= form_FormClosing;
                window.Close();
            }

            externalWindows.Clear();

        }

        private void UnsubscribeWorksheetEvents( BRANODOR.Workspace.Worksheet sheet )
        {
            // Detaches the same handler methods so the group form no longer calls back into this
            // form; ControlClosed is detached separately in RemoveWorkSheet.
            sheet.GroupForm.RequestShowWindowContentReplacementList -= GroupForm_RequestShowWindowContentReplacementList;
            sheet.GroupForm.TabGroupChanged -= GroupForm_TabGroupChanged;
            sheet.GroupForm.RequestShowCompositeKeyOption -= GroupForm_RequestShowCompositeKeyOption;
        }


        private BRANODOR.Workspace.Worksheet GetSelectedWorksheet()
        {
            BRANODOR.Workspace.Worksheet myWorksheet = null;

            try
            {
                // With no selected tab, the exception is logged and null is returned; a null Tag
                // also gives null, and a Tag that is not a Worksheet throws and is logged.
                myWorksheet = (BRANODOR.Workspace.Worksheet)MAIN_TAB.SelectedTab.Tag;
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info( ex );
            }

            return myWorksheet;
        }

        /// <summary>
        /// Walks up from the control through its parents until a dock window is found. With a limit
        /// of N, it checks the control and at most N-1 ancestors; it returns null when none
        /// matches.
        /// </summary>
        public DockableWindow GetDockWindowForControl(Control control)
        {
            DockableWindow myDockableWindow = null;

            Control myControl = control;
            int count = 0;
            while (myControl != null && count < WORKSHEET_FIND_DOCKPANEL_COUNTER)
            {
                myDockableWindow = GetDockWindowForControlInternal(myControl);

                if (myDockableWindow != null)
                {
                    break;
                }

                myControl = myControl.Parent;
                count++;
            }

            return myDockableWindow;
        }

        private DockableWindow GetDockWindowForControlInternal(Control control)
        {
            DockableWindow myDockableWindow = null;

            // Asks every worksheet's group form in list order and returns the first match.
            foreach (BRANODOR.Workspace.Worksheet worksheet in worksheets)
            {
                myDockableWindow = worksheet.GroupForm.GetDockWindowForControl(control);

                if (myDockableWindow != null)
                {
                    break;
                }
            }

            return myDockableWindow;
        }

        public DockableControlPane GetDockPaneForControl(Control control)
        {
            DockableControlPane myDockableWindow = null;

            Control myControl = control;
            int count = 0;
            while (myControl != null && count < WORKSHEET_FIND_DOCKPANEL_COUNTER)
            {
                myDockableWindow = GetDockPaneForControlInternal(myControl);

                if (myDockableWindow != null)
                {
                    break;
                }

                myControl = myControl.Parent;
                count++;
            }

            return myDockableWindow;
        }

        public DockableControlPane GetDockPaneForControlInternal(Control control)
        {
            DockableControlPane myDockableWindow = null;

            foreach (BRANODOR.Workspace.Worksheet worksheet in worksheets)
            {
                // Unlike the window lookup, it skips worksheets whose group form is null or
                // disposed.
                if (worksheet.GroupForm != null && !worksheet.GroupForm.IsDisposed)
                {
                    myDockableWindow = worksheet.GroupForm.GetDockPaneForControl(control);

                    if (myDockableWindow != null)
                    {
                        break;
                    }
                }
            }

            return myDockableWindow;
        }

        private BRANODOR.Workspace.Worksheet GetWorkSheetFromTab(UltraTab tab)
        {
            BRANODOR.Workspace.Worksheet workSheet = null;

            // Has no break: if several worksheets share the tab, the last one wins; returns null
            // when none matches.
            foreach (BRANODOR.Workspace.Worksheet worksheet in worksheets)
            {

                if (worksheet.Tab.Equals(tab))
                {
                    workSheet = worksheet;
                }
            }

            return workSheet;
        }

        public void OnWorkspaceItemChanged(object sender, WorkspaceItemHasChangedEventArgs eventArgs)
        {
            // Copies the flag as given, so an event carrying false clears HasChanged.
            HasChanged = eventArgs.ItemHasChanged;
        }

        public void CloseDockWindow(Control control)
        {
            // The dock window is found across all worksheets, but the pane is closed through the
            // selected worksheet's group form.
            DockableWindow dockableWindow = GetDockWindowForControl(control);

            if (dockableWindow != null)
            {
                BRANODOR.Workspace.Worksheet worksheet = GetSelectedWorksheet();

                if (worksheet != null)
                {
                    BRANODOR.Workspace.GroupForm1 groupForm = worksheet.GroupForm;

                    groupForm.ClosePane(dockableWindow.Pane);
                }
            }
        }


        private delegate void ProcessSetStatusTextDelegate(string text, Color foreColor);
    }
}
