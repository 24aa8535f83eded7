/*
 * Shows, for one chosen instrument, the related instruments returned by an asynchronous arbitrage
 * web request as quote rows. Setting Instrument, directly or by dropping a Field or FieldLists,
 * sets a provisional window title and raises InstrumentChanged. It then clears rows and fields,
 * starts the request and registers the title field. A successful response stores the returned
 * instruments, may drop the sort column, and raises ArbitrageInstrumentsReceived, which the panel
 * handles itself by rebuilding its rows. Status moves from SetInstrument to InstrumentsRequested,
 * then to InstrumentsReceived or InstrumentsFailedCallback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Fields;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Navigator;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Quotelist.Serialize;
using MarketManager.Ui.Style;
using MarketManager.Core.Util.Status;
using Xceed.Grid;
using Xceed.Grid.Collections;

namespace MarketManager.Ui.Quotelist
{
    public class ArbitragePanel : QuotePanel, IControlType, IInstrumentControl
    {
        /// <summary>
        /// Raised with the instrument codes of a successful arbitrage response; the constructor
        /// subscribes the panel's own handler so that the rows are rebuilt from them.
        /// </summary>
        public delegate void ArbitrageInstrumentsReceivedHandler(string[] instruments);
        public event ArbitrageInstrumentsReceivedHandler ArbitrageInstrumentsReceived;

        /// <summary>
        /// Field requested for the current instrument in the Instrument setter; its value replaces
        /// the provisional window title in OnFieldChanged.
        /// </summary>
        private const string titleFieldId = "49";
        private const string wknField = "76";
        private const string isinField = "57";
        private const string headingName = "Arbitrage Liste";
        private const string reutersArbitrageRequestId = "reutersArbitrage";
        
        private string instrument;

        /// <summary>
        /// Reset on every instrument change so that the title is taken from the title field only
        /// once per instrument.
        /// </summary>
        private bool windowTitleUpdated = false;

        private string title = string.Empty;
        public event System.EventHandler InstrumentChanged;

        private bool isDisposing = false;

        /// <summary>
        /// Instruments of the last arbitrage response; GridDragEnter refuses rows whose instrument
        /// is in it, and LoadArbitragList empties it when a new request starts.
        /// </summary>
        private List<string> arbitrageInstruments = new List<string>();

        public ArbitragePanel()
        {
            this.CanMoveRows = false;
            this.canManualAddRows = false;
            this.CanManualDeleteRows = false;
            this.CanMoveRows = false;
            this.PreventDBSymbolCellEditing = true;
            this.UseShortCut = true;
            this.CanManualAddColumns = true;
            this.GridControl.CanHighlight = false;
            this.CanTextRowBeEnabled = true;
            this.CanSplitterRowBeEnabled = false;

            //Events registrieren
            this.ArbitrageInstrumentsReceived += new ArbitrageInstrumentsReceivedHandler(ProcesArbitrageInstrumentsReceived);
        }

        /// <summary>
        /// The grid is sorted again after the base has applied each recap.
        /// </summary>
        protected override void OnRecapReceived()
        {
            base.OnRecapReceived();
            SortGrid();
        }

        protected override void Dispose(bool disposing)
        {
            // The flag blocks re-entry while base.Dispose runs, and IsDisposed turns a repeated
            // call into a no-op. Removing the handler first means a response arriving after
            // disposal finds no subscriber and is dropped in GetArbitrageListSucceded.
            if (!this.IsDisposed && !isDisposing)
            {
                //Events deregistrieren
                this.ArbitrageInstrumentsReceived -= new ArbitrageInstrumentsReceivedHandler(ProcesArbitrageInstrumentsReceived);

                isDisposing = true;
                AppUtils.Logger.Info("ArbitragePanel: " + "Dispose.");
                base.Dispose(disposing);
                isDisposing = false;
            }
        }

        /// <summary>
        /// Replaces the whole row set: existing rows and the initial row list are removed before
        /// the received instruments are added through AddFromFieldList.
        /// </summary>
        protected virtual void ProcesArbitrageInstrumentsReceived(string[] instruments)
        {
            FieldLists fieldLists = new FieldLists();
            foreach (string currentInstrument in instruments)
            {
                fieldLists.Add(currentInstrument);
            }

            this.DeleteAllRows();
            this.DeleteInitialRowList();
            this.Status = ArbitragePanelStatus.InstrumentsReceived;
            this.AddFromFieldList(fieldLists);
        }

        public void LoadDefaultStyle()
        {
        }

        public override QuoteListColumn AddColumn(string fieldID, int index)
        {
            QuoteListColumn column = AddColumnIntern(fieldID, index);
            return column;
        }

        protected override void GridDragEnter(DragEventArgs e)
        {
            // A single dragged row whose instrument belongs to the current arbitrage result is
            // enough to refuse the whole drag, so rows showing instruments of this result, such as
            // the panel's own rows, cannot be dropped here.
            bool isSourceArbitrageInstrument = false;
            if (e.Data.GetDataPresent(typeof(List<Row>)))
            {
                List<Row> draggedRows = e.Data.GetData(typeof(List<Row>)) as List<Row>;
                if (draggedRows != null)
                {
                    foreach (Row row in draggedRows)
                    {
                        QuotelistValueRow valueRow = row as QuotelistValueRow;
                        if (valueRow != null)
                        {
                            if (arbitrageInstruments != null && arbitrageInstruments.Contains(valueRow.Instrument))
                            {
                                isSourceArbitrageInstrument = true;
                                break;
                            }
                        }
                    }
                }
            }

            if (isSourceArbitrageInstrument)
            {
                e.Effect = DragDropEffects.None;
            }
            else
            {
                // Otherwise only field, field list, layout and metadata payloads are accepted, as
                // copies; anything else is refused.
                if (e.Data.GetDataPresent(typeof(Field)) ||
                e.Data.GetDataPresent(typeof(FieldLists)) ||
                e.Data.GetDataPresent(typeof(LayoutElement)) ||
                e.Data.GetDataPresent(typeof(FieldMetaData)))
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }

        protected override void GridDragDrop(DragEventArgs e)
        {

            // A field metadata list dropped where there is no destination row is left to the base
            // class, the same as a single FieldMetaData.
            bool isLayoutOnEmpty = (e.Data as DataObject).ContainsFieldMetaDataList() && GetDestinationRow(e) == null;
            if (e.Data.GetDataPresent(typeof(LayoutElement)))
            {
                LayoutElement layoutElement = e.Data.GetData(typeof(LayoutElement)) as LayoutElement;
            }
            else if (e.Data.GetDataPresent(typeof(FieldMetaData)) || isLayoutOnEmpty)
            {
                base.GridDragDrop(e);
            }
            else if (e.Data.GetDataPresent(typeof(FieldLists)))
            {
                // A dropped list switches the panel to its first instrument only, which reloads
                // the arbitrage list through the setter; an empty list changes nothing.
                FieldLists fieldLists = (FieldLists)e.Data.GetData(typeof(FieldLists));

                if (fieldLists.Instruments.Length > 0)
                {
                    this.Instrument = fieldLists.Instruments[0];
                }
            }
            else if (e.Data.GetDataPresent(typeof(Field)))
            {
                Field field = (Field)e.Data.GetData(typeof(Field));
                // A single dropped field switches to its instrument; a null or empty instrument is
                // ignored by the setter.
                this.Instrument = field.Instrument;
            }
        }

        /// <summary>
        /// Liefert alle markierten Zeilen im Grid als Objekt für den Drag &amp; Drop-Vorgang
        /// </summary>
        protected override void GetSelectedData(out object[,] objects, out FieldLists fieldLists)
        {
            // With no selected rows the payload is the panel's instrument alone, or an empty field
            // list if none is set, and objects stays an empty 1x1 array.
            objects = new object[1, 1];
            fieldLists = new FieldLists();
            if (this.SelectedRows.Count > 0)
            {
                base.GetSelectedData(out objects, out fieldLists);
            }
            else
            {
                 if (! string.IsNullOrEmpty(this.Instrument))
                 {
                    fieldLists.Add(this.Instrument);
                 }
            }
        }

        public void CreateColumns(ArbitrageTableElement serializeElement)
        {
            // Columns are created only for an empty grid, so a repeated call keeps the existing
            // layout. A null or empty saved column list falls back to the columns of the heading
            // named by headingName.
            if (GridControl.Columns.Count == 0)
            {
                if (serializeElement.ColumnList == null || serializeElement.ColumnList.Count == 0)
                {
                    this.CreateColumnsFromHeading(headingName, false, true);
                }
                else
                {
                    this.CreateColumnsFromList(serializeElement.ColumnList);
                }
            }
        }

        public void LoadArbitragList(string instrument)
        {
            // Rows and fields are cleared even for a null or empty instrument; then no request is
            // sent and the panel stays empty.
            DeleteAllRows();

            this.Fields.Clear();
            if (instrument != null && instrument.Length > 0)
            {
                XmlInterfaceRequest<object> request = new XmlInterfaceRequest<object>(GetArbitrageListSucceded, GetArbitrageListFailedCallback, new object());
                // The exchange order comes from the comma-separated ARBITAGE_LIST_EXCHANGES_SORT
                // setting and travels with the request, whose key is "arbitrage." plus the
                // instrument, for example "arbitrage.ABC".
                ControlListSettings exchangesSort = new ControlListSettings("ARBITAGE_LIST_EXCHANGES_SORT", string.Empty, ',');
                request.Add(new ArbitrageParameters("arbitrage." + instrument, instrument, exchangesSort.ValueList));

                // Emptied before the request goes out, so GridDragEnter no longer refuses rows of
                // the previous result while the answer is pending.
                this.arbitrageInstruments = new List<string>();
                // The request runs asynchronously; its outcome arrives through
                // GetArbitrageListSucceded or GetArbitrageListFailedCallback.
                DataCore.WebRequestServer.BeginRequest(request);
                MarketManager.Core.Util.Status.Status.WriteLine(StatusType.Info, AppUtils.Translations["ARBITRAGE.ARBITRAGE_PANEL_Die Arbitragetabelle für"] + instrument + AppUtils.Translations["ARBITRAGE.ARBITRAGE_PANEL_wird ermittelt"]);
                this.Status = ArbitragePanelStatus.InstrumentsRequested;
            }
        }

        private void GetArbitrageListSucceded(XmlInterfaceRequestBase<object> xmlInterfaceRequest)
        {
            RequestParametersBase parameter;

            // The key is rebuilt from the current Instrument rather than the requested one, so if
            // the instrument changed meanwhile it differs from the key added in LoadArbitragList.
            if (xmlInterfaceRequest.TryGetValue("arbitrage." + this.Instrument, out parameter))
            {
                ArbitrageParameters arbitrageParameters = (ArbitrageParameters)parameter;

                // Dispose removes the panel's own handler, so after disposal this check or the
                // IsDisposed test below drops the response.
                if (this.ArbitrageInstrumentsReceived != null)
                {
                    if (!this.IsDisposed)
                    {
                        this.arbitrageInstruments = new List<string>(arbitrageParameters.Instruments);

                        if (arbitrageParameters.HasUserExchanges)
                        //Wenn eigene Börsen eingestellt sind, ist die Sortierung nach Leverage nicht gewünscht
                        {
                            if (this.GridControl.SortedColumns.Count > 0)
                            {
                                int index = this.GridControl.SortedColumns[0].Index;
                                this.DeleteSortColumn();
                            }
                        }

                        // Raising the event runs ProcesArbitrageInstrumentsReceived, which
                        // replaces the rows with the received instruments.
                        this.ArbitrageInstrumentsReceived(arbitrageParameters.Instruments);
                    }
                }
            }
        }

        private void GetArbitrageListFailedCallback(XmlInterfaceRequestBase<object> xmlInterfaceRequest, Exception ex)
        {
            RequestParametersBase parameter;

            // The same current-instrument key check as on success applies; the rows stay as
            // LoadArbitragList cleared them.
            if (xmlInterfaceRequest.TryGetValue("arbitrage." + this.Instrument, out parameter))
            {
                this.Status = ArbitragePanelStatus.InstrumentsFailedCallback;
                AppUtils.Logger.Info("ArbitragePanel: " + "Arbitrage-Anfrage fehlgeschlagen: " + ex.Message + ".");
            }
        }

        public override ControlType ControlType
        {
            get { return ControlType.ArbitrageList; }
        }

        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Instrument
        {
            get { return instrument; }
            set 
            {
                // Null or empty values are ignored and leave the current instrument, title and
                // list untouched.
                if (!string.IsNullOrEmpty(value))
                {
                    this.instrument = value;
                    this.Status = ArbitragePanelStatus.SetInstrument;
                    this.windowTitleUpdated = false;
                    // Provisional title, for example "(ABC)" for instrument ABC, shown until the
                    // title field delivers a value.
                    title = "(" + value + ")";
                    MainUi.Instance.SetWindowTitle(this, title);

                    if (this.InstrumentChanged != null)
                    {
                        this.InstrumentChanged(this, EventArgs.Empty);
                    }

                    // Loading clears Fields, so the title field is added afterwards to survive
                    // that clear.
                    this.LoadArbitragList(value);

                    this.Fields.Add(this.instrument, titleFieldId);
                }                
            }
        }

        public string Title
        {
            get
            {
                return title;
            }
        }

        protected override void OnFieldChanged(Field field)
        {
            base.OnFieldChanged(field);

            // Only a valid, non-null title value for the current instrument is used, and only once
            // per instrument; values for other instruments or later updates leave the title as it
            // is.
            if (field.MetaData.Id.Equals(titleFieldId) && !windowTitleUpdated &&
               field.HasValidValue && field.Value != null && field.Instrument.Equals(this.Instrument))
            {
                title = InstrumentControl.GetTitle(field);
                MainUi.Instance.SetWindowTitle(this, title);
                windowTitleUpdated = true;
            }
        }
    }
}
