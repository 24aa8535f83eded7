/*
 * Numbers image ids in blocks by prefix: controls from 100, status 1000, tables 1100, worksheets
 * 1200, navigation 1300, pane headers 1400, most Values_ ids 2000, charts 3000, chart types 3500,
 * commands 4000, screener ratings 5000, misc 10000 and other parts' images 11000. Every member has
 * an explicit number, so adding or reordering members never shifts another's value. The closing
 * names are aliases of existing values, not new images.
 */
namespace MarketManager.Ui.Look
{
	/// <summary>
	/// The underlying type is int, so a cast such as (ImageId)1200 gives Worksheet_Key, which
	/// compares equal to its alias Key.
	/// </summary>
	public enum ImageId
	{
		/// <summary>
		/// None takes 0 implicitly, so default(ImageId) and an unset field read as None, and as its
		/// alias Empty.
		/// </summary>
		None,

		/// <summary>
		/// Control_ ids run without a gap from 100 to 155, so a new one would take 156, still below
		/// the 1000 block.
		/// </summary>
		Control_GalsatoPage       = 100,
		Control_QuoteList     = 101,
		Control_FullQuote     = 102,
		Control_AllFields     = 103,
		Control_ArbitrageList = 104,
		Control_Browser       = 105,
		Control_Alert         = 106,
		Control_Calculator    = 107,
		Control_Contact       = 108,
		Control_CompanyData   = 109,
		Control_EarningEstimates = 110,
		Control_FundsPortrait = 111,
		Control_Excel         = 112,
		Control_ExchangeCalendar = 113,
		Control_HistoricalChart = 114,
		Control_HistoricalData = 115,
		Control_Ticker = 116,
		Control_YieldCurves   = 117,
		Control_IntradayChart = 118,
		Control_Matrix        = 119,
		Control_News          = 120,
		Control_NewsAlert = 121,
		Control_NewsSearch = 122,
		Control_OpenOffice    = 123,
		Control_Portfolio     = 124,
		Control_QuoteIndex    = 125,
		Control_Reuters       = 126,
		Control_TheScreener   = 127,
		Control_TheScreenerPdf = 128,
		Control_TimeAndSales  = 129,
		Control_TimeAndSalesVertical = 130,
		Control_TopFlop    = 131,
		Control_TopFlopIndex    = 132,
		Control_VerticalQuote = 133,
		Control_VisualQuote = 134,
		Control_Search		= 135,
		Control_PrintPreview	= 136,
		Control_PortfolioImport = 137,
		Control_Octopus = 138,
		Control_MacroeconomicCalendar = 139,
		Control_ValorDataBrowser = 140,
		Control_PlatowLetter = 141,
		Control_AttraxBrowser = 142,
		Control_TopFonds = 143,
		Control_VRLogo = 144,
		Control_At = 145,
		Control_GalsatoAnalyser = 146,
		Control_Analysis = 147,
		Control_TopsFlops = 148,
		Control_Calendar = 149,
		Control_TimeSeries = 150,
		Control_TreeMap = 151,
		Control_Chains = 152,
		Control_ChainChart = 153,
		Control_About = 154,
		Control_CustomerService = 155,


		/// <summary>
		/// The four Status_ ids take 1000 to 1003, and nothing uses 1004 to 1099.
		/// </summary>
		Status_Connected            = 1000,
		Status_Disconnected         = 1001,
		Status_PartiallyConnected   = 1002,
		Status_Unknown              = 1003,

		Table_Unsorted    = 1100,
		Table_Ascending   = 1101,
		Table_Descending  = 1102,
		Table_Locked      = 1103,
		Table_UnLocked    = 1104,

		/// <summary>
		/// Worksheet_ ids take 1200 to 1202, and the aliases Key, ReadOnlyBankOrdner and
		/// KeyAndReadOnlyBankOrdner below point at these three in that order.
		/// </summary>
		Worksheet_Key    = 1200,
		Worksheet_Lock    = 1201,
		Worksheet_KeyLock    = 1202,
		
