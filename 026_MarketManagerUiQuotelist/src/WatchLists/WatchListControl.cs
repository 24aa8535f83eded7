/*
 * Shows one watch list or chain as rows of a quote grid panel and keeps the grid and that list in
 * step. A list id can come from saved settings, a drop, toolbar text or a composite instrument.
 * Each goes through ChainWatchListId into InitWatchList, which builds a Watchlist or Chain helper.
 * That helper's recap and change events refill the panel through ApplyWatchList, and edits made in
 * the panel go back through UpdateWatchList. The persisted properties object is shared state: it
 * seeds the panel at construction, takes settings and id changes, and gets live layout written
 * into it whenever it is read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using Raldator.Common.Data;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Data;
using MarketManager.Data.Chains;
using MarketManager.Data.Common;
using MarketManager.Data.Fields;
using MarketManager.Ui.Controls;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Matrix.DynamicDialogs;
using MarketManager.Ui.Navigator;
using MarketManager.Ui.Look;
using MarketManager.Ui.Scrolling;
using MarketManager.Ui.Tools;
using MarketManager.Core;
using MarketManager.Ui.Look.Controls;
using Xceed.Grid;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace MarketManager.Ui.Quotelist.WatchLists
{
    using Data = MarketManager.Data; // the sibling namespace Quotelist.Data hides it
  /// <summary>
  /// Summary description for WatchListControl.
  /// </summary>
  public class WatchListControl : ScrollableTableControl, IControlType, IToolEventHandler, ISerializableControl, IBookmarkControl, IDisplayedNotificationControl, IDataContextOwner,
                                  IFillDataObjectControl, IReportControl, IReportOwner, IToolFieldDataCopy, IEventControl, ISetDataObjectControl, ISelectedQuotePanelControl, ICompositeInstrumentControl, INotifyDisplay
  {
    /// <summary>
    /// Persisted settings. Its WatchListId is the one record of which list is shown, and the
    /// SerializableProperties getter writes bounds, scroll positions and columns back into it.
    /// </summary>
    WatchListSerializableProperties serializableProperties;
    WatchListPanel quotePanel;
    ThemeManagerHelper themeManagerHelper = null;
    ControlEventHelper eventHelper;
    readonly ScrollableHelper scrollableHelper = null;
    /// <summary>
    /// Scroll positions read once from the saved settings. InitializeOnDisplayedOnce applies them
    /// after the first ControlDisplayed call, and only when they are greater than zero.
    /// </summary>
    readonly int initialScrollX = 0;
    readonly int initialScrollY = 0;
    /// <summary>
    /// Context taken from the data core for this control and handed to the panel and to each
    /// Watchlist or Chain helper created here.
    /// </summary>
    readonly DataContext dataContext;
    /// <summary>
    /// Fallback heading for ApplyWatchList when no heading is mapped to the first element's
    /// security type.
    /// </summary>
    const string defaultHeadingName = "Aktien";


    public WatchListControl() : this(new WatchListSerializableProperties())
    {
    }

    public WatchListControl(ISerializableProperties serializableProperties)
    {
      InitializeComponent();

      dataContext = MainUi.Instance.DataCore.DataContextManager.GetContext(this);

      eventHelper = new ControlEventHelper(this);
      scrollableHelper = new ScrollableHelper(this);
      // Any other properties type throws ArgumentException. That includes null, because the is
      // test is false for null.
      if (!(serializableProperties is WatchListSerializableProperties))
      {
        throw new ArgumentException("WatchListControl: serializable Properties required.");
      }
      this.serializableProperties = serializableProperties as WatchListSerializableProperties;
      initialScrollX = this.serializableProperties.ControlProperties.HorizontalScrollPosition;
      initialScrollY = this.serializableProperties.ControlProperties.VerticalScrollPosition;

      quotePanel = new WatchListPanel();
      quotePanel.DataContext = dataContext;

      themeManagerHelper = new ThemeManagerHelper(ApplyAppearanceChanges, this.serializableProperties);

      quotePanel.Parent = this;
      scrollableHelper.AddControl(quotePanel);

      // Saved columns are restored only when a non-empty list was persisted. Otherwise
      // ApplyWatchList builds columns from a heading when the first elements arrive.
      if (this.serializableProperties.ColumnList != null && this.serializableProperties.ColumnList.Count > 0)
      {
        quotePanel.CreateColumnsFromList(this.serializableProperties.ColumnList);
      }

      // Manual add, delete and move start enabled. InitWatchList at the end of the constructor
      // sets all three again and turns them off for chains.
      quotePanel.canManualAddRows = true;
      quotePanel.CanManualDeleteRows = true;
      quotePanel.CanMoveRows = true;

      quotePanel.UserDragged += quotePanel_UserDragged;
      quotePanel.SizeChanged += quotePanel_SizeChanged;
      quotePanel.OnInstrumentsChanged += QuotePanel_OnInstrumentsChanged;

      // At this point displayedOnce is still false, so this call does nothing. The setup runs when
      // ControlDisplayed is first called.
      InitializeOnDisplayedOnce();

      quotePanel.GridVisible = this.serializableProperties.GridVisible;
      quotePanel.AlternateRowsColored = this.serializableProperties.AlternateRowsColored;
      quotePanel.RowHeightOptimized = this.serializableProperties.OptimizeRowHeight;
      quotePanel.SortTimerInterval = this.serializableProperties.SortTimerInterval;
      quotePanel.ExportSettings = this.serializableProperties.ExportSettings;

      AppearanceUtil.ApplyAppearance(this, this.serializableProperties.Appearances.Content, true);

      // Passing true means an empty id leaves the panel as built instead of deleting its table.
      InitWatchList(this.serializableProperties.WatchListId, true);
    }

    /// <summary>
    /// With DISPLAY_WATCHLISTS off, every title gets the chain suffix. Otherwise a watch-list id
    /// gets the watch-list suffix and any other id gets the plain control-type title. The helper's
    /// name is used only when it reports IsValid; otherwise a translated unknown text takes its
    /// place.
    /// </summary>
    private void SetWindowTitle()
    {
      if (IsChain(serializableProperties.WatchListId) || !AppUtils.ApplicationSettings.GetBool("DISPLAY_WATCHLISTS", true))
      {
        if (watchlistHelper.IsValid)
        {
          MainUi.Instance.SetWindowTitle(this, watchlistHelper.Name + " (" + AppUtils.Translations["Chain"] + ")");
        }
        else
        {
          MainUi.Instance.SetWindowTitle(this, AppUtils.Translations["Unbekannt"] + " (" + AppUtils.Translations["Chain"] + ")");
        }
      }
      else
      {
        if (IsWatchList(serializableProperties.WatchListId))
        {
          if (watchlistHelper.IsValid)
          {
            MainUi.Instance.SetWindowTitle(this, watchlistHelper.Name + " (" + AppUtils.Translations["WatchList"] + ")");
          }
          else
          {
            MainUi.Instance.SetWindowTitle(this, AppUtils.Translations["Unbekannt"] + " (" + AppUtils.Translations["WatchList"] + ")");
          }
        }
        else
        {
          MainUi.Instance.SetWindowTitle(this, AppUtils.Translations["ControlType.WatchList"]);
        }
      }
    }

    /// <summary>
    /// Rows added, removed or moved in the panel are written back to the list through
    /// UpdateWatchList.
    /// </summary>
    void QuotePanel_OnInstrumentsChanged(object sender, EventArgs e)
    {
      UpdateWatchList();
    }

    /// <summary>
    /// Fills the rows from the helper's full element collection, then sets the title from the
    /// helper's name.
    /// </summary>
    void WatchlistHelper_RecapReceived(object sender, EventArgs e)
    {
      ApplyWatchList(watchlistHelper.Elements);
      SetWindowTitle();
    }

    void WatchlistHelper_NameChanged(object sender, ChangedEventArgs<string> e)
    {
      SetWindowTitle();
    }

    /// <summary>
    /// The event arguments are ignored; the whole element collection is reloaded from the helper.
    /// </summary>
    void WatchlistHelper_ElementsChanged(object sender, ChangedEventArgs<IEnumerable<string>> e)
    {
      ApplyWatchList(watchlistHelper.Elements);
    }

    /// <summary>
    /// The list was deleted: the table is dropped, the helper is released and the stored id is
    /// emptied, so the saved settings no longer refer to it.
    /// </summary>
    void WatchlistHelper_Deleted(object sender, EventArgs e)
    {
      quotePanel.DeleteTable();
      DisposeWatchListHelper();
      serializableProperties.WatchListId = "";
      MainUi.Instance.SetWindowTitle(this, AppUtils.Translations["ControlType.WatchList"]);
    }

    void WatchlistHelper_NameChangeError(object sender, EventArgs e)
    {
      SetWindowTitle();
    }

    /// <summary>
    /// A failed element update resets the rows to the helper's current elements, which replaces the
    /// local edit shown in the grid.
    /// </summary>
    void WatchlistHelper_ElementsChangeError(object sender, EventArgs e)
    {
      ApplyWatchList(watchlistHelper.Elements);
    }

    void quotePanel_UserDragged(object sender, UserDraggedEventArgs eventArgs)
    {
    }

    /// <summary>
    /// A resized panel changes the scrollable extent, so the scrollbars and header are recomputed.
    /// </summary>
    void quotePanel_SizeChanged(object sender, EventArgs e)
    {
      scrollableHelper.RefreshScrollbarsAndHeader();
    }

    /// <summary>
    /// Checks a chain symbol first, then a watch-list symbol, then only the first instrument of a
    /// field list. For example, a field list of X and Y is judged by X alone. Anything else, or an
    /// empty field list, gives false.
    /// </summary>
    public static bool IsWatchListOrChain(DataObject dataObject)
    {
      if (dataObject.ContainsChainSymbol())
      {
        return IsWatchListOrChain((string)dataObject.GetChainSymbol());
      }
      else if (dataObject.ContainsWatchlistSymbol())
      {
        return IsWatchListOrChain((string)dataObject.GetWatchlistSymbol());
      }
      else if (dataObject.ContainsFieldLists())
      {
        FieldLists fieldLists = dataObject.GetFieldLists();
        if (fieldLists.Instruments != null && fieldLists.Instruments.Length > 0)
        {
          return IsWatchListOrChain(fieldLists.Instruments[0]);
        }
      }
      return false;
    }

    public static bool IsWatchListOrChain(string instrument)
    {
      return IsWatchList(instrument) || IsChain(instrument);
    }

    /// <summary>
    /// While DISPLAY_WATCHLISTS is false, no id counts as a watch list, so such ids can only match
    /// as chains or as neither.
    /// </summary>
    public static bool IsWatchList(string instrument)
    {
      if (!AppUtils.ApplicationSettings.GetBool("DISPLAY_WATCHLISTS", true))
      {
        return false;
      }
      return WatchlistUtils.IsWatchlistInstrument(instrument);
    }

    public static bool IsChain(string instrument)
    {
      return ChainUtils.IsChainInstrument(instrument);
    }

    /// <summary>
    /// Releases any current helper, then builds a Watchlist or a Chain depending on the id kind;
    /// watch-list ids are checked first. A non-empty id of neither kind clears the rows. An empty
    /// id deletes the table only when init is false. Whatever branch runs, row editing ends up off
    /// for chains; for example, a chain id sets all three flags to false.
    /// </summary>
    void InitWatchList(string instrument, bool init)
    {
      if (watchlistHelper != null)
      {
        DisposeWatchListHelper();
      }
      if (!string.IsNullOrEmpty(instrument))
      {
        if (IsWatchList(instrument))
        {
          // Assigning through the property hooks the helper's six events. Rows arrive later
          // through RecapReceived, not here.
          WatchlistHelper = new Watchlist(dataContext, instrument);
        }
        else if (IsChain(instrument))
        {
          WatchlistHelper = new Chain(dataContext, instrument);
        }
        else
        {
          quotePanel.ClearRows();
          MainUi.Instance.SetWindowTitle(this, AppUtils.Translations["ControlType.WatchList"]);
        }
      }
      else if (!init)
      {
        quotePanel.DeleteTable();
        MainUi.Instance.SetWindowTitle(this, AppUtils.Translations["ControlType.WatchList"]);
      }

      quotePanel.canManualAddRows = !IsChain(instrument);
      quotePanel.CanManualDeleteRows = !IsChain(instrument);
      quotePanel.CanMoveRows = !IsChain(instrument);
    }

    /// <summary>
    /// Editing needs a live helper that reports CanChange; with no helper this is false.
    /// </summary>
    bool CanChangeList()
    {
      return watchlistHelper != null && watchlistHelper.CanChange;
    }

    /// <summary>
    /// Callback given to ThemeManagerHelper. It applies the content appearance to this control and
    /// to the panel, then repaints.
    /// </summary>
    void ApplyAppearanceChanges(ThemeManagerHelper helper)
    {
      AppearanceUtil.ApplyAppearance(this, serializableProperties.Appearances.Content);
      quotePanel.ContentAppearance = serializableProperties.Appearances.Content;
      Invalidate();
    }

    /// <summary>
    /// Current list source; null when no list or chain id is loaded. Each instance set through
    /// WatchlistHelper gets six handlers, which DisposeWatchListHelper removes again.
    /// </summary>
    ChainBase<string> watchlistHelper = null;

    /// <summary>
    /// Setter only. It releases the previous helper first, so only one helper's events reach this
    /// control. The value must not be null, because its events are subscribed without a check.
    /// </summary>
    ChainBase<string> WatchlistHelper
    {
      set
      {
        DisposeWatchListHelper();
        watchlistHelper = value;
        watchlistHelper.RecapReceived += WatchlistHelper_RecapReceived;
        watchlistHelper.Deleted += WatchlistHelper_Deleted;
        watchlistHelper.ElementsChanged += WatchlistHelper_ElementsChanged;
        watchlistHelper.NameChanged += WatchlistHelper_NameChanged;
        watchlistHelper.ElementsChangeError += WatchlistHelper_ElementsChangeError;
        watchlistHelper.NameChangeError += WatchlistHelper_NameChangeError;
      }
    }

    /// <summary>
    /// The panel's OnInstrumentsChanged handler is detached while rows are rebuilt, so refilling
    /// the grid does not call UpdateWatchList and send the same elements back to the list. It is
    /// reattached at the end even when the collection is null or empty, in which case the panel is
    /// left with no rows.
    /// </summary>
    void ApplyWatchList(ReadOnlyCollection<string> elements)
    {
      quotePanel.OnInstrumentsChanged -= QuotePanel_OnInstrumentsChanged;
      quotePanel.ClearRows();
      if (elements != null && elements.Count > 0)
      {
        // Create columns from current headings manage data if not yet there

        if (quotePanel.GridControl.Columns.Count == 0)
        {
          var firstIsin = elements.First();
          SecType secType = dataContext.GetSecType(firstIsin);
          if (secType == SecType.None)
            secType = SecType.Stock;

          StandardQuoteListHeader headingsManager = new StandardQuoteListHeader();
          headingsManager.LoadMetaData();
          string headingName = headingsManager.GetHeadingNameFromSecType(secType);
          if (string.IsNullOrEmpty(headingName))
          {
            headingName = defaultHeadingName;
            AppUtils.Logger.Info("Exception in ApplyWatchList: Es wurde secType " + secType + " zum Key " + firstIsin + " ermittelt. Kein Wert in XMLPropertieLoader.GetHeadingNameFromSecType!!!");
          }

          quotePanel.CreateColumnsFromHeading(headingName, true, true);
        }

        // All elements go to the panel in one field list, in the helper's order.
        DataObject dataObject = new DataObject();
        dataObject.SetFieldLists(new FieldLists(elements.ToList()));
        quotePanel.AddRowsFromDataObject(dataObject);
      }
      quotePanel.OnInstrumentsChanged += QuotePanel_OnInstrumentsChanged;
    }

    /// <summary>
    /// Creates a new list and makes it the current helper. The index passed is the selected
    /// watch-list index plus two; for example, index 0 gives 2.
    /// </summary>
    void CreateWatchList(List<string> elements, string listName)
    {
      WatchlistHelper = Watchlist.Create(dataContext, elements, listName, MainUi.Instance.GetSelectedWatchlistIndex() + 2);
    }

    /// <summary>
    /// Only changeable lists can be renamed. The new name is sent through SetName, and the title
    /// follows when the helper raises NameChanged or NameChangeError.
    /// </summary>
    void RenameWatchList()
    {
      if (CanChangeList())
      {
        var dialog = new CreateWatchListDialog(false);
        dialog.WatchListName = watchlistHelper.Name;
        if (ThemeDialog.ShowConfigControl(dialog) == DialogResult.OK)
        {
          watchlistHelper.SetName(dialog.WatchListName);
        }
        dialog.Dispose();
        dialog = null;
      }
    }

    /// <summary>
    /// Only Watchlist instances can be deleted, never chains. After the user confirms, the Deleted
    /// event handler clears this control.
    /// </summary>
    void DeleteWatchList()
    {
      if (watchlistHelper is Watchlist)
      {
        if (ThemeMessageBox.ShowQuery(this, AppUtils.Translations["WatchListControl.DELETE_WARNING"]) == DialogResult.Yes)
        {
          Watchlist.Delete(watchlistHelper as Watchlist);
        }
      }
    }

    /// <summary>
    /// Sends the panel's instruments, in the order GetInstrumentsBeforeSort returns, to the helper
    /// as the list's new elements.
    /// </summary>
    void UpdateWatchList()
    {
      if (CanChangeList())
      {
        if (watchlistHelper != null)
        {
          watchlistHelper.SetElements(quotePanel.GetInstrumentsBeforeSort());
        }
        else
        {
          CreateWatchListDialog watchListDlg = new CreateWatchListDialog(false);
          if (ThemeDialog.ShowConfigControl(watchListDlg) == DialogResult.OK)
          {
            CreateWatchList(quotePanel.GetInstrumentsBeforeSort(), watchListDlg.WatchListName);
          }
          watchListDlg.Dispose();
          watchListDlg = null;
        }
      }
    }

    /// <summary>
    /// Collects the panel's non-empty instruments and asks the panel to open a Quote control with
    /// them. For example, instruments A, an empty entry and B give a field list of A and B.
    /// </summary>
    void CreateQuoteList()
    {
      DataObject dataObject = new DataObject();
      FieldLists fieldLists = new FieldLists();

      List<string> instruments = quotePanel.GetInstrumentsBeforeSort();
      foreach (var instrument in instruments)
      {
        if (!string.IsNullOrEmpty(instrument))
        {
          fieldLists.Add(instrument);
        }
      }
      if (fieldLists != null)
      {
        dataObject.SetFieldLists(fieldLists);
      }

      quotePanel.ReplaceQuote(ControlType.Quote, dataObject);
    }

    public void CreateColumnsFromColumnList(List<QuotelistColumnProperty> columns, bool clearColumns)
    {
      quotePanel.CreateColumnsFromColumnList(columns, clearColumns);
    }

    public ControlType ControlType
    {
      get { return ControlType.WatchList; }
    }

    /// <summary>
    /// Menu keys chosen by PopupMenu and HandleMouseUp.
    /// </summary>
    const string popupDefaultMenu = "PM_CHAIN_WATCH_LIST";
    const string popupColumnMenu = "PM_COLUMN_WATCH_LIST";
    const string popupChainMenu = "PM_CHAIN";
    const string popupWatchListMenu = "PM_WATCH_LIST";

    /// <summary>
    /// Follows the same rule as the title: chain ids, or any id while watch lists are off, get the
    /// chain menu; watch-list ids get the watch-list menu; anything else gets the default menu.
    /// </summary>
    string PopupMenu
    {
      get
      {
        if (IsChain(serializableProperties.WatchListId) || !AppUtils.ApplicationSettings.GetBool("DISPLAY_WATCHLISTS", true))
        {
          return popupChainMenu;
        }
        else if (IsWatchList(serializableProperties.WatchListId))
        {
          return popupWatchListMenu;
        }
        else
        {
          return popupDefaultMenu;
        }
      }
    }

    /// <summary>
    /// Handles the tool keys listed here and forwards every other key to the panel. TB_CHAIN text
    /// becomes the new list id, and the list reloads only when that id differs from the current
    /// one.
    /// </summary>
    public void HandleToolClick(ToolbarsHelper.ToolClickEventArgs e)
    {
      switch (e.Tool.Key)
      {
        case "CONFIGURATION":
          ShowSettingsDialog();
          break;
        case "CREATE_QUOTE_LIST":
          CreateQuoteList();
          break;
        case "RENAME_WATCH_LIST":
          RenameWatchList();
          break;
        case "DELETE_WATCH_LIST":
          DeleteWatchList();
          break;
        case "TB_CHAIN":
          TextBoxTool textBoxTool = e.Tool as TextBoxTool;
          ChainWatchListId = textBoxTool.Text;
          break;
        default:
          quotePanel.ToolClickHandler(e);
          break;
      }
    }

    /// <summary>
    /// The panel adjusts the menu first. Then rename and delete are shown only for changeable
    /// lists, quote-list creation only when the grid has header rows, and the TB_CHAIN text box is
    /// filled with the current id.
    /// </summary>
    public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
    {
      quotePanel.BeforeToolDropdown(e);
      if (e.Tool is PopupMenuTool)
      {
        ToolbarsHelper.SetVisibleInstanceProps(e.Tool as PopupMenuTool, "RENAME_WATCH_LIST", CanChangeList());
        ToolbarsHelper.SetVisibleInstanceProps(e.Tool as PopupMenuTool, "DELETE_WATCH_LIST", CanChangeList());
        ToolbarsHelper.SetVisibleInstanceProps(e.Tool as PopupMenuTool, "CREATE_QUOTE_LIST", quotePanel.GridControl.HeaderRows.Count > 0);
        ToolBase chainTool = ToolbarsHelper.GetToolInMenu(e.Tool as PopupMenuTool, "TB_CHAIN");
        if (chainTool != null)
        {
          var textBoxTool = chainTool as TextBoxTool;
          textBoxTool.Text = serializableProperties.WatchListId;
        }
      }
    }
    public void HandleAfterToolCloseup(ToolDropdownEventArgs e)
    {
      quotePanel.AfterToolCloseup(e);
    }

    public void HandleToolValueChanged(ToolEventArgs e)
    {
      quotePanel.ToolValueChanged(e);
    }

    #region ISerializableControl Member

    ISerializableProperties ISerializableControl.SerializableProperties
    {
      get { return SerializableProperties; }
    }

    /// <summary>
    /// Each read copies bounds, scroll positions, columns, export settings and container properties
    /// into the object before returning it. A failure is logged, and the object is returned with
    /// whatever was updated before it.
    /// </summary>
    public WatchListSerializableProperties SerializableProperties
    {
      get
      {
        try
        {
          serializableProperties.ControlProperties.Bounds = Bounds;
          serializableProperties.ControlProperties.HorizontalScrollPosition = scrollableHelper.ScrollbarHelper.HorizontalScrollBar.Value;
          serializableProperties.ControlProperties.VerticalScrollPosition = scrollableHelper.ScrollbarHelper.VerticalScrollBar.Value;
          serializableProperties.ColumnList = quotePanel.GetSerializedColumns();
          serializableProperties.ExportSettings = this.quotePanel.ExportSettings;
          if (MainUi.Instance != null)
          {
            serializableProperties.ControlProperties.ContainerProperties = MainUi.Instance.GetContainerProperties(this);
          }
        }
        catch (Exception ex)
        {
          AppUtils.Logger.Info(string.Format("{0}:: Fehler beim Anfordern der SerializableProperties::" + ex.ToString(), GetType().FullName));
        }
        return serializableProperties;
      }
    }

    #endregion

    #region IBookmarkControl Members

    /// <summary>
    /// isInitializedOnce guards the one-time display setup; displayedOnce becomes true on the first
    /// ControlDisplayed call.
    /// </summary>
    bool isInitializedOnce = false;
    bool displayedOnce = false;
    System.ComponentModel.IContainer components = null;

    public void ControlDisplayed()
    {
      displayedOnce = true;
      InitializeOnDisplayedOnce();
    }

    /// <summary>
    /// Runs at most once and only after the first display. It restores container properties, then
    /// the saved scroll positions inside a suspended layout. Zero positions are skipped, and scroll
    /// errors are logged and ignored.
    /// </summary>
    void InitializeOnDisplayedOnce()
    {
      if (!isInitializedOnce && displayedOnce)
      {
        isInitializedOnce = true;
        if (MainUi.Instance != null)
        {
          MainUi.Instance.SetContainerProperties(this, serializableProperties.ControlProperties.ContainerProperties);
        }

        this.SuspendLayout();
        try
        {
          if (initialScrollX > 0)
          {
            scrollableHelper.ScrollbarHelper.HorizontalScrollBar.Value = initialScrollX;
          }
          if (initialScrollY > 0)
          {
            scrollableHelper.ScrollbarHelper.VerticalScrollBar.Value = initialScrollY;
          }
        }
        catch (Exception ex)
        {
          AppUtils.Logger.Info("QuoteIndexControl: Fehler beim Setzen der ScrollbarPositionen: " + ex.ToString());
        }
        this.ResumeLayout();
      }
    }

    #endregion

    #region IFillDataObjectControl Members

    /// <summary>
    /// When rows are selected, the data come from the panel's selection. Otherwise the whole list
    /// is described: its chain or watch-list symbol when the id is one (chain checked first), plus
    /// all of the panel's fields.
    /// </summary>
    void IFillDataObjectControl.FillDataObject(DataObject dataObject)
    {
      if (quotePanel != null && quotePanel.GridControl.SelectedRows.Count > 0)
      {
        quotePanel.FillDataObject(dataObject);
      }
      else
      {
        if (!string.IsNullOrEmpty(serializableProperties.WatchListId))
        {
          if (IsChain(serializableProperties.WatchListId))
          {
            dataObject.SetChainSymbol(new ChainSymbol(serializableProperties.WatchListId));
          }
          else if (IsWatchList(serializableProperties.WatchListId))
          {
            dataObject.SetWatchlistSymbol(new WatchlistSymbol(serializableProperties.WatchListId));
          }
        }

        dataObject.SetFieldLists(quotePanel.GetAllFields());
      }
    }

    #endregion

    public IReportObject[] GetReportObjects()
    {
      return quotePanel.GetReportObjects();
    }

    /// <summary>
    /// Fixed report layout: no fit to width, landscape, A4 paper.
    /// </summary>
    public bool FitX
    {
      get { return false; }
    }

    public bool Landscape
    {
      get { return true; }
    }

    public PaperKind ReportPaperKind
    {
      get { return PaperKind.A4; }
    }

    public Field GetFieldData()
    {
      return quotePanel.GetFieldData();
    }

    /// <summary>
    /// Both explicit IsDisposed members report the base control's state.
    /// </summary>
    bool IDataContextOwner.IsDisposed
    {
      get { return base.IsDisposed; }
    }

    bool IToolEventHandler.IsDisposed
    {
      get { return base.IsDisposed; }
    }

    #region IMouseHandler Members

    /// <summary>
    /// Where the mouse was pressed; Point.Empty means no drag is pending.
    /// </summary>
    Point mouseLocation = Point.Empty;

    public void HandleMouseDown(object sender, MouseEventArgs e)
    {
      mouseLocation = e.Location;
    }

    /// <summary>
    /// The right-click menu is chosen from the cell under the cursor. A column header gets the
    /// column menu, a value cell with its own menu gets that menu, and everything else gets
    /// PopupMenu.
    /// </summary>
    public void HandleMouseUp(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Right)
      {
        if (sender is QuotePanel)
        {
          var quoteGrid = (sender as QuotePanel).GridControl;
          VisualGridElement visualGridElement = quoteGrid.GetVisualGridElementAtPoint(e.Location);
          if (visualGridElement is ColumnManagerCell)
          {
            MainUi.Instance.ShowPopupMenu(popupColumnMenu, this);
            return;
          }
          else if (visualGridElement is ValueCell)
          {
            string popupmenu = QuotePanel.GetPopupMenuByCell(visualGridElement as ValueCell);
            if (!string.IsNullOrEmpty(popupmenu))
            {
              MainUi.Instance.ShowPopupMenu(popupmenu, this);
              return;
            }
          }
        }
        MainUi.Instance.ShowPopupMenu(PopupMenu, this);
      }
    }

    /// <summary>
    /// A drag starts once the mouse moves more than 3 pixels on either axis from the press point.
    /// For example, a press at (10,10) and a move to (14,10) starts one. Resetting to Empty makes
    /// one press start at most one drag.
    /// </summary>
    public void HandleMouseMove(object sender, MouseEventArgs e)
    {
      if (mouseLocation != Point.Empty && (Math.Abs(e.Y - mouseLocation.Y) > 3 || Math.Abs(e.X - mouseLocation.X) > 3))
      {
        DataObject dataObject = new DataObject();
        ((IFillDataObjectControl)this).FillDataObject(dataObject);
        DoDragDrop(dataObject, DragDropEffects.Copy);
        mouseLocation = Point.Empty;
      }
    }

    public void HandleDragEnter(object sender, DragEventArgs e)
    {
      e.Effect = CheckDragEnter(e.Data as DataObject);
    }

    /// <summary>
    /// Data that are not a DataObject yield None. Chain and watch-list symbols are always accepted.
    /// Rows dragged from this grid are accepted only while rows can be moved. Other field lists are
    /// accepted when at least one instrument is new and either no list is loaded, the list can
    /// change, or the first new instrument is itself a watch list or chain.
    /// </summary>
    DragDropEffects CheckDragEnter(DataObject dataObject)
    {
      if (dataObject == null)
        return DragDropEffects.None;

      if (dataObject.ContainsChainSymbol() || dataObject.ContainsWatchlistSymbol())
      {
        return DragDropEffects.Copy;
      }
      else if (dataObject.ContainsFieldLists())
      {
        if (quotePanel.DragDropFromOwnGrid(dataObject))
        {
          if (quotePanel.CanMoveRows)
          {
            return DragDropEffects.Copy;
          }
          else
          {
            return DragDropEffects.None;
          }
        }

        FieldLists fieldLists = GetFiedlListsWithoutDoubleInstruments(dataObject);
        if (fieldLists.Instruments.Length > 0
            && ((watchlistHelper == null || CanChangeList())
                || IsWatchListOrChain(fieldLists.Instruments[0])))
        {
          return DragDropEffects.Copy;
        }
      }
      return DragDropEffects.None;
    }

    /// <summary>
    /// With a list loaded, it walks the incoming instruments from last to first and adds each one
    /// not already in the list. Without a list, the incoming field list is returned as it is.
    /// </summary>
    public FieldLists GetFiedlListsWithoutDoubleInstruments(DataObject dataObject)
    {
      FieldLists fieldLists = dataObject.GetFieldLists();
      if (watchlistHelper != null)
      {
        FieldLists newFieldLists = new FieldLists();
        for (int i = fieldLists.Instruments.Length - 1; i >= 0; i--)
        {
          if (!HasInstrument(fieldLists.Instruments[i]))
          {
            newFieldLists.Add(fieldLists.Instruments[i]);
          }
        }
        return newFieldLists;
      }
      else
      {
        return fieldLists;
      }
    }

    /// <summary>
    /// False when there is no helper or it holds no elements; otherwise an exact string match
    /// against the elements.
    /// </summary>
    public bool HasInstrument(string instrument)
    {
      if (watchlistHelper == null || watchlistHelper.Elements == null || watchlistHelper.Elements.Count == 0)
        return false;
      return watchlistHelper.Elements.Contains(instrument);
    }

    /// <summary>
    /// The panel handles the whole drop.
    /// </summary>
    public void HandleDragDrop(object sender, DragEventArgs e)
    {
      quotePanel.HandleDragDrop(e);
    }

    public void HandleDoubleClick(object sender, EventArgs e)
    {
    }

    public void HandleOpenContextMenu(object sender)
    {
    }
    public void HandleKeyUp(object sender, KeyEventArgs e)
    {
    }

    #endregion

    /// <summary>
    /// Raised at the start of Dispose, before anything is released; AfterDispose is raised after
    /// the base dispose.
    /// </summary>
    public event EventHandler BeforeDispose;
    void OnBeforeDispose()
    {
      if (BeforeDispose != null)
      {
        BeforeDispose(this, EventArgs.Empty);
      }
    }

    public event EventHandler AfterDispose;
    void OnAfterDispose()
    {
      if (AfterDispose != null)
      {
        AfterDispose(this, EventArgs.Empty);
      }
    }
    public DataContext DataContext
    {
      get { return dataContext; }
    }

    public object SelectedQuotePanel
    {
      get { return quotePanel; }
    }
    #region ICompositeInstrumentControl Members

    /// <summary>
    /// Setting the composite instrument also switches the shown list through ChainWatchListId. The
    /// enabled flag is only stored.
    /// </summary>
    string compositeInstrument = "";
    bool compositeInstrumentEnabled = false;

    public string CompositeInstrument
    {
      get
      {
        return compositeInstrument;
      }
      set
      {
        compositeInstrument = value;
        ChainWatchListId = value;
      }
    }

    public bool CompositeInstrumentEnabled
    {
      get
      {
        return compositeInstrumentEnabled;
      }
      set
      {
        compositeInstrumentEnabled = value;
      }
    }

    #endregion
    /// <summary>
    /// Order: BeforeDispose, theme helper, scroll events and helper, list helper, panel, designer
    /// components, base class, then AfterDispose.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      OnBeforeDispose();
      if (themeManagerHelper != null)
      {
        themeManagerHelper.Dispose();
        themeManagerHelper = null;
      }
      RemoveScrollableEvents();
      // The window's own scroll helper goes too, as the quote index's does: its scroll timer
      // moved the disposed panel.
      scrollableHelper.Dispose();
      // The list helper goes before the panel, so its events can no longer refill rows of a
      // disposed panel.
      DisposeWatchListHelper();
      DisposeQuotePanel(quotePanel);

      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
      OnAfterDispose();
    }

    /// <summary>
    /// Detaches the three handlers attached in the constructor, takes the panel out of Controls and
    /// disposes it.
    /// </summary>
    private void DisposeQuotePanel(QuotePanel quotePanel)
    {
      if (quotePanel != null)
      {
        this.quotePanel.OnInstrumentsChanged -= QuotePanel_OnInstrumentsChanged;
        quotePanel.UserDragged -= quotePanel_UserDragged;
        quotePanel.SizeChanged -= quotePanel_SizeChanged;
        Controls.Remove(quotePanel);
        quotePanel.Dispose();
        quotePanel = null;
      }
    }

    /// <summary>
    /// Removes exactly the six handlers the setter added, disposes the helper and clears the field,
    /// so later calls do nothing.
    /// </summary>
    private void DisposeWatchListHelper()
    {
      if (watchlistHelper != null)
      {
        watchlistHelper.RecapReceived -= WatchlistHelper_RecapReceived;
        watchlistHelper.Deleted -= WatchlistHelper_Deleted;
        watchlistHelper.ElementsChanged -= WatchlistHelper_ElementsChanged;
        watchlistHelper.NameChanged -= WatchlistHelper_NameChanged;
        watchlistHelper.ElementsChangeError -= WatchlistHelper_ElementsChangeError;
        watchlistHelper.NameChangeError -= WatchlistHelper_NameChangeError;
        watchlistHelper.Dispose();
        watchlistHelper = null;
      }
    }

    #region ISetDataObjectControl Members
    /// <summary>
    /// Checks run in this order: chain or watch-list symbols switch the list, toolbar input is
    /// refused, then field lists, then plain text taken as an id. A field list whose first
    /// instrument is a list or chain switches to it. Otherwise, for users without IsDZUser and with
    /// no list loaded, the user names a new watch list built from all instruments, and the control
    /// switches to it if an id comes back. This returns true even when the dialog is cancelled. A
    /// field list dropped while a list is loaded returns false.
    /// </summary>
    public bool SetDataObject(DataObject dataObject)
    {
      if (dataObject.ContainsChainSymbol())
      {
        ChainWatchListId = (string)dataObject.GetChainSymbol();
        return true;
      }
      else if (dataObject.ContainsWatchlistSymbol())
      {
        ChainWatchListId = (string)dataObject.GetWatchlistSymbol();
        return true;
      }
      else if (dataObject.ContainsInputFromToolbar() && dataObject.GetInputFromToolbar().InputIsFromToolbar)
      {
        return false;
      }
      else if (dataObject.ContainsFieldLists())
      {
        FieldLists fieldLists = dataObject.GetFieldLists();
        if (fieldLists.Instruments != null && fieldLists.Instruments.Length > 0)
        {
          if (IsWatchListOrChain(fieldLists.Instruments[0]))
          {
            ChainWatchListId = fieldLists.Instruments[0];
            return true;
          }
          else if (!Data.DataCore.Permissions.IsDZUser)
          {
            if (watchlistHelper == null)
            {
              var dialog = new CreateWatchListDialog(false);
              if (ThemeDialog.ShowConfigControl(dialog) == DialogResult.OK)
              {
                string createdWatchlist = Watchlist.Create(DataContext.DataCore, fieldLists.Instruments, dialog.WatchListName, MainUi.Instance.GetSelectedWatchlistIndex() + 2);
                if (!string.IsNullOrEmpty(createdWatchlist))
                {
                  ChainWatchListId = createdWatchlist;
                }
              }
              dialog.Dispose();
              dialog = null;
              return true;
            }
          }
        }
      }
      else if (dataObject.GetDataPresent(typeof(string)))
      {
        string text = (string)dataObject.GetData(typeof(string));
        if (!string.IsNullOrEmpty(text))
        {
          ChainWatchListId = text;
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// The explicit interface member drops the result.
    /// </summary>
    void ISetDataObjectControl.SetDataObject(DataObject dataObject)
    {
      SetDataObject(dataObject);
    }
    #endregion

    /// <summary>
    /// Acts only on a real change: it stores the id and reinitializes with init false, so an empty
    /// id deletes the table. The same id again is ignored and the list is not reloaded.
    /// </summary>
    string ChainWatchListId
    {
      set
      {
        if (serializableProperties.WatchListId != value)
        {
          serializableProperties.WatchListId = value;
          InitWatchList(serializableProperties.WatchListId, false);
        }
      }
    }

    #region Settings Dialog

    /// <summary>
    /// Shows four settings. On OK, each value is stored in the properties and applied to the panel
    /// at once; on cancel nothing changes.
    /// </summary>
    private void ShowSettingsDialog()
    {
      var dialogArgs = new DynamicElement[] 
      {
        new DynamicBoolElement("GridVisible", AppUtils.Translations["GRID_VISIBLE"], serializableProperties.GridVisible),
        new DynamicBoolElement("AlternateRowsColored", serializableProperties.AlternateRowsColored),
        new DynamicBoolElement("OptimizeRowHeight", serializableProperties.OptimizeRowHeight),
        new DynamicIntegerElement("SortTimerInterval", AppUtils.Translations["SORT_TIMER_INTERVALL"], serializableProperties.SortTimerInterval, 5, 60)
      };

      if (QuotePanel.ShowConfigurationDialog(dialogArgs, serializableProperties.Appearances.Config) == DialogResult.OK)
      {
        foreach (var element in dialogArgs)
        {
          switch (element.Id)
          {
            case "GridVisible":
              serializableProperties.GridVisible = ((DynamicBoolElement)element).Value;
              quotePanel.GridVisible = serializableProperties.GridVisible;
              break;
            case "OptimizeRowHeight":
              serializableProperties.OptimizeRowHeight = ((DynamicBoolElement)element).Value;
              quotePanel.RowHeightOptimized = serializableProperties.OptimizeRowHeight;
              break;
            case "AlternateRowsColored":
              serializableProperties.AlternateRowsColored = ((DynamicBoolElement)element).Value;
              quotePanel.AlternateRowsColored = serializableProperties.AlternateRowsColored;
              break;
            case "SortTimerInterval":
              serializableProperties.SortTimerInterval = ((DynamicIntegerElement)element).Value;
              quotePanel.SortTimerInterval = serializableProperties.SortTimerInterval;
              break;
          }
        }
      }
    }
    #endregion

    /// <summary>
    /// Passes the display state on to the panel.
    /// </summary>
    public void DisplayChanged(bool isDisplayed)
    {
      quotePanel.IsDisplayed = isDisplayed;
    }

    #region Component Designer generated code

    /// <summary>
    /// Creates the designer container, which Dispose releases when disposing, and sets font-based
    /// scaling.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.AutoScaleMode = AutoScaleMode.Font;
    }
    #endregion
  }
}
