/*
 * A WinForms user control that shows the data behind one RIC. A toolbar combo box keeps a history
 * of entered RICs. Assigning Ric stores the value and calls RequestData, which subscribes the
 * instrument's chain and page fields through the inherited Fields collection. When the recap
 * arrives, OnRecapReceived fills a scrollable container with chain, page or quote sub-controls,
 * chosen by RIC type. Theme changes come in through ThemeManagerHelper and ApplyAppearanceChanges
 * and are pushed to every sub-control. The saved scroll and container layout is restored once,
 * after the control has been displayed and a recap has arrived.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;

using Raldator.Gdi;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;

using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Reuters.Appearance;
using MarketManager.Ui.Scrolling;
using MarketManager.Ui.Tools;

namespace MarketManager.Ui.Reuters.Controls {

	/// <summary>
	/// Control für das Anzeigen der Reutersseiten.
	/// </summary>
	public class ReutersControl : FieldsControl, 
		IBookmarkControl, 
        ISerializableControl, 
        IControlType, 
		IToolEventHandler, 
		IReportControl, IReportOwner, IDataContextOwner,
		IDisplayedNotificationControl,
		IEventControl
    {

        /*************************************************************************************/
        #region public members

        /// <summary>Wird für Drag&Drop verwendet</summary>
        public const int DragDropOffset = 3;

        #endregion public members

        /*************************************************************************************/
        #region private and protected members

        // private Konstanten
        private const string toolKeyToolBarMain = "TB_MAIN";
        /// <summary>
        /// Keys of tools on the main toolbar. The combo box under toolKeyRic is built in
        /// InitializeComponent; the back, forward and clipboard tools are added in
        /// InitializeToolBar and handled in toolbarsManager_ToolClick.
        /// </summary>
        private const string toolKeyRic = "CB_RIC";
        private const string toolKeyBack = "REUTERS_NAVIGATE_BACK";
        private const string toolKeyForward = "REUTERS_NAVIGATE_FORWARD";
        private const string toolKeyClipBoard = "REUTERS_CLIPBOARD";
        /// <summary>
        /// These two keys are not on this control's toolbar: they are looked up in the popup menus
        /// passed to the IToolEventHandler methods.
        /// </summary>
        private const string toolKeyToolBarVisible = "SHOW_TOOLBAR";
        private const string toolKeyPrint = "PRINT";

        private const string translationPrefix = "REUTERS_CONTROL_";

        /// <summary>
        /// Request states shown in the status bar by UpdateStatusBar; None, the fallback for RIC
        /// types OnRecapReceived does not handle, clears the status text.
        /// </summary>
        private enum ReutersRequestStatus {
            None,
            Requested,
            Received,
            Unavailable,
            Unknown
        }

        /// <summary>
        /// Holds the current Ric, toolbar visibility and appearances; the Ric getter reads straight
        /// from here, so this object is the single source of which RIC is shown.
        /// </summary>
        private ReutersControlProperties serializableProperties;

        /// <summary>
        /// Replaced together with contentPainter in the ContentAppearance setter;
        /// CreateQuoteControl and UpdateStatusBar read the current value.
        /// </summary>
        private ReutersPageContentAppearance contentAppearance;
        private ContentPainter contentPainter;

        /// <summary>
        /// Created with ApplyAppearanceChanges as its callback, which is how theme changes reach
        /// this control.
        /// </summary>
        private ThemeManagerHelper themeManagerHelper;
        /// <summary>
        /// Snapshot of the layout as loaded, kept apart because the SerializableProperties getter
        /// overwrites the stored ControlProperties with live values; applied once by
        /// InitializeOnDisplayedOnceAndRecapReceived.
        /// </summary>
        private ControlProperties initialControlProperties = null;

        /// <summary>
        /// The one-time layout restore needs both displayedOnce (set in ControlDisplayed) and
        /// recapReceived (set in OnRecapReceived); isInitializedOnce then stops it from running
        /// again.
        /// </summary>
        private bool isInitializedOnce = false;
        private bool displayedOnce = false;

        /// <summary>
        /// Reset on every request that has a RIC and a data core, and set again after the recap has
        /// been processed.
        /// </summary>
        private bool recapReceived = false;
        
        /// <summary>
        /// Set while RequestData changes the combo box, so that toolbarsManager_ToolClick does not
        /// treat the change as user input and start another request.
        /// </summary>
        private bool ignoreSelectedIndexChanged = false;
        /// <summary>
        /// Set only by Navigate, telling RequestData to keep the history entries above the selected
        /// one instead of dropping them.
        /// </summary>
        private bool isNavigating = false;
        
        /// <summary>
        /// Created with this control in the constructor and disposed in Dispose.
        /// </summary>
        private ControlEventHelper controlEventHelper;
        /// <summary>
        /// Guards ricComboBox_ToolValueChanged against its own write to the combo box Value;
        /// lastRicComboBoxValue holds the previous text, so a single typed character can be
        /// detected by a length change of one.
        /// </summary>
        private bool ignoreRicComboBoxValueChanged = false;
        private string lastRicComboBoxValue = "";

		#endregion private and protected members
		
		/*************************************************************************************/
        #region controls

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds the sub-controls in TableList; ClearControls, CopyToClipBoard, GetReportObjects
        /// and the print tool all work on that list.
        /// </summary>
        private ScrollableTableControl scrollableContainer;
        private ThemeStatusBar statusBar;
        private UltraToolbarsManager toolbarsManager;

        private UltraToolbarsDockArea _ReutersControl_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _ReutersControl_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _ReutersControl_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _ReutersControl_Toolbars_Dock_Area_Bottom;

        #endregion controls

        #region properties

        /// <summary>
        /// siehe <see cref="ThemeManagerHelper"/>.
        /// </summary>
        public ThemeManagerHelper ThemeManagerHelper {
            get { return themeManagerHelper; }
        }

        /// <summary>
        /// siehe <see cref="ContentPainter"/>.
        /// </summary>
        public ContentPainter ContentPainter {
            get { return contentPainter; }
        }

        /// <summary>
        /// The setter disposes the old painter and builds a new one for the new appearance. It then
        /// pushes the background to this control, the container, the status bar, each
        /// IReutersSubControl in TableList and the parent. The parent is invalidated so the area
        /// around the control repaints in the same color.
        /// </summary>
        private ReutersPageContentAppearance ContentAppearance {
            get { return contentAppearance; }
            set {
                FontInfo oldFontInfo = contentAppearance.MonospacedFont;
                contentAppearance = value;
                if (contentPainter != null) {
                    contentPainter.Dispose();
                    contentPainter = null;
                }
                contentPainter = new ContentPainter(contentAppearance);

                BackColor = contentAppearance.DefaultBackground;

                scrollableContainer.ApplyAppearance(contentAppearance);
                statusBar.ApplyAppearance(contentAppearance);

                foreach (Control control in scrollableContainer.TableList) {
                    if (control is IReutersSubControl) {
                        (control as IReutersSubControl).AppearanceChanged(contentAppearance);
                    }
                }

                Control parent = this.Parent;
                if (parent != null) {
                    parent.BackColor = contentAppearance.DefaultBackground;
                    parent.Invalidate();
                }
            }
        }

        /// <summary>
        /// Die angezeigte RIC
        /// </summary>
        public string Ric {
            get { return serializableProperties.Ric; }
            set {
                // Null, empty and unchanged values are ignored, so re-selecting the RIC already
                // shown never starts another request.
                if (!string.IsNullOrEmpty(value) && value != serializableProperties.Ric) {
                    serializableProperties.Ric = value;
                    RequestData();
                }
            }
        }

        #endregion properties

        /*************************************************************************************/
        #region construction and initializing

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="serializableProperties">
        /// siehe <see cref="SerializableProperties"/>.
        /// </param>
        public ReutersControl(ReutersControlProperties serializableProperties) {
            // A null argument is rejected here, before any field, toolbar or data subscription is
            // set up.
            if (serializableProperties == null) {
                throw new ArgumentNullException("serializableProperties");
            }
            UseFieldChanged = false;
            // The context obtained here is also handed to each quote sub-control in
            // CreateQuoteControl.
            DataContext = MainUi.Instance.DataCore.DataContextManager.GetContext(this);

            this.controlEventHelper = new ControlEventHelper(this);

            this.serializableProperties = serializableProperties;
            // Unsubscribed again in Dispose.
            this.serializableProperties.ToolBarVisisbleChanged += new EventHandler<ToolBarVisisbleChangedEventArgs>(serializableProperties_ToolBarVisisbleChanged);

            // Copies the values field by field into new ControlProperties and ContainerProperties
            // objects, so later writes through the SerializableProperties getter do not change
            // this snapshot.
            this.initialControlProperties = new ControlProperties();
            this.initialControlProperties.Bounds = this.serializableProperties.ControlProperties.Bounds;
            this.initialControlProperties.HorizontalScrollPosition = this.serializableProperties.ControlProperties.HorizontalScrollPosition;
            this.initialControlProperties.VerticalScrollPosition = this.serializableProperties.ControlProperties.VerticalScrollPosition;
            this.initialControlProperties.ContainerProperties = new ContainerProperties();
            this.initialControlProperties.ContainerProperties.Bounds = this.serializableProperties.ControlProperties.ContainerProperties.Bounds;
            this.initialControlProperties.ContainerProperties.IsValid = this.serializableProperties.ControlProperties.ContainerProperties.IsValid;

            // InitializeComponent must run first, because InitializeToolBar reads RicComboBox and
            // the main toolbar created there.
            InitializeComponent();
            InitializeToolBar();

            themeManagerHelper = new ThemeManagerHelper(ApplyAppearanceChanges, serializableProperties);
            
            // Applies the stored toolbar visibility; later changes arrive through
            // serializableProperties_ToolBarVisisbleChanged.
            toolbarsManager.Toolbars[toolKeyToolBarMain].Visible = this.serializableProperties.ToolbarVisible;
            
            // Abholen der Daten
            RequestData();
        }

        /// <summary>
        /// Standardkonstruktor.
        /// </summary>
        public ReutersControl()
            : this(new ReutersControlProperties()) {
        }

        /// <summary>
        /// Callback for ThemeManagerHelper. It themes the toolbars, then assigns ContentAppearance,
        /// which runs the whole setter: a new painter and the appearance pushed to all children.
        /// </summary>
        private void ApplyAppearanceChanges(ThemeManagerHelper helper) {
            helper.AppearanceManager.ApplyAppearance(toolbarsManager);
            ContentAppearance = serializableProperties.Appearances.Content;
        }

        #endregion construction and initializing

        /*************************************************************************************/
        #region Updating

        private void UpdateStatusBar(ReutersRequestStatus requestStatus) {
            // The lookup key is built from "RIC '%1' " plus a translated suffix for the state,
            // looked up in AppUtils.Translations, and then %1 is replaced by Ric. For example,
            // Requested with Ric "ABC" looks up "RIC '%1' " followed by the translation of
            // "REUTERS.CONTROL_wird angefragt", and the result shows ABC in place of %1.
            string translation = "RIC '%1' ";
            // The previous error flag lets the appearance be reapplied and the bar repainted only
            // when the error state actually flips.
            bool oldIsError = statusBar.IsError;
            statusBar.IsError = false;

            switch (requestStatus) {
                case ReutersRequestStatus.Requested:
                    translation += Translator.Translation("REUTERS.CONTROL_wird angefragt");
                    break;
                case ReutersRequestStatus.Received:
                    translation += Translator.Translation("REUTERS.CONTROL_wurde erfolgreich abgerufen");
                    break;
                case ReutersRequestStatus.Unavailable:
                    translation += Translator.Translation("REUTERS.CONTROL_ist nicht verfügbar");
                    statusBar.IsError = true;
                    break;
                case ReutersRequestStatus.Unknown:
                    translation += Translator.Translation("REUTERS.CONTROL_ist unbekannt");
                    statusBar.IsError = true;
                    break;
                // For None the key becomes the empty string, so the bar shows whatever that key
                // translates to.
                default:
                    translation = string.Empty;
                    break;
            }
            statusBar.Text = AppUtils.Translations[translation].Replace("%1", Ric);
            if (oldIsError != statusBar.IsError) {
                statusBar.ApplyAppearance(contentAppearance);
                statusBar.Refresh();
            }
        }

        /// <summary>
        /// Works on a copy of TableList because RemoveControl changes that list during the loop.
        /// Each removed control is disposed, and both scrollbars go back to 0 through the
        /// WithoutChange setters.
        /// </summary>
        private void ClearControls() {
            // ScrollableContainer aufräumen
            Control[] controlArray = scrollableContainer.TableList.ToArray();
            foreach (Control control in controlArray) {
                scrollableContainer.RemoveControl(control);
                control.Dispose();
            }
            scrollableContainer.ScrollbarHelper.SetVerticalScrollbarValueWithoutChange(0);
            scrollableContainer.ScrollbarHelper.SetHorizontalScrollbarValueWithoutChange(0);
        }

        /// <summary>
        /// Nothing is created for a null or empty list; a page control, by contrast, is always
        /// created for its RIC.
        /// </summary>
        private void CreateChainControl(string[] rics) {
            if (rics != null && rics.Length > 0) {
                ReutersChainControl chain = new ReutersChainControl();
                ((IReutersSubControl)chain).ReutersControl = this;
                chain.Rics = rics;
                scrollableContainer.AddControl(chain);
            }
        }

        private void CreatePageControl(string ric) {
            ReutersPageControl page = new ReutersPageControl();
            ((IReutersSubControl)page).ReutersControl = this;
            page.Ric = ric;
            scrollableContainer.AddControl(page);
        }

        /// <summary>
        /// The quote control gets its data context, has its splitter and text rows disabled, is
        /// linked back here, receives the current appearance and loads its header, all before Rics
        /// is assigned. An empty or null list creates nothing.
        /// </summary>
        private void CreateQuoteControl(string[] rics) {
            if (rics != null && rics.Length > 0) {
                ReutersQuoteControl quote = new ReutersQuoteControl();
                quote.DataContext = DataContext;
                quote.CanSplitterRowBeEnabled = false;
                quote.CanTextRowBeEnabled = false;
                quote.ReutersControl = this;
                quote.AppearanceChanged(contentAppearance);
                quote.LoadHeader();
                quote.Rics = rics;
                scrollableContainer.AddControl(quote);
            }
        }

        /// <summary>
        /// ProcessChains and ProcessQuotes flush a pending group into one sub-control; a null list
        /// means no group is pending.
        /// </summary>
        private void ProcessChains(List<string> chainRics) {
            if (chainRics != null) {
                CreateChainControl(chainRics.ToArray());
            }
        }

        private void ProcessQuotes(List<string> quoteRics) {
            if (quoteRics != null) {
                CreateQuoteControl(quoteRics.ToArray());
            }
        }

        /// <summary>
        /// Walks the chain field's instruments in order. Consecutive chain RICs go into one chain
        /// control and consecutive quote RICs into one quote control, while a page RIC flushes both
        /// groups and gets its own page control. For the types Quote, Quote, Chain, Page, Quote the
        /// result is a quote control [q1,q2], a chain control [c1], a page control and a quote
        /// control [q3].
        /// </summary>
        private void CreateControlsForChain(string instrument) {
            ClearControls();

            Field field = FieldServer.FieldCache[instrument, FieldServer.ReutersChainFieldId];
            // If the cached field is not a ReutersChainField, the container stays empty after
            // clearing.
            if (field is ReutersChainField) {
                ReutersChainField chainField = (ReutersChainField)field;
                List<string> chainRics = null;
                List<string> quoteRics = null;
                foreach (string chainInstrument in chainField.Instruments) {
                    string ric = FieldServer.GetRicFromInstrument(chainInstrument);
                    // Instruments of any other RicType fall through the switch without flushing
                    // the pending groups.
                    switch (FieldServer.GetRicType(chainInstrument)) {
                        case RicType.Chain:
                            ProcessQuotes(quoteRics);
                            quoteRics = null;
                            if (chainRics == null) {
                                chainRics = new List<string>();
                            }
                            chainRics.Add(ric);
                            break;
                        case RicType.Page:
                            ProcessChains(chainRics);
                            chainRics = null;
                            ProcessQuotes(quoteRics);
                            quoteRics = null;
                            CreatePageControl(ric);
                            break;
                        case RicType.QuoteItem:
                            ProcessChains(chainRics);
                            chainRics = null;
                            if (quoteRics == null) {
                                quoteRics = new List<string>();
                            }
                            quoteRics.Add(ric);
                            break;
                    }
                }
                ProcessChains(chainRics);
                ProcessQuotes(quoteRics);
            }
        }

        /// <summary>
        /// Moves the control that follows the sender in its parent's collection so its top sits at
        /// the sender's bottom; nothing happens when the sender is the last control.
        /// </summary>
        private void lastControl_SizeChangedOrMoved(object sender, EventArgs e) {
            Control lastControl = ((Control)sender);
            Control.ControlCollection controls = lastControl.Parent.Controls;
            int index = controls.IndexOf(lastControl);
            if (index < controls.Count - 1) {
                controls[index + 1].Top = lastControl.Bottom;
            }
        }

        #endregion Updating

        #region toolbar

        /// <summary>
        /// Reads the combo box instance inside the main toolbar, the one the handlers and
        /// RequestData work with. Returns null when either the toolbar key or the tool key is
        /// missing.
        /// </summary>
        private ComboBoxTool RicComboBox {
            get {
                if (toolbarsManager.Toolbars.Exists(toolKeyToolBarMain)) {
                    UltraToolbar toolbar = toolbarsManager.Toolbars[toolKeyToolBarMain];

                    if (toolbar.Tools.Exists(toolKeyRic)) {
                        return (ComboBoxTool)toolbar.Tools[toolKeyRic];
                    }
                }
                return null;
            }
        }

        #endregion toolbar

        #region data loading

        /// <summary>
        /// OnLoad überschrieben
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
        }

        private void RequestData() {
            // The history update and window title only happen for a non-empty Ric, but the clear
            // below always runs.
            if (!string.IsNullOrEmpty(Ric)) {
                // ohne diese Schalter wird im SelectedIndexChanged das 
                // SerializableProperties.Ric geändert, und damit ein neuer Request ausgelöst.
                ignoreSelectedIndexChanged = true;

                ComboBoxTool ricComboBox = RicComboBox;

                int selectedIndex = ricComboBox.SelectedIndex;

                // The combo box lists the newest RIC at index 0. Outside navigation, entries above
                // the selected one are dropped. For example, with [C,B,A] and B selected at index
                // 1 after going back, C is removed, leaving [B,A], and the new RIC is inserted
                // above B.
                if (!isNavigating) {
                    // -> alle Einträge bis RIC selektiert ist aus der Liste entfernen
                    for (int i = 0; i < selectedIndex; i++) {
                        ricComboBox.ValueList.ValueListItems.RemoveAt(0);
                    }
                }

                // Inserts only when the combo text differs from Ric, so a RIC that came from the
                // combo box itself and is already shown is not added twice.
                if (ricComboBox.Text != Ric) {
                    ricComboBox.ValueList.ValueListItems.Insert(0, new ValueListItem(Ric));
                    ricComboBox.SelectedIndex = 0;
                }
                ignoreSelectedIndexChanged = false;

                if (MainUi.Instance != null) {
                    MainUi.Instance.SetWindowTitle(this, Ric);
                }
            }

            ClearControls();
            
            if (DataCore != null && !string.IsNullOrEmpty(Ric)) {
                // Cleared again so that OnRecapReceived for this request is the one that marks a
                // recap as received.
                recapReceived = false;

                string instrument = FieldServer.GetInstrumentFromRic(Ric);
                // The previous RIC's fields are cleared, then both the chain and the page field
                // ids for the new instrument are added between SuspendAddRemove and
                // ResumeAddRemove.
                Fields.Clear();
                Fields.SuspendAddRemove();
                Fields.Add(instrument, FieldServer.ReutersChainFieldId);
                Fields.Add(instrument, FieldServer.ReutersPageFieldId);
                Fields.ResumeAddRemove();

                UpdateStatusBar(ReutersRequestStatus.Requested);
            }
        }

        /// <summary>
        /// OnRecapReceived überschrieben
        /// </summary>
        protected override void OnRecapReceived() {
            // Builds the sub-controls for the current RIC according to its type. The chain path
            // clears the container inside CreateControlsForChain; every other path clears it here.
            // A RIC type not listed leaves the status at None and creates nothing new.
            base.OnRecapReceived();

            ReutersRequestStatus requestStatus = ReutersRequestStatus.None;
            string instrument = FieldServer.GetInstrumentFromRic(Ric);
            switch (FieldServer.GetRicType(instrument)) {
                case RicType.Chain:
                    CreateControlsForChain(instrument);
                    requestStatus = ReutersRequestStatus.Received;
                    break;
                case RicType.Page:
                    ClearControls();
                    CreatePageControl(Ric);
                    requestStatus = ReutersRequestStatus.Received;
                    break;
                case RicType.QuoteItem:
                    ClearControls();
                    CreateQuoteControl(new string[] { Ric });
                    requestStatus = ReutersRequestStatus.Received;
                    break;
                case RicType.Unavailable:
                    ClearControls();
                    requestStatus = ReutersRequestStatus.Unavailable;
                    break;
                case RicType.Unknown:
                    ClearControls();
                    requestStatus = ReutersRequestStatus.Unknown;
                    break;
            }
            UpdateStatusBar(requestStatus);
            // The flag is set after the status update, and the one-time layout restore is then
            // attempted, which succeeds only if the control has already been displayed.
            recapReceived = true;
            InitializeOnDisplayedOnceAndRecapReceived();
        }

        /// <summary>
        /// OnAvailabilityChanged überschrieben
        /// </summary>
        /// <param name="reason">AvailabilityChangedReason</param>
        /// <param name="unavailableFields">Unverfügbare Felder</param>
        protected override void OnAvailabilityChanged(FieldsConsumer.AvailabilityChangedReason reason,
                                                      Dictionary<string, FieldList> unavailableFields) {
            base.OnAvailabilityChanged(reason, unavailableFields);
            // Only the FieldsUnavailable reason is handled, and only a key equal to the current
            // RIC's instrument sets the unavailable status; unavailable fields of other
            // instruments are ignored.
            if (reason == FieldsConsumer.AvailabilityChangedReason.FieldsUnavailable) {
                foreach (string key in unavailableFields.Keys) {
                    if (key == FieldServer.GetInstrumentFromRic(Ric)) {
                        UpdateStatusBar(ReutersRequestStatus.Unavailable);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Offset +1 moves to an older history entry (back) and -1 to a newer one (forward); an
        /// index outside the list does nothing. isNavigating stops RequestData from trimming the
        /// history above the new selection.
        /// </summary>
        private void Navigate(int offset) {
            ComboBoxTool ricComboBox = RicComboBox;
            int newSelected = ricComboBox.SelectedIndex + offset;

            if (newSelected >= 0 && newSelected < ricComboBox.ValueList.ValueListItems.Count) {
                isNavigating = true;
                ricComboBox.SelectedIndex = newSelected;
                Ric = ricComboBox.Text;
                isNavigating = false;
            }
        }

        #endregion data loading

        /// <summary>
        /// Joins the clipboard text of each sub-control with newlines, with no leading newline;
        /// with no sub-controls an empty string is copied.
        /// </summary>
        private void CopyToClipBoard() {
            StringBuilder builder = new StringBuilder();
            foreach (Control control in scrollableContainer.TableList) {
                if (control is IReutersSubControl) {
                    if (builder.Length > 0) {
                        builder.Append(Environment.NewLine);
                    }
                    builder.Append(((IReutersSubControl)control).ClipBoardText);
                }
            }
            DataObject.CopyToClipBoard(builder.ToString(), true);
        }

        #region handle events

        /// <summary>
        /// Hooks the combo box value handler, creates the back, forward and clipboard tools through
        /// MainUi when it exists, and adds them to the main toolbar after the combo box with no
        /// spacing between tools.
        /// </summary>
        private void InitializeToolBar() {
            // ValueListEvent
            RicComboBox.ToolValueChanged += new ToolEventHandler(ricComboBox_ToolValueChanged);

            if (MainUi.Instance != null) {
                MainUi.Instance.CreateTool(toolbarsManager, toolKeyBack);
                MainUi.Instance.CreateTool(toolbarsManager, toolKeyForward);
                MainUi.Instance.CreateTool(toolbarsManager, toolKeyClipBoard);
            }

            // Toolbar initialisieren
            toolbarsManager.ToolbarSettings.ToolSpacing = 0;
            UltraToolbar toolbar = toolbarsManager.Toolbars[toolKeyToolBarMain];
            toolbar.Tools.AddTool(toolKeyBack);
            toolbar.Tools.AddTool(toolKeyForward);
            toolbar.Tools.AddTool(toolKeyClipBoard);
        }

        /// <summary>
        /// While the user edits, one typed character (text grew by one, or is one character long),
        /// no selection and the caret after the character cause the character just before the caret
        /// to have its case inverted. For example, going from "ab" to "abC" with the caret at 3
        /// gives position 2, so 'C' becomes 'c', the value becomes "abc" and the caret stays at 3.
        /// Characters without case, such as digits, are left as they are.
        /// </summary>
        private void ricComboBox_ToolValueChanged(object sender, ToolEventArgs e) {
            ComboBoxTool comboBoxTool = (ComboBoxTool)sender;
            if (comboBoxTool.Value is string) {
                string newRicComboboxValue = (string)comboBoxTool.Value;
                if (!ignoreRicComboBoxValueChanged && comboBoxTool != null && comboBoxTool.IsInEditMode) {
                    if ((newRicComboboxValue.Length - lastRicComboBoxValue.Length == 1 || newRicComboboxValue.Length == 1) &&
                        comboBoxTool.SelectionLength == 0 &&
                        newRicComboboxValue.Length > 0 &&
                        newRicComboboxValue.Length >= comboBoxTool.SelectionStart &&
                        comboBoxTool.SelectionStart > 0) {
                        int position = comboBoxTool.SelectionStart - 1;
                        char newChar = newRicComboboxValue[position];
                        char newInverseChar = newChar;
                        if (char.IsUpper(newChar)) {
                            newInverseChar = newChar.ToString().ToLower()[0];
                        } else if (char.IsLower(newChar)) {
                            newInverseChar = newChar.ToString().ToUpper()[0];
                        }
                        if (newChar != newInverseChar) {
                            // The flag makes the nested ToolValueChanged raised by the Value write
                            // skip the case inversion.
                            ignoreRicComboBoxValueChanged = true;
                            comboBoxTool.Value = newRicComboboxValue.Substring(0, position) +
                                                 newInverseChar +
                                                 newRicComboboxValue.Substring(position + 1);
                            comboBoxTool.SelectionStart = position + 1;
                            ignoreRicComboBoxValueChanged = false;
                        }
                    }
                }
                // Updated for every string value, including the nested call, so the next length
                // comparison uses the latest text.
                lastRicComboBoxValue = newRicComboboxValue;
            }
        }

        /// <summary>
        /// A click on the combo box puts its text at the top of the history and assigns Ric, unless
        /// RequestData is the one changing it. Back and forward map to Navigate offsets +1 and -1.
        /// </summary>
        private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e) {
            switch (e.Tool.Key) {
                case toolKeyRic:
                    if (!ignoreSelectedIndexChanged) {
                        ComboBoxTool comboBox = (ComboBoxTool)e.Tool;
                        comboBox.ValueList.ValueListItems.Insert(0, new ValueListItem(comboBox.Text));
                        Ric = comboBox.Text;
                    }
                    break;
                case toolKeyBack:
                    Navigate(1);
                    break;
                case toolKeyForward:
                    Navigate(-1);
                    break;
                case toolKeyClipBoard:
                    CopyToClipBoard();
                    break;
            }
        }

        /// <summary>
        /// After the combo dropdown closes, the chosen text is inserted at the top only when it
        /// differs from Ric and an entry below the first is selected; assigning Ric then requests
        /// data only if the value changed.
        /// </summary>
        private void toolbarsManager_AfterToolCloseup(object sender, ToolDropdownEventArgs e) {
            ComboBoxTool ricComboBox = RicComboBox;
            if (e.Tool == ricComboBox) {
                // RIC manuell in ComboBox eingegeben
                if (ricComboBox.Text != Ric && ricComboBox.SelectedIndex > 0) {
                    ricComboBox.ValueList.ValueListItems.Insert(0, new ValueListItem(ricComboBox.Text));
                }
                Ric = ricComboBox.Text;
            }
        }

        /// <summary>
        /// Right-click on the container opens the "PM_REUTERS" popup menu for this control, the
        /// same menu HandleMouseUp opens.
        /// </summary>
        private void scrollableContainer_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
            if (e.Button == System.Windows.Forms.MouseButtons.Right) {
                if (MainUi.Instance != null) {
                    MainUi.Instance.ShowPopupMenu("PM_REUTERS", this);
                }
            }
        }

        /// <summary>
        /// Runs from both ControlDisplayed and OnRecapReceived, and acts only in whichever call
        /// comes second. It restores the container properties, then the scroll positions.
        /// isInitializedOnce is set first, so a failure here is not retried. An exception from
        /// setting the scroll values is logged at info level and not rethrown.
        /// </summary>
        private void InitializeOnDisplayedOnceAndRecapReceived() {
            if (!isInitializedOnce && displayedOnce && recapReceived) {
                isInitializedOnce = true;
                if (MainUi.Instance != null) {
                    MainUi.Instance.SetContainerProperties(this, initialControlProperties.ContainerProperties);
                }
                SuspendLayout();
                try {
                    scrollableContainer.ScrollbarHelper.HorizontalScrollBar.Value = initialControlProperties.HorizontalScrollPosition;
                    scrollableContainer.ScrollbarHelper.VerticalScrollBar.Value = initialControlProperties.VerticalScrollPosition;
                }
                catch (Exception ex) {
                    AppUtils.Logger.Info("ReutersControl: Fehler beim Setzen der ScrollbarPositionen: " + ex.ToString());
                }
                ResumeLayout();
            }
        }

        #endregion handle events
        
        /*************************************************************************************/
        #region overridden events

        /// <summary>
        /// SizeChanged überschrieben
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnSizeChanged(EventArgs e) {
            base.OnSizeChanged(e);
        }

        #endregion overridden events

        #region ISerializableControl Members and ISerializableConfigObject

        /// <summary>
        /// siehe <see cref="ISerializableControl.SerializableProperties"/>.
        /// </summary>
        public ReutersControlProperties SerializableProperties {
            // Reading this property has side effects: it writes the live scroll positions, the
            // bounds and, when MainUi exists, the container properties into the stored object
            // before returning it.
            get {
                this.serializableProperties.ControlProperties.HorizontalScrollPosition = 
                    scrollableContainer.ScrollbarHelper.HorizontalScrollBar.Value;
                this.serializableProperties.ControlProperties.VerticalScrollPosition =
                    scrollableContainer.ScrollbarHelper.VerticalScrollBar.Value;
                this.serializableProperties.ControlProperties.Bounds = this.Bounds;
                if (MainUi.Instance != null) {
                    this.serializableProperties.ControlProperties.ContainerProperties = MainUi.Instance.GetContainerProperties(this);
                }
                return serializableProperties;
            }
        }

        ISerializableProperties ISerializableControl.SerializableProperties {
            get { return this.SerializableProperties; }
        }

        #endregion ISerializableControl Members and ISerializableConfigObject


        #region IControlType Members

        /// <summary>
        /// siehe <see cref="IControlType"/>.
        /// </summary>
        public ControlType ControlType {
            get { return ControlType.Reuters; }
        }

        #endregion IControlType Members

        #region IToolEventHandler Members

        /// <summary>
        /// siehe <see cref="IToolEventHandler"/>.
        /// </summary>
        public void HandleAfterToolCloseup(ToolDropdownEventArgs e) {
            // Re-enables the Print tool after a popup menu closes, so the state set in
            // HandleBeforeToolDropdown does not carry over to the menu's next use.
            if (e.Tool is PopupMenuTool) {
                ToolsCollection tools = ((PopupMenuTool)e.Tool).Tools;
                if (tools.Exists(toolKeyPrint)) {
                    tools[toolKeyPrint].SharedProps.Enabled = true;
                }
            }
        }

        /// <summary>
        /// siehe <see cref="IToolEventHandler"/>.
        /// </summary>
        public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e) {
            // Print is enabled only when the container holds at least one sub-control; the
            // toolbar-visible button is synced with the stored setting before the menu opens.
            if (e.Tool is PopupMenuTool) {
                ToolsCollection tools = ((PopupMenuTool)e.Tool).Tools;
                if (tools.Exists(toolKeyPrint)) {
                    tools[toolKeyPrint].SharedProps.Enabled = scrollableContainer.TableList.Count > 0;
                }
                if (tools.Exists(toolKeyToolBarVisible)) {
                    ToolBase toolToolBarVisible = tools[toolKeyToolBarVisible];
                    if (toolToolBarVisible is StateButtonTool) {
                        ((StateButtonTool)toolToolBarVisible).Checked = serializableProperties.ToolbarVisible;
                    }
                }
            }
        }

        /// <summary>
        /// siehe <see cref="IToolEventHandler"/>.
        /// </summary>
        public void HandleToolClick(ToolbarsHelper.ToolClickEventArgs e) {
            // Print is marked handled only when MainUi exists. The toolbar-visible button writes
            // its state to the properties; the toolbar itself is updated by
            // serializableProperties_ToolBarVisisbleChanged when that object raises its change
            // event.
            if (e.Tool.Key == toolKeyPrint && MainUi.Instance != null) {
                MainUi.Instance.PrintControl(this);
                e.Handled = true;
            } else if (e.Tool.Key == toolKeyToolBarVisible && e.Tool is StateButtonTool) {
                serializableProperties.ToolbarVisible = ((StateButtonTool)e.Tool).Checked;
            }
        }

        /// <summary>
        /// siehe <see cref="IToolEventHandler"/>.
        /// </summary>
        public void HandleToolValueChanged(ToolEventArgs e) {
        }

        private void serializableProperties_ToolBarVisisbleChanged(object sender, ToolBarVisisbleChangedEventArgs e) {
            toolbarsManager.Toolbars[toolKeyToolBarMain].Visible = e.ToolbarVisible;
        }

        #endregion IToolEventHandler Members

        #region IReportControl Member

        /// <summary>
        /// siehe <see cref="IReportControl"/>.
        /// </summary>
        public IReportObject[] GetReportObjects() {
            // Every item in TableList is cast to IReutersSubControl, so each one must implement
            // it. Each sub-control contributes its report object when non-null, followed by a
            // DummyReportObject, so n sub-controls give between n and 2n entries.
            List<IReportObject> reportObjects = new List<IReportObject>();
            foreach (IReutersSubControl control in scrollableContainer.TableList) {
                IReportObject reportObject = control.GetReportObject();
                if (reportObject != null) {
                    reportObjects.Add(reportObject);
                }
                reportObjects.Add(new DummyReportObject());
            }
            return reportObjects.ToArray();
        }

        /// <summary>
        /// Reports are printed portrait on A4 paper and not fitted to the page width.
        /// </summary>
        bool IReportOwner.FitX {
            get { return false; }
        }

        bool IReportOwner.Landscape {
            get { return false; }
        }

        PaperKind IReportOwner.ReportPaperKind {
            get { return PaperKind.A4; }
        }

        #endregion IReportControl Member

        #region IDisplayedNotificationControl Member

        /// <summary>
        /// Marks the control as shown and attempts the one-time layout restore, which also needs a
        /// received recap.
        /// </summary>
        public void ControlDisplayed() {
            displayedOnce = true;
            InitializeOnDisplayedOnceAndRecapReceived();
        }

        #endregion

        /// <summary>
        /// OnBeforeDispose and OnAfterDispose run around the disposal. The sub-controls are removed
        /// and disposed through ClearControls; the toolbar manager and helpers are disposed and
        /// nulled, and the properties event handler is removed.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                OnBeforeDispose();
                if (components != null) {
                    components.Dispose();
                }
                this.ClearControls();

                if (toolbarsManager != null) {
                    toolbarsManager.Dispose();
                    toolbarsManager = null;
                }

                if (themeManagerHelper != null) {
                    themeManagerHelper.Dispose();
                    themeManagerHelper = null;
                }

                if (controlEventHelper != null) {
                    controlEventHelper.Dispose();
                    controlEventHelper = null;
                }
                if (serializableProperties != null) {
                    serializableProperties.ToolBarVisisbleChanged -= new EventHandler<ToolBarVisisbleChangedEventArgs>(serializableProperties_ToolBarVisisbleChanged);
                }
            }
            base.Dispose(disposing);
            OnAfterDispose();
        }

        #region IEventControl Member


        /// <summary>
        /// Of the IEventControl members, only HandleMouseUp does anything; the other handlers are
        /// empty.
        /// </summary>
        public void HandleMouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
        }

        public void HandleMouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
            if (e.Button == System.Windows.Forms.MouseButtons.Right) {
                if (MainUi.Instance != null) {
                    MainUi.Instance.ShowPopupMenu("PM_REUTERS", this);
                }
            }
        }

        public void HandleMouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
        }

        public void HandleDragEnter(object sender, System.Windows.Forms.DragEventArgs e) {
        }

        public void HandleDragDrop(object sender, System.Windows.Forms.DragEventArgs e) {
        }

        public void HandleDoubleClick(object sender, System.EventArgs e) {
        }

        public void HandleOpenContextMenu(object sender) {
        }

        public void HandleKeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
        }


        #endregion

        #region InitializeComponent

        /// <summary>
        /// Designer layout. Two ComboBoxTool objects share toolKeyRic: ricComboBox1 is registered
        /// with the manager and carries the width and value list, while ricComboBox2 is the
        /// instance placed on the main toolbar, which RicComboBox returns. The toolbar may dock
        /// only at the top and can be hidden but not customized or floated.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar(toolKeyToolBarMain);
            Infragistics.Win.UltraWinToolbars.ComboBoxTool ricComboBox2 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool(toolKeyRic);
            Infragistics.Win.UltraWinToolbars.ComboBoxTool ricComboBox1 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool(toolKeyRic);
            Infragistics.Win.ValueList valueList1 = new Infragistics.Win.ValueList(0);
            this.scrollableContainer = new ScrollableTableControl();
            this._ReutersControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._ReutersControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ReutersControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ReutersControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.statusBar = new ThemeStatusBar();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // scrollableContainer
            // 
            this.scrollableContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scrollableContainer.Location = new System.Drawing.Point(0, 23);
            this.scrollableContainer.Name = "scrollableContainer";
            this.scrollableContainer.Size = new System.Drawing.Size(606, 204);
            this.scrollableContainer.SizeChangedExecute = true;
            this.scrollableContainer.TabIndex = 2;
            this.scrollableContainer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.scrollableContainer_MouseUp);
            // 
            // _ReutersControl_Toolbars_Dock_Area_Left
            // 
            this._ReutersControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ReutersControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._ReutersControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._ReutersControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ReutersControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._ReutersControl_Toolbars_Dock_Area_Left.Name = "_ReutersControl_Toolbars_Dock_Area_Left";
            this._ReutersControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 204);
            this._ReutersControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.LockToolbars = true;
            this.toolbarsManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ricComboBox2});
            ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.True;
            ultraToolbar1.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.True;
            ultraToolbar1.ShowInToolbarList = false;
            ultraToolbar1.Text = toolKeyToolBarMain;
            this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            ricComboBox1.DropDownStyle = Infragistics.Win.DropDownStyle.Default;
            ricComboBox1.SharedProps.Width = 200;
            ricComboBox1.ValueList = valueList1;
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            ricComboBox1});
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            this.toolbarsManager.AfterToolCloseup += new Infragistics.Win.UltraWinToolbars.ToolDropdownEventHandler(this.toolbarsManager_AfterToolCloseup);
            // 
            // _ReutersControl_Toolbars_Dock_Area_Right
            // 
            this._ReutersControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ReutersControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._ReutersControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._ReutersControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ReutersControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(606, 23);
            this._ReutersControl_Toolbars_Dock_Area_Right.Name = "_ReutersControl_Toolbars_Dock_Area_Right";
            this._ReutersControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 204);
            this._ReutersControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _ReutersControl_Toolbars_Dock_Area_Top
            // 
            this._ReutersControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ReutersControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._ReutersControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._ReutersControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ReutersControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._ReutersControl_Toolbars_Dock_Area_Top.Name = "_ReutersControl_Toolbars_Dock_Area_Top";
            this._ReutersControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(606, 23);
            this._ReutersControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _ReutersControl_Toolbars_Dock_Area_Bottom
            // 
            this._ReutersControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ReutersControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._ReutersControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._ReutersControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ReutersControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 227);
            this._ReutersControl_Toolbars_Dock_Area_Bottom.Name = "_ReutersControl_Toolbars_Dock_Area_Bottom";
            this._ReutersControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(606, 0);
            this._ReutersControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 227);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(606, 23);
            this.statusBar.TabIndex = 0;
            // 
            // ReutersControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.scrollableContainer);
            this.Controls.Add(this._ReutersControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._ReutersControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._ReutersControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._ReutersControl_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this.statusBar);
            this.Name = "ReutersControl";
            this.Size = new System.Drawing.Size(600, 250);
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion InitializeComponent
    }
}
