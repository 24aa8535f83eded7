/*
 * Shows capital market favorites as a table of instrument groups: one "TOP" group plus one group
 * per offer category, each filtered by its own search query. The group list is built once search
 * parameter metadata is initialized. Parameters turns each group into a search request keyed by
 * the group's Key. LoadData matches each returned result to the group with the same Key and hands
 * the whole list to the panel. Display settings come from the serializable properties at
 * construction and can be changed in a settings dialog. The SerializableProperties getter collects
 * columns, container properties and scroll positions back into the same properties object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTabControl;
using MarketManager.Data.Search.SearchServer;
using MarketManager.Data;
using MarketManager.Core;
using MarketManager.Ui.Look;
using MarketManager.Ui.Scrolling;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Matrix.DynamicDialogs;
using MarketManager.Ui.Quotelist.CapitalMarketFavorites.Look;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Quotelist.Grid;

using Xceed.Grid;
using Xceed.Grid.Editors;
using MarketManager.Data.Metadata;

namespace MarketManager.Ui.Quotelist.CapitalMarketFavorites
{
    public class CapitalMarketFavoritesControl : ScrollableTableControl, ITimeSearchRequestControl, ITitleControl, IReportControl, 
                                            IBookmarkControl, ISerializableControl, IControlType, 
                                            MarketManager.Ui.Tools.IToolEventHandler, IFillDataObjectControl , IEventControl, IDataContextOwner, INotifyDisplay
    {
				
		/// <summary>
		/// The parameterless constructor starts from a fresh default properties object.
		/// </summary>
		public CapitalMarketFavoritesControl()
			: this(new CapitalMarketFavoritesProperties())
		{
		}

        #region Fields

        /// <summary>
        /// Holds one element per favorites group, in display order. Each element's Key is the id
        /// that Parameters sends and that LoadData matches against SearchRequestResult.Id.
        /// </summary>
        private List<CapitalMarketFavoritesElement> favoritesList = new List<CapitalMarketFavoritesElement>();

		/// <summary>
		/// Makes ControlDisplayed restore container properties and scroll positions only once, even
		/// though LoadData calls it after every load.
		/// </summary>
		private bool m_controlDisplayed = false;
		private CapitalMarketFavoritesPanel panel;

        /// <summary>
        /// Stays null until SearchParameterMetadata_Initialized runs, which is why Dispose checks
        /// it for null.
        /// </summary>
        private TimeRequestHelper requestHelper;
		private CapitalMarketFavoritesProperties serializableProperties;
        private ThemeManagerHelper themeManagerHelper = null;
        private ControlEventHelper controlEventHelper;

        private DataContext dataContext;

        #endregion Fields 

        #region Constructors

        public CapitalMarketFavoritesControl(ISerializableProperties serializableProperties)
            : base(true, 0)
        {						
			
			// The argument must be a CapitalMarketFavoritesProperties. For any other type the
			// as-cast yields null, and reading ColumnList two lines below throws.
			this.serializableProperties = serializableProperties as  CapitalMarketFavoritesProperties;
            // The panel gets the same data context as this control, so both work against one
            // context.
            dataContext = MainUi.Instance.DataCore.DataContextManager.GetContext(this);
			panel = new CapitalMarketFavoritesPanel(this.serializableProperties.ColumnList);
            panel.DataContext = this.DataContext;
			panel.AlternateRowsColored = this.serializableProperties.AlternateRowsColored;
			panel.GridVisible = this.serializableProperties.GridVisible;
			panel.RowHeightOptimized = this.serializableProperties.OptimizeRowHeight;

			Controls.Add(panel);
			AddControl(panel);

            // The helper calls ApplyAppearanceChanges back with itself whenever the appearance
            // settings need to be applied.
            themeManagerHelper = new ThemeManagerHelper(ApplyAppearanceChanges, this.serializableProperties);            
            
            // The favorites list and the request helper are built in the callback, not here, so
            // they do not exist until metadata initialization has completed.
            SearchParameterMetadata.Initialize(SearchParameterMetadata_Initialized);
            controlEventHelper = new ControlEventHelper(this);
        }

        /// <summary>
        /// Pushes the content appearance to the panel and to this control, then invalidates so the
        /// new look is painted.
        /// </summary>
        private void ApplyAppearanceChanges(ThemeManagerHelper helper)
        {            
            panel.ContentAppearance = serializableProperties.Appearances.Content;

            AppearanceUtil.ApplyAppearance(this, serializableProperties.Appearances.Content);
            Invalidate();
        }

        void SearchParameterMetadata_Initialized(object sender, EventArgs e)
        {
            // The metadata supplies the list of offer categories; each entry provides a Key and a
            // display Name.
            SearchParameterMetadata Offertenkategorie = new SearchParameterMetadata(MetadataConsumer.DataListColumn, " offertenkategorie", null);

            // The TOP group comes first. Its query selects favorites that are flagged as top
            // products.
            favoritesList.Add(new CapitalMarketFavoritesElement("TOP", AppUtils.Translations["CapitalMarketFavorites.Produktschaufenster"], "kapitalmarktFavorit=='true'&&topProdukt=='true'"));
            // Adds one group per category, excluding top products. For example, key "Renten" gives
            // the query ending in offertenkategorie=='Renten', with "Renten" also as the group
            // Key.
            for (int counter = 0; counter < Offertenkategorie.Count; counter++)
            {
                favoritesList.Add(new CapitalMarketFavoritesElement(Offertenkategorie[counter].Key,
                    Offertenkategorie[counter].Name, "kapitalmarktFavorit=='true'&&topProdukt=='false'&&offertenkategorie=='" + Offertenkategorie[counter].Key + "'"));
            }
            // If the metadata delivers no categories, three fixed groups with translated names are
            // used instead, with the same query shape.
            if (Offertenkategorie.Count == 0)
            {
                favoritesList.Add(new CapitalMarketFavoritesElement("Aktienanleihen", AppUtils.Translations["CapitalMarketFavorites.Aktienanleihen"], "kapitalmarktFavorit=='true'&&topProdukt=='false'&&offertenkategorie=='Aktienanleihen'"));
                favoritesList.Add(new CapitalMarketFavoritesElement("Renten", AppUtils.Translations["CapitalMarketFavorites.Renten"], "kapitalmarktFavorit=='true'&&topProdukt=='false'&&offertenkategorie=='Renten'"));
                favoritesList.Add(new CapitalMarketFavoritesElement("Zertifikate", AppUtils.Translations["CapitalMarketFavorites.Zertifikate"], "kapitalmarktFavorit=='true'&&topProdukt=='false'&&offertenkategorie=='Zertifikate'"));
            }

            // The request helper is created last, once favoritesList already holds every group.
            requestHelper = new TimeRequestHelper(this);
        }

        #endregion Constructors 

        #region Properties

        public string Title
        {
            get { return ""; }
        }        
		
		public IReportObject[] GetReportObjects()
		{
			return panel.GetReportObjects();
		}
		
				
        #endregion Properties 

        #region Methods
		
		/// <summary>
		/// Runs its body only on the first call. It applies the saved container properties and then
		/// the saved scroll positions, in that order.
		/// </summary>
		public void ControlDisplayed()
		{
            if (m_controlDisplayed == false)
			{
                m_controlDisplayed = true;
				if (serializableProperties != null && MainUi.Instance != null)
				{
					MainUi.Instance.SetContainerProperties(this, this.serializableProperties.ControlProperties.ContainerProperties);
				}
				if (m_controlDisplayed == true)
				{
					SuspendLayout();
					try
					{
						//scrollPosition may be lost in setting the properties for the client area of a font based grid
						//set position always after controls visibility changed or layout paint size events
						if ((serializableProperties.ControlProperties.HorizontalScrollPosition > 0) && (ScrollbarHelper.HorizontalScrollBar.Displayed))
							ScrollbarHelper.HorizontalScrollBar.Value = serializableProperties.ControlProperties.HorizontalScrollPosition;
						if ((serializableProperties.ControlProperties.VerticalScrollPosition > 0) && (ScrollbarHelper.VerticalScrollBar.Displayed))
							ScrollbarHelper.VerticalScrollBar.Value = serializableProperties.ControlProperties.VerticalScrollPosition;						
					}
					catch (Exception exc)
					{						
						AppUtils.Logger.Info(exc);
					}
					ResumeLayout();
				}
			}                
		}
        /// <summary>
        /// Raises BeforeDispose, removes the tables, then disposes and nulls each helper and the
        /// panel so a repeated call skips them. AfterDispose is raised only after the base
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            OnBeforeDispose();
            RemoveAllTables();
            if (controlEventHelper != null)
            {
                controlEventHelper.Dispose();
                controlEventHelper = null;
            }
            if (themeManagerHelper != null)
            {
                themeManagerHelper.Dispose();
                themeManagerHelper = null;
            }
            if (requestHelper != null)
            {
                requestHelper.Dispose();
                requestHelper = null;
            }
            if (panel != null)
            {
                panel.Dispose();
                panel = null;
            }
            base.Dispose(disposing);
            OnAfterDispose();
        }
        public DataCore DataCore
        {
            get { return panel.DataCore; }
        }

        /// <summary>
        /// Builds one request per group. The group's Key becomes the request id, the group's Query
        /// is the filter, and every request uses the same fixed remaining arguments, including
        /// "indexPosition". The array is rebuilt on every read.
        /// </summary>
        public SearchRequestDataInfoObject[] Parameters
        {
            get
            {
                List<SearchRequestDataInfoObject> result = new List<SearchRequestDataInfoObject>();

                foreach (CapitalMarketFavoritesElement item in favoritesList)
                {
                    result.Add(new SearchRequestDataInfoObject(item.Key,
                        item.Query, 0, 100, "indexPosition", true, null, false));
                }

                return result.ToArray();                
            }
        }

        /// <summary>
        /// Does nothing once the control is disposed. Each result goes to the first group whose Key
        /// equals its Id, and results with an unknown Id are dropped. Groups without a result keep
        /// their previous Instruments. The panel then gets the whole list, and the first load also
        /// triggers ControlDisplayed.
        /// </summary>
        public void LoadData(SearchRequestResult[] requests)
        {
            if (!IsDisposed)
            {
                foreach (SearchRequestResult result in requests)
                {
                    foreach (CapitalMarketFavoritesElement element in favoritesList)
                    {
                        if (element.Key == result.Id)
                        {
                            element.Instruments = result.Instruments;
                            break;
                        }
                    }
                }

                panel.ProcessInstrumentsReceived(this.favoritesList);
                RefreshScrollbarsAndHeader();
                ControlDisplayed();
            }
        }

        public SearchRequestFinder GetFinderType()
        {
            return SearchRequestFinder.GIS_Finder;
        }
        /// <summary>
        /// Reading this property has side effects. It refreshes ColumnList from the panel, sets
        /// AllowSorting to "false" on every column, and captures the container properties and both
        /// scroll positions. It returns the same instance this control holds.
        /// </summary>
        public CapitalMarketFavoritesProperties SerializableProperties
        {
            get
            {
                serializableProperties.ColumnList = panel.GetSerializedColumns();

                //deactivate sorting saving
                foreach (var prop in serializableProperties.ColumnList)
                {
                    prop.AllowSorting = "false";
                }

				serializableProperties.ControlProperties.ContainerProperties = MainUi.Instance.GetContainerProperties(this);
                
				serializableProperties.ControlProperties.HorizontalScrollPosition = ScrollbarHelper.HorizontalScrollBar.Value;
                serializableProperties.ControlProperties.VerticalScrollPosition = ScrollbarHelper.VerticalScrollBar.Value;

                return serializableProperties;
            }
        }

        ISerializableProperties ISerializableControl.SerializableProperties
        {
            get { return SerializableProperties; }
        }

        public ControlType ControlType
        {
            get { return ControlType.CapitalMarketFavorites; }
        }
		
		/// <summary>
		/// The three checkboxes start from the current properties. Only on OK is each value written
		/// to the properties and applied to the panel; on any other result nothing changes. The
		/// case labels must match the ids given in the array.
		/// </summary>
		private void ShowSettingsDialog()
		{
			DynamicElement[] dynamicElements = new DynamicElement[]
            {
                new DynamicBoolElement("GridVisible", AppUtils.Translations["GRID_VISIBLE"], serializableProperties.GridVisible),                                    
                new DynamicBoolElement("AlternateRowsColored", serializableProperties.AlternateRowsColored),
                new DynamicBoolElement("OptimizeRowHeight", serializableProperties.OptimizeRowHeight),
            };

			if (QuotePanel.ShowConfigurationDialog(dynamicElements, serializableProperties.Appearances.Config) == DialogResult.OK)
			{
				foreach (DynamicElement dynEl in dynamicElements)
				{
					switch (dynEl.Id)
					{
						case "GridVisible":
                            serializableProperties.GridVisible = ((DynamicBoolElement)dynEl).Value;
							panel.GridVisible = serializableProperties.GridVisible;
							break;
                        case "OptimizeRowHeight":
                            serializableProperties.OptimizeRowHeight = ((DynamicBoolElement)dynEl).Value;
                            panel.RowHeightOptimized = serializableProperties.OptimizeRowHeight;
                            break;
						case "AlternateRowsColored":
							serializableProperties.AlternateRowsColored = ((DynamicBoolElement)dynEl).Value;
							panel.AlternateRowsColored = serializableProperties.AlternateRowsColored;
							break;
					}
				}
			}
		}
        #region IToolEventHandler Members

        public void HandleAfterToolCloseup(Infragistics.Win.UltraWinToolbars.ToolDropdownEventArgs e)
        {
            panel.AfterToolCloseup(e);
        }

        public void HandleBeforeToolDropdown(Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs e)
        {
            panel.BeforeToolDropdown(e);
        }

        /// <summary>
        /// The three template tools go to MainUi with an empty DataObject. CONFIGURATION opens the
        /// settings dialog, and every other key is passed to the panel.
        /// </summary>
        public void HandleToolClick(MarketManager.Ui.Tools.ToolbarsHelper.ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "TEMPLATE_DEFINE_AS_DEFAULT":
                    MainUi.Instance.HandleToolClick(this, e, new DataObject());
                    break;
                case "TEMPLATE_APPLY_DEFAULT":
                    MainUi.Instance.HandleToolClick(this, e, new DataObject());
                    break;
                case "TEMPLATE_APPLY_FACTORY_DEFAULT":
                    MainUi.Instance.HandleToolClick(this, e, new DataObject());
                    break;
                case "CONFIGURATION":
                    this.ShowSettingsDialog();
                    break;
                default:
                    panel.ToolClickHandler(e);
                    break;
            }
        }
                    

        public void HandleToolValueChanged(Infragistics.Win.UltraWinToolbars.ToolEventArgs e)
        {
            panel.ToolValueChanged(e);
        }

        #endregion

        #region IFillDataObjectControl Members

        public void FillDataObject(DataObject dataObject)
        {
            panel.FillDataObject(dataObject);
        }

        #endregion

        #region IEventControl Members

        public void HandleMouseDown(object sender, MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Only the right button opens a menu. On a QuotePanel, a column header cell opens the
        /// column menu, and a value cell opens its own menu when one is named for it. Every other
        /// case falls through to the panel's general popup menu.
        /// </summary>
        public void HandleMouseUp(object sender, MouseEventArgs e)
        {
            // check also for quotepage context menu
            if (e.Button == MouseButtons.Right)
            {
                if (sender is QuotePanel)
                {
                    QuoteGrid gridControl = (sender as QuotePanel).GridControl;
                    Xceed.Grid.VisualGridElement cell = gridControl.GetVisualGridElementAtPoint(e.Location);
                    if (cell is ColumnManagerCell)
                    {
                        MainUi.Instance.ShowPopupMenu(this.panel.PopupColumnMenuKey, this);
                        return;
                    }
                    if (cell is ValueCell)
                    {
                        string key = QuotePanel.GetPopupMenuByCell((cell as ValueCell));
                        if (!string.IsNullOrEmpty(key))
                        {                            
                            MainUi.Instance.ShowPopupMenu(key, this);
                            return;
                        }                        
                    }                    
                }
                MainUi.Instance.ShowPopupMenu(this.panel.PopupMenuKey, this);
            }
        }

        public void HandleMouseMove(object sender, MouseEventArgs e)
        {
            
        }

        public void HandleDragEnter(object sender, DragEventArgs e)
        {
            
        }

        public void HandleDragDrop(object sender, DragEventArgs e)
        {
            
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

        #region Destruction
        /// <summary>
        /// destruction event, fired before disposing
        /// </summary>
        public event EventHandler BeforeDispose;
        /// <summary>
        /// destruction event, fired after disposing
        /// </summary>
        public event EventHandler AfterDispose;

        /// <summary>
        /// Raises BeforeDispose with empty event args if any handler is attached; OnAfterDispose
        /// does the same for AfterDispose.
        /// </summary>
        private void OnBeforeDispose()
        {
            if (BeforeDispose != null)
            {
                BeforeDispose(this, EventArgs.Empty);
            }
        }
        private void OnAfterDispose()
        {
            if (AfterDispose != null)
            {
                AfterDispose(this, EventArgs.Empty);
            }
        }
        #endregion
        #region IDataContextOwner Members

        public DataContext DataContext
        {
            get { return dataContext; }
        }

        #endregion
        #region IToolEventHandler Members

        /// <summary>
        /// Both explicit IsDisposed implementations report the Control's own IsDisposed state.
        /// </summary>
        bool MarketManager.Ui.Tools.IToolEventHandler.IsDisposed
        {
            get { return IsDisposed; }
        }

        #endregion
        #region IDataContextOwner Members

        bool IDataContextOwner.IsDisposed
        {
            get { return IsDisposed; }
        }

        #endregion

        /// <summary>
        /// Forwards the display state to the panel.
        /// </summary>
        public void DisplayChanged(bool isDisplayed)
        {
            panel.IsDisplayed = isDisplayed;
        }

        #endregion Methods 
    }
}