		/// <summary>
		/// Navigation_ sub-blocks start at 1300, 1320 and 1340; this one uses 1300 to 1307, leaving
		/// 1308 to 1319 free.
		/// </summary>
		Navigation_First                   = 1300,
		Navigation_Previous                = 1301,
		Navigation_Next                    = 1302,
		Navigation_Last                    = 1303,
		Navigation_FirstUp                 = 1304,
		Navigation_LastDown                = 1305,
		Navigation_NextUp                  = 1306,
		Navigation_PreviousDown            = 1307,

		Navigation_Browser_Back            = 1320,
		Navigation_Browser_Forward         = 1321,

		/// <summary>
		/// The Pages_ ids, 1340 to 1343, end right where NavigationTab_ begins at 1344. A fifth
		/// Pages_ id given 1344 would compile silently as an alias of NavigationTab_First.
		/// </summary>
		Navigation_Pages_Back = 1340,
		Navigation_Pages_Forward = 1341,
		Navigation_Pages_Previous = 1342,
		Navigation_Pages_Next = 1343,


		/// <summary>
		/// NavigationTab_ runs 1344 to 1359 without a gap: four plain ids, their _Disabled forms,
		/// four Up/Down ids, then their _Disabled forms.
		/// </summary>
		NavigationTab_First                   = 1344,
		NavigationTab_Last                    = 1345,
		NavigationTab_Next                    = 1346,
		NavigationTab_Previous                = 1347,
		/// <summary>
		/// Each _Disabled id is its plain partner plus 4, as NavigationTab_First 1344 and
		/// NavigationTab_First_Disabled 1348; the Up/Down pairs below keep the same offset.
		/// </summary>
		NavigationTab_First_Disabled                   = 1348,
		NavigationTab_Last_Disabled                    = 1349,
		NavigationTab_Next_Disabled                    = 1350,
		NavigationTab_Previous_Disabled                = 1351,
		NavigationTab_FirstUp                 = 1352,
		NavigationTab_LastDown                = 1353,
		NavigationTab_NextUp                  = 1354,
		NavigationTab_PreviousDown            = 1355,

		NavigationTab_FirstUp_Disabled                = 1356,
		NavigationTab_LastDown_Disabled               = 1357,
		NavigationTab_NextUp_Disabled                 = 1358,
		NavigationTab_PreviousDown_Disabled           = 1359,


		/// <summary>
		/// ControlHeader_ ids fall in two runs, 1400 to 1404 and 1450 to 1457, leaving 1405 to 1449
		/// free.
		/// </summary>
		ControlHeader_DockFormClose = 1400,
		ControlHeader_Bookmark = 1401,
		ControlHeader_Replace = 1402,
		ControlHeader_CompositeKeyActive = 1403,
		ControlHeader_CompositeKeyInactive = 1404,

		/// <summary>
		/// Each news header id from 1450 to 1453 has an alias below: NewsSearch, AutomaticNewsYes,
		/// AutomaticNewsNo and News.
		/// </summary>
		ControlHeader_NewsSearch = 1450,
		ControlHeader_ShowStoryOn = 1451,
		ControlHeader_ShowStoryOff = 1452,
		ControlHeader_ShowNewsMainindex = 1453,

		ControlHeader_DialogFormClose = 1454,
		ControlHeader_Min = 1455,
		ControlHeader_WindowMin = 1456,
		ControlHeader_WindowMax = 1457,



		Values_HasNews       = 2000,
		Values_Trend_Down    = 2001,
		Values_Trend_StrongDown = 2002,
		Values_Trend_Neutral = 2003,
		Values_Trend_Neutral_Positive = 204,
		Values_Trend_Neutral_Negative = 205,
		Values_Trend_Up         = 2006,
		Values_Trend_StrongUp   = 2007,
		/// <summary>
		/// The three Values_Gis_ ids are what the IMAGE_SHEET_ aliases below resolve to, so
		/// renumbering one moves both names.
		/// </summary>
		Values_Gis_HasDZPib     = 2008,
		Values_Gis_HasVRDerivatives  = 2009,
		Values_Gis_HasDZResearch  = 20010,

