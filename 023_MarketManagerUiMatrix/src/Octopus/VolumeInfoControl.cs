/*
 * A panel that lets the user request aggregated volume data for a market. A header holds a market
 * combo and a "total volumes" checkbox, and a scrollable body holds a VolumeInfoPanel. Each choice
 * is written into the properties object, which then re-initializes the panel with the stored
 * market id and total flag. Reading SerializableProperties first copies the current scroll
 * positions and container state into that object. A right click records the mouse position, which
 * later fills the clipboard or drag data object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;

using Raldator.Util;

using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Ui;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Scrolling;
using MarketManager.Ui.Tools;

namespace MarketManager.Ui.Matrix.Octopus
{
    /// <summary>
    /// Control auf dem man aggregierte Volumeninformationen zu allen handelbaren Linien eines Marktes
    /// anfordern kann.
    /// 
    /// </summary>
    public class VolumeInfoControl
        : UserControl
            , IControlType
            , ISerializableControl
            , IOpenSizeControl
            , IDisplayedNotificationControl
            , IBookmarkControl
            , IToolEventHandler
            , IFillDataObjectControl
            , IDataContextOwner
    {
        #region Variable

        private const string traceClassId = "VolumeInfoControl";

        private string TraceInstanceId
        {
            get { return this.GetHashCode().ToString(); }
        }

        /// <summary>
        /// False until ControlDisplayed first runs; later calls then do nothing.
        /// </summary>
        private bool isDisplayedOnce = false;
        private const string translationPrefix = "VolumeInfoControl_";
        private const string popupMenuKey = "PM_OCTOPUS_VOLUMEINFO";

        private VolumeInfoControlProperties serializableProperties;

        /// <summary>
        /// Built once by the static constructor and shared by all instances; its order is also the
        /// order of the combo items.
        /// </summary>
        private static List<MarketId> marketIds;
        /// <summary>
        /// Position of the last right click, in panel coordinates, used by FillDataObject.
        /// </summary>
        private Point volumeInfoMouseUpLocation;
        private ScrollableHelper scrollableHelper = null;
        private ThemeManagerHelper themeManagerHelper;
        private DataContext dataContext;

        #endregion Variable

        #region Konstructor

        /// <summary>
        /// Six fixed market ids, each labelled through GetText and sorted by that label. Because
        /// InitializeMarkets adds them in this order, a list index equals a combo index.
        /// </summary>
        static VolumeInfoControl()
        {
            marketIds = new List<MarketId>();

            string[] idArray = new string[] { "XLIF", "XMAT", "XMON", "XBRD", "XEUE", "MFOX" };
            foreach (string id in idArray)
            {
                string text = GetText(id);
                marketIds.Add(new MarketId(id, text));
            }
            marketIds.Sort(CompareMarketIds);
        }

        /// <summary>
        /// A null argument or one of another type throws, since the type test fails for both.
        /// </summary>
        public VolumeInfoControl(ISerializableProperties serializableProperties)
        {
            if (serializableProperties is VolumeInfoControlProperties)
            {
                this.serializableProperties = (VolumeInfoControlProperties)serializableProperties;
            }
            else
            {
                throw new ArgumentOutOfRangeException("serializableProperties", "SerializableProperties wrong type.");
            }

            // Obtained before InitializeComponent so the panel can be given the context right
            // after it is created.
            dataContext = MainUi.Instance.DataCore.DataContextManager.GetContext(this);

            InitializeComponent();

            volumeInfoPanel.DataContext = DataContext;
    
            // The body is handed to the scroll helper, and the panel is placed at the origin with
            // its fixed content size, overriding the designer values.
            scrollableHelper = new ScrollableHelper(this.body);
            body.BackColor = volumeInfoPanel.BackColor;
            volumeInfoPanel.Location = Point.Empty;
            volumeInfoPanel.Size = VolumeInfoPanel.ContentSize;
            scrollableHelper.AddControl(volumeInfoPanel);

            themeManagerHelper = new ThemeManagerHelper(ApplyAppearanceChanges, this.serializableProperties);

            InitializeMarkets();

            // Set before the CheckedChanged handler is attached at the end of the constructor, so
            // restoring the saved flag does not trigger a reload.
            chkTotal.Checked = this.serializableProperties.TotalVolumes;
            string marketId = this.serializableProperties.MarketId;
            int marketIndex = -1;
            // Looks the saved id up in the sorted list; the index found is also the combo index.
            if (marketId != null)
            {
                for (int i = 0; i < marketIds.Count; ++i)
                {
                    if (marketIds[i].Id == marketId)
                    {
                        marketIndex = i;
                        break;
                    }
                }
            }

            // For a known id, the saved market is selected and the body is initialized with the
            // saved settings.
            if (marketIndex > -1)
            {
                marketSelector.SelectedIndex = marketIndex;  
                InitializeBody();
            }
            else
            {
                // A non-empty unknown id is logged and dropped; null or empty is not logged.
                // Either way the first market is selected when the combo has items.
                if (!string.IsNullOrEmpty(marketId))
                {
                    AppUtils.Logger.Error("Unbekannter MarketId '" + marketId + "' wird verworfen.");
                }

                if (marketSelector.Items.Count > 0)
                {
                    marketSelector.SelectedIndex = 0;
                }
            }

            this.chkTotal.CheckedChanged += new EventHandler(this.chkTotal_CheckedChanged);
        }

        public VolumeInfoControl()
            : this(new VolumeInfoControlProperties())
        {
        }

        #endregion Konstructor

        #region Properties

        /// <summary>
        /// The body reloads only when the value actually changes, so setting the same id again does
        /// nothing.
        /// </summary>
        public string MarketId
        {
            get
            {
                return serializableProperties.MarketId;
            }
            set
            {
                if (value != MarketId)
                {
                    serializableProperties.MarketId = value;
                    InitializeBody();
                }
            }
        }

        /// <summary>
        /// As with MarketId, the body reloads only on a real change.
        /// </summary>
        public bool TotalVolumes
        {
            get
            {
                return serializableProperties.TotalVolumes;
            }
            set
            {
                if (value != TotalVolumes)
                {
                    serializableProperties.TotalVolumes = value;
                    InitializeBody();
                }
            }
        }

        #endregion Properties

        #region Helfer

        /// <summary>
        /// Looks up the prefixed key, for example "XLIF" becomes "VolumeInfoControl_XLIF". It falls
        /// back to the raw id when translations are unavailable or the lookup returns the key
        /// itself.
        /// </summary>
        private static string GetText(string value)
        {
            if(AppUtils.Translations != null)
            { 
                string key = translationPrefix + value;
                string text = AppUtils.Translations[key];

                if (text != key)
                {
                    return text;
                }
            }

            return value;
        }

        /// <summary>
        /// Uses string.Compare, a culture-sensitive comparison under the current culture.
        /// </summary>
        private static int CompareMarketIds(MarketId lhs, MarketId rhs)
        {
            return string.Compare(lhs.Text, rhs.Text);
        }

        private void InitializeMarkets()
        {
            marketSelector.Items.Clear();
            foreach (MarketId m in marketIds)
            {
                marketSelector.Items.Add(m, m.Text);
            }
        }

        /// <summary>
        /// Reads both values from the properties object, so callers store new values there first,
        /// as the MarketId and TotalVolumes setters do.
        /// </summary>
        private void InitializeBody()
        {
            this.volumeInfoPanel.Initialize(serializableProperties.MarketId, serializableProperties.TotalVolumes);
        }
        #endregion Helfer

        #region Eventhandling

        /// <summary>
        /// A null selection is ignored; an item whose value is not a MarketId is logged and
        /// ignored.
        /// </summary>
        private void marketSelector_ItemSelected(object sender, EventArgs e)
        {
            if(marketSelector.SelectedItem != null)
            {
                object selectedValue = marketSelector.SelectedItem.Value;

                if (selectedValue is MarketId)
                {
                    MarketId = ((MarketId)selectedValue).Id;
                }
                else
                {
                    string selectedValueAsString = selectedValue == null ? "null" : selectedValue.ToString();
                    AppUtils.Logger.Error("Ungültiges ListObject '" + selectedValueAsString + "'.");
                    return;
                }           
            }
        }

        private void chkTotal_CheckedChanged(object sender, EventArgs e)
        {
            TotalVolumes = this.chkTotal.Checked;
        }

        #endregion Eventhandling

        #region ContextMenu

        /// <summary>
        /// Only right clicks open the menu, and only when the main UI exists.
        /// </summary>
        private void volumeInfoPanel_MouseUp(object sender, MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Right && MainUi.Instance != null)
            {
                volumeInfoMouseUpLocation = e.Location;
                MainUi.Instance.ShowPopupMenu(popupMenuKey, this);
            }
        }

        #endregion ContextMenu

        #region SerializableControl

        private void SetContainerProperties()
        {
            if (MainUi.Instance != null)
            {
                MainUi.Instance.SetContainerProperties(this, serializableProperties.ControlProperties.ContainerProperties);
            }
        }

        /// <summary>
        /// The config appearance goes to the control and its header, the content appearance to the
        /// volume panel.
        /// </summary>
        private void ApplyAppearanceChanges(ThemeManagerHelper helper)
        {
            AppearanceUtil.ApplyAppearance(this, serializableProperties.Appearances.Config);

            if (header != null)
            {
                AppearanceUtil.ApplyAppearance(header, serializableProperties.Appearances.Config, true);
            }

            if (volumeInfoPanel != null)
            {
                volumeInfoPanel.ApplyAppearance(serializableProperties.Appearances.Content);
            }
        }

        #endregion SerializableControl

        #region IControlType implementation

        public ControlType ControlType
        {
            get
            {
                return ControlType.OctopusVolumeInformation;
            }
        }

        ISerializableProperties ISerializableControl.SerializableProperties
        {
            get
            {
                return this.SerializableProperties;
            }
        }

        /// <summary>
        /// This getter has side effects: each read copies the current scroll values (cast to int)
        /// and the container state into the properties object before returning it.
        /// </summary>
        public VolumeInfoControlProperties SerializableProperties
        {
            get
            {
                if (scrollableHelper != null)
                {
                    Ui.Scrolling.IScrollBar hSB = scrollableHelper.ScrollbarHelper.HorizontalScrollBar;
                    if (hSB != null)
                    {
                        this.serializableProperties.ControlProperties.HorizontalScrollPosition = (int)hSB.Value;
                    }

                    Ui.Scrolling.IScrollBar vSB = scrollableHelper.ScrollbarHelper.VerticalScrollBar;
                    if (vSB != null)
                    {
                        this.serializableProperties.ControlProperties.VerticalScrollPosition = (int)vSB.Value;
                    }
                }

                if (MainUi.Instance != null)
                {
                    serializableProperties.ControlProperties.ContainerProperties = MainUi.Instance.GetContainerProperties(this);
                }

                return serializableProperties;
            }
        }

        #endregion IControlType implementation

        #region IOpenSizeControl implementation

        /// <summary>
        /// Always reports the fixed default bounds of 575 by 305; the setter only logs an error.
        /// </summary>
        public Rectangle OpenBounds
        {
            get
            {
                return VolumeInfoControlProperties.DefaultBounds;
            }
            set
            {
                AppUtils.Logger.Error("OpenBounds können nicht gesetzt werden.");
            }
        }

        #endregion IOpenSizeControl implementation

        #region IDisplayedNotificationControl implementation

        public void ControlDisplayed()
        {
            if (isDisplayedOnce == false)
            {
                // Fenster wird zum ersten mal angezeigt und nicht wieder aus dem Bookmark geladen
                isDisplayedOnce = true;

                // Man muss die ScrollPosition hier initialisieren, um einen Flackereffekt zu vermeiden.
                SetContainerProperties();
            }
        }

        #endregion IDisplayedNotificationControl implementation   

        #region IToolEventHandler Members

        bool IToolEventHandler.IsDisposed => this.IsDisposed;

        /// <summary>
        /// These toolbar handlers have empty bodies, so toolbar events have no effect on this
        /// control.
        /// </summary>
        public void HandleAfterToolCloseup(ToolDropdownEventArgs e)
        {
           
        }

        public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
        {
           
        }

        public void HandleToolClick(ToolbarsHelper.ToolClickEventArgs e)
        {
        }

        public void HandleToolValueChanged(ToolEventArgs e)
        {
          
        }

        #endregion IToolEventHandler Members

        #region IFillDataObjectControl Members

        /// <summary>
        /// Passes the position of the last right click so the panel can pick the content under it.
        /// </summary>
        public void FillDataObject(DataObject dataObject)
        {
            this.volumeInfoPanel.FillDataObject(dataObject, volumeInfoMouseUpLocation);
        }

        #endregion IFillDataObjectControl Members       

        #region IDataContextOwner

        /// <summary>
        /// Raised at the start of disposing, while child controls still exist.
        /// </summary>
        public event EventHandler BeforeDispose;

        public event EventHandler AfterDispose;

        private void OnBeforeDispose()
        {
            this.BeforeDispose?.Invoke(this, EventArgs.Empty);
        }

        private void OnAfterDispose()
        {
            this.AfterDispose?.Invoke(this, EventArgs.Empty);
        }

        bool IDataContextOwner.IsDisposed => this.IsDisposed;

        public DataContext DataContext
        { 
            get
            {
                return dataContext;
            }
        }

        #endregion IDataContextOwner

        #region Dispose

        /// <summary>
        /// BeforeDispose fires before any cleanup. AfterDispose fires after base.Dispose, even when
        /// disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                OnBeforeDispose();

                if (components != null)
                {
                    components.Dispose();
                }

                // Each helper is set to null after disposal, so the null checks here and elsewhere
                // skip it afterwards.
                if(scrollableHelper != null)
                {
                    scrollableHelper.RemoveAllControls(true);
                    scrollableHelper.Dispose();
                    scrollableHelper = null;
                }

                if(volumeInfoPanel != null)
                {
                    volumeInfoPanel.Dispose();
                    volumeInfoPanel = null;
                }

                DisposeHelper.Dispose(ref themeManagerHelper);               
            }
            base.Dispose(disposing);

            OnAfterDispose();
        }

        #endregion Dispose

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel header;
        private System.Windows.Forms.Label marketLabel;
        private MarketManager.Ui.Look.Controls.ThemeCombo marketSelector;
        private VolumeInfoPanel volumeInfoPanel;
        internal Infragistics.Win.UltraWinEditors.UltraCheckEditor chkTotal;
        private System.Windows.Forms.Panel body;

        /// <summary>
        /// The body, docked Fill, is added before the header, docked Top, so the header takes its
        /// strip first and the body fills the rest. The panel's location and size set here are
        /// replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.header = new System.Windows.Forms.Panel();
            this.chkTotal = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.marketLabel = new System.Windows.Forms.Label();
            this.marketSelector = new MarketManager.Ui.Look.Controls.ThemeCombo();
            this.volumeInfoPanel = new VolumeInfoPanel();
            this.body = new System.Windows.Forms.Panel();
            this.header.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkTotal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.marketSelector)).BeginInit();
            this.body.SuspendLayout();
            this.SuspendLayout();
            // 
            // header
            // 
            this.header.BackColor = System.Drawing.SystemColors.Control;
            this.header.Controls.Add(this.chkTotal);
            this.header.Controls.Add(this.marketLabel);
            this.header.Controls.Add(this.marketSelector);
            this.header.Dock = System.Windows.Forms.DockStyle.Top;
            this.header.Location = new System.Drawing.Point(0, 0);
            this.header.Name = "header";
            this.header.Size = new System.Drawing.Size(483, 29);
            this.header.TabIndex = 0;
            // 
            // chkTotal
            // 
            this.chkTotal.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.chkTotal.Location = new System.Drawing.Point(290, 5);
            this.chkTotal.Name = "chkTotal";
            this.chkTotal.Size = new System.Drawing.Size(190, 20);
            this.chkTotal.TabIndex = 1;
            this.chkTotal.Text = "Show total volumes";
            // 
            // marketLabel
            // 
            this.marketLabel.Location = new System.Drawing.Point(0, 0);
            this.marketLabel.Name = "marketLabel";
            this.marketLabel.Size = new System.Drawing.Size(75, 29);
            this.marketLabel.TabIndex = 0;
            this.marketLabel.Text = "Market";
            this.marketLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // marketSelector
            // 
            this.marketSelector.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.marketSelector.Location = new System.Drawing.Point(80, 4);
            this.marketSelector.Name = "marketSelector";
            this.marketSelector.Size = new System.Drawing.Size(150, 21);
            this.marketSelector.TabIndex = 0;
            this.marketSelector.ItemSelected += new MarketManager.Ui.Look.Controls.ThemeComboItemSelectedEventHandler(this.marketSelector_ItemSelected);
            // 
            // volumeInfoPanel
            // 
            this.volumeInfoPanel.BackColor = System.Drawing.Color.White;
            this.volumeInfoPanel.Location = new System.Drawing.Point(40, 34);
            this.volumeInfoPanel.Name = "volumeInfoPanel";
            this.volumeInfoPanel.Size = new System.Drawing.Size(253, 179);
            this.volumeInfoPanel.TabIndex = 0;
            this.volumeInfoPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.volumeInfoPanel_MouseUp);
            // 
            // body
            // 
            this.body.Controls.Add(this.volumeInfoPanel);
            this.body.Dock = System.Windows.Forms.DockStyle.Fill;
            this.body.Location = new System.Drawing.Point(0, 29);
            this.body.Name = "body";
            this.body.Size = new System.Drawing.Size(483, 270);
            this.body.TabIndex = 1;
            // 
            // VolumeInfoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.body);
            this.Controls.Add(this.header);
            this.Name = "VolumeInfoControl";
            this.Size = new System.Drawing.Size(483, 299);
            this.header.ResumeLayout(false);
            this.header.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkTotal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.marketSelector)).EndInit();
            this.body.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
