/*
 * Hosts a page viewer inside a scrollable container, with an Infragistics toolbar for navigation,
 * page search, clipboard copy and a history drop-down. Page ids come from the toolbar, keys, data
 * objects or restored settings and reach SetPageNumber. It sends ids matching a configured regex
 * to an IndexPage control and all other ids, search ids included, to a PDLPanel, swapping the two
 * inside ControlContainer. Back and forward walk pageFlow through currentPageFlowPosition, while
 * next and back step numeric ids. Restored scroll offsets and container properties are applied
 * through PostInitialize only after both PageProcessingCompleted and ControlDisplayed have run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Core;
using MarketManager.Ui.Controls;
using MarketManager.Ui.Tools;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Data.Pages;
using MarketManager.Ui.DataObjects;
using MarketManager.Data;
using System.ComponentModel;
using MarketManager.Ui.Pages.Appearance;
using MarketManager.Ui.Pages.Style;
using MarketManager.Ui.Pages.Events;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Scrolling;
using MarketManager.Ui.Look;
using System.Text.RegularExpressions;
using PageSearchType = MarketManager.Data.Pages.PageServer.PageSearchType;

namespace MarketManager.Ui.Pages.Controls
{
    public partial class PDLWindow : System.Windows.Forms.UserControl, ISerializableControl, IControlType, IPageFrameNavigation, ISetDataObjectControl, IBookmarkControl,
        IOpenSizeControl, IReportControl, IReportOwner, IDisplayedNotificationControl, IFillDataObjectControl, ITitleControl, IGetHelpId, IDataContextOwner, INotifyDisplay
    {     
        #region ToolKey

        /// <summary>
        /// Public prefix that other code can use to recognise page data objects; nothing else in
        /// this class reads it.
        /// </summary>
        public static string DataObjectPrefix = "MMF PAGE:";
        /// <summary>
        /// Keys used to create tools through MainUi.ToolbarsCreator and to look them up in
        /// pdlToolbarsManager. The ToolClick switch matches the same key strings as literals.
        /// </summary>
        static string toolKeyClipboard = "CLIPBOARD";
        static string toolKeyPageForward = "PAGE_FORWARD";
        static string toolKeyPagePrevious = "PREVIOUS_PAGE";
        static string toolKeyPageNext = "NEXT_PAGE";
        static string toolKeyPageBack = "PAGE_BACK";
        static string toolKeyTbPageSearch = "TEXTBOX_PAGE_SEARCH";
        static string toolKeyPageSearch = "PAGE_SEARCH";
        static string toolKeyPageSearchParameter = "TEXTBOX_PAGE_SEARCH_PARAMETER";
        /// <summary>
        /// Search ids have the form "MMF_PS:&lt;text&gt;:&lt;search type number&gt;".
        /// GetPageSearchSideFromPageNumber reads a fourth and fifth colon-separated part, when
        /// present, as increment and current page.
        /// </summary>
        const string PageSearchPrefix = "MMF_PS:";

        #endregion ToolKey

        /// <summary>
        /// Set once the constructor has read a PDLWindowElement. AdjustScrollbarValues only
        /// restores scroll offsets when this is true.
        /// </summary>
        bool hasDeserialized = false;
        IPageControl currentPageControl;
        PDLPanel galsatoPageControl;
        MarketManager.Ui.Pages.DZ.IndexPage indexPage;

        private PDLWindowElement serializableProperties;

        /// <summary>
        /// Scroll offsets read from the saved element. They are held here until PostInitialize
        /// allows AdjustScrollbarValues to apply them.
        /// </summary>
        int deserializedHorizontalScrollOffset = 0;
        int deserializedVerticalScrollOffset = 0;

        /// <summary>
        /// One-time restore of the scroll offsets; it stays false while a scrollbar rejects the
        /// saved value, so the SizeChanged handler keeps retrying.
        /// </summary>
        bool m_scrollbarsAdjusted;
        /// <summary>
        /// m_pageProcessed and m_isDisplayed must both be true before PostInitialize does its
        /// one-time work, which then sets m_postInitialized.
        /// </summary>
        bool m_pageProcessed;
        bool m_isDisplayed;
        bool m_postInitialized;

        bool toolBarVisible = true;

        /// <summary>
        /// Recreated in OnLoad, so entries added before the control loads are dropped.
        /// </summary>
        List<string> pageHistory = new List<string>();
        /// <summary>
        /// Ordered navigation trail of page ids for back and forward, with the current entry at
        /// currentPageFlowPosition. The -1 start means the list is empty; the first
        /// AddPageNumberToPageFlow moves the position to 0.
        /// </summary>
        List<string> pageFlow = new List<string>();
        int currentPageFlowPosition = -1;
        bool extendedPageSearch = false;
        bool isDeserializing = false;
        bool isDeserializeSize = false;
        /// <summary>
        /// Size reported through OpenBounds. It starts at 640x370 and is replaced on each
        /// PageSizeChanged with the page size plus toolbar height.
        /// </summary>
        System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(Point.Empty, new System.Drawing.Size(640, 370));
        /// <summary>
        /// Maps the uppercased display name of a search, as shown in the history combo, back to its
        /// raw "MMF_PS:" id. CheckPageChangedOnToolbar uses it when such a name is picked from the
        /// drop-down.
        /// </summary>
        private Dictionary<string, string> pageNumberForPageSearch = new Dictionary<string, string>();
        /// <summary>
        /// True after a key press in a toolbar tool and false after a click or drop-down close. It
        /// tells CheckPageChangedOnToolbar whether search-like combo text was typed or selected.
        /// </summary>
        private bool isUserTypingPage = false;
        private DataContext dataContext;

        private MarketManager.Ui.Scrolling.ScrollableTableControl ControlContainer;
        private UltraToolbarsManager pdlToolbarsManager;
        private System.Windows.Forms.Panel PDLWindow_Fill_Panel;
        private UltraToolbarsDockArea _PDLWindow_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _PDLWindow_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _PDLWindow_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _PDLWindow_Toolbars_Dock_Area_Bottom;
        private System.ComponentModel.IContainer components = null;
        private bool disposed = false;

        /// <summary>
        /// Only a PDLWindowElement triggers setup; any other properties object leaves the control
        /// without toolbar tools or page control. Failures are logged and swallowed, so a broken
        /// element still yields a window. isDeserializing is reset in finally whatever happens.
        /// </summary>
        public PDLWindow(ISerializableProperties properties)
        {
            if (properties is PDLWindowElement)
            {
                try
                {
                    isDeserializing = true;
                    isDeserializeSize = true;
                    // Fetched before InitializeComponent, because AddGalsatoPageControl later
                    // hands this context to the new PDLPanel.
                    dataContext = MainUi.Instance.DataCore.DataContextManager.GetContext(this);

                    InitializeComponent();
                    SetAdditionalProperties();

                    serializableProperties = properties as PDLWindowElement;

                    deserializedHorizontalScrollOffset = serializableProperties.ControlProperties.HorizontalScrollPosition;
                    deserializedVerticalScrollOffset = serializableProperties.ControlProperties.VerticalScrollPosition;

                    // Forces the container's window handle to exist before the page panel is added
                    // to it and the saved scroll offsets are later applied.
                    if (!ControlContainer.IsHandleCreated)
                    {
                        ControlContainer.CreateControl();
                    }
                    hasDeserialized = true;
                    // Must come before the ThemeManagerHelper is built, because
                    // ApplyAppearanceChanges dereferences galsatoPageControl and
                    // currentPageControl.
                    AddGalsatoPageControl();
                    
                    themeManagerHelper = new MarketManager.Ui.Look.ThemeManagerHelper(
                        new MarketManager.Ui.Look.ThemeManagerHelper.ApplyAppearanceChangesDelegate(this.ApplyAppearanceChanges),
                        serializableProperties);

                    galsatoPageControl.Deserialize(serializableProperties);

                    toolBarVisible = serializableProperties.ShowToolbar;
                    pdlToolbarsManager.Toolbars[0].Visible = toolBarVisible;
                    pdlToolbarsManager.ToolbarSettings.ToolSpacing = 0;
                    pdlToolbarsManager.Tools[0].SharedProps.Caption = Translator.Translation("TB_PAGE_HISTORY");

                    ToolBase tempTool;
                    // The search text and type are restored only when MainUi offers the page
                    // search textbox tool, the same condition under which SetAdditionalProperties
                    // created it.
                    if (MainUi.Instance.TryGetTool(toolKeyTbPageSearch, out tempTool))
                    {
                        (pdlToolbarsManager.Toolbars["PDLToolbar"].Tools["TEXTBOX_PAGE_SEARCH"] as TextBoxTool).Text = serializableProperties.SearchText;
                        SelectedSearchType = (PageSearchType)serializableProperties.SearchType;
                    }

                    // A restored numeric id such as "12" enables next and back at once; a search
                    // id disables them.
                    SetNextForwardPageButtonEnableByPageId(serializableProperties.PageNumber);
                }
                catch (Exception e)
                {
                    MarketManager.Core.AppUtils.Logger.Info(e);
                }
                finally
                {
                    isDeserializing = false;
                }
            }
        }

        /// <summary>
        /// Default window with an element whose page is "1", so it goes through the full
        /// constructor path.
        /// </summary>
        public PDLWindow()
            : this(new PDLWindowElement(null, "1"))
        {
        }

        /// <summary>
        /// Passed to the ThemeManagerHelper as its callback. It styles the toolbar and gives the
        /// window, the panel, the container and the current page control the content appearance
        /// from the stored element.
        /// </summary>
        private void ApplyAppearanceChanges(ThemeManagerHelper helper)
        {
            helper.AppearanceManager.ApplyAppearance(this.pdlToolbarsManager);

            var appearance = this.serializableProperties.Appearances.Content;
            this.BackColor = appearance.DefaultBackground;
            this.galsatoPageControl.BackColor = this.BackColor;
            this.ControlContainer.ApplyAppearance(appearance);

            this.currentPageControl.ContentAppearance = appearance;
        }

        /// <summary>
        /// Reads and writes the value of the search type combo. A value that is not a
        /// PageSearchType falls back to ExactMatch with a log entry. A failed assignment, for
        /// example when the combo was never created and the cast gives null, is logged instead of
        /// thrown.
        /// </summary>
        private PageSearchType SelectedSearchType
        {
            get
            {
                var value = (pdlToolbarsManager.Toolbars["PDLToolbar"].Tools[toolKeyPageSearchParameter] as ComboBoxTool).Value;
                if (value is PageSearchType)
                    return (PageSearchType)value;
                else
                {
                    AppUtils.Logger.Info("PDLWindow: Selektierter Suchtyp wurde nicht erkannt.");
                    return PageSearchType.ExactMatch;
                }
            }
            set
            {
                try
                {
                    (pdlToolbarsManager.Toolbars["PDLToolbar"].Tools[toolKeyPageSearchParameter] as ComboBoxTool).Value = value;
                }
                catch(Exception e)
                {
                    AppUtils.Logger.Info("PDLWindow: SelectedSearchType konnte nicht zugewiesen werden: " + e.ToString());
                }
            }
        }

        /// <summary>
        /// Attached to the search textbox's ToolKeyDown, so Return in the box starts the search.
        /// The manager-wide ToolKeyDown handler also sees that key.
        /// </summary>
        private void pdlToolKeyEventHandler(object sender, ToolKeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                PageSearch();
            }
        }

        /// <summary>
        /// Builds a search id from the textbox and the selected type and sends it to the page
        /// control. An empty box does nothing. Example: text "abc" with type 0 gives
        /// "MMF_PS:abc:0".
        /// </summary>
        public void PageSearch()
        {
            var pageNumber = (pdlToolbarsManager.Toolbars["PDLToolbar"].Tools["TEXTBOX_PAGE_SEARCH"] as TextBoxTool).Text;
            
            if (pageNumber.Equals(""))
                return;

            string newPageNumber = PageSearchPrefix;
            newPageNumber += pageNumber;
            newPageNumber += ":" + ((int)SelectedSearchType).ToString();
            
            // Collapses doubled colons so that text with a leading colon does not create an empty
            // part. Example: ":abc" gives "MMF_PS::abc:0", which becomes "MMF_PS:abc:0", so the
            // text stays at index 1.
            while (newPageNumber.Contains("::"))
            {
                newPageNumber = newPageNumber.Replace("::", ":");
            }

            // From the IndexPage, the id goes through SetPageNumber, which swaps back to the
            // PDLPanel because search ids never match the IndexPage route. Otherwise the id is
            // stored and passed straight to the panel, which skips the PageNumber setter's
            // equality check.
            if (this.currentPageControl.GetType() == typeof(MarketManager.Ui.Pages.DZ.IndexPage))
                this.SetPageNumber(newPageNumber);
            else
            {
                currentPageNumber = newPageNumber;
                currentPageControl.SetPageNumber(newPageNumber);
            }
        }

        /// <summary>
        /// Works out which result page of a search an id points at. Ids with fewer than four parts
        /// count as page 1. Example: "MMF_PS:abc:0:10:20" gives increment 10 and current 20, so
        /// (20+10)/10 = 3. An id with exactly four parts, a non-numeric part or an increment of 0
        /// throws inside the try, and the result is -1.
        /// </summary>
        private int GetPageSearchSideFromPageNumber(string pageNumber)
        {
            int currentPageSearchSide = -1;
            try
            {
                string[] currentPageSearchSplitPageNumber = pageNumber.Split(':');

                // Alte Seitenbezeichnung
                if (currentPageSearchSplitPageNumber.Length < 4)
                {
                    return 1;
                }

                int increment = int.Parse(currentPageSearchSplitPageNumber[3]);
                int currentPage = int.Parse(currentPageSearchSplitPageNumber[4]);

                currentPageSearchSide = (currentPage + increment) / increment;
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("Can not get the pageSearchSide from '" + pageNumber + "'.");
                AppUtils.Logger.Info(ex.ToString());
                return -1;
            }
            return currentPageSearchSide;
        }

        /// <summary>
        /// Builds the label the history combo shows for a search id: the translated
        /// "PAGE.SEARCH_FOR" text, the quoted search text and the side number. Example:
        /// "MMF_PS:abc:0" becomes "&lt;translation&gt;: 'abc' (1)". A string without a colon gives
        /// "".
        /// </summary>
        private string GetPageSearchPageNumberShowName(string pageNumber)
        {
            try
            {
                string[] currentPageSearchSplitPageNumber = pageNumber.Split(':');
                int pageSearchSide = GetPageSearchSideFromPageNumber(pageNumber);

                if (currentPageSearchSplitPageNumber.Length < 2)
                    return "";
                return Translator.Translation("PAGE.SEARCH_FOR") + ": '" + currentPageSearchSplitPageNumber[1] + "' (" + pageSearchSide + ")";
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("Undefinierbare Sucheingabe");
                AppUtils.Logger.Info(ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Sets additional properties
        /// </summary>
        private void SetAdditionalProperties()
        {
            var toolbar = pdlToolbarsManager.Toolbars["PDLToolbar"];
            toolbar.Settings.ToolSpacing = 2;
            // Without MainUi or its ToolbarsCreator, the toolbar keeps only the history combo from
            // InitializeComponent.
            if (MainUi.Instance != null && MainUi.Instance.ToolbarsCreator != null)
            {
                // Each tool is created in the manager first and then added to the toolbar by key;
                // AddTool needs the key to exist in the manager already.
                MainUi.Instance.ToolbarsCreator.CreateTool(pdlToolbarsManager, toolKeyPagePrevious);
                MainUi.Instance.ToolbarsCreator.CreateTool(pdlToolbarsManager, toolKeyClipboard);
                MainUi.Instance.ToolbarsCreator.CreateTool(pdlToolbarsManager, toolKeyPageForward);
                MainUi.Instance.ToolbarsCreator.CreateTool(pdlToolbarsManager, toolKeyPageBack);
                MainUi.Instance.ToolbarsCreator.CreateTool(pdlToolbarsManager, toolKeyPageNext);

                toolbar.Tools.AddTool(toolKeyPagePrevious);
                toolbar.Tools.AddTool(toolKeyPageForward);
                toolbar.Tools.AddTool(toolKeyClipboard);
                toolbar.Tools.AddTool(toolKeyPageBack);
                toolbar.Tools.AddTool(toolKeyPageNext);

                (pdlToolbarsManager.Tools["TB_PAGE_HISTORY"] as ComboBoxTool).ToolValueChanged += PDLWindow_ToolValueChanged;
                
                ToolBase tempTool;
                // The search textbox, the search button and the search type combo are each added
                // only if MainUi knows a tool with that key, so a window can have any subset of
                // them.
                if (MainUi.Instance.TryGetTool(toolKeyTbPageSearch, out tempTool))
                {
                    MainUi.Instance.ToolbarsCreator.CreateTool(pdlToolbarsManager, toolKeyTbPageSearch);

                    toolbar.Tools.AddTool(toolKeyTbPageSearch);

                    TextBoxTool textBoxPageSearch = pdlToolbarsManager.Toolbars["PDLToolbar"].Tools["TEXTBOX_PAGE_SEARCH"] as TextBoxTool;
                    textBoxPageSearch.ToolKeyDown += pdlToolKeyEventHandler;
                }
                if (MainUi.Instance.TryGetTool(toolKeyPageSearch, out tempTool))
                {
                    MainUi.Instance.ToolbarsCreator.CreateTool(pdlToolbarsManager, toolKeyPageSearch);
                    toolbar.Tools.AddTool(toolKeyPageSearch);
                }
                if (MainUi.Instance.TryGetTool(toolKeyPageSearchParameter, out tempTool))
                {
                    MainUi.Instance.ToolbarsCreator.CreateTool(pdlToolbarsManager, toolKeyPageSearchParameter);
                    toolbar.Tools.AddTool(toolKeyPageSearchParameter);

                    var searchParameterComboBox = pdlToolbarsManager.Toolbars["PDLToolbar"].Tools["TEXTBOX_PAGE_SEARCH_PARAMETER"] as ComboBoxTool;
                    // Fills the search type combo with five search types. Each caption comes from
                    // the translation key "PAGE_SEARCH_PARAMETER_" plus the uppercased enum name.
                    // Index 0, ExactMatch, is preselected.
                    foreach(PageSearchType item in new PageSearchType[]{
                                                                PageSearchType.ExactMatch, 
                                                                PageSearchType.ExactMatchMultiPage, 
                                                                PageSearchType.ExactMatchSimpleIterateCaseInsensitive,
                                                                PageSearchType.ExactMatchDirectNav,
                                                                PageSearchType.ExactMatchSimpleIterateCaseInsensitiveMultiPage})
                    {
                        searchParameterComboBox.ValueList.ValueListItems.Add(item, Translator.Translation("PAGE_SEARCH_PARAMETER_" + item.ToString().ToUpper()));
                    }
                    searchParameterComboBox.SelectedIndex = 0;

                    // The type combo stays on the toolbar but is hidden unless the
                    // PAGE_SEARCH_EXTENDED setting is true. Searches then always use the
                    // preselected ExactMatch.
                    extendedPageSearch = AppUtils.Settings.GetBool("PAGE_SEARCH_EXTENDED", false);
                    if (!extendedPageSearch)
                    {
                        searchParameterComboBox.CustomizedVisible = DefaultableBoolean.False;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the image to a tool
        /// </summary>
        /// <param name="toolKey">Tool key</param>
        /// <param name="image">Image</param>
        private void SetToolImage(string toolKey, Image image)
        {
            // Only tools already in the manager get an image; an error while assigning it is
            // logged, not thrown.
            if (pdlToolbarsManager.Tools.Exists(toolKey))
            {
                try
                {
                    pdlToolbarsManager.Tools[toolKey].SharedProps.AppearancesSmall.AppearanceOnToolbar.Image = image;
                }
                catch (Exception details)
                {
                    AppUtils.Logger.Info(details);
                }
            }
        }

        /// <summary>
        /// Each resize retries the scroll restore. The handler detaches itself once
        /// AdjustScrollbarValues has accepted the saved offsets.
        /// </summary>
        private void PDLWindow_SizeChanged(object sender, EventArgs e)
        {
           AdjustScrollbarValues(galsatoPageControl);
           if (m_scrollbarsAdjusted)
               this.SizeChanged -= PDLWindow_SizeChanged;
        }

        void PDLWindow_ToolValueChanged(object sender, ToolEventArgs e)
        {
        }


        /// <summary>
        /// Translates all Tools of the PDLToolbarsManager
        /// </summary>
        void TranslateTools()
        {
            foreach (ToolBase tool in pdlToolbarsManager.Tools)
            {
                if (tool.SharedProps.Caption == null)
                {
                    tool.SharedProps.Caption = tool.Key;
                }

                tool.SharedProps.Caption = AppUtils.Translations[tool.SharedProps.Caption];
                tool.SharedProps.ToolTipText = tool.SharedProps.Caption;
            }
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Skipped in the designer. At runtime it sizes the container to the fill panel, takes
            // the panel's back colour and hooks panel and window events. AdjustScrollbarValues
            // does nothing here until PostInitialize has set m_postInitialized.
            if (!this.DesignMode)
            {
                pageHistory = new List<string>();
                BackColor = galsatoPageControl.BackColor;
                ControlContainer.BackColor = galsatoPageControl.BackColor;
                ControlContainer.Location = new Point(0, 0);
                ControlContainer.Width = PDLWindow_Fill_Panel.Width;
                ControlContainer.Height = PDLWindow_Fill_Panel.Height;
                galsatoPageControl.BackColorChanged += PDLPanel_BackColorChanged;
                galsatoPageControl.OnPagenumberChanged += PDLPanel_OnPagenumberChanged;
                galsatoPageControl.KeyUp += ProcessKeyUp;
                this.KeyUp += ProcessKeyUp;
                this.SizeChanged +=PDLWindow_SizeChanged;
                AdjustScrollbarValues(galsatoPageControl);
            }
        }
        /// <summary>
        /// Creates the PDLPanel once and reuses it after switches to the IndexPage. ClearControls
        /// removes whatever page is shown and resets the scrollbars before the panel is added.
        /// </summary>
        private void AddGalsatoPageControl()
        {
            if (galsatoPageControl == null)
            {
                galsatoPageControl = new PDLPanel();
                galsatoPageControl.DataContext = this.DataContext;
            }
            currentPageControl = galsatoPageControl;
            galsatoPageControl.Location = new Point(0, 0);
            galsatoPageControl.Size = this.Size;
            ClearControls();
            ControlContainer.AddControl(galsatoPageControl);
            galsatoPageControl.Name = "PDLPanel";
            galsatoPageControl.TabIndex = 0;

            // Each handler is removed before it is added, so re-adding the panel after an
            // IndexPage switch leaves only one subscription per event.
            galsatoPageControl.PageSizeChanged -= galsatoPageControl_PageSizeChanged;
            galsatoPageControl.PageSizeChanged += galsatoPageControl_PageSizeChanged;
            galsatoPageControl.PageProcessed -= galsatoPageControl_PageProcessed;
            galsatoPageControl.PageProcessed += galsatoPageControl_PageProcessed;
            galsatoPageControl.ToolbarVisibleChanged -= galsatoPageControl_ToolbarVisibleChanged;
            galsatoPageControl.ToolbarVisibleChanged += galsatoPageControl_ToolbarVisibleChanged;
        }

        /// <summary>
        /// Keeps the panel's title in a field; Title returns it only when no page control is set.
        /// </summary>
        private void galsatoPageControl_PageProcessed(PDLPanel sender, Size newSize)
        {
            title = sender.getTitle();
        }

        /// <summary>
        /// passt die Bedienelemente im ControlContainer an die neuen Dimensionen an
        /// </summary>
        /// <param name="control"></param>
        void AdjustScrollbarValues(Control control)
        {
            // Runs once, and only for a restored window after PostInitialize. A scrollbar may not
            // keep a value beyond its current range, so the flag is set only when both values read
            // back unchanged. Otherwise the next SizeChanged tries again.
            if (hasDeserialized && !m_scrollbarsAdjusted && m_postInitialized)
            {
                this.SuspendLayout();
                try
                {
                    ControlContainer.ScrollbarHelper.HorizontalScrollBar.Value = deserializedHorizontalScrollOffset;
                    ControlContainer.ScrollbarHelper.VerticalScrollBar.Value = deserializedVerticalScrollOffset;

                    if (ControlContainer.ScrollbarHelper.HorizontalScrollBar.Value == deserializedHorizontalScrollOffset &&
                        ControlContainer.ScrollbarHelper.VerticalScrollBar.Value == deserializedVerticalScrollOffset)
                    {
                        m_scrollbarsAdjusted = true;
                    }
                    // Re-initialises both scrollbars after the values are set, whether or not they
                    // were accepted.
                    ControlContainer.InitVerticalScrollBar(ControlContainer.ScrollbarHelper.VerticalScrollBar);
                    ControlContainer.InitHorizontalScrollBar(ControlContainer.ScrollbarHelper.HorizontalScrollBar);
                }
                catch (Exception e)
                {
                    AppUtils.Logger.Info(e);
                }
                this.ResumeLayout();
            }
        }

        private void galsatoPageControl_PageSizeChanged(PDLPanel sender, Size newSize)
        {
            PageSizeChanged(newSize);
        }

        /// <summary>
        /// Asks MainUi to resize the window to the page plus the toolbar strip: 44 pixels with the
        /// toolbar visible, 22 when hidden. Example: a 600x400 page with a visible toolbar requests
        /// 600x444, which also becomes OpenBounds.
        /// </summary>
        private void PageSizeChanged(Size newSize)
        {
            int toolbarHeight = 0;
            if (pdlToolbarsManager.Toolbars[0].Visible)
            {
                toolbarHeight = 44;
            }
            else
            {
                toolbarHeight = 22;
            }
            var newSize1 = new Size(newSize.Width, newSize.Height + toolbarHeight);

            bounds = new System.Drawing.Rectangle(Point.Empty, newSize1);
            MainUi.Instance.AutoSizeRequest(this, newSize1);
        }

        /// <summary>
        /// Swaps the IndexPage in. It gets the current appearance, and m_pageProcessed is set here
        /// directly, so PostInitialize can finish once the window has been displayed.
        /// </summary>
        private void AddDZIndexPageControl()
        {
            if (indexPage == null)
            {
                indexPage = new MarketManager.Ui.Pages.DZ.IndexPage();
                indexPage.DataContext = this.DataContext;
            }

            indexPage.Location = new Point(0, 0);
            indexPage.Size = this.Size;
            indexPage.TabIndex = 0;

            currentPageControl = indexPage;
            this.ApplyAppearanceChanges(themeManagerHelper);
            indexPage.ToolbarVisibleChanged -= indexPage_ToolbarVisibleChanged;
            indexPage.ToolbarVisibleChanged += indexPage_ToolbarVisibleChanged;
            ClearControls();
            ControlContainer.AddControl(indexPage);
            m_pageProcessed = true;
            PostInitialize();
        }

        void galsatoPageControl_ToolbarVisibleChanged(object sender, ToolbarVisibleChangedEvent e)
        {
            SetToolbarVisibleState(e);
        }

        void indexPage_ToolbarVisibleChanged(object sender, ToolbarVisibleChangedEvent e)
        {
            SetToolbarVisibleState(e);
        }

        /// <summary>
        /// The page controls can show or hide the toolbar. The state is kept in toolBarVisible so
        /// the SerializableProperties getter saves it.
        /// </summary>
        void SetToolbarVisibleState(ToolbarVisibleChangedEvent e)
        {
            toolBarVisible = e.CurrentState;
            pdlToolbarsManager.Toolbars[0].Visible = toolBarVisible;
        }

        /// <summary>
        /// Keeps the history combo in step when the panel changes page itself. A search id is shown
        /// by its display name, with the raw id kept in the combo's Tag; other ids are shown as
        /// they are.
        /// </summary>
        void PDLPanel_OnPagenumberChanged(PDLPanel sender, string newPagenumber)
        {
            if(IsPageSearch(newPagenumber))
            {
                string[] currentPageSearchSplitPageNumber = newPagenumber.Split(':');
                int pageSearchSide = GetPageSearchSideFromPageNumber(newPagenumber);

                (pdlToolbarsManager.Tools["TB_PAGE_HISTORY"] as ComboBoxTool).Tag = newPagenumber;
                (pdlToolbarsManager.Tools["TB_PAGE_HISTORY"] as ComboBoxTool).Text = Translator.Translation("PAGE.SEARCH_FOR") + ": '" + currentPageSearchSplitPageNumber[1] + "' (" + pageSearchSide + ")";
            }
            else
                (pdlToolbarsManager.Tools["TB_PAGE_HISTORY"] as ComboBoxTool).Text = newPagenumber;
            SetNextForwardPageButtonEnableByPageId(newPagenumber);
        }


        /// <summary>
        /// Handles an entry confirmed in the history combo or the search textbox, and always
        /// returns true. In the combo, text starting with the uppercased search label is mapped
        /// back to its raw id when picked from the list. Typed search text or typed raw search ids
        /// are not loaded; the panel shows its wrong-search-typing notice instead.
        /// </summary>
        bool CheckPageChangedOnToolbar(ToolBase tool, bool addPageNumberToPageFlow, bool navigateTroughPageFlow)
        {
            bool changedPage = true;

            if (tool.Key.Equals("TB_PAGE_HISTORY"))
            {
                ComboBoxTool comboBox = tool as ComboBoxTool;

                if (!PageNumber.Equals(comboBox.Text))
                {
                    // The combo uses CharacterCasing.Upper, so its text is compared with the
                    // uppercased translation.
                    if (comboBox.Text.StartsWith(Translator.Translation("PAGE.SEARCH_FOR").ToUpper()))
                    {
                        if (isUserTypingPage)
                        {
                            // Typed text equal to the label of the search already shown is
                            // ignored, so no notice appears.
                            if (comboBox.Text.ToUpper().Equals(GetPageSearchPageNumberShowName(currentPageNumber).ToUpper()))
                                return changedPage;
                            SetNextForwardPageButtonEnableByPageId(comboBox.Text);
                            galsatoPageControl.CreateWrongPageSearchTyping();
                            return changedPage;
                        }
                        else
                        {
                            if(pageNumberForPageSearch.ContainsKey(comboBox.Text))
                                PageNumber = pageNumberForPageSearch[comboBox.Text];
                        }
                    }
                    else if (IsPageSearch(comboBox.Text))
                    {
                        if (isUserTypingPage)
                        {
                            SetNextForwardPageButtonEnableByPageId(comboBox.Text);
                            galsatoPageControl.CreateWrongPageSearchTyping();
                            return changedPage;
                        }
                    }
                    else
                    {
                        PageNumber = comboBox.Text;
                    }
                    // The combo text itself is added to the flow; for a search picked from the
                    // list, that is its display label.
                    if (addPageNumberToPageFlow)
                    {
                        AddPageNumberToPageFlow(comboBox.Text);
                    }
                }
            }
            if (tool.Key.Equals("TEXTBOX_PAGE_SEARCH"))
            {
                // For the search textbox, only the id is built, stored and optionally added to the
                // flow. PageSearch, called right after by the click handler, loads the page.
                string newPageNumber = PageSearchPrefix;
                newPageNumber += (pdlToolbarsManager.Toolbars["PDLToolbar"].Tools["TEXTBOX_PAGE_SEARCH"] as TextBoxTool).Text;
                newPageNumber += ":" + ((int)SelectedSearchType).ToString();

                if (addPageNumberToPageFlow)
                {
                    AddPageNumberToPageFlow(newPageNumber);
                }

                currentPageNumber = newPageNumber;
            }
            return changedPage;
        }

        /// <summary>
        /// Attached to both the window and the panel. Ctrl+Shift+P shows the panel's page text, and
        /// PageUp and PageDown step back and forward through pageFlow.
        /// </summary>
        private void ProcessKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.P && (e.Control && e.Shift))
            {
                galsatoPageControl.ShowPageText();
            }
            else if (e.KeyCode == Keys.PageUp)
            {
                DecrementCurrentFlowPosition();
            }
            else if (e.KeyCode == Keys.PageDown)
            {
                IncrementCurrentFlowPosition();
            }
        }

        private void PDLPanel_BackColorChanged(object sender, EventArgs e)
        {
            BackColor = galsatoPageControl.BackColor;
            ControlContainer.BackColor = galsatoPageControl.BackColor;
        }

        /// <summary>
        /// Setting the current value again does nothing. A new value is stored before SetPageNumber
        /// runs, so the page control and the combo see the new id.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string PageNumber
        {
            get { return currentPageNumber; }
            set
            {
                if (!currentPageNumber.Equals(value))
                {
                    currentPageNumber = value;
                    SetPageNumber(value);
                }
            }
        }

        /// <summary>
        /// Handles Ctrl+Shift+P only while the PDLPanel is the current page control.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.KeyCode == Keys.P && (e.Control && e.Shift))
            {
                if (currentPageControl is PDLPanel)
                {
                    galsatoPageControl.ShowPageText();
                }
            }
        }

        /// <summary>
        /// Null or empty ids are ignored. Otherwise the current page is cleared, and the id picks
        /// the control: a match of the configured regex that is not a search id goes to the
        /// IndexPage, and everything else goes to the PDLPanel. The control is swapped only when
        /// the other one is current. The history combo is then updated as in
        /// PDLPanel_OnPagenumberChanged.
        /// </summary>
        private void SetPageNumber(string pageNumber)
        {
            if (pageNumber != null && pageNumber.Length > 0)
            {
                currentPageControl.ClearPage();
                if(IsSpecialCustomerPageId(pageNumber) && !IsPageSearch(pageNumber))
                {
                    if (!(currentPageControl is MarketManager.Ui.Pages.DZ.IndexPage))
                    {
                        // add DZ page
                        AddDZIndexPageControl();
                    }
                    // Seitenzahl setzen
                    currentPageControl.SetPageNumber(pageNumber);
                }
                else
                {
                    if (!(currentPageControl is PDLPanel))
                    {
                        // add verwendungsdaten page control
                        AddGalsatoPageControl();
                    }
                    // Seitenzahl setzen
                    currentPageControl.SetPageNumber(pageNumber);
                }

                if(IsPageSearch(pageNumber))
                {
                    int pageSearchSide = GetPageSearchSideFromPageNumber(pageNumber);

                    (pdlToolbarsManager.Tools["TB_PAGE_HISTORY"] as ComboBoxTool).Tag = pageNumber;
                    string[] currentPageSearchSplitPageNumber = pageNumber.Split(':');
                    (pdlToolbarsManager.Tools["TB_PAGE_HISTORY"] as ComboBoxTool).Text = Translator.Translation("PAGE.SEARCH_FOR") + ": '" + currentPageSearchSplitPageNumber[1] + "' (" + pageSearchSide + ")";
                }        
                else (pdlToolbarsManager.Tools["TB_PAGE_HISTORY"] as ComboBoxTool).Text = pageNumber;
            }
        }

        /// <summary>
        /// The pattern comes from the application setting PAGES_VALID_PAGE_ID_REGEX and is compiled
        /// again on each call. Regex.IsMatch succeeds on a match anywhere in the id unless the
        /// pattern anchors it.
        /// </summary>
        private bool IsSpecialCustomerPageId(string pageNumber)
        {
            string pattern = AppUtils.ApplicationSettings["PAGES_VALID_PAGE_ID_REGEX"];
            Regex regex = new Regex(pattern);
            return regex.IsMatch(pageNumber);
        }

        /// <summary>
        /// Next page and page back step a numeric page number only (IncrementPage, DecrementPage),
        /// so they are enabled for a numeric page id and disabled for a search id or other text.
        /// </summary>
        private void SetNextForwardPageButtonEnableByPageId(string pageId)
        {
            int number;
            // Int32.TryParse also accepts surrounding whitespace and a sign, so " 12" or "-3"
            // enable both buttons.
            bool numeric = Int32.TryParse(pageId, out number);
            foreach (string key in new[] { toolKeyPageNext, toolKeyPageBack })
            {
                if (pdlToolbarsManager.Tools.Exists(key))
                    pdlToolbarsManager.Tools[key].SharedProps.Enabled = numeric;
            }
        }

        /// <summary>
        /// Case-sensitive prefix test; the uppercase display labels built by
        /// GetPageSearchPageNumberShowName never start with this prefix.
        /// </summary>
        private static bool IsPageSearch(string pageNumber)
        {
            return pageNumber.StartsWith(PageSearchPrefix);
        }

        #region SerializeControlProperties

        ISerializableProperties ISerializableControl.SerializableProperties
        {
            get { return SerializableProperties; }
        }

        /// <summary>
        /// Replaces the stored element with the panel's current one, then writes the window's
        /// scroll positions, bounds, container properties, toolbar state, page id and search
        /// settings into it. Later readers of serializableProperties, such as PostInitialize and
        /// ApplyAppearanceChanges, see this new object.
        /// </summary>
        public PDLWindowElement SerializableProperties
        {
            get
            {
                serializableProperties = galsatoPageControl.SerializableProperties;

                ControlProperties controlProperties = serializableProperties.ControlProperties;
                controlProperties.HorizontalScrollPosition = ControlContainer.ScrollbarHelper.HorizontalScrollBar.Value;
                controlProperties.VerticalScrollPosition = ControlContainer.ScrollbarHelper.VerticalScrollBar.Value;

                // set PDLWindow own properties
                // Bounds
                controlProperties.Bounds = Bounds;
                // ContainerProperties
                if (MainUi.Instance != null)
                {
                    controlProperties.ContainerProperties = MainUi.Instance.GetContainerProperties(this);
                }

                serializableProperties.ShowToolbar = toolBarVisible;
                serializableProperties.PageNumber = currentPageNumber;

                ToolBase tempTool;
                if (MainUi.Instance != null && MainUi.Instance.TryGetTool(toolKeyTbPageSearch, out tempTool))
                {
                    serializableProperties.SearchText = (pdlToolbarsManager.Toolbars["PDLToolbar"].Tools["TEXTBOX_PAGE_SEARCH"] as TextBoxTool).Text;
                    serializableProperties.SearchType = (int)SelectedSearchType;
                }

                return serializableProperties;
            }
        }

        #endregion SerializeControlProperties

        public ControlType ControlType
        {
            get
            {
                return ControlType.Pdl;
            }
        }

        /// <summary>
        /// Any click ends typing mode. PREVIOUS_PAGE and PAGE_FORWARD move through pageFlow;
        /// PAGE_BACK and NEXT_PAGE step the numeric id. The search button adds the search id to the
        /// flow before PageSearch loads it.
        /// </summary>
        private void pdlToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            isUserTypingPage = false;
            switch (e.Tool.Key)
            {
                case "PREVIOUS_PAGE":
                    DecrementCurrentFlowPosition();
                    break;
                case "PAGE_BACK":
                    DecrementPage();
                    break;
                case "PAGE_FORWARD":
                    IncrementCurrentFlowPosition();
                    break;
                case "NEXT_PAGE":
                    IncrementPage();
                    break;
                case "CLIPBOARD":
                    currentPageControl.CopyPageDataToClipBoard();
                    break;
                case "TB_PAGE_SEARCH":
                case "PAGE_SEARCH":
                    CheckPageChangedOnToolbar((pdlToolbarsManager.Toolbars["PDLToolbar"].Tools["TEXTBOX_PAGE_SEARCH"] as TextBoxTool), true, false);
                    PageSearch();
                    break;
            }
        }

        /// <summary>
        /// Search ids also register their uppercased display label, so a label later picked from
        /// the uppercase combo can be mapped back to the raw id. The history list itself stores the
        /// uppercased id.
        /// </summary>
        public void AddPageNumberToHistory(string pageNumber)
        {
            if (!pageHistory.Contains(pageNumber))
            {
                if (IsPageSearch(pageNumber))
                {
                    string currentPageSearchShownName = GetPageSearchPageNumberShowName(pageNumber);
                    if(!pageNumberForPageSearch.ContainsKey(currentPageSearchShownName.ToUpper()))
                    {
                        pageNumberForPageSearch.Add(currentPageSearchShownName.ToUpper(), pageNumber);
                    }
                }

                pageHistory.Add(pageNumber.ToUpper());
            }
        }

        /// <summary>
        /// Drops every entry after the current position before appending, the way a browser forgets
        /// forward pages. Example: flow [A, B, C] at position 0, adding D, gives [A, D] at position
        /// 1.
        /// </summary>
        public void AddPageNumberToPageFlow(string pageNumber)
        {
            // remove all pages > current position
            int firstOutIndex = currentPageFlowPosition + 1;
            if (firstOutIndex <= (pageFlow.Count - 1))
            {
                int count = pageFlow.Count - firstOutIndex;
                pageFlow.RemoveRange(firstOutIndex, count);
            }

            pageFlow.Add(pageNumber);
            currentPageFlowPosition++;
        }

        /// <summary>
        /// Expects currentPageFlowPosition to be inside pageFlow. Going through PageNumber means an
        /// id equal to the current one is not reloaded.
        /// </summary>
        public void SetPageNumberFromCurrentFlowPosition()
        {
            string pageNumber = (string)pageFlow[currentPageFlowPosition];
            PageNumber = pageNumber;
        }

        /// <summary>
        /// Does nothing at the last entry; DecrementCurrentFlowPosition likewise stops at entry 0.
        /// </summary>
        public void IncrementCurrentFlowPosition()
        {
            if (currentPageFlowPosition < pageFlow.Count - 1)
            {
                currentPageFlowPosition++;
                SetPageNumberFromCurrentFlowPosition();
            }
        }

        public void DecrementCurrentFlowPosition()
        {
            if (currentPageFlowPosition > 0)
            {
                currentPageFlowPosition--;
                SetPageNumberFromCurrentFlowPosition();
            }
        }

        /// <summary>
        /// Works only for numeric ids: "12" becomes "13" and is also appended to the flow. Search
        /// ids and other text leave the page unchanged.
        /// </summary>
        public void IncrementPage()
        {
            int pageNumber = 0;
            if (Int32.TryParse(PageNumber, out pageNumber))
            {
                pageNumber++;
                PageNumber = pageNumber.ToString();
                AddPageNumberToPageFlow(pageNumber.ToString());
            }
        }

        public void DecrementPage()
        {
            int pageNumber = 0;
            if (Int32.TryParse(PageNumber, out pageNumber))
            {
                // The page never goes below 1: "1" stays "1", and "2" becomes "1".
                if (pageNumber > 1)
                {
                    pageNumber--;
                    PageNumber = pageNumber.ToString();
                    AddPageNumberToPageFlow(pageNumber.ToString());
                }
            }
        }

        public List<string> PagFlowList
        {
            get { return pageFlow; }
        }

        public int CurrentFlowPosition
        {
            get { return currentPageFlowPosition; }
            set { currentPageFlowPosition = value; }
        }

        /// <summary>
        /// Both checks are made separately. A toolbar parameter only sets the page, while a page
        /// data object also adds the page to the flow.
        /// </summary>
        public void SetDataObject(DataObject dataObject)
        {
            if (dataObject is ToolbarDataObject)
            {
                string parameters = (dataObject as ToolbarDataObject).Parameters;
                if (!string.IsNullOrEmpty(parameters))
                {
                    PageNumber = parameters;
                }
            }
            if (dataObject is GalsatoPageDataObject)
            {
                if (!string.IsNullOrEmpty((dataObject as GalsatoPageDataObject).PageToOpen))
                {
                    PageNumber = (dataObject as GalsatoPageDataObject).PageToOpen;
                    AddPageNumberToPageFlow(PageNumber);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Drawing.Rectangle OpenBounds
        {
            get
            {
                return bounds;
            }
            set
            {
                bounds = value;
            }
        }

        /// <summary>
        /// Any key in a tool marks the input as typed. Return confirms the tool's text and adds it
        /// to the flow.
        /// </summary>
        private void pdlToolbarsManager_ToolKeyDown(object sender, ToolKeyEventArgs e)
        {
            isUserTypingPage = true;
            if (e.KeyCode == Keys.Return)
            {
                CheckPageChangedOnToolbar(e.Tool, true, false);
            }
        }

        private void pdlToolbarsManager_AfterToolCloseup(object sender, ToolDropdownEventArgs e)
        {
            isUserTypingPage = false;
            if (e.Tool.Key.Equals("TB_PAGE_HISTORY"))
            {
                // The drop-down is built from pageFlow in the same order, so the selected index is
                // also the flow position. The flow is then not extended, because the page is
                // already in it.
                currentPageFlowPosition = (pdlToolbarsManager.Tools["TB_PAGE_HISTORY"] as ComboBoxTool).ValueList.SelectedIndex;
                CheckPageChangedOnToolbar(e.Tool, false, true);
            }
        }


        /// <summary>
        /// Rebuilds the history list from pageFlow on each opening, showing search ids by their
        /// display label, and preselects the current flow position.
        /// </summary>
        private void pdlToolbarsManager_BeforeToolDropdown(object sender, BeforeToolDropdownEventArgs e)
        {
            if (e.Tool.Key.Equals("TB_PAGE_HISTORY"))
            {
                (pdlToolbarsManager.Tools["TB_PAGE_HISTORY"] as ComboBoxTool).ValueList.ValueListItems.Clear();

                foreach (string o in pageFlow)
                {
                    if (IsPageSearch(o))
                        (pdlToolbarsManager.Tools["TB_PAGE_HISTORY"] as ComboBoxTool).ValueList.ValueListItems.Add(GetPageSearchPageNumberShowName(o));
                    else (pdlToolbarsManager.Tools["TB_PAGE_HISTORY"] as ComboBoxTool).ValueList.ValueListItems.Add(o);
                }

                (pdlToolbarsManager.Tools["TB_PAGE_HISTORY"] as ComboBoxTool).ValueList.SelectedIndex = currentPageFlowPosition;
            }
        }

        public bool ToolbarVisible
        {
            get
            {
                return pdlToolbarsManager.Toolbars[0].Visible;
            }
        }

        /// <summary>
        /// Called when the page finishes; it supplies one of the two conditions PostInitialize
        /// waits for.
        /// </summary>
        public void PageProcessingCompleted(IPageControl pageControl)
        {
            m_pageProcessed = true;
            PostInitialize();
        }

        /// <summary>
        /// Asks whichever control is first in the container for its report objects; null when it is
        /// neither page type.
        /// </summary>
        public IReportObject[] GetReportObjects()
        {
            if (ControlContainer.TableList[0] is PDLPanel)
            {
                return galsatoPageControl.GetReportObjects();
            }

            if (ControlContainer.TableList[0] is MarketManager.Ui.Pages.DZ.IndexPage)
            {
                return indexPage.GetReportObjects();
            }

            return null;
        }

        /// <summary>
        /// Supplies the other condition PostInitialize waits for.
        /// </summary>
        public void ControlDisplayed()
        {
            m_isDisplayed = true;
            PostInitialize();
        }

        /// <summary>
        /// noch nötige Anpassungen, falls keine Serialisierung vorliegt, können erst durchgeführt werden,
        /// wenn alle andern Infos eingetroffen sind.
        /// </summary>
        private void PostInitialize()
        {
            // Asks for a size from the panel's client area only while isDeserializeSize is false.
            // The constructor sets it true for every PDLWindowElement, so a restored window keeps
            // its saved size.
            if (!isDeserializeSize)
            {
                if (currentPageControl is PDLPanel)
                {
                    PageSizeChanged(((PDLPanel)currentPageControl).ClientSize);
                }
            }

            // Runs once: after the page is processed and the window is displayed, and never after
            // Dispose. Container properties and title are applied only when a stored element
            // exists. Scroll offsets are restored last.
            if (m_pageProcessed && m_isDisplayed && !m_postInitialized && !disposed)
            {
                if (MainUi.Instance != null && serializableProperties != null)
                {
                    MainUi.Instance.SetContainerProperties(this, serializableProperties.ControlProperties.ContainerProperties);
                    MainUi.Instance.SetWindowTitle(this, currentPageControl.Title);
                }

                // Workaround für Problem, das beim ersten klick auf das KombiFeld der Focus bzw. die BorderBereich nicht aktiviert wird.
                if (pdlToolbarsManager != null && pdlToolbarsManager.Toolbars.Count > 0 && pdlToolbarsManager.Toolbars[0].Tools.Exists("TB_PAGE_HISTORY"))
                {
                    ToolbarsHelper.PutToolInEditMode(pdlToolbarsManager.Toolbars[0].Tools["TB_PAGE_HISTORY"] as ComboBoxTool);
                }

                m_postInitialized = true;
                AdjustScrollbarValues(galsatoPageControl);
            }
        }


        public bool IsDeserializing
        {
            get
            {
                return isDeserializing;
            }
        }

        /// <summary>
        /// Removes page controls from the front of TableList until it is empty, then puts both
        /// scrollbars back to 0. The removed controls are not disposed here.
        /// </summary>
        private void ClearControls()
        {
            while (ControlContainer.TableList.Count > 0)
            {
                Control control = ControlContainer.TableList[0];
                if (control != null)
                {
                    ControlContainer.RemoveControl(control);
                }
            }
            ControlContainer.ScrollbarHelper.SetVerticalScrollbarValueWithoutChange(0);
            ControlContainer.ScrollbarHelper.SetHorizontalScrollbarValueWithoutChange(0);
        }

        #region IReportControl Members


        /// <summary>
        /// Reports are printed on A4 in portrait and not fitted to the page width.
        /// </summary>
        public bool FitX
        {
            get { return false; }
        }

        public bool Landscape
        {
            get { return false; }
        }

        public System.Drawing.Printing.PaperKind ReportPaperKind
        {
            get { return System.Drawing.Printing.PaperKind.A4; }
        }

        #endregion

        #region IFillDataObjectControl Members

        /// <summary>
        /// Always fills from the PDLPanel, even while the IndexPage is shown.
        /// </summary>
        public void FillDataObject(DataObject dataObject)
        {
            galsatoPageControl.FillDataObject(dataObject);
        }

        internal string title = string.Empty;

        /// <summary>
        /// Prefers the current page control's title; the stored title is only a fallback.
        /// </summary>
        public string Title
        {
            get { return currentPageControl != null ? currentPageControl.Title : title; }
        }
        #endregion

        /// <summary>
        /// The help id is the control type name, "Pdl".
        /// </summary>
        public string GetHelpId
        {
            get { return this.ControlType.ToString(); }
        }

        #region LoadUnloadEvents

        public event EventHandler BeforeDispose;
        /// <summary>
        /// Raised at the start of the first Dispose call, before any cleanup; OnAfterDispose is
        /// raised after the page controls are gone.
        /// </summary>
        private void OnBeforeDispose()
        {
            if (BeforeDispose != null) BeforeDispose(this, EventArgs.Empty);
        }

        public event EventHandler AfterDispose;
        private void OnAfterDispose()
        {
            if (AfterDispose != null) AfterDispose(this, EventArgs.Empty);
        }

        #endregion LoadUnloadEvents
        public DataContext DataContext { get { return dataContext; } }

        public void DisplayChanged(bool isDisplayed)
        {
            if (currentPageControl is INotifyDisplay)
            {
                ((INotifyDisplay)currentPageControl).DisplayChanged(isDisplayed);
            }
        }

        /// <summary>
        /// The disposed flag makes repeated calls do nothing. With disposing true, event handlers
        /// are unhooked, the theme helper and toolbar manager are disposed and the container is
        /// cleared. The page controls are disposed after base.Dispose in either case; ClearControls
        /// has already taken them out of the container when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                OnBeforeDispose();
                if (disposing)
                {
                    this.KeyUp -= ProcessKeyUp;
                    this.SizeChanged -= PDLWindow_SizeChanged;
                    Raldator.Util.DisposeHelper.Dispose<ThemeManagerHelper>(ref themeManagerHelper);

                    if (galsatoPageControl != null)
                    {
                        galsatoPageControl.PageSizeChanged -= galsatoPageControl_PageSizeChanged;
                        galsatoPageControl.PageProcessed -= galsatoPageControl_PageProcessed;
                        galsatoPageControl.ToolbarVisibleChanged -= galsatoPageControl_ToolbarVisibleChanged;
                        galsatoPageControl.BackColorChanged -= PDLPanel_BackColorChanged;
                        galsatoPageControl.OnPagenumberChanged -= PDLPanel_OnPagenumberChanged;
                        galsatoPageControl.KeyUp -= ProcessKeyUp;
                    }
                    if (indexPage != null)
                    {
                        indexPage.ToolbarVisibleChanged -= indexPage_ToolbarVisibleChanged;
                    }
                    // The toolbar manager is set to null after disposal. PostInitialize checks for
                    // null before using it, but the other handlers do not.
                    if (pdlToolbarsManager != null)
                    {
                        (pdlToolbarsManager.Tools["TB_PAGE_HISTORY"] as ComboBoxTool).ToolValueChanged -= PDLWindow_ToolValueChanged;
                        pdlToolbarsManager.ToolKeyDown -= pdlToolbarsManager_ToolKeyDown;
                        pdlToolbarsManager.ToolClick -= pdlToolbarsManager_ToolClick;
                        pdlToolbarsManager.AfterToolCloseup -= pdlToolbarsManager_AfterToolCloseup;
                        pdlToolbarsManager.BeforeToolDropdown -= pdlToolbarsManager_BeforeToolDropdown;
                        pdlToolbarsManager.Dispose();
                        pdlToolbarsManager = null;
                    }
                    ClearControls();
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                base.Dispose(disposing);

                if (galsatoPageControl != null)
                {
                    galsatoPageControl.Dispose();
                    galsatoPageControl = null;
                }
                if (indexPage != null)
                {
                    indexPage.Dispose();
                    indexPage = null;
                }
                disposed = true;
                OnAfterDispose();
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer setup. It builds the "PDLToolbar" with the TB_PAGE_HISTORY combo, which uses
        /// auto-complete and forced upper case, docks the toolbar only at the top, and wires the
        /// four manager events. SetAdditionalProperties adds the other tools afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            UltraToolbar ultraToolbar1 = new UltraToolbar("PDLToolbar");
            ComboBoxTool comboBoxTool1 = new ComboBoxTool("TB_PAGE_HISTORY");
            ComboBoxTool comboBoxTool2 = new ComboBoxTool("TB_PAGE_HISTORY");
            Infragistics.Win.ValueList valueList1 = new Infragistics.Win.ValueList(0);
            this.ControlContainer = new MarketManager.Ui.Scrolling.ScrollableTableControl();
            this.PDLWindow_Fill_Panel = new System.Windows.Forms.Panel();
            this._PDLWindow_Toolbars_Dock_Area_Left = new UltraToolbarsDockArea();
            this.pdlToolbarsManager = new UltraToolbarsManager(this.components);
            this._PDLWindow_Toolbars_Dock_Area_Right = new UltraToolbarsDockArea();
            this._PDLWindow_Toolbars_Dock_Area_Top = new UltraToolbarsDockArea();
            this._PDLWindow_Toolbars_Dock_Area_Bottom = new UltraToolbarsDockArea();
            this.PDLWindow_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pdlToolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // ControlContainer
            // 
            this.ControlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ControlContainer.Location = new System.Drawing.Point(0, 0);
            this.ControlContainer.Name = "ControlContainer";
            this.ControlContainer.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.ControlContainer.Size = new System.Drawing.Size(193, 97);
            this.ControlContainer.SizeChangedExecute = true;
            this.ControlContainer.TabIndex = 0;
            // 
            // PDLWindow_Fill_Panel
            // 
            this.PDLWindow_Fill_Panel.Controls.Add(this.ControlContainer);
            this.PDLWindow_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.PDLWindow_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PDLWindow_Fill_Panel.Location = new System.Drawing.Point(0, 25);
            this.PDLWindow_Fill_Panel.Name = "PDLWindow_Fill_Panel";
            this.PDLWindow_Fill_Panel.Size = new System.Drawing.Size(193, 97);
            this.PDLWindow_Fill_Panel.TabIndex = 0;
            // 
            // _PDLWindow_Toolbars_Dock_Area_Left
            // 
            this._PDLWindow_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PDLWindow_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._PDLWindow_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            this._PDLWindow_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PDLWindow_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 25);
            this._PDLWindow_Toolbars_Dock_Area_Left.Name = "_PDLWindow_Toolbars_Dock_Area_Left";
            this._PDLWindow_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 97);
            this._PDLWindow_Toolbars_Dock_Area_Left.ToolbarsManager = this.pdlToolbarsManager;
            // 
            // pdlToolbarsManager
            // 
            this.pdlToolbarsManager.DesignerFlags = 1;
            this.pdlToolbarsManager.DockWithinContainer = this;
            this.pdlToolbarsManager.ImageSizeLarge = new System.Drawing.Size(24, 24);
            this.pdlToolbarsManager.ImageSizeSmall = new System.Drawing.Size(20, 20);
            this.pdlToolbarsManager.LockToolbars = true;
            this.pdlToolbarsManager.RuntimeCustomizationOptions = RuntimeCustomizationOptions.None;
            this.pdlToolbarsManager.ShowFullMenusDelay = 500;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.NonInheritedTools.AddRange(new ToolBase[] { comboBoxTool1 });
            ultraToolbar1.Settings.AllowCustomize = DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockBottom = DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockLeft = DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockRight = DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockTop = DefaultableBoolean.True;
            ultraToolbar1.Settings.AllowFloating = DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowHiding = DefaultableBoolean.True;
            ultraToolbar1.ShowInToolbarList = false;
            ultraToolbar1.Text = "PDLToolbar";
            this.pdlToolbarsManager.Toolbars.AddRange(new UltraToolbar[] { ultraToolbar1 });
            comboBoxTool2.AutoComplete = true;
            comboBoxTool2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            comboBoxTool2.DropDownStyle = DropDownStyle.Default;
            comboBoxTool2.SharedPropsInternal.Caption = "TB_PAGE_HISTORY";
            comboBoxTool2.ValueList = valueList1;
            this.pdlToolbarsManager.Tools.AddRange(new ToolBase[] { comboBoxTool2 });
            this.pdlToolbarsManager.AfterToolCloseup += new ToolDropdownEventHandler(this.pdlToolbarsManager_AfterToolCloseup);
            this.pdlToolbarsManager.BeforeToolDropdown += new BeforeToolDropdownEventHandler(this.pdlToolbarsManager_BeforeToolDropdown);
            this.pdlToolbarsManager.ToolClick += new ToolClickEventHandler(this.pdlToolbarsManager_ToolClick);
            this.pdlToolbarsManager.ToolKeyDown += new ToolKeyEventHandler(this.pdlToolbarsManager_ToolKeyDown);
            // 
            // _PDLWindow_Toolbars_Dock_Area_Right
            // 
            this._PDLWindow_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PDLWindow_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._PDLWindow_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            this._PDLWindow_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PDLWindow_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(193, 25);
            this._PDLWindow_Toolbars_Dock_Area_Right.Name = "_PDLWindow_Toolbars_Dock_Area_Right";
            this._PDLWindow_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 97);
            this._PDLWindow_Toolbars_Dock_Area_Right.ToolbarsManager = this.pdlToolbarsManager;
            // 
            // _PDLWindow_Toolbars_Dock_Area_Top
            // 
            this._PDLWindow_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PDLWindow_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._PDLWindow_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            this._PDLWindow_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PDLWindow_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._PDLWindow_Toolbars_Dock_Area_Top.Name = "_PDLWindow_Toolbars_Dock_Area_Top";
            this._PDLWindow_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(193, 25);
            this._PDLWindow_Toolbars_Dock_Area_Top.ToolbarsManager = this.pdlToolbarsManager;
            // 
            // _PDLWindow_Toolbars_Dock_Area_Bottom
            // 
            this._PDLWindow_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PDLWindow_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._PDLWindow_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            this._PDLWindow_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PDLWindow_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 122);
            this._PDLWindow_Toolbars_Dock_Area_Bottom.Name = "_PDLWindow_Toolbars_Dock_Area_Bottom";
            this._PDLWindow_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(193, 0);
            this._PDLWindow_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.pdlToolbarsManager;
            // 
            // PDLWindow
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PDLWindow_Fill_Panel);
            this.Controls.Add(this._PDLWindow_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._PDLWindow_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._PDLWindow_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._PDLWindow_Toolbars_Dock_Area_Top);
            this.Name = "PDLWindow";
            this.Size = new System.Drawing.Size(193, 122);
            this.PDLWindow_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pdlToolbarsManager)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Lets the data context manager check whether this window has been disposed.
        /// </summary>
        bool IDataContextOwner.IsDisposed { get { return IsDisposed; } }
        private ThemeManagerHelper themeManagerHelper = null;
        /// <summary>
        /// Starts as "" rather than null, because the PageNumber setter calls Equals on it.
        /// </summary>
        private string currentPageNumber = "";
    }
}