		Values_NavigatorControl = 20011,
		Values_NavigatorFolderClosed = 2012,
		Values_NavigatorFolderOpen = 2013,
		Values_NavigatorWorksheet = 2014,


		/// <summary>
		/// Chart_ ids run without a gap from 3000 to 3040, and 3041 to 3499 stay free before
		/// ChartType_.
		/// </summary>
		Chart_DeleteDrawingtools			= 3000,
		Chart_Compression					= 3001,
		Chart_IncreaseTimespan				= 3002,
		Chart_DecreaseTimespan				= 3003,
		Chart_ToggleTradingSystem			= 3004,
		Chart_HideDrawingTools				= 3005,
		Chart_GridLines						= 3006,
		Chart_AddIndicator					= 3007,
		Chart_CorporateActionsDividends		= 3008,
		Chart_SetTickType					= 3009,
		Chart_LegendTables					= 3010,
		Chart_Logarithmic					= 3011,
		Chart_NewSubChart					= 3012,
		Chart_Period						= 3013,
		Chart_Percentage					= 3014,
		Chart_ToggleVolume					= 3015,
		Chart_MiscellaneousTools			= 3016,
		Chart_FibonacciTools				= 3017,
		Chart_Cursor						= 3018,
		Chart_VerticalLine					= 3019,
		Chart_CrosshairCursor				= 3020,
		Chart_Line							= 3021,
		Chart_Parallels						= 3022,
		Chart_HorizontalSegments			= 3023,
		Chart_VerticalSegments				= 3024,
		Chart_HorizontalLine				= 3025,
		Chart_Fan							= 3026,
		Chart_FibonacciCircle				= 3027,			
		Chart_Timezones						= 3028,
		Chart_Ellipse						= 3029,
		Chart_Text							= 3030,
		Chart_Zoom							= 3031,
		Chart_ZoomRange						= 3032,
		Chart_ZoomIn						= 3033,
		Chart_ZoomOut						= 3034,
		Chart_ShowNews						= 3035,
		Chart_Template						= 3036,
		Chart_PrintAsIs						= 3037,
		Chart_PrintAspect					= 3038,
		Chart_PrintMaximised				= 3039,
		Chart_StyleUndo						= 3040,




		/// <summary>
		/// ChartType_ ids take 3500 to 3514 without a gap, and none has an alias.
		/// </summary>
		ChartType_Bar             = 3500,
		ChartType_Candle             = 3501,
		ChartType_CandleVolume            = 3502,
		ChartType_Chronographics              = 3503,
		ChartType_Column             = 3504,
		ChartType_EquiVolume            = 3505,
		ChartType_Kagi              = 3506,
		ChartType_Line             = 3507,
		ChartType_Mountain             = 3508,
		ChartType_PointAndFigure             = 3509,
		ChartType_Points             = 3510,
		ChartType_Range             = 3511,
		ChartType_Renko             = 3512,
		ChartType_Step             = 3513,
		ChartType_ThreeLineBreak  = 3514,

