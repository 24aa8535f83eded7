/*
 * Wraps the all-fields control as an instrument window. It keeps the loaded AllFieldsElement,
 * copies its content and config appearances into the table and sorter, and mirrors the current
 * instrument into the table and the element's key. Mouse, drag, key and double-click handlers turn
 * the current cell or instrument into field lists on a data object for drag and drop, the context
 * menu, or the quote and details views. Live table state is written back into the element only
 * after ControlDisplayed has run. When MainUi.Instance is null or the properties are not an
 * AllFieldsElement, nothing beyond name and size is set up and contentControl stays null.
 */
using Infragistics.Win.UltraWinToolbars;
using Raldator.Gdi;
using MarketManager.Core;
using MarketManager.Ui;
using MarketManager.Ui.AllFields.Look;
using MarketManager.Ui.AllFields.Serialize;
using MarketManager.Data;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Tools;
using MarketManager.Ui.Look;
using MarketManager.Ui.Reporting;
using MarketManager.Data.Fields;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MarketManager.Ui.AllFields
{
    public class AllFieldsWindow : InstrumentControl, ISerializableControl, ICompositeInstrumentControl, IControlType, IToolEventHandler, IFillDataObjectControl,
    IBookmarkControl, IReportControl, IDisplayedNotificationControl, IToolFieldDataCopy, IEventControl, IDataContextOwner, INotifyDisplay
    {
        // fields ----------------------------------------------------------------
        private AllFieldsControl contentControl;
        private ControlEventHelper controlEventHelper;
        private ThemeManagerHelper themeManagerHelper;
        private AllFieldsElement serializeElement;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Point.Empty means no press is pending; it is set on mouse down and cleared on mouse up
        /// or once a drag has started.
        /// </summary>
        private Point m_mouseDown = Point.Empty; // Startpunkt beim Drag & Drop merken
        /// <summary>
        /// Makes Dispose run its body only once; it is set only after base.Dispose returns.
        /// </summary>
        private bool disposed = false;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private string compositeInstrument = "";
        /// <summary>
        /// While this is false, assignments to CompositeInstrument are silently ignored.
        /// </summary>
        private bool compositeInstrumentEnabled = true;
        /// <summary>
        /// Set by ControlDisplayed; until then SerializableProperties returns the element as loaded
        /// instead of reading the table.
        /// </summary>
        private bool m_controlDisplayed = false;


        // constructors ----------------------------------------------------------
        public AllFieldsWindow(ISerializableProperties properties)
            : base()
        {
            InitializeComponent();

            if (MainUi.Instance != null) //throws exception if AllFieldsWindow is start page
            {
                if (properties is AllFieldsElement)
                {
                    // The element is kept and changed in place: appearances are read from it, and
                    // OnInstrumentChanged and SerializableProperties write back into it.
                    serializeElement = properties as AllFieldsElement;
                    this.themeManagerHelper = new ThemeManagerHelper(ApplyAppearanceChanges, serializeElement);

                    // register with default data context
                    this.DataContext = MainUi.Instance.DataCore.DataContextManager.GetContext(this);

                    // The data context must be obtained before this line, since the content
                    // control is built with it.
                    contentControl = new AllFieldsControl(serializeElement, this.DataContext);
                    contentControl.Dock = DockStyle.Fill;
                    this.Controls.Add(contentControl);
                    contentControl.AllowDrop = true;
                    // The same two assignments are repeated by ApplyAppearanceChanges when the
                    // theme helper calls back.
                    contentControl.fieldTable.ContentAppearance = serializeElement.Appearances.Content;
                    contentControl.sorterControl.ConfigAppearance = serializeElement.Appearances.Config;

                    this.controlEventHelper = new ControlEventHelper(this);

                    // The window's instrument starts from the element's key; OnInstrumentChanged
                    // copies later changes back into that key.
                    this.Instrument = serializeElement.Key;
                }
            }
        }

        public AllFieldsWindow() : this(new AllFieldsElement())
        {
        }

        /// <summary>
        /// Re-reads both appearances from serializeElement rather than from the helper, and does
        /// nothing before the content control has been built.
        /// </summary>
        internal void ApplyAppearanceChanges(ThemeManagerHelper helper)
        {
            if (contentControl != null)
            {
                contentControl.fieldTable.ContentAppearance = serializeElement.Appearances.Content;
                contentControl.sorterControl.ConfigAppearance = serializeElement.Appearances.Config;
            }
        }


        protected override void Dispose(bool disposing)
        {
            // The helpers and content control are disposed whether or not disposing is true; only
            // components depends on it. OnBeforeDispose and OnAfterDispose bracket the whole
            // teardown.
            if (!disposed)
            {
                OnBeforeDispose();

                if (this.controlEventHelper != null)
                {
                    this.controlEventHelper.Dispose();
                    this.controlEventHelper = null;
                }
                if (this.themeManagerHelper != null)
                {
                    this.themeManagerHelper.Dispose();
                    this.themeManagerHelper = null;
                }
                if (this.contentControl != null)
                {
                    this.contentControl.Dispose();
                    this.contentControl = null;
                }

                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }

                base.Dispose(disposing);

                disposed = true;

                OnAfterDispose();
            }
        }


        private void InitializeComponent()
        {
            // this
            this.Name = "AllFieldsWindow";
            this.Size = new System.Drawing.Size(512, 448);
        }
        #region interface ICompositeInstrumentControl
        /// <summary>
        /// The getter returns the last accepted value, which can differ from Instrument once the
        /// instrument is changed another way, for example by a drop.
        /// </summary>
        public string CompositeInstrument
        {
            get { return this.compositeInstrument; }
            set
            {
                if (this.compositeInstrumentEnabled == true)
                {
                    this.compositeInstrument = value;
                    base.Instrument = value;
                }
            }
        }

        public bool CompositeInstrumentEnabled
        {
            get { return compositeInstrumentEnabled; }
            set { this.compositeInstrumentEnabled = value; }
        }
        #endregion
        #region interface IControl
        public ControlType ControlType
        {
            get { return ControlType.AllFields; }
        }
        #endregion
        #region interface IToolEventHandler
        public void HandleAfterToolCloseup(ToolDropdownEventArgs e)
        {
            // Closing the menu re-enables PRINT, undoing the disable that HandleBeforeToolDropdown
            // applies when no instrument is set.
            if (e.Tool.Key == "PM_ALL_FIELDS")
            {
                if (e.Tool is PopupMenuTool)
                {
                    if ((e.Tool as PopupMenuTool).Tools.Exists("PRINT"))
                    {
                        (e.Tool as PopupMenuTool).Tools["PRINT"].SharedProps.Enabled = true;
                    }
                }
            }
        }

        public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
        {
            if (e.Tool.Key == "PM_ALL_FIELDS")
            {
                if (e.Tool is PopupMenuTool)
                {
                    if ((e.Tool as PopupMenuTool).Tools.Exists("PRINT"))
                    {
                        // An empty instrument disables PRINT, matching GetReportObjects, which
                        // returns null in that case.
                        if (this.Instrument.Equals(""))
                            (e.Tool as PopupMenuTool).Tools["PRINT"].SharedProps.Enabled = false;
                        else
                            (e.Tool as PopupMenuTool).Tools["PRINT"].SharedProps.Enabled = true;
                    }
                }
            }
        }

        public void HandleToolClick(ToolbarsHelper.ToolClickEventArgs e)
        {
            // The instrument is put on the data object for every tool click, before the key is
            // checked; only PRINT marks the event handled, and only when a main UI is present.
            FieldLists list = new FieldLists();
            list.Add(this.Instrument);
            e.DataObject.SetFieldLists(list);

            if (e.Tool.Key.Equals("PRINT"))
            {
                if (MainUi.Instance != null)
                {
                    MainUi.Instance.PrintControl(this);
                    e.Handled = true;
                }
            }
        }

        public void HandleToolValueChanged(ToolEventArgs e)
        {
        }
        #endregion
        #region interface ISerializableControl
        ISerializableProperties ISerializableControl.SerializableProperties
        {
            get { return this.SerializableProperties; }
        }

        public AllFieldsElement SerializableProperties
        {
            get
            {
                // Before the window is displayed the table's state is not read, so the stored
                // control properties stay unchanged.
                if (m_controlDisplayed == true)
                {
                    // The table receives the current properties, and its result replaces them.
                    serializeElement.ControlProperties = this.contentControl.fieldTable.GetControlProperties(serializeElement.ControlProperties);
                    if (MainUi.Instance != null)
                    {
                        serializeElement.ControlProperties.ContainerProperties = MainUi.Instance.GetContainerProperties(this);
                    }
                }

                return serializeElement;
            }
        }
        #endregion

        protected override void OnInstrumentChanged()
        {
            base.OnInstrumentChanged ();

            if (contentControl != null)
            {
                serializeElement.Key = this.Instrument;
                contentControl.fieldTable.Instrument = this.Instrument;
            }
        }
        #region interface IFillDataObjectControl
        public void FillDataObject(DataObject dataObject)
        {
            // The table fills the object first; the fallbacks below run only when no cells are
            // selected. With no selection and a current cell holding a Field, that field becomes
            // the list. With no such cell, the instrument is used if it is non-empty. Otherwise
            // only the table's data remains.
            contentControl.fieldTable.table.FillDataObject(dataObject);

            ValueCell currentCell = contentControl.fieldTable.table.CurrentCell;
            if (contentControl.fieldTable.table.SelectedCells.Count == 0)
            {
                if ((currentCell != null) && (currentCell.Value is Field))
                {
                    dataObject.SetFieldLists (new FieldLists (((Field)contentControl.fieldTable.table.CurrentCell.Value)));
                }
                else
                {
                    string instrument = this.Instrument;
                    if (!String.IsNullOrEmpty(instrument))
                        dataObject.SetFieldLists(new FieldLists(instrument));
                }
            }
        }
        #endregion
        #region interface IReportControl
        public IReportObject[] GetReportObjects()
        {
            // Returning null for an empty instrument gives the report nothing to print for an
            // unset window.
            if (this.Instrument.Equals(""))
                return null;

            List<IReportObject> reportObjects = new List<IReportObject>();

            reportObjects.Add(CreateReportHeader());
            // Only the first table returned by the layout report is used, and it is placed after
            // the header.
            reportObjects.Add(contentControl.fieldTable.table.CreateLayoutReportTable(2, false, false)[0]);

            return reportObjects.ToArray();
        }

        private ReportTable CreateReportHeader()
        {
            string text = AppUtils.Translations["Allfields.ReportShortTitle"];
            if (!String.IsNullOrEmpty(this.Instrument))
            {
                text = AppUtils.Translations["Allfields.ReportLongTitle"];
                // With an instrument set, the long title is followed by a space and the window
                // Title.
                text = text + " " + this.Title;
            }

            return ReportTable.CreateHeader(text, 500, ReportControlInsertType.ToBottom, false);
        }
        #endregion
        #region interface IFieldDataCopy

        public Field GetFieldData()
        {
            ValueCell currentCell = contentControl.fieldTable.table.CurrentCell;
            if (currentCell != null && currentCell.Value != null && currentCell.Value is Field)
                return (Field)currentCell.Value;

            return null;
        }
        #endregion
        #region interface IEventControl
        public void HandleDragDrop(object sender, DragEventArgs e)
        {
            // Only the first instrument of a dropped field list is taken; an empty list leaves the
            // instrument unchanged.
            if (e.Data.GetDataPresent(typeof(FieldLists)))
            {
                FieldLists lists = (FieldLists)e.Data.GetData(typeof(FieldLists));
                if (lists.Instruments.Length > 0)
                {
                    this.Instrument = lists.Instruments[0];
                }
            }
        }

        public void HandleDragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(FieldLists)))
            {
                // Only field-list data is accepted, as a copy, and the window also takes focus.
                e.Effect = DragDropEffects.Copy;
                this.Focus();
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        public void HandleMouseDown(object sender, MouseEventArgs e)
        {
            m_mouseDown = e.Location;
        }

        public void HandleMouseMove(object sender, MouseEventArgs e)
        {
            // A drag begins only after the pointer moves more than 3 pixels on either axis from
            // the press point. Pressing at (10,10) and moving to (14,10) starts one, while moving
            // to (13,13) does not.
            if ((m_mouseDown != Point.Empty)
                    && (Math.Abs(e.X - m_mouseDown.X) > 3 || Math.Abs(e.Y - m_mouseDown.Y) > 3))
            {
                DataObject dataObject = new DataObject();

                // convert control to drag and drop product
                this.FillDataObject (dataObject);
                this.DoDragDrop(dataObject, DragDropEffects.Copy);
                // DoDragDrop blocks until the drop finishes; clearing the press point then stops
                // the next move from starting a second drag.
                m_mouseDown = Point.Empty;
            }
        }

        public void HandleMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A right-button release opens the context menu. Any release clears the pending
                // press, so moves without a button held do not start a drag.
                MainUi.Instance.ShowPopupMenu("PM_ALL_FIELDS", this);
            }
            m_mouseDown = Point.Empty;
        }

        public void HandleDoubleClick(object sender, System.EventArgs e)
        {
            // Double-clicks on the sorter strip are ignored.
            if (!(sender is Sorter))
            {
                DataObject dataObject = new DataObject();

                FillDataObject(dataObject);
                // Opens a view only when the data object carries an instrument. Holding Ctrl opens
                // details; otherwise a quote view opens.
                if (dataObject.GetFieldLists().Instruments.Length > 0)
                {
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                    {
                        MainUi.Instance.ShowControl(MarketManager.Ui.ControlType.Details, dataObject);
                    }
                    else
                    {
                        MainUi.Instance.ShowControl(MarketManager.Ui.ControlType.Quote, dataObject);
                    }
                }
            }
        }

        public void HandleOpenContextMenu(object sender)
        {
            MainUi.Instance.ShowPopupMenu("PM_ALL_FIELDS", this);
        }

        public void HandleKeyUp(object sender, KeyEventArgs e)
        {
            // Space pushes this window's instrument to the main UI as the composite instrument; an
            // empty instrument is ignored.
            if ((e.KeyCode == Keys.Space) && (!String.IsNullOrEmpty(this.Instrument)))
            {
                MainUi.Instance.SetCompositeInstrument(this.Instrument);
            }
        }
        #endregion
        #region interface IDisplayedNotificationControl

        public void ControlDisplayed()
        {
            // Setting the flag switches SerializableProperties to reading live table state. The
            // saved container properties and horizontal scroll position are then restored from the
            // element.
            m_controlDisplayed = true;
            if (serializeElement != null)
            {
                if (MainUi.Instance != null)
                {
                    MainUi.Instance.SetContainerProperties(this, serializeElement.ControlProperties.ContainerProperties);
                }

                contentControl.fieldTable.SetScrollbarValues(serializeElement.ControlProperties.HorizontalScrollPosition);
            }
        }

        public void DisplayChanged(bool isDisplayed)
        {
            contentControl.fieldTable.table.IsDisplayed = isDisplayed;
        }
        #endregion
    }
}
