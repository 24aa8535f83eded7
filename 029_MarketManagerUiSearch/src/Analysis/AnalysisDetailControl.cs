/*
 * Shows one analysis by its ID. SetData makes a fresh request key, stores it in id, resets the
 * labels to placeholders and starts a web request. The success callback fills date, text, header
 * and recommendation only if the reply carries the current key, so replies to older requests are
 * dropped. The toolbar offers print and clipboard tools. GetReportObjects builds report tables
 * from whatever the labels show at that moment, so printing before a reply arrives prints the
 * placeholders.
 */
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using MarketManager.Ui.Look;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Search.Look.Appearance;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

namespace MarketManager.Ui.Search.Analysis
{
  /// <summary>
  /// Klasse AnalysisDetailControl
  /// </summary>
  public partial class AnalysisDetailControl : UserControl, IReportControl
  {
    /// <summary>
    /// These keys name the tools in InitializeToolBar and are matched in toolbarsManager_ToolClick,
    /// so both places must use the same constants.
    /// </summary>
    private const string toolPrint = "PRINT_TOOLBAR";
    private const string toolKeyClipBoard = "NEWS_STORY_CLIPBOARD";
    /// <summary>
    /// Joined with the recommendation code to form a translation key; a code R becomes
    /// "ANALYSISDETAILCONTROL_R".
    /// </summary>
    private const string TRANSLATION_PREFIX = "ANALYSISDETAILCONTROL_";

    private string analysisid;
    /// <summary>
    /// The constructor reads this right after InitializeComponent. If it is false, the tools are
    /// built; if it is true, the four dock areas are detached and the manager reference is dropped.
    /// </summary>
    bool lockToolBar = false;

    /// <summary>
    /// Konstruktor AnalysisDetailControl
    /// </summary>
    public AnalysisDetailControl()
    {
      this.analysisid = string.Empty;
      // Must run first, because the toolbar setup, the translation step and the event hookup below
      // all use controls it creates.
      this.InitializeComponent();

      if (!this.lockToolBar)
      {
        this.InitializeToolBar();
      }
      else
      {
        this._AnalysisDetailControl_Toolbars_Dock_Area_Left.Parent = null;
        this._AnalysisDetailControl_Toolbars_Dock_Area_Right.Parent = null;
        this._AnalysisDetailControl_Toolbars_Dock_Area_Top.Parent = null;
        this._AnalysisDetailControl_Toolbars_Dock_Area_Bottom.Parent = null;
        this.toolbarsManager = null;
      }

      this.TranslateControls();

      // Makes the read-only editor repaint fully whenever its size changes.
      this.richTextBox.SizeChanged += new System.EventHandler(richTextBox_SizeChanged);
    }

    private void richTextBox_SizeChanged(object sender, System.EventArgs e)
    {
      this.richTextBox.Refresh();
    }

    /// <summary>
    /// Replaces the designer's fixed German captions with translated texts.
    /// </summary>
    private void TranslateControls()
    {
      this.ultraLabel1.Text = AppUtils.Translations["UNIVERSAL.Datum"];
      this.ultraLabel2.Text = AppUtils.Translations["UNIVERSAL.Trend"];
      this.ultraLabel3.Text = AppUtils.Translations["RTS.ANALYSISDETAILCONTROL_Einschätzung"];
    }
    /// <summary>
    /// Key of the newest request. SetData writes it, and both callbacks compare the reply against
    /// it.
    /// </summary>
    private string id = "";

