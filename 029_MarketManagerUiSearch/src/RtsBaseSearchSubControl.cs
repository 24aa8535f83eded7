/*
 * Implements the shared base for one search panel as a WinForms user control. It builds a header,
 * a scrollable body of parameter controls and group boxes, and a footer from the SearchParameters
 * data structure chosen by the subclass's SearchSecType. It also turns the active parameter terms
 * into a query string and raises DoSearch when that query changes. The constructor wires header
 * and parameter events, restores saved state from the owner's serialized properties or an XML
 * settings file, and records the current query as a baseline. Value and enabling changes go
 * through DisableFollowingParameterAndDoSearch, which disables later parameters and issues one
 * search. A nesting counter holds back searches during batches of changes and replays the last
 * held query when it drops to zero.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Look.Appearance;
using MarketManager.Ui.Search.Controls;
using MarketManager.Ui.Search.Wrapper;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Search.FieldControls;
using MarketManager.Ui.Search.Controls.ParameterControls;
using MarketManager.Ui.Search.Parameters.Config.Controls;
using MarketManager.Data.Metadata;
using Infragistics.Win.UltraWinEditors;
using Xceed.Grid;
using MarketManager.Ui.Scrolling;
using System.Timers;


namespace MarketManager.Ui.Search {


    /// <summary>
    /// Subclasses supply SearchSecType, ControlType and UserSettingsFileName, and the base class
    /// drives building, querying, sorting and persistence from those three values.
    /// </summary>
    internal abstract class RtsBaseSearchSubControl : UserControl, IControlType {
        #region Nested classes

        /// <summary>
        /// Carries the field used to order results and its direction; it is stored in serialized
        /// settings and shown as text by GetSortShowText.
        /// </summary>
        public struct Sort {
            public string FieldId;
            public bool SortAscending;

            /// <summary>
            /// Returns the part after the underscore when FieldId splits into exactly two pieces,
            /// e.g. "ABC_Price" gives "Price". Otherwise it returns FieldId unchanged, e.g. "A_B_C"
            /// stays whole. Null or empty gives an empty string.
            /// </summary>
            public string SortField {
                get {
                    string s = string.Empty;

                    if( !string.IsNullOrEmpty( FieldId ) ) {
                        string fieldName = FieldId;
                        string[] items = fieldName.Split( '_' );
                        if( items.Length == 2 ) {
                            fieldName = items[1];
                            s = fieldName;
                        } else {
                            s = FieldId;
                        }
                    }

                    return s;
                }
            }

            /// <summary>
            /// Both fields are assigned here because a struct constructor must set every field
            /// before it returns.
            /// </summary>
            public Sort( string fieldId, bool ascending ) {
                FieldId = fieldId;
                SortAscending = ascending;
            }
        }
        #endregion

        #region private members
        /// <summary>
        /// Created only by InitializeTimer as a one-shot timer marshalled to this control's thread;
        /// stopped and disposed in Dispose.
        /// </summary>
        private System.Timers.Timer changeDelayTimer;

        /// <summary>
        /// Search request is ignored while this value is above 0
        /// </summary>
        private int suppressDoSearch = 0;

        /// <summary>
        /// Query from the most recent OnDoSearch call made while searching was suppressed;
        /// ResumeDoSearch replays it and then empties it.
        /// </summary>
        private string lastSuppressedSearch = string.Empty;

        /// <summary>
        /// Marks that at least one search was held back, so ResumeDoSearch knows it has something
        /// to replay.
        /// </summary>
        private bool didSuppressDoSearch = false;

        /// <summary>
        /// Interval in milliseconds given to the change delay timer when InitializeTimer creates
        /// it.
        /// </summary>
        private readonly double changeDelayTime = 1000;
        /// <summary>
        /// Set when external properties are present for this ControlType; it makes RestoreSettings
        /// use them instead of reading the settings file.
        /// </summary>
        protected bool loadPropertiesRequested = false;
        protected SearchSerializableProperties properties = null;

        private const int MaxControlsWhenHidden = 3;
        private bool isExpanded = true;
        /// <summary>
        /// Query last sent through DoSearch; OnDoSearch skips a search whose query equals it. The
        /// constructor seeds it with the current query so an unchanged query does not search again.
        /// </summary>
        protected string lastRequestedTerm = string.Empty;
        /// <summary>
        /// Checkbox data sent with the last search of an RtsCommonSearch, which lets a search go
        /// out when only the checkboxes changed and the query did not.
        /// </summary>
        private string lastCommonCheckBoxTerm = "";

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Fields
        private const string className = "MarketManager.Ui.Search.RtsBaseSearchSubControl: ";
        /// <summary>
        /// Owning main search control; it supplies serialized properties, receives the head text
        /// boxes and exposes the result grid used for sort labels.
        /// </summary>
        private RtsMainSearchControlEx ownerControl;
        protected RtsParametersControlHeader header;
        /// <summary>
        /// Docked at the bottom; InitializeComponents resets its height to 0 and adds 20 px for
        /// each footer parameter.
        /// </summary>
        protected Panel footer;
        protected Scrolling.ScrollableHelper scrollableHelper;
        /// <summary>
        /// The single content panel moved by scrollableHelper; its height is kept equal to the sum
        /// of its visible children's heights.
        /// </summary>
        protected Panel scrollablePanel;
        private SearchParameters searchParameters;
        protected SearchConfigAppearance configAppearance;
        protected SearchContentAppearance contentAppearance;
        private DataCore datacore = null;
        /// <summary>
        /// Defaults to field "Name" ascending until ApplyProperties or UpdateSortInfo replaces it.
        /// </summary>
        protected Sort sortInfo = new Sort( "Name", true );

        /// <summary>
        /// Maps each non-head, non-footer container to the group box built for it;
        /// BuildTopDisplayGroup overwrites an existing entry so a rebuild keeps one box per
        /// container.
        /// </summary>
        public Dictionary<SearchParameterContainer, RtsGroupBox> containerControlDictionary = new Dictionary<SearchParameterContainer, RtsGroupBox>();

        /// <summary>
        /// holds a parameter, of whom we now, that it is triggered
        /// this parameter will disable all other following, but when we disable following parameters Enable states, it will disable the trigger too.
        /// so we have to disable this parameter .SetEnabling for all following, but keep its state
        /// </summary>
        private ISearchParameterSelect searchParameterDisablingOthers = null;

        /// <summary>
        /// Last enabled parameter whose value changed; LockGUIToStopUserInput uses it to decide
        /// where disabling starts.
        /// </summary>
        private SearchParameterBase lastChangedParameter = null;


        /// <summary>
        /// Enabled value assigned to each control during the DisableControlAmongActiveParameter
        /// walk; it turns false once the control of the last changed parameter is reached.
        /// </summary>
        bool enableControlsFlag = true;
        #endregion

        public event EventHandler<DoSearchEventArgs> DoSearch;
        /// <summary>
        /// While suppressed, the query is only remembered for ResumeDoSearch. Otherwise a search
        /// goes out when the query differs from lastRequestedTerm. For a common search with an
        /// unchanged query it goes out when the checkbox data differs from what was last sent.
        /// </summary>
        internal virtual void OnDoSearch(object sender, string term) {
            if( IsDoSearchSuppressed ) {
                lastSuppressedSearch = term;
                didSuppressDoSearch = true;
            } else {
                if( DoSearch != null && term != lastRequestedTerm ) {
                    DoSearch( sender, new DoSearchEventArgs( term ) );
                    lastRequestedTerm = term;
                } else if( this is MarketManager.Ui.Search.Common.RtsCommonSearch ) {
                    if( DoSearch != null ) {
                        string s = ( (MarketManager.Ui.Search.Common.RtsCommonSearch)this ).GetCheckBoxData();
                        if( term != lastRequestedTerm ) {
                            DoSearch( sender, new DoSearchEventArgs( term ) );
                            lastRequestedTerm = term;
                        } else if( lastCommonCheckBoxTerm != s ) {
                            DoSearch( sender, new DoSearchEventArgs( term ) );
                            lastCommonCheckBoxTerm = s;
                            lastRequestedTerm = term;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raised when the header's collapse icon is clicked; the sender is the header, passed
        /// through unchanged.
        /// </summary>
        public event EventHandler CollapseIconClicked;
        /// <summary>
        /// Pass through collapse icon clicked event
        /// </summary>
        /// <param name="sender"></param>
        protected virtual void OnCollapseIconClicked( object sender ) {
            if( this.CollapseIconClicked != null )
                this.CollapseIconClicked( sender, EventArgs.Empty );
        }

        public event EventHandler<SearchEnabledChangedEventArgs> SearchEnabledChanged;

        /// <summary>
        /// Public, so other code can raise SearchEnabledChanged on behalf of this control; it does
        /// nothing when there are no subscribers.
        /// </summary>
        public void OnSearchEnabledChanged( SearchEnabledChangedEventArgs e ) {

            if( this.SearchEnabledChanged != null ) {
                this.SearchEnabledChanged( this, e );
            }
        }


        /// <summary>
        /// Read-only view of the parameter recorded by searchParameters_ValueChanged.
        /// </summary>
        internal SearchParameterBase LastChangedParameter
        {
            get { return lastChangedParameter; }
        }

        /// <summary>
        /// Stores both appearances first, because the recursive walk reads them from the fields
        /// rather than from parameters.
        /// </summary>
        public void SetAppearance( SearchConfigAppearance configAppearance, SearchContentAppearance contentAppearance ) {
            this.configAppearance = configAppearance;
            this.contentAppearance = contentAppearance;

            SetAppearance( this );
        }

        /// <summary>
        /// For each child, only the first matching type branch runs, so the order of the checks
        /// decides what a control that matches several types receives. The walk then recurses into
        /// every child, whether or not any branch matched.
        /// </summary>
        private void SetAppearance( Control control ) {
            foreach( Control ctrl in control.Controls ) {
                if( ctrl is DropDownWithIcon ) {
                    ( (DropDownWithIcon)ctrl ).UpdateImages( configAppearance );
                } else if( ctrl is LabelWithIcon ) {
                    ( (LabelWithIcon)ctrl ).UpdateImages( configAppearance );
                } else if( ctrl is RtsParametersControlHeader ) {
                    ( (RtsParametersControlHeader)ctrl ).UpdateImages( configAppearance );
                } else if( ctrl is RtsParameterBox ) {
                    ( (RtsParameterBox)ctrl ).UpdateImages( configAppearance );
                    ( (RtsParameterBox)ctrl ).SearchConfigAppearance = configAppearance;
                } else if( ctrl is RtsImageComboBox ) {
                    ( (RtsImageComboBox)ctrl ).UpdateImages( configAppearance );
                } else if( ctrl is RtsParameterControlBase ) {
                    ( (RtsParameterControlBase)ctrl ).SearchConfigAppearance = configAppearance;

                    // Function controls are the only ones that also receive the content
                    // appearance.
                    if( ctrl is RtsFunctionControl ) {
                        ( (RtsFunctionControl)ctrl ).SearchContentAppearance = contentAppearance;
                    }
                } else if( ctrl is RtsGroupBoxBase ) {
                    ( (RtsGroupBoxBase)ctrl ).SearchConfigAppearance = configAppearance;
                } else if( ctrl is MetaDataCheckBox ) {
                    ( (MetaDataCheckBox)ctrl ).SearchConfigAppearance = configAppearance;
                } else if( ctrl is SelectControl ) {
                    ( (SelectControl)ctrl ).SearchConfigAppearance = configAppearance;
                }

                // Recursion reaches controls nested at any depth, such as parameter controls
                // inside group boxes.
                SetAppearance( ctrl );
            }
        }

        #region Properties

        /// <summary>
        /// Write-once: assigning while a non-null value is held throws InvalidOperationException,
        /// while assigning when the field is null always succeeds.
        /// </summary>
        internal DataCore DataCore
        {
            get { return datacore; }
            set {
                if( datacore != null ) {
                    throw new InvalidOperationException( "Datacore already set." );
                }
                datacore = value;
            }
        }

        internal SearchParameters SearchParameters
        {
            get { return this.searchParameters; }
        }

        internal RtsMainSearchControlEx OwnerControl
        {
            get { return this.ownerControl; }
        }

        /// <summary>
        /// True while at least one SuppressDoSearch call has no matching ResumeDoSearch yet.
        /// </summary>
        internal bool IsDoSearchSuppressed
        {
            get { return suppressDoSearch > 0; }
        }

        internal System.Timers.Timer ChangeDelayTimer
        {
            get { return changeDelayTimer; }
        }

        /// <summary>
        /// Properties found for this control type in the owner's settings or passed in through
        /// TryLoadExternalProperties; null when none exist.
        /// </summary>
        public SearchSerializableProperties PropertiesToBeLoaded
        {
            get { return this.properties; }
        }

        public bool LoadExternalPropertiesRequested
        {
            get { return this.loadPropertiesRequested; }
        }

        /// <summary>
        /// Key into SearchParameters.DataStructure and the consumer passed to nearly every
        /// parameter call, so it decides which parameter set this control shows and queries.
        /// </summary>
        public abstract MetadataConsumer SearchSecType { get; }


        internal bool IsExpanded
        {
            get {
                return isExpanded;
            }
            set {
                isExpanded = value;
            }
        }

        /// <summary>
        /// File name combined with the search-related controls directory to form SettingsFilePath.
        /// </summary>
        protected abstract string UserSettingsFileName { get; }

        /// <summary>
        /// Recomputed on every read from MainUi.Instance, so it needs MainUi.Instance and its
        /// SearchRelatedControls entry to be available.
        /// </summary>
        private string SettingsFilePath
        {
            get {
                string directory = MainUi.Instance.ControlFileInfos[ControlType.SearchRelatedControls].Directory;
                return Path.Combine( directory, UserSettingsFileName );
            }
        }
        #endregion

        #region Construction, Destruction

        /// <summary>
        /// Any exception here is logged and not rethrown, so construction finishes even if a step
        /// failed part way through.
        /// </summary>
        public RtsBaseSearchSubControl( RtsMainSearchControlEx ownerControl, SearchParameters searchParameters, SearchConfigAppearance searchConfigAppearance, SearchContentAppearance searchContentAppearance ) {
            try {
                InitializeComponent();
                this.configAppearance = searchConfigAppearance;
                this.contentAppearance = searchContentAppearance;
                this.ownerControl = ownerControl;

                // SearchSecType is abstract and is called here from the base constructor, which
                // runs before the subclass constructor body, so overrides must not rely on fields
                // set there.
                this.header = new RtsParametersControlHeader( string.Empty, searchParameters.DataStructure[SearchSecType], configAppearance );
                this.header.Dock = DockStyle.Top;
                this.header.CollapseIconClicked += new EventHandler( header_CollapseIconClicked );
                this.header.SortMenuIconClicked += new EventHandler( header_SortMenuIconClicked );
                this.header.ResetAllIconClicked += new EventHandler( header_ResetAllIconClicked );

                this.footer = new Panel();
                this.footer.Dock = DockStyle.Bottom;
                // Starts empty; InitializeComponents grows it per footer parameter.
                this.footer.Height = 0;

                // Fills the area between header and footer and hosts the scroll helper that moves
                // scrollablePanel.
                Panel firstDisplayGroupControl = new Panel();
                firstDisplayGroupControl.Width = this.Width;
                firstDisplayGroupControl.Dock = DockStyle.Fill;
                firstDisplayGroupControl.Height = this.Height - header.Height;
                this.scrollablePanel = new Panel();
                this.scrollablePanel.Height = 0;
                // Every control added to the panel gets a Resize subscription, so the panel height
                // follows its children.
                this.scrollablePanel.ControlAdded += new ControlEventHandler( scrollablePanel_ControlAdded );
                this.scrollablePanel.ControlRemoved += new ControlEventHandler( scrollablePanel_ControlRemoved );

                // Den scrollable Panel brauchen wir nicht mal selber zu skinnen
                AppearanceUtil.ApplyAppearance( firstDisplayGroupControl, configAppearance );
                AppearanceUtil.ApplyAppearance( footer, configAppearance );
                AppearanceUtil.ApplyAppearance( header, configAppearance );


                // WinForms docks the last-added control first, so header (top) and footer (bottom)
                // claim their edges before the Fill panel takes the space that remains.
                this.Controls.Add( firstDisplayGroupControl );
                this.Controls.Add( this.footer );
                this.Controls.Add( this.header );
                // The helper wraps the fill panel, and scrollablePanel is the only content it
                // scrolls.
                this.scrollableHelper = new Scrolling.ScrollableHelper( firstDisplayGroupControl, true, 0 );
                scrollableHelper.AddControl( scrollablePanel );
                scrollableHelper.ScrollbarHelper.HorizontalScrollBar.SmallChange = 5;
                scrollableHelper.ScrollbarHelper.VerticalScrollBar.SmallChange = 5;
                // Narrowed by the vertical scroll bar width so content is not covered by the bar;
                // the anchor then keeps that gap when the control is resized.
                this.scrollablePanel.Width = firstDisplayGroupControl.Width - this.scrollableHelper.ScrollbarHelper.VerticalScrollBar.Width;
                this.scrollablePanel.Anchor = ( AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right );
                this.Dock = DockStyle.Fill;

                scrollableHelper.ScrollbarHelper.ApplyAppearance( this.configAppearance );


                this.searchParameters = searchParameters;
                // Parameter changes and metadata filter updates refresh the view; value and
                // enabling handlers are attached separately by ActivateValueHandling.
                this.searchParameters.OnParametersChange += new EventHandler( searchParameters_OnParametersChange );
                this.searchParameters.AfterMetadataFiltersUpdate += new EventHandler( searchParameters_AfterMetadataFiltersUpdate );

                // When the parameters are not ready yet, building the controls waits for
                // Initialized; otherwise the constructor does not build them.
                if( !this.searchParameters.IsInitialized ) {
                    this.searchParameters.Initialized += new EventHandler( searchParameters_Initialized );
                }

                if( MainUi.Instance != null ) {
                    this.DataCore = MainUi.Instance.DataCore;
                }


                MainSearchControlProperties searchProperties = ownerControl.Owner.serializableProperties;

                // Scans the owner's saved search properties; when several share this ControlType,
                // the last one wins.
                foreach( SearchSerializableProperties prop in searchProperties.SearchProperties ) {
                    if( prop.ControlType == this.ControlType ) {
                        properties = (SearchSerializableProperties)prop;
                        loadPropertiesRequested = true;
                    }
                }

                RestoreSettings();

                // Seeds the duplicate check so the first OnDoSearch with the restored, unchanged
                // query does not search.
                lastRequestedTerm = GetRequestQuery();
            } catch( Exception e ) {
                AppUtils.Logger.Info( "RtsBaseSearchSubControl: Fehler in ctor." + Environment.NewLine + e.ToString() );
            }
        }
        #endregion

        #region Event handling
        /// <summary>
        /// Raise the DoSearch Event
        /// </summary>
        /// <param name="sender"></param>
        protected void OnChange( object sender, EventArgs e ) {
            // Passes this control as sender, not the original sender, so DoSearch subscribers
            // always see the sub-control.
            this.OnDoSearch( this, GetRequestQuery() );
        }

        /// <summary>
        /// Same as OnChange; because InitializeTimer sets SynchronizingObject to this control, the
        /// call runs on the UI thread.
        /// </summary>
        private void doSearchDelay_Elapsed( object sender, ElapsedEventArgs e ) {
            this.OnDoSearch( this, GetRequestQuery() );
        }

        void searchParameters_Initialized( object sender, EventArgs e ) {
            this.InitializeComponents();
        }

        /// <summary>
        /// Changes to disabled parameters are ignored; an enabled one is remembered for
        /// LockGUIToStopUserInput and then disables the parameters after it.
        /// </summary>
        void searchParameters_ValueChanged( object sender, SearchParameters.SearchParametersValueEventArgs e ) {
            if( e.Parameter.Enabled ) {
                lastChangedParameter = e.Parameter;
                this.DisableFollowingParameterAndDoSearch( e.Parameter );
            }
        }

        /// <summary>
        /// Only enabling changes made by the user act here; the changes made by
        /// DisableFollowingParameterAndDoSearch use byValueChange, and the handlers are detached
        /// while it runs.
        /// </summary>
        void searchParameters_ParameterEnabledChanged( object sender, SearchParameters.SearchParametersEnabledEventArgs e ) {
            if( e.ChangeCause == EnablingCause.byUserInput ) {
                this.DisableFollowingParameterAndDoSearch( e.Parameter );
            }
        }

        void searchParameters_OnParametersChange( object sender, EventArgs e ) {
            try {
                this.scrollablePanel.Refresh();

                // The query goes through OnDoSearch, so it is sent only when it differs or is held
                // back while suppressed.
                OnDoSearch( this, GetRequestQuery() );

                this.Refresh();
            } finally {
                ResumeLayout();
            }
        }

        void searchParameters_AfterMetadataFiltersUpdate( object sender, EventArgs e ) {
            try {
                // Layout is suspended around the repaint so the filter update causes a single
                // layout pass.
                this.SuspendLayout();
                this.Refresh();
            } finally {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Forwards with the header as sender through OnCollapseIconClicked.
        /// </summary>
        private void header_CollapseIconClicked( object sender, EventArgs e ) {
            this.OnCollapseIconClicked( sender );
        }
        private void header_ResetAllIconClicked( object sender, EventArgs e ) {
            this.ResetAll();
        }
        private void header_SortMenuIconClicked( object sender, EventArgs e ) {
            // The sort menu icon opens the display configuration form with no container
            // preselected.
            this.ShowDisplayConfigForm();
        }
        /// <summary>
        /// resizes all componets
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DisplayGroup_ExtendedChangend( object sender, EventArgs e ) {
            ResizeComponents();
        }

        /// <summary>
        /// Removes the Resize subscription added in scrollablePanel_ControlAdded, so a removed
        /// control no longer triggers ResizeComponents.
        /// </summary>
        void scrollablePanel_ControlRemoved( object sender, ControlEventArgs e ) {
            e.Control.Resize -= Control_Resize;
        }

        void scrollablePanel_ControlAdded( object sender, ControlEventArgs e ) {
            e.Control.Resize += new EventHandler( Control_Resize );
        }

        /// <summary>
        /// Any child resize, including a group box expanding or collapsing its contents,
        /// recalculates the panel height.
        /// </summary>
        void Control_Resize( object sender, EventArgs e ) {
            this.ResizeComponents();
        }
        #endregion

        #region Other methods
        /// <summary>
        /// Builds the controls and then takes focus, which makes OnGotFocus select the first child
        /// that accepts focus.
        /// </summary>
        protected void InitializeComponents() {
            this.InitializeComponents( true );
            this.Focus();
        }

        /// <summary>
        /// Rebuilds all controls from scratch: the old panel and footer children are disposed, then
        /// each container becomes footer rows, head controls or a group box, depending on its
        /// flags.
        /// </summary>
        protected virtual void InitializeComponents( bool expandModifierdParameters ) {
            try {
                // Speziell die headgroup nimmt uns die _CASE-Sensitivitiät weg

                if( this.searchParameters == null ) {
                    return;
                }
                this.SuspendLayout();

                // Disposes and clears the previous build so a second call does not duplicate
                // controls.
                if( this.scrollablePanel.Controls.Count > 0 ) {
                    ResetScrollablePanel();
                }
                // Disposes footer children from the last index down, then clears the collection
                // and the height before the footer is rebuilt.
                for( int i = this.footer.Controls.Count - 1; i >= 0; i-- ) {
                    this.footer.Controls[i].Dispose();
                }
                this.footer.Controls.Clear();
                this.footer.Height = 0;

                RtsGroupBoxBase rtsGroup;

                int scrollableHeight = 0;

                // Containers are handled in list order, and that order determines where each
                // control lands.
                List<SearchParameterContainer> searchParameterContainers =
                        this.searchParameters.DataStructure[SearchSecType].SearchParameterContainer;

                foreach( SearchParameterContainer container in searchParameterContainers ) {
                    if( container.IsFooter ) {
                        foreach( SearchParameterBase parameter in container ) {
                            // The footer is emptied and reset above, so each build adds
                            // 20 px per footer parameter.
                            this.footer.Height += 20;
                            Control searchControl = RtsControlBuilder.CreateControl( parameter, SearchSecType, this, configAppearance, contentAppearance );
                            searchControl.Dock = DockStyle.Top;
                            this.footer.Controls.Add( searchControl );
                        }

                    } else if( container.IsHead ) {
                        foreach( SearchParameterBase parameter in container ) {
                            // These three named head parameters become upper-case text boxes
                            // handed to the owner together with the parameter text; they are not
                            // added to this panel.
                            if( parameter.Name == "RTS_ISIN_WKN_NAME_TB" || parameter.Name == "RTS_TB_BASE_VALUE_LABEL" || parameter.Name == "RTS_DZ_RESEARCH_ISIN_WKN_NAME_TB" ) {                                
                                RtsTextBox searchControl = (RtsTextBox)RtsControlBuilder.CreateControl( parameter, this, configAppearance, contentAppearance );
                                searchControl.textBox.CharacterCasing = CharacterCasing.Upper;

                                this.OwnerControl.SetTextBox( SearchSecType, searchControl, parameter.Text );
                            } else {
                                // Head parameters that are inactive, or for which the builder
                                // returns null, produce no control.
                                if( parameter.IsActive ) {
                                    Control searchControl = RtsControlBuilder.CreateControl( parameter, SearchSecType, this, configAppearance, contentAppearance );
                                    if( searchControl != null ) {
                                        searchControl.Dock = DockStyle.Top;
                                        this.scrollablePanel.Controls.Add( searchControl );
                                        // Top-docked controls at index 0 are docked last and so
                                        // sit below the earlier ones, which keeps the visual order
                                        // equal to the container order.
                                        this.scrollablePanel.Controls.SetChildIndex( searchControl, 0 );
                                    }
                                }
                            }
                        }
                    } else {
                        // Each remaining container becomes a group box, registered in
                        // containerControlDictionary by BuildTopDisplayGroup.
                        rtsGroup = BuildTopDisplayGroup( container );

                        scrollablePanel.Controls.Add( rtsGroup );
                        scrollablePanel.Controls.SetChildIndex( rtsGroup, 0 );
                        rtsGroup.Width = scrollablePanel.Width;

                        // This running height counts every group box; ResizeComponents then
                        // recomputes it from visible children only.
                        scrollableHeight += rtsGroup.Height;
                    }
                }
                this.scrollablePanel.Height = scrollableHeight;
                this.ResizeComponents();
            } catch( Exception e ) {
                AppUtils.Logger.Info( "RtsBaseSearchSubControl: Fehler in InitializeComponents." + Environment.NewLine + e.ToString() );
            } finally {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Builds the group box for one container and titles it with the translated container name
        /// using the "RTS_" prefix.
        /// </summary>
        protected virtual RtsGroupBoxBase BuildTopDisplayGroup( SearchParameterContainer topDisplayGroup ) {
            RtsGroupBox rtsGroup = new RtsGroupBox( topDisplayGroup, this, configAppearance, contentAppearance, true );
            rtsGroup.Tag = topDisplayGroup;
            rtsGroup.InnerGroupBox.Text = Translator.Translation( topDisplayGroup.Name, "RTS_" );
            rtsGroup.UseExpandLable = true;
            // AutoSize is off while visibility is refreshed and is turned on only afterwards, so
            // the box sizes to the children left visible.
            rtsGroup.AutoSize = false;
            // Expanding or collapsing the box recalculates the panel height through
            // ResizeComponents.
            rtsGroup.ExtendedChangend += new EventHandler( DisplayGroup_ExtendedChangend );
            rtsGroup.RefreshVisibility();
            rtsGroup.AutoSize = true;

            Translator.TranslateComponent( rtsGroup, "RTS_" );

            // An existing entry is replaced rather than added again, because Dictionary.Add would
            // throw on a duplicate key during a rebuild.
            if( this.containerControlDictionary.ContainsKey( topDisplayGroup ) ) {
                this.containerControlDictionary[topDisplayGroup] = rtsGroup;
            } else {
                this.containerControlDictionary.Add( topDisplayGroup, rtsGroup );
            }

            return rtsGroup;
        }        

        /// <summary>
        /// Sets the panel height to the sum of its visible children's heights; for children of 40,
        /// 60 (hidden) and 25 px the height becomes 65. Errors are logged, not thrown.
        /// </summary>
        protected void ResizeComponents() {
            try {
                int displayGroupSize = 0;

                foreach( Control ctrl in scrollablePanel.Controls ) {
                    if( ctrl.Visible ) {
                        displayGroupSize += ctrl.Height;
                    }
                }
                this.scrollablePanel.Height = displayGroupSize;
            } catch( Exception e ) {
                AppUtils.Logger.Info( "RtsBaseSearchSubControl: Fehler in ResizeComponents." + Environment.NewLine + e.ToString() );
            } finally {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Initializes the timer.
        /// </summary>
        public void InitializeTimer() {
            try {
                // Only the first call creates the timer; later calls change nothing.
                if( changeDelayTimer == null ) {
                    changeDelayTimer = new System.Timers.Timer( this.changeDelayTime );
                    // The timer marshals through this control as ISynchronizeInvoke, which needs a
                    // window handle, so one is created if none exists yet.
                    if( !this.IsHandleCreated ) {
                        this.CreateHandle();
                        AppUtils.Logger.Info( "RtsBaseSearchSubControl.IsHandleCreated = " + this.IsHandleCreated.ToString() );
                    }
                    this.changeDelayTimer.SynchronizingObject = this;
                    // With AutoReset false, the timer fires once per Start instead of repeating.
                    this.changeDelayTimer.AutoReset = false;
                }
            } catch( Exception ) {
                AppUtils.Logger.Info( "RtsBaseSearchSubControl.InitializeTimer() hat einen Fehler verursacht." );
                // Unlike most methods here, the failure is logged and then rethrown to the caller.
                throw;
            }
        }
        #endregion

        #region Persistence
        /// <summary>
        /// Gibt eine Sicht eines SearchControls in serialisierbarer Form zurück
        /// </summary>
        public SearchSerializableProperties SerializableProperties {
            // Builds a new object on every read, capturing all terms including inactive ones, the
            // owner's current result tab, the sort settings and the current search version.
            get {
                SearchSerializableProperties properties = new SearchSerializableProperties();
                properties.LinkedTerms.AddRange( GetTerms( true ) );
                properties.ControlType = this.ControlType;
                properties.SelectedResultTabStr = this.OwnerControl.CurrentSearchResultControlType;
                properties.SortedByField = sortInfo.FieldId;
                properties.SortAscending = sortInfo.SortAscending;
                properties.Version = RtsMainSearchControlEx.SearchVersion;
                return properties;
            }
        }

        /// <summary>
        /// Übernehme die übergebenen Properties in das Suchkontrol.
        /// Search1: alte Versionen 1, Typ ISIN 2014a WKN 2014b
        /// Search2: Typ ISIN 2014a WKN 2014b, neue Version 2
        /// </summary>
        /// <param name="properties"></param>
        protected virtual void ApplyProperties( SearchSerializableProperties properties, bool external ) {
            // The sort settings are applied on both paths; parameter terms are applied only when
            // external is false.
            sortInfo = new Sort( properties.SortedByField, properties.SortAscending );

            if( !external ) {
                // Clears this control's parameters first so saved terms are applied to defaults,
                // not on top of the current values.
                this.searchParameters.ResetContainer( this.SearchSecType );

                // A saved DZ control with a version below 2.0 loaded in a DZ build also gets its
                // terms applied under the DataCore consumer; the terms are applied under this
                // control's own SearchSecType afterwards in every case.
                if( properties.ControlType == ControlType.RtsSearchControlDz ) { //wenn gespeicherter dz search

                    if( properties.Version < 2.0 ) { // wenn alte version 1 (bis 24.02.2013)  oder : alte version 2 __aber__ neues dz format (24.02.2013 bis 23.09.2014)

                        if( RtsMainSearchControlEx.IsDzVersion ) {

                            searchParameters.ApplySerializedTerms( properties.LinkedTerms, MetadataConsumer.DataCore );

                        }
                    }
                }


                searchParameters.ApplySerializedTerms( properties.LinkedTerms, SearchSecType );
            }
        }

        /// <summary>
        /// Lädt den gespeichterten Zustand des Search aus der Datei
        /// </summary>
        protected void LoadExternalProperties() {
            // Does nothing when no external properties were found or supplied.
            if( this.PropertiesToBeLoaded == null )
                return;
            this.ApplyProperties( this.PropertiesToBeLoaded, true );
        }

        /// <summary>
        /// Stores the supplied properties and sets the request flag before restoring, so
        /// RestoreSettings takes the external path.
        /// </summary>
        public void TryLoadExternalProperties( SearchSerializableProperties properties ) {
            this.loadPropertiesRequested = true;
            this.properties = properties;
            RestoreSettings();
        }

        /// <summary>
        /// Schreibt den Zustand des Search in die externe Datei.
        /// </summary>
        public void SaveSettings() {
            try {
                // The serializer type is taken from a fresh SerializableProperties instance, and
                // another instance is built for the actual write.
                XmlSerializer serializer = new XmlSerializer( this.SerializableProperties.GetType() );

                // Makes sure the target directory exists before the file is opened;
                // Directory.CreateDirectory does nothing when it already exists.
                Directory.CreateDirectory( MainUi.Instance.ControlFileInfos[ControlType.SearchRelatedControls].Directory );

                // StreamWriter replaces any existing settings file; any error is only logged.
                using( StreamWriter streamWriter = new StreamWriter( SettingsFilePath ) ) {
                    serializer.Serialize( streamWriter, this.SerializableProperties );
                }
            } catch( Exception ex ) {
                AppUtils.Logger.Info( ex.ToString() );
            }
        }

        /// <summary>
        /// Resets the parameters, removes the settings file and restores; with the file gone and no
        /// external request, the restore loads nothing and the reset values stay.
        /// </summary>
        public void DeleteSettings() {
            this.searchParameters.ResetContainer( this.SearchSecType );

            try {
                if( File.Exists( SettingsFilePath ) ) {
                    File.Delete( SettingsFilePath );
                }
            } catch( Exception e ) {
                AppUtils.Logger.Info( "RtsBaseSearchSubControl: Fehler beim löschen der Datei '" + SettingsFilePath + "' : " + e.ToString() );
            }

            RestoreSettings();
        }

        /// <summary>
        /// With an external request, the stored properties field is applied with external true,
        /// which takes only the sort info. Otherwise the settings file, if present, is deserialized
        /// and applied with its terms. Errors are logged, not thrown.
        /// </summary>
        public void RestoreSettings() {
            try {
                if( this.LoadExternalPropertiesRequested ) {
                    foreach( SearchSerializableProperties prop in ownerControl.Owner.serializableProperties.SearchProperties ) {
                        if( prop.ControlType == this.ControlType ) {
                            // Runs once for each entry whose ControlType matches, each time
                            // applying the properties field.
                            this.ApplyProperties( properties, true );
                        }
                    }
                } else {
                    // The owner gets the chance to adjust the restore info by reference before the
                    // file is read.
                    RestoreSettingsInfo restoreInfo = new RestoreSettingsInfo( true, ControlType, null );
                    if( OwnerControl != null ) {
                        OwnerControl.SetRestoreInfo( ref restoreInfo );
                    }

                    Type serializePropertiesType = null;
                    serializePropertiesType = typeof( SearchSerializableProperties );

                    if( File.Exists( SettingsFilePath ) && serializePropertiesType != null ) {
                        XmlSerializer serializer = new XmlSerializer( serializePropertiesType );

                        using( StreamReader streamReader = new StreamReader( SettingsFilePath ) ) {
                            Object obj = serializer.Deserialize( streamReader );
                            // Only an object of the expected type is applied; any other
                            // deserialized result is ignored.
                            if( obj is SearchSerializableProperties ) {
                                SearchSerializableProperties p = (SearchSerializableProperties)obj;
                                this.ApplyProperties( p, false );
                            }
                        }
                    }
                }
            } catch( Exception e ) {
                AppUtils.Logger.Info( "RtsBaseSearchSubControl: Fehler aufgetreten: " + e.ToString() );
            }
        }
        #endregion

        #region Query functionality
        /// <summary>
        /// Collects display texts for each parameter and every entry in its Duplicate chain,
        /// keeping non-empty texts of visible and enabled parameters, then appends the sort
        /// description when there is one.
        /// </summary>
        public virtual List<string> GetShowTexts() {
            List<string> result = new List<string>();
            foreach( SearchParameterContainer searchParameterContainer in this.searchParameters.DataStructure[SearchSecType].SearchParameterContainer ) {
                foreach( SearchParameterBase parameter in searchParameterContainer ) {
                    SearchParameterBase sp = parameter;
                    do {
                        string tt = sp.ShowText();
                        if( !string.IsNullOrEmpty( tt ) && sp.Visible && sp.Enabled ) {
                            result.Add( tt );
                        }
                        sp = sp.Duplicate;
                    } while( sp != null );
                }
            }
            string sortTxt = this.GetSortShowText();
            if( !string.IsNullOrEmpty( sortTxt ) ) {
                result.Add( sortTxt );
            }
            return result;
        }

        /// <summary>
        /// Builds text such as the translated sort label followed by the column title, plus the
        /// direction text when sorting descending; returns empty when the sort field has no
        /// matching column in the result grid.
        /// </summary>
        private string GetSortShowText() {
            string label = Translator.Translation( "RTS.SORT_FIELD_LABEL" ) + " ";
            string sortField = sortInfo.FieldId;
            // These name-column labels are mapped to field id "49", which the label then shows
            // with the "UNIVERSAL.Name" translation instead of the column title.
            if( sortField.Equals( "WP Name kurz" ) || sortField.Equals( "Name" ) || sortField.Equals("Denominazione breve") || sortField.Equals("Nom abrégé de la valeur") || sortField.Equals( "Short security name") ) { 
                sortField = "49";
            }
            QuoteListColumn col = OwnerControl.SearchResultPanel.SearchResultcontrol.ResultGrid.GetColumnByFieldId( sortField );
            if( col != null ) {
                if( col.FieldID.Equals( "49" ) ) {
                    label += Translator.Translation( "UNIVERSAL.Name" );
                } else {
                    // The pattern is a verbatim string, so it replaces the two characters
                    // backslash and "n" in the title, not a real line break.
                    label += col.Title.Replace( @"\n", " " );
                }
                if( !sortInfo.SortAscending ) {
                    string labelDots = " " + Translator.Translation( "RTS.SORT_DIRECTION" );
                    label += labelDots;
                }

                return label;
            } else
                return string.Empty;
        }

        /// <summary>
        /// Übergibt die LinkedTerms dieses Elements in eine einzelne LinkedTermsCollection.
        /// </summary>
        /// <returns>
        /// Die aus allen aktiven Parametern erzeugbare LinkedTermsList.
        /// </returns>
        public virtual ReadOnlyCollection<LinkedTerms> GetTerms( bool includeInactive ) {
            List<LinkedTerms> result = new List<LinkedTerms>();

            ReadOnlyCollection<LinkedTerms> o;
            // With includeInactive true all terms are fetched; otherwise false is passed to fetch
            // only the active ones.
            if( includeInactive ) {
                o = this.searchParameters.GetAllTerms( SearchSecType );
            } else {
                o = this.searchParameters.GetAllTerms( SearchSecType, false );
            }

            // A null result becomes an empty collection, and the returned collection wraps a new
            // list, so callers never get null or the internal list.
            if( o != null ) {
                result.AddRange( o );
            }

            return new ReadOnlyCollection<LinkedTerms>( result );
        }

        /// <summary>
        /// Collects terms depth-first; a FieldControlBase contributes its own terms and its
        /// children are not visited.
        /// </summary>
        private List<LinkedTerms> GetControlsTerm( Control control ) {
            List<LinkedTerms> result = new List<LinkedTerms>();
            if( control is FieldControlBase ) {
                result.AddRange( ( (FieldControlBase)control ).Terms );
            } else if( control.Controls.Count > 0 ) {
                for( int i = 0; i < control.Controls.Count; i++ ) {
                    result.AddRange( GetControlsTerm( control.Controls[i] ) );
                }
            }

            return result;
        }

        /// <summary>
        /// Subclasses may override this; the base returns null.
        /// </summary>
        protected virtual ReadOnlyCollection<LinkedTerms> GetControlSpecificTerms() {
            return null;
        }
        #endregion

        #region Sorting


        internal void UpdateSortInfo( string selectedTab, string fieldName, bool ascending ) {
            this.sortInfo = new Sort( fieldName, ascending );
        }

        /// <summary>
        /// sets fieldname and fieldid for sorting
        /// </summary>
        /// <param name="selectedTab"></param>
        /// <param name="fieldName"></param>
        /// <param name="ascending"></param>
        /// <param name="fieldId"></param>
        internal void UpdateSortInfo( string selectedTab, string fieldName, bool ascending, string fieldId ) {
            // The sort field is first set to fieldName and then replaced by fieldId, so only
            // fieldId is kept as FieldId.
            this.sortInfo = new Sort( fieldName, ascending );
            this.sortInfo.FieldId = fieldId;
        }

        /// <summary>
        /// Sort is a struct, so the caller receives a copy and changing it does not affect this
        /// control.
        /// </summary>
        internal Sort GetSortInfo( string selectedTab ) {
            return this.sortInfo;
        }
        #endregion

        #region prevent doSearch
        /// <summary>
        /// Calls nest; each call needs a matching ResumeDoSearch before searches go out again.
        /// </summary>
        internal void SuppressDoSearch() {
            suppressDoSearch++;
        }

        /// <summary>
        /// Calls made while the counter is already 0 are ignored. When the last nested call returns
        /// it to 0, the held-back query is replayed once. Example: two suppress calls and
        /// OnDoSearch("q") store "q"; the first resume leaves 1, the second reaches 0 and sends "q"
        /// if it differs from lastRequestedTerm.
        /// </summary>
        internal void ResumeDoSearch() {
            if( this.suppressDoSearch > 0 ) {
                suppressDoSearch--;
                if( suppressDoSearch == 0 && didSuppressDoSearch ) {
                    // The counter is already 0 here, so OnDoSearch sends the query instead of
                    // storing it again; the fields are cleared only afterwards.
                    this.OnDoSearch( this, lastSuppressedSearch );
                    lastSuppressedSearch = string.Empty;
                    didSuppressDoSearch = false;
                }
            }
        }
        #endregion

        public virtual void ShowDisplayConfigForm() {
            this.ShowDisplayConfigForm( string.Empty );
        }

        /// <summary>
        /// Opens the configuration form with every container of this control's data structure, and
        /// the container with the given id is passed to the form as the one to expand.
        /// </summary>
        public virtual void ShowDisplayConfigForm( string actualContainerId ) {
            DisplayConfigForm dForm = new DisplayConfigForm();
            List<SearchParameterContainer> searchParameterDisplayGroups = this.searchParameters.DataStructure[SearchSecType].SearchParameterContainer;
            SearchParameterContainer expandedModifierGroup = this.searchParameters.DataStructure[SearchSecType].GetSearchParameterContainerById( actualContainerId );
            dForm.Initialize( searchParameterDisplayGroups, expandedModifierGroup );
            Ui.Look.Controls.ThemeDialog.ShowConfigControl( dForm, Translator.Translation( "RTS.CONFIGFORM_HEAD_LABEL" ) );
        }

        /// <summary>
        /// Sets the height to 0 and disposes the children before clearing the collection, so the
        /// old controls release their resources rather than only being detached.
        /// </summary>
        internal void ResetScrollablePanel() {
            this.scrollablePanel.Height = 0;
            for( int i = 0; i < this.scrollablePanel.Controls.Count; i++ ) {
                scrollablePanel.Controls[i].Dispose();
            }
            this.scrollablePanel.Controls.Clear();
        }

        /// <summary>
        /// Disables every parameter after the given one and issues a single search. Searching is
        /// suppressed and the value and enabling handlers are detached, so the SetEnabling calls
        /// neither search nor re-enter this method.
        /// </summary>
        internal void DisableFollowingParameterAndDoSearch( SearchParameterBase parameter ) {
            List<SearchParameterBase> boxes = this.searchParameters.DataStructure[SearchSecType].GetSearchParameterAfterSelectedParameter( parameter );

            this.SuppressDoSearch();

            this.searchParameters.ValueChanged -= this.searchParameters_ValueChanged;
            this.searchParameters.ParameterEnabledChanged -= this.searchParameters_ParameterEnabledChanged;
            bool resetNeccessary = false;
            try {
                // Disable following parameters
                foreach( SearchParameterBase box in boxes ) {

                    // A reset only counts as needed when at least one following parameter was
                    // still enabled.
                    if( box.Enabled ) {
                        resetNeccessary = true;
                    }

                    box.SetEnabling( false, EnablingCause.byValueChange );
                }
                // lokal speichern, um die Parameter beim Ausliefern der Ergebnisse
                // zu ignorieren(they are disabled and contain defaults!),
                // weil sie eigentlich schon getrennt werden, aber der siebenerserver nicht richtig mitmacht
                if( resetNeccessary && parameter is ISearchParameterSelect ) {
                    this.searchParameterDisablingOthers = (ISearchParameterSelect)parameter;
                }
            } catch( Exception e ) {
                AppUtils.Logger.Info( "RtsBaseSearchSubControl: Fehler in DisableFollowingParameter: " + e.ToString() );
            } finally {
                // Runs while still suppressed, so the query is only stored; ResumeDoSearch below
                // sends it once the counter reaches 0.
                this.OnDoSearch( this, GetRequestQuery() );
                // Enable handling again
                this.searchParameters.ValueChanged += this.searchParameters_ValueChanged;
                this.searchParameters.ParameterEnabledChanged += this.searchParameters_ParameterEnabledChanged;
                this.ResumeDoSearch();

            }
        }

        /// <summary>
        /// Resets all parameters of this type and unchecks every group box, with searching
        /// suppressed, so the resets produce at most one search on resume.
        /// </summary>
        protected virtual void ResetAll() {
            this.SuppressDoSearch();

            this.searchParameters.ResetContainer( SearchSecType, true );

            foreach( Control ctrl in this.scrollablePanel.Controls ) {
                if( ctrl is RtsGroupBox ) {
                    ( (RtsGroupBox)ctrl ).Checked = false;
                }
            }

            this.ResumeDoSearch();
        }

        /// <summary>
        /// Each call adds another subscription, so the handlers would run once per call.
        /// </summary>
        internal void ActivateValueHandling() {
            this.searchParameters.ValueChanged += this.searchParameters_ValueChanged;
            this.searchParameters.ParameterEnabledChanged += this.searchParameters_ParameterEnabledChanged;
        }

        /// <summary>
        /// Builds the query from active terms only; on failure it logs the error and returns null,
        /// which OnDoSearch then compares like any other query.
        /// </summary>
        public string GetRequestQuery() {
            string result;

            try {
                SearchQueryBuilder queryBuilder = new SearchQueryBuilder();
                queryBuilder.Terms.AddRange( GetTerms( false ) );
                result = queryBuilder.Query;
            } catch( Exception e ) {
                AppUtils.Logger.Info( "RtsBaseSearchSubControl: Fehler in GetRequestQuery." + Environment.NewLine + e.ToString() );
                return null;
            }

            return result;
        }

        /// <summary>
        /// Consumes the parameter stored by DisableFollowingParameterAndDoSearch: builds a query
        /// from its terms alone, extended for this type, and returns its metadata id as key. Both
        /// outputs stay null when nothing is stored.
        /// </summary>
        internal void GetHiddenMetadataQueryAndKey( out string hiddenMetadataQuery, out string hiddenMetadataKey ) {
            hiddenMetadataQuery = null;
            hiddenMetadataKey = null;

            if( this.searchParameterDisablingOthers != null && this.searchParameterDisablingOthers is SearchParameterBase ) {
                // For fossil carriers both outputs stay null, but the stored parameter is still
                // cleared below.
                if( SearchSecType != MetadataConsumer.DataCoreFossileCarriers ) {
                    ReadOnlyCollection<LinkedTerms> linkedTerms = searchParameters.GetTermBySecType( SearchSecType, new List<SearchParameterBase>() { (SearchParameterBase)this.searchParameterDisablingOthers } );
                    SearchQueryBuilder queryBuilder = new SearchQueryBuilder();

                    if( linkedTerms != null ) {
                        queryBuilder.Terms.AddRange( linkedTerms );
                    }

                    hiddenMetadataQuery = queryBuilder.Query;
                    // ExtendQuery receives the query by reference and may change it in place.
                    SearchQueryFactory.ExtendQuery( SearchSecType, ref hiddenMetadataQuery );

                    hiddenMetadataKey = this.searchParameterDisablingOthers.Metadata.Id;
                }

                // Cleared after one read, so each disabling is reported only once.
                this.searchParameterDisablingOthers = null;
            }
        }

        /// <summary>
        /// Does nothing when no parameter has changed; otherwise it walks the control tree, and the
        /// flag is reset to true afterwards for the next walk.
        /// </summary>
        public void LockGUIToStopUserInput() {
            if( this.lastChangedParameter != null ) {
                this.DisableControlAmongActiveParameter( this );
                this.enableControlsFlag = true;
            }
        }

        /// <summary>
        /// Assigns the current flag to each visited control, visiting children from the highest
        /// index down. The control of the last changed parameter stays enabled, and everything
        /// visited after it is disabled. Example: A, B, C visited in order with B last changed
        /// gives A and B enabled and C disabled.
        /// </summary>
        private void DisableControlAmongActiveParameter( Control control ) {
            control.Enabled = enableControlsFlag;
            if( control is RtsParameterControlBase ) {
                RtsParameterControlBase box = control as RtsParameterControlBase;
                if( box.Parameter != null && lastChangedParameter != null ) {
                    // The walk stops descending at the matching control, so its own children are
                    // not changed.
                    if( (control as RtsParameterControlBase).Parameter.Id == lastChangedParameter.Id ) {
                        this.enableControlsFlag = false;
                        return;
                    }
                }
            }

            for( int i = control.Controls.Count - 1; i >= 0; i-- ) {
                this.DisableControlAmongActiveParameter( control.Controls[i] );
            }
        }

        public void EnableGUIToResumeUserInput() {
            this.EnableAllControls( this );
        }

        /// <summary>
        /// Enables every control in the tree, which undoes LockGUIToStopUserInput regardless of
        /// where it stopped.
        /// </summary>
        private void EnableAllControls( Control control ) {

            control.Enabled = true;

            foreach( Control ctrl in control.Controls ) {
                this.EnableAllControls( ctrl );
            }
        }


        #region Destruction
        /// <summary>
        /// Detaches from searchParameters, which is passed in from outside and may outlive this
        /// control, and from header and group box events before disposing the owned parts.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {

                if( this.lastChangedParameter != null ) {
                    this.lastChangedParameter = null;
                }

                if( components != null ) {
                    components.Dispose();
                }

                if( scrollableHelper != null ) {
                    // Controls are removed from the helper before it is disposed.
                    this.scrollableHelper.RemoveAllControls( true );
                    this.scrollableHelper.Dispose();
                }

                if( containerControlDictionary != null ) {
                    containerControlDictionary.Clear();
                }

                if( searchParameters != null ) {
                    searchParameters.ValueChanged -= searchParameters_ValueChanged;
                    searchParameters.ParameterEnabledChanged -= searchParameters_ParameterEnabledChanged;
                    searchParameters.OnParametersChange -= searchParameters_OnParametersChange;
                    searchParameters.AfterMetadataFiltersUpdate -= searchParameters_AfterMetadataFiltersUpdate;
                    searchParameters.Initialized -= searchParameters_Initialized;
                }

                if( header != null ) {
                    header.CollapseIconClicked -= header_CollapseIconClicked;
                    header.SortMenuIconClicked -= header_SortMenuIconClicked;
                    header.ResetAllIconClicked -= header_ResetAllIconClicked;
                    header.Dispose();
                }

                if( scrollablePanel != null ) {
                    // Group boxes are unsubscribed here because their ExtendedChangend handler was
                    // added in BuildTopDisplayGroup.
                    foreach( Control ctrl in scrollablePanel.Controls ) {
                        if( ctrl is RtsGroupBox ) {
                            ( (RtsGroupBox)ctrl ).ExtendedChangend -= DisplayGroup_ExtendedChangend;
                        }
                    }
                    this.scrollablePanel.ControlAdded -= scrollablePanel_ControlAdded;
                    this.scrollablePanel.ControlRemoved -= scrollablePanel_ControlRemoved;
                    this.scrollablePanel.Dispose();
                }

                if( this.changeDelayTimer != null ) {
                    this.changeDelayTimer.Stop();
                    this.changeDelayTimer.Dispose();

                }

                this.datacore = null;
                this.ownerControl = null;
            }
            base.Dispose( disposing );
        }
        #endregion


        /// <summary>
        /// Exceptions raised while repainting are logged and not passed to the caller.
        /// </summary>
        public override void Refresh() {
            try {
                base.Refresh();
            } catch( Exception e ) {
                AppUtils.Logger.Info( "RtsBaseSearchSubControl: Fehler in Refresh." + Environment.NewLine + e.ToString() );
            }
        }

        /// <summary>
        /// Forwards focus by selecting children in collection order until one actually holds focus.
        /// </summary>
        protected override void OnGotFocus( EventArgs e ) {
            base.OnGotFocus( e );

            foreach( Control c in scrollablePanel.Controls ) {
                c.Select();
                if( c.Focused ) {
                    break;
                }
            }
        }

        #region IControlType Members

        /// <summary>
        /// Matched against saved properties in the constructor and RestoreSettings, and written
        /// into SerializableProperties.
        /// </summary>
        public abstract ControlType ControlType { get; }

        #endregion
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // RtsBaseSearchSubControl
            // 
            this.Name = "RtsBaseSearchSubControl";
            this.Size = new System.Drawing.Size( 109, 110 );
            this.ResumeLayout( false );


        }


        #endregion

    }
}
