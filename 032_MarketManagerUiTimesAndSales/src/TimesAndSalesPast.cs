/*
 * Hosts a TimesAndSales child control and acts for it toward the main UI. The host routes the
 * instrument, title, serialization, data objects and reports to the child. The constructor builds
 * the child from a TimesAndSalesPastElement and the DataContext that DataContextManager returns
 * for this control. It then hooks drag and right-click handlers onto every descendant and
 * registers a theme callback. Toolbar events come in through the IToolEventHandler methods.
 * HandleToolClick stores the clicked key in toolKey, and GetReportObjects later reads it to decide
 * which grid goes into the report.
 */
namespace MarketManager.Ui.TimesAndSales
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Drawing.Printing;
	using System.Linq;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Infragistics.Win;
	using Infragistics.Win.UltraWinGrid;
	using Infragistics.Win.UltraWinToolbars;
	using MarketManager.Core;
	using MarketManager.Data;
	using MarketManager.Data.Common;
	using MarketManager.Data.Fields;
	using MarketManager.Data.Web;
	using MarketManager.Ui.Look;
	using MarketManager.Ui.Reporting;
	using MarketManager.Ui.TimesAndSales.Look;
	using MarketManager.Ui.TimesAndSales.Serialize;
	using MarketManager.Ui.TimesAndSales.Style;
	using MarketManager.Ui.Tools;
	using ToolbarsHelper = MarketManager.Ui.Tools.ToolbarsHelper;
	using DataObject = MarketManager.Ui.DataObject;

	[Serializable]
	public class TimesAndSalesPast : UserControl,
	                                 ISerializableControl,
	                                 ICompositeInstrumentControl,
	                                 IToolEventHandler,
	                                 IInstrumentControl,
	                                 IBookmarkControl,
	                                 IControlType,
	                                 ISetDataObjectControl,
	                                 IFillDataObjectControl,
	                                 IReportOwner,
	                                 ITitleControl,
	                                 IOpenSizeControl,
	                                 IDataContextOwner,
                                     IReportDataBoundControl,
	                                 IReportControl
	                                 
	{
		#region Fields

		string toolKey = string.Empty;
		bool disposed = false;
		DataContext dataContext = null;
		TimesAndSales timesAndSalesControl;
		private Infragistics.Win.AppStyling.Runtime.InboxControlStyler inboxControlStyler1;
		private System.ComponentModel.IContainer components;
	    private bool compositeKeyEnabled = true;

        private ThemeManagerHelper themeManagerHelper;

		#endregion

		#region ctor

		/// <summary>
		/// Steps run in a fixed order. The DataContext is fetched before the child because the
		/// child takes it. The child is added before ListChildControls so its subtree gets the
		/// handlers. ThemeManagerHelper is created last because SerializableProperties reads
		/// through the child. Properties of any other type leave the child and helper null.
		/// </summary>
		public TimesAndSalesPast(ISerializableProperties properties)
		{
			this.InitializeComponent();

			//Übernahme DataContext von parent.
			dataContext = MainUi.Instance.DataCore.DataContextManager.GetContext(this);

			if (properties is TimesAndSalesPastElement)
			{
				this.timesAndSalesControl = new TimesAndSales(properties, dataContext);
				this.timesAndSalesControl.TitleChanged += timesAndSalesControl_TitleChanged;

				//
				// TimeAndSalesContentDisplay

				this.SuspendLayout();
				
				this.timesAndSalesControl.AllowDrop = true;
				this.timesAndSalesControl.Dock = DockStyle.Fill;
				this.timesAndSalesControl.Name = "UG_TAS";

				this.Controls.Add(this.timesAndSalesControl);
				this.ResumeLayout();

				//
				// this
				this.AllowDrop = true;
				this.ListChildControls(this);

                this.themeManagerHelper = new ThemeManagerHelper(ApplyAppearanceChanges, this.SerializableProperties);
				
			}
		} // ctor

		/// <summary>
		/// Uses a fresh element with an empty key and empty column lists.
		/// </summary>
		public TimesAndSalesPast()
			: this(new TimesAndSalesPastElement())
		{
			
		}

		#endregion

        #region Properties

        /// <summary>
        /// Replacing the helper disposes the previous one before storing the new value.
        /// </summary>
        internal ThemeManagerHelper ThemeHelper
        {
            get
            {
                return themeManagerHelper;
            }
            set
            {
                if (themeManagerHelper != null)
                {
                    themeManagerHelper.Dispose();
                }
                themeManagerHelper = value;
            }
        }
        #endregion


        #region InitializeComponent
	    private void InitializeComponent()
	    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimesAndSalesPast));
            this.inboxControlStyler1 = new Infragistics.Win.AppStyling.Runtime.InboxControlStyler(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.inboxControlStyler1)).BeginInit();
            this.SuspendLayout();
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "TimesAndSalesPast";
            // 
            // inboxControlStyler1
            // 
            this.inboxControlStyler1.SetStyleSettings(this, new Infragistics.Win.AppStyling.Runtime.InboxControlStyleSettings("", Infragistics.Win.DefaultableBoolean.Default));
            ((System.ComponentModel.ISupportInitialize)(this.inboxControlStyler1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		#region ListChildControls
		/// <summary>
		/// Walks depth first and hooks the mouse-up, drag-enter and drag-drop handlers onto every
		/// descendant. The control passed in is not hooked itself. A second call on the same tree
		/// would subscribe the handlers again, and each event would then fire twice.
		/// </summary>
		private void ListChildControls(Control parentControl)
		{
			foreach (Control sibling in parentControl.Controls)
			{
				if (sibling.Controls.Count > 0)
					this.ListChildControls(sibling);

				sibling.MouseUp += this.control_MouseUp;
				sibling.AllowDrop = true;
				sibling.DragEnter += control_DragEnter;
				sibling.DragDrop += control_DragDrop;
			}
		}
		#endregion

		#region Dispose
		/// <summary>
		/// BeforeDispose and AfterDispose are raised on every call, including repeated ones. The
		/// disposed flag only guards the actual cleanup, and components and the theme helper are
		/// released only when disposing is true.
		/// </summary>
		protected override void Dispose(bool disposing)
        {
            this.OnBeforeDispose();
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }

                    if (themeManagerHelper != null)
                    {
                        themeManagerHelper.Dispose();
                        themeManagerHelper = null;
                    }
                }

                base.Dispose(disposing);
                this.disposed = true;
            }
            OnAfterDispose();
		}
		#endregion

		#region Apply Theme changes
		/// <summary>
		/// The helper argument is not used. The callback only asks the child to reapply its
		/// appearance, and does nothing before a child exists.
		/// </summary>
		private void ApplyAppearanceChanges(ThemeManagerHelper helper)
        {
            if (this.timesAndSalesControl != null)
            {
                this.timesAndSalesControl.ApplyAppearanceChanges();
            }
        }
		#endregion

		#region Control Events

		/// <summary>
		/// Mirrors the child's title into the hosting window's title each time it changes.
		/// </summary>
		private void timesAndSalesControl_TitleChanged(object sender, EventArgs e)
		{
			MainUi.Instance.SetWindowTitle(this, this.timesAndSalesControl.Title );
		}

		/// <summary>
		/// The two checks are independent. If both a Field and a FieldLists are present, the
		/// FieldLists instrument is assigned second and wins. An empty Instruments array leaves the
		/// current instrument unchanged.
		/// </summary>
		void control_DragDrop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(Field)))
			{
				var field = (Field)e.Data.GetData(typeof(Field));
				this.Instrument = field.Instrument;
			}

			if (e.Data.GetDataPresent(typeof(FieldLists)))
			{
				var listOfeEntries = (FieldLists)e.Data.GetData(typeof(FieldLists));
				if (listOfeEntries.Instruments.Length > 0)
				{
					this.Instrument = listOfeEntries.Instruments[0];
				}
			}
		}

		/// <summary>
		/// Only Field or FieldLists payloads are accepted, as a copy. Accepting one also moves
		/// focus here, so menus and keys act on this window.
		/// </summary>
		void control_DragEnter(object sender, DragEventArgs e)
		{
			if (
				e.Data.GetDataPresent(typeof(FieldLists))
				|| e.Data.GetDataPresent(typeof(Field))
				) 
			{

                e.Effect = DragDropEffects.Copy;

                #region Mouse Rein -> Focus holen,
                this.Focus();
				#endregion
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}


		/// <summary>
		/// Only the right button opens a menu. A right click over a grid column header opens the
		/// header menu and returns early; any other spot, or a sender that is not an UltraGrid,
		/// gets the general menu.
		/// </summary>
		void control_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				if (sender is UltraGrid)
				{
					var grid = (UltraGrid)sender;

					// ElementFromPoint yields null over empty space, so the type test fails and
					// the general menu follows.
					if (grid.DisplayLayout.UIElement.ElementFromPoint(e.Location) is UIElement)
					{
						UIElement element = (UIElement)grid.DisplayLayout.UIElement.ElementFromPoint(e.Location);

						var areWeOnHeader = IsColumnHeader(element);

						if (areWeOnHeader)
						{
							MainUi.Instance.ShowPopupMenu("PM_TIMES_AND_SALES_HEADER", this);
							return;
						}
					}
				}

				MainUi.Instance.ShowPopupMenu("PM_TIMES_AND_SALES", this);
			}
		}

		/// <summary>
		/// Climbs the parent chain until a parent is a header element (true) or the chain ends in
		/// null (false). Only parents are tested, never the element passed in. For example, text
		/// inside a column header returns true at the first step, because its parent is the header.
		/// </summary>
		private bool IsColumnHeader(UIElement element)
		{
			if (element == null)
			{
				return false;
			}

			if (element.Parent is HeaderUIElementBase)
			{
				return true;
			}

			return IsColumnHeader(element.Parent);
		}

		#endregion
		#region ICompositeInstrumentControl

		/// <summary>
		/// A stored flag, true by default. Nothing in this class reads it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CompositeInstrumentEnabled
		{
			get { return this.compositeKeyEnabled; }
			set { this.compositeKeyEnabled = value; }
		}
        #endregion

        #region ICompositeInstrumentControl
        /// <summary>
        /// Returns "" and ignores writes while no child exists, unlike Instrument, which reads
        /// through the child directly.
        /// </summary>
        public string CompositeInstrument
        {
            get
            {
                if (this.timesAndSalesControl != null)
                    return this.timesAndSalesControl.Instrument;
                else return "";
            }
            set
            {
                if (this.timesAndSalesControl != null)
                    this.timesAndSalesControl.Instrument = value;
            }
        }
        #endregion

        #region HandleAfterToolCloseup
        /// <summary>
        /// Pairs with HandleBeforeToolDropdown. When the general menu closes, each of the five
        /// print tools present is enabled again, whatever state the dropdown set.
        /// </summary>
        public void HandleAfterToolCloseup(ToolDropdownEventArgs e)
		{
			if (e.Tool.Key == "PM_TIMES_AND_SALES")
			{
				var tools = e.Tool.ToolbarsManager.Tools;

				if (e.Tool is PopupMenuTool)
				{
					var tool = e.Tool as PopupMenuTool;

					if (tool.Tools.Exists("PM_PRINT_ALL"))
					{
						tool.Tools["PM_PRINT_ALL"].SharedProps.Enabled = true;
					}

					if (tool.Tools.Exists("PRINT_TRADES"))
					{
						tool.Tools["PRINT_TRADES"].SharedProps.Enabled = true;
					}

					if (tool.Tools.Exists("PRINT_BID"))
					{
						tool.Tools["PRINT_BID"].SharedProps.Enabled = true;
					}

					if (tool.Tools.Exists("PRINT_ASK"))
					{
						tool.Tools["PRINT_ASK"].SharedProps.Enabled = true;
					}

					if (tool.Tools.Exists("PRINT_SELECTED_PAGE"))
					{
						tool.Tools["PRINT_SELECTED_PAGE"].SharedProps.Enabled = true;
					}
				}
			}
		}

		#endregion

		#region HandleBeforeToolDropdown
		
		/// <summary>
		/// For the general menu, each print tool present is enabled only while an instrument is
		/// set. With Instrument "" all five are disabled, so no report is started without data.
		/// </summary>
		public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
		{

			if (e.Tool.Key == "PM_TIMES_AND_SALES")
			{
				var toolKeysToHandle = new List<string>
					{
						"PM_PRINT_ALL",
						"PRINT_TRADES",
						"PRINT_BID",
						"PRINT_ASK",
						"PRINT_SELECTED_PAGE"
					};

				if (e.Tool is PopupMenuTool)
				{
					var tool = e.Tool as PopupMenuTool;

					foreach (var key in toolKeysToHandle)
					{
						if (tool.Tools.Exists(key))
						{
							tool.Tools[key].SharedProps.Enabled = (!string.IsNullOrEmpty(this.Instrument)) ? true : false;
						}
					}
				}
			} // if (e.Tool.Key == "PM_TIMES_AND_SALES")
			else if (e.Tool.Key == "PM_TIMES_AND_SALES_VERTICAL_TEMPLATE")
            {
                // The custom-heading lookup uses the all-values table's heading, under which
                // TimesAndSales keeps the user's; delete and load are shown only when it exists.
                var serviceName = "TimesAndSalesPast_AllData";
                HeadingsManager.UserHeadingMapping map;
                bool customHeadingExists = HeadingsManager.HeadingsManager.Instance.TryGetUnderlyingMapping(serviceName, out map);

                if (((PopupMenuTool)e.Tool).Tools.Exists("DELETE_USER_HEADER"))
                {
                    ((PopupMenuTool)e.Tool).Tools["DELETE_USER_HEADER"].InstanceProps.Visible = ThirdPartyCaster.GetInfragisticsBoolean(customHeadingExists);
                }

                if (((PopupMenuTool)e.Tool).Tools.Exists("LOAD_USER_HEADER"))
				{
                    ((PopupMenuTool)e.Tool).Tools["LOAD_USER_HEADER"].InstanceProps.Visible = ThirdPartyCaster.GetInfragisticsBoolean(customHeadingExists);
				}
			}
		} // HandleBeforeToolDropdown
		
		#endregion

		#region HandleToolClick
		/// <summary>
		/// The key is stored before dispatch, so GetReportObjects later knows which print tool was
		/// chosen. It keeps the last key clicked, even one that is not for printing.
		/// </summary>
		public void HandleToolClick(MarketManager.Ui.Tools.ToolbarsHelper.ToolClickEventArgs e)
		{
			this.toolKey = e.Tool.Key;

			switch (e.Tool.Key)
			{
				case "PM_PRINT_ALL":
				case "PRINT_TRADES":
				case "PRINT_BID":
				case "PRINT_ASK":
				case "PRINT_SELECTED_PAGE":
					{
						MainUi.Instance.PrintControl(this);
						break;
					}
                case "COLUMNS_CONFIG":
                    this.timesAndSalesControl.ShowColumnConfiguration();
					break;
                case "HEADER_DEFINE_AS_DEFAULT":
                    this.timesAndSalesControl.SaveUserHeading();
                    break;
                case "LOAD_DEFAULT_HEADER":
                    // The three heading tools all empty AllDataColumns first. InitTables gets
                    // false for the default heading and true for the user heading.
                    this.SerializableProperties.AllDataColumns.Clear();
                    this.timesAndSalesControl.InitTables(false);
                    break;
                case "LOAD_USER_HEADER":
                    this.SerializableProperties.AllDataColumns.Clear();
                    this.timesAndSalesControl.InitTables(true);
                    break;
                case "DELETE_USER_HEADER":
                    this.SerializableProperties.AllDataColumns.Clear();
                    this.timesAndSalesControl.DeleteUserHeading();
                    break;
				default:
					// For any other tool, the current instrument is offered through the data
					// object. Handled stays false so other handlers still act. Nothing is offered
					// with no instrument or when the event is already handled.
					if (!string.IsNullOrEmpty(this.Instrument) && !e.Handled)
					{
						e.DataObject.SetFieldLists(new FieldLists(this.Instrument));
						e.Handled = false;
					}

					break;

			} // switch (e.tool.Key)
		}
		#endregion

		#region HandleToolValueChanged

		public void HandleToolValueChanged(ToolEventArgs e)
		{
		}
		#endregion

		#region IInstrumentControl

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Instrument
		{
			get { return this.timesAndSalesControl.Instrument; }
			set
			{
				this.timesAndSalesControl.Instrument = value;
			}
        }
        #endregion

        #region ISerializableControl

        /// <summary>
        /// Saves the grid's column layout into the element before returning it, so the persisted
        /// settings match what is on screen. The public SerializableProperties below does not save
        /// first.
        /// </summary>
        ISerializableProperties ISerializableControl.SerializableProperties
        {
            get
            {
                this.timesAndSalesControl.SaveColumnProperties();
                return this.SerializableProperties;
            }
        }

        public TimesAndSalesPastElement SerializableProperties
        {
            get
            {
                return this.timesAndSalesControl.SerializableProperties;
            }
        }

		#endregion

		#region IControlType
		public ControlType ControlType
		{
			get { return ControlType.TimesAndSales; }
		}
		#endregion

		#region ISetDataObjectControl

		public void SetDataObject(DataObject dataObject)
		{
			this.timesAndSalesControl.SetDataObject(dataObject);
		}
		#endregion

		#region IFillDataObjectControl

		/// <summary>
		/// Adds nothing to the data object when no instrument is set.
		/// </summary>
		public void FillDataObject(DataObject dataObject)
		{
			var instrument = this.Instrument;

			if (!string.IsNullOrEmpty(instrument))
			{
				dataObject.SetFieldLists(new FieldLists(instrument));
			}
		}

		#endregion


		#region IReportOwner

		/// <summary>
		/// Returns null, not an empty array, when no instrument is set. Otherwise the result starts
		/// with the title header. Each grid case adds an empty header template and then the bound
		/// table. For example, "PRINT_BID" gives three objects: title, template, bid table.
		/// PRINT_SELECTED_PAGE adds the child's own objects with no template. An unknown or empty
		/// toolKey prints the all-data grid.
		/// </summary>
		public IReportObject[] GetReportObjects()
		{
			if (this.Instrument.Equals("")) 
                return null;

			var rValue = new List<IReportObject>();
            var timeAndSalesContent = SerializableProperties.Appearances.Content;
			
            rValue.AddRange(GetReportHeader(timeAndSalesContent));

			ReportTableBound reportTableBound = null;
			
			switch (this.toolKey)
			{
				case "PM_PRINT_ALL":
                    reportTableBound = new ReportTableBound(ReportHelper.ProcessGrid(timesAndSalesControl.PageableGridAll, true), ReportControlInsertType.CustomHeader, false);
					break;

				case "PRINT_TRADES":
                    reportTableBound = new ReportTableBound(ReportHelper.ProcessGrid(timesAndSalesControl.PageableGridTrade, true), ReportControlInsertType.CustomHeader, false);
					break;

				case "PRINT_ASK":
                    reportTableBound = new ReportTableBound(ReportHelper.ProcessGrid(timesAndSalesControl.PageableGridAsk, true), ReportControlInsertType.CustomHeader, false);
					break;

				case "PRINT_BID":
                    reportTableBound = new ReportTableBound(ReportHelper.ProcessGrid(timesAndSalesControl.PageableGridBid, true), ReportControlInsertType.CustomHeader, false);
					break;

				case "PRINT_SELECTED_PAGE":
					rValue.AddRange(this.timesAndSalesControl.PrintSelectedPage());
					break;

				default:
                    reportTableBound = new ReportTableBound(ReportHelper.ProcessGrid(timesAndSalesControl.PageableGridAll, true), ReportControlInsertType.CustomHeader, false); 
					break;
			}

		    if (reportTableBound != null)
		    {
		        
		        ReportTable tableTemplate = new ReportTableBound(new ReportGrid(), ReportControlInsertType.Normal , false);
                    
		        tableTemplate.ItIsAHeader = true;

		        rValue.Add(tableTemplate);
		        rValue.Add(reportTableBound);
            }

			return rValue.ToArray();
		}

        /// <summary>
        /// Builds a single header line from three parts. The first is the translated control type
        /// name with "&amp;&amp;" collapsed to "&amp;". Next comes the "UNIVERSAL.für" translation,
        /// then the child's title.
        /// </summary>
        private IReportObject[] GetReportHeader(TimeAndSalesContentAppearance contentAppearance)
        {
            var reportObjects = new List<IReportObject>();
            var timesAndSalesTranslation = Translator.Translation(ControlType.TimesAndSales.ToString(), "ControlType.");
            timesAndSalesTranslation = timesAndSalesTranslation.Replace("&&", "&");
            var reportTable = ReportTable.CreateHeader(timesAndSalesTranslation + " " + AppUtils.Translations["UNIVERSAL.für"] + " " + this.timesAndSalesControl.Title, 200, ReportControlInsertType.CustomHeader, false);
			reportObjects.Add(reportTable);
            return reportObjects.ToArray();
        }
		#endregion

        #region ITitleControl
        public String Title
        {
            get { return this.timesAndSalesControl.Title; }
        }
		#endregion

		#region IReportFactoryControl

		#region FitX
		/// <summary>
		/// Report layout does not depend on content: FitX and Landscape are always false, and the
		/// paper is always A4.
		/// </summary>
		public bool FitX
		{
			get { return false; }
		}
		#endregion

		#region LandScape
		public bool Landscape
		{
			get { return false; }
		}
		#endregion

        #region ReportPaperKind
        public PaperKind ReportPaperKind
        {
            get { return PaperKind.A4; }
        }
		#endregion

        #endregion

        #region IOpenSizeControl

        /// <summary>
        /// The getter always returns a 600 by 726 rectangle at the origin. The setter moves the
        /// control's Bounds, so reading back never shows what was set.
        /// </summary>
        public Rectangle OpenBounds
        {
            get
            {
                return new Rectangle(0, 0, 600, 726);
            }
            set
            {
                this.Bounds = value;
            }
        }

        #endregion
        #region Event BeforeDispose

        public event EventHandler BeforeDispose;

        /// <summary>
        /// Dispose calls this before any cleanup, and again on every repeated Dispose call.
        /// </summary>
        public void OnBeforeDispose()
        {
            if (this.BeforeDispose != null)
            {
                this.BeforeDispose(this, EventArgs.Empty);
            }
        }
        #endregion

        #region AfterDispose

        public event EventHandler AfterDispose;

        public void OnAfterDispose()
        {
            if (this.AfterDispose != null)
            {
                this.AfterDispose(this, EventArgs.Empty);
            }
        }
        #endregion

        #region IDataContextOwner usable DataContext

        /// <summary>
        /// Set once in the constructor and never replaced.
        /// </summary>
        public DataContext DataContext
        {
            get { return this.dataContext; }
        }

        /// <summary>
        /// Both IsDisposed implementations report Control.IsDisposed, not the private disposed flag
        /// set in Dispose.
        /// </summary>
        bool IToolEventHandler.IsDisposed
        {
            get { return this.IsDisposed; }
        }

	    bool IDataContextOwner.IsDisposed
	    {
            get { return this.IsDisposed; }
	    }

	    #endregion
    }
}