    /// <summary>
    /// Analyse anzeigen
    /// </summary>
    /// <param name="analysisID">ID der Analyse</param>
    public void SetData(string analysisID)
    {
      // Stored before the empty check, so Analysisid returns the value even when it is null or
      // empty; in that case no request is sent and the previous display stays as it was.
      analysisid = analysisID;

      if (string.IsNullOrEmpty(analysisID))
      {
        return;
      }
      // A new key for each call makes a reply to an earlier call fail the UserData check in the
      // success callback.
      id = SearchKeyGenerator.GetKey();

      // The same key serves as the request's UserData and as the parameter's ID, which the
      // callbacks use to look the parameter up with TryGetValue.
      var request = new XmlInterfaceRequest<string>(this.succeededCallbackFunction, this.failedCallbackFunction, id);
      RSCAnalysisParameters p = new RSCAnalysisParameters(id);
      p.AdditionalParameters.Add(new RequestedBlockTypeParameter("analysisid", analysisid));
      p.AdditionalParameters.Add(new RequestedBlockTypeParameter("useLongId", "true"));

      // An extra search parameter is added only when the search server supplies one.
      var rbt = MainUi.Instance.DataCore.SearchServer.CreateAddtionalParametersForAnalysisSearch(p);
      if (rbt != null)
      {
        p.AdditionalParameters.Add(rbt);
      }

      request.Add(p);
      // Placeholders replace the previous analysis while the new request is pending; the header
      // shows a translated "data requested" message.
      this.txtDate.Text = "--";
      this.richTextBox.Text = "--";
      this.txtRecommandation.Text = "--";
      this.trendControl.Text = "--";
      this.txtHeader.Text = AppUtils.Translations["RTS.ANALYSISDETAILCONTROL_Daten zur Analyse werden angefragt"];

      // The result arrives later through one of the two callbacks, both of which first check
      // IsDisposed.
      MainUi.Instance.DataCore.WebRequestServer.BeginRequest(request);
    }

    /// <summary>
    /// Tools are created only when MainUi.Instance exists. Adding them to the toolbar depends only
    /// on the toolbar count, which the designer sets to one, and the handlers are attached only in
    /// that branch.
    /// </summary>
    private void InitializeToolBar()
    {
      if (MainUi.Instance != null)
      {
        MainUi.Instance.CreateTool(toolbarsManager, toolPrint);
        MainUi.Instance.CreateTool(toolbarsManager, toolKeyClipBoard);
      }

      if (toolbarsManager.Toolbars.Count > 0)
      {
        var t = toolbarsManager.Toolbars[0];
        t.IsMainMenuBar = true;
        t.Tools.AddTool(AnalysisDetailControl.toolPrint);
        t.Tools.AddTool(AnalysisDetailControl.toolKeyClipBoard);

        this.toolbarsManager.ToolClick += new ToolClickEventHandler(this.toolbarsManager_ToolClick);
        this.toolbarsManager.BeforeToolbarListDropdown += new BeforeToolbarListDropdownEventHandler(this.toolbarsManager_BeforeToolbarListDropdown);
      }
      // These settings apply whether or not the handlers were attached above.
      this.toolbarsManager.LockToolbars = true;

      this.toolbarsManager.MenuSettings.PopupStyle = PopupStyle.Toolbar;
      this.toolbarsManager.ShowQuickCustomizeButton = false;
      this.toolbarsManager.ToolbarSettings.ToolSpacing = 0;
      this.toolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
      this.toolbarsManager.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.LeftOfButton;
    }

    private void toolbarsManager_BeforeToolbarListDropdown(object sender, Infragistics.Win.UltraWinToolbars.BeforeToolbarListDropdownEventArgs e)
    {
      // Cancelling keeps the toolbar list dropdown from opening.
      e.Cancel = true;
    }

    /// <summary>
    /// Keys other than the two tool keys are ignored. The clipboard copy takes the editor text,
    /// including its two leading line breaks.
    /// </summary>
    private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
    {
      switch (e.Tool.Key)
      {
        case toolPrint:
          MainUi.Instance.PrintControl(this);
          break;
        case toolKeyClipBoard:
          MarketManager.Ui.DataObject.CopyToClipBoard(this.richTextBox.Text, true);
          break;
      }
    }

    /// <summary>
    /// Aktuell angezeigte AnalysisID
    /// </summary>
    public string Analysisid
    {
      get { return analysisid; }
    }