		/// <summary>
		/// Command_ ids run from 4000 to 4041. Several come as an enabled id followed by a
		/// _Disabled id, as Configure 4000 and 4001 or AddFilter 4011 and 4012.
		/// </summary>
		Command_Configure					= 4000,
		Command_Configure_Disabled			= 4001,
		Command_Delete						= 4002,
		Command_Refresh						= 4003,
		Command_Print						= 4004,
		Command_Open						= 4005,
		Command_Save						= 4006,
		Command_SaveAs						= 4007,
		Command_Home						= 4008,
		Command_StopNavigation				= 4009,
		Command_PdfViewer					= 4010,
		Command_AddFilter					= 4011,
		Command_AddFilter_Disabled			= 4012,
		Command_RemoveFilter				= 4013,
		Command_RemoveFilter_Disabled		= 4014,
		Command_ClearFilters				= 4015,
		Command_ClearFilters_Disabled		= 4016,
		Command_ExpandHorizontal			= 4017,
		Command_CollapseHorizontal			= 4018,
		Command_ExpandVertical				= 4019,
		Command_CollapseVertical			= 4020,
		Command_Clipboard					= 4021,
		Command_Intraday					= 4022,
		Command_AddWorksheet				= 4023,
		/// <summary>
		/// The check and option box ids put each state's _Disabled form one higher, except
		/// CheckBoxUnchecked at 4024, whose _Disabled form is 4026; 4025 is used nowhere in the
		/// enum.
		/// </summary>
		Command_CheckBoxUnchecked		    = 4024,
		Command_CheckBoxUnchecked_Disabled  = 4026,
		Command_CheckBoxChecked	            = 4027,
		Command_CheckBoxChecked_Disabled	= 4028,
		Command_OptionButtonUnchecked       = 4029,
		Command_OptionButtonUnchecked_Disabled = 4030,
		Command_OptionButtonChecked	        = 4031,
		Command_OptionButtonChecked_Disabled = 4032,
		/// <summary>
		/// From Command_Play on, ids have no _Disabled forms. Command_Close, Command_Search and
		/// Command_Bookmark are the targets of ActionClose, IESearche and IEBookmark.
		/// </summary>
		Command_Play                        = 4033,
		Command_ExpandVerticalSmall         = 4034,
		Command_Close						= 4035,
		Command_Pinned						= 4036,
		Command_Unpinned					= 4037,
		Command_ExpandVerticalMini			= 4038,
		Command_Search						= 4039,
		Command_DeleteSmall					= 4040,
		Command_Bookmark					= 4041,


		/// <summary>
		/// TheScreener_ ids give each rating kind its own hundred: evaluations 5000 to 5004, risk
		/// 5100 to 5102, trading 5200 to 5202.
		/// </summary>
		TheScreener_Evaluation_StrongPositive = 5000,
		TheScreener_Evaluation_Positive       = 5001,
		TheScreener_Evaluation_Neutral        = 5002,
		TheScreener_Evaluation_Negative       = 5003,
		TheScreener_Evaluation_StrongNegative = 5004,

		TheScreener_Risk_Low    = 5100,
		TheScreener_Risk_Medium = 5101,
		TheScreener_Risk_High   = 5102,

		TheScreener_Trading_Buy  = 5200,
		TheScreener_Trading_Hold = 5201,
		TheScreener_Trading_Sell = 5202,

		

		/// <summary>
		/// Misc_ ids begin at 10000 and skip 10008, so Misc_MessageBoxQuery is 10009. PowerSelector
		/// ends the block at 10015 without the Misc_ prefix.
		/// </summary>
		Misc_Warning                    = 10000,
		Misc_ReportLogo                 = 10001,
		Misc_LogonNotification          = 10002,
		Misc_Gis_AdvertisementHelper    = 10003,
		Misc_Check                      = 10004,
		Misc_CheckSmall					= 10005,
		Misc_NavigatorSplitter			= 10006,
		Misc_ToolBarSplitter			= 10007,
		Misc_MessageBoxQuery			= 10009,
		Misc_MessageBoxError			= 10010,
		Misc_MessageBoxInfo				= 10011,
		Misc_MessageBoxWarning			= 10012,
		Misc_AppLogoLarge               = 10013,
		Misc_AppLogoSmall               = 10014,
		PowerSelector                   = 10015,

