/*
 * Hosts a correlation matrix in a user control, with a one-row toolbar that holds a period label,
 * a period combo and a properties button. The constructor gets a data context, then builds and
 * docks the matrix. It applies the stored settings from the properties object and then fills the
 * combo. The combo, the button and the settings dialog each write a PerformanceParameter into the
 * matrix and refresh the label caption. The properties object is shared state: the dialog writes
 * display settings into it, and serialization reads it back, refreshed from the matrix only after
 * ControlDisplayed has run. Most other interface members forward to the matrix or to
 * MainUi.Instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Shared;
using Infragistics.Win.UltraWinEditors;

using MarketManager.Core;

using MarketManager.Data;
using MarketManager.Data.Common;
using MarketManager.Data.Fields;
using static MarketManager.Data.Fields.FieldCache;

using MarketManager.Ui;

using MarketManager.Ui.Tools;
using static MarketManager.Ui.Tools.ToolbarsHelper;

using MarketManager.Ui.Performance;

using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;

using MarketManager.Ui.Matrix;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Matrix.DynamicDialogs;

using MarketManager.Ui.Reporting;

namespace MarketManager.Ui.Matrix.CorrelationMatrix
{
	/// <summary>
	/// Zusammenfassung für CorrelationMatrixControl.
	/// </summary>
	public partial class CorrelationMatrixControl : System.Windows.Forms.UserControl, ISerializableControl, IDataContextOwner, IFillDataObjectControl, ISetDataObjectControl, IReportControl, IBookmarkControl, IOpenSizeControl, IControlType, IDisplayedNotificationControl, IToolEventHandler, INotifyDisplay
	{
		private System.ComponentModel.IContainer components;
		private UltraToolbarsManager ultraToolbarsManager1;

		/// <summary>
		/// Holds the settings this control persists; the constructor, the settings dialog and the
		/// explicit ISerializableControl getter all read or write it.
		/// </summary>
		internal CorrelationMatrixProperties serializableProperties;

		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _CorrelationMatrixControl_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _CorrelationMatrixControl_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _CorrelationMatrixControl_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _CorrelationMatrixControl_Toolbars_Dock_Area_Bottom;

		const string prefix = "CorrelationMatrix_";
		private ThemeManagerHelper themeManagerHelper;

		//ToolKeys
		const string toolProperties = "CORRELATION_MATRIX_PROPERTIES";
		const string toolPeriod = "CORRELATION_MATRIX_PERIOD";
		const string toolPeriodText = "CORRELATION_MATRIX_PERIOD_LABEL";

		/// <summary>
		/// Obtained from the context manager with this control as key, and handed to the matrix as
		/// its field consumer context.
		/// </summary>
		private DataContext dataContext;
		private CorrelationMatrix correlationMatrix;
		/// <summary>
		/// Set only by ControlDisplayed; until then the serialization getter returns the stored
		/// properties without pulling state from the matrix.
		/// </summary>
		private bool m_controlDisplayed = false;


		public CorrelationMatrixControl()
			: this(new CorrelationMatrixProperties())
		{
		}

		/// <summary>
		/// The argument is expected to be a CorrelationMatrixProperties; with any other type the
		/// as-cast yields null and the lines below dereference it.
		/// </summary>
		public CorrelationMatrixControl(ISerializableProperties serializableProperties)
		{
			//
			// Erforderlich für die Unterstützung des Windows Forms-Designers
			//
			InitializeComponent();
			this.serializableProperties = serializableProperties as CorrelationMatrixProperties;

			// The matrix is created, hosted and given the stored settings before the toolbar,
			// whose period combo reads its parameters.
			this.dataContext = MainUi.Instance.DataCore.DataContextManager.GetContext(this);
			this.correlationMatrix = new CorrelationMatrix();
			this.correlationMatrix.InitFieldConsumer(this.dataContext, false, true);
			this.correlationMatrix.Dock = DockStyle.Fill;
			this.Controls.Add(this.correlationMatrix);
			this.correlationMatrix.BringToFront();
			// The helper calls ApplyAppearancesChanged whenever appearances change, so the matrix
			// must already be assigned here.
			this.themeManagerHelper = new ThemeManagerHelper(new ThemeManagerHelper.ApplyAppearanceChangesDelegate(ApplyAppearancesChanged), this.serializableProperties);
			this.correlationMatrix.InitMatrix();
			this.correlationMatrix.FieldIdHeader = this.serializableProperties.TitleFieldId;
			this.correlationMatrix.DecimalPlaces = this.serializableProperties.DecimalPlaces;
			this.correlationMatrix.Table.BorderType = this.serializableProperties.GridVisible ? BorderType.AllLines : BorderType.None;
			this.correlationMatrix.Table.ResumePaint();

			// Builds the period combo and then calls InitComboBoxWithParameter on
			// correlationMatrix.
			this.InitToolbar();

		}

		/// <summary>
		/// Appearance
		/// </summary>
		private void ApplyAppearancesChanged(ThemeManagerHelper helper)
		{
			// The guard covers callbacks that arrive while the matrix field is null, for example
			// after Dispose has cleared it.
			if (this.correlationMatrix != null) this.correlationMatrix.Appearance = this.serializableProperties.Appearances.Content;

			helper.AppearanceManager.ApplyAppearance(this.ultraToolbarsManager1);

		}

		/// <summary>
		/// The order of the five combo items matters: InitComboBoxWithParameter selects by index,
		/// so 0 is 1W, 1 is 1M, 2 is 1Y, 3 is YTD and 4 is USER.
		/// </summary>
		private void InitToolbar()
		{
			ComboBoxTool cb = this.ultraToolbarsManager1.Tools[toolPeriod] as ComboBoxTool;

			cb.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
			cb.ValueList.ValueListItems.Clear();

			ToolbarsValueLists lists = new ToolbarsValueLists();
			cb.ValueList.ValueListItems.Add(new ValueListItem("1W", AppUtils.Translations["UNIVERSAL.1 Woche"]));
			cb.ValueList.ValueListItems.Add(new ValueListItem("1M", AppUtils.Translations["UNIVERSAL.1 Monat"]));
			cb.ValueList.ValueListItems.Add(new ValueListItem("1Y", AppUtils.Translations["UNIVERSAL.1 Jahr"]));
			cb.ValueList.ValueListItems.Add(new ValueListItem("YTD", AppUtils.Translations["CorrelationMatrix_vom Jahresbeginn"]));
			cb.ValueList.ValueListItems.Add(new ValueListItem("USER", AppUtils.Translations["CorrelationMatrix_Benutzerdefiniert"]));

			// Handlers are attached only after the items exist, so filling the list cannot raise a
			// value change.
			ultraToolbarsManager1.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(ultraToolbarsManager1_ToolClick);
			ultraToolbarsManager1.ToolValueChanged += new Infragistics.Win.UltraWinToolbars.ToolEventHandler(ultraToolbarsManager1_ToolValueChanged);

			this.ultraToolbarsManager1.ToolbarSettings.ToolSpacing = 0;

			//객체 초기화후 다시 콤보 박스 다시 그려줌.
			this.InitComboBoxWithParameter(this.correlationMatrix.SerializableProperties.Parameters);
		}

		/// <summary>
		/// updateComboBox is true only from the properties button; the combo's USER item and the
		/// CONFIGURATION tool pass false. selectedTabIndex picks the dialog tab to open on.
		/// </summary>
		private void ShowSettingsDialog(bool updateComboBox, int selectedTabIndex)
		{
			ConfigurationDialog dialog = new ConfigurationDialog();

			dialog.PerformanceInputControl.SetFieldID(this.correlationMatrix.SerializableProperties.Parameters);
			// Offers every mode.
			dialog.PerformanceInputControl.DisplayedMode = PerfMode.Percentage | PerfMode.Dividends | PerfMode.Factors;
			// Keeps the offset editor's range in step with the offset unit chosen in the dialog;
			// it is detached on both the OK and cancel paths before the dialog is disposed.
			dialog.PerformanceInputControl.OnComboOffsetChanged += performanceInput_OnComboOffsetChanged;

			dialog.AddConfigurationsProperties(
				new DynamicBoolElement("GridVisible", AppUtils.Translations["GRID_VISIBLE"], this.serializableProperties.GridVisible),
				new DynamicIntegerElement("DecimalPlaces", this.serializableProperties.DecimalPlaces, 0, 10)
			);
			dialog.TitleFieldId = this.serializableProperties.TitleFieldId;
			dialog.SelectedTabIndex = selectedTabIndex;

			dialog.InitLocations();
			if (ThemeDialog.ShowConfigControl(dialog, AppUtils.Translations["UNIVERSAL.Konfiguration"]) == DialogResult.OK)
			{
				dialog.PerformanceInputControl.OnComboOffsetChanged -= performanceInput_OnComboOffsetChanged;

				this.correlationMatrix.SetParameters(dialog.PerformanceInputControl.PerformanceParameter);
				this.ultraToolbarsManager1.Tools[toolPeriodText].SharedProps.Caption = this.correlationMatrix.GetTextForParameter(dialog.PerformanceInputControl.PerformanceParameter);

				if (updateComboBox) this.InitComboBoxWithParameter(dialog.PerformanceInputControl.PerformanceParameter);

				// A null title from the dialog leaves the current title unchanged, and an
				// unchanged id skips resetting the header.
				if (dialog.TitleFieldId != null && this.serializableProperties.TitleFieldId != dialog.TitleFieldId)
				{
					this.serializableProperties.TitleFieldId = dialog.TitleFieldId;
					this.correlationMatrix.FieldIdHeader = this.serializableProperties.TitleFieldId;
				}

				// Painting is suspended so that the border and decimal changes below redraw the
				// matrix once, at ResumePaint.
				this.correlationMatrix.SuspendPaint();

				foreach (DynamicElement element in dialog.DynamicDialogControl.GetElements(true))
				{
					switch (element.Id)
					{
						case "GridVisible":
							this.serializableProperties.GridVisible = ((DynamicBoolElement)element).Value;
							this.correlationMatrix.Table.BorderType = (this.serializableProperties.GridVisible) ? BorderType.AllLines : BorderType.None;
							break;
						case "DecimalPlaces":
							this.serializableProperties.DecimalPlaces = ((DynamicIntegerElement)element).Value;
							this.correlationMatrix.DecimalPlaces = this.serializableProperties.DecimalPlaces;
							break;
					}
				}

				
				this.correlationMatrix.ResumePaint();
			}
			else
			{
				dialog.PerformanceInputControl.OnComboOffsetChanged -= performanceInput_OnComboOffsetChanged;
			}

			dialog.Dispose();
			dialog = null;
		}

		/// <summary>
		/// Selects the combo item that matches a parameter and sets the label caption. Example:
		/// IsCurrentDay true with a month offset of 1 selects index 1 (1M), while any parameter
		/// with IsCurrentDay false selects index 4 (USER).
		/// </summary>
		private void InitComboBoxWithParameter(PerformanceParameter parameter)
		{
			this.ultraToolbarsManager1.Tools[toolPeriodText].SharedProps.Caption = this.correlationMatrix.GetTextForParameter(parameter);
			// Detaching first stops the SelectedItem assignment from re-entering the value
			// handler, which would reapply the parameters or, for USER, open the settings dialog.
			this.ultraToolbarsManager1.ToolValueChanged -= new Infragistics.Win.UltraWinToolbars.ToolEventHandler(ultraToolbarsManager1_ToolValueChanged);

			ComboBoxTool cb = this.ultraToolbarsManager1.Tools[toolPeriod] as ComboBoxTool;

			if (parameter.IsCurrentDay)
			{
				// YTD is tested before the offset checks, so a relative YTD start wins over any
				// stored offset.
				if (parameter.IsRelativeStart && parameter.RelativeStartKey.Equals("YTD"))
				{
					cb.SelectedItem = cb.ValueList.ValueListItems[3];
				}
				else if (parameter.StartOffsetPeriod == TimePeriod.Month && parameter.StartOffsetValue == 1)
				{
					cb.SelectedItem = cb.ValueList.ValueListItems[1];
				}
				else if (parameter.StartOffsetPeriod == TimePeriod.Week && parameter.StartOffsetValue == 1)
				{
					cb.SelectedItem = cb.ValueList.ValueListItems[0];
				}
				else if (parameter.StartOffsetPeriod == TimePeriod.Year && parameter.StartOffsetValue == 1)
				{
					cb.SelectedItem = cb.ValueList.ValueListItems[2];
				}
				else
				{
					cb.SelectedItem = cb.ValueList.ValueListItems[4];
				}
			}
			else
			{
				cb.SelectedItem = cb.ValueList.ValueListItems[4];
			}

			this.ultraToolbarsManager1.ToolValueChanged += new Infragistics.Win.UltraWinToolbars.ToolEventHandler(ultraToolbarsManager1_ToolValueChanged);
		}

		/// <summary>
		/// Writes the chosen period into the matrix's parameters and reapplies them. Example:
		/// choosing 1Y sets StartOffset to "1Y", clears RelativeStartKey and sets IsCurrentDay to
		/// true; choosing YTD does the reverse, with RelativeStartKey "YTD" and an empty
		/// StartOffset.
		/// </summary>
		private void ultraToolbarsManager1_ToolValueChanged(object sender, Infragistics.Win.UltraWinToolbars.ToolEventArgs e)
		{
			if (e.Tool.Key.Equals(toolPeriod))
			{
				switch ((e.Tool as ComboBoxTool).Value.ToString())
				{
					case "YTD":
						this.correlationMatrix.SerializableProperties.Parameters.RelativeStartKey = (e.Tool as ComboBoxTool).Value.ToString();
						this.correlationMatrix.SerializableProperties.Parameters.StartOffset = string.Empty;
						this.correlationMatrix.SerializableProperties.Parameters.IsCurrentDay = true;
						break;
					case "USER":
						// The dialog applies its own parameters on OK; the SetParameters call
						// below then runs with the matrix's current parameters on either outcome.
						ShowSettingsDialog(false, 1);
						break;
					default:
						this.correlationMatrix.SerializableProperties.Parameters.RelativeStartKey = string.Empty;
						this.correlationMatrix.SerializableProperties.Parameters.StartOffset = (e.Tool as ComboBoxTool).Value.ToString();
						this.correlationMatrix.SerializableProperties.Parameters.IsCurrentDay = true;
						break;
				}

				this.correlationMatrix.SetParameters( this.correlationMatrix.SerializableProperties.Parameters );
				this.ultraToolbarsManager1.Tools[toolPeriodText].SharedProps.Caption = this.correlationMatrix.GetTextForParameter(this.correlationMatrix.SerializableProperties.Parameters);
			}
		}

		private void ultraToolbarsManager1_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			switch (e.Tool.Key)
			{
				case toolProperties:
					this.ShowSettingsDialog(true, 1);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// For the unit "D" the editor range becomes 5 to 1000, and a value below 5 is raised to 5.
		/// Every other unit gets 1 to 99.
		/// </summary>
		private void performanceInput_OnComboOffsetChanged(object value, UltraNumericEditor editor)
		{
			switch (value.ToString())
			{
				case "D":
					editor.MaxValue = 1000;
					editor.MinValue = 5;
					if ((int)editor.Value < 5) editor.Value = 5;
					editor.Refresh();
					break;
				default:
					editor.MinValue = 1;
					editor.MaxValue = 99;
					editor.Refresh();
					break;
			}
		}


		#region IControlType Members

		public ControlType ControlType
		{
			get
			{
				return ControlType.CorrelationMatrix;
			}
		}

		#endregion

		#region ISerializableControl Members

		public CorrelationMatrixProperties SerializableProperties
		{
			get { return serializableProperties; }
		}

		ISerializableProperties ISerializableControl.SerializableProperties
		{
			get
			{
				// Pulls the live state out of the matrix only once the control has been displayed
				// and the main UI exists; otherwise the stored object is returned as it is.
				if (MainUi.Instance != null && this.correlationMatrix != null && m_controlDisplayed)
				{
					this.correlationMatrix.FillSerializableProperties(this.serializableProperties);
					this.serializableProperties.ControlProperties = this.correlationMatrix.GetControlProperties(this.serializableProperties.ControlProperties);
				}
				return this.serializableProperties;
			}
		}

		#endregion

		#region IDataContextOwner Members

		bool IDataContextOwner.IsDisposed
		{
			get { return this.IsDisposed; }
		}

		public event EventHandler BeforeDispose;
		/// <summary>
		/// Raised at the very start of Dispose, so listeners still see the matrix and toolbar
		/// intact.
		/// </summary>
		private void OnBeforeDispose()
		{
			if (this.BeforeDispose != null)
				this.BeforeDispose(this, EventArgs.Empty);
		}

		public event EventHandler AfterDispose;

		private void OnAfterDispose()
		{
			if (this.AfterDispose != null)
				this.AfterDispose(this, EventArgs.Empty);
		}

		public DataContext DataContext
		{
			get { return dataContext; }
		}

		#endregion

		#region IFillDataObjectControl Members

		public void FillDataObject(DataObject dataObject)
		{
			// A null result or a non-empty selection lets the table fill the data object. An empty
			// selection instead exports the fields of every header cell.
			FieldLists fieldsInControl = this.correlationMatrix.GetSelectedFields();
			if (fieldsInControl == null || fieldsInControl.AllFields.Length != 0)
			{
				this.correlationMatrix.Table.FillDataObject(dataObject);
			}
			else
			{
				FieldLists fieldLists = this.correlationMatrix.Table.GetFieldsFromCells<MatrixCell>(this.correlationMatrix.Table.GetAllHeaderCells(true), false);
				if (fieldLists != null)
				{
					dataObject.SetFieldLists(fieldLists);
				}
			}
		}
		#endregion

		#region ISetDataObjectControl Members

		public void SetDataObject(DataObject dataObject)
		{
			this.correlationMatrix.SetDataObject(dataObject);
		}
		#endregion

		#region IReportControl Members

		public IReportObject[] GetReportObjects()
		{
			return this.correlationMatrix.GetReportObjects();
		}

		#endregion

		#region IOpenSizeControl Members

		public System.Drawing.Rectangle OpenBounds
		{
			// The getter always reports a 601 by 185 rectangle at the origin; the setter applies
			// only the size and ignores the location.
			get { return new Rectangle(new Point(0, 0), new Size(601, 185)); }
			set { this.Size = value.Size; }
		}

		#endregion

		#region IDisplayedNotificationControl Members

		/// <summary>
		/// Sets the flag before PostInitialize so that the serialization getter reads from the
		/// matrix from now on.
		/// </summary>
		public void ControlDisplayed()
		{
			m_controlDisplayed = true;
			this.correlationMatrix.PostInitialize(this.correlationMatrix.SerializableProperties.ControlProperties);
		}

		#endregion

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The helper is disposed and the toolbar handlers are detached before the matrix goes,
			// so no appearance or tool callback reaches a disposed matrix. Removing with a new
			// delegate works because delegates compare equal by target and method.
			this.OnBeforeDispose();

			if (this.themeManagerHelper != null)
			{
				this.themeManagerHelper.Dispose();
				this.themeManagerHelper = null;
			}

			if (this.ultraToolbarsManager1 != null)
			{
				this.ultraToolbarsManager1.ToolClick -= new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(ultraToolbarsManager1_ToolClick);
				this.ultraToolbarsManager1.ToolValueChanged -= new Infragistics.Win.UltraWinToolbars.ToolEventHandler(ultraToolbarsManager1_ToolValueChanged);
			}

			if (this.correlationMatrix != null)
			{
				this.correlationMatrix.Dispose();
				this.correlationMatrix = null;
			}

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
			// Raised after base.Dispose, so listeners see IsDisposed as true.
			this.OnAfterDispose();
		}

		#region IToolEventHandler Members

		bool IToolEventHandler.IsDisposed
		{
			get { return this.IsDisposed; }
		}

		public void HandleAfterToolCloseup(Infragistics.Win.UltraWinToolbars.ToolDropdownEventArgs e)
		{
		}

		public void HandleBeforeToolDropdown(Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs e)
		{
			this.correlationMatrix.HandleBeforeToolDropdown(e);
		}

		public void HandleToolClick(MarketManager.Ui.Tools.ToolbarsHelper.ToolClickEventArgs e)
		{
			// PRINT and DEFINE_AS_BOOKMARK mark the event handled; CONFIGURATION opens the dialog
			// on tab 0 without doing so, and any other key is passed to the matrix.
			switch (e.Tool.Key)
			{
				case "PRINT":
					MainUi.Instance.PrintControl(this);
					e.Handled = true;
					break;
				case "CONFIGURATION":
					this.ShowSettingsDialog(false, 0);
					break;
				case "DEFINE_AS_BOOKMARK":
					MainUi.Instance.SaveAsNewBookmark(this);
					e.Handled = true;
					break;
				default:
					this.correlationMatrix.HandleToolClick(e);
					break;
			}
		}

		public void HandleToolValueChanged(Infragistics.Win.UltraWinToolbars.ToolEventArgs e)
		{
		}

		/// <summary>
		/// Forwards visibility changes to the matrix.
		/// </summary>
		public void DisplayChanged(bool isDisplayed)
		{
			this.correlationMatrix.IsDisplayed = isDisplayed;
		}

		#endregion

		/// <summary>
		/// Builds a single toolbar that cannot be customised, docked elsewhere, floated or hidden,
		/// and registers the three tools whose keys the handlers above switch on.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinToolbars.UltraToolbar CMToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("CMToolbar");
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.ultraToolbarsManager1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// _CorrelationMatrixControl_Toolbars_Dock_Area_Left
			// 
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 17);
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Left.Name = "_CorrelationMatrixControl_Toolbars_Dock_Area_Left";
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 427);
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// ultraToolbarsManager1
			// 
			this.ultraToolbarsManager1.DesignerFlags = 1;
			this.ultraToolbarsManager1.DockWithinContainer = this;
			this.ultraToolbarsManager1.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
			this.ultraToolbarsManager1.ShowFullMenusDelay = 500;
			this.ultraToolbarsManager1.ShowToolTips = false;
			CMToolbar.DockedColumn = 0;
			CMToolbar.DockedRow = 0;
			CMToolbar.FloatingLocation = new System.Drawing.Point(1572, 288);
			CMToolbar.FloatingSize = new System.Drawing.Size(542, 22);
			CMToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			CMToolbar.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			CMToolbar.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			CMToolbar.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			CMToolbar.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
			CMToolbar.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			CMToolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			CMToolbar.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.None;
			CMToolbar.Text = "UltraToolbar1";
			this.ultraToolbarsManager1.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            CMToolbar});
			// The period label, the period combo (filled by InitToolbar) and the properties button.
			Infragistics.Win.UltraWinToolbars.ButtonTool propertiesTool = new Infragistics.Win.UltraWinToolbars.ButtonTool(toolProperties);
			propertiesTool.SharedProps.Caption = "...";
			this.ultraToolbarsManager1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            new Infragistics.Win.UltraWinToolbars.LabelTool(toolPeriodText), new Infragistics.Win.UltraWinToolbars.ComboBoxTool(toolPeriod), propertiesTool});
			CMToolbar.Tools.AddTool(toolPeriodText);
			CMToolbar.Tools.AddTool(toolPeriod);
			CMToolbar.Tools.AddTool(toolProperties);
			this.ultraToolbarsManager1.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			this.ultraToolbarsManager1.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			this.ultraToolbarsManager1.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			this.ultraToolbarsManager1.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			this.ultraToolbarsManager1.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			this.ultraToolbarsManager1.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			this.ultraToolbarsManager1.ToolTipDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolTipDisplayStyle.BalloonTip;
			// 
			// _CorrelationMatrixControl_Toolbars_Dock_Area_Right
			// 
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(752, 17);
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Right.Name = "_CorrelationMatrixControl_Toolbars_Dock_Area_Right";
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 427);
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// _CorrelationMatrixControl_Toolbars_Dock_Area_Top
			// 
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Top.Name = "_CorrelationMatrixControl_Toolbars_Dock_Area_Top";
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(752, 17);
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// _CorrelationMatrixControl_Toolbars_Dock_Area_Bottom
			// 
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 444);
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Bottom.Name = "_CorrelationMatrixControl_Toolbars_Dock_Area_Bottom";
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(752, 0);
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// CorrelationMatrixControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._CorrelationMatrixControl_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._CorrelationMatrixControl_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._CorrelationMatrixControl_Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this._CorrelationMatrixControl_Toolbars_Dock_Area_Top);
			this.Name = "CorrelationMatrixControl";
			this.Size = new System.Drawing.Size(752, 444);
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
			this.ResumeLayout(false);

		}



	}
}