    // Called when data has been retrieved from service
    private void succeededCallbackFunction(XmlInterfaceRequestBase<string> obj)
    {
      // The reply can arrive after the control was closed, and then no control may be touched.
      if (this.IsDisposed)
      {
        return;
      }

      // Ausgabe des Ergebnisses
      RequestParametersBase requestParameter = null;
      RSCAnalysisParameters parameter = null;

      // A reply with a different key belongs to an older SetData call; a reply with null UserData
      // passes this check.
      if (obj.UserData != null && id != obj.UserData.ToString())
      {
        return;
      }

      // The parameter is looked up under the current key, the same one given to the request in
      // SetData.
      if (obj.TryGetValue(id, out requestParameter))
      {
        parameter = (RSCAnalysisParameters)requestParameter;
      }

      // With no result, the header shows a translated "no data" message and the trend is cleared,
      // while date, text and recommendation keep the "--" placeholders from SetData.
      if (parameter.Result == null)
      {
        this.txtHeader.Text = AppUtils.Translations["RTS.ANALYSISDETAILCONTROL_Es sind keine Daten zur Analyse verfügbar"];
        trendControl.Recommandation = string.Empty;
        return;
      }

      this.txtDate.Text = parameter.Result.date.ToShortDateString();
      // The text is prefixed with two line breaks, and this prefix also reaches the clipboard and
      // the report.
      this.richTextBox.Text = new string('\n', 2) + parameter.Result.text;
      this.txtHeader.Text = parameter.Result.header;
      // One recommendation code feeds two places: translated through TRANSLATION_PREFIX for the
      // label, and passed raw to the trend control.
      this.txtRecommandation.Text = Translator.Translation(TRANSLATION_PREFIX + parameter.Result.recommendation);
      this.trendControl.Recommandation = parameter.Result.recommendation;
    }

    // Called when access to Web Service failed.
    private void failedCallbackFunction(XmlInterfaceRequestBase<string> obj, System.Exception exception)
    {
      // On failure the error is logged and only the trend is cleared; the labels keep their
      // placeholders and the header keeps the "requested" message.
      if (this.IsDisposed)
      {
        return;
      }

      AppUtils.Logger.Info("AnalysisControlManager.failedCallbackFunction(): Error...");
      AppUtils.Logger.Info(exception.ToString());
      // Ausgabe des Ergebnisses
      RequestParametersBase requestParameter = null;
      // The trend is cleared only when the reply holds a parameter under the current key.
      if (obj.TryGetValue(id, out requestParameter))
      {
        this.trendControl.Recommandation = string.Empty;
      }
    }

    /// <summary>
    /// Erscheinungsbild anwenden
    /// </summary>
    /// <param name="themeManagerHelper">themeManagerHelper</param>
    /// <param name="contentAppearance">contentAppearance</param>
    public void ApplyAppearance(ThemeManagerHelper themeManagerHelper, SearchContentAppearance contentAppearance)
    {
      // The trend control takes the search content appearance, while the theme helper styles the
      // toolbar manager.
      this.trendControl.ContentAppearance = contentAppearance;
      themeManagerHelper.AppearanceManager.ApplyAppearance(this.toolbarsManager);
    }

    #region IReportControl Members

    /// <summary>
    /// Report-Objekte erstellen
    /// </summary>
    /// <returns>Array der Report-Objekte</returns>
    public IReportObject[] GetReportObjects()
    {
      // Copies the ReportTable array from CreateReportObjects into a list and returns it as an
      // IReportObject array.
      List<IReportObject> list = new List<IReportObject>();
      list.AddRange(CreateReportObjects());
      return list.ToArray();
    }

