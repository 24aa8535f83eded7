/*
 * Hosts one RtsMainSearchControlEx that fills the control, and keeps a MainSearchControlProperties
 * object that records which search sub control is selected and which linked terms each entry
 * starts with. SetDataObject resets those properties and fills them from detail-search properties,
 * instrument lists and a keyed request table, then discards and rebuilds the sub control so it
 * starts from the new state. A toolbar key starting with "LEI" takes another path: the rebuild
 * waits until a FieldsConsumer delivers field "2575" to RecapReceived. GetSerializableProperties
 * copies the live sub-control state back before the properties are handed out. SetRestoreInfo
 * returns the stored entry for a requested sub control type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

using System.IO;
using MarketManager.Core;

using MarketManager.Data;
using MarketManager.Data.Fields;

using MarketManager.Ui.DataObjects;
using MarketManager.Ui.Look;
using MarketManager.Ui.Serialization;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.SearchResultGrid;
using MarketManager.Ui.Search.Wrapper;
using MarketManager.Ui.Tools;
using MarketManager.Ui.Reporting;

using Infragistics.Win.UltraWinToolbars;

using Infragistics.Shared;

namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Outer search window that hosts the sub control and routes toolbar, report, connect,
    /// serialization, bookmark and disposal calls to it.
    /// </summary>
    public class MainSearchControl : UserControl, IOpenSizeControl, IToolEventHandler, ISetDataObjectControl, IReportControl, IReportOwner, IConnectableControl, IControlType, ISerializableControl,
                                     IBookmarkControl, IDataContextOwner
    {
        /// <summary>
        /// Replaced by a new instance whenever SetDataObject or RecapReceived rebuilds the search,
        /// so members must not cache it.
        /// </summary>
        private RtsMainSearchControlEx mainSearchSubControl;
        /// <summary>
        /// Key of the popup menu shown on right-click; HandleBeforeToolDropdown enables or disables
        /// the items of the menu with this same key.
        /// </summary>
        private string popup_menu = "PM_DETAILSEARCH";

        /// <summary>
        /// Shared with the sub control: it is passed in by reference through this, and
        /// GetSerializableProperties returns this very instance.
        /// </summary>
        internal MainSearchControlProperties serializableProperties;
        /// <summary>
        /// True only when the constructor received properties with no search entries;
        /// SetRestoreInfo forwards it so the sub control loads user defaults instead of stored
        /// entries.
        /// </summary>
        private bool loadUserDefaultSettings = false;

        private ThemeSubFormManager themeSubFormManager = new ThemeSubFormManager();


        private const string CONFIG_SEARCH_REQUESTS_BY_KEYS_CONFIG_NAME = "SearchRequestsByKeys.xml";

        private DataContext dataContext = null;

        /// <summary>
        /// Created only on the LEI path of SetDataObject; it calls back into Field_Changed,
        /// RecapReceived and AvailabilityChanged.
        /// </summary>
        private FieldsConsumer fieldsConsumer = null;
        /// <summary>
        /// Toolbar parameters of the last data object, or empty; drives the LEI path, the
        /// sub-control type chosen in RecapReceived and the lookup in SearchRequestsByKeys.
        /// </summary>
        private string contentKey = null;
        /// <summary>
        /// First instrument of the data object when the content key starts with "LEI"; field "2575"
        /// is requested for it.
        /// </summary>
        private string leiInstrument = null;

        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Static, so it is loaded from the user directory once and then shared by every instance
        /// for the rest of the process.
        /// </summary>
        internal static SearchRequestsByKeys SearchRequestsByKeys = null;




        /// <summary>
        /// Starts with empty properties, which makes loadUserDefaultSettings true.
        /// </summary>
        public MainSearchControl() : this(MainSearchControlProperties.Empty)
        { }



        public MainSearchControl(ISerializableProperties serializableProperties)
        {
            // The context is fetched before anything else so that the sub control created below
            // can receive it.
            this.dataContext = MainUi.Instance.DataCore.DataContextManager.GetContext(this);

            InitializeComponent();

            // Only MainSearchControlProperties can be used, because the control reads and writes
            // its search entries directly.
            if (!(serializableProperties is MainSearchControlProperties)) { throw new System.ArgumentException("MainSearchControlProperties required."); }

            if (MainUi.Instance == null) { return; }

            this.serializableProperties = (MainSearchControlProperties)serializableProperties;
            // Empty means no search entries; the flag is fixed here and later data objects do not
            // change it.
            this.loadUserDefaultSettings = this.serializableProperties.IsEmpty;


            mainSearchSubControl = new RtsMainSearchControlEx(this, this.themeSubFormManager, this.dataContext);
            mainSearchSubControl.Location = new System.Drawing.Point(0, 0);
            this.BackColor = System.Drawing.Color.White;
            mainSearchSubControl.Dock = DockStyle.Fill;

            this.Controls.Add(mainSearchSubControl);


            // Hooks right-click handling onto every nested control that the sub control has just
            // created.
            this.SubscribeEventsForChildControls(this);

            // Registers ApplyAppearanceChanges as the callback that reapplies appearances when the
            // theme changes.
            themeSubFormManager.Initialize(ApplyAppearanceChanges, this, this.serializableProperties);

        }


        /// <summary>
        /// The opening size is a fixed 801 by 716 rectangle at the origin, and assigned values are
        /// discarded.
        /// </summary>
        public System.Drawing.Rectangle OpenBounds
        {
            get { return new System.Drawing.Rectangle(0, 0, 801, 716); }
            set {}
        }

        /// <summary>
        /// Merges a keyed request into the current properties. When no entries exist yet, all four
        /// parts are taken over whole. Otherwise only the first entry is filled: its control type
        /// is set if undefined, and the linked terms of every new entry are appended to it.
        /// Example: one undefined entry merged with new entries Stock and Bond becomes a Stock
        /// entry holding the terms of both.
        /// </summary>
        private void MappingSerializableProperties(MainSearchControlProperties newProperties)
        {
            if (this.serializableProperties.IsEmpty)
            {
                this.serializableProperties.SearchProperties = newProperties.SearchProperties;
                this.serializableProperties.SelectedSearchControlType = newProperties.SelectedSearchControlType;
                this.serializableProperties.ControlProperties = newProperties.ControlProperties;
                this.serializableProperties.WindowProperties = newProperties.WindowProperties;
            }
            else
            {
                // A selected type already set by a detail search is kept; only Undefined is
                // replaced.
                if (this.serializableProperties.SelectedSearchControlType == ControlType.Undefined)
                {
                    this.serializableProperties.SelectedSearchControlType = newProperties.SelectedSearchControlType;
                }

                foreach (var newProperty in newProperties.SearchProperties)
                {
                    // After the first new entry sets the type, later new entries no longer change
                    // it.
                    if (this.serializableProperties.SearchProperties[0].ControlType == ControlType.Undefined)
                    {
                        this.serializableProperties.SearchProperties[0].ControlType = newProperty.ControlType;
                    }

                    foreach (LinkedTerms lt in newProperty.LinkedTerms)
                    {
                        this.serializableProperties.SearchProperties[0].LinkedTerms.Add(lt);
                    }
                }
            }

        }

        /// <summary>
        /// Walks the control tree depth first and attaches control_MouseUp to every descendant, not
        /// only to direct children.
        /// </summary>
        public void SubscribeEventsForChildControls(Control parentControl)
        {
            foreach (Control childControl in parentControl.Controls)
            {
                if (childControl.Controls.Count > 0)
                {
                    SubscribeEventsForChildControls(childControl);
                }

                // Removing the handler before adding it keeps it attached once even though this
                // runs again after every rebuild.
                childControl.MouseUp -= new MouseEventHandler(this.control_MouseUp);
                childControl.MouseUp += new MouseEventHandler(this.control_MouseUp);
            }
        }

        /// <summary>
        /// Mirror of SubscribeEventsForChildControls, called from Dispose to detach the handler
        /// from the whole tree.
        /// </summary>
        public void RemoveEventsForChildControls(Control parentControl)
        {
            foreach (Control childControl in parentControl.Controls)
            {
                if (childControl.Controls.Count > 0)
                {
                    RemoveEventsForChildControls(childControl);
                }

                childControl.MouseUp -= new MouseEventHandler(this.control_MouseUp);
            }
        }


        #region IToolEventHandler Members


        public void HandleAfterToolCloseup(ToolDropdownEventArgs e)
        {

        }

        /// <summary>
        /// Before the detail-search popup opens, all of its items are enabled or disabled together,
        /// depending on whether the sub control has finished initializing.
        /// </summary>
        public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
        {
            if (e.Tool.Key.Equals("PM_DETAILSEARCH"))
            {
                if (!this.mainSearchSubControl.IsInitialized)
                {
                    foreach (ToolBase tb in ((e.Tool as PopupMenuTool).Tools))
                    {
                        tb.SharedProps.Enabled = false;
                    }
                }
                else
                {
                    foreach (ToolBase tb in ((e.Tool as PopupMenuTool).Tools))
                    {
                        tb.SharedProps.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches toolbar keys to the sub control or its current search sub control; keys not
        /// listed here are ignored.
        /// </summary>
        public virtual void HandleToolClick(ToolbarsHelper.ToolClickEventArgs e)
        {
            if (e.Tool.Key.Trim().Equals("PREVIEW_TO_BOOKMARK"))
            {
                this.mainSearchSubControl.ShowBookmarkControl();
            }
            else if (e.Tool.Key.Equals("PRINT"))
            {
                // Theme changes are held back while printing and resumed afterwards, so
                // appearances do not switch in the middle of output.
                this.themeSubFormManager.PreventThemeChangeForControls(this);

                this.mainSearchSubControl.Print(e);

                this.themeSubFormManager.ResumeThemeChangeForControls();

                // Only the print branch marks the click as handled.
                e.Handled = true;
            }
            else if (e.Tool.Key.Equals("DELETE_SETTINGS"))
            {
                // Both settings commands act on the search sub control that is current at the time
                // of the click.
                this.mainSearchSubControl.CurrentSearchSubControl.DeleteSettings();
            }
            else if (e.Tool.Key.Equals("SAVE_SETTINGS"))
            {
                this.mainSearchSubControl.CurrentSearchSubControl.SaveSettings();
            }
        }

        public void HandleToolValueChanged(ToolEventArgs e)
        { }

        #endregion


        #region Eventhandler


        /// <summary>
        /// A right-click on any hooked child opens the popup menu; clicks whose sender is a
        /// ResultGrid do not.
        /// </summary>
        private void control_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && !(sender is ResultGrid))
            {
                MainUi.Instance.ShowPopupMenu(popup_menu, this);
            }
        }


        #endregion


        #region ISetDataObjectControl Members

        /// <summary>
        /// Rebuilds the search from a data object. The order matters: properties are reset, filled
        /// from the data object, merged with the keyed request, and only then is the sub control
        /// recreated, so that the new sub control starts from the finished properties.
        /// </summary>
        public void SetDataObject(DataObject dataObject)
        {
            // Any data object other than ToolbarDataObject leaves the key empty, which skips both
            // the LEI path and the keyed request lookup.
            this.contentKey = string.Empty;
            if (dataObject is ToolbarDataObject) { this.contentKey = ((ToolbarDataObject)dataObject).Parameters; }

            if (this.contentKey.StartsWith("LEI"))
            {
                
                // Only the first instrument is taken; the loop exits after one element.
                FieldLists fl = dataObject.GetFieldLists();
                if (fl != null)
                {
                    String[] instruments = dataObject.GetFieldLists().Instruments;
                    foreach (var instrument in instruments)
                    {
                        leiInstrument = instrument;
                        break;
                    }
                }
                // With a usable instrument the method returns early; the properties are left alone
                // and the rebuild happens in RecapReceived once the field arrives.
                if (leiInstrument != null)
                {
                    this.mainSearchSubControl.SetInfoLabel("RTS.INFO_WAIT_FOR_LEI");
                    // The three method groups are the callbacks for field changes, the recap and
                    // availability; only RecapReceived acts.
                    this.fieldsConsumer = new FieldsConsumer(this.dataContext, this, Field_Changed, RecapReceived, AvailabilityChanged);
                    this.fieldsConsumer.Add(leiInstrument,"2575");
                    return;
                }
                
            }   



            // Earlier state is discarded completely, so each data object starts from an undefined
            // selection with no entries.
            this.serializableProperties.SelectedSearchControlType = ControlType.Undefined;
            this.serializableProperties.SearchProperties = new List<SearchSerializableProperties>();
            this.serializableProperties.WindowProperties = new SearchWindowProperties();

            // Detail-search objects contribute the selected type and one serialized entry per
            // sub-property set.
            if (dataObject is DetailSearchDataObject)
            {
                SearchProperties searchProperties = ((DetailSearchDataObject) dataObject).GetSearchProperties();
                if (searchProperties != null)
                {
                    this.serializableProperties.SelectedSearchControlType = searchProperties.SelectedSearchControlType;
                    foreach (SearchSubProperties sProperties in searchProperties.SearchSubProperties)
                    {
                        this.serializableProperties.SearchProperties.Add(SearchSerializableProperties.CreateInstance(sProperties));
                    }
                }
            }

            FieldLists fieldLists = dataObject.GetFieldLists();
            if (fieldLists != null)
            {
                // Each instrument becomes its own LinkedTerms holding one term "underlyingVwdcode"
                // equal to the instrument, and all of them are added to the first entry. Example:
                // two instruments with no detail search produce one new entry holding two linked
                // terms.
                foreach (string instrument in dataObject.GetFieldLists().Instruments)
                {
                    LinkedTerms lt = new LinkedTerms();
                    Term t = new Term("underlyingVwdcode", Data.Search.Operator.Equal, instrument);
                    lt.Add(t);

                    if (this.serializableProperties.SearchProperties.Count == 0)
                    {
                        this.serializableProperties.SearchProperties.Add(new SearchSerializableProperties());
                    }

                    this.serializableProperties.SearchProperties[0].LinkedTerms.Add(lt);
                }
            }

            if (!string.IsNullOrEmpty(this.contentKey))
            {
                // nur einmalig laden
                if (SearchRequestsByKeys == null)
                {
                    // The XML is read with DTD processing prohibited and no resolver, and the
                    // result is stored in the static field.
                    System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(SearchRequestsByKeys));

                    // The file is looked up in the user settings directory under the fixed
                    // configuration name.
                    String path = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.User), CONFIG_SEARCH_REQUESTS_BY_KEYS_CONFIG_NAME);

                    using (StreamReader sr = new StreamReader(path))
                    using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(sr, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null }))
                    {
                        SearchRequestsByKeys = (SearchRequestsByKeys)xmlSerializer.Deserialize(xmlReader);

                    }
                }
                // Only the first entry whose key equals the content key is merged; if no key
                // matches, the properties stay as built above.
                foreach (SearchRequestByKey currentItem in SearchRequestsByKeys.ListSearchRequestsByKey)
                {
                    if (currentItem.Key == this.contentKey)
                    {
                        this.MappingSerializableProperties(currentItem.Properties);
                        break;
                    }
                }
            }

            // create subcontrols in after set serializableProperties 
            if (this.mainSearchSubControl != null)
            {
                // The old sub control is disposed before its replacement is created, and
                // Controls.Clear below removes it from the control tree.
                this.mainSearchSubControl.Dispose();
                this.mainSearchSubControl = null;
            }
            // The replacement gets the same theme manager and data context, and its appearances
            // are applied before it is docked.
            this.mainSearchSubControl = new RtsMainSearchControlEx(this, this.themeSubFormManager, this.dataContext);
            mainSearchSubControl.ApplyAppearance(this.serializableProperties.Appearances.Config, this.serializableProperties.Appearances.Content);
            mainSearchSubControl.Location = new System.Drawing.Point(0, 0);
            this.BackColor = System.Drawing.Color.White;
            mainSearchSubControl.Dock = DockStyle.Fill;

            this.Controls.Clear();

            this.Controls.Add(mainSearchSubControl);


            // Hooks are attached again because the newly created children have no right-click
            // handler yet.
            this.SubscribeEventsForChildControls(this);

        }


        public void SetSearchProperties(string instrument, Data.Common.SecType sectype)
        {
            this.mainSearchSubControl.SetSearchProperties(instrument, sectype);
        }

        #endregion


        #region IReportControl Members

        /// <summary>
        /// Report objects, like the other report and connection calls, come from the sub control
        /// that is current at the time of the call.
        /// </summary>
        public IReportObject[] GetReportObjects()
        {
            return this.mainSearchSubControl.GetReportObjects();
        }

        /// <summary>
        /// Reports always print landscape on A4 and are not scaled to fit the page width.
        /// </summary>
        public bool Landscape
        {
            get { return true; }
        }

        public System.Drawing.Printing.PaperKind ReportPaperKind
        {
            get { return System.Drawing.Printing.PaperKind.A4; }
        }

        public bool FitX
        {
            get { return false; }
        }

        #endregion


        #region IConnectableControl Members

        /// <summary>
        /// Both connection calls are forwarded only when a sub control exists.
        /// </summary>
        public void Connect()
        {
            if (this.mainSearchSubControl != null) { this.mainSearchSubControl.Connect(); }
        }

        public void Disconnect()
        {
            if (this.mainSearchSubControl != null) { this.mainSearchSubControl.Disconnect(); }
        }

        #endregion


        #region IControlType Members

        public ControlType ControlType
        {
            get { return ControlType.MainSearch; }
        }

        #endregion


        #region ISerializableControl Members

        public MainSearchControlProperties SerializableProperties
        {
            get { return GetSerializableProperties(); }
        }

        /// <summary>
        /// Copies the current sub control's state into the stored properties before returning them.
        /// Every entry whose control type matches the selected type is replaced by the sub
        /// control's properties; if none matches, those properties are appended as a new entry.
        /// </summary>
        private MainSearchControlProperties GetSerializableProperties()
        {
            if (this.mainSearchSubControl.CurrentSearchSubControl != null)
            {
                this.serializableProperties.SelectedSearchControlType = this.mainSearchSubControl.CurrentSearchSubControl.ControlType;

                bool foundSearchPropertiesEntry = false;
                // The loop does not stop at the first match, so duplicate entries of the same type
                // are all overwritten.
                for (int i = 0; i < this.serializableProperties.SearchProperties.Count; i++)
                {
                    if (this.serializableProperties.SearchProperties[i].ControlType == this.serializableProperties.SelectedSearchControlType)
                    {
                        this.serializableProperties.SearchProperties[i] = this.mainSearchSubControl.CurrentSearchSubControl.SerializableProperties;
                        foundSearchPropertiesEntry = true;
                    }
                }

                if (!foundSearchPropertiesEntry)
                {
                    this.serializableProperties.SearchProperties.Add(this.mainSearchSubControl.CurrentSearchSubControl.SerializableProperties);
                }
            }

            // The expanded state of the current search sub control is saved as the
            // header-maximized flag.
            RtsBaseSearchSubControl subControl = this.mainSearchSubControl.CurrentSearchSubControl;
            if (subControl != null)
            {
                serializableProperties.WindowProperties.IsHeaderMaximized = subControl.IsExpanded;
            }

            // The stored object itself is returned, so later changes by the caller also reach this
            // control.
            return this.serializableProperties;
        }

        ISerializableProperties ISerializableControl.SerializableProperties
        {
            get { return SerializableProperties; }
        }

        #endregion


        #region internal methods

        /// <summary>
        /// Fills the restore arguments for the sub control type named in args. With user defaults
        /// requested, PropertiesToLoad is left unchanged; otherwise it becomes the first stored
        /// entry of that type, or null when no entry has that type, because List.Find returns the
        /// default value.
        /// </summary>
        internal void SetRestoreInfo(ref RestoreSettingsInfo args)
        {
            args.LoadUserDefaultSettings = this.loadUserDefaultSettings;
            ControlType controlType = args.SearchSubControlType;

            if (!this.loadUserDefaultSettings)
            {
                args.PropertiesToLoad
                    = this.serializableProperties.SearchProperties.Find(delegate(SearchSerializableProperties properties)
                                                                            {
                                                                                return properties.ControlType.Equals(controlType);
                                                                            });
            }
        }

        #endregion


        #region IDisposable Member

        /// <summary>
        /// Subscribers are notified before and after teardown. The field consumer and the mouse
        /// hooks are released even when disposing is false, while the sub control and the
        /// components are disposed only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            OnBeforeDispose();
            
            if (themeSubFormManager != null)
            {
                // Only the reference is dropped; the theme manager itself is not disposed here.
                themeSubFormManager = null;
            }
            if (this.fieldsConsumer != null)
            {
                this.fieldsConsumer.Dispose();
                this.fieldsConsumer = null;
            }
            // The tree is walked while the sub control is still attached, so its nested children
            // are unhooked as well.
            this.RemoveEventsForChildControls(this);

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (mainSearchSubControl != null)
                {
                    mainSearchSubControl.Dispose();
                }
                
            }
            base.Dispose(disposing);

            OnAfterDispose();
        }

        #endregion


        #region private methods

        /// <summary>
        /// Theme callback: the control is given the config appearance, and the sub control gets
        /// both the config and the content appearances.
        /// </summary>
        private void ApplyAppearanceChanges(ThemeManagerHelper helper)
        {
            AppearanceUtil.ApplyAppearance(this, this.serializableProperties.Appearances.Config, false);

            mainSearchSubControl.ApplyAppearance(this.serializableProperties.Appearances.Config, this.serializableProperties.Appearances.Content);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion


        #region IDataContextOwner

        public event EventHandler BeforeDispose;

        /// <summary>
        /// Raised first in Dispose, while the data context and the sub control are still present.
        /// </summary>
        public void OnBeforeDispose()
        {
            if (BeforeDispose != null)
            {
                BeforeDispose(this, EventArgs.Empty);
            }
        }

        public event EventHandler AfterDispose;

        /// <summary>
        /// Raised last in Dispose, after the base class has released the control.
        /// </summary>
        public void OnAfterDispose()
        {
            if (AfterDispose != null)
            {
                AfterDispose(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The context obtained from DataContextManager in the constructor, passed to every sub
        /// control this class creates.
        /// </summary>
        public DataContext DataContext { get { return this.dataContext; } }


        #endregion
        #region FieldCacheHandling

        /// <summary>
        /// Individual field updates are ignored; only the full recap is acted on.
        /// </summary>
        public void Field_Changed(Field sender)
        {
            // do nothing
        }

        /// <summary>
        /// Finishes the LEI path that SetDataObject started. When field "2575" of the instrument
        /// has a valid value, the search is rebuilt with one entry holding the term "lei" equal to
        /// that value; if the value is not valid, or anything fails, a log entry is written and the
        /// info label shows an error.
        /// </summary>
        public void RecapReceived()
        {
            { //check open via "LEI"
                try
                {
                    Field field = this.fieldsConsumer.GetField(leiInstrument, "2575");
                    if (field.HasValidValue)
                    {
                        // The sub control type is chosen by suffix, checked in this order.
                        // Example: "LEI_BOND" selects BondSearch, while a key with none of the
                        // three suffixes keeps InstrumentSearch.
                        ControlType controlType = ControlType.InstrumentSearch;
                        if(this.contentKey.EndsWith("STOCK")){
                            controlType = ControlType.StockSearch;
                        }
                        else if(this.contentKey.EndsWith("BOND"))
                        {
                            controlType = ControlType.BondSearch;
                        }
                        else if (this.contentKey.EndsWith("ISSUER_RATINGS"))
                        {
                            controlType = ControlType.IssuerSearch;
                        }
                        // As in SetDataObject, all earlier properties are replaced, and a single
                        // entry of the chosen type carries the lei term.
                        this.serializableProperties.SelectedSearchControlType = controlType;
                        this.serializableProperties.SearchProperties = new List<SearchSerializableProperties>();
                        this.serializableProperties.WindowProperties = new SearchWindowProperties();

                        LinkedTerms lt = new LinkedTerms();
                        Term t = new Term("lei", Data.Search.Operator.Equal, field.StringValue);
                        lt.Add(t);

                        if (this.serializableProperties.SearchProperties.Count == 0)
                        {
                            this.serializableProperties.SearchProperties.Add(new SearchSerializableProperties());
                        }
                        this.serializableProperties.SearchProperties[0].ControlType = controlType;
                        this.serializableProperties.SearchProperties[0].LinkedTerms.Add(lt);
                        // create subcontrols in after set serializableProperties 
                        if (this.mainSearchSubControl != null)
                        {
                            this.mainSearchSubControl.Dispose();
                            this.mainSearchSubControl = null;
                        }
                        // Same rebuild sequence as SetDataObject: dispose the old sub control,
                        // create a new one with the finished properties, apply appearances, dock
                        // it, and hook right-clicks again.
                        this.mainSearchSubControl = new RtsMainSearchControlEx(this, this.themeSubFormManager, this.dataContext);
                        mainSearchSubControl.ApplyAppearance(this.serializableProperties.Appearances.Config, this.serializableProperties.Appearances.Content);
                        mainSearchSubControl.Location = new System.Drawing.Point(0, 0);
                        this.BackColor = System.Drawing.Color.White;
                        mainSearchSubControl.Dock = DockStyle.Fill;

                        this.Controls.Clear();

                        this.Controls.Add(mainSearchSubControl);


                        this.SubscribeEventsForChildControls(this);

                    }
                    else
                    {
                        // An invalid field value leaves the current sub control in place and only
                        // shows the error label.
                        MarketManager.Core.AppUtils.Logger.Info("MainSearchWindow -> Öffnungsversuch mit LEI fehlgeschlagen da Feld 2575 nicht gefüllt. -> " + leiInstrument);
                        this.mainSearchSubControl.SetInfoLabel(Translator.Translation("RTS.ERROR_FIELD_2575_EMPTY"));
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from reading the field or from rebuilding are caught here, logged
                    // together with the instrument, and shown with the same error label.
                    MarketManager.Core.AppUtils.Logger.Info("MainSearchWindow -> Öffnungsversuch mit LEI fehlgeschlagen. -> " + leiInstrument);
                    MarketManager.Core.AppUtils.Logger.Info(e.ToString());
                    this.mainSearchSubControl.SetInfoLabel(Translator.Translation("RTS.ERROR_FIELD_2575_EMPTY"));
                }

               

            }
        }

        /// <summary>
        /// Availability changes are ignored; this method only has to satisfy the callback signature
        /// FieldsConsumer expects.
        /// </summary>
        public void AvailabilityChanged(FieldsConsumer.AvailabilityChangedReason reason, Dictionary<string, FieldList> fields)
        {
            // do nothing
        }
        #endregion
    }
}
