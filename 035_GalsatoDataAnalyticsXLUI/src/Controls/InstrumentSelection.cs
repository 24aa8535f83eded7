/*
 * A WinForms control for searching instruments and collecting them in a list, whose entries it
 * then writes into the active Excel sheet. Each text change restarts a 400 ms one-shot timer, and
 * when it fires RequestInstrument sends the editor text as an asynchronous XML search. Callback
 * fills the three result labels only when the search returns exactly one element; otherwise the
 * labels fall back to "n/a". B_ADD_Click copies the labels into a new row of impl, which backs the
 * grid. ApplyChanges then reads the second cell of each row and writes it to the sheet, either as
 * one block of formulas or one call per instrument.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Galsato.DataAnalyticsXL.Logging;
using static MarketManager.Core.AppUtils;
using MarketManager.Data.Web.XmlInterface;
using Galsato.DataAnalyticsXL.UI.Controls.BasicList;
using Galsato.DataAnalyticsXL.UI.Controls.BasicList.Interfaces;
using Galsato.DataAnalyticsXL.UI.Data;
using Galsato.DataAnalyticsXL.UI.Interfaces;
using Galsato.DataAnalyticsXL.UI.Xls;
using Galsato.DataAnalyticsXL.UI.Convensys;
using Timer = System.Timers.Timer;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;
using Microsoft.CSharp.RuntimeBinder;
using System.Runtime.CompilerServices;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    public class InstrumentSelection : System.Windows.Forms.UserControl, IDaxlTreeControl
    {
        /// <summary>
        /// One-shot debounce timer: it is restarted on every editor change and fires once after the
        /// last change.
        /// </summary>
        private System.Timers.Timer timer;
        /// <summary>
        /// Only INDEX_SYMBOL is read here, in ApplyChanges; it points at the second cell of each
        /// row, which B_ADD_Click fills from the WKN label.
        /// </summary>
        public const int INDEX_ISIN = 0;
        public const int INDEX_SYMBOL = 1;
        public const int INDEX_TICKER = 2;
        public const int INDEX_AKTIE = 3;
        public const int INDEX_DELETE = 4;
        /// <summary>
        /// Placeholder text for an empty result label; B_ADD_Click adds nothing while any label
        /// still shows it.
        /// </summary>
        public const string VALUE_NA = "n/a";
        public const string COL_SYMBOL = "C";
        private System.ComponentModel.IContainer components;
        protected internal System.Windows.Forms.ErrorProvider ErrorProvider;
        private Infragistics.Win.Misc.UltraLabel lbInstrument;
        protected internal Infragistics.Win.Misc.UltraButton B_ADD;
        private Infragistics.Win.Misc.UltraLabel lbName;
        private Infragistics.Win.Misc.UltraLabel ultraLabelName;
        private Infragistics.Win.Misc.UltraLabel lbWkn;
        private Infragistics.Win.Misc.UltraLabel ultraLabelWkn;
        private Infragistics.Win.Misc.UltraLabel ultraLabelIsin;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        internal Infragistics.Win.UltraWinEditors.UltraTextEditor ultraTextEditorIsinWknName;
        private Infragistics.Win.Misc.UltraGroupBox gbInstrumentSelection;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.Misc.UltraGroupBox gbInstrumentList;
        public BasicDataGridListCtrl instrumentListCtrl;
        private Infragistics.Win.Misc.UltraPanel ultraPanel1;

        /// <summary>
        /// Holds the column definitions and row data; the constructor hands it to
        /// instrumentListCtrl, and the grid is redrawn from it through RefreshGrid.
        /// </summary>
        private BasicDataGridListImpl impl = new BasicDataGridListImpl();

        /// <summary>
        /// Both events start with an empty delegate, so raising them works even when nobody has
        /// subscribed.
        /// </summary>
        public event EventHandler DaxlInputChanged = delegate { };
        public event EventHandler InputSizeChanged = delegate { };

        public InstrumentSelection()
        {
            InitializeComponent();

            try
            {
                // The column order must match the cell order built in B_ADD_Click: ISIN, then the
                // Symbol column (filled with the WKN), the name, and the delete image.
                impl.AddColumn(new BasicDataGridColumn(new BasicListHeader("ISIN", "ISIN")));
                impl.AddColumn(new BasicDataGridColumn(new BasicListHeader("SYMBOL", "Symbol")));
                impl.AddColumn(new BasicDataGridColumn(new BasicListHeader("AKTIE", "Name"),
                                                       DataGridViewAutoSizeColumnMode.Fill));
                impl.AddColumn(new BasicDataGridColumn(typeof(Bitmap), DataGridViewAutoSizeColumnMode.DisplayedCellsExceptHeader));
                impl.IndexUniqueKey = 0;
                impl.IndexDeleteColumn = 4;
                impl.OnRowRemoved += OnRowRemoved;
                impl.OnRowAdded += OnRowAdded;

                this.instrumentListCtrl.BasicDataGridListImpl = impl;
                instrumentListCtrl.RefreshGrid();

                // The timer is only created when the column setup above succeeds. Because no
                // SynchronizingObject is set, Elapsed runs on a thread-pool thread, not the UI
                // thread.
                timer = new Timer();
                timer.AutoReset = false;
                timer.Interval = 400;
                timer.Elapsed += timer_Elapsed;
            }
            catch (BasicListConfigurationException exception)
            {
                // A configuration error is shown to the user, and construction then goes on.
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Resource lookup for translated texts; ValidateInput takes its error message from it.
        /// </summary>
        ComponentResourceManager translations = new ComponentResourceManager(typeof(Translations.Translations));

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        public virtual string SettingsSuffix
        {
            get
            {
                return "_InstrumentSelection";
            }
        }

        #region FormulaBuilder Methoden
        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public virtual string GetFormulaText()
        {
            return "";
        }

        #endregion


        #region Callbacks

        /// <summary>
        /// Does nothing while the add-in is shutting down; otherwise it stops the timer and starts
        /// a search for the current editor text.
        /// </summary>
        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (ExcelAddin.Instance.IsInShutdown)
                return;
            timer.Stop();
            RequestInstrument();
        }



        /// <summary>
        /// Redraws the grid after a removal and then tells listeners that the input changed.
        /// </summary>
        public void OnRowRemoved(object sender, EventArgs e)
        {
            instrumentListCtrl.RefreshGrid();

            if (DaxlInputChanged != null)
                DaxlInputChanged(this, e);
        }

        /// <summary>
        /// Only raises DaxlInputChanged; B_ADD_Click redraws the grid itself after AddRow.
        /// </summary>
        public void OnRowAdded(object sender, EventArgs e)
        {
            if (DaxlInputChanged != null)
                DaxlInputChanged(this, e);
        }

        #endregion Callbacks

        internal void SelectInputControl()
        {
            ultraTextEditorIsinWknName.Select();
        }

        #region Widget Events
        /// <summary>
        /// Adds a row only when all three labels hold a search result. Clearing the editor
        /// afterwards also fires ValueChanged, so the timer restarts and RequestInstrument later
        /// sees empty text and resets the labels again.
        /// </summary>
        private void B_ADD_Click(object sender, EventArgs e)
        {
            if (!VALUE_NA.Equals(ultraLabelIsin.Text) && !VALUE_NA.Equals(ultraLabelName.Text) && !VALUE_NA.Equals(ultraLabelWkn.Text))
            {
                // The WKN goes into the Symbol column, and ApplyChanges later reads it back
                // through INDEX_SYMBOL.
                List<IBasicCell> cellList = new List<IBasicCell>
                                                {
                                                    new BasicCell<String>(ultraLabelIsin.Text),
                                                    new BasicCell<String>(ultraLabelWkn.Text),
                                                    new BasicCell<String>(ultraLabelName.Text)
                                                };
                // Fourth cell, shown in the Bitmap column set up in the constructor.
                Image deleteImg = Properties.Resources.delete;
                cellList.Add(new BasicCell<Bitmap>((Bitmap) deleteImg));
                var row = new BasicListDataRow(cellList);
                impl.AddRow(row);
                instrumentListCtrl.RefreshGrid();
                ultraTextEditorIsinWknName.Value = "";
                ResetResultLabel();
            }
        }

        /// <summary>
        /// Non-empty text starts an asynchronous request whose outcome reaches Callback or
        /// CallbackFailed; empty text only resets the labels.
        /// </summary>
        public void RequestInstrument()
        {
            if (ExcelAddin.Instance.IsInShutdown)
                return;

            XmlInterfaceRequestBase<Object> request;
            if (ultraTextEditorIsinWknName.Text!=null && !"".Equals(ultraTextEditorIsinWknName.Text)) {
                
                request = new XmlInterfaceRequestBase<Object>(this.Callback,
                                                                        this.CallbackFailed,
                                                                        null);
                request.Config.Url = "http://quotes.example/V3/XML_INTERFACE";

                // A proxy is set only when UrlManager returns one for this key.
                var proxy = UrlManager.GetProxy("REQUEST_SERVER");
                if (proxy != null)
                {
                    request.Config.Proxy = proxy;
                }

                // This key must match the one Callback looks up to find the result.
                request.Add(new ISINRawData(@"MSC_BasicQuoteSearch", ultraTextEditorIsinWknName.Text));
                ExcelAddin.Instance.DataCore.WebRequestServer.BeginRequest(request);

            } else {
                ResetResultLabel();
            }
        }

        /// <summary>
        /// Clears the labels, the editor and every list row. Clearing the editor also restarts the
        /// debounce timer.
        /// </summary>
        public  void ResetMask() {
            ResetResultLabel ();
            this.ultraTextEditorIsinWknName.Value =  "";
            if (instrumentListCtrl.BasicDataGridListImpl.RowDataList != null) {
                instrumentListCtrl.BasicDataGridListImpl.RowDataList.Clear ();
                instrumentListCtrl.RefreshGrid ();
            }
        }

        /// <summary>
        /// Exactly one element fills the ISIN, WKN and name labels. No result, a missing element
        /// list, or several matches (for example three) reset all three labels to "n/a", so an
        /// ambiguous search cannot be added.
        /// </summary>
        private void Callback(XmlInterfaceRequestBase<Object> xmlInterfaceRequest)
        {
            if (ExcelAddin.Instance.IsInShutdown)
                return;

            try
            {
                if (xmlInterfaceRequest != null && xmlInterfaceRequest.Contains(@"MSC_BasicQuoteSearch"))
                {
                    var rawData = (ISINRawData)xmlInterfaceRequest[@"MSC_BasicQuoteSearch"];

                    if (rawData.Result!=null && rawData.Result.element!=null && rawData.Result.element.Count()==1)
                    {
                        ultraLabelIsin.InvokeEx(l => l.Text = rawData.Result.element[0].instrumentdata.isin);
                        ultraLabelWkn.InvokeEx(l => l.Text = rawData.Result.element[0].instrumentdata.wkn);
                        ultraLabelName.InvokeEx(l => l.Text = rawData.Result.element[0].instrumentdata.name);
                    }
                    else
                    {
                        ResetResultLabel();
                    }
                   
                }
            }
            catch (Exception e)
            {
                // Any exception while reading the result is traced, posted as an error status
                // message and shown in a message box.
                System.Diagnostics.Trace.WriteLine("InstrumentSelection.Callback2 : " + e);
                ExcelAddin.Instance.AddMessage(new StatusMessage(MessageType.Error, Resource.INSTRUMENTSEARCH_NOT_SUCCESSFULL + e.Message));
                MessageBox.Show(Resource.INSTRUMENTSEARCH_NOT_SUCCESSFULL + Environment.NewLine + e.Message, Resource.WINDOWHEADER_ERROR);
            }
        }

        /// <summary>
        /// Sets all three labels back to VALUE_NA through InvokeEx, since this also runs from the
        /// request path.
        /// </summary>
        private void ResetResultLabel()
        {
            ultraLabelIsin.InvokeEx(l => l.Text = VALUE_NA);
            ultraLabelWkn.InvokeEx(l => l.Text = VALUE_NA);
            ultraLabelName.InvokeEx(l => l.Text = VALUE_NA);
        }

        /// <summary>
        /// Reports a failed request in the same three ways as a failure inside Callback: trace,
        /// status message and message box.
        /// </summary>
        private void CallbackFailed(XmlInterfaceRequestBase<Object> xmlInterfaceRequest, Exception e)
        {
            if(ExcelAddin.Instance.IsInShutdown)
                return;

            System.Diagnostics.Trace.WriteLine("InstrumentSelection.CallbackFailed: " + e.Message + ": " + e.StackTrace);
            ExcelAddin.Instance.AddMessage(new StatusMessage(MessageType.Error, Resource.INSTRUMENTSEARCH_NOT_SUCCESSFULL + e.Message));
            MessageBox.Show(Resource.INSTRUMENTSEARCH_NOT_SUCCESSFULL + Environment.NewLine + e.Message, Resource.WINDOWHEADER_ERROR);
        }

        #endregion Widget Events

        /// <summary>
        /// Stop followed by Start restarts the 400 ms countdown, so typing quickly sends one
        /// request after the last keystroke.
        /// </summary>
        private void ultraTextEditorIsinWknName_ValueChanged(object sender, EventArgs e)
        {
            timer.Stop();
            timer.Start();
        }

        #region Apply and Validation

        /// <summary>
        /// Does nothing on a protected worksheet. The historical branch writes a block of formulas
        /// below the existing symbols; the other branch adds one instrument function per row.
        /// </summary>
        public void ApplyChanges()
        {
            if (ConvensysExcelHelper.IsWorksheetProtected())
                return;

            var input = ConvensysExcelHelper.CreateConvensysInputData(false);
            int rows = instrumentListCtrl.BasicDataGridListImpl.NumberOfRows();

            if (input.Historical)
            {
                // If the symbol range starts at row 1 and CountSymbols returns 3, endRangeRow
                // becomes 3 + 2 = 5, the row where the new block starts.
                int endRangeRow = ConvensysExcelHelper.CountSymbols(input.SymbolRange.Column,
                                                                    input.SymbolRange.Row + 1);
                endRangeRow += (input.SymbolRange.Row + 1);

                int numberCols = input.NrOfCols;

                object[,] outList = new object[rows, numberCols];

                // Row i gets the absolute address "$" plus the symbol column letter plus
                // (endRangeRow + i), for example row 5 and then row 6.
                var symbolsRange = "$" + ExcelHelper.GetColumnLetter(input.SymbolRange.Column);

                for (int i = 0; i < rows; i++)
                {
                    string symbol = instrumentListCtrl.BasicDataGridListImpl.RowDataList[i].RowData[INDEX_SYMBOL].GetStringValue();
                    ConvensysExcelHelper.FillRowCellData(outList, i, symbol, symbolsRange + (endRangeRow + i), input);
                }

                // The start column moves one column left for each inserted extra column. With the
                // symbol in column 5 and both name and ISIN inserted, the block starts in column
                // 3.
                int startRange = 0;
                if (input.IsInsertName)
                    startRange += 1;
                if (input.IsInsertIsin)
                    startRange += 1;

                startRange = input.SymbolRange.Column - startRange;

                // Clears every whole row the block will cover before writing.
                if (input.IsClearRow)
                {
                    ExcelAddin.Instance.ExcelApp.Range["A" + endRangeRow, "A" + (endRangeRow + rows - 1)].EntireRow.Clear();
                }

                var range = ExcelAddin.Instance.ExcelApp.Range[ExcelHelper.GetColumnLetter(startRange) + endRangeRow];

                // Writes the rows × numberCols array as formulas in one assignment, anchored at
                // the start cell.
                range.Worksheet.Range[range.Offset[0, 0], range.Offset[rows - 1, numberCols - 1]].Formula = outList;
            }
            else
            {
                // Non-historical case: each symbol is handed on together with the symbol range.
                for (int i = 0; i < rows; i++) {
                    string symbol = instrumentListCtrl.BasicDataGridListImpl.RowDataList [i].RowData [INDEX_SYMBOL].GetStringValue ();
                    ConvensysExcelHelper.AddInstrumentFunction(symbol, input.SymbolRange);
                }
            }



        }

        /// <summary>
        /// Returns one error when the list is null or empty; otherwise it returns an empty list.
        /// </summary>
        public List<String> ValidateInput()
        {
            var errors = new List<String>();
            if (instrumentListCtrl.BasicDataGridListImpl.RowDataList == null || instrumentListCtrl.BasicDataGridListImpl.RowDataList.Count() == 0) {
                errors.Add (translations.GetString ("ERROR_INSTRUMENT_MISSING"));
            }
            return errors;
        }

        #endregion Apply and Validation

        /// <summary>
        /// The control always allows Apply.
        /// </summary>
        public bool CanApply
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The control never allows Assume.
        /// </summary>
        public bool CanAssume
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Fixed size of 600 in both directions.
        /// </summary>
        public int VisibilityHeight
        {
            get
            {
                return 600;
            }
        }

        public int VisibilityWidth
        {
            get
            {
                return 600;
            }
        }


        /// <summary>
        /// Stops and releases the timer and detaches the row handlers from impl before the designer
        /// components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Stop();
                timer.Enabled = false;
                timer.Dispose();
                timer = null;
                impl.OnRowRemoved -= OnRowRemoved;
                impl.OnRowAdded -= OnRowAdded;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout code. The editor forces upper-case input, its ValueChanged event drives
        /// the debounce, and the button click goes to B_ADD_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance56 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance66 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance104 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance71 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance101 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance103 = new Infragistics.Win.Appearance();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstrumentSelection));
            this.ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.lbInstrument = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTextEditorIsinWknName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.B_ADD = new Infragistics.Win.Misc.UltraButton();
            this.lbName = new Infragistics.Win.Misc.UltraLabel();
            this.lbWkn = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabelName = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabelWkn = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabelIsin = new Infragistics.Win.Misc.UltraLabel();
            this.gbInstrumentSelection = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
            this.gbInstrumentList = new Infragistics.Win.Misc.UltraGroupBox();
            this.instrumentListCtrl = new Galsato.DataAnalyticsXL.UI.Controls.BasicDataGridListCtrl();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditorIsinWknName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbInstrumentSelection)).BeginInit();
            this.gbInstrumentSelection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            this.ultraPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gbInstrumentList)).BeginInit();
            this.gbInstrumentList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.instrumentListCtrl)).BeginInit();
            this.SuspendLayout();
            // 
            // ErrorProvider
            // 
            this.ErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.ErrorProvider.ContainerControl = this;
            // 
            // lbInstrument
            // 
            appearance12.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance12, "appearance12");
            this.lbInstrument.Appearance = appearance12;
            resources.ApplyResources(this.lbInstrument, "lbInstrument");
            this.lbInstrument.Name = "lbInstrument";
            // 
            // ultraTextEditorIsinWknName
            // 
            appearance3.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
            this.ultraTextEditorIsinWknName.Appearance = appearance3;
            this.ultraTextEditorIsinWknName.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraTextEditorIsinWknName.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.ultraTextEditorIsinWknName, "ultraTextEditorIsinWknName");
            this.ultraTextEditorIsinWknName.Name = "ultraTextEditorIsinWknName";
            this.ultraTextEditorIsinWknName.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ultraTextEditorIsinWknName.ValueChanged += new System.EventHandler(this.ultraTextEditorIsinWknName_ValueChanged);
            // 
            // B_ADD
            // 
            resources.ApplyResources(this.B_ADD, "B_ADD");
            this.B_ADD.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
            this.B_ADD.Name = "B_ADD";
            this.B_ADD.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.B_ADD.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.B_ADD.Click += new System.EventHandler(this.B_ADD_Click);
            // 
            // lbName
            // 
            appearance4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance4, "appearance5");
            this.lbName.Appearance = appearance4;
            resources.ApplyResources(this.lbName, "lbName");
            this.lbName.Name = "lbName";
            // 
            // lbWkn
            // 
            appearance6.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance6, "appearance8");
            this.lbWkn.Appearance = appearance6;
            resources.ApplyResources(this.lbWkn, "lbWkn");
            this.lbWkn.Name = "lbWkn";
            // 
            // ultraLabelName
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance1, "appearance6");
            this.ultraLabelName.Appearance = appearance1;
            resources.ApplyResources(this.ultraLabelName, "ultraLabelName");
            this.ultraLabelName.Name = "ultraLabelName";
            // 
            // ultraLabelWkn
            // 
            appearance2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance2, "appearance7");
            this.ultraLabelWkn.Appearance = appearance2;
            resources.ApplyResources(this.ultraLabelWkn, "ultraLabelWkn");
            this.ultraLabelWkn.Name = "ultraLabelWkn";
            // 
            // ultraLabel1
            // 
            appearance56.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance56, "appearance10");
            this.ultraLabel1.Appearance = appearance56;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // ultraLabelIsin
            // 
            appearance37.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance37, "appearance9");
            this.ultraLabelIsin.Appearance = appearance37;
            resources.ApplyResources(this.ultraLabelIsin, "ultraLabelIsin");
            this.ultraLabelIsin.Name = "ultraLabelIsin";
            // 
            // gbInstrumentSelection
            // 
            appearance66.BorderColor = System.Drawing.Color.Black;
            this.gbInstrumentSelection.ContentAreaAppearance = appearance66;
            this.gbInstrumentSelection.Controls.Add(this.ultraGroupBox1);
            this.gbInstrumentSelection.Controls.Add(this.ultraTextEditorIsinWknName);
            this.gbInstrumentSelection.Controls.Add(this.lbInstrument);
            resources.ApplyResources(this.gbInstrumentSelection, "gbInstrumentSelection");
            appearance104.BorderColor = System.Drawing.Color.Black;
            this.gbInstrumentSelection.HeaderAppearance = appearance104;
            this.gbInstrumentSelection.Name = "gbInstrumentSelection";
            // 
            // ultraGroupBox1
            // 
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            appearance71.BorderColor = System.Drawing.Color.Black;
            this.ultraGroupBox1.ContentAreaAppearance = appearance71;
            this.ultraGroupBox1.Controls.Add(this.B_ADD);
            this.ultraGroupBox1.Controls.Add(this.lbName);
            this.ultraGroupBox1.Controls.Add(this.ultraLabelName);
            this.ultraGroupBox1.Controls.Add(this.ultraLabelWkn);
            this.ultraGroupBox1.Controls.Add(this.lbWkn);
            this.ultraGroupBox1.Controls.Add(this.ultraLabelIsin);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            // 
            // ultraPanel1
            // 
            resources.ApplyResources(this.ultraPanel1, "ultraPanel1");
            this.ultraPanel1.Name = "ultraPanel1";
            // 
            // gbInstrumentList
            // 
            this.gbInstrumentList.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSoft;
            appearance101.BorderColor = System.Drawing.Color.Black;
            this.gbInstrumentList.ContentAreaAppearance = appearance101;
            this.gbInstrumentList.ContentPadding.Bottom = 5;
            this.gbInstrumentList.ContentPadding.Left = 5;
            this.gbInstrumentList.ContentPadding.Right = 5;
            this.gbInstrumentList.ContentPadding.Top = 5;
            this.gbInstrumentList.Controls.Add(this.instrumentListCtrl);
            resources.ApplyResources(this.gbInstrumentList, "gbInstrumentList");
            appearance103.BorderColor = System.Drawing.Color.Black;
            appearance103.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            this.gbInstrumentList.HeaderAppearance = appearance103;
            this.gbInstrumentList.Name = "gbInstrumentList";
            // 
            // instrumentListCtrl
            // 
            this.instrumentListCtrl.BasicDataGridListImpl = null;
            this.instrumentListCtrl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.instrumentListCtrl.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.instrumentListCtrl.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(68)))), ((int)(((byte)(148)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.instrumentListCtrl.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.instrumentListCtrl.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Tahoma", 8.25F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.Navy;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.Gold;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.instrumentListCtrl.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.instrumentListCtrl, "instrumentListCtrl");
            this.instrumentListCtrl.GridColor = System.Drawing.Color.Silver;
            this.instrumentListCtrl.Name = "instrumentListCtrl";
            this.instrumentListCtrl.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.instrumentListCtrl.RowHeadersVisible = false;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.instrumentListCtrl.RowsDefaultCellStyle = dataGridViewCellStyle6;
            // 
            // InstrumentSelection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbInstrumentList);
            this.Controls.Add(this.ultraPanel1);
            this.Controls.Add(this.gbInstrumentSelection);
            this.Name = "InstrumentSelection";
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditorIsinWknName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbInstrumentSelection)).EndInit();
            this.gbInstrumentSelection.ResumeLayout(false);
            this.gbInstrumentSelection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gbInstrumentList)).EndInit();
            this.gbInstrumentList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.instrumentListCtrl)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
