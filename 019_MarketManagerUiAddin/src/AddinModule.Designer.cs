namespace MarketManager.Ui.Addin
{
    public partial class AddinModule : ObroVik.MSO.ADXAddinModule, MarketManager.Ui.Addin.Interfaces.IContributionExcelAddin, MarketManager.Data.IDataCoreConsumer, Extensibility.IDTExtensibility2, MarketManager.Data.Contribution.Interfaces.IContributionAddin, MarketManager.Data.IDataContextOwner {
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
            this.adxRibbonTab1 = new ObroVik.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroup2 = new ObroVik.MSO.ADXRibbonGroup(this.components);
            this.B_FUNCTIONS_INPUT = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.IL_LARGE = new System.Windows.Forms.ImageList(this.components);
            this.gbRefreshData = new ObroVik.MSO.ADXRibbonGroup(this.components);
            this.cbHistoricalData = new ObroVik.MSO.ADXRibbonCheckBox(this.components);
            this.cbIntradayData = new ObroVik.MSO.ADXRibbonCheckBox(this.components);
            this.cbIndexInstruments = new ObroVik.MSO.ADXRibbonCheckBox(this.components);
            this.cbChains = new ObroVik.MSO.ADXRibbonCheckBox(this.components);
            this.cbConvensys = new ObroVik.MSO.ADXRibbonCheckBox(this.components);
            this.btRefreshAll = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.btRefreshWorksheet = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator2 = new ObroVik.MSO.ADXRibbonSeparator(this.components);
            this.GAL_MORE_FUNCTIONS_REFRESH_ALL = new ObroVik.MSO.ADXRibbonGallery(this.components);
            this.itemWBHistory = new ObroVik.MSO.ADXRibbonItem(this.components);
            this.itemWBIntraday = new ObroVik.MSO.ADXRibbonItem(this.components);
            this.itemWBIndexInstruments = new ObroVik.MSO.ADXRibbonItem(this.components);
            this.IL_SMALL = new System.Windows.Forms.ImageList(this.components);
            this.itemWBYieldStrucure = new ObroVik.MSO.ADXRibbonItem(this.components);
            this.itemWBChains = new ObroVik.MSO.ADXRibbonItem(this.components);
            this.itemWBConvensys = new ObroVik.MSO.ADXRibbonItem(this.components);
            this.itemWBAll = new ObroVik.MSO.ADXRibbonItem(this.components);
            this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET = new ObroVik.MSO.ADXRibbonGallery(this.components);
            this.itemWSHistory = new ObroVik.MSO.ADXRibbonItem(this.components);
            this.itemWSIntraday = new ObroVik.MSO.ADXRibbonItem(this.components);
            this.itemWSIndexInstruments = new ObroVik.MSO.ADXRibbonItem(this.components);
            this.itemWSYieldStructure = new ObroVik.MSO.ADXRibbonItem(this.components);
            this.itemWSChains = new ObroVik.MSO.ADXRibbonItem(this.components);
            this.itemWSConvensys = new ObroVik.MSO.ADXRibbonItem(this.components);
            this.itemWSAll = new ObroVik.MSO.ADXRibbonItem(this.components);
            this.RG_CONVENSYS = new ObroVik.MSO.ADXRibbonGroup(this.components);
            this.B_INPUT_CONVENSYS = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.B_ADD_FIELD = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.B_ADD_INSTRUMENT = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.RG_SNAPSHOT_DATA = new ObroVik.MSO.ADXRibbonGroup(this.components);
            this.B_SNAPSHOT_REFRESH = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.RG_CONTRIBUTION = new ObroVik.MSO.ADXRibbonGroup(this.components);
            this.B_CONTRIBUTION_START = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.B_CONTRIBUTION_STOP = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.B_CONTRIBUTION_MONITOR = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator1 = new ObroVik.MSO.ADXRibbonSeparator(this.components);
            this.B_CONTRIBUTION_STATE = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.IL_CONTRIBUTION_STATE_LARGE = new System.Windows.Forms.ImageList(this.components);
            this.B_CONTRIBUTION_REALTIME_LOAD = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.IL_REALTIMELOAD_LARGE = new System.Windows.Forms.ImageList(this.components);
            this.B_CONTRIBUTION_QUEUE_LOAD = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroup1 = new ObroVik.MSO.ADXRibbonGroup(this.components);
            this.B_INSERT_FIELDMAP = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.RG_OTHER = new ObroVik.MSO.ADXRibbonGroup(this.components);
            this.B_CONNECT = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.btReconnect = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.VERSION = new ObroVik.MSO.ADXRibbonGroup(this.components);
            this.B_SHOW_LOGIN = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.IL_NEW = new System.Windows.Forms.ImageList(this.components);
            this.B_SHOW_PROCESS_EXPLORER = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.B_SHOW_MESSAGEFORM = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.L_VERSION = new ObroVik.MSO.ADXRibbonLabel(this.components);
            this.B_ConvertDde2Rtd = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.adxExcelEvents = new ObroVik.MSO.ADXExcelAppEvents(this.components);
            this.adxRibbonButton1 = new ObroVik.MSO.ADXRibbonButton(this.components);
            this.adxRibbonCheckBox1 = new ObroVik.MSO.ADXRibbonCheckBox(this.components);
            this.taskPanesManager = new ObroVik.XL.ADXExcelTaskPanesManager(this.components);
            this.adxExcelTaskPanesCollectionItem1 = new ObroVik.XL.ADXExcelTaskPanesCollectionItem(this.components);
            this.adxWordControlAdapter1 = new ObroVik.ToolbarControls.ADXWordControlAdapter(this.components);
            // 
            // adxRibbonTab1
            // 
            resources.ApplyResources(this.adxRibbonTab1, "adxRibbonTab1");
            this.adxRibbonTab1.Controls.Add(this.adxRibbonGroup2);
            this.adxRibbonTab1.Controls.Add(this.gbRefreshData);
            this.adxRibbonTab1.Controls.Add(this.RG_CONVENSYS);
            this.adxRibbonTab1.Controls.Add(this.RG_SNAPSHOT_DATA);
            this.adxRibbonTab1.Controls.Add(this.RG_CONTRIBUTION);
            this.adxRibbonTab1.Controls.Add(this.adxRibbonGroup1);
            this.adxRibbonTab1.Controls.Add(this.RG_OTHER);
            this.adxRibbonTab1.Controls.Add(this.VERSION);
            this.adxRibbonTab1.Id = "adxRibbonTab_f84194c4cb2b4d36a869f34ea83d9df2";
            this.adxRibbonTab1.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            // 
            // adxRibbonGroup2
            // 
            resources.ApplyResources(this.adxRibbonGroup2, "adxRibbonGroup2");
            this.adxRibbonGroup2.Controls.Add(this.B_FUNCTIONS_INPUT);
            this.adxRibbonGroup2.Id = "adxRibbonGroup_6c453d09f7f14df59e34ec3d06040fa9";
            this.adxRibbonGroup2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup2.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            // 
            // B_FUNCTIONS_INPUT
            // 
            resources.ApplyResources(this.B_FUNCTIONS_INPUT, "B_FUNCTIONS_INPUT");
            this.B_FUNCTIONS_INPUT.Enabled = false;
            this.B_FUNCTIONS_INPUT.Id = "adxRibbonButton_4349cd861868465f831277f9f0f0450b";
            this.B_FUNCTIONS_INPUT.Image = 10;
            this.B_FUNCTIONS_INPUT.ImageList = this.IL_LARGE;
            this.B_FUNCTIONS_INPUT.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.B_FUNCTIONS_INPUT.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.B_FUNCTIONS_INPUT.Size = ObroVik.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.B_FUNCTIONS_INPUT.OnClick += new ObroVik.MSO.ADXRibbonOnAction_EventHandler(this.B_FUNCTIONS_INPUT_OnClick);
            // 
            // IL_LARGE
            // 
            this.IL_LARGE.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IL_LARGE.ImageStream")));
            this.IL_LARGE.TransparentColor = System.Drawing.Color.Transparent;
            this.IL_LARGE.Images.SetKeyName(0, "document_refresh.png");
            this.IL_LARGE.Images.SetKeyName(1, "nav_refresh_green.png");
            this.IL_LARGE.Images.SetKeyName(2, "users2.png");
            this.IL_LARGE.Images.SetKeyName(3, "table2_selection_column.png");
            this.IL_LARGE.Images.SetKeyName(4, "console_information.png");
            this.IL_LARGE.Images.SetKeyName(5, "client_network.png");
            this.IL_LARGE.Images.SetKeyName(6, "refresh.png");
            this.IL_LARGE.Images.SetKeyName(7, "gear_run.png");
            this.IL_LARGE.Images.SetKeyName(8, "gear_stop.png");
            this.IL_LARGE.Images.SetKeyName(9, "control_panel.png");
            this.IL_LARGE.Images.SetKeyName(10, "window_dialog.png");
            this.IL_LARGE.Images.SetKeyName(11, "message_information.png");
            this.IL_LARGE.Images.SetKeyName(12, "symbol_percent.png");
            this.IL_LARGE.Images.SetKeyName(13, "index2.png");
            this.IL_LARGE.Images.SetKeyName(14, "Misc_AppLogoLarge.png");
            // 
            // gbRefreshData
            // 
            resources.ApplyResources(this.gbRefreshData, "gbRefreshData");
            this.gbRefreshData.Controls.Add(this.cbHistoricalData);
            this.gbRefreshData.Controls.Add(this.cbIntradayData);
            this.gbRefreshData.Controls.Add(this.cbIndexInstruments);
            this.gbRefreshData.Controls.Add(this.cbChains);
            this.gbRefreshData.Controls.Add(this.cbConvensys);
            this.gbRefreshData.Controls.Add(this.btRefreshAll);
            this.gbRefreshData.Controls.Add(this.btRefreshWorksheet);
            this.gbRefreshData.Controls.Add(this.adxRibbonSeparator2);
            this.gbRefreshData.Controls.Add(this.GAL_MORE_FUNCTIONS_REFRESH_ALL);
            this.gbRefreshData.Controls.Add(this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET);
            this.gbRefreshData.Id = "adxRibbonGroup_9ba2625938794856be2a3fe1088bcc92";
            this.gbRefreshData.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.gbRefreshData.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            // 
            // cbHistoricalData
            // 
            resources.ApplyResources(this.cbHistoricalData, "cbHistoricalData");
            this.cbHistoricalData.Enabled = false;
            this.cbHistoricalData.Id = "adxRibbonCheckBox_858af853a4284ba0b426916a7537c450";
            this.cbHistoricalData.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            // 
            // cbIntradayData
            // 
            resources.ApplyResources(this.cbIntradayData, "cbIntradayData");
            this.cbIntradayData.Enabled = false;
            this.cbIntradayData.Id = "adxRibbonCheckBox_57184a33d92f4133823fe389a44fd830";
            this.cbIntradayData.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            // 
            // cbIndexInstruments
            // 
            resources.ApplyResources(this.cbIndexInstruments, "cbIndexInstruments");
            this.cbIndexInstruments.Enabled = false;
            this.cbIndexInstruments.Id = "adxRibbonCheckBox_c776ff233a9345839601ad35f4a97552";
            this.cbIndexInstruments.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            // 
            // cbChains
            // 
            resources.ApplyResources(this.cbChains, "cbChains");
            this.cbChains.Enabled = false;
            this.cbChains.Id = "adxRibbonCheckBox_f2246dd43ada490eb6e800e7b6311265";
            this.cbChains.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            // 
            // cbConvensys
            // 
            resources.ApplyResources(this.cbConvensys, "cbConvensys");
            this.cbConvensys.Enabled = false;
            this.cbConvensys.Id = "adxRibbonCheckBox_8cc9542247414e91a7f0263ae7b93ddb";
            this.cbConvensys.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            // 
            // btRefreshAll
            // 
            resources.ApplyResources(this.btRefreshAll, "btRefreshAll");
            this.btRefreshAll.Enabled = false;
            this.btRefreshAll.Id = "adxRibbonButton_d783f46c27b64c5184369932be6add70";
            this.btRefreshAll.Image = 6;
            this.btRefreshAll.ImageList = this.IL_LARGE;
            this.btRefreshAll.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btRefreshAll.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.btRefreshAll.Size = ObroVik.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.btRefreshAll.OnClick += new ObroVik.MSO.ADXRibbonOnAction_EventHandler(this.btRefreshAll_OnClick);
            // 
            // btRefreshWorksheet
            // 
            resources.ApplyResources(this.btRefreshWorksheet, "btRefreshWorksheet");
            this.btRefreshWorksheet.Enabled = false;
            this.btRefreshWorksheet.Id = "adxRibbonButton_89b738a36daf400e8f8e99ca2acdeb74";
            this.btRefreshWorksheet.Image = 0;
            this.btRefreshWorksheet.ImageList = this.IL_LARGE;
            this.btRefreshWorksheet.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btRefreshWorksheet.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.btRefreshWorksheet.Size = ObroVik.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.btRefreshWorksheet.OnClick += new ObroVik.MSO.ADXRibbonOnAction_EventHandler(this.btRefreshWorksheet_OnClick);
            // 
            // adxRibbonSeparator2
            // 
            this.adxRibbonSeparator2.Id = "adxRibbonSeparator_cbed6208e4494942bfd5e7d1ebc2cfbb";
            this.adxRibbonSeparator2.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            // 
            // GAL_MORE_FUNCTIONS_REFRESH_ALL
            // 
            resources.ApplyResources(this.GAL_MORE_FUNCTIONS_REFRESH_ALL, "GAL_MORE_FUNCTIONS_REFRESH_ALL");
            this.GAL_MORE_FUNCTIONS_REFRESH_ALL.Enabled = false;
            this.GAL_MORE_FUNCTIONS_REFRESH_ALL.Id = "adxRibbonGallery_ab96408635cd428aaf1f9ba94fcb505c";
            this.GAL_MORE_FUNCTIONS_REFRESH_ALL.Image = 6;
            this.GAL_MORE_FUNCTIONS_REFRESH_ALL.ImageList = this.IL_LARGE;
            this.GAL_MORE_FUNCTIONS_REFRESH_ALL.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.GAL_MORE_FUNCTIONS_REFRESH_ALL.Items.Add(this.itemWBHistory);
            this.GAL_MORE_FUNCTIONS_REFRESH_ALL.Items.Add(this.itemWBIntraday);
            this.GAL_MORE_FUNCTIONS_REFRESH_ALL.Items.Add(this.itemWBIndexInstruments);
            this.GAL_MORE_FUNCTIONS_REFRESH_ALL.Items.Add(this.itemWBYieldStrucure);
            this.GAL_MORE_FUNCTIONS_REFRESH_ALL.Items.Add(this.itemWBChains);
            this.GAL_MORE_FUNCTIONS_REFRESH_ALL.Items.Add(this.itemWBConvensys);
            this.GAL_MORE_FUNCTIONS_REFRESH_ALL.Items.Add(this.itemWBAll);
            this.GAL_MORE_FUNCTIONS_REFRESH_ALL.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.GAL_MORE_FUNCTIONS_REFRESH_ALL.Rows = 7;
            this.GAL_MORE_FUNCTIONS_REFRESH_ALL.Size = ObroVik.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.GAL_MORE_FUNCTIONS_REFRESH_ALL.OnAction += new ObroVik.MSO.ADXRibbonOnActionSelected_EventHandler(this.GAL_MORE_FUNCTIONS_REFRESH_ALL_OnAction);
            // 
            // itemWBHistory
            // 
            resources.ApplyResources(this.itemWBHistory, "itemWBHistory");
            this.itemWBHistory.Id = "ID_REFRESH_HISTORY_WB";
            this.itemWBHistory.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // itemWBIntraday
            // 
            resources.ApplyResources(this.itemWBIntraday, "itemWBIntraday");
            this.itemWBIntraday.Id = "ID_REFRESH_INTRADAY_WB";
            this.itemWBIntraday.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // itemWBIndexInstruments
            // 
            resources.ApplyResources(this.itemWBIndexInstruments, "itemWBIndexInstruments");
            this.itemWBIndexInstruments.Id = "ID_REFRESH_INDEX_INSTRUMENTS_WB";
            this.itemWBIndexInstruments.ImageList = this.IL_SMALL;
            this.itemWBIndexInstruments.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // IL_SMALL
            // 
            this.IL_SMALL.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IL_SMALL.ImageStream")));
            this.IL_SMALL.TransparentColor = System.Drawing.Color.Transparent;
            this.IL_SMALL.Images.SetKeyName(0, "yieldStructure24x24.png");
            this.IL_SMALL.Images.SetKeyName(1, "indexInstruments24x24.png");
            // 
            // itemWBYieldStrucure
            // 
            resources.ApplyResources(this.itemWBYieldStrucure, "itemWBYieldStrucure");
            this.itemWBYieldStrucure.Id = "ID_REFRESH_YIELD_STRUCTURE_WB";
            this.itemWBYieldStrucure.ImageList = this.IL_SMALL;
            this.itemWBYieldStrucure.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // itemWBChains
            // 
            resources.ApplyResources(this.itemWBChains, "itemWBChains");
            this.itemWBChains.Id = "ID_REFRESH_CHAINS_WB";
            this.itemWBChains.ImageList = this.IL_SMALL;
            this.itemWBChains.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // itemWBConvensys
            // 
            resources.ApplyResources(this.itemWBConvensys, "itemWBConvensys");
            this.itemWBConvensys.Id = "ID_REFRESH_CONVENSYS_WB";
            this.itemWBConvensys.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // itemWBAll
            // 
            resources.ApplyResources(this.itemWBAll, "itemWBAll");
            this.itemWBAll.Id = "ID_REFRESH_ALL_WB";
            this.itemWBAll.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET
            // 
            resources.ApplyResources(this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET, "GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET");
            this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET.Enabled = false;
            this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET.Id = "adxRibbonGallery_88a5eb26e3e94356b56332536e1da271";
            this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET.Image = 0;
            this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET.ImageList = this.IL_LARGE;
            this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET.Items.Add(this.itemWSHistory);
            this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET.Items.Add(this.itemWSIntraday);
            this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET.Items.Add(this.itemWSIndexInstruments);
            this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET.Items.Add(this.itemWSYieldStructure);
            this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET.Items.Add(this.itemWSChains);
            this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET.Items.Add(this.itemWSConvensys);
            this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET.Items.Add(this.itemWSAll);
            this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET.Rows = 7;
            this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET.Size = ObroVik.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET.OnAction += new ObroVik.MSO.ADXRibbonOnActionSelected_EventHandler(this.GAL_MORE_FUNCTIONS_REFRESH_WORKSHEET_OnAction);
            // 
            // itemWSHistory
            // 
            resources.ApplyResources(this.itemWSHistory, "itemWSHistory");
            this.itemWSHistory.Id = "ID_REFRESH_HISTORY_WS";
            this.itemWSHistory.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // itemWSIntraday
            // 
            resources.ApplyResources(this.itemWSIntraday, "itemWSIntraday");
            this.itemWSIntraday.Id = "ID_REFRESH_INTRADAY_WS";
            this.itemWSIntraday.ImageList = this.IL_SMALL;
            this.itemWSIntraday.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // itemWSIndexInstruments
            // 
            resources.ApplyResources(this.itemWSIndexInstruments, "itemWSIndexInstruments");
            this.itemWSIndexInstruments.Id = "ID_REFRESH_INDEX_INSTRUMENTS_WS";
            this.itemWSIndexInstruments.ImageList = this.IL_SMALL;
            this.itemWSIndexInstruments.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // itemWSYieldStructure
            // 
            resources.ApplyResources(this.itemWSYieldStructure, "itemWSYieldStructure");
            this.itemWSYieldStructure.Id = "ID_REFRESH_YIELD_STRUCTURE_WS";
            this.itemWSYieldStructure.ImageList = this.IL_SMALL;
            this.itemWSYieldStructure.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // itemWSChains
            // 
            resources.ApplyResources(this.itemWSChains, "itemWSChains");
            this.itemWSChains.Id = "ID_REFRESH_CHAINS_WS";
            this.itemWSChains.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // itemWSConvensys
            // 
            resources.ApplyResources(this.itemWSConvensys, "itemWSConvensys");
            this.itemWSConvensys.Id = "ID_REFRESH_CONVENSYS_WS";
            this.itemWSConvensys.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // itemWSAll
            // 
            resources.ApplyResources(this.itemWSAll, "itemWSAll");
            this.itemWSAll.Id = "ID_REFRESH_ALL_WS";
            this.itemWSAll.ImageTransparentColor = System.Drawing.Color.Transparent;
            // 
            // RG_CONVENSYS
            // 
            resources.ApplyResources(this.RG_CONVENSYS, "RG_CONVENSYS");
            this.RG_CONVENSYS.Controls.Add(this.B_INPUT_CONVENSYS);
            this.RG_CONVENSYS.Controls.Add(this.B_ADD_FIELD);
            this.RG_CONVENSYS.Controls.Add(this.B_ADD_INSTRUMENT);
            this.RG_CONVENSYS.Id = "adxRibbonGroup_815d4503c78d41fcbf61b6621b0f6767";
            this.RG_CONVENSYS.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.RG_CONVENSYS.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            // 
            // B_INPUT_CONVENSYS
            // 
            resources.ApplyResources(this.B_INPUT_CONVENSYS, "B_INPUT_CONVENSYS");
            this.B_INPUT_CONVENSYS.Enabled = false;
            this.B_INPUT_CONVENSYS.Id = "adxRibbonButton_268244684dc4475db517e578e796231b";
            this.B_INPUT_CONVENSYS.Image = 10;
            this.B_INPUT_CONVENSYS.ImageList = this.IL_LARGE;
            this.B_INPUT_CONVENSYS.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.B_INPUT_CONVENSYS.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.B_INPUT_CONVENSYS.Size = ObroVik.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.B_INPUT_CONVENSYS.OnClick += new ObroVik.MSO.ADXRibbonOnAction_EventHandler(this.B_INPUT_CONVENSYS_OnClick);
            // 
            // B_ADD_FIELD
            // 
            resources.ApplyResources(this.B_ADD_FIELD, "B_ADD_FIELD");
            this.B_ADD_FIELD.Enabled = false;
            this.B_ADD_FIELD.Id = "adxRibbonButton_06d94d70c44b4b1fb0b93c5fe9504a4e";
            this.B_ADD_FIELD.Image = 3;
            this.B_ADD_FIELD.ImageList = this.IL_LARGE;
            this.B_ADD_FIELD.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.B_ADD_FIELD.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.B_ADD_FIELD.Size = ObroVik.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.B_ADD_FIELD.OnClick += new ObroVik.MSO.ADXRibbonOnAction_EventHandler(this.B_ADD_FIELD_OnClick);
            // 
            // B_ADD_INSTRUMENT
            // 
            resources.ApplyResources(this.B_ADD_INSTRUMENT, "B_ADD_INSTRUMENT");
            this.B_ADD_INSTRUMENT.Enabled = false;
            this.B_ADD_INSTRUMENT.Id = "adxRibbonButton_6a68925034304bf99f3e2c2c0ad13404";
            this.B_ADD_INSTRUMENT.Image = 3;
            this.B_ADD_INSTRUMENT.ImageList = this.IL_LARGE;
            this.B_ADD_INSTRUMENT.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.B_ADD_INSTRUMENT.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.B_ADD_INSTRUMENT.Size = ObroVik.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.B_ADD_INSTRUMENT.OnClick += new ObroVik.MSO.ADXRibbonOnAction_EventHandler(this.B_ADD_INSTRUMENT_OnClick);
            // 
            // RG_SNAPSHOT_DATA
            // 
            resources.ApplyResources(this.RG_SNAPSHOT_DATA, "RG_SNAPSHOT_DATA");
            this.RG_SNAPSHOT_DATA.Controls.Add(this.B_SNAPSHOT_REFRESH);
            this.RG_SNAPSHOT_DATA.Id = "adxRibbonGroup_bdafe62be2cd4f7399ff52699716406d";
            this.RG_SNAPSHOT_DATA.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.RG_SNAPSHOT_DATA.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            // 
            // B_SNAPSHOT_REFRESH
            // 
            resources.ApplyResources(this.B_SNAPSHOT_REFRESH, "B_SNAPSHOT_REFRESH");
            this.B_SNAPSHOT_REFRESH.Enabled = false;
            this.B_SNAPSHOT_REFRESH.Id = "adxRibbonButton_f0504658f8ce4c9cb4294a340d7012cc";
            this.B_SNAPSHOT_REFRESH.Image = 6;
            this.B_SNAPSHOT_REFRESH.ImageList = this.IL_LARGE;
            this.B_SNAPSHOT_REFRESH.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.B_SNAPSHOT_REFRESH.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.B_SNAPSHOT_REFRESH.Size = ObroVik.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.B_SNAPSHOT_REFRESH.OnClick += new ObroVik.MSO.ADXRibbonOnAction_EventHandler(this.B_SNAPSHOT_REFRESH_OnClick);
            // 
            // RG_CONTRIBUTION
            // 
            resources.ApplyResources(this.RG_CONTRIBUTION, "RG_CONTRIBUTION");
            this.RG_CONTRIBUTION.Controls.Add(this.B_CONTRIBUTION_START);
            this.RG_CONTRIBUTION.Controls.Add(this.B_CONTRIBUTION_STOP);
            this.RG_CONTRIBUTION.Controls.Add(this.B_CONTRIBUTION_MONITOR);
            this.RG_CONTRIBUTION.Controls.Add(this.adxRibbonSeparator1);
            this.RG_CONTRIBUTION.Controls.Add(this.B_CONTRIBUTION_STATE);
            this.RG_CONTRIBUTION.Controls.Add(this.B_CONTRIBUTION_REALTIME_LOAD);
            this.RG_CONTRIBUTION.Controls.Add(this.B_CONTRIBUTION_QUEUE_LOAD);
            this.RG_CONTRIBUTION.Id = "adxRibbonGroup_af895e13c35848c2a2cdace2429a440a";
            this.RG_CONTRIBUTION.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.RG_CONTRIBUTION.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            // 
            // B_CONTRIBUTION_START
            // 
            resources.ApplyResources(this.B_CONTRIBUTION_START, "B_CONTRIBUTION_START");
            this.B_CONTRIBUTION_START.Enabled = false;
            this.B_CONTRIBUTION_START.Id = "adxRibbonButton_56823b6d5b6a4db6954b788a31fdf5a6";
            this.B_CONTRIBUTION_START.Image = 7;
            this.B_CONTRIBUTION_START.ImageList = this.IL_LARGE;
            this.B_CONTRIBUTION_START.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.B_CONTRIBUTION_START.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.B_CONTRIBUTION_START.Size = ObroVik.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            // 
            // B_CONTRIBUTION_STOP
            // 
            resources.ApplyResources(this.B_CONTRIBUTION_STOP, "B_CONTRIBUTION_STOP");
            this.B_CONTRIBUTION_STOP.Enabled = false;
            this.B_CONTRIBUTION_STOP.Id = "adxRibbonButton_5a4f476f520d4e54838885fbbe1ad881";
            this.B_CONTRIBUTION_STOP.Image = 8;
            this.B_CONTRIBUTION_STOP.ImageList = this.IL_LARGE;
            this.B_CONTRIBUTION_STOP.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.B_CONTRIBUTION_STOP.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.B_CONTRIBUTION_STOP.Size = ObroVik.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            // 
            // B_CONTRIBUTION_MONITOR
            // 
            resources.ApplyResources(this.B_CONTRIBUTION_MONITOR, "B_CONTRIBUTION_MONITOR");
            this.B_CONTRIBUTION_MONITOR.Id = "adxRibbonButton_e2e0073c08404e7e8720a4784a8733a9";
            this.B_CONTRIBUTION_MONITOR.Image = 9;
            this.B_CONTRIBUTION_MONITOR.ImageList = this.IL_LARGE;
            this.B_CONTRIBUTION_MONITOR.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.B_CONTRIBUTION_MONITOR.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.B_CONTRIBUTION_MONITOR.Size = ObroVik.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            // 
            // adxRibbonSeparator1
            // 
            this.adxRibbonSeparator1.Id = "adxRibbonSeparator_e3a497619c4f46d3a906a52f0545f33e";
            this.adxRibbonSeparator1.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            // 
            // B_CONTRIBUTION_STATE
            // 
            resources.ApplyResources(this.B_CONTRIBUTION_STATE, "B_CONTRIBUTION_STATE");
            this.B_CONTRIBUTION_STATE.Id = "adxRibbonButton_d5973bae025e4c4f87a6b5facaf6f04e";
            this.B_CONTRIBUTION_STATE.Image = 0;
            this.B_CONTRIBUTION_STATE.ImageList = this.IL_CONTRIBUTION_STATE_LARGE;
            this.B_CONTRIBUTION_STATE.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.B_CONTRIBUTION_STATE.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.B_CONTRIBUTION_STATE.ShowCaption = false;
            this.B_CONTRIBUTION_STATE.Size = ObroVik.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            // 
            // IL_CONTRIBUTION_STATE_LARGE
            // 
            this.IL_CONTRIBUTION_STATE_LARGE.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IL_CONTRIBUTION_STATE_LARGE.ImageStream")));
            this.IL_CONTRIBUTION_STATE_LARGE.TransparentColor = System.Drawing.Color.Transparent;
            this.IL_CONTRIBUTION_STATE_LARGE.Images.SetKeyName(0, "trafficlight_green.png");
            this.IL_CONTRIBUTION_STATE_LARGE.Images.SetKeyName(1, "trafficlight_yellow.png");
            this.IL_CONTRIBUTION_STATE_LARGE.Images.SetKeyName(2, "trafficlight_red.png");
            // 
            // B_CONTRIBUTION_REALTIME_LOAD
            // 
            resources.ApplyResources(this.B_CONTRIBUTION_REALTIME_LOAD, "B_CONTRIBUTION_REALTIME_LOAD");
            this.B_CONTRIBUTION_REALTIME_LOAD.Id = "adxRibbonButton_391f9043e04f4394ad986979647a490a";
            this.B_CONTRIBUTION_REALTIME_LOAD.Image = 0;
            this.B_CONTRIBUTION_REALTIME_LOAD.ImageList = this.IL_REALTIMELOAD_LARGE;
            this.B_CONTRIBUTION_REALTIME_LOAD.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.B_CONTRIBUTION_REALTIME_LOAD.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.B_CONTRIBUTION_REALTIME_LOAD.Size = ObroVik.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            // 
            // IL_REALTIMELOAD_LARGE
            // 
            this.IL_REALTIMELOAD_LARGE.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IL_REALTIMELOAD_LARGE.ImageStream")));
            this.IL_REALTIMELOAD_LARGE.TransparentColor = System.Drawing.Color.Transparent;
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(0, "State0.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(1, "State5.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(2, "State10.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(3, "State15.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(4, "State20.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(5, "State25.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(6, "State30.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(7, "State35.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(8, "State40.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(9, "State45.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(10, "State50.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(11, "State55.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(12, "State60.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(13, "State65.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(14, "State70.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(15, "State75.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(16, "State80.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(17, "State85.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(18, "State90.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(19, "State95.png");
            this.IL_REALTIMELOAD_LARGE.Images.SetKeyName(20, "State100.png");
            // 
            // B_CONTRIBUTION_QUEUE_LOAD
            // 
            resources.ApplyResources(this.B_CONTRIBUTION_QUEUE_LOAD, "B_CONTRIBUTION_QUEUE_LOAD");
            this.B_CONTRIBUTION_QUEUE_LOAD.Id = "adxRibbonButton_186121e8d25249409f8ac1d0b30b6811";
            this.B_CONTRIBUTION_QUEUE_LOAD.Image = 0;
            this.B_CONTRIBUTION_QUEUE_LOAD.ImageList = this.IL_REALTIMELOAD_LARGE;
            this.B_CONTRIBUTION_QUEUE_LOAD.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.B_CONTRIBUTION_QUEUE_LOAD.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.B_CONTRIBUTION_QUEUE_LOAD.Size = ObroVik.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            // 
            // adxRibbonGroup1
            // 
            resources.ApplyResources(this.adxRibbonGroup1, "adxRibbonGroup1");
            this.adxRibbonGroup1.Controls.Add(this.B_INSERT_FIELDMAP);
            this.adxRibbonGroup1.Id = "adxRibbonGroup_f29c67156531493bafdb52ae5c076d5f";
            this.adxRibbonGroup1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup1.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            // 
            // B_INSERT_FIELDMAP
            // 
            resources.ApplyResources(this.B_INSERT_FIELDMAP, "B_INSERT_FIELDMAP");
            this.B_INSERT_FIELDMAP.Enabled = false;
            this.B_INSERT_FIELDMAP.Id = "adxRibbonButton_225e5d5d52794266806993210ad4bd6e";
            this.B_INSERT_FIELDMAP.Image = 3;
            this.B_INSERT_FIELDMAP.ImageList = this.IL_LARGE;
            this.B_INSERT_FIELDMAP.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.B_INSERT_FIELDMAP.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.B_INSERT_FIELDMAP.Size = ObroVik.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.B_INSERT_FIELDMAP.OnClick += new ObroVik.MSO.ADXRibbonOnAction_EventHandler(this.B_INSERT_FIELDMAP_OnClick);
            // 
            // RG_OTHER
            // 
            resources.ApplyResources(this.RG_OTHER, "RG_OTHER");
            this.RG_OTHER.Controls.Add(this.B_CONNECT);
            this.RG_OTHER.Controls.Add(this.btReconnect);
            this.RG_OTHER.Id = "adxRibbonGroup_0ac2320cee6b4824a286756de9b7fde7";
            this.RG_OTHER.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.RG_OTHER.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            // 
            // B_CONNECT
            // 
            resources.ApplyResources(this.B_CONNECT, "B_CONNECT");
            this.B_CONNECT.Id = "adxRibbonButton_2aa363b1321a42cba6250a1b059b7c87";
            this.B_CONNECT.Image = 5;
            this.B_CONNECT.ImageList = this.IL_LARGE;
            this.B_CONNECT.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.B_CONNECT.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.B_CONNECT.Size = ObroVik.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.B_CONNECT.OnClick += new ObroVik.MSO.ADXRibbonOnAction_EventHandler(this.B_CONNECT_OnClick);
            // 
            // btReconnect
            // 
            resources.ApplyResources(this.btReconnect, "btReconnect");
            this.btReconnect.Id = "adxRibbonButton_ea1a4c88a38d49ef9d7dd71711bad766";
            this.btReconnect.Image = 5;
            this.btReconnect.ImageList = this.IL_LARGE;
            this.btReconnect.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btReconnect.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.btReconnect.Size = ObroVik.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            this.btReconnect.Visible = false;
            this.btReconnect.OnClick += new ObroVik.MSO.ADXRibbonOnAction_EventHandler(this.btReconnect_OnClick);
            // 
            // VERSION
            // 
            resources.ApplyResources(this.VERSION, "VERSION");
            this.VERSION.Controls.Add(this.B_SHOW_LOGIN);
            this.VERSION.Controls.Add(this.B_SHOW_PROCESS_EXPLORER);
            this.VERSION.Controls.Add(this.B_SHOW_MESSAGEFORM);
            this.VERSION.Controls.Add(this.L_VERSION);
            this.VERSION.Controls.Add(this.B_ConvertDde2Rtd);
            this.VERSION.Id = "adxRibbonGroup_62119644b7534e99a446172ef6b20c55";
            this.VERSION.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.VERSION.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            // 
            // B_SHOW_LOGIN
            // 
            resources.ApplyResources(this.B_SHOW_LOGIN, "B_SHOW_LOGIN");
            this.B_SHOW_LOGIN.Id = "adxRibbonButton_e24040308eed459a9fc8b89704bfba62";
            this.B_SHOW_LOGIN.Image = 0;
            this.B_SHOW_LOGIN.ImageList = this.IL_NEW;
            this.B_SHOW_LOGIN.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.B_SHOW_LOGIN.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.B_SHOW_LOGIN.OnClick += new ObroVik.MSO.ADXRibbonOnAction_EventHandler(this.B_SHOW_LOGIN_OnClick);
            // 
            // IL_NEW
            // 
            this.IL_NEW.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IL_NEW.ImageStream")));
            this.IL_NEW.TransparentColor = System.Drawing.Color.Transparent;
            this.IL_NEW.Images.SetKeyName(0, "settings.png");
            // 
            // B_SHOW_PROCESS_EXPLORER
            // 
            resources.ApplyResources(this.B_SHOW_PROCESS_EXPLORER, "B_SHOW_PROCESS_EXPLORER");
            this.B_SHOW_PROCESS_EXPLORER.Enabled = false;
            this.B_SHOW_PROCESS_EXPLORER.Id = "adxRibbonButton_3c5a1b4d3a224d26a852a25168fc7516";
            this.B_SHOW_PROCESS_EXPLORER.Image = 4;
            this.B_SHOW_PROCESS_EXPLORER.ImageList = this.IL_LARGE;
            this.B_SHOW_PROCESS_EXPLORER.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.B_SHOW_PROCESS_EXPLORER.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.B_SHOW_PROCESS_EXPLORER.OnClick += new ObroVik.MSO.ADXRibbonOnAction_EventHandler(this.B_SHOW_PROCESS_EXPLORER_OnClick);
            // 
            // B_SHOW_MESSAGEFORM
            // 
            resources.ApplyResources(this.B_SHOW_MESSAGEFORM, "B_SHOW_MESSAGEFORM");
            this.B_SHOW_MESSAGEFORM.Id = "adxRibbonButton_9d812a5fdcd447f4b26827a7fa24f73f";
            this.B_SHOW_MESSAGEFORM.Image = 11;
            this.B_SHOW_MESSAGEFORM.ImageList = this.IL_LARGE;
            this.B_SHOW_MESSAGEFORM.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.B_SHOW_MESSAGEFORM.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.B_SHOW_MESSAGEFORM.OnClick += new ObroVik.MSO.ADXRibbonOnAction_EventHandler(this.B_SHOW_MESSAGEFORM_OnClick);
            // 
            // L_VERSION
            // 
            resources.ApplyResources(this.L_VERSION, "L_VERSION");
            this.L_VERSION.Id = "adxRibbonLabel_5310156ec5d9426eb81ab1e02e3e35bf";
            this.L_VERSION.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            // 
            // B_ConvertDde2Rtd
            // 
            resources.ApplyResources(this.B_ConvertDde2Rtd, "B_ConvertDde2Rtd");
            this.B_ConvertDde2Rtd.Enabled = false;
            this.B_ConvertDde2Rtd.Id = "adxRibbonButton_9a93c7444aa24d738b85b8b094b1a5b6";
            this.B_ConvertDde2Rtd.Image = 3;
            this.B_ConvertDde2Rtd.ImageList = this.IL_LARGE;
            this.B_ConvertDde2Rtd.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.B_ConvertDde2Rtd.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.B_ConvertDde2Rtd.OnClick += new ObroVik.MSO.ADXRibbonOnAction_EventHandler(this.B_ConvertDde2Rtd_OnClick);
            // 
            // adxExcelEvents
            // 
            this.adxExcelEvents.NewWorkbook += new ObroVik.MSO.ADXHostActiveObject_EventHandler(this.adxExcelEvents_NewWorkbook);
            this.adxExcelEvents.SheetCalculate += new ObroVik.MSO.ADXHostActiveObject_EventHandler(this.adxExcelEvents_SheetCalculate);
            this.adxExcelEvents.SheetChange += new ObroVik.MSO.ADXExcelSheet_EventHandler(this.adxExcelEvents_SheetChange);
            this.adxExcelEvents.WorkbookOpen += new ObroVik.MSO.ADXHostActiveObject_EventHandler(this.adxExcelEvents_WorkbookOpen);
            this.adxExcelEvents.WorkbookBeforeClose += new ObroVik.MSO.ADXHostBeforeAction_EventHandler(this.adxExcelEvents_WorkbookBeforeClose);
            this.adxExcelEvents.WorkbookBeforeSave += new ObroVik.MSO.ADXHostBeforeSave_EventHandler(this.adxExcelEvents_WorkbookBeforeSave);
            this.adxExcelEvents.WorkbookBeforePrint += new ObroVik.MSO.ADXHostBeforeAction_EventHandler(this.adxExcelEvents_WorkbookBeforePrint);
            // 
            // adxRibbonButton1
            // 
            resources.ApplyResources(this.adxRibbonButton1, "adxRibbonButton1");
            this.adxRibbonButton1.Id = "adxRibbonButton_743cf56430af458b842cb7da26fb6725";
            this.adxRibbonButton1.Image = 1;
            this.adxRibbonButton1.ImageList = this.IL_CONTRIBUTION_STATE_LARGE;
            this.adxRibbonButton1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButton1.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            this.adxRibbonButton1.ShowCaption = false;
            this.adxRibbonButton1.Size = ObroVik.MSO.ADXRibbonXControlSize.RibbonXControlSizeLarge;
            // 
            // adxRibbonCheckBox1
            // 
            resources.ApplyResources(this.adxRibbonCheckBox1, "adxRibbonCheckBox1");
            this.adxRibbonCheckBox1.Id = "adxRibbonCheckBox_b6ff2c10f8364f218e2c42b5bd04b311";
            this.adxRibbonCheckBox1.Ribbons = ObroVik.MSO.ADXRibbons.Excel;
            // 
            // taskPanesManager
            // 
            this.taskPanesManager.Items.Add(this.adxExcelTaskPanesCollectionItem1);
            this.taskPanesManager.SetOwner(this);
            // 
            // adxExcelTaskPanesCollectionItem1
            // 
            this.adxExcelTaskPanesCollectionItem1.AllowedDropPositions = ObroVik.XL.ADXExcelAllowedDropPositions.Top | ObroVik.XL.ADXExcelAllowedDropPositions.Bottom | ObroVik.XL.ADXExcelAllowedDropPositions.Left | ObroVik.XL.ADXExcelAllowedDropPositions.Right;
            this.adxExcelTaskPanesCollectionItem1.AlwaysShowHeader = true;
            this.adxExcelTaskPanesCollectionItem1.DefaultRegionState = ObroVik.XL.ADXRegionState.Hidden;
            this.adxExcelTaskPanesCollectionItem1.Position = ObroVik.XL.ADXExcelTaskPanePosition.Bottom;
            this.adxExcelTaskPanesCollectionItem1.TaskPaneClassName = "MarketManager.Ui.Addin.Controls.DaxlTaskPane";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.HandleShortcuts = true;
            this.RegisterForAllUsers = true;
            this.SupportedApps = ObroVik.MSO.ADXOfficeHostApp.ohaExcel;
            this.AddinInitialize += new ObroVik.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
            this.AddinStartupComplete += new ObroVik.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
            this.AddinBeginShutdown += new ObroVik.MSO.ADXEvents_EventHandler(this.AddinModule_AddinBeginShutdown);
            this.OnError += new ObroVik.MSO.ADXError_EventHandler(this.AddinModule_OnError);

        }
    }
}
