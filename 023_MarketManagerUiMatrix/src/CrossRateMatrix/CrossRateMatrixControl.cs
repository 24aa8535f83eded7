/*
 * Hosts a cross-rate matrix grid inside a user control and connects it to persistence, toolbar
 * commands, printing, clipboard export and theming. The constructor takes a properties object,
 * gets a data context keyed by this control, builds the matrix as a fill-docked child and applies
 * the stored decimal places, grid lines and header display mode. After the host calls
 * ControlDisplayed, the matrix receives its stored control properties, and the
 * serializable-properties getter begins reading row and column instruments back from the live
 * matrix. Print and configuration tool clicks are handled here and all other clicks go to the
 * matrix; the settings dialog writes its results into both the properties object and the matrix.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Ui;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinSchedule;


using System.Data.SqlClient;

using MarketManager.Data;

using MarketManager.Ui.Tools;
using Raldator.Gdi;
using MarketManager.Core;
using Infragistics.Win;
using MarketManager.Ui.Matrix.CrossRateMatrix.Look;
using System.Collections.Generic;
using MarketManager.Ui.Matrix.DynamicDialogs;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Matrix.CrossRateMatrix;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CrossRateMatrix
{
    public class CrossRateMatrixControl : UserControl, ISerializableControl, IBookmarkControl, IControlType, IOpenSizeControl, IDisplayedNotificationControl, IReportControl, IFillDataObjectControl, IToolEventHandler, IDataContextOwner, INotifyDisplay
    {
        #region Member
        /// <summary>
        /// Persisted settings, also handed to the theme helper; both the settings dialog and the
        /// explicit interface getter write into it.
        /// </summary>
        private CrossRateMatrixProperties serializableProperties;
        /// <summary>
        /// Stays false until ControlDisplayed runs; while false, the interface getter returns the
        /// stored header lists as they are.
        /// </summary>
        private bool m_controlDisplayed = false; 
        private CrossRateMatrix matrix;
        private MarketManager.Ui.Look.ThemeManagerHelper themeManagerHelper;
        private MarketManager.Data.DataContext dataContext = null;
        #endregion //Member

        #region Constructor, Finalize, dispose
        private System.ComponentModel.IContainer components = null;
        public CrossRateMatrixControl()
            : this(new CrossRateMatrixProperties())
        {
        }
        public CrossRateMatrixControl(ISerializableProperties serializableProperties)
        {
            // The argument must be a CrossRateMatrixProperties: for any other type the cast gives
            // null, and reading DecimalPlaces further down throws.
            this.serializableProperties = serializableProperties as CrossRateMatrixProperties;
            InitializeComponent();

            // The context is fetched before the matrix exists because InitFieldConsumer needs it.
            this.dataContext = MainUi.Instance.DataCore.DataContextManager.GetContext(this);

            matrix = new CrossRateMatrix();
            matrix.InitFieldConsumer(dataContext, false, true);
            // The helper calls ApplyAppearancesChanged with this control's properties whenever
            // appearances change.
            this.themeManagerHelper = new MarketManager.Ui.Look.ThemeManagerHelper(new MarketManager.Ui.Look.ThemeManagerHelper.ApplyAppearanceChangesDelegate(ApplyAppearancesChanged), this.serializableProperties);

            // The matrix is docked and added to Controls before its grid and input box are
            // initialised; table painting is resumed and the matrix refreshed only once both are
            // set up.
            matrix.Dock = DockStyle.Fill;
            this.Controls.Add(matrix);
            matrix.InitMatrix();
            matrix.InitInputBox();
            matrix.Table.ResumePaint();
            matrix.Refresh();


            // Stored display settings are applied after initialisation so they land on the built
            // table; ShowSettingsDialog reapplies the same settings after a change.
            matrix.DecimalPlaces = this.serializableProperties.DecimalPlaces;
            // GridVisible maps to either all border lines or none.
            matrix.Table.BorderType = this.serializableProperties.GridVisible ? BorderType.AllLines : BorderType.None;
            (matrix.Table.HeaderColumns[0].CellViewer as CellViewers.ImageOrTextCellViewer).Mode = this.serializableProperties.HeaderCellViewerMode;
            (matrix.Table.HeaderRows[0].CellViewer as CellViewers.ImageOrTextCellViewer).Mode = this.serializableProperties.HeaderCellViewerMode;
        }
        #endregion Constructor, Finalize, dispose

        #region public Properties

        ISerializableProperties ISerializableControl.SerializableProperties
        {
            get
            {
                #region if (m_controlDisplayed)
                // Before display the matrix has not yet been given PostInitialize, so the
                // previously stored headers and control properties are returned unchanged.
                if (m_controlDisplayed)
                {
                    //clearing header columns
                    this.serializableProperties.RowHeader.Clear();
                    this.serializableProperties.ColumnHeader.Clear();
                    //renewing header
                    this.serializableProperties.RowHeader = matrix.GetRowInstruments();
                    this.serializableProperties.ColumnHeader = matrix.GetColumnInstruments();

                    // The stored ControlProperties go into the matrix, and its result replaces
                    // them.
                    this.serializableProperties.ControlProperties = matrix.GetControlProperties(serializableProperties.ControlProperties);
                }
                #endregion
                return serializableProperties;
            }
        }
        /// <summary>
        /// Typed access returns the stored object directly, without the header refresh that the
        /// interface getter performs.
        /// </summary>
        public CrossRateMatrixProperties SerializableProperties
        {
            get { return serializableProperties; }
        }
        public ControlType ControlType
        {
            get
            {
                return ControlType.CrossRateMatrix;
            }
        }
        #endregion //public Properties

        #region public Functions

        #region Theme
        /// <summary>
        /// The null check covers calls made after Dispose has released the matrix.
        /// </summary>
        void ApplyAppearancesChanged(MarketManager.Ui.Look.ThemeManagerHelper helper)
        {
            if (matrix != null)
                matrix.Appearance = (MarketManager.Ui.Look.IAppearance)serializableProperties.Appearances.Content;
        }
        #endregion Theme

        #region IReportControl Member
        /// <summary>
        /// A report holds a translated title header 600 units tall, inserted to the bottom and
        /// fitted to page, followed by the first report object from the matrix; any further objects
        /// from the matrix are not included.
        /// </summary>
        public IReportObject[] GetReportObjects()
        {
            List<IReportObject> result = new List<IReportObject>();

            result.Add(ReportTable.CreateHeader(Translator.Translation(ControlType.CrossRateMatrix.ToString(), "ControlType."), 600, ReportControlInsertType.ToBottomFitToPage, false));
            result.Add(matrix.GetReportObjects()[0]);
            return result.ToArray();
        }
        #endregion IReportControl Member

        #region IOpenSizeControl Member
        public System.Drawing.Rectangle OpenBounds
        {
            // The getter reports a fixed 390 by 125 rectangle at the origin regardless of the
            // current Bounds; the setter moves and sizes the control.
            get { return new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), new System.Drawing.Size(390, 125)); }
            set { this.Bounds = value; }
        }
        #endregion IOpenSizeControl Member
        /// <summary>
        /// The host calls this once the control is shown. It sets the flag first, so later saves
        /// read from the matrix, then gives the matrix its stored control properties if the main UI
        /// exists.
        /// </summary>
        public void ControlDisplayed()
        {
            m_controlDisplayed = true;

            if (MainUi.Instance != null && serializableProperties != null)
            {
                this.matrix.PostInitialize(this.serializableProperties.ControlProperties);
            }
        }
        /// <summary>
        /// BeforeDispose fires while the matrix still exists. The matrix is released on both the
        /// disposing and finalizer paths, the components and the theme helper only when disposing,
        /// and AfterDispose fires last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            OnBeforeDispose();
            if (matrix != null)
            {
                matrix.Dispose();
                matrix = null;
            }
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                Raldator.Util.DisposeHelper.Dispose(ref themeManagerHelper);
            }
            base.Dispose(disposing);
            OnAfterDispose();
        }
        /// <summary>
        /// The table fills the data object itself when no selection is reported or the selection
        /// has fields. When a selection exists but has zero fields, the field lists of all value
        /// cells are set instead, so an empty selection exports the whole matrix.
        /// </summary>
        public void FillDataObject(DataObject dataObject)
        {
            FieldLists selectedFieldLists = this.matrix.GetSelectedFields();

            if (selectedFieldLists == null || selectedFieldLists.AllFields.Length != 0)
                this.matrix.Table.FillDataObject(dataObject);
            else
            {
                FieldLists matrixFieldLists = this.matrix.Table.GetFieldsFromCells<MatrixCell>(this.matrix.Table.GetAllValueCells(true), false);

                if (matrixFieldLists != null)
                {
                    dataObject.SetFieldLists(matrixFieldLists);
                }
            }

        }
        #endregion //public Functions
        #region Match
        /// <summary>
        /// No action on closeup; the member exists to satisfy IToolEventHandler.
        /// </summary>
        public void HandleAfterToolCloseup(Infragistics.Win.UltraWinToolbars.ToolDropdownEventArgs e)
        {
        }

        public void HandleBeforeToolDropdown(Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs e)
        {
            this.matrix.HandleBeforeToolDropdown(e);
        }

        /// <summary>
        /// PRINT prints this control through the main UI and marks the event handled. CONFIGURATION
        /// opens the settings dialog and leaves Handled unchanged, and every other key is forwarded
        /// to the matrix.
        /// </summary>
        public void HandleToolClick(ToolbarsHelper.ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "PRINT":
                    MainUi.Instance.PrintControl(this);
                    e.Handled = true;
                    break;
                case "CONFIGURATION":
                    ShowSettingsDialog();
                    break;
                default:
                    this.matrix.HandleToolClick(e);
                    break;
            }
        }

        public void HandleToolValueChanged(Infragistics.Win.UltraWinToolbars.ToolEventArgs e)
        {
        }
        /// <summary>
        /// Offers four settings seeded from the current properties, with decimal places limited to
        /// 0 through 10. On OK, table painting is suspended while each returned element is written
        /// back, and resumed afterwards; on cancel nothing changes.
        /// </summary>
        private void ShowSettingsDialog()
        {
            DynamicDialogControl dlg = new DynamicDialogControl(new DynamicElement[]{
                                    //GridVisible
                                    new DynamicBoolElement("GridVisible", MarketManager.Core.AppUtils.Translations["GRID_VISIBLE"], serializableProperties.GridVisible)
                                        //DecimalPlaces
                                    ,new DynamicIntegerElement("DecimalPlaces", (int)serializableProperties.DecimalPlaces, 0, 10)
                                        //FlagsVisible
	                                ,new DynamicBoolElement("FlagsVisible", MarketManager.Core.AppUtils.Translations["FlagsVisible"], serializableProperties.FlagsVisible)
                                        //HeaderTextVisible
                                    ,new DynamicBoolElement("HeaderTextVisible", MarketManager.Core.AppUtils.Translations["HeaderTextVisible"], serializableProperties.HeaderTextVisible)
                              });
            if (ThemeDialog.ShowConfigControl<DynamicDialogControl>(dlg, MarketManager.Core.AppUtils.Translations["UNIVERSAL.Konfiguration"]) == DialogResult.OK)
            {
                matrix.Table.SuspendPaint();
                foreach (DynamicElement dynElement in dlg.GetElements(true))
                {
                    switch (dynElement.Id)
                    {
                        // These two values are only stored in the properties; the header viewers
                        // pick up the new mode after the loop.
                        case "FlagsVisible":
                            serializableProperties.FlagsVisible = (dynElement as DynamicBoolElement).Value;
                            break;
                        case "HeaderTextVisible":
                            serializableProperties.HeaderTextVisible = (dynElement as DynamicBoolElement).Value;
                            break;
                        case "GridVisible":
                            serializableProperties.GridVisible = (dynElement as DynamicBoolElement).Value;
                            // Grid and decimal changes go straight to the matrix as well as to the
                            // stored properties.
                            this.matrix.Table.BorderType = serializableProperties.GridVisible ? BorderType.AllLines : BorderType.None;
                            break;
                        case "DecimalPlaces":

                            serializableProperties.DecimalPlaces = (dynElement as DynamicIntegerElement).Value;
                            matrix.DecimalPlaces = serializableProperties.DecimalPlaces;
                            break;
                    }
                }
                (matrix.Table.HeaderColumns[0].CellViewer as CellViewers.ImageOrTextCellViewer).Mode = this.serializableProperties.HeaderCellViewerMode;
                (matrix.Table.HeaderRows[0].CellViewer as CellViewers.ImageOrTextCellViewer).Mode = this.serializableProperties.HeaderCellViewerMode;
                matrix.Table.ResumePaint();
            }
            // The dialog is disposed on both the OK and the cancel path.
            dlg.Dispose();
            dlg = null;
        }
        #endregion
        #region Events
        #region BeforeDispose, AfterDispose();
        public event EventHandler BeforeDispose;
        /// <summary>
        /// Raised at the start of Dispose, while the matrix is still alive.
        /// </summary>
        private void OnBeforeDispose()
        {
            if (BeforeDispose != null)
                BeforeDispose(this, EventArgs.Empty);
        }
        public event EventHandler AfterDispose;
        /// <summary>
        /// Raised at the end of Dispose, after base disposal.
        /// </summary>
        private void OnAfterDispose()
        {
            if (AfterDispose != null)
                AfterDispose(this, EventArgs.Empty);
        }
        #endregion BeforeDispose, AfterDispose();
        #endregion Events

        #region IDataContextOwner Member

        public MarketManager.Data.DataContext DataContext
        {
            get { return this.dataContext; }
        }

        /// <summary>
        /// Both interface IsDisposed members report Control.IsDisposed.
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
        #region INotifyDisplay Member

        /// <summary>
        /// Forwards visibility to the matrix only; the flag set by ControlDisplayed is not changed
        /// here.
        /// </summary>
        public void DisplayChanged(bool isDisplayed)
        {
            this.matrix.IsDisplayed = isDisplayed;
        }

        #endregion
        #region Component Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion Component Designer generierter Code
    }
}
