/*
 * Builds controls for the main form's tabs, sets up the theme machinery, and writes the whole
 * workspace to disk. New controls can be swapped for a default template deserialized from a
 * per-type file, or loaded by reflection from an assembly listed in a type map. Initialization
 * runs in a fixed order: InitializeThemeManager creates the defaults first, and each initializer
 * throws if it runs a second time. Saving starts in SaveApplication, which holds saveMutex and
 * records one row per worksheet into a WorkspaceFiles set. Row 0 holds the floating external
 * windows and the later rows hold the tabs in visible order. SaveWorkspaceAsFile zips that set,
 * moves legacy .ws files into a backup folder, and may split an oversized result in two.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using System.Xml.Serialization;

using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabControl;

using Xceed.FileSystem;
using Xceed.Zip;

using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Ui.Alerts;
using MarketManager.Ui.Browser;
using MarketManager.Ui.Browser.DerivedControls;
using MarketManager.Ui.galsatoCms;
using MarketManager.Ui.DataObjects;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Matrix.TopInstruments;
using MarketManager.Ui.News;
using MarketManager.Ui.Serialization;
using MarketManager.Ui.Tools;
using MarketManager.Ui.Frame.Controls;
using MarketManager.Ui.Frame.Utils;
using MarketManager.Ui.Frame.Workspace.Serialize;

using BRANODOR.Serialize;
using BRANODOR.Workspace;
using BRANODOR.Workspace.Serialize;

namespace MarketManager.Ui.Frame
{
  /// <summary>
  /// Main GALSATO f:iX application.
  /// </summary>
  public partial class MainForm : Form, IMainUi, IToolEventHandler, IDataContextOwner
  {
    #region Methods


    #region Methoden, um einem Tab ein Control hinzuzufügen.
    #region Hilfsmethode

    /// <summary>
    /// Returns the Type object of HtmlPageControl.
    /// </summary>
    private static Type HtmlPageControlType()
    {
      return typeof (HtmlPageControl);
    }

    /// <summary>
    /// Returns the Type object of DevControlTheme.
    /// </summary>
    private static Type DevControlThemeType()
    {
      return typeof(DevControlTheme);
    }


    /// <summary>
    /// Diese Methode überprüft, ob bereits eine Standardinstanz für ein ControlType verfügbar ist.
    /// <para>Wenn ja gibt sie diese zurück, ansonsten wird das übergebene Control zurück gegeben.</para>
    /// <para>Somit erkennt der Aufrufer, ob er ein Template oder eine neue Instanz bekommen hat.
    /// Vorhandene Templates sind sofort mit dem Theme sichtbar, Neue nach .Show()</para>
    /// <para>Werden Hilfscontrols die nach den unterschiedlichen Themes benötigt werden benutzt,
    /// dann hat dieses KEINEN Einfluss auf die aktuelle Oberfläche.
    /// Diese Controls sind/müssen Unabhängig von Ihren sonstigen Abhänigkeiten sein.</para>
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="controlType"></param>
    /// <param name="blankItem"></param>
    /// <returns></returns>
    private T GetDefaultTemplate<T>(ControlType controlType, T blankItem)
    {
      // The template file is looked up by control type; a type with no info entry or no file name
      // skips straight to returning blankItem.
      ControlFileInfo info = ControlFileInfos[controlType];
      if (info != null)
      {
        if (!String.IsNullOrEmpty(info.DefaultFileFileName))
        {
          try
          {
	          // The runtime type of blankItem is used, not T, so a derived control is deserialized
	          // as that derived type.
	          T template = (T)(object)SerializationHelper.DeserializeControlFromFile(themeManager.AppearanceManager, blankItem.GetType(), info.DefaultFileFileName);
	          // A null deserialization result counts as no template, and blankItem is returned.
	          if (template != null)
	            return template;
          }
          catch
          {
	          string Translationmessage1 = AppUtils.Translations["FRAME.MAINFORM_TEMPLATE_NOT_FOUND_MESSAGE_1"];
						string Translationmessage2 = AppUtils.Translations["FRAME.MAINFORM_TEMPLATE_NOT_FOUND_MESSAGE_2"];
						string Translationmessage3 = AppUtils.Translations["UNIVERSAL.Fehler"];
	          // Any deserialization failure is reported as a warning naming info.DefaultFile, and
	          // that property is then cleared.
	          ThemeMessageBox.ShowWarning(Owner, Translationmessage1 + info.DefaultFile + Translationmessage2);
            info.DefaultFile = string.Empty;
          }
        }
      }
      // Returning the same reference lets callers use ReferenceEquals to tell whether they got a
      // template or their own instance.
      return blankItem;
    }

    #endregion

    public ChartControl AddChart(ControlType controlType, DataObject dataObject, bool checkApply)
    {
      ControlType ct = controlType;
      // The control type is only re-resolved when checkApply is set and the data object cannot
      // itself decide what to create, either because it is null or because
      // HasValidCreateControlValue is false.
      if (checkApply && (dataObject == null || !dataObject.HasValidCreateControlValue))
      {
        // The instrument key for the chart comes from the toolbar or the selected worksheet, in
        // the order described in GetChartPossibleEffectiveInstrument.
        string key = GetChartPossibleEffectiveInstrument();

        ct = MarketManager.Ui.Chart.Service.ChartControlService.Instance.GetEffectiveInstrumentControlType(key, controlType);
      }

      ChartControl cc = MarketManager.Ui.Chart.Service.ChartControlService.Instance.CreateChartControl(ct, dataObject);

      // The template is looked up by the type the created chart reports, which can differ from the
      // requested type.
      ct = cc.ControlType;
      ChartControl file = GetDefaultTemplate(ct, cc);
      // When a template was loaded, the freshly built chart is disposed so only the template
      // instance lives on; otherwise the new chart is returned unchanged.
      if (!ReferenceEquals(cc, file))
      {
        // Instanz entsorgen, der Tempate verwenden
        cc.Dispose();
        return file;
      }
      return cc;
    }
    private string GetChartPossibleEffectiveInstrument()
    {
      // The TOOLBAR_INPUT_PREFERRED setting picks which source is tried first, and the other
      // source is the fallback. With the setting false and an empty worksheet key, the toolbar is
      // asked; if that is empty too, the worksheet key is read again and returned, possibly null
      // or empty.
      string result = null;

      // Wird die app.config mit einem Entsprechendem Property gesetzt, dann bekommt die Toolbar
      // immer eine höhere Gewichtung, als die Intrumente im Arbeitsbereich.
      if (AppUtils.Settings.GetBool("TOOLBAR_INPUT_PREFERRED", false))
        result = GetPossibleInstrumentFromToolbar();
      else
        result = GetSelectedWorksheet().WorkSheetKey;

      if (string.IsNullOrEmpty(result))
      {
        // This fallback runs in both branches, so when the toolbar was preferred and empty it is
        // queried a second time before the worksheet is tried.
        result = GetPossibleInstrumentFromToolbar();
        if (string.IsNullOrEmpty(result))
        {
          result = GetSelectedWorksheet().WorkSheetKey;
        }
      }

      return result;
    }

    /// <summary>
    /// Create a news window
    /// </summary>
    /// <returns></returns>
    public NewsControl CreateNewsWindow()
    {
      // GetMainIndex is called on the new control before it is returned.
      var newsControl = new NewsControl();
      newsControl.GetMainIndex();
      return newsControl;
    }
    /// <summary>
    /// Create a control with a news control with search companies
    /// </summary>
    /// <returns></returns>
    public NewsControl CreateNewsSearch()
    {
      NewsControl newsControl = new NewsControl();

      // The dialog is pre-filled with the quick input symbol; anything other than OK disposes the
      // control and makes the method return null, so callers must check for null.
      if (newsControl.ShowNewsParameterDialog(GetQuickInputSymbol()) != DialogResult.OK)
      {
        newsControl.Dispose();
        newsControl = null;
      }
      return newsControl;
    }

    private void ShowAlertWindow(DataObject dataObject)
    {
      // Nothing happens when AlertWindow is null.
      AlertWindow alertWindow = AlertWindow;
      if (alertWindow != null)
      {
        alertWindow.SetDataObject(dataObject);
        // An already visible window only receives the new data object; Show with this form as
        // owner is called only when the window is hidden.
        if (!alertWindow.Visible)
        {
          alertWindow.Show(this);
        }
      }
    }

    private void ShowContactForm()
    {
      ShowContactForm(null);
    }

    private void ShowContactForm(DataObject dataObject)
    {
      try
      {
        AppUtils.Logger.Info("ShowContactForm");
        NewContactForm contactForm = controlCreator.CreateContactForm(dataObject, DataCore, configUpdater.Mandator, AppUtils.Settings.CultureString);
        // The confirmation dialog, built from the form's ContactData, appears only after the
        // contact dialog closes with OK.
        if (ThemeDialog.ShowConfigControl(contactForm, Translator.Translation("CONTACTFORM.DIALOG_TITLE")) == DialogResult.OK)
        {
          ThemeDialog.ShowConfigControl(new NewSendConfirmation(contactForm.ContactData), Translator.Translation("CONTACTFORM.DIALOG_TITLE"));
        }
      }
      catch (Exception ex)
      {
        // Failures while building or showing the dialogs are logged at Info level and not
        // rethrown.
        AppUtils.Logger.Info(ex);
      }
    }

    public Control CreateGalsatoDzCmsPdfViewerControl(DataObject dataObject)
    {
      try
      {
        FieldLists fieldLists = dataObject.GetFieldLists();
        string[] instruments = null;
        // orgData starts as the string array stored in the data object and may be replaced below.
        string[] orgData = (string[])dataObject.GetData(typeof (string[]));
        // double.MinValue is the sentinel for "no margin chosen"; only a different value is added
        // to the data.
        double dMargin = double.MinValue;

        if (fieldLists != null)
          instruments = fieldLists.Instruments;

        // For toolbar data objects the toolbar Parameters string becomes the single data element
        // and is written back into the data object.
        if (dataObject is MarketManager.Ui.DataObjects.ToolbarDataObject)
        {
          orgData = new string[1];
          orgData[0] = ((MarketManager.Ui.DataObjects.ToolbarDataObject)dataObject).Parameters;
          dataObject.SetData(orgData);
        }
        // Man soll Margin übergeben können
        if (orgData.Length == 1 &&
            (orgData[0] == "PIB" || orgData[0] == "PIB PROSPECTUS" || orgData[0] == "PIB PROSPECTUS_BOND") &&
            instruments != null && instruments.Length > 0)
        {
          DialogResult result = PdfDisplayControl.InternalShowSelectMargingDialogForm(instruments[0], ref dMargin);

          if (result == DialogResult.OK)
          {
            if (dMargin != double.MinValue)
            {
              // The array grows from one to two elements, and the second holds the margin as text,
              // for example {"PIB", "2.5"}.
              Array.Resize(ref orgData, 2);
              orgData[1] = dMargin.ToString();
              dataObject.SetData(orgData);
            }
          }
          else
          {
            // Cancelling the margin dialog aborts creation, and the caller gets null.
            return null;
          }
        }
      }
      catch (Exception ex)
      {
        // Errors while preparing the data are logged only, and the PDF control is still created
        // below with whatever the data object holds.
        AppUtils.Logger.Info("MainFormAddControlMethods.CreateGalsatoDzCmsPdfViewerControl() -> Fehler beim Öffnen vom Control.");
        AppUtils.Logger.Info(ex.ToString());
      }


      Control pdfControl = new PdfDisplayControl();
      // The data object is passed on only if the control implements ISetDataObjectControl.
      if (pdfControl is ISetDataObjectControl)
      {
        (pdfControl as ISetDataObjectControl).SetDataObject(dataObject);
      }

      return pdfControl;
    }


    public Control CreateTopInstrumentsControl(DataObject dataObject)
    {
      var behalfProp = new TopInstrumentsProperties();
      // Only a toolbar data object supplies a ContentKey; any other data object leaves the
      // properties at their defaults.
      if (dataObject is MarketManager.Ui.DataObjects.ToolbarDataObject)
      {
        behalfProp.ContentKey = ((MarketManager.Ui.DataObjects.ToolbarDataObject) dataObject).Parameters;
      }

      TopInstrumentsControl result = new TopInstrumentsControl(behalfProp);
      return result;
    }

    public Control CreateAdminBrowser(DataObject dataObject)
    {
      AdminBrowser result;
      // The browser is built from the toolbar Parameters and ControlTitle, so any other kind of
      // data object yields null.
      if (dataObject is MarketManager.Ui.DataObjects.ToolbarDataObject)
      {
        result = new AdminBrowser(new BrowserElement( ((dataObject as ToolbarDataObject).Parameters)
                                      ),
                                      ((dataObject as ToolbarDataObject).ControlTitle)    
                                      );
      }
      else
      {
        result = null;
      }
      return result;
    }

    public Control ShowAdminBrowser()
    {
      // A default-constructed browser is added to the workspace as a closable item with a
      // placeholder title and an empty DataObject.
      AdminBrowser result = new AdminBrowser();
      if (result != null)
      {
        AddItemToWorkspace("Bitte den Titel anpassen!", result, true, true, ControlType.AdminBrowser, new DataObject());
			}
      return result;
    }

    public Control CreateWarrantMatrixStrikeMaturity(bool isCall)
    {
      OptionMatrix.WarrantMatrix.WarrantMatrixWindow result;
      result = new OptionMatrix.WarrantMatrix.WarrantMatrixWindow();
      // IsCall is set before the window is returned.
      result.IsCall = isCall;

      return result;
    }

    #endregion

    private void CreateTestAssemblyList()
    {
      // Registers TreeMap as a dynamically loaded control; the assembly file name is resolved
      // against the application startup path by AddDynamicControl.
      controlType2AssemblyName.Add(ControlType.TreeMap, new ControlTypeAssembly(ControlType.TreeMap, "MarketManager.Ui.TreeMap.dll", "MarketManager.Ui.TreeMap.TreeMapControl"));
    }

    private Control AddDynamicControl(ControlType controlType)
    {
      ControlTypeAssembly ControlTypeAssembly;
      // Unregistered control types skip both loading and creation and only reach the final null
      // check.
      if (controlType2AssemblyName.TryGetValue(controlType, out ControlTypeAssembly))
      {
        // Load Assembly
        if (!ControlTypeAssembly.AssemblyLoaded)
        {
          Assembly ControlAssembly;
          string assemblyPath = System.IO.Path.Combine(Application.StartupPath, ControlTypeAssembly.AssemblyName);
          try
          {
            ControlAssembly = Assembly.LoadFrom(assemblyPath);
            ControlTypeAssembly.AssemblyLoaded = true;
            ControlTypeAssembly.ControlAssembly = ControlAssembly;
          }
          catch (Exception ex)
          {
            ControlTypeAssembly.AssemblyLoaded = false;
            ControlTypeAssembly.ControlAssembly = null;
            AppUtils.Logger.Info(ex);
          }
        }

        // Create Control
        if (ControlTypeAssembly.AssemblyLoaded && ControlTypeAssembly.ControlAssembly != null)
        {
          try
          {
            // The type name is resolved case-insensitively, and every call creates a new instance,
            // which replaces the one stored in the entry.
            object dynControlObject = ControlTypeAssembly.ControlAssembly.CreateInstance(ControlTypeAssembly.ControlTypeName, true);
						ControlTypeAssembly.Control = dynControlObject as Control;
          }
          catch (Exception ex)
          {
            AppUtils.Logger.Info(ex);
          }
        }
      }

      // The control is placed in the workspace here rather than returned; the method's result is
      // null in every path.
      if ((ControlTypeAssembly != null) && (ControlTypeAssembly.Control != null))
      {
        AddItemToWorkspace("Dynamic Control", ControlTypeAssembly.Control, true, true, controlType);
      }

      return null;
    }

    private void CustomizeInfragisticsRessources()
    {
      Infragistics.Shared.ResourceCustomizer customizer;

      // Each Infragistics component has its own resource customizer, so the tab scroll strings,
      // the toolbar tooltip and the schedule "today" caption are each set on the matching one.
      customizer = Infragistics.Win.Resources.Customizer;
      customizer.SetCustomizedString("TabManagerScrollPrevious", AppUtils.Translations["TabManagerScrollPrevious"]);
      customizer.SetCustomizedString("TabManagerScrollNext", AppUtils.Translations["TabManagerScrollNext"]);

      customizer = Infragistics.Win.UltraWinToolbars.Resources.Customizer;
      customizer.SetCustomizedString("QuickCustomizeToolTipXP", AppUtils.Translations["QuickCustomizeToolTipXP"]);

      customizer = Infragistics.Win.UltraWinSchedule.Resources.Customizer;
      customizer.SetCustomizedString("LDR_DateButton_DefCaption_Today", AppUtils.Translations["UNIVERSAL.Heute"]);
    }

    #region Initialization of Themes


    private void InitializeDefaults()
    {
      // Runs once per form; a second call throws, and InitializeThemeManager already calls it.
      if( defaults == null )
        defaults = new Defaults();
      else
        throw new InvalidOperationException("Defaults already created.");
    }

    public ThemeManager ThemeManager
    {
      get { return themeManager; }
    }


    private void InitializeThemeManager(ThemeManager.Themes themes)
    {
      // Defaults must exist before the ThemeManager is built from them, which is why
      // InitializeDefaults runs first.
      InitializeDefaults();
      if( themeManager == null )
      {
        themeManager = new ThemeManager(defaults, themes);

          // Import old style-settings
        Theme supportsOldStyle = themeManager.SupportsOldStyle;
        // Older style settings are imported only when the theme manager reports a theme for them;
        // a failed import is logged as an error and startup continues.
        if( supportsOldStyle != null )
        {
          try
          {
	            defaults.ImportStyleDefaults(themeManager.AppearanceManager, supportsOldStyle, ControlFileInfos);
          }
          catch(Exception ex)
          {
            AppUtils.Logger.Error(string.Format("Fehler beim Import von StyleDefaults. Exception: {0}", ex));
          }
        }
      }
      else
        throw new InvalidOperationException("ThemeManager already created.");
    }

    private void InitializeThemeManagerHelper()
    {
      // The helper calls ApplyAppearanceChanges back, which re-applies the current theme whenever
      // appearances change.
      if( themeManagerHelper == null )
        themeManagerHelper = new ThemeManagerHelper(ApplyAppearanceChanges);
      else
        throw new InvalidOperationException("ThemeManagerHelper already created.");
    }

    private void ApplyAppearanceChanges(ThemeManagerHelper helper)
    {
      ApplyTheme();
    }

    /// <summary>
    /// Diese Methode sucht das erste Serialisierbare Control, der bergebenen Hierarchie.
    /// Das erste Element ist das Element mit der höchsten Priorität
    /// </summary>
    /// <param name="control"></param>
    /// <param name="serializableControl"></param>
    /// <returns></returns>
    private static bool GetSerializableControl(Control control, out ISerializableControl serializableControl)
    {
      // The list is created only when the first serializable control is found, so the method does
      // no allocation for a chain that has none.
      List<ISerializableControl> controls = null;

      while (control != null)
      {
        // QuickAccessPanel wrappers are skipped even though they implement ISerializableControl.
        if (control is ISerializableControl && !(control is QuickAccessPanel))
        {
          if (controls == null)
            controls = new List<ISerializableControl>();
          controls.Add((ISerializableControl) control);
        }
        // Walking Parent upward makes the list run from innermost to outermost.
        control = control.Parent;
      }


      serializableControl = null;


      if (controls != null && controls.Count > 0)
      {
        // The last entry is the outermost serializable ancestor. Starting from a grid B inside a
        // serializable panel A, the list is [B, A] and A is returned.
        serializableControl = controls[controls.Count - 1];
      }

      return serializableControl != null;
    }

    private void ShowAppearances(Control control)
    {
      // Without a theme manager or a serializable ancestor, no dialog is shown.
      if( themeManager != null )
      {
        ISerializableControl serializableControl;
        if( GetSerializableControl(control, out serializableControl) )
          AppearancesControl.ShowDialog(themeManager.AppearanceManager, serializableControl);
      }
    }

    #endregion

    public bool IsLoadingWorkSheet
    {
      get { return isLoadingWorkSheet; }
      set
      {
        isLoadingWorkSheet = value;
        // The main tab control is disabled for as long as a worksheet is loading, so the user
        // cannot switch tabs mid-load.
        MAIN_TAB.Enabled = !isLoadingWorkSheet;
      }
    }

    #region Bearbeiten des Arbeitsbereichs

    private bool SaveApplicationAs()
    {
      SAVE_DIALOG.InitialDirectory = AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Workspace);
      SAVE_DIALOG.AddExtension = true;
      SAVE_DIALOG.DefaultExt = @"wss";
      // The current dialog title is used as the translation key.
      SAVE_DIALOG.Title = AppUtils.Translations[SAVE_DIALOG.Title];

      bool result = false;

      if (SAVE_DIALOG.ShowDialog(this) == DialogResult.OK)
      {
        // The chosen path becomes the current workspace name before saving, so the form title and
        // the save menu reflect it.
        workspaceFileName = SAVE_DIALOG.FileName;

        SetFormTitle();
        SaveApplication(workspaceFileName);
        result = true;
        EnableDisableSaveMenuItem(result);
      }
      // The result only reports that the dialog was confirmed; errors inside SaveApplication are
      // logged there and do not change it.
      return result;
    }

    public void SerializeUnlinkedControls(UnlinkedWorksheetElementList worksheetElementList, bool layoutOnly, ref SaveWorksheetAnswer saveAnswer)
    {
      AppearanceManager am = themeManager.AppearanceManager;
      // Each floating external window is captured, but only a window whose sole child is one
      // control; windows with no child or several children are skipped.
      foreach (Form Window in externalWindows)
      {
        try
        {
          Control ctrl = null;
          if (Window.Controls.Count == 1)
          {
            ctrl = Window.Controls[0];
            // A QuickAccessPanel holding exactly one control is unwrapped, so the inner control is
            // the one that gets serialized.
            if (ctrl is QuickAccessPanel && ctrl.Controls.Count == 1)
              ctrl = ctrl.Controls[0];

            UnlinkedWorksheetElement unlinkedWSElement = new UnlinkedWorksheetElement(ctrl);
            unlinkedWSElement.Stream = SerializationHelper.SerializeControl((AppearanceManager)am, ctrl as ISerializableControl);
            unlinkedWSElement.UserCaption = Window.Text;

            #region AppWindowProperties

            // The monitor count is stored along with the window geometry and state.
            int numberOfScreens = Screen.AllScreens.Length;

            AppWindowProperties appWindowProperties = new AppWindowProperties();
            appWindowProperties.AppHeight = Window.Height;
            appWindowProperties.AppWidth = Window.Width;
            appWindowProperties.AppX = Window.Location.X;
            appWindowProperties.AppY = Window.Location.Y;
            appWindowProperties.MonitorCount = numberOfScreens;
            appWindowProperties.WindowState = Window.WindowState;

            unlinkedWSElement.WindowProperties = appWindowProperties;
            #endregion

            worksheetElementList.Add(unlinkedWSElement);
          }
        }
        catch (Exception ex)
        {
          // A failure for one window is logged and the loop continues with the next window.
          AppUtils.Logger.Info(ex);
        }
      }
    }

    private string SerializeUnlinkedControlListDataAsXml(UnlinkedWorksheetElementList controlList)
    {
      XmlSerializer serializer = new XmlSerializer(typeof(UnlinkedWorksheetElementList));
      using (System.IO.Stream memory = MemoryHelper.CreateMemoryStream())
      {
        try
        {
          // A serialization failure is logged, and whatever was written to the stream, possibly
          // nothing, is still returned.
          serializer.Serialize(memory, controlList);
        }
        catch (Exception ex)
        {
          AppUtils.Logger.Info(ex);
        }

        using (StreamReader reader = new StreamReader(memory, true))
        {
          // The serializer leaves the stream at its end, so it is rewound before reading; the
          // reader also detects the encoding from the byte order mark.
          memory.Position = 0;
          return reader.ReadToEnd();
        }
      }
    }

    private string SerializeUnlinkedControlDockDataAsXml(BRANODOR.Workspace.GroupForm1 currentGroupForm)
    {
      XmlSerializer unlinkedControlsSerializer = new XmlSerializer(typeof(List<string>));
      XmlSerializer dockSerializer = new XmlSerializer(typeof(FloatingDockManager));
      using (System.IO.Stream memory = MemoryHelper.CreateMemoryStream())
      {
        try
        {
          // Only the group form's floating dock manager is serialized here.
          dockSerializer.Serialize(memory, currentGroupForm.floatingDockManager);
        }
        catch (Exception ex)
        {
          AppUtils.Logger.Info(ex);
        }

        using (StreamReader reader = new StreamReader(memory, true))
        {
          memory.Position = 0;
          return reader.ReadToEnd();
        }
      }
    }

    public  SingleWorksheetElement SerializeAllUnlinkedControls(bool serializeToBankordner, bool layoutOnly, ref SaveWorksheetAnswer saveWorksheetAnswer)
    {
      UnlinkedWorksheetElementList unlinkedWorksheetElementList = new UnlinkedWorksheetElementList();
      SerializeUnlinkedControls(unlinkedWorksheetElementList, layoutOnly, ref saveWorksheetAnswer);

      SingleWorksheetElement serializableWorksheetElement = new SingleWorksheetElement();

      // The floating dock layout of the selected worksheet goes into MaximizationData and the
      // window list goes into ControlData; the element's other fields are left at their defaults.
      serializableWorksheetElement.MaximizationData = SerializeUnlinkedControlDockDataAsXml(selectedWorksheet.GroupForm);
      
      serializableWorksheetElement.ControlData = SerializeUnlinkedControlListDataAsXml(unlinkedWorksheetElementList);
      return serializableWorksheetElement;
    }


    /// <summary>
    /// Erstellt eine Reihe von .wss in denen der Workspace unter einem ? abgelegt wird.
    /// </summary>
    /// <param name="_fileName"></param>
    private void SaveApplication(string _fileName)
    {
      try
      {
        // saveMutex serializes workspace saves and is released in the finally block even if saving
        // fails.
        saveMutex.WaitOne();

        UpdateWorkspaceHistory(true);

        string fileName = _fileName;
        DateTime dtShortDate = DateTime.Now;

        // Referenz der Arbeitsbereichsdatei. Im Arbeitsbereich werden auch die Pfade der einzelnen
        // Arbeitsbereiche gespeichert. Die Speicherung ist analog zum History-Konzept
        // (Pfad 1..10  PfadName1..10)
        #region Init
        string wssFileDups = fileName + "_worksheet";
        // Every worksheet file name derives from the workspace path. For "demo.wss" the first
        // entry is "demo.wss_worksheet_0.wse" with "demo.wss_worksheet_0.ctrl".
        string wssFileDupsSerial = wssFileDups + "_";
        int numberOfWorksheet = 0;

        WorkspaceFiles wsFiles = new WorkspaceFiles();
        #endregion

        #region Tabs sammeln und sortieren
        /* Um die korrekte Reihenfolge der Tabs beiem Laden eines Worspaces sicher zu stellen,
         * Baue ich mir eine sortierte Liste der tabs
         */
        SortedList<int, UltraTab> sortedTabs = new SortedList<int, UltraTab>();
        // Tabs are keyed by VisibleIndex so they are saved in on-screen order; the AddTabButton
        // pseudo-tab is left out, and a repeated index would make SortedList throw.
        foreach (UltraTab item in MAIN_TAB.Tabs)
        {
          if (item.Key != "AddTabButton")
            sortedTabs.Add(item.VisibleIndex, item);
        }
        #endregion

        #region Seriealisiere unverlinkte Controls
        UnlinkedWorksheetElementList worksheetElementList = new UnlinkedWorksheetElementList();
        SaveWorksheetAnswer saveWorksheetAnswer = SaveWorksheetAnswer.Yes;
        // Entry 0 of the file list always describes the unlinked external windows; real tabs start
        // at number 1.
        SingleWorksheetElement sawe = SerializeAllUnlinkedControls(false, false, ref saveWorksheetAnswer);

        string filenameWse = wssFileDupsSerial + numberOfWorksheet + ".wse";
        string filenameCtrl = wssFileDupsSerial + numberOfWorksheet + ".ctrl";

        // The relative name is the uppercased path with the workspace directory string removed,
        // and the style name appends "S".
        string filenameRelativeWse = filenameWse.ToUpper().Replace(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Workspace), "");
        string filenameRelativeStyleControl = filenameRelativeWse + "S";

        // Exactly one version row is written per save.
        wsFiles.Versions.AddVersionsRow(WorkspaceVersion);
        wsFiles.Files.AddFilesRow(sawe.BankordnerId,
          sawe.CompositeKey,
          filenameRelativeWse,
          filenameRelativeStyleControl,
          filenameWse,
          filenameWse + "s",
          filenameCtrl,
          sawe.StyleData,
          sawe.ControlData,
          sawe.DockData,
          sawe.MaximizationData
        );
        numberOfWorksheet++;
        #endregion

        #region alle tabs behandeln
        // The same answer variable is passed by reference to every worksheet, so a value set while
        // saving one tab is what the next tab receives.
        SaveWorksheetAnswer childrenSaveAnswer = SaveWorksheetAnswer.None;
        List<Exception> exceptionsWhileSavingWorkspace = new List<Exception>();
        List<Exception> worksheetExceptions;
        // A collection runs before the tab loop and a full collection after it.
        MemoryHelper.GcCollect();
        foreach (UltraTab tab in sortedTabs.Values)
        {
          // Each tab's Tag is expected to hold its Worksheet.
          Worksheet currentWorksheet = tab.Tag as Worksheet;

          // Logs the worksheet's pane hierarchy before it is serialized.
          ListWorksheetComponents(currentWorksheet);

          SingleWorksheetElement wksel = currentWorksheet.SerializeCompleteWorksheet(false, false, ref childrenSaveAnswer, false, out worksheetExceptions);
          if (worksheetExceptions != null)
          {
            // Per-worksheet errors are collected rather than aborting the save, and are shown
            // together after the file is written.
            exceptionsWhileSavingWorkspace.AddRange(worksheetExceptions);
          }

          // wssFileDups-SerialnumberOfWorksheet.ws
          filenameWse = wssFileDupsSerial + numberOfWorksheet + ".wse";
          filenameCtrl = wssFileDupsSerial + numberOfWorksheet + ".ctrl";

          filenameRelativeWse = filenameWse.ToUpper().Replace(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Workspace), "");
          filenameRelativeStyleControl = filenameRelativeWse + "S";

          wsFiles.Files.AddFilesRow(wksel.BankordnerId,
            wksel.CompositeKey,
            filenameRelativeWse,
            filenameRelativeStyleControl,
            filenameWse,
            filenameWse + "s",
            filenameCtrl,
            wksel.StyleData,
            wksel.ControlData,
            wksel.DockData,
            wksel.MaximizationData);

          // The counter numbers the tabs consecutively after the unlinked-window entry, so three
          // tabs get 1, 2 and 3.
          numberOfWorksheet++;
        }
         
        MemoryHelper.GcFullCollect();
        #endregion
        #endregion

        // Die WorkspaceFiles in einen Zip-Workspace schreiben und abspeichern.
        #region save wsp
        workspaceFileName = SaveWorkspaceAsFile(wsFiles, _fileName);

        #endregion

        // Dynamische einstellungen speichern
        SaveDynamicAppsettings();

        // The stored file name is the one returned by SaveWorkspaceAsFile, which may have gained
        // an "s" suffix.
        ProcessSetStatusText(AppUtils.Translations["FRAME.Workspace"] + " " + workspaceFileName + " " + AppUtils.Translations["FRAME.wurde gespeichert"], Color.DarkGreen);

       
        // The change flag is cleared only when every step above succeeded; any exception jumps to
        // the catch block and leaves it set.
        HasChanged = false;

        if (exceptionsWhileSavingWorkspace.Count > 0)
        {
          ShowBankTreeUpdateExceptionMessage(exceptionsWhileSavingWorkspace);
        }
      }
      catch (Exception ex)
      {
        // Save failures, including ones SaveWorkspaceAsFile rethrows, end up here and are only
        // logged.
        AppUtils.Logger.Info(ex);
      }
      finally
      {
        saveMutex.ReleaseMutex();
      }

      // Permission-based enabling runs after the mutex is released, whether or not the save
      // worked.
      EnableDisableControlsDuePermission();
    }

    internal void ShowBankTreeUpdateExceptionMessage(List<Exception> exceptions)
    {
      string MsgBoxText = Translator.Translation("FRAME.WORKSHEET_BANKTREE_UPDATE_EXCEPTION_MESSAGE");
      string Caption = DataCore.GalsatoMasterData.AppTitle;
      // One warning is shown for the whole list, and each exception is then logged separately.
      ThemeMessageBox.ShowWarning(this, MsgBoxText);
      AppUtils.Logger.Info("MainForm: BankordnerUpdate fehlgeschlagen.");
      foreach (Exception bankordnerUpdateException in exceptions)
      {
        AppUtils.Logger.Info(bankordnerUpdateException.ToString());
      }
    }

    private void ListWorksheetComponents(Worksheet worksheet)
    {
      // Diagnostic only: logs every control pane of the worksheet's dock manager together with its
      // ancestors.
      foreach (DockableControlPane pane in worksheet.GroupForm.UDM.ControlPanes)
      {
        AppUtils.Logger.Info("Traverse pane: "+pane.Text);
        TraverseParentPanes(pane);
      }
    }

    private void TraverseParentPanes(DockablePaneBase pane)
    {
      // The recursion stops at the first pane without a parent, logging one line per ancestor.
      if (pane.Parent != null)
      {
        AppUtils.Logger.Info("Pane.parent: " + pane.Parent.ToString());
        TraverseParentPanes(pane.Parent);
      }
    }

    private string SaveWorkspaceAsFile(WorkspaceFiles wf, string fileName)
    {
      string history = "";
      // A legacy ".ws" name gets an "s" appended, so "a.ws" is saved as "a.wss"; the old path is
      // kept for the cleanup below.
      if (fileName.EndsWith(".ws"))
      {
        history = fileName;
        fileName += "s";
      }

      // Backups of an existing file are made before anything is overwritten.
      CreateBackupWorkspaceFiles(fileName);
      
      // In ein Zip-Archive die Workspacedatei packen
      try
      {
        string path = AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Config);
        path = System.IO.Path.Combine(path, "workspace.txt");
        // The data set is written as XML to workspace.txt in the config directory and then copied
        // into the zip archive; the same text file is reused when a split is needed.
        wf.WriteXml(path);

        DiskFile inputFile = new DiskFile(path);
        DiskFile outputFile = new DiskFile(fileName);

        ZipArchive archive = new ZipArchive(outputFile);
        archive.BeginUpdate();
        inputFile.CopyTo(archive, true);
        archive.EndUpdate();

        // Runs after the archive is closed, because it measures the size of the finished file on
        // disk.
        CheckWorkspace(wf, fileName, path);
            
      }
      catch (Exception ex)
      {
        AppUtils.Logger.Info(ex);
        // Rethrown so SaveApplication skips the later steps and HasChanged stays set.
        throw;
      }


      try
      {
        // Cleanup happens only for a converted legacy name whose old file still exists and has
        // companion files matching "<name>.ws_*".
        if (history.Length > 0 && System.IO.File.Exists(history))
        {
          string[] file = System.IO.Directory.GetFiles(getDirectory(fileName), getFileNameWithoutDirAndExt(history) + ".ws_*");
          if (file.Length > 0)
          {
            AppUtils.Logger.Info("Workspace " + history + " wird gesichert und gelöscht");
            string directory = getDirectory(fileName) + "Backup";
            if (!System.IO.Directory.Exists(directory))
            {
              System.IO.Directory.CreateDirectory(directory);
            }

            // The old .ws file and each companion are copied into a "Backup" folder, overwriting
            // existing copies, and deleted only after the copy succeeds.
            string fileBackup = directory + "\\" + getFileNameWithoutDir(history);
            System.IO.File.Copy(history, fileBackup, true);
            
            AppUtils.Logger.Info("Datei " + history + " wurde nach " + fileBackup + " kopiert");
            System.IO.File.Delete(history);

            foreach (string f in file)
            {
              fileBackup = directory + "\\" + getFileNameWithoutDir(f);
              System.IO.File.Copy(f, fileBackup, true);
              AppUtils.Logger.Info("Datei " + f + " wurde nach " + fileBackup + " kopiert");
              System.IO.File.Delete(f);
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Cleanup errors are logged without failing the save, because the new file is already
        // written.
        AppUtils.Logger.Info("exception 2: " + ex);
      }

      // Callers must use this returned name, since it may differ from the one passed in.
      return fileName;
    }

    private void CheckWorkspace(WorkspaceFiles wf, string fileName, string tempFileName)
    {
      // Splitting is considered only when there are at least two rows to divide and the archive is
      // larger than the configured limit.
      if (wf.Files.Count < 2 || !IsWorkspaceTooBig(fileName))
        return; //Ws is small enough or cannot be split, so normal save

      string message = Translator.Translation("FRAME_MAINFORM_MAX_WORKSPACE_SIZE_EXCEEDED_WARNING");
      DialogResult result = ThemeMessageBox.ShowQuery(this, message, MarketManager.Ui.Look.Controls.CustomButtonDefinition.Sets.YesNo);
      // The user can decline and keep one oversized file.
      if (result != DialogResult.Yes)
        return; //User doesn't want to split, so I let the workspace big

      // Splitting is refused when any of the target part names already exists on disk, and the
      // error names the conflicting file.
      string existingFilePath = GetConflictingFilePath(wf, fileName); 
      if (!string.IsNullOrWhiteSpace(existingFilePath))
      {
        string errorMessage = string.Format(Translator.Translation("FRAME_MAINFORM_SPLIT_NOT_POSSIBLE_ERROR"), existingFilePath);
        ThemeMessageBox.ShowError(this, errorMessage);
        return; //Workspace can't be splitted because the splitting may create another files
        //and conflict with an already existing one
      }

      SplitAndSaveWorkspace(fileName, tempFileName);
      // numberOfWorkspaceParts is set to 1 after the split is saved.
      numberOfWorkspaceParts = 1;
    }

    private bool IsWorkspaceTooBig(string fileName)
    {
      // The limit comes from MAX_WORKSPACE_SIZE_IN_BYTES and defaults to 1,000,000 bytes, compared
      // with the compressed archive size.
      int maxWorkspaceSize = AppUtils.ApplicationSettings.GetInt("MAX_WORKSPACE_SIZE_IN_BYTES", 1000000);
      FileInfo file = new FileInfo(fileName);

      return file.Length > maxWorkspaceSize;
    }

    private string GetConflictingFilePath(WorkspaceFiles workspace, string zipFileName) 
    {
      int workspaceSheetsCount = workspace.Files.Count;
      //Start from 1 because a number of 1 is the version
      for (int i = 1; i <= workspaceSheetsCount; i++) 
      {
        // The last four characters, the ".wss" extension, are replaced. For "a.wss" with three
        // rows this checks "a_1.wss", "a_2.wss" and "a_3.wss" and returns the first that exists.
        string pathTest = zipFileName.Remove(zipFileName.Length - 4) + string.Format("_{0}.wss", i);
        
        if (File.Exists(pathTest))
        {
          return pathTest;
        }
      }

      return null;
    }

    private void SplitAndSaveWorkspace(string zipFileName, string txtFileName)
    {
      // Two independent copies are loaded from the same XML so each can be trimmed to its half.
      WorkspaceFiles firstWorkspace = LoadWorkspace(txtFileName);
      WorkspaceFiles secondWorkspace = LoadWorkspace(txtFileName);

      /*Take the number of Worksheets from the first Workspace
       because the number of members in this list is not impacted
       by Delete()s*/
      WorkspaceFiles.FilesDataTable firstTable = firstWorkspace.Files;
      int worksheetCounter = firstTable.Count;
      // With 7 rows the first part count is 7/2+1 = 4, so the first loop deletes three times at
      // index 4 and the second deletes three times at index 1.
      int firstPartNumberOfSheets = worksheetCounter / 2 + 1;

      for (int i = firstPartNumberOfSheets; i < worksheetCounter; i++)
      {
        firstWorkspace.Files[firstPartNumberOfSheets].Delete();
      }

      for (int i = 1; i < firstPartNumberOfSheets; i++)
      {
        // Index 0 is never deleted in the second copy, so it keeps its leading row as well as the
        // later ones.
        secondWorkspace.Files[1].Delete();
      }

      // Both halves are passed the same zip and text file names, and SaveWorkspace decides where
      // each half is written.
      SaveWorkspace(firstWorkspace, zipFileName, txtFileName);
      SaveWorkspace(secondWorkspace, zipFileName, txtFileName);
    }

    #endregion

  }
}
