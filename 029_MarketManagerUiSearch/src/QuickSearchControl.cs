/*
 * Provides a quick instrument search panel: a text box with autocomplete and a search button, with
 * a SearchEngine-driven result panel below it. Typed text runs a full-text search through the
 * engine, which reads the query back through GetRequestQuery. Picking an autocomplete item, or
 * receiving a SearchInstrumentObject, switches to arbitrage mode. That mode sends one XML
 * interface request with an arbitrage block and a chains block for the instrument's ISIN, and the
 * success callback fills the engine's result cache and grid. The fields searchMode,
 * arbitrageSearchObject and properties are shared by every path, and SerializableProperties
 * snapshots them so that ApplyProperties can rerun the last search when the control is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Wrapper;
using MarketManager.Ui.Tools;
using Infragistics.Win;
using MarketManager.Ui.DataObjects;
using MarketManager.Ui.Search.SearchResult;
using MarketManager.Data.Search.SearchServer;
using System.Xml.XPath;
using MarketManager.Ui.Serialization;
using MarketManager.Data.Search;
using MarketManager.Ui.SearchResultGrid;
using MarketManager.Ui.Reporting;
using Xceed.Grid;
using MarketManager.Core;
using MarketManager.Data.Web.XmlInterface;
using Raldator.Util;
using MarketManager.Data.Web;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using static MarketManager.Ui.Tools.ToolbarsHelper;
using Infragistics.Win.UltraWinToolbars;
using Raldator.Gdi;
using MarketManager.Data;


namespace MarketManager.Ui.Search
{
	public class QuickSearchControl : UserControl, Ui.Look.Controls.IConfigDialogControl, IBookmarkControl, ISetDataObjectControl, ISerializableControl, IControlType, IReportControl, IReportOwner, ITranslation, IConnectableControl, IToolEventHandler, IOpenSizeControl, Ui.Look.Controls.IThemeMyself, IDataContextOwner
	{
		#region member variables

		/// <summary>
		/// Taken from AutoCompleteControl.Instance in Initialize and registered on the search text
		/// editor; item selections come back through autocomplete_ItemClicked.
		/// </summary>
		private AutoCompleteControl autocomplete;
		private static List<string> searchHistoryCache = new List<string>();
		/// <summary>
		/// Created in Initialize before AddComponents, which attaches the result panel to it; owns
		/// the result panel and the searchResultCache that the arbitrage callbacks write to.
		/// </summary>
		private SearchEngine searchEngine = null;
		/// <summary>
		/// Selects the branch in PerformSearch and also changes the SearchString setter: while this
		/// is ArbitrageSearch, any assigned text is discarded and the box is cleared.
		/// </summary>
		private QuickSearchMode searchMode = QuickSearchMode.FullTextSearch;
		/// <summary>
		/// Instrument whose Isin (or, failing that, Name) drives the arbitrage search;
		/// ApplyProperties replaces it with the stored object, which is null unless the saved mode
		/// was ArbitrageSearch.
		/// </summary>
		private SearchInstrumentObject arbitrageSearchObject = new SearchInstrumentObject();
		/// <summary>
		/// Persisted state: read once by ApplyProperties during Initialize and rewritten from the
		/// live controls on every read of SerializableProperties.
		/// </summary>
		private QuickSearchSerializableProperties properties = null;
		/// <summary>
		/// Copied to the result panel in AddComponents, so the embedded constructor must set it to
		/// false before calling Initialize.
		/// </summary>
		private bool showContextMenu = true;
		private DataContext dataContext = null;
		/// <summary>
		/// Holds chain results written into the field cache; removed from the cache before each new
		/// arbitrage result is stored and again in Dispose.
		/// </summary>
		private Data.Fields.FieldManager fieldManager = null;
		/// <summary>
		/// Only set by the properties constructor; the embedded constructor applies the dialog
		/// appearance once instead of tracking theme changes.
		/// </summary>
		private ThemeManagerHelper themeManagerHelper;

		#endregion
		#region declarations

		private Panel panel1;
		private MarketManager.Ui.Look.Controls.ThemeGroupBox groupBoxHeader;
		private Infragistics.Win.Misc.UltraButton butSearch;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor ultraTextEditorSearchString;
		private Panel panel2;
		private System.ComponentModel.IContainer components = null;
		private Panel panelFillUp;
		private MarketManager.Ui.Look.Controls.ThemeGroupBox ultraGroupBoxResult;
		private MarketManager.Ui.Scrolling.ScrollableUltraPanel ultraGroupBoxPanelResult;
		private Infragistics.Win.Misc.UltraLabel ultraLabelIsinWknName;

		#endregion

		#region constructor

		public QuickSearchControl()
			: this(new QuickSearchSerializableProperties())
		{
		}

		/// <summary>
		/// The data context is fetched before Initialize because AddComponents passes it to the new
		/// SearchResultPanel. Any other properties type, including null, raises ArgumentException
		/// before any control is built.
		/// </summary>
		public QuickSearchControl(ISerializableProperties properties)
		{
			this.dataContext = MainUi.Instance.DataCore.DataContextManager.GetContext(this);

			if (!(properties is QuickSearchSerializableProperties))
			{
				throw new ArgumentException("Quicksearch serializable properties required");
			}

			this.properties = properties as QuickSearchSerializableProperties;

			Initialize();
			// Created after Initialize because its callback, ApplyAppearanceChanges, uses
			// searchEngine.ResultPanel; reading SerializableProperties here also copies the
			// current box text and mode into properties.
			themeManagerHelper = new ThemeManagerHelper(ApplyAppearanceChanges, SerializableProperties);
		}

		/// <summary>
		/// Embedded variant: the search string is stored before Initialize, so ApplyProperties
		/// starts a full-text search immediately when it is non-empty, and this runs before Parent
		/// is assigned below.
		/// </summary>
		public QuickSearchControl(string searchString, Control parent, DataContext dataContext)
		{
			this.dataContext = dataContext;
			this.properties = new QuickSearchSerializableProperties();
			this.properties.SearchString = searchString;
			this.showContextMenu = false;

			Initialize();

			this.Parent = parent;
			this.searchEngine.ShowFullQuoteByDoubleClick = false;
			this.searchEngine.ResultPanel.ContentAppearance = Ui.Look.Controls.ThemeDialog.ContentAppearance;
			ApplyAppearance(Ui.Look.Controls.ThemeDialog.ConfigAppearance);
		}

		/// <summary>
		/// Theme callback; it reads appearances through SerializableProperties, so each theme
		/// change also refreshes the stored search state.
		/// </summary>
		private void ApplyAppearanceChanges(ThemeManagerHelper helper)
		{
			this.searchEngine.ResultPanel.ContentAppearance = SerializableProperties.Appearances.Content;
			ApplyAppearance(SerializableProperties.Appearances.Config);
		}

		/// <summary>
		/// Applies the same config appearance to the control and to each of its themed children,
		/// passing false as the third argument every time.
		/// </summary>
		private void ApplyAppearance(Ui.Look.IConfigAppearance configAppearance)
		{
			Ui.Look.AppearanceUtil.ApplyAppearance(this, configAppearance, false);
			Ui.Look.AppearanceUtil.ApplyAppearance(panel1, configAppearance, false);
			Ui.Look.AppearanceUtil.ApplyAppearance(panel2, configAppearance, false);
			Ui.Look.AppearanceUtil.ApplyAppearance(ultraGroupBoxResult, configAppearance, false);
			Ui.Look.AppearanceUtil.ApplyAppearance(groupBoxHeader, configAppearance, false);
			Ui.Look.AppearanceUtil.ApplyAppearance(ultraTextEditorSearchString, configAppearance, false);
			Ui.Look.AppearanceUtil.ApplyAppearance(ultraLabelIsinWknName, configAppearance, false);
			Ui.Look.AppearanceUtil.ApplyAppearance(butSearch, configAppearance, false);
		}

		/// <summary>
		/// Runs last in Initialize, after ApplyProperties; key and mouse selection both route to
		/// the same handler.
		/// </summary>
		private void AddAutoComplete()
		{
			autocomplete.BringToFront();
			autocomplete.Register(ultraTextEditorSearchString);
			autocomplete.ItemKeyPressed += new AutoCompleteControl.ItemClickedHandler(autocomplete_ItemClicked);
			autocomplete.ItemMouseClicked += new AutoCompleteControl.ItemClickedHandler(autocomplete_ItemClicked);
		}

		/// <summary>
		/// Reacts only when the sender has the same hash code as the text editor and is visible.
		/// KeyDown and TextChanged are detached during the update and reattached afterwards, so the
		/// programmatic text change does not recompute the button state or trigger Enter handling.
		/// With the mode already set to ArbitrageSearch, a string path through SetDataObject clears
		/// the box via the SearchString setter; for a non-empty name, PerformSearch then takes the
		/// arbitrage branch with eventArgs.
		/// </summary>
		void autocomplete_ItemClicked(object sender, SearchInstrumentObject eventArgs)
		{
			if (sender != null && sender.GetHashCode().Equals(this.ultraTextEditorSearchString.GetHashCode()) && (sender as Control).Visible)
			{
				this.ultraTextEditorSearchString.KeyDown -= new KeyEventHandler(txtSearchstring_KeyDown);
				this.ultraTextEditorSearchString.TextChanged -= new EventHandler(textBox_TextChanged);

				QuickSearchDataObject dataObject = new QuickSearchDataObject(eventArgs);
				searchMode = QuickSearchMode.ArbitrageSearch;
				dataObject.SetData(eventArgs.Name);
				this.arbitrageSearchObject = eventArgs;
				this.SetDataObject(dataObject);

				this.ultraTextEditorSearchString.TextChanged += new EventHandler(textBox_TextChanged);
				this.ultraTextEditorSearchString.KeyDown += new KeyEventHandler(txtSearchstring_KeyDown);
			}
		}

		/// <summary>
		/// Builds a detail-search description holding one sub-property set, with a single
		/// "searchstring" full-text term equal to the current box text. Any exception is logged and
		/// null is returned instead, which HandleToolClick passes on unchanged.
		/// </summary>
		public DataObject GetDataObject()
		{
			DetailSearchDataObject dataObject = new DetailSearchDataObject();
			MarketManager.Ui.Serialization.SearchProperties properties = new MarketManager.Ui.Serialization.SearchProperties();
			MarketManager.Ui.Serialization.SearchSubProperties searchSubProperties = new MarketManager.Ui.Serialization.SearchSubProperties();
			properties.SearchSubProperties.Add(searchSubProperties);

			try
			{
				properties.SelectedSearchControlType = ControlType.DetailSearch_Neu_IntelligenteSuche;
				searchSubProperties.ControlType = ControlType.DetailSearch_Neu_IntelligenteSuche;
				SearchTermList searchTerms = new SearchTermList();

				searchTerms.Add("searchstring", Operator.FullTextCompare, this.ultraTextEditorSearchString.Text);

				searchSubProperties.SearchTerms.Add(searchTerms);
				dataObject.SetSearchProperties(properties);
			}
			catch (Exception ex)
			{
				AppUtils.Logger.Info("QuickSearchControl: Fehler beim Lesen von GetDataObject." + Environment.NewLine + ex.ToString());
				dataObject = null;
			}

			return dataObject;
		}

		/// <summary>
		/// The getter reads the box directly rather than properties. Callers that want text kept
		/// must leave arbitrage mode first, as PerformArbitrageSearch does before assigning the
		/// name.
		/// </summary>
		private string SearchString
		{
			get
			{
				return this.ultraTextEditorSearchString.Text;
			}
			set
			{
				if (this.searchMode != QuickSearchMode.ArbitrageSearch)
				{
					this.ultraTextEditorSearchString.Text = value;
					this.properties.SearchString = value;
				}
				else
				{
					this.ultraTextEditorSearchString.Text = string.Empty;
					this.properties.SearchString = string.Empty;
				}
			}
		}

		public SearchResultPanel ResultPanel
		{
			get { return this.searchEngine.ResultPanel; }
		}

		public string SelectedInstrument
		{
			get { return this.ResultPanel.SearchResultcontrol.SelectedInstrument; }
		}

		/// <summary>
		/// Only hides tabs and never shows them again. For each type flag missing from value, the
		/// tab keyed by its translated caption plus a newline and the literal text "({0})" is
		/// hidden if it exists. Example: value = STK | BND hides every listed tab except the two
		/// matching those flags, which stay as they were. Nothing happens when CommonSearchTab is
		/// null.
		/// </summary>
		public InstrumentTypeEnum InstrumentType
		{
			set
			{
				Infragistics.Win.UltraWinTabControl.UltraTabControl resultTab = this.ResultPanel.CommonSearchTab;

				if (resultTab != null)
				{
					if ((value & InstrumentTypeEnum.STK) != InstrumentTypeEnum.STK)
					{
						string tabAktien = AppUtils.Translations["RTS.SEARCHRESULT_Aktien"] + "\n({0})";
						if (resultTab.Tabs.Exists(tabAktien))
							resultTab.Tabs[tabAktien].Visible = false;
					}

					if ((value & InstrumentTypeEnum.BND) != InstrumentTypeEnum.BND)
					{
						string tabAnleihen = AppUtils.Translations["RTS.SEARCHRESULT_Anleihen"] + "\n({0})";
						if (resultTab.Tabs.Exists(tabAnleihen))
							resultTab.Tabs[tabAnleihen].Visible = false;
					}

					if ((value & InstrumentTypeEnum.FND) != InstrumentTypeEnum.FND)
					{
						string tabFonds = AppUtils.Translations["RTS.SEARCHRESULT_Fonds"] + "\n({0})";
						if (resultTab.Tabs.Exists(tabFonds))
							resultTab.Tabs[tabFonds].Visible = false;
					}

					if ((value & InstrumentTypeEnum.FUT) != InstrumentTypeEnum.FUT)
					{
						string tabFutures = AppUtils.Translations["RTS.SEARCHRESULT_Futures"] + "\n({0})";
						if (resultTab.Tabs.Exists(tabFutures))
							resultTab.Tabs[tabFutures].Visible = false;
					}

					if ((value & InstrumentTypeEnum.IND) != InstrumentTypeEnum.IND)
					{
						string tabIndizes = AppUtils.Translations["RTS.SEARCHRESULT_Indizes"] + "\n({0})";
						if (resultTab.Tabs.Exists(tabIndizes))
							resultTab.Tabs[tabIndizes].Visible = false;
					}

					if ((value & InstrumentTypeEnum.OPT) != InstrumentTypeEnum.OPT)
					{
						string tabOptionen = AppUtils.Translations["RTS.SEARCHRESULT_Optionen"] + "\n({0})";
						if (resultTab.Tabs.Exists(tabOptionen))
							resultTab.Tabs[tabOptionen].Visible = false;
					}

					if ((value & InstrumentTypeEnum.WNT) != InstrumentTypeEnum.WNT)
					{
						string tabOptionsScheine = AppUtils.Translations["RTS.SEARCHRESULT_Optionsscheine"] + "\n({0})";
						if (resultTab.Tabs.Exists(tabOptionsScheine))
							resultTab.Tabs[tabOptionsScheine].Visible = false;
					}

					if ((value & InstrumentTypeEnum.CER) != InstrumentTypeEnum.CER)
					{
						string tabZertifikate = AppUtils.Translations["RTS.SEARCHRESULT_Zertifikate"] + "\n({0})";
						if (resultTab.Tabs.Exists(tabZertifikate))
							resultTab.Tabs[tabZertifikate].Visible = false;
					}

					if ((value & InstrumentTypeEnum.MK) != InstrumentTypeEnum.MK)
					{
						string tabKonjunkturdaten = AppUtils.Translations["RTS.SEARCHRESULT_Konjunkturdaten"] + "\n({0})";
						if (resultTab.Tabs.Exists(tabKonjunkturdaten))
							resultTab.Tabs[tabKonjunkturdaten].Visible = false;
					}
					if ((value & InstrumentTypeEnum.GNS) != InstrumentTypeEnum.GNS)
					{
						string tabGenussscheine = AppUtils.Translations["RTS.SEARCHRESULT_Genussscheine"] + "\n({0})";
						if (resultTab.Tabs.Exists(tabGenussscheine))
							resultTab.Tabs[tabGenussscheine].Visible = false;
					}
					if ((value & InstrumentTypeEnum.MER) != InstrumentTypeEnum.MER)
					{
						string tabWarenRohstoffe = AppUtils.Translations["RTS.SEARCHRESULT_Waren_Rohstoffe"] + "\n({0})";
						if (resultTab.Tabs.Exists(tabWarenRohstoffe))
							resultTab.Tabs[tabWarenRohstoffe].Visible = false;
					}
					if ((value & InstrumentTypeEnum.MSC) != InstrumentTypeEnum.MSC)
					{
						string tabSonstigeTreffer = AppUtils.Translations["RTS.SEARCHRESULT_Sonstige Treffer"] + "\n({0})";
						if (resultTab.Tabs.Exists(tabSonstigeTreffer))
							resultTab.Tabs[tabSonstigeTreffer].Visible = false;
					}
					if ((value & InstrumentTypeEnum.CUR) != InstrumentTypeEnum.CUR)
					{
						string tabDevisen = AppUtils.Translations["RTS.SEARCHRESULT_Devisen"] + "\n({0})";
						if (resultTab.Tabs.Exists(tabDevisen))
							resultTab.Tabs[tabDevisen].Visible = false;
					}
				}
			}
		}

		/// <summary>
		/// Order matters: designer controls first, then the engine, then AddComponents (needs the
		/// engine), then ApplyProperties (may search), then autocomplete.
		/// </summary>
		private void Initialize()
		{
			InitializeComponent();

			this.autocomplete = AutoCompleteControl.Instance;
			this.groupBoxHeader.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2003;
			this.butSearch.Enabled = false;
			this.ultraTextEditorSearchString.Enabled = true;
			// Typed input is upper-cased, so queries and history entries built from the box carry
			// upper-case text.
			this.ultraTextEditorSearchString.CharacterCasing = CharacterCasing.Upper;
			this.ultraLabelIsinWknName.Text = "QUICKSEARCH_ISIN_WKN_Name";

			searchEngine = new SearchEngine();
			searchEngine.UpdateSearchHeaderCaption += new EventHandler<Ui.Search.Wrapper.UpdateSearchHeaderCaptionEventArgs>(searchEngine_UpdateSearchHeaderCaption);
			// The engine pulls its query text through this callback at search time instead of
			// receiving it as a parameter.
			searchEngine.GetRequestQueryFunction = new SearchEngine.GetRequestQueryCustomCallBack(this.GetRequestQuery);

			this.ultraTextEditorSearchString.TextChanged += new EventHandler(textBox_TextChanged);
			this.ultraTextEditorSearchString.KeyDown += new KeyEventHandler(txtSearchstring_KeyDown);

			this.AddComponents();
			this.ultraTextEditorSearchString.BringToFront();
			Translator.TranslateTextControls(this.Controls, TranslationPrefix);
			// Set before ApplyProperties so its SearchString assignment runs in full-text mode and
			// keeps the saved text; the saved mode is restored only afterwards.
			this.searchMode = QuickSearchMode.FullTextSearch;
			// The result area stays hidden until a search actually starts.
			this.SetSearchResultVisible(false);
			this.ApplyProperties();
			this.AddAutoComplete();

		}

		private void SetSearchResultVisible(bool setVisible)
		{
			this.searchEngine.ResultPanel.Visible = setVisible;
			this.ultraGroupBoxResult.Visible = setVisible;
		}

		/// <summary>
		/// The panel receives the data context, the context-menu flag and the saved tab index. The
		/// two hooks are set on the SearchResultcontrol produced by LoadSearchResultControl, so
		/// they must come after that call.
		/// </summary>
		private void AddComponents()
		{
			this.searchEngine.ResultPanel = new SearchResultPanel(this.dataContext);
			this.searchEngine.ResultPanel.CreateControl();
			this.searchEngine.ResultPanel.Dock = DockStyle.Fill;
			this.searchEngine.ResultPanel.ShowContextMenu = this.showContextMenu;
			this.searchEngine.ResultPanel.ActualTabIndex = this.properties.ActualTabIndex;

			this.ultraGroupBoxPanelResult.ClientArea.Controls.Add(this.searchEngine.ResultPanel);

			this.searchEngine.ResultPanel.LoadSearchResultControl(ControlType.QuickSearch);
			this.searchEngine.ResultPanel.SearchResultcontrol.CloseOnCTRLSPACEHandler = SearchResultcontrol_CloseOnCTRLSPACEHandler;
			this.searchEngine.ResultPanel.SearchResultcontrol.GetPopupMenuKey = GetPopupMenuKey;
		}

		/// <summary>
		/// Fixed popup-menu key handed to the result control in AddComponents.
		/// </summary>
		public string GetPopupMenuKey()
		{
			return "PM_QUICK_SEARCH_RESULT_GRID";
		}

		/// <summary>
		/// Arbitrage with a non-null stored object takes priority; otherwise non-empty text runs a
		/// full-text search. When neither holds, nothing runs and the button stays disabled. On an
		/// arbitrage restore the box still shows the saved text, because the setter ran while the
		/// mode was FullTextSearch.
		/// </summary>
		private void ApplyProperties()
		{
			this.SearchString = this.properties.SearchString;
			this.arbitrageSearchObject = this.properties.InstrumentSearchObject;
			this.searchMode = this.properties.SearchMode;

			if (this.arbitrageSearchObject != null && this.searchMode == QuickSearchMode.ArbitrageSearch)
			{
				this.butSearch.Enabled = true;
				this.PerformSearch();
			}
			else if (!String.IsNullOrEmpty(this.SearchString))
			{
				this.butSearch.Enabled = true;
				this.PerformSearch();
			}
		}

		/// <summary>
		/// The button always forces full-text mode, even after an arbitrage search.
		/// </summary>
		private void butSearch_Click(object sender, EventArgs e)
		{
			this.searchMode = QuickSearchMode.FullTextSearch;
			this.PerformSearch();
		}

		/// <summary>
		/// NewSearch is flagged before either branch; any mode other than ArbitrageSearch falls
		/// through to full text.
		/// </summary>
		private void PerformSearch()
		{
			this.searchEngine.NewSearch = true;

			switch (searchMode)
			{
				case QuickSearchMode.ArbitrageSearch:
					this.PerformArbitrageSearch();
					break;
				case QuickSearchMode.FullTextSearch:
				default:
					this.PerformFullTextSearch();
					break;
			}
		}

		/// <summary>
		/// ISIN takes precedence. With only a Name, it falls back to a full-text search on that
		/// name, switching mode first so the setter keeps the text. With neither, nothing happens.
		/// </summary>
		private void PerformArbitrageSearch()
		{
			if (!String.IsNullOrEmpty(this.arbitrageSearchObject.Isin))
			{
				this.SetSearchResultVisible(true);
				this.LoadArbitragList(this.arbitrageSearchObject.Isin);
			}
			else if (!String.IsNullOrEmpty(this.arbitrageSearchObject.Name))
			{
				searchMode = QuickSearchMode.FullTextSearch;
				this.SearchString = this.arbitrageSearchObject.Name;
				this.PerformFullTextSearch();
			}
		}

		/// <summary>
		/// Text that is empty or only whitespace is ignored. The history is updated before the
		/// engine runs, and the query itself is fetched later through GetRequestQuery.
		/// </summary>
		private void PerformFullTextSearch()
		{
			if (!String.IsNullOrEmpty(this.SearchString.Trim()))
			{
				this.SetSearchResultVisible(true);
				if (this.autocomplete != null)
				{
					this.autocomplete.Hide();
				}
				this.searchEngine.QuickSearchMode = QuickSearchMode.FullTextSearch;
				this.ultraGroupBoxResult.Text = AppUtils.Translations["RTS.Suche wird ausgeführt"];
				this.searchEngine.SearchInputData = new SearchEngineInputData(ControlType.QuickSearch, "relevanz",
					SortDirection.Ascending, false, 0);
				this.searchEngine.ToggleRunningForFistTimeFlag(true);
				this.UpdateSearchHistory();
				this.searchEngine.PerformSearch();
			}
		}

		/// <summary>
		/// Bundles two blocks into one asynchronous request, keyed "Quicksearch_arbitrage" and
		/// "QuickSearch_Chains"; GetArbitrageListSucceded looks them up by these exact keys. A null
		/// or empty isin sends nothing.
		/// </summary>
		public void LoadArbitragList(string isin)
		{
			if (isin != null && isin.Length > 0)
			{
				XmlInterfaceRequest<object> xmlInterfaceRequest = new XmlInterfaceRequest<object>(GetArbitrageListSucceded, GetArbitrageListFailedCallback, new object());

				ArbitrageParameters arbitrage = new ArbitrageParameters("Quicksearch_arbitrage", isin, ArbitrageSortBy.InstrumentName, true, false);
				arbitrage.UseGalsatoCodeSymbolStrategy = false;

				xmlInterfaceRequest.Add(arbitrage);

				// Chains for the same ISIN, with each common search field requested as an
				// additional "searchfield" parameter.
				SearchParameters<MSC_Chains> chains = new SearchParameters<MSC_Chains>("QuickSearch_Chains", isin, 0, 50, "relevanz", true, false);
				chains.AdditionalParameters.Add(new RequestedBlockTypeParameter("elements", "false"));

				foreach (CommonPossibleSearchFields field in Ui.Search.Wrapper.SearchEngine.SearchFieldsForCommonSearch)
				{
					// The symbol field (vwdsymbol) additionally searches the chain instrument field. It is added just
					// before it, so each common field is still requested once.
					if (field == CommonPossibleSearchFields.vwdsymbol)
					{
						chains.AdditionalParameters.Add(
							new RequestedBlockTypeParameter("searchfield", "chainInstrument"));
					}
					chains.AdditionalParameters.Add(new RequestedBlockTypeParameter("searchfield", field.ToString()));
				}

				xmlInterfaceRequest.Add(chains);

				// The engine keeps the ISIN as the arbitrage query; the cache is then marked
				// Running until a callback replaces the status.
				this.searchEngine.ArbitrageQuery = isin;
				MainUi.Instance.DataCore.WebRequestServer.BeginRequest(xmlInterfaceRequest);
				this.searchEngine.searchResultCache.QuickSearch.Set(MarketManager.Ui.Search.Result.LastRunStatus.Running, 1, false);
				this.UpdateSearchHistory();
				this.ultraGroupBoxResult.Text = AppUtils.Translations["RTS.Suche wird ausgeführt"];
				this.searchEngine.SearchInputData = new SearchEngineInputData(ControlType.QuickSearch,
					"relevanz",
					SortDirection.Ascending, true, 1);
			}
		}

		/// <summary>
		/// Success callback. The chains block is optional and its data is written to the field
		/// cache through a fresh fieldManager, after the previous one is removed. The arbitrage
		/// block is read with the indexer and must be present. UI and cache updates are skipped
		/// once the control is disposed.
		/// </summary>
		void GetArbitrageListSucceded(XmlInterfaceRequestBase<object> xmlInterfaceRequest)
		{
			List<string> wknsChains = new List<string>();
			int countTotalChains = 0;

			if (fieldManager != null)
			{
				fieldManager.RemoveFromCache();
				fieldManager = null;
			}

			RequestParametersBase paramaratersBase = null;
			if (xmlInterfaceRequest.TryGetValue("QuickSearch_Chains", out paramaratersBase))
			{
				SearchParameters<MSC_Chains> chainsParams = (SearchParameters<MSC_Chains>)paramaratersBase;

				if (chainsParams.Result != null && chainsParams.Result.chain != null)
				{
					fieldManager = new Data.Web.Search.SearchFieldManager<MSC_Chains, MSCChain>(this.DataContext.DataCore.FieldServer.FieldCache, chainsParams.Result, "MscChainsSearch");
					fieldManager.WriteToCache();

					countTotalChains = chainsParams.Result.Total;
					foreach (MSCChain chain in chainsParams.Result.chain)
					{
						wknsChains.Add(chain.Instrument);
					}
				}
			}

			ArbitrageParameters arbitrage = (ArbitrageParameters)xmlInterfaceRequest["Quicksearch_arbitrage"];

			List<string> wkns = new List<string>(arbitrage.Instruments);


			if (!this.IsDisposed)
			{
				this.searchEngine.CurrentSearchType = ControlType.QuickSearch;
				this.searchEngine.QuickSearchMode = QuickSearchMode.ArbitrageSearch;

				InstrumentTypeEnum instrument = default(InstrumentTypeEnum);

				// Typ is parsed only if it is a defined enum name. Otherwise the default value is
				// used, and unless that matches a listed case no per-type count is set.
				if (Enum.IsDefined(typeof(InstrumentTypeEnum), this.arbitrageSearchObject.Typ))
				{
					instrument = (InstrumentTypeEnum)Enum.Parse(typeof(InstrumentTypeEnum), this.arbitrageSearchObject.Typ);
				}

				this.searchEngine.searchResultCache.QuickSearch.Reset();

				// Only the count of the searched instrument's own type is filled. Example: Typ
				// "BND" with 12 returned instruments sets CountBND = 12, and AllRowsCount below is
				// also 12.
				switch (instrument)
				{
					case InstrumentTypeEnum.MSC:
						this.searchEngine.searchResultCache.QuickSearch.CountMSC = wkns.Count;
						break;
					case InstrumentTypeEnum.MER:
						this.searchEngine.searchResultCache.QuickSearch.CountMER = wkns.Count;
						break;
					case InstrumentTypeEnum.GNS:
						this.searchEngine.searchResultCache.QuickSearch.CountGNS = wkns.Count;
						break;
					case InstrumentTypeEnum.BND:
						this.searchEngine.searchResultCache.QuickSearch.CountBND = wkns.Count;
						break;
					case InstrumentTypeEnum.FND:
						this.searchEngine.searchResultCache.QuickSearch.CountFND = wkns.Count;
						break;
					case InstrumentTypeEnum.FUT:
						this.searchEngine.searchResultCache.QuickSearch.CountFUT = wkns.Count;
						break;
					case InstrumentTypeEnum.IND:
						this.searchEngine.searchResultCache.QuickSearch.CountIND = wkns.Count;
						break;
					case InstrumentTypeEnum.OPT:
						this.searchEngine.searchResultCache.QuickSearch.CountOPT = wkns.Count;
						break;
					case InstrumentTypeEnum.WNT:
						this.searchEngine.searchResultCache.QuickSearch.CountWNT = wkns.Count;
						break;
					case InstrumentTypeEnum.CER:
						this.searchEngine.searchResultCache.QuickSearch.CountCER = wkns.Count;
						break;
					case InstrumentTypeEnum.STK:
						this.searchEngine.searchResultCache.QuickSearch.CountSTK = wkns.Count;
						break;
					case InstrumentTypeEnum.MK:
						this.searchEngine.searchResultCache.QuickSearch.CountMK = wkns.Count;
						break;
					case InstrumentTypeEnum.CUR:
						this.searchEngine.searchResultCache.QuickSearch.CountCUR = wkns.Count;
						break;
					default:
						break;
				}

				// Chain data is stored only when at least one chain came back; TotalChains takes
				// the server's total, while CountChains counts the entries actually returned.
				if (wknsChains.Count > 0)
				{
					this.searchEngine.searchResultCache.QuickSearch.TotalChains = countTotalChains;
					this.searchEngine.searchResultCache.QuickSearch.CountChains = wknsChains.Count;

					this.searchEngine.searchResultCache.QuickSearch.FieldListChains = new FieldLists(wknsChains);
				}

				this.searchEngine.DisplaySearchResult();

				// Makes the result control, its parent and the panel visible before the grid is
				// filled.
				if (this.searchEngine.ResultPanel.SearchResultcontrol.Parent != null)
				{
					this.searchEngine.ResultPanel.SearchResultcontrol.Parent.Visible =
					this.searchEngine.ResultPanel.SearchResultcontrol.Visible =
					this.searchEngine.ResultPanel.Visible = true;
				}
				// The grid receives the arbitrage instruments directly, and the cache then records
				// the same list and count so the header caption can be rebuilt from it.
				this.searchEngine.ResultPanel.SearchResultcontrol.SetData(wkns.Count, wkns.Count, 1, new FieldLists(wkns), SearchResultControlType.ResultGrid);
				this.searchEngine.ResultPanel.BringToFront();
				this.searchEngine.ResultPanel.SearchResultcontrol.BringToFront();
				this.searchEngine.searchResultCache.QuickSearch.Set(MarketManager.Ui.Search.Result.LastRunStatus.RunWithMatch, 1, false);
				this.searchEngine.searchResultCache.QuickSearch.FieldList = new FieldLists(wkns);
				this.searchEngine.searchResultCache.QuickSearch.AllRowsCount = wkns.Count;
				this.searchEngine.UpdateSearchResultHeaderCaption();
			}
		}

		/// <summary>
		/// The failure is only logged at info level; the cache status becomes ErrorOccured and the
		/// header caption is refreshed to show it.
		/// </summary>
		private void GetArbitrageListFailedCallback(XmlInterfaceRequestBase<object> xmlInterfaceRequest, Exception ex)
		{
			AppUtils.Logger.Info("QuickSearchControl: Arbitrage-Anfrage fehlgeschlagen: " + ex.Message + ".");
			this.searchEngine.searchResultCache.QuickSearch.Set(MarketManager.Ui.Search.Result.LastRunStatus.ErrorOccured, 1, false);
			this.searchEngine.UpdateSearchResultHeaderCaption();
		}

		/// <summary>
		/// History entries carry only the current box text in the third argument, with every other
		/// field empty; on the arbitrage path the box may already be cleared.
		/// </summary>
		private void UpdateSearchHistory()
		{
			this.autocomplete.AddToHistory(new SearchInstrumentObject(string.Empty, string.Empty, SearchString, string.Empty, string.Empty));
		}

		#endregion
		#region event handling for searchstring

		/// <summary>
		/// In arbitrage mode, Enter on an empty box is ignored so the arbitrage result stays. In
		/// every other case Enter runs a full-text search on the box text.
		/// </summary>
		private void txtSearchstring_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				if (searchMode == QuickSearchMode.ArbitrageSearch && string.IsNullOrEmpty(SearchString)) return;

				searchMode = QuickSearchMode.FullTextSearch;
				this.PerformSearch();
			}
		}

		void searchEngine_UpdateSearchHeaderCaption(object sender, Wrapper.UpdateSearchHeaderCaptionEventArgs e)
		{
			this.ultraGroupBoxResult.Text = e.HeaderText;
		}

		/// <summary>
		/// Any non-empty text enables the button, including whitespace only, which
		/// PerformFullTextSearch then ignores.
		/// </summary>
		private void textBox_TextChanged(object sender, EventArgs e)
		{
			this.butSearch.Enabled = this.ultraTextEditorSearchString.Text.Length > 0;
		}

		#endregion

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			this.ultraTextEditorSearchString.Focus();
		}

		/// <summary>
		/// Handler for the result control's close request; closes the dock window that hosts this
		/// control when a main UI exists.
		/// </summary>
		private void SearchResultcontrol_CloseOnCTRLSPACEHandler(object sender, EventArgs args)
		{
			if (MainUi.Instance != null)
			{
				MainUi.Instance.CloseDockWindow(this);
			}
		}

		/// <summary>
		/// Trims the box text and wraps it in single quotes, e.g. "  SAP " becomes "'SAP'".
		/// </summary>
		public string GetRequestQuery()
		{
			string requestQuery = string.Format("'{0}'", this.ultraTextEditorSearchString.Text.Trim());

			return requestQuery;
		}

		/// <summary>
		/// String data is checked first; a SearchInstrumentObject is used only when no string is
		/// present, and other formats are ignored. Autocomplete is unregistered and hidden during
		/// the change, then registered again. The string path keeps the current mode: in arbitrage
		/// mode the setter clears the box, and PerformSearch reruns the arbitrage search with the
		/// existing object.
		/// </summary>
		public void SetDataObject(DataObject dataObject)
		{
			if (dataObject.GetDataPresent(typeof(string)))
			{
				string searchString = (string)dataObject.GetData(typeof(string));

				this.autocomplete.UnRegister(this.ultraTextEditorSearchString);
				this.autocomplete.ItemKeyPressed -= new AutoCompleteControl.ItemClickedHandler(autocomplete_ItemClicked);
				this.autocomplete.Hide();

				this.SearchString = searchString;

				if (!string.IsNullOrEmpty(searchString))
				{
					this.butSearch.Enabled = true;
					this.PerformSearch();
				}

				this.autocomplete.Register(this.ultraTextEditorSearchString);
				this.autocomplete.ItemKeyPressed += new AutoCompleteControl.ItemClickedHandler(autocomplete_ItemClicked);
			}
			else if (dataObject.GetDataPresent(typeof(SearchInstrumentObject)))
			{
				this.autocomplete.UnRegister(this.ultraTextEditorSearchString);
				this.autocomplete.ItemKeyPressed -= new AutoCompleteControl.ItemClickedHandler(autocomplete_ItemClicked);
				this.autocomplete.Hide();

				this.arbitrageSearchObject = (SearchInstrumentObject)dataObject.GetData(typeof(SearchInstrumentObject));

				if (this.arbitrageSearchObject != null)
				{
					this.butSearch.Enabled = true;
					this.searchMode = QuickSearchMode.ArbitrageSearch;
					this.PerformSearch();
				}

				this.autocomplete.Register(this.ultraTextEditorSearchString);
				this.autocomplete.ItemKeyPressed += new AutoCompleteControl.ItemClickedHandler(autocomplete_ItemClicked);
			}
		}

		/// <summary>
		/// This getter has side effects: it copies the box text, mode and tab index into
		/// properties. It keeps the instrument object only in arbitrage mode and otherwise nulls
		/// it, then returns the same properties instance each time.
		/// </summary>
		public QuickSearchSerializableProperties SerializableProperties
		{
			get
			{
				this.properties.SearchString = this.ultraTextEditorSearchString.Text;
				this.properties.SearchMode = this.searchMode;
				this.properties.ActualTabIndex = this.searchEngine.ResultPanel.ActualTabIndex;
				this.properties.InstrumentSearchObject = null;
				if (this.properties.SearchMode == QuickSearchMode.ArbitrageSearch)
				{
					this.properties.InstrumentSearchObject = this.arbitrageSearchObject;
				}
				return this.properties;
			}
		}

		ISerializableProperties ISerializableControl.SerializableProperties
		{
			get { return this.SerializableProperties; }
		}

		public ControlType ControlType
		{
			get { return ControlType.QuickSearch; }
		}

		/// <summary>
		/// Returns null when no result control has been loaded.
		/// </summary>
		public IReportObject[] GetReportObjects()
		{
			if (this.searchEngine.ResultPanel.SearchResultcontrol != null)
			{
				return this.searchEngine.ResultPanel.SearchResultcontrol.GetReportObjects();
			}
			else
			{
				return null;
			}
		}

		public bool Landscape { get { return true; } }

		public System.Drawing.Printing.PaperKind ReportPaperKind { get { return System.Drawing.Printing.PaperKind.A4; } }

		public bool FitX { get { return false; } }

		/// <summary>
		/// Prefix that Translator uses for this control's text resources in Initialize.
		/// </summary>
		public string TranslationPrefix
		{
			get { return "SEARCH_QUICK_SEARCH_CONTROL_"; }
		}

		/// <summary>
		/// Connect and Disconnect just forward to the result control, skipping silently while any
		/// link in the chain is null.
		/// </summary>
		public void Connect()
		{
			if (this.searchEngine != null && this.searchEngine.ResultPanel != null && this.searchEngine.ResultPanel.SearchResultcontrol != null)
			{
				this.searchEngine.ResultPanel.SearchResultcontrol.Connect();
			}
		}

		public void Disconnect()
		{
			if (this.searchEngine != null && this.searchEngine.ResultPanel != null && this.searchEngine.ResultPanel.SearchResultcontrol != null)
			{
				this.searchEngine.ResultPanel.SearchResultcontrol.Disconnect();
			}
		}

		public void HandleAfterToolCloseup(ToolDropdownEventArgs e)
		{ }

		public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
		{ }

		/// <summary>
		/// Only the detail-search tool is handled: it opens a DetailSearch with GetDataObject's
		/// result, which may be null, and marks the event handled. All other tools are left
		/// unhandled.
		/// </summary>
		public void HandleToolClick(MarketManager.Ui.Tools.ToolbarsHelper.ToolClickEventArgs e)
		{
			string key = e.Tool.Key;
			if (key != "RTS_OPEN_DETAIL_SEARCH")
				return;
			DataObject dataObject = new DataObject();
			dataObject = GetDataObject();
			MainUi.Instance.ShowControl(ControlType.DetailSearch, dataObject);
			e.Handled = true;
		}

		public void HandleToolValueChanged(ToolEventArgs e)
		{ }

		/// <summary>
		/// The getter always reports a 750x520 rectangle at the origin; the setter moves and
		/// resizes the control itself instead of storing the value.
		/// </summary>
		public System.Drawing.Rectangle OpenBounds
		{
			get
			{
				return new System.Drawing.Rectangle(0, 0, 750, 520);
			}
			set
			{
				this.Bounds = value;
			}
		}

		public void ButtonClicked(string buttonId)
		{ }

		/// <summary>
		/// Builds a new OK and Cancel button list on every read.
		/// </summary>
		public ICollection<Ui.Look.Controls.CustomButtonDefinition> ButtonCollection
		{
			get
			{
				return new List<Ui.Look.Controls.CustomButtonDefinition>() 
				{ 
					new Ui.Look.Controls.CustomButtonDefinition("ok", AppUtils.Translations["UNIVERSAL.OK"], System.Windows.Forms.DialogResult.OK, Ui.Look.Controls.DefaultAction.Ok),
					Ui.Look.Controls.CustomButtonDefinition.Cancel
				};
			}
		}

		public void CheckChanged(bool isChecked)
		{ }

		#region IDisposable interface implementation

		public event EventHandler BeforeDispose;

		/// <summary>
		/// Raised by Dispose before any cleanup, while child controls still exist.
		/// </summary>
		public void OnBeforeDispose()
		{
			if (this.BeforeDispose != null)
			{
				this.BeforeDispose(this, EventArgs.Empty);
			}
		}

		public event EventHandler AfterDispose;

		/// <summary>
		/// Raised by Dispose after base disposal has finished.
		/// </summary>
		public void OnAfterDispose()
		{
			if (this.AfterDispose != null)
			{
				this.AfterDispose(this, EventArgs.Empty);
			}
		}
		#endregion

		#region IDataContextOwner implementation

		public DataContext DataContext
		{
			get { return this.dataContext; }
		}
		#endregion

		#region components

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The field cache entry is removed whether or not disposing is true; designer
			// components are disposed only when disposing is true.
			this.OnBeforeDispose();

			if (fieldManager != null)
			{
				fieldManager.RemoveFromCache();
				fieldManager = null;
			}

			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);

			this.OnAfterDispose();
		}

		/// <summary>
		/// Designer layout: the header group box with label, text editor and button is docked at
		/// the top, and the result group box fills the rest.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			this.panel1 = new System.Windows.Forms.Panel();
			this.groupBoxHeader = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
			this.butSearch = new Infragistics.Win.Misc.UltraButton();
			this.panel2 = new System.Windows.Forms.Panel();
			this.ultraGroupBoxResult = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
			this.ultraGroupBoxPanelResult = new MarketManager.Ui.Scrolling.ScrollableUltraPanel();
			this.panelFillUp = new System.Windows.Forms.Panel();
			this.ultraLabelIsinWknName = new Infragistics.Win.Misc.UltraLabel();
			this.ultraTextEditorSearchString = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxHeader)).BeginInit();
			this.groupBoxHeader.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBoxResult)).BeginInit();
			this.ultraGroupBoxResult.SuspendLayout();
			this.ultraGroupBoxPanelResult.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraTextEditorSearchString)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.groupBoxHeader);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 1);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(587, 58);
			this.panel1.TabIndex = 0;
			// 
			// groupBoxHeader
			// 
			this.groupBoxHeader.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Normal;
			this.groupBoxHeader.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSoftBorders;
			this.groupBoxHeader.Controls.Add(this.ultraTextEditorSearchString);
			this.groupBoxHeader.Controls.Add(this.ultraLabelIsinWknName);
			this.groupBoxHeader.Controls.Add(this.butSearch);
			this.groupBoxHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBoxHeader.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBoxHeader.Location = new System.Drawing.Point(0, 0);
			this.groupBoxHeader.Name = "groupBoxHeader";
			this.groupBoxHeader.Size = new System.Drawing.Size(587, 54);
			this.groupBoxHeader.TabIndex = 3;
			this.groupBoxHeader.Text = "Suchbegriff";
			this.groupBoxHeader.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2003;
			// 
			// butSearch
			// 
			this.butSearch.Location = new System.Drawing.Point(316, 24);
			this.butSearch.Name = "butSearch";
			this.butSearch.Size = new System.Drawing.Size(108, 23);
			this.butSearch.TabIndex = 3;
			this.butSearch.Text = "Suche starten";
			this.butSearch.Click += new System.EventHandler(this.butSearch_Click);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.ultraGroupBoxResult);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 59);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(587, 385);
			this.panel2.TabIndex = 1;
			// 
			// ultraGroupBoxResult
			// 
			appearance1.BackColor = System.Drawing.Color.White;
			this.ultraGroupBoxResult.Appearance = appearance1;
			this.ultraGroupBoxResult.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Normal;
			this.ultraGroupBoxResult.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSoftBorders;
			this.ultraGroupBoxResult.Controls.Add(this.ultraGroupBoxPanelResult);
			this.ultraGroupBoxResult.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraGroupBoxResult.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ultraGroupBoxResult.Location = new System.Drawing.Point(0, 0);
			this.ultraGroupBoxResult.Name = "ultraGroupBoxResult";
			this.ultraGroupBoxResult.Size = new System.Drawing.Size(587, 385);
			this.ultraGroupBoxResult.TabIndex = 4;
			this.ultraGroupBoxResult.Text = "Suchergebnisse";
			this.ultraGroupBoxResult.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2003;
			// 
			// ultraGroupBoxPanelResult
			// 
			this.ultraGroupBoxPanelResult.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraGroupBoxPanelResult.Location = new System.Drawing.Point(0, 18);
			this.ultraGroupBoxPanelResult.Name = "ultraGroupBoxPanelResult";
			this.ultraGroupBoxPanelResult.Size = new System.Drawing.Size(587, 367);
			this.ultraGroupBoxPanelResult.TabIndex = 0;
			// 
			// panelFillUp
			// 
			this.panelFillUp.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelFillUp.Location = new System.Drawing.Point(0, 50);
			this.panelFillUp.Name = "panelFillUp";
			this.panelFillUp.Size = new System.Drawing.Size(5, 5);
			this.panelFillUp.TabIndex = 0;
			// 
			// ultraLabelIsinWknName
			// 
			appearance2.BackColor = System.Drawing.Color.White;
			appearance2.TextHAlignAsString = "Right";
			this.ultraLabelIsinWknName.Appearance = appearance2;
			this.ultraLabelIsinWknName.Location = new System.Drawing.Point(21, 29);
			this.ultraLabelIsinWknName.Name = "ultraLabelIsinWknName";
			this.ultraLabelIsinWknName.Size = new System.Drawing.Size(111, 15);
			this.ultraLabelIsinWknName.TabIndex = 4;
			this.ultraLabelIsinWknName.Text = "ISIN/WKN/Name";
			// 
			// ultraTextEditorSearchString
			// 
			this.ultraTextEditorSearchString.Location = new System.Drawing.Point(137, 26);
			this.ultraTextEditorSearchString.Name = "ultraTextEditorSearchString";
			this.ultraTextEditorSearchString.Size = new System.Drawing.Size(174, 21);
			this.ultraTextEditorSearchString.TabIndex = 5;
			// 
			// QuickSearchControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Name = "QuickSearchControl";
			this.Padding = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.Size = new System.Drawing.Size(587, 444);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBoxHeader)).EndInit();
			this.groupBoxHeader.ResumeLayout(false);
			this.groupBoxHeader.PerformLayout();
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBoxResult)).EndInit();
			this.ultraGroupBoxResult.ResumeLayout(false);
			this.ultraGroupBoxPanelResult.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraTextEditorSearchString)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