		/// <summary>
		/// Images of other parts that have their own number: the matrix cells (023), the search (029)
		/// and the workspace tree (022) from 11000.
		/// </summary>
		ActiveAndUpdated                = 11000,
		/// <summary>
		/// The UltraTree ids take 11001 to 11004, right after ActiveAndUpdated at 11000; no id in
		/// this block has an alias.
		/// </summary>
		UltraTreeControl                = 11001,
		UltraTreeWorksheet              = 11002,
		UltraTreeFolderOpen             = 11003,
		UltraTreeFolderClosed           = 11004,
		Arrow11                         = 11005,
		Arrow17                         = 11006,
		Expand                          = 11007,
		Up                              = 11008,
		MenuOverlay1                    = 11009,
		ResetAll_BlueArrows             = 11010,
		SortMenuButton                  = 11011,
		FormatBuyMedium                 = 11012,
		FormatBuyBidMedium              = 11013,
		FormatHoldMedium                = 11014,
		FormatSellMedium                = 11015,
		FormatSellAskMedium             = 11016,
		ICON_SEARCH_DELETE_ALL          = 11017,
		ICON_SEARCH_DELETE_SELECTED     = 11018,
		ICON_SEARCH_DOWN                = 11019,
		ICON_SEARCH_UP                  = 11020,
		ICON_SEARCH_INSERT_ALL          = 11021,
		ICON_SEARCH_INSERT_SELECTED     = 11022,
		// The search criteria header's and boxes' icons in a look without a disabled image set (Theme.GetImageDisabled).
		ResetAll_BlueArrows_Disabled    = 11023,
		/// <summary>
		/// These _Disabled ids keep no fixed offset from their partners: Arrow11 is 11005 and
		/// Arrow11_Disabled 11026, while MenuOverlay1 is 11009 and MenuOverlay1_Disabled 11024.
		/// </summary>
		MenuOverlay1_Disabled           = 11024,
		SortMenuButton_Disabled         = 11025,
		Arrow11_Disabled                = 11026,
		Arrow17_Disabled                = 11027,

		/// <summary>
		/// Names other parts give images that stand above: the browser toolbar (021), the pane
		/// header buttons and worksheet images of the main window (022), the matrix cells (023),
		/// the quote list (026) and the search (029).
		/// </summary>
		Empty                           = None,
		/// <summary>
		/// Every alias from Empty to ActionClose points at an existing member, so none adds a
		/// number. Because two names share one value, a switch cannot use both as case labels, and
		/// ToString on that value may return either name.
		/// </summary>
		IEBack                          = Navigation_Browser_Back,
		IEForward                       = Navigation_Browser_Forward,
		IEStop                          = Command_StopNavigation,
		IERefreshe                      = Command_Refresh,
		IEHome                          = Command_Home,
		IESearche                       = Command_Search,
		IEPrint                         = Command_Print,
		IEBookmark                      = Command_Bookmark,
		DocumentPreview                 = Control_PrintPreview,
		WindowReplace                   = ControlHeader_Replace,
		SymbolYes                       = ControlHeader_CompositeKeyActive,
		SymbolNo                        = ControlHeader_CompositeKeyInactive,
		News                            = ControlHeader_ShowNewsMainindex,
		NewsSearch                      = ControlHeader_NewsSearch,
		AutomaticNewsYes                = ControlHeader_ShowStoryOn,
		AutomaticNewsNo                 = ControlHeader_ShowStoryOff,
		/// <summary>
		/// CloseWindow is ControlHeader_DockFormClose at 1400, not ControlHeader_DialogFormClose at
		/// 1454.
		/// </summary>
		CloseWindow                     = ControlHeader_DockFormClose,
		MinWindow                       = ControlHeader_WindowMin,
		MaxWindow                       = ControlHeader_WindowMax,
		/// <summary>
		/// MoveToBookmark is the header bookmark at 1401, while IEBookmark is the command one at
		/// 4041, so the two compare unequal.
		/// </summary>
		MoveToBookmark                  = ControlHeader_Bookmark,
		Key                             = Worksheet_Key,
		ReadOnlyBankOrdner              = Worksheet_Lock,
		KeyAndReadOnlyBankOrdner        = Worksheet_KeyLock,
		IMAGE_SHEET_PIB                 = Values_Gis_HasDZPib,
		IMAGE_SHEET_DZRESEARCH          = Values_Gis_HasDZResearch,
		IMAGE_SHEET_DZ_VR_LOGO          = Values_Gis_HasVRDerivatives,
		Delete                          = Command_Delete,
		ActionClose                     = Command_Close,
	}
}