    /// <summary>
    /// Report-Objekte erstellen
    /// </summary>
    /// <returns>List der erstellten Report-Objekte</returns>
    private ReportTable[] CreateReportObjects()
    {
      // Builds four page tables in this order: a three-row grid of caption and value (date, trend,
      // recommendation), an empty grid, the header in bold and the analysis text. All values are
      // read from the controls when this runs.
      var list = new List<ReportTable>();
      ReportGrid grid = new ReportGrid();
      grid.AddColumn();
      grid.AddColumn();

      // Captions go in a 100-wide column and values in a 300-wide column, both in 10-point Tahoma.
      grid.Columns[0].Caption = "";
      grid.Columns[0].Appearance.CellFont = new System.Drawing.Font("Tahoma", 10, System.Drawing.FontStyle.Regular);
      grid.Columns[0].ColumnWidth = 100;
      grid.Columns[1].Caption = "";
      grid.Columns[1].Appearance.CellFont = new System.Drawing.Font("Tahoma", 10, System.Drawing.FontStyle.Regular);
      grid.Columns[1].ColumnWidth = 300;

      ReportGridRow row = new ReportGridRow();

      ReportGridCell cell = new ReportGridCell();
      cell.CellValue = AppUtils.Translations["UNIVERSAL.Datum"];
      cell.Appearance.CellFont = grid.Columns[0].Appearance.CellFont;
      cell.Appearance.CellTextWrap = true;
      row.Cells.Add(cell);

      cell = new ReportGridCell();
      cell.CellValue = this.txtDate.Text;
      cell.Appearance.CellFont = grid.Columns[1].Appearance.CellFont;
      cell.Appearance.CellTextWrap = true;
      row.Cells.Add(cell);

      grid.Rows.Add(row);

      row = new ReportGridRow();
      cell = new ReportGridCell();
      cell.CellValue = AppUtils.Translations["UNIVERSAL.Trend"];
      cell.Appearance.CellFont = grid.Columns[0].Appearance.CellFont;
      cell.Appearance.CellTextWrap = true;
      row.Cells.Add(cell);

      cell = new ReportGridCell();
      // The trend cell holds what ReportHelper.PaintControl returns for the trend control, not a
      // text value.
      cell.CellValue = ReportHelper.PaintControl(this.trendControl, false);
      cell.Appearance.CellFont = grid.Columns[1].Appearance.CellFont;
      cell.Appearance.CellTextWrap = true;
      row.Cells.Add(cell);

      grid.Rows.Add(row);

      row = new ReportGridRow();
      cell = new ReportGridCell();
      cell.CellValue = AppUtils.Translations["RTS.ANALYSISDETAILCONTROL_Einschätzung"];
      cell.Appearance.CellFont = grid.Columns[0].Appearance.CellFont;
      cell.Appearance.CellTextWrap = true;
      row.Cells.Add(cell);

      cell = new ReportGridCell();
      cell.CellValue = this.txtRecommandation.Text;
      cell.Appearance.CellFont = grid.Columns[1].Appearance.CellFont;
      cell.Appearance.CellTextWrap = true;
      row.Cells.Add(cell);

      grid.Rows.Add(row);

      list.Add(new ReportTable(grid, ReportControlInsertType.Page, false));

      // An empty grid sits between the caption and value table and the header table.
      list.Add(new ReportTable(new ReportGrid(), ReportControlInsertType.Page, false));

      grid = new ReportGrid();
      grid.AddColumn();
      grid.Columns[0].Caption = "";
      // One 600-wide bold column, matching the 600-wide text table that follows.
      grid.Columns[0].Appearance.CellFont = new System.Drawing.Font("Tahoma", 10, System.Drawing.FontStyle.Bold);
      grid.Columns[0].ColumnWidth = 600;

      row = new ReportGridRow();

      cell = new ReportGridCell();
      cell.CellValue = this.txtHeader.Text;
      cell.Appearance.CellFont = grid.Columns[0].Appearance.CellFont;
      cell.Appearance.CellTextWrap = true;
      row.Cells.Add(cell);

      grid.Rows.Add(row);

      list.Add(new ReportTable(grid, ReportControlInsertType.Page, false));

      grid = new ReportGrid();
      grid.AddColumn();
      grid.Columns[0].ColumnWidth = 600;
      grid.Columns[0].Appearance.CellFont = new System.Drawing.Font("Tahoma", 10, System.Drawing.FontStyle.Regular);

      row = new ReportGridRow();

      cell = new ReportGridCell();
      // The cell takes the editor text as shown, with the two leading line breaks from the success
      // callback.
      cell.CellValue = this.richTextBox.Text;
      cell.Appearance.CellTextWrap = true;
      cell.Appearance.CellFont = grid.Columns[0].Appearance.CellFont;
      row.Cells.Add(cell);

      grid.Rows.Add(row);

      list.Add(new ReportTable(grid, ReportControlInsertType.Page, false));

      return list.ToArray();
    }

    #endregion

    /// <summary>
    /// Releases the unmanaged resources used by the T:System.Windows.Forms.Control and its child controls and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      // The toolbar manager is disposed and set to null, so a second call skips it; the designer's
      // component container is disposed afterwards.
      if (disposing)
      {
        if (this.toolbarsManager != null)
        {
          this.toolbarsManager.Dispose();
          this.toolbarsManager = null;
        }

        if (this.components != null)
        {
          this.components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
  }
}
