/*
 * Holds the look settings for a tabbed view of instrument tables and hosts that view as a user
 * control. TopInstrumentsStyle stores the font, border colour and header, row, alternate-row and
 * selection colours; every setter that stores a value calls OnChanged. TopInstrumentsControl adds
 * one tab per TopInstrumentsType and builds a PageableTableControl for a tab the first time that
 * tab is selected. All tables share the control's serializable properties, data context and
 * Painters. The settings dialog and theme callbacks write to those shared objects and then push
 * the values into each table built so far.
 */
using Raldator.Util;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using MarketManager.Data;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Matrix.DynamicDialogs;
using MarketManager.Ui.Matrix.TopInstruments.Look;
using MarketManager.Ui.Style;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace MarketManager.Ui.Matrix.TopInstruments
{
    /// <summary>
    /// Look settings for the top-instruments tables; the ContentAppearanceProperty attributes name
    /// the appearance keys that each property is paired with.
    /// </summary>
    public class TopInstrumentsStyle : StyleBase
    {
        private XmlFont font;
        private Color borderColor = SystemColors.ActiveBorder;
        private ForeBackColor headerColor;
        private ForeBackColor rowColor;
        private ForeBackColor alternateRowsColor;
        private bool isBorderPainting = true;
        private ForeBackColor selectedForeBackColor;

        public TopInstrumentsStyle()
        {
            // Defaults are assigned between SuspendChanged and ResumeChanged because several of
            // them go through setters that call OnChanged.
            SuspendChanged();

            this.borderColor = Color.LightGray;

            this.FONT = new XmlFont(new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point));
            this.ROW_COLOR = new ForeBackColor(Color.Black, Color.White);
            // Assigned to the field directly, so this default does not go through the
            // ALTERNATE_ROWS_COLOR setter.
            this.alternateRowsColor = new ForeBackColor(Color.Black, Color.White);
            // Must follow ROW_COLOR, since it reads rowColor's fore colour (black here) and pairs
            // it with a gold background.
            this.SelectedForeBackColor = new ForeBackColor(this.rowColor.ForeColor, Color.Gold);
            this.HEADER_COLOR = new ForeBackColor(Color.White, Color.FromArgb(255, 131, 51));

            ResumeChanged();
        }

        [ContentAppearanceProperty("FontInfo", "DefaultFont")]
        public virtual XmlFont FONT
        {
            get { return font; }
            set
            {
                font = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Not written by XmlSerializer itself; the colour is stored through S_BORDER_COLOR as a
        /// string.
        /// </summary>
        [XmlIgnore]
        [ContentAppearanceProperty("TableGridColor")]
        public Color BORDER_COLOR
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
                OnChanged();
            }
        }

        /// <summary>
        /// String form of borderColor converted with the invariant culture, so a saved value reads
        /// back the same on any machine locale.
        /// </summary>
        public string S_BORDER_COLOR
        {
            get
            {
                ColorConverter converter = new ColorConverter();
                return converter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, borderColor);
            }
            set
            {
                ColorConverter converter = new ColorConverter();
                borderColor = (Color)converter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, value);

                OnChanged();
            }
        }


        /// <summary>
        /// Serialized under the name "GridVisible", the same id the settings dialog uses, and
        /// backed by isBorderPainting.
        /// </summary>
        [SerializableProperty("GridVisible")]
        public bool BorderVisible
        {
            get { return isBorderPainting; }
            set
            {
                isBorderPainting = value;
                OnChanged();
            }
        }

        [ContentAppearanceProperty(new string[] { "BackColor", "ForeColor" }, new string[] { "TableHeaderBackground", "TableHeaderForeground" })]
        public ForeBackColor HEADER_COLOR
        {
            get { return headerColor; }
            set
            {
                headerColor = value;
                OnChanged();
            }
        }

        [ContentAppearanceProperty(new string[] { "BackColor", "ForeColor" }, new string[] { "DefaultBackground", "DefaultForeground" })]
        public ForeBackColor ROW_COLOR
        {
            get { return rowColor; }
            set
            {
                rowColor = value;
                OnChanged();
            }
        }

        [ContentAppearanceProperty(new string[] { "BackColor", "ForeColor" }, new string[] { "AlternateBackground", "AlternateForeground" })]
        public ForeBackColor ALTERNATE_ROWS_COLOR
        {
            get { return alternateRowsColor; }
            set
            {
                alternateRowsColor = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Excluded from XML, so after deserialization it keeps the gold-on-row-colour default
        /// built in the constructor.
        /// </summary>
        [XmlIgnore]
        [ContentAppearanceProperty(new string[] { "BackColor", "ForeColor" }, new string[] { "SelectionBackground", "SelectionForeground" })]
        public ForeBackColor SelectedForeBackColor
        {
            get { return selectedForeBackColor; }
            set
            {
                selectedForeBackColor = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Reads the same field as FONT and its setter discards the value, so header and body
        /// always share one font.
        /// </summary>
        [XmlIgnore]
        [ContentAppearanceProperty("FontInfo", "TableHeaderFont")]
        public XmlFont TableHeaderFont
        {
            get { return font; }
            set
            {
            }
        }
    }


    /// <summary>
    /// Tabbed container with one tab per instrument group. Each tab's table is built on first
    /// selection and configured from the shared TopInstrumentsProperties.
    /// </summary>
    public class TopInstrumentsControl : UserControl, IStylable, ISerializableControl, IReportControl, IDataContextOwner, IBookmarkControl, IControlType, IDisplayedNotificationControl, IOpenSizeControl, INotifyDisplay
    {
        /// <summary>
        /// Prefix for translation keys; AddTab joins it with the enum name, e.g.
        /// "TopInstrumentsControl.FTSE100".
        /// </summary>
        public static string prefix = "TopInstrumentsControl.";


        #region declarations
        /// <summary>
        /// Shared by every tab's table and handed out through SerializableProperties for saving.
        /// </summary>
        private TopInstrumentsProperties serializableProperties;
        private ThemeTabControl ultraTabControl1;
        private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private IContainer components = null;
        #endregion


        #region ctor
        public TopInstrumentsControl()
            : this(new TopInstrumentsProperties())
        { 
        
        }

        public TopInstrumentsControl(TopInstrumentsType type)
            : this(new TopInstrumentsProperties(type))
        { 
        
        }

        /// <summary>
        /// The argument must be a TopInstrumentsProperties; any other type becomes null through the
        /// as-cast, and the next read of ContentKey then fails.
        /// </summary>
        public TopInstrumentsControl(ISerializableProperties serializableProperties)
        {
            this.serializableProperties = serializableProperties as TopInstrumentsProperties;
            // The data context is obtained before any table exists, because each table is wired to
            // it when its tab is first selected.
            dataContext = MainUi.Instance.DataCore.DataContextManager.GetContext(this);

            // A non-empty ContentKey must be a TopInstrumentsType name, otherwise Enum.Parse
            // throws. When it parses, it overrides SelectedTableType and replaces any stored style
            // with a fresh default one.
            if (!string.IsNullOrEmpty(this.serializableProperties.ContentKey))
            {
                TopInstrumentsType type = (TopInstrumentsType)Enum.Parse(typeof(TopInstrumentsType), this.serializableProperties.ContentKey);
                this.serializableProperties.SelectedTableType = type;
                this.serializableProperties.Style = new TopInstrumentsStyle();
            }
            InitializeComponent();

            themeManagerHelper = new ThemeManagerHelper(ApplyAppearanceChanges, this.serializableProperties);

            // Tab order follows these calls. Each tab's key is the enum name and its Tag is the
            // enum value, which the handler and the SerializableProperties getter read back.
            AddTab(TopInstrumentsType.FTSE100);
            AddTab(TopInstrumentsType.FTSE250);
            AddTab(TopInstrumentsType.DOW_JONES);
            AddTab(TopInstrumentsType.SPI);
            AddTab(TopInstrumentsType.FOREXXXTRA);
            AddTab(TopInstrumentsType.COMMODITIES);
            AddTab(TopInstrumentsType.GOLD);         

            // The handler is subscribed before SelectedTab is assigned, so a change event raised
            // by that assignment reaches the code that builds the page.
            ultraTabControl1.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(ultraTabControl1_SelectedTabChanged);
            // Tabs are looked up by the enum name used as the key in AddTab.
            ultraTabControl1.SelectedTab = ultraTabControl1.Tabs[this.serializableProperties.SelectedTableType.ToString()];
        }

        private void AddTab(TopInstrumentsType type)
        {
            string key = type.ToString();
            UltraTab tab = ultraTabControl1.Tabs.Add(key, AppUtils.Translations[TopInstrumentsControl.prefix + key]);
            tab.Tag = type;
        }
        #endregion

        private void InitializeComponent()
        {
            this.ultraTabControl1 = new ThemeTabControl();
            this.ultraTabSharedControlsPage1 = new UltraTabSharedControlsPage();
            ((ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Dock = DockStyle.Fill;
            this.ultraTabControl1.Location = new Point(0, 0);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl1.Size = new Size(739, 477);
            this.ultraTabControl1.TabIndex = 0;
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new Point(1, 20);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new Size(735, 454);
            // 
            // TopInstrumentsControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ultraTabControl1);
            this.Name = "TopInstrumentsControl";
            this.Size = new Size(739, 477);
            ((ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Records the chosen tab's enum name as ContentKey. A control rebuilt from these
        /// properties then parses it in the constructor and reopens the same tab.
        /// </summary>
        void ultraTabControl1_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            serializableProperties.ContentKey = e.Tab.Tag.ToString();

            // An empty page means this tab was never shown. The table is built once, and later
            // selections of the tab reuse it.
            if (ultraTabControl1.Tabs[e.Tab.Index].TabPage.Controls.Count == 0)
            {
                // The table receives the shared painterCollection instance, so later changes to it
                // through ApplyAppearanceChanges apply to this table as well.
                PageableTableControl control = new PageableTableControl(serializableProperties, painterCollection, (TopInstrumentsType)e.Tab.Tag);
                control.TableControl.InitFieldConsumer(dataContext, false, true); 
                control.Dock = DockStyle.Fill;
                ultraTabControl1.Tabs[e.Tab.Index].TabPage.Controls.Add(control);
                // New tables take the current grid options here, because the settings dialog only
                // updates tables that already exist.
                SetSerializableProperties(control.TableControl.Table);
            }
        }

        /// <summary>
        /// Collects the table from each tab that has been built, in tab order; tabs never selected
        /// contribute nothing.
        /// </summary>
        private List<PageableTableControl> GetControls()
        {
            List<PageableTableControl> list = new List<PageableTableControl>();

            foreach (UltraTab tab in ultraTabControl1.Tabs)
            {
                if (tab.TabPage.Controls.Count > 0)
                {
                    list.Add(tab.TabPage.Controls[0] as PageableTableControl);
                }
            }
            return list;
        }

        /// <summary>
        /// Offers the three grid options as checkboxes seeded from the shared properties. The
        /// element ids must match the switch cases below for a change to be stored.
        /// </summary>
        internal void ShowSettingsDialog()
        {
            DynamicElement[] dynamicElements = new DynamicElement[] 
            {
                new DynamicBoolElement("GridVisible", AppUtils.Translations["GRID_VISIBLE"], serializableProperties.GridVisible),
                new DynamicBoolElement("AlternateRowsColored", serializableProperties.AlternateRowsColored),            
                new DynamicBoolElement("OptimizeRowHeight", serializableProperties.OptimizeRowHeight)            
            };

            DynamicDialogControl dialog = new DynamicDialogControl(dynamicElements);


            // Nothing is written unless the dialog returns OK; on any other result the properties
            // and the tables stay as they were.
            if (ThemeDialog.ShowConfigControl(dialog, AppUtils.Translations["UNIVERSAL.Konfiguration"]) == DialogResult.OK)
            {
                dynamicElements = dialog.GetElements(true);

                foreach (DynamicElement element in dynamicElements)
                {
                    switch (element.Id)
                    {
                        case "GridVisible":
                            serializableProperties.GridVisible = ((DynamicBoolElement)element).Value;
                            break;

                        case "OptimizeRowHeight":
                            serializableProperties.OptimizeRowHeight = ((DynamicBoolElement)element).Value;
                            break;

                        case "AlternateRowsColored":
                            serializableProperties.AlternateRowsColored = ((DynamicBoolElement)element).Value;
                            break;
                    }
                }
                // Pushes the new values into every table built so far; tabs built later receive
                // them when they are created.
                foreach (PageableTableControl control in GetControls())
                {
                    SetSerializableProperties(control.TableControl.Table);
                }


            }

            // Runs on both the OK path and the cancel path.
            dialog.Dispose();
            dialog = null;
        }

        /// <summary>
        /// Copies the three stored options onto a grid and redraws it. GridVisible maps to
        /// PaintBorder, so hiding the grid stops border painting.
        /// </summary>
        private void SetSerializableProperties(TableGrid grid)
        {
            grid.RowHeightOptimized = serializableProperties.OptimizeRowHeight;
            grid.AlternateRowsColored = serializableProperties.AlternateRowsColored;
            grid.PaintBorder = serializableProperties.GridVisible;
            grid.Refresh();
        }

        #region IStylable Members

        private ThemeManagerHelper themeManagerHelper;
        private Painters painterCollection;



        /// <summary>
        /// Theme callback passed to ThemeManagerHelper. On the first call it creates the Painters
        /// from the content appearance; later calls swap the appearance on the same instance, which
        /// the tables built so far already hold.
        /// </summary>
        private void ApplyAppearanceChanges(ThemeManagerHelper helper)
        {
            // Individuelle Gestaltung
            TopInstrumentsContentAppearance appearance = serializableProperties.Appearances.Content;

            if (painterCollection == null)
            {
                painterCollection = new Painters(appearance);
            }
            else
            {
                painterCollection.Appearance = appearance;
            }

            // The control itself is updated first, then each built table gets the appearance and
            // has its columns resized to fit.
            AppearanceUtil.ApplyAppearance(this, appearance);
			// Aktualisierungsreihenfolge beachten
            foreach (UltraTab tab in ultraTabControl1.Tabs)
            {
                if (tab.TabPage.Controls.Count > 0)
                {
                    (tab.TabPage.Controls[0] as PageableTableControl).ContentAppearance = appearance;
                    (tab.TabPage.Controls[0] as PageableTableControl).TableControl.AutoSizeColumns(true);
                }
            }
           


            Refresh();
        }

        #endregion

        /// <summary>
        /// Raises BeforeDispose and unhooks the tab handler. It then disposes each built table
        /// before the Painters they were given, releases components and the theme helper only on an
        /// explicit dispose, and raises AfterDispose last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
           
            OnBeforeDispose();

            ultraTabControl1.SelectedTabChanged -= new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(ultraTabControl1_SelectedTabChanged);

            foreach (UltraTab tab in ultraTabControl1.Tabs)
            {
                if (tab.TabPage.Controls.Count > 0)
                {
                    (tab.TabPage.Controls[0] as PageableTableControl).Dispose();
                }
            }

            if (painterCollection != null)
            {
                painterCollection.Dispose();
                painterCollection = null;
            }

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                DisposeHelper.Dispose(ref themeManagerHelper);
            }
            base.Dispose(disposing);

            OnAfterDispose();
        }

        #region IStylable Members

        /// <summary>
        /// The setter keeps only a TopInstrumentsStyle; a value of any other type is stored as null
        /// by the as-cast.
        /// </summary>
        public IStyle Style
        {
            get
            {
                return serializableProperties.Style;
            }
            set
            {
                serializableProperties.Style = value as TopInstrumentsStyle;
            }
        }

        #endregion

        #region ISerializableControl Members

        ISerializableProperties ISerializableControl.SerializableProperties
        {
            get
            {
                return SerializableProperties;
            }
        }

        /// <summary>
        /// Before returning, it copies the current tab's type into SelectedTableType and makes sure
        /// ControlProperties exists. When MainUi is available it also captures the container
        /// layout, which PostInitialize reapplies. A tab must be selected for the getter to work.
        /// </summary>
        public TopInstrumentsProperties SerializableProperties
        {
            get
            {
                serializableProperties.SelectedTableType = (TopInstrumentsType)ultraTabControl1.SelectedTab.Tag;
                if (serializableProperties.ControlProperties == null)
                {
                    serializableProperties.ControlProperties = new ControlProperties();
                }

                if (MainUi.Instance != null)
                {

                    serializableProperties.ControlProperties.ContainerProperties = MainUi.Instance.GetContainerProperties(this);
                }
                return serializableProperties;
            }
        }
        #endregion

        #region IReportControl Members

        /// <summary>
        /// Concatenates the report objects of the built tables in tab order; unvisited tabs add
        /// none.
        /// </summary>
        public IReportObject[] GetReportObjects()
        {
            List<IReportObject> list = new List<IReportObject>();
            foreach (PageableTableControl control in GetControls())
            {
                IReportObject[] report = control.TableControl.GetReportObjects();

                for (int col = 0; col < report.Length; col++)
                {
                    list.Add(report[col]);
                }
            }

            return list.ToArray();
        }
        #endregion

        #region IControlType Members

        public ControlType ControlType
        {
            get { return ControlType.TopInstruments; }
        }

        #endregion

        #region IDisplayedStateControl Members

        public void ControlDisplayed()
        {
            PostInitialize();
        }

        /// <summary>
        /// Restores the container layout saved by the SerializableProperties getter, but only when
        /// both MainUi and the saved ControlProperties exist.
        /// </summary>
        private void PostInitialize()
        {
            if (MainUi.Instance != null && serializableProperties.ControlProperties != null)
            {
                MainUi.Instance.SetContainerProperties(this, serializableProperties.ControlProperties.ContainerProperties);
            }
        }
        #endregion

        #region IOpenSizeControl Members

        /// <summary>
        /// Always reports a 900 x 561 area at the origin; assigned values are ignored.
        /// </summary>
        public Rectangle OpenBounds
        {
            get
            {
                return new Rectangle(new Point(0, 0), new Size(900, 561));
            }
            set
            {

            }
        }

        #endregion

        #region EventRelated

        #region BeforeDispose
        /// <summary>
        /// Raised at the start of Dispose, while the tables and painters still exist.
        /// </summary>
        public event EventHandler BeforeDispose;
        private void OnBeforeDispose()
        {
            if (BeforeDispose != null)
            {
                BeforeDispose(this, EventArgs.Empty);
            }
        }
        #endregion

        #region AfterDispose
        /// <summary>
        /// Raised after base.Dispose, once every table and the painters have been released.
        /// </summary>
        public event EventHandler AfterDispose;
        private void OnAfterDispose()
        {
            if (AfterDispose != null)
            {
                AfterDispose(this, EventArgs.Empty);
            }
        }
        #endregion

        #endregion


        #region IDataContextOwner Members

        /// <summary>
        /// Assigned once in the constructor and passed to each table's InitFieldConsumer when its
        /// tab is built.
        /// </summary>
        private DataContext dataContext;

        public DataContext DataContext
        {
            get
            {
                return dataContext;
            }
        }

        /// <summary>
        /// Exposes the control's own disposed flag through the interface.
        /// </summary>
        bool IDataContextOwner.IsDisposed
        {
            get
            {
                return IsDisposed;
            }
        }
        #endregion






        #region IDisplayedNotificationControl Members

        /// <summary>
        /// Forwards the visibility flag only to tables already built; a tab created later does not
        /// receive a past value.
        /// </summary>
        public void DisplayChanged(bool isDisplayed)
        {
            foreach (PageableTableControl control in GetControls())
            {
                control.TableControl.Table.IsDisplayed = isDisplayed;
            }
        }

        #endregion
    }
}
