/*
 * A WinForms user control that edits a list of instrument identifiers shown in an Infragistics
 * grid. The user either types instruments one at a time or enters an index whose composition is
 * requested asynchronously over the XML interface. The InstrumentListCollection drives everything:
 * its added and removed events keep the DataSet table bound to the grid in step and subscribe or
 * unsubscribe each instrument's field through the FieldsConsumer. When a subscribed field value
 * arrives, FieldChanged writes it into the caption column. Outside the designer, DataContext has
 * to be set before instruments or FieldId change, because those paths call the consumer without a
 * null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;

using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Fields;
using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Ui.Controls
{
    public class InstrumentListEditor : UserControl
    {
        /// <summary>
        /// Keys the index composition parameters when the request is built, and is looked up again
        /// in RequestSucceeded to find them in the response.
        /// </summary>
        private const string RequestKey = "IndexCompositionRequest";
        private const string CaptionKey = "Caption";

        /// <summary>
        /// Created once by the DataContext setter; it is null before that and again after Dispose.
        /// </summary>
        private FieldsConsumer fieldsConsumer;
        private UltraTextEditor InstrumentTextBox;
        private UltraButton AddApplyButton;
        private UltraButton ClearButton;
        private UltraGrid InstrumentGrid;
        private DataSet InstrumentSet;
        private DataTable InstrumentTabel;
        private DataColumn dataColumn1;
        private DataColumn dataColumn2;
        private DataColumn dataColumn3;
        /// <summary>
        /// Starts in Instruments mode, which the constructor's SetControls call lays out.
        /// </summary>
        private InstrumentListModeEnum mode = InstrumentListModeEnum.Instruments;
        private string index = String.Empty;
        private InstrumentListCollection instruments = new InstrumentListCollection();
        private string fieldId = String.Empty;
        private string caption = "UNIVERSAL.Name";
        private IContainer components = null;
        
        /// <summary>
        /// InitializeComponent must run first, since SetControls and the column accessors index the
        /// grid band's columns by position.
        /// </summary>
        public InstrumentListEditor()
        {
            InitializeComponent();
            SetControls();
			
            InstrumentColumn.SortIndicator = SortIndicator.Disabled;
            CaptionColumn.SortIndicator = SortIndicator.Disabled;

            DeleteColumn.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Button;
            DeleteColumn.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            DeleteColumn.CellButtonAppearance.ImageHAlign = HAlign.Center;
            DeleteColumn.Width = 50;
            DeleteColumn.SortIndicator = SortIndicator.Disabled;
           
            // Skipped in the designer, as are all AppUtils translation lookups in this control.
            if(!IsDesignMode)
            {
                InstrumentColumn.Header.Caption = AppUtils.Translations["UNIVERSAL.Instrument"];
                DeleteColumn.Header.Caption = AppUtils.Translations["UNIVERSAL.Löschen"];
                ClearButton.Text = AppUtils.Translations["UNIVERSAL.Leeren"];
            }
            
            // These settings override some designer values: for example, CellClickAction
            // EditAndSelectText becomes RowSelect, so cells are not edited in place.
            InstrumentGrid.DisplayLayout.Override.ButtonStyle = UIElementButtonStyle.Borderless;
            InstrumentGrid.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            InstrumentGrid.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            InstrumentGrid.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            InstrumentGrid.DisplayLayout.Override.AllowColMoving = AllowColMoving.NotAllowed;
            InstrumentGrid.DisplayLayout.Override.AllowColSwapping = AllowColSwapping.NotAllowed;
            InstrumentGrid.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
            InstrumentGrid.DisplayLayout.Override.AllowGroupBy = DefaultableBoolean.False;
            InstrumentGrid.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.None;
            InstrumentGrid.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.False;
            InstrumentGrid.DisplayLayout.Override.AllowRowSummaries = AllowRowSummaries.False;
            InstrumentGrid.DisplayLayout.GroupByBox.Hidden = true;
            InstrumentGrid.DisplayLayout.MaxColScrollRegions = 1;
            InstrumentGrid.DisplayLayout.MaxRowScrollRegions = 1;
            InstrumentGrid.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;

            // Every change to Instruments, whether from the UI or from outside code, passes
            // through these two handlers, which keep grid rows and field subscriptions in step.
            Instruments.InstrumentAdded += new InstrumentListCollection.InstrumentEventHandler(Instruments_InstrumentAdded);
            Instruments.InstrumentRemoved += new InstrumentListCollection.InstrumentEventHandler(Instruments_InstrumentRemoved);
        }

        public DataContext DataContext
        {
            // Write-only, and a second assignment throws, so the consumer and its FieldChanged
            // callback are bound exactly once.
            set
            {
                if(FieldsConsumer != null)
                {
                    throw new ArgumentException("FieldsConsumer already subscribed.", "FieldsConsumer");
                }

                this.FieldsConsumer = new FieldsConsumer(value, this, new Field.ChangedEventHandler(FieldChanged));
            }
        }

        public InstrumentListModeEnum Mode
        {
            get
            {
                return this.mode;
            }

            // The layout is rebuilt only when the mode actually changes.
            set
            {
                if(this.mode != value)
                {
                    this.mode = value;
                    SetControls();
                }
            }
        }

        [DefaultValue("")]
        public string Index
        {
            get
            {
                return this.index;
            }
        
            // The value is trimmed only after the comparison, so " X" against a stored "X" passes
            // the check, stores "X" again, clears the list and repeats the request.
            set
            {
                if (index != value)
                {
                    index = value.Trim();
                    InstrumentTextBox.Text = index;

                    if (!IsDesignMode)
                    {
                        // The old list is emptied right away; an empty index leaves it empty and
                        // sends no request.
                        Instruments.Clear();

                        if (!String.IsNullOrEmpty(index))
                        {
                            // Switching mode runs SetControls, which copies Index into the text
                            // box; index is already assigned above, so the text stays.
                            if (Mode == InstrumentListModeEnum.Instruments)
                            {
                                Mode = InstrumentListModeEnum.Index;
                            }

                            XmlInterfaceRequest<object> request = new XmlInterfaceRequest<object>(
                                new XmlInterfaceRequestBase<object>.XmlInterfaceSucceededCallbackDelegate(RequestSucceeded),
                                new XmlInterfaceRequestBase<object>.XmlInterfaceFailedCallbackDelegate(RequestFailed), null);

                            IndexCompositionParameters parameters = new IndexCompositionParameters(RequestKey, index);
                            request.Add(parameters);

                            // The returned key is not used further; the result arrives later
                            // through RequestSucceeded or RequestFailed.
                            long key = MainUi.Instance.DataCore.WebRequestServer.BeginRequest<object>(request);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The live collection, not a copy, so callers that add or remove through it update the
        /// grid via the same handlers.
        /// </summary>
        public InstrumentListCollection Instruments
        {
            get { return this.instruments; }
        }

        /// <summary>
        /// The resulting fieldvalues are displayed in CaptionColumn.
        /// The CaptionColumn itself is hidden in case FieldId is null.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FieldId
        {
            get
            {
                return this.fieldId;
            }
            // All subscriptions for the old field are dropped first. An empty value hides the
            // caption column. A new value shows the column, blanks every caption and subscribes
            // each listed instrument to the new field.
            set
            {
                if (this.fieldId != value)
                {
                    this.fieldId = value;

                    if(!IsDesignMode)
                    {
                        FieldsConsumer.Clear();
                    }

                    if (String.IsNullOrEmpty(value))
                        {
                        if (!CaptionColumn.Hidden)
                        {
                            CaptionColumn.Hidden = true;
                        }
                    }
                    else
                    {
                        if (CaptionColumn.Hidden)
                        {
                            CaptionColumn.Hidden = false;
                        }

                        if (!IsDesignMode)
                        {
                            foreach (string instrument in Instruments)
                            {
                                SetCaption(instrument, String.Empty);
                                FieldsConsumer.Add(instrument, value);
                            }
                        }
                    }
                }
            }
        }

        private FieldsConsumer FieldsConsumer
        {
            get { return fieldsConsumer; }
            set { fieldsConsumer = value; }
        }

        [DefaultValue("UNIVERSAL.Name")]
        public string Caption
        {
            get 
            {
                return caption;
            }
            // The value is a translation key; the header shows its translated text while the
            // property keeps the key.
            set
            {
                caption = value;
                this.CaptionColumn.Header.Caption = AppUtils.Translations[value];
            }
        }

        /// <summary>
        /// The width lives on the grid column itself, so there is no backing field.
        /// </summary>
        [DefaultValue(200)]
        public int CaptionWidth
        {
            get { return CaptionColumn.Width; }
            set { CaptionColumn.Width = value; }
        }

        [DefaultValue(100)]
        public int InstrumentWidth
        {
            get { return InstrumentColumn.Width; }
            set { InstrumentColumn.Width = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image DeleteImage
        {
            get {
                return (Image) DeleteColumn.CellButtonAppearance.Image;
            }
            set {
                DeleteColumn.CellButtonAppearance.Image = value;
            }
        }
        
        /// <summary>
        /// Columns 0, 1 and 2 follow the order of the band built in InitializeComponent; reordering
        /// that band changes what these accessors return.
        /// </summary>
        private UltraGridColumn InstrumentColumn
        {
            get
            {
                return InstrumentGrid.DisplayLayout.Bands[0].Columns[0];
            }
        }
        
        private UltraGridColumn CaptionColumn
        {
            get
            {
                return InstrumentGrid.DisplayLayout.Bands[0].Columns[1];
            }
        }

        private UltraGridColumn DeleteColumn
        {
            get
            {
                return InstrumentGrid.DisplayLayout.Bands[0].Columns[2];
            }
        }

        /// <summary>
        /// LicenseManager is checked as well, because DesignMode is still false during
        /// construction, before the control is sited.
        /// </summary>
        private bool IsDesignMode
        {
            get
            {
                return LicenseManager.UsageMode == LicenseUsageMode.Designtime  || DesignMode;
            }
        }

        /// <summary>
        /// The new row carries only the instrument; its caption stays empty until FieldChanged
        /// fills it.
        /// </summary>
        private void Instruments_InstrumentAdded(object sender, InstrumentEventArgs e)
        {
            InstrumentSet.Tables[0].Rows.Add(new object[] { e.Instrument });
            FieldsConsumer.Add(e.Instrument, FieldId);
        }

        /// <summary>
        /// The field subscription is removed before the matching row is deleted from the table.
        /// </summary>
        private void Instruments_InstrumentRemoved(object sender, InstrumentEventArgs e)
        {
            FieldsConsumer.Remove(e.Instrument, FieldId);
            InstrumentSet.Tables[0].Rows.Remove(GetRowByInstrument(e.Instrument));
        }
    
        /// <summary>
        /// In Instruments mode, Add is enabled only for non-empty trimmed text not already listed;
        /// for example, typing "ABC" while "ABC" is in the grid disables it. In Index mode the
        /// button keeps the state SetControls gave it.
        /// </summary>
        private void InstrumentTextBox_ValueChanged(object sender, EventArgs e)
        {
            if (Mode == InstrumentListModeEnum.Instruments)
            {
                if (GetRowByInstrument(InstrumentTextBox.Text.Trim()) != null || String.IsNullOrEmpty(InstrumentTextBox.Text.Trim()))
                {
                    AddApplyButton.Enabled = false;
                }
                else
                {
                    AddApplyButton.Enabled = true;
                }
            }
        }

        /// <summary>
        /// In Index mode, assigning Index clears the list and starts the composition request. In
        /// Instruments mode the trimmed text is added and the box emptied, which fires ValueChanged
        /// and disables the button again.
        /// </summary>
        private void AddApplyButton_Click(object sender, EventArgs e)
        {
            switch (Mode)
            {
                case InstrumentListModeEnum.Index:
                    Index = InstrumentTextBox.Text;
                    break;

                case InstrumentListModeEnum.Instruments:
                    Instruments.Add(InstrumentTextBox.Text.Trim());
                    InstrumentTextBox.Text = String.Empty;
                    break;
            }
        }

        private void ClearButton_Click(object sender, EventArgs e)
        {
            Instruments.Clear();
        }

        /// <summary>
        /// Handles the grid's cell button; removing from the collection runs
        /// Instruments_InstrumentRemoved before the grid row itself is deleted.
        /// </summary>
        private void RemoveButton_Click(object sender, CellEventArgs e)
        {
            Instruments.Remove((String)e.Cell.Row.Cells[InstrumentColumn].Value);
            e.Cell.Row.Delete(true);
        }

        /// <summary>
        /// Enter follows the same path as a click, but only while the button is enabled, so empty
        /// or duplicate entries are ignored here too.
        /// </summary>
        private void InstrumentTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (AddApplyButton.Enabled)
                {
                    AddApplyButton_Click(null, EventArgs.Empty);
                }
            }
        }    

        #region XmlInterface handling

        /// <summary>
        /// A response is applied only if its instrument still equals the current Index, so a late
        /// reply for an earlier index does not fill the list. Exceptions are logged at Info level
        /// and not rethrown.
        /// </summary>
        private void RequestSucceeded(XmlInterfaceRequestBase<object> obj)
        {
            try
            {
                if (obj.Contains(RequestKey))
                {
                    IndexCompositionParameters parameters = (IndexCompositionParameters)obj[RequestKey];

                    if (parameters.Instruments != null && parameters.Instrument == Index)
                    {
                        foreach (String instrument in parameters.Instruments)
                        {
                            Instruments.Add(instrument);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                AppUtils.Logger.Info(String.Format("{0}: Fehler:: {1}", GetType().FullName, ex.Message.ToString()));
            }
        }

        /// <summary>
        /// A failed request is only logged, and the list stays as Index left it, which is empty.
        /// </summary>
        private void RequestFailed(XmlInterfaceRequestBase<object> obj, Exception exception)
        {
            AppUtils.Logger.Info(String.Format("{0}: Fehler bei der Anfrage der Daten der IndexComposition:: {1}", GetType().FullName, exception.Message.ToString()));
        }
        #endregion

        /// <summary>
        /// One-shot: after the first value is written, the subscription is removed, so later
        /// changes to that field do not update the caption.
        /// </summary>
        private void FieldChanged(Field field)
        {
            SetCaption(field.Instrument, field.Value.ToString());
            FieldsConsumer.Remove(field.Instrument, field.MetaData.Id);
        }

        /// <summary>
        /// Does nothing when the instrument has no row in the table.
        /// </summary>
        private void SetCaption(string instrument, string value)
        { 
            DataRow row = GetRowByInstrument(instrument);

            if (row != null)
            {
                row["CaptionColumn"] = value;
            }
        }

        /// <summary>
        /// With the designer sizes (Clear at x=363, buttons 100 wide), Index mode moves Apply to
        /// x=363 and the text box becomes 363-5=358 wide. Instruments mode puts Add at
        /// 363-5-100=258 and the text box becomes 253 wide.
        /// </summary>
        private void SetControls()
        {
            switch (Mode)
            {
                case InstrumentListModeEnum.Index:
                    if(!IsDesignMode)
                    {
                        AddApplyButton.Text = AppUtils.Translations["UNIVERSAL.Übernehmen"];
                    }
                    DeleteColumn.Hidden = true;
                    ClearButton.Visible = false;
                    AddApplyButton.Location = ClearButton.Location;
                    AddApplyButton.Enabled = true;
                    InstrumentTextBox.Text = Index;
                    InstrumentTextBox.Width = AddApplyButton.Location.X - 5;
                    break;

                case InstrumentListModeEnum.Instruments:
                    if(!IsDesignMode)
                    {
                        AddApplyButton.Text = AppUtils.Translations["UNIVERSAL.Hinzufügen"];
                    }
                    DeleteColumn.Hidden = false;
                    ClearButton.Visible = true;
                    AddApplyButton.Location = new Point(ClearButton.Location.X - 5 - AddApplyButton.Width, 0);
                    AddApplyButton.Enabled = false;
                    InstrumentTextBox.Text = String.Empty;
                    break;

                // Any mode other than the two handled is rejected.
                default: throw new InvalidEnumArgumentException();
            }

            InstrumentTextBox.Width = AddApplyButton.Location.X - 5;
        }

        /// <summary>
        /// A linear, case-sensitive scan that returns the first row whose instrument equals the
        /// argument, or null when none matches.
        /// </summary>
        private DataRow GetRowByInstrument(string instrument)
        {
            foreach (DataRow row in InstrumentSet.Tables[0].Rows)
            {
                if ((String)row[InstrumentColumn.Key] == instrument)
                {
                    return row;
                }
            }

            return null;
        }

        /// <summary>
        /// Instruments are cleared while the handlers are still attached and before the consumer is
        /// disposed, so any removal handling still finds the consumer; the consumer is then
        /// cleared, disposed and set to null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (Instruments != null)
            {
                Instruments.Clear();
                Instruments.InstrumentAdded -= new InstrumentListCollection.InstrumentEventHandler(Instruments_InstrumentAdded);
                Instruments.InstrumentRemoved -= new InstrumentListCollection.InstrumentEventHandler(Instruments_InstrumentRemoved);
            }

            if(FieldsConsumer != null)
            {
                FieldsConsumer.Clear();
                FieldsConsumer.Dispose();
                FieldsConsumer = null;
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The band's column keys match the DataTable column names, which lets GetRowByInstrument
        /// read row[InstrumentColumn.Key] and SetCaption write "CaptionColumn". The text box
        /// upper-cases what the user types.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("InstrumentTabel", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("InstrumentColumn");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("CaptionColumn");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DeleteColumn");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            this.InstrumentTextBox = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.AddApplyButton = new Infragistics.Win.Misc.UltraButton();
            this.ClearButton = new Infragistics.Win.Misc.UltraButton();
            this.InstrumentGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.InstrumentSet = new System.Data.DataSet();
            this.InstrumentTabel = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dataColumn3 = new System.Data.DataColumn();
            ((System.ComponentModel.ISupportInitialize)(this.InstrumentTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InstrumentGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InstrumentSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InstrumentTabel)).BeginInit();
            this.SuspendLayout();
            // 
            // InstrumentTextBox
            // 
            this.InstrumentTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.InstrumentTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.InstrumentTextBox.Location = new System.Drawing.Point(0, 0);
            this.InstrumentTextBox.Margin = new System.Windows.Forms.Padding(0);
            this.InstrumentTextBox.Name = "InstrumentTextBox";
            this.InstrumentTextBox.Size = new System.Drawing.Size(253, 21);
            this.InstrumentTextBox.TabIndex = 0;
            this.InstrumentTextBox.ValueChanged += new System.EventHandler(this.InstrumentTextBox_ValueChanged);
            this.InstrumentTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.InstrumentTextBox_KeyUp);
            // 
            // AddApplyButton
            // 
            this.AddApplyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.AddApplyButton.Location = new System.Drawing.Point(258, 0);
            this.AddApplyButton.Margin = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.AddApplyButton.Name = "AddApplyButton";
            this.AddApplyButton.Size = new System.Drawing.Size(100, 20);
            this.AddApplyButton.TabIndex = 1;
            this.AddApplyButton.Text = "ultraButton1";
            this.AddApplyButton.Click += new System.EventHandler(this.AddApplyButton_Click);
            // 
            // ClearButton
            // 
            this.ClearButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ClearButton.Location = new System.Drawing.Point(363, 0);
            this.ClearButton.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.ClearButton.Name = "ClearButton";
            this.ClearButton.Size = new System.Drawing.Size(100, 20);
            this.ClearButton.TabIndex = 2;
            this.ClearButton.Text = "ultraButton1";
            this.ClearButton.Click += new System.EventHandler(this.ClearButton_Click);
            // 
            // InstrumentGrid
            // 
            this.InstrumentGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.InstrumentGrid.DataSource = this.InstrumentSet;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.InstrumentGrid.DisplayLayout.Appearance = appearance1;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3});
            this.InstrumentGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.InstrumentGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.InstrumentGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.InstrumentGrid.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.InstrumentGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.InstrumentGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.InstrumentGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.InstrumentGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.InstrumentGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.InstrumentGrid.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.InstrumentGrid.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.InstrumentGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.InstrumentGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.InstrumentGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.InstrumentGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.InstrumentGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.InstrumentGrid.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.InstrumentGrid.DisplayLayout.Override.CellAppearance = appearance8;
            this.InstrumentGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.InstrumentGrid.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.InstrumentGrid.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.InstrumentGrid.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.InstrumentGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.InstrumentGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.InstrumentGrid.DisplayLayout.Override.RowAppearance = appearance11;
            this.InstrumentGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.InstrumentGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.InstrumentGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.InstrumentGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.InstrumentGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.InstrumentGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.InstrumentGrid.Location = new System.Drawing.Point(0, 25);
            this.InstrumentGrid.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.InstrumentGrid.Name = "InstrumentGrid";
            this.InstrumentGrid.Size = new System.Drawing.Size(463, 278);
            this.InstrumentGrid.TabIndex = 3;
            this.InstrumentGrid.Text = "ultraGrid1";
            this.InstrumentGrid.ClickCellButton += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.RemoveButton_Click);
            // 
            // InstrumentSet
            // 
            this.InstrumentSet.DataSetName = "InstrumentSet";
            this.InstrumentSet.Tables.AddRange(new System.Data.DataTable[] {
            this.InstrumentTabel});
            // 
            // InstrumentTabel
            // 
            this.InstrumentTabel.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn2,
            this.dataColumn3});
            this.InstrumentTabel.TableName = "InstrumentTabel";
            // 
            // dataColumn1
            // 
            this.dataColumn1.AllowDBNull = false;
            this.dataColumn1.ColumnName = "InstrumentColumn";
            // 
            // dataColumn2
            // 
            this.dataColumn2.ColumnName = "CaptionColumn";
            // 
            // dataColumn3
            // 
            this.dataColumn3.ColumnName = "DeleteColumn";
            // 
            // InstrumentListEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.InstrumentGrid);
            this.Controls.Add(this.ClearButton);
            this.Controls.Add(this.AddApplyButton);
            this.Controls.Add(this.InstrumentTextBox);
            this.Name = "InstrumentListEditor";
            this.Size = new System.Drawing.Size(463, 303);
            ((System.ComponentModel.ISupportInitialize)(this.InstrumentTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InstrumentGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InstrumentSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InstrumentTabel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
