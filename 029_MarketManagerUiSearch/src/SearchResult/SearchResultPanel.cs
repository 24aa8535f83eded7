/*
 * Shows search results in a panel, either as one shared SearchResultControl or with that control
 * placed on the first page of an Infragistics tab control. LoadSearchResultControl chooses the
 * layout by ControlType. Common, exchange calendar and derivate searches use fixed tab sets built
 * on first use. Every other type builds its tabs from the visible RtsInnerTabsByControlType
 * entries and caches the result with its selected tab key in historyControls. Tab selection
 * updates actualTab and ActualTabIndex, refreshes that cache and is forwarded through
 * TabSelectedChangedHandler, except while a layout is being loaded; when the attached
 * SearchParameters report a binding change, the tab set is recomputed and rebuilt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Search.SearchResult
{
    /// <summary>
    /// Pairs the control shown for one control type with the key of the tab selected in it, so
    /// layout and selection can be restored when the panel switches back to that type.
    /// </summary>
    internal class InnerTabControlDataObject 
    {
        private Control      control;
        private String       key = null;

        public InnerTabControlDataObject(Control control, string key) 
        {
            this.key = key;
            this.control = control;
        }

        public Control Control 
        {
            get { return control; }
            set { control = value; }
        }

        public string Key 
        {
            get { return key; }
            set { key = value; }
        }
    }

    /// <summary>
    /// Panel für die Darstellung der Suchergebnisse.
    /// Die Darstellung erfolgt über das interne Control 'SearchResultControl' bzw.
    /// über ein 'UltraTabContrl' dass ein SearchResultControl enthält.
    /// </summary>
    public class SearchResultPanel : Panel, IDisposable
    {
        /// <summary>
        /// Prefix passed to Translator.TranslatePartially when CreateTabControl builds tab keys.
        /// </summary>
        private const string TRANSLATION_PREFIX = "SEARCHRESULT_";


        private IContentAppearance contentAppearance;
        private SearchParameters searchParameters               = null;
        private SearchResultControl searchResultcontrol         = null;
        private ControlType controltype                         = ControlType.NONE;
        private UltraTabControl tabControl                      = null;
        /// <summary>
        /// Invoked from SearchResultTab_SelectedTabChanged with this panel as sender, but only
        /// while fireTabSelectedChangedEvent is true.
        /// </summary>
        public EventHandler<SelectedTabChangedEventArgs> TabSelectedChangedHandler;
        private UltraTabControl exchangeCalendarSearchTab       = null;
        private UltraTabControl derivateSearchTab               = null;
        private UltraTabControl commonSearchTab                 = null;
        /// <summary>
        /// Cleared by LoadSearchResultControl while it swaps the displayed controls, so tab changes
        /// during that work are not forwarded to TabSelectedChangedHandler. Also settable through
        /// FireTabSelectedChangedEvent.
        /// </summary>
        private bool fireTabSelectedChangedEvent                = true;
        /// <summary>
        /// Key of the selected tab, or of the single entry when the result control is shown without
        /// tabs.
        /// </summary>
        private String actualTab = "";
        /// <summary>
        /// Per control type cache of the built result control and its selected tab key.
        /// CreaterSearchInnerTabs reuses an entry unless told to build anew, and the binding change
        /// handler replaces it.
        /// </summary>
        private Dictionary<ControlType, InnerTabControlDataObject> historyControls = new Dictionary<ControlType, InnerTabControlDataObject>();


        #region Constructors

        /// <summary>
        /// Dieser Kontruktor sollte nicht verwendet werden,
        /// er Dient nur zu initialisierungszwecken.
        /// </summary>
        private SearchResultPanel()
        {
        }
        public SearchResultPanel(DataContext dataContext) : this(ControlType.NONE, dataContext) 
        {
        }

        public SearchResultPanel(ControlType controltype, DataContext dataContext)
        {
            InitializeComponent();
            // Inner tab definitions are loaded only while the shared table is still empty; later
            // panels reuse it.
            if(RtsInnerTabsByControlType.Tabs.Count == 0)
            {
                SearchParameters.LoadSearchResultInnerTabs();
            }
            this.controltype = controltype;
            // The result control must exist before LoadSearchResultControl runs, because the
            // single-entry case returns it directly and CreateTabControl places it on the first
            // tab page.
            this.searchResultcontrol = new SearchResultControl();
            this.searchResultcontrol.DataContext = dataContext;
            this.searchResultcontrol.Location  = new Point(0,0);
            this.searchResultcontrol.Dock = DockStyle.Fill;
            
            LoadSearchResultControl(controltype);
        }

        internal SearchResultPanel(ControlType controlType, SearchParameters searchParameters, DataContext dataContext)
            : this(controlType, dataContext)
        {
            // The subscription happens after the chained constructor has already run
            // LoadSearchResultControl, so only later binding changes rebuild the tabs. Dispose
            // removes it again.
            this.searchParameters = searchParameters;
            if(this.searchParameters != null)
            {
                this.searchParameters.InnerTabBindingChange += new EventHandler<SearchParameterSingleSelect.BindingInnerTabChangeEventArgs>(SearchParameters_InnerTabBindingChange);    
            }
        }

        #endregion

        #region Public members

        /// <summary>
        /// The setter pushes the appearance to the result control and its grid before applying it
        /// to the panel. Tab controls built later receive it in CreaterSearchInnerTabs.
        /// </summary>
        public IContentAppearance ContentAppearance
        {
            set
            {
                this.contentAppearance = value;
                if(this.searchResultcontrol != null)
                {
                    this.searchResultcontrol.ContentAppearance = this.contentAppearance;
                    this.searchResultcontrol.ResultGrid.SetColumnManagerRowProperties(
                        false, false);
                }
                AppearanceUtil.ApplyAppearance(this, this.contentAppearance);
            }
            get
            {
                return this.contentAppearance;
            }
        }
        public string ActualTab
        {
            get { return this.actualTab;  }
        }

        public SearchResultControl SearchResultcontrol
        {
            get { return this.searchResultcontrol; }
        }

        /// <summary>
        /// Reads and writes pass through to the result grid. Without a result control or grid, the
        /// getter returns false and the setter does nothing.
        /// </summary>
        public bool ShowContextMenu
        {
            get 
            { 
                if(this.searchResultcontrol != null && this.searchResultcontrol.ResultGrid != null)
                {
                    return this.searchResultcontrol.ResultGrid.ShowContextMenu;
                }
                return false;
            }
            set 
            { 
                if(this.searchResultcontrol != null && this.searchResultcontrol.ResultGrid != null)
                {
                    this.searchResultcontrol.ResultGrid.ShowContextMenu = value;
                }
            }
        }

        /// <summary>
        /// Index of the last selected tab, set by the tab change handler. CommonSearchTab reads it
        /// to choose the initial tab when that control is first built.
        /// </summary>
        public int ActualTabIndex { get; set; }

        #endregion

        #region Events handling

        /// <summary>
        /// Rebuilds the inner tabs when a parameter's value changes. The current tab set is read
        /// from the displayed control: every tab key and text, or just the single actual tab. The
        /// bindings of the previous value are then undone and those of the new value applied, and
        /// the result replaces both the panel's content and this control type's history entry.
        /// </summary>
        void SearchParameters_InnerTabBindingChange(object sender, SearchParameterSingleSelect.BindingInnerTabChangeEventArgs e)
        {
            // Nothing to rebuild while the panel shows no control.
            if(this.Controls.Count < 1)
            {
                return;
            }

            Dictionary<String, String> tabDictionary = new Dictionary<String, String>();

            String actualTab = this.actualTab;

            if(this.Controls[0] is UltraTabControl)
            {
                UltraTabControl mainTab = (UltraTabControl)this.Controls[0];
                foreach(UltraTab tab in mainTab.Tabs)
                {
                    tabDictionary.Add(tab.Key, tab.Text);
                }
            }
            else if(this.Controls[0] is SearchResultControl)
            {
                tabDictionary.Add(this.actualTab, RtsInnerTabsByControlType.GetTranslatedNameById(this.controltype, this.actualTab));
            }

            // Undo step for the previous value: tabs it activated are removed and tabs it
            // deactivated are added back. Example: with activation {"X": ["t1"]} and an empty
            // deactivation map, changing from "X" to "Y" removes t1 here. The later calls find
            // nothing under "Y", so t1 disappears.
            AddRemoveInternalTabs(e.BindingActivationInnerTabs, ref tabDictionary,   e.LastValue    , true);
            AddRemoveInternalTabs(e.BindingDeactivationInnerTabs, ref tabDictionary, e.LastValue    , false);
            // Apply step for the new value: its activated tabs are added and its deactivated tabs
            // removed.
            AddRemoveInternalTabs(e.BindingActivationInnerTabs, ref tabDictionary,   e.CurrentValue , false);
            AddRemoveInternalTabs(e.BindingDeactivationInnerTabs, ref tabDictionary, e.CurrentValue , true);
            

            this.Controls.Clear();

            // Passing true bypasses the cached control so the changed tab set is actually built.
            // actualTab is reset to the first tab or to the single entry.
            Control resultControl = this.CreaterSearchInnerTabs(tabDictionary, true);
            

            // Replace rather than add, because Dictionary.Add throws on an existing key.
            if(historyControls.ContainsKey(controltype))
            {
                historyControls.Remove(controltype);
            }

            historyControls.Add(controltype, new InnerTabControlDataObject(resultControl, this.actualTab));
            this.Controls.Add(resultControl);
        }

        /// <summary>
        /// Adds or removes the tab ids listed under checkValue in bindingData, translating names
        /// for added ids. A null checkValue does nothing. If bindingData has an "ANY" entry, every
        /// non-empty value is looked up as "ANY", while an empty string is looked up as is. Adding
        /// skips ids already present and removing ignores absent ids, so an id is never duplicated
        /// and a missing one raises no error.
        /// </summary>
        internal void AddRemoveInternalTabs(Dictionary<string, List<string>> bindingData, ref Dictionary<String, String> tabDictionary, string checkValue, bool remove)
        {
            if(checkValue == null)
            {
                return;
            }

            if(bindingData.ContainsKey("ANY"))
            {
                if(!String.IsNullOrEmpty(checkValue))
                {
                    checkValue = "ANY";
                }
            }

            if(bindingData.ContainsKey(checkValue) == true)
            {
                foreach(String id in bindingData[checkValue])
                {
                    if(remove == false)
                    {
                        if(!tabDictionary.ContainsKey(id))
                        {
                            tabDictionary.Add(id, RtsInnerTabsByControlType.GetTranslatedNameById(this.controltype, id));
                        }
                    }
                    else
                    {
                        if(tabDictionary.ContainsKey(id))
                        {
                            tabDictionary.Remove(id);
                        }
                    }
                }
            }
        }
        #endregion

        #region Erzeugung der inneren Tabcontrols

        /// <summary>
        /// Erstellt ein neues Tabcontrol welches die durch die Dictionary
        /// bereitgestellten Tabs enthaelt. 
        /// Jeder Tab haelt als Text im Dictionary einen Schluessel der die 
        /// Beschriftung des Tabs enthaelt.
        /// Als Value enthaelt das Dictionary die eigentliche Beschriftung.
        /// </summary>
        /// <param name="tabDictionary">Dictionary mit Schluessel -> SearckResult.Slug, Value -> Beschriftung des Tabs</param>
        /// <returns>UltraTabControl mit den Tabs aus der Uebergebenen DictionaryObject</returns>
        internal Control CreaterSearchInnerTabs(System.Collections.Generic.Dictionary<String, String> tabDictionary, bool createNewTabControl)
        {
            
            // With createNewTabControl false, a cached control for the current control type is
            // returned as is, its saved tab key restored into actualTab and the appearance
            // reapplied. The dictionary is then ignored.
            if(!createNewTabControl)
            {
                if(historyControls.ContainsKey(controltype))
                {
                    Control innerControl = historyControls[controltype].Control;
                    
                    actualTab = historyControls[controltype].Key;
                    
                    AppearanceUtil.ApplyAppearance(innerControl, this.contentAppearance);
                    return innerControl;
                }
            }
            // A single entry needs no tab strip: the bare result control is shown with a border,
            // and its one key becomes actualTab.
            if(tabDictionary.Count == 1) // Objektsuche und News haben keine Tabs.
            {
                this.searchResultcontrol.BorderStyle = BorderStyle.FixedSingle;
                using(Dictionary<String, String>.Enumerator key = tabDictionary.GetEnumerator())
                {
                    key.MoveNext();
                    actualTab = key.Current.Key;
                }
                
                return this.searchResultcontrol;
            }
            else
            {
                // For two or more entries, a new tab control is built and its first tab selected
                // before the change handler is attached, so that initial selection is not
                // reported. The tabControl field keeps only the most recent control built here.
                this.tabControl = CreateTabControl(tabDictionary);
                this.tabControl.SelectedTab = this.tabControl.Tabs[0];
                actualTab = this.tabControl.Tabs[0].Key;

                this.tabControl.SelectedTabChanged += new SelectedTabChangedEventHandler(SearchResultTab_SelectedTabChanged);
                if(this.contentAppearance != null)
                {
                    AppearanceUtil.ApplyAppearance(this.tabControl, this.contentAppearance);
                }
                return this.tabControl;
            }
                
            
        }

        /// <summary>
        /// Builds the tab dictionary from the visible inner tabs registered for the panel's current
        /// control type, then delegates with caching allowed. For an unknown control type it logs
        /// and returns null.
        /// </summary>
        internal Control CreateSearchInnerTabs(ControlType controlType)
        {
            List<RtsInnerTab> innerTabs = RtsInnerTabsByControlType.GetListByControlType(this.controltype);
            if (innerTabs == null)
            {
                AppUtils.Logger.Info("MM.Ui.Search -> SearchResultPanel: Unbekannter ControlType '" + this.controltype + "'");
                return null;
            }

            Dictionary<string, string> tabDictionary = new Dictionary<string, string>();
            foreach (RtsInnerTab innerTab in innerTabs)
            {
                if(innerTab.IsVisible)
                {
                    tabDictionary.Add(innerTab.Id, innerTab.TranslatedName);
                }
                
            }

            return this.CreaterSearchInnerTabs(tabDictionary, false);
        }

        /// <summary>
        /// Erste Variante der eigenen: Erstellung des oberen Uebersichts Tabs für die exchange calendar such resulsts
        /// </summary>
        internal UltraTabControl ExchangeCalendarSearchTab
        {
            get
            {
                // Built on first access and kept; later reads return the same instance. It has two
                // tabs, and the second, last one is selected initially.
                if(this.exchangeCalendarSearchTab == null)
                {
                   Dictionary<string, string> tabs = new Dictionary<string, string>();
                   tabs.Add("börsenfeiertage", AppUtils.Translations["RTS.Börsenfeiertage"]);
                   tabs.Add("ereigniskalendar", AppUtils.Translations["RTS.EreigniskalenderÜberblick"]);
                   this.exchangeCalendarSearchTab = CreateTabControl(tabs);
                   this.exchangeCalendarSearchTab.Tag = "exchangeCalendarTab";
                   this.exchangeCalendarSearchTab.SelectedTab = 
                       this.exchangeCalendarSearchTab.Tabs[this.exchangeCalendarSearchTab.Tabs.Count - 1]; 
                   this.exchangeCalendarSearchTab.SelectedTabChanged += new SelectedTabChangedEventHandler(SearchResultTab_SelectedTabChanged);
                }
                return this.exchangeCalendarSearchTab;
            }
        }

        internal UltraTabControl DerivateSearchTab
        {
            get
            {
                // Built on first access with four fixed tabs whose keys end in a "\n({0})" format
                // placeholder. The first tab is selected.
                if(this.derivateSearchTab == null)
                {
                    Dictionary<string, string> tabs = new Dictionary<string, string>();
                    tabs.Add("Futures\n({0})", AppUtils.Translations["RTS.Futures"]);
                    tabs.Add("Optionen\n({0})", AppUtils.Translations["RTS.Optionen"]);
                    tabs.Add("Optionsscheine\n({0})", AppUtils.Translations["RTS.Optionsscheine"]);
                    tabs.Add("Zertifikate\n({0})", AppUtils.Translations["RTS.Zertifikate"]);
                    this.derivateSearchTab = CreateTabControl(tabs);
                    this.derivateSearchTab.Tag = "derivateTab";
                    this.derivateSearchTab.SelectedTab =
                        this.derivateSearchTab.Tabs[0];
                    this.derivateSearchTab.SelectedTabChanged += new SelectedTabChangedEventHandler(SearchResultTab_SelectedTabChanged);
                }
                return this.derivateSearchTab;
            }
        }

        internal UltraTabControl CommonSearchTab
        {
            get
            {
                // Built on first access. Keys are translated labels followed by "\n({0})", except
                // the plain keys "ETF" and "LME"; values end in "\n{0}". ActualTabIndex chooses
                // the initial tab, falling back to the first when it is past the end.
                if(this.commonSearchTab == null)
                {
                    Dictionary<string, string> tabs = new Dictionary<string, string>();
                    tabs.Add(AppUtils.Translations["RTS.SEARCHRESULT_Aktien"] + "\n({0})", 
                        AppUtils.Translations["RTS.SEARCHRESULT_Aktien"] + "\n{0}");
                    tabs.Add(AppUtils.Translations["RTS.SEARCHRESULT_Anleihen"] + "\n({0})", 
                        AppUtils.Translations["RTS.SEARCHRESULT_Anleihen"] + "\n{0}");
                    tabs.Add("ETF", 
                        AppUtils.Translations["RTS.SEARCHRESULT_ETF"] + "\n{0}");
                    tabs.Add(AppUtils.Translations["RTS.SEARCHRESULT_Fonds"] + "\n({0})", 
                        AppUtils.Translations["RTS.SEARCHRESULT_Fonds"] + "\n{0}");
                    tabs.Add(AppUtils.Translations["RTS.SEARCHRESULT_Futures"] + "\n({0})", 
                        AppUtils.Translations["RTS.SEARCHRESULT_Futures"] + "\n{0}");
                    tabs.Add(AppUtils.Translations["RTS.SEARCHRESULT_Indizes"] + "\n({0})", 
                        AppUtils.Translations["RTS.SEARCHRESULT_Indizes"] + "\n{0}");
                    tabs.Add("LME", 
                        AppUtils.Translations["RTS.SEARCHRESULT_LME"] + "\n{0}");
                    tabs.Add(AppUtils.Translations["RTS.SEARCHRESULT_Optionen"] + "\n({0})", 
                        AppUtils.Translations["RTS.SEARCHRESULT_Optionen"] + "\n{0}");
                    tabs.Add(AppUtils.Translations["RTS.SEARCHRESULT_Optionsscheine"] + "\n({0})", 
                        AppUtils.Translations["RTS.SEARCHRESULT_Optionsscheine"] + "\n{0}");
                    tabs.Add(AppUtils.Translations["RTS.SEARCHRESULT_Zertifikate"] + "\n({0})", 
                        AppUtils.Translations["RTS.SEARCHRESULT_Zertifikate"] + "\n{0}");
                    tabs.Add(AppUtils.Translations["RTS.SEARCHRESULT_Konjunkturdaten"] + "\n({0})", 
                        AppUtils.Translations["RTS.SEARCHRESULT_Konjunkturdaten"] + "\n{0}");
                    tabs.Add(AppUtils.Translations["RTS.SEARCHRESULT_Devisen"] + "\n({0})", 
                        AppUtils.Translations["RTS.SEARCHRESULT_Devisen"] + "\n{0}");
                    tabs.Add(AppUtils.Translations["RTS.SEARCHRESULT_Genussscheine"] + "\n({0})", 
                        AppUtils.Translations["RTS.SEARCHRESULT_Genussscheine"] + "\n{0}");
                    tabs.Add(AppUtils.Translations["RTS.SEARCHRESULT_Waren_Rohstoffe"] + "\n({0})", 
                        AppUtils.Translations["RTS.SEARCHRESULT_Waren_Rohstoffe"] + "\n{0}");
                    tabs.Add(AppUtils.Translations["RTS.SEARCHRESULT_Sonstige Treffer"] + "\n({0})", 
                        AppUtils.Translations["RTS.SEARCHRESULT_Sonstige Treffer"] + "\n{0}");
                    tabs.Add(AppUtils.Translations["RTS.SEARCHRESULT_Chain"] + "\n({0})", 
                        AppUtils.Translations["RTS.SEARCHRESULT_Chain"] + "\n{0}");
                    this.commonSearchTab = CreateTabControl(tabs);
                    this.commonSearchTab.Tag = "commonTab";
                    if(this.ActualTabIndex < tabs.Count)
                    {
                        this.commonSearchTab.SelectedTab =
                            this.commonSearchTab.Tabs[this.ActualTabIndex];
                    }                    
                    else
                    {
                        this.commonSearchTab.SelectedTab =
                            this.commonSearchTab.Tabs[0];
                    }
                    this.commonSearchTab.SelectedTabChanged += new SelectedTabChangedEventHandler(SearchResultTab_SelectedTabChanged);
                }

                // Runs on every read: tabs whose raw key contains "LME" or "ETF" are hidden again.
                // CreateTabControl keeps that raw key in Tag.
                foreach(UltraTab tab in this.commonSearchTab.Tabs)
                {
                    if(tab.Tag != null && tab.Tag is string)
                    {
                        if((tab.Tag as string).Contains("LME") || (tab.Tag as string).Contains("ETF"))
                        {
                            tab.Visible = false;
                        }
                    }
                }

                return this.commonSearchTab;
            }
        }

        #endregion


        /// <summary>
        /// Erstellen der Tabs zu einer Domain.
        /// </summary>
        /// <param name="tabs">Dictionary mit Schluessel -> SearckResult.Slug, Value -> Beschriftung des Tabs</param>
        /// <returns>UltraTabContol mit den übergebenen Tabs</returns>
        private UltraTabControl CreateTabControl(Dictionary<string, string> tabs)
        {
            UltraTabPageControl tabpage;
            UltraTab tab                = null;
            UltraTabControl tabControl  = new UltraTabControl();
            

            // Creates a tab and a page for each entry. Tag keeps the raw key, Key is derived from
            // it with TRANSLATION_PREFIX, and Text is the translated value. Null or empty input
            // returns an empty, undocked tab control.
            if (tabs != null && tabs.Count > 0)
            {
                tabControl.SuspendLayout();
                this.SuspendLayout();

                foreach (KeyValuePair<string, string> kvp in tabs)
                {
                    tabpage         = new UltraTabPageControl();
                    tab             = new UltraTab();
                    tab.Tag         = kvp.Key;
                    tab.Key         = Translator.TranslatePartially(kvp.Key, TRANSLATION_PREFIX, "\n({0})");
                    tab.Text        = Translator.Translation(kvp.Value);
                    tab.TabPage     = tabpage;
                    
                    tabControl.Controls.Add(tabpage);
                    tabControl.Tabs.Add(tab);
                }

                // Only the first page receives the shared result control. A WinForms control has
                // one parent, so adding it here moves it out of whatever panel or tab control held
                // it before.
                if (tabControl.Tabs.Count > 0)
                {
                    tabControl.Tabs[0].TabPage.Controls.Add(this.searchResultcontrol);
                }
                tabControl.Style = UltraTabControlStyle.FormIsBorder;
                tabControl.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.Top;
                tabControl.Dock = DockStyle.Fill;

                tabControl.ResumeLayout(false);
                this.ResumeLayout(false);
            }
           
            return tabControl;
        }

        #region Evenhandling für TabControl

        /// <summary>
        /// Records the new tab's key and index, then points this control type's history entry at
        /// this tab control with that key. The entry is only updated if it exists; none is created
        /// here. Finally the event is forwarded unless forwarding is suppressed.
        /// </summary>
        void SearchResultTab_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {

            if(e.Tab != null)
            {
                this.actualTab = e.Tab.Key;
                this.ActualTabIndex = e.Tab.Index;
            }

            if(historyControls.ContainsKey(this.controltype))
            {
                historyControls[this.controltype] =  new InnerTabControlDataObject(e.Tab.TabControl, this.actualTab);
            }
            
            if(TabSelectedChangedHandler != null && fireTabSelectedChangedEvent)
            {
                TabSelectedChangedHandler(this, e);
            }
        }

        #endregion

        #region Ui-Darstellung

        public void LoadSearchResultControl(ControlType controltype)
        {
            // Without translations nothing is built and the panel keeps its current content.
            if (AppUtils.Translations == null) return;
            this.fireTabSelectedChangedEvent = false;
            this.controltype = controltype;
            // Reset here; the uncached single-entry path in CreaterSearchInnerTabs sets a border
            // again.
            this.searchResultcontrol.BorderStyle = BorderStyle.None;
            switch (controltype)
            {
                // The three fixed layouts are built once per panel, so switching back to them
                // keeps their tabs and selection.
                case ControlType.COMMON_SEARCH:
                    this.Controls.Clear();
                    this.Controls.Add(this.CommonSearchTab);
                    break;
                case ControlType.EXCHANGE_CALENDAR:
                    this.Controls.Clear();
                    this.Controls.Add(this.ExchangeCalendarSearchTab);
                    break;
                case ControlType.DERIVATE_SEARCH:
                    this.Controls.Clear();
                    this.Controls.Add(this.DerivateSearchTab);
                    break;
                // Standardausgang: Objektsuche + Eti + News + Filter ...
                default:
                    this.Controls.Clear();
                    Control resultControl = CreateSearchInnerTabs(controltype);
                    
                    if(!historyControls.ContainsKey(controltype))
                    {
                       historyControls.Add(controltype, new InnerTabControlDataObject(resultControl, this.actualTab));
                    }
                    
                    this.Controls.Add(resultControl);
                    break;
            }
            
            // Forwarding is re-enabled only after the new layout is in place.
            this.fireTabSelectedChangedEvent = true;
        }

        public bool FireTabSelectedChangedEvent
        {
            get { return this.fireTabSelectedChangedEvent; }
            set { this.fireTabSelectedChangedEvent = value; }
        }

        #endregion

        #region IDisposable Members
        private bool isDispose = false;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Guarded by isDispose so later calls return at once. On explicit disposal it disposes and
        /// clears the result control, the latest inner tab control and the exchange calendar tab
        /// control, and removes the parameter subscription. Removing with a new delegate works
        /// because delegates compare equal by target and method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (isDispose)
                return;
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();
                if (this.searchResultcontrol != null)
                {
                    this.searchResultcontrol.Dispose();
                    this.searchResultcontrol = null;
                }

                if(this.tabControl != null)
                {
                    this.tabControl.Dispose();
                    this.tabControl = null;
                }

                if(this.exchangeCalendarSearchTab != null)
                {
                    this.exchangeCalendarSearchTab.Dispose();
                    this.exchangeCalendarSearchTab = null;
                }

                if(this.searchParameters != null)
                {
                    this.searchParameters.InnerTabBindingChange -= new EventHandler<SearchParameterSingleSelect.BindingInnerTabChangeEventArgs>(SearchParameters_InnerTabBindingChange);
                    this.searchParameters = null;
                }
            }

            base.Dispose(disposing);
            AppUtils.Logger.Info("Ende Dispose SearchResultPanel");
            isDispose = true;
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
        }

        #endregion

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
