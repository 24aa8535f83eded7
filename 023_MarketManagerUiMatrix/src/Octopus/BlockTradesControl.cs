/*
 * A WinForms control shows a live list of block trades in a grid, with a market combo and a class
 * combo in its header. Markets are built from BlockTrades metadata; picking a market fills the
 * class combo, and picking a class disposes any earlier BlockTrades stream, clears the grid and
 * opens a new stream whose insert and change events add or refill rows. A dictionary ties each
 * trade to its grid row so that change events and mouse hits can find it. The chosen market, sec
 * type and class are written into serializableProperties.DataConfig, and a saved config is
 * restored once, when markets are first built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.DataLinking.BlockTrades;
using MarketManager.Data.Common;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Matrix.TimeAndSales;
using ColumnHeader = MarketManager.Ui.Matrix.TimeAndSales.ColumnHeader;
using MarketManager.Ui.Tools;

using Raldator.Util;

using Infragistics.Win.UltraWinToolbars;

namespace MarketManager.Ui.Matrix.Octopus
{
	//
	// Bestandteil von Octopus, deshalb in solches MatrixProjekt
	//
	public class BlockTradesControl: UserControl, IControlType, ISerializableControl, IOpenSizeControl,
											IDisplayedNotificationControl, IBookmarkControl, IToolEventHandler, IFillDataObjectControl, IDataContextOwner
	{
		private const string traceClassId = "BlockTradesControl";
		
		private const string headingsKey = "OctopusBlockTrades";
		private const string translationPrefix = "BlockTradesControl_";

		/// <summary>
		/// CheckRowMaxCount compares the table's row count against this bound.
		/// </summary>
		private const int maxRowCount = 10000;

		#region IBookmarkControl
	
		/// <summary>
		/// Holds the persisted state; DataConfig is replaced on each market selection and its
		/// ClassId is rewritten on each RequestData.
		/// </summary>
		private BlockTradesControlProperties serializableProperties;

		#endregion // IBookmarkControl

		#region Columns

		private const string columnTimeId = "FieldId_Time";
		private const string columnTypeId = "FieldId_Type";
		private const string columnClassId = "FieldId_Class";
		private const string columnYearId = "FieldId_Year";
		private const string columnMonthId = "FieldId_Month";
		private const string columnStrikeId = "FieldId_Strike";
		private const string columnVolumeId = "FieldId_Volume";
		private const string columnTotalVolumeId = "FieldId_TotalVolume";
		private const string columnPriceId = "FieldId_Price";
		
		/// <summary>
		/// Null when nothing was saved, and set to null by ApplyInitialConfig after its first
		/// attempt, so the restore happens at most once.
		/// </summary>
		private BlockTradesConfig initialConfig = null;

		/// <summary>
		/// Makes ControlDisplayed restore container and scroll values only on the first display.
		/// </summary>
		private bool isDisplayedOnce = false;
		
		/// <summary>
		/// Resolved by field id in InitializeGrid; they stay null when the grid has no table.
		/// FillRow hands them to CellHelper.
		/// </summary>
		private ColumnHeader columnTime = null;
		private ColumnHeader columnType = null;
		private ColumnHeader columnClass = null;
		private ColumnHeader columnYear = null;
		private ColumnHeader columnMonth = null;
		private ColumnHeader columnStrike = null;
		private ColumnHeader columnVolume = null;
		private ColumnHeader columnTotalVolume = null;
		private ColumnHeader columnPrice = null;

		#endregion // Columns

		//
		// Data
		//

		private BlockTrades blockTrades;
		/// <summary>
		/// Filled by InsertRow and read by blockTrades_BlockTradeChanged and GetBlockTrade; it owns
		/// the rows, which ClearRows disposes. Dictionary.Add throws if the same trade is inserted
		/// twice. Set to null in Dispose.
		/// </summary>
		private System.Collections.Generic.Dictionary<BlockTrade, MarketManager.Ui.Matrix.TimeAndSales.Row> rows = new System.Collections.Generic.Dictionary<BlockTrade, Row>();

		#region BlockTradesMouseInputHelper

		/// <summary>
		/// Hooks the grid's mouse events through its base class and remembers the trade under the
		/// last mouse-up, so the popup menu and FillDataObject act on it.
		/// </summary>
		private class BlockTradesMouseInputHelper: MouseInputHelperBase
		{
			private const string popupMenuKey = "PM_OCTOPUS_BLOCKTRADES";
			
			private BlockTradesControl parent;

			/// <summary>
			/// Trade under the cursor at the last mouse-up of any button; null when the button was
			/// released outside a row.
			/// </summary>
			private BlockTrade blockTrade = null;

			public BlockTradesMouseInputHelper(BlockTradesControl parent)
				: base(parent.grid, parent)
			{
				if (parent == null)
				{
					throw new ArgumentNullException("parent");
				}
				this.parent = parent;
			}

			/// <summary>
			/// Leaves dataObject unchanged when no trade was under the last mouse-up; otherwise
			/// fills its field lists from that trade's instrument.
			/// </summary>
			public override void FillDataObject(DataObject dataObject)
			{
				if (blockTrade != null)
				{
					dataObject.SetFieldLists(new FieldLists(blockTrade.Instrument));
				}
			}

			/// <summary>
			/// Only the left button opens the full quote, and only when the double-click lands on a
			/// row that maps to a trade.
			/// </summary>
			protected override void control_MouseDoubleClick(object sender, MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Left)
				{
					BlockTrade trade = parent.GetBlockTrade(e.Y);
					if (trade != null)
					{
						DataObject dataObject = new DataObject();
						dataObject.SetFieldLists(new FieldLists(trade.Instrument));
						OpenFullQuote(dataObject);
					}
				}
			}

			protected override void control_MouseUp(object sender, MouseEventArgs e)
			{
				// Set before the button check, so a left release also updates the trade that
				// FillDataObject uses.
				blockTrade = parent.GetBlockTrade(e.Y);
				if (e.Button == MouseButtons.Right)
				{
					ShowPopupMenu(popupMenuKey);
				}
			}
		}

		#endregion // BlockTradesMouseInputHelper

		private BlockTradesMouseInputHelper mouseInputHelper;

		private ThemeManagerHelper themeManagerHelper;
		private ContentPainter painter;

		/// <summary>
		/// Only BlockTradesControlProperties are accepted; a copy of the saved DataConfig is kept as
		/// initialConfig to be applied once markets are loaded (the first request clears DataConfig's class).
		/// </summary>
		public BlockTradesControl(ISerializableProperties serializableProperties)
		{
			if (serializableProperties is BlockTradesControlProperties)
			{
				this.serializableProperties = (BlockTradesControlProperties) serializableProperties;
				BlockTradesConfig saved = this.serializableProperties.DataConfig;
				// Copies the values rather than keeping the reference, because RequestData and
				// InitializeClasses change the saved DataConfig before the markets may be loaded.
				initialConfig = saved == null ? null : new BlockTradesConfig(saved.MarketId, saved.SecType, saved.ClassId);
			}
			else
			{
				throw new ArgumentOutOfRangeException("serializableProperties", "SerializableProperties wrong type.");
			}
			
			InitializeComponent();

			// RequestData opens no stream while datacontext is null, so the context is obtained
			// before the grid and markets are set up.
			datacontext = MainUi.Instance.DataCore.DataContextManager.GetContext(this);
			datacontext.ConnectionStatusChanged += new EventHandler<DataContext.ConnectionStatusChangedEventArgs>(dataContext_ConnectionStatusChanged);
			
			InitializeGrid();
			InitializeMarkets();

			// ApplyAppearanceChanges uses header and grid, which InitializeComponent has already
			// created.
			themeManagerHelper = new ThemeManagerHelper(new ThemeManagerHelper.ApplyAppearanceChangesDelegate(ApplyAppearanceChanges), this.serializableProperties);
			// Created last because its base constructor receives parent.grid.
			mouseInputHelper = new BlockTradesMouseInputHelper(this);
		} 

		public BlockTradesControl()
			: this(new BlockTradesControlProperties())
		{
		}

		#region Helpers

		private string TraceInstanceId
		{
			get
			{
				return GetHashCode().ToString();
			}
		}

		//
		//	Helpers
		//
		private MarketInfo SelectedMarketInfo
		{
			get
			{
				return GetSelectedValue(marketSelector) as MarketInfo;
			}
		}

		private BlockTradeClass SelectedClass
		{
			get
			{
				return GetSelectedValue(classSelector) as BlockTradeClass;
			}
		}

		/// <summary>
		/// Returns the Value of the selected item, or null when nothing is selected; the callers'
		/// "as" casts also give null for a value of another type.
		/// </summary>
		private static object GetSelectedValue(ThemeCombo comboEditor)
		{
			ThemeComboItem item = comboEditor.SelectedItem;
			if (item != null)
			{
				return item.Value;
			}

			return null;
		}

		/// <summary>
		/// Null until the grid exists, and every caller checks for that.
		/// </summary>
		private TableManagement Table
		{
			get
			{
				if (grid != null)
				{
					return grid.TableManagement;
				}
				return null;
			}
		}

		/// <summary>
		/// Linear scan of the visible rows for the first one in GetVisibleRows order whose range
		/// [Y, Y + Height] contains y. Both ends are inclusive: with rows at Y = 0 and Y = 17 and a
		/// height of 17, y = 17 lies in both ranges, and the one enumerated first wins.
		/// </summary>
		private Row GetRow(int y)
		{
			TableManagement table = Table;
			if (table != null)
			{
				foreach (Row row in table.GetVisibleRows())
				{
					Point position = row.RelativeLocation;
					if (y >= position.Y)
					{
						if (y <= (position.Y + row.Height))
						{
							return row;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Reverse lookup through the dictionary by row reference, linear in the number of trades;
		/// null when y hits no row or the row belongs to no trade.
		/// </summary>
		private BlockTrade GetBlockTrade(int y)
		{
			Row searchRow = GetRow(y);
			if (searchRow != null)
			{
				foreach (System.Collections.Generic.KeyValuePair<BlockTrade, Row> pair in rows)
				{
					if (pair.Value == searchRow)
					{
						return pair.Key;
					}
				}
			}
			return null;
		}

		#endregion // Helpers

		#region Grid things

		/// <summary>
		/// Builds the columns from the heading definition under headingsKey, then resolves each
		/// header by its field id for FillRow.
		/// </summary>
		private void InitializeGrid()
		{
			TableManagement table = Table;
			if (table != null)
			{
				table.CreateColumnsFromHeading(headingsKey, false, true);

				columnTime = ColumnHelper.GetColumn(table, columnTimeId);
				columnType = ColumnHelper.GetColumn(table, columnTypeId);
				columnClass = ColumnHelper.GetColumn(table, columnClassId);
				columnYear = ColumnHelper.GetColumn(table, columnYearId);
				columnMonth = ColumnHelper.GetColumn(table, columnMonthId);
				columnStrike = ColumnHelper.GetColumn(table, columnStrikeId);
				columnVolume = ColumnHelper.GetColumn(table, columnVolumeId);
				columnTotalVolume = ColumnHelper.GetColumn(table, columnTotalVolumeId);
				columnPrice = ColumnHelper.GetColumn(table, columnPriceId);
			}
		}

		/// <summary>
		/// Trims from the top in blocks: 10001 rows become 9001 after the first 1000 are removed.
		/// </summary>
		private void CheckRowMaxCount()
		{
			TableManagement table = Table;
			if (table != null)
			{
				if (table.Rows.Count > maxRowCount)
				{
					table.Rows.RemoveRange(0, 1000);
				}
			}
		}

		/// <summary>
		/// Every row gets a fixed height of 17, and the hit test in GetRow(int) uses that height.
		/// </summary>
		private Row GetRow()
		{
			Row row = new Row();
			row.Height = 17;
			return row;
		}

		/// <summary>
		/// Nullable fields are written only when they have a value, and nothing clears those cells
		/// otherwise, so a refill keeps their earlier text. The month is padded to two digits, for
		/// example 3 becomes "03".
		/// </summary>
		private void FillRow(Row row, BlockTrade blockTrade)
		{
			CellHelper.SetText(row, columnTime, blockTrade.TimeStamp, DateTimeField.DateTimeDisplayType.ISO_Date_Time);
			CellHelper.SetText(row, columnType, blockTrade.Type);
			CellHelper.SetText(row, columnClass, blockTrade.Class);
			if (blockTrade.Maturity.HasValue)
			{
				CellHelper.SetText(row, columnYear, blockTrade.Maturity.Value.Year.ToString());
				CellHelper.SetText(row, columnMonth, blockTrade.Maturity.Value.Month.ToString("00"));
			}
			if (blockTrade.Strike.HasValue)
			{
				CellHelper.SetText(row, columnStrike, blockTrade.Strike.Value);
			}	
			if (blockTrade.Volume.HasValue)
			{
				CellHelper.SetText(row, columnVolume, blockTrade.Volume.Value);
			}
			if (blockTrade.TotalVolume.HasValue)
			{
				CellHelper.SetText(row, columnTotalVolume, blockTrade.TotalVolume.Value);
			}
			CellHelper.SetText(row, columnPrice, blockTrade.Price);
		}

		/// <summary>
		/// The index comes from the insert event. If it equals the row count the row is appended;
		/// if it is lower, the row is inserted there; if it is higher, the trade is logged and
		/// dropped and never enters the dictionary. With 5 rows: index 5 appends, index 2 inserts
		/// before the third row, and index 7 is dropped.
		/// </summary>
		private void InsertRow(int index, BlockTrade blockTrade)
		{
			TableManagement table = Table;
			if (table != null)
			{
				Row row = GetRow();
				FillRow(row, blockTrade);

				// This local shadows the field; this.rows below is the trade-to-row dictionary.
				MarketManager.Ui.Matrix.TimeAndSales.Rows rows = table.Rows;
				if (index == rows.Count)
				{
					rows.AppendRow(row);
					this.rows.Add(blockTrade, row);
				}
				else if (index < rows.Count)
				{
					rows.InsertRow(index, row);
					this.rows.Add(blockTrade, row);
				}
				else
				{
					MarketManager.Core.AppUtils.Logger.Error(System.String.Format("Ungültier Index in InsertRow. BlockTrade wird verworfen: '{0}'.", blockTrade));
				}
			}
			else
			{
				MarketManager.Core.AppUtils.Logger.Warn("Aufruf von AddRow ohne Table.");
			}
		}

		/// <summary>
		/// Resets the row offset to 0 so scrolling does not point past an empty table. ClearRows
		/// runs even without a table, so the dictionary's rows are still disposed.
		/// </summary>
		private void ClearGrid()
		{
			TableManagement table = Table;
			if (table != null)
			{
				table.DeleteAllRows();
				grid.ScrollableHelper.RowOffset = 0;
				InvalidateGrid();
			}
			ClearRows();
		}

		private void InvalidateGrid()
		{
			if (grid != null)
			{
				grid.Invalidate();
			}
		}

		#endregion // Grid things

		#region BlockTrades Eventhandling

		/// <summary>
		/// Refills the existing row in place and repaints; the row keeps its position. A trade with
		/// no row is only logged.
		/// </summary>
		private void blockTrades_BlockTradeChanged(object sender, BlockTrades.BlockTradeChangedEventArgs e)
		{
			Row row;
			if (rows.TryGetValue(e.BlockTrade, out row))
			{
				FillRow(row, e.BlockTrade);
				InvalidateGrid();
			}
			else
			{
				MarketManager.Core.AppUtils.Logger.Error(System.String.Format("Aufruf von blockTrades_BlockTradeChanged für unbekannten BlockTrade: '{0}'.", e.BlockTrade));
			}
		}

		/// <summary>
		/// The inserts are applied in order, so each index is read against the table as earlier
		/// inserts of the same batch left it. Columns are auto-sized once per batch. Without a
		/// table the whole batch is ignored.
		/// </summary>
		private void blockTrades_BlockTradesInserted(object sender, BlockTrades.BlockTradesInsertedEventArgs e)
		{
			TableManagement table = Table;
			if (table != null)
			{
				foreach (BlockTrades.BlockTradesInsertedEventArgs.BlockTradeInsert insert in e.Inserts)
				{
					InsertRow(insert.Index, insert.BlockTrade);
				}

				grid.AutoSizeColumns();
			}
		}

		#endregion BlockTrades Eventhandling

		/// <summary>
		/// Stops the old stream and detaches both handlers so its events no longer reach this
		/// control; setting the field to null makes a second call do nothing.
		/// </summary>
		private void DisposeBlockTrades()
		{
			if (blockTrades != null)
			{
				blockTrades.Dispose();
				blockTrades.BlockTradeChanged -= new EventHandler<BlockTrades.BlockTradeChangedEventArgs>(blockTrades_BlockTradeChanged);
				blockTrades.BlockTradesInserted -= new EventHandler<BlockTrades.BlockTradesInsertedEventArgs>(blockTrades_BlockTradesInserted);
				blockTrades = null;
			}
		}

		/// <summary>
		/// Disposes every row the dictionary owns, then empties it. The null check matters after
		/// Dispose has set rows to null.
		/// </summary>
		private void ClearRows()
		{
			if (rows != null)
			{
				foreach (MarketManager.Ui.Matrix.TimeAndSales.Row row in rows.Values)
				{
					row.Dispose();
				}
				rows.Clear();
			}
		}

		/// <summary>
		/// Obtained from DataContextManager for this owner, exposed through the DataContext
		/// property and passed to each new BlockTrades.
		/// </summary>
		private DataContext datacontext;

		/// <summary>
		/// Each call tears down the old stream and grid first, then records the class id, and opens
		/// a new stream only when a market, a class and a data context are all present. The
		/// handlers are attached before blockTrades.RequestData so that inserts it raises reach the
		/// grid.
		/// </summary>
		private void RequestData()
		{
			// gibt es schon einen BlockTradeStream dies muss disposed werden?
			DisposeBlockTrades();
			ClearGrid();
			MarketInfo info = SelectedMarketInfo;
			BlockTradeClass blockTradeClass = SelectedClass;
			if (blockTradeClass != null)
			{
				if (serializableProperties.DataConfig != null)
				{
					serializableProperties.DataConfig.ClassId = blockTradeClass.Id;
				}
				else
				{
					MarketManager.Core.AppUtils.Logger.Error("ClassId kann nicht in serializableProperties.DataConfig gesetzt werden, da DataConfig null ist.");
				}
			}
			else
			{
				// With no class selected, the saved config keeps only market and sec type.
				if (serializableProperties.DataConfig != null)
				{
					serializableProperties.DataConfig.ClassId = null;
				}
			}
			if ((info != null) && (blockTradeClass != null))
			{
				if (datacontext != null)
				{
					blockTrades = new BlockTrades(DataContext, info.Id, info.SecType, blockTradeClass.Id);
					blockTrades.BlockTradesInserted += new System.EventHandler<BlockTrades.BlockTradesInsertedEventArgs>(blockTrades_BlockTradesInserted);
					blockTrades.BlockTradeChanged += new EventHandler<BlockTrades.BlockTradeChangedEventArgs>(blockTrades_BlockTradeChanged);
					blockTrades.RequestData();
				}
			}
		}

		//
		// Helpers
		//
		private void BlockTrades_MetadataInitialized(object sender, System.EventArgs e)
		{
			InitializeMarkets();
		}

		/// <summary>
		/// Matches the market by Id and SecType, selects it, and then searches the class combo for
		/// the saved ClassId, so it expects the class combo to hold that market's classes once the
		/// market is selected. A warning is logged whenever no class is matched, which includes a
		/// market that is not found.
		/// </summary>
		private void ApplyInitialConfig()
		{
			if (initialConfig != null)
			{
				bool classSelected = false;
				foreach (ThemeComboItem item in marketSelector.Items)
				{
					MarketInfo info = item.Value as MarketInfo;
					if (info != null)
					{
						if ((info.Id == initialConfig.MarketId) && (info.SecType == initialConfig.SecType))
						{
							marketSelector.SelectedItem = item;
							foreach (ThemeComboItem classItem in classSelector.Items)
							{
								BlockTradeClass blockTradeClass = classItem.Value as BlockTradeClass;
								if (blockTradeClass != null)
								{
									if (blockTradeClass.Id == initialConfig.ClassId)
									{
										classSelector.SelectedItem = classItem;
										classSelected = true;
										break;
									}
								}
							}
							// Stops at the first matching market, whether or not its class was
							// found.
							break;
						}
					}
				}
				if (!classSelected)
				{
					MarketManager.Core.AppUtils.Logger.Warn(System.String.Format("Initiale Konfiguration konnte nicht wiederhergestellt werden ({0}).", initialConfig));
				}
				initialConfig = null;
			}
		}

		/// <summary>
		/// Looks up the prefixed key, for example "All" becomes "BlockTradesControl_All". A lookup
		/// that returns the key unchanged counts as missing, and then the plain value "All" is
		/// returned.
		/// </summary>
		private static System.String GetText(System.String value)
		{
			if (AppUtils.Translations != null)
			{
				System.String fullValue = BlockTradesControl.translationPrefix + value;
				System.String translatedValue = AppUtils.Translations[fullValue];
				if (translatedValue != fullValue)
				{
					return translatedValue;
				}
			}
			return value;
		}

		/// <summary>
		/// Orders by market text; for equal texts with different sec types, None comes first, then
		/// Option, then the rest. A market with All, Options and Futures entries therefore lists
		/// them in that order. Equal texts with equal sec types compare as 0.
		/// </summary>
		private static int CompareMarketInfos(ThemeComboItem lhs, ThemeComboItem rhs)
		{
			MarketInfo lhsInfo = lhs.Value as MarketInfo;
			MarketInfo rhsInfo = rhs.Value as MarketInfo;
			int total = System.String.Compare(lhsInfo.MarketText, rhsInfo.MarketText);
			if (total == 0)
			{
				if (lhsInfo.SecType != rhsInfo.SecType)
				{
					if (lhsInfo.SecType == SecType.None)
					{
						return -1;
					}
					if (rhsInfo.SecType == SecType.None)
					{
						return 1;
					}

					if (lhsInfo.SecType == SecType.Option)
					{
						return -1;
					}
					if (rhsInfo.SecType == SecType.Option)
					{
						return 1;
					}
				}
			}
			return total;
		}

		/// <summary>
		/// Does nothing when CheckMetadata returns false; the handler passed in is removed from
		/// BlockTrades.MetadataInitialized in Dispose. Each market yields up to three entries (All,
		/// Options, Futures), one for each non-empty class list. A market whose AllClasses is empty
		/// but which has option and future classes yields two entries.
		/// </summary>
		private void InitializeMarkets()
		{
			if (BlockTrades.CheckMetadata(new EventHandler(BlockTrades_MetadataInitialized)))
			{
				System.String textForAll = BlockTradesControl.GetText("All");
				System.String textForOptions = BlockTradesControl.GetText("Options");
				System.String textForFutures = BlockTradesControl.GetText("Futures");

				System.Collections.Generic.List<ThemeComboItem> markets = new System.Collections.Generic.List<ThemeComboItem>();
				foreach (BlockTradeMarket market in BlockTrades.Metadata)
				{
					MarketInfo marketInfo = null;

					System.String marketText = GetText(market.Id);
					if (market.AllClasses.Length > 0)
					{
						marketInfo = new MarketInfo(market.Id, marketText, textForAll, SecType.None, market.AllClasses);
						markets.Add(new ThemeComboItem(marketInfo, marketInfo.Text));
					}
					if (market.OptionClasses.Length > 0)
					{
						marketInfo = new MarketInfo(market.Id, marketText, textForOptions, SecType.Option, market.OptionClasses);
						markets.Add(new ThemeComboItem(marketInfo, marketInfo.Text));
					}
					if (market.FutureClasses.Length > 0)
					{
						marketInfo = new MarketInfo(market.Id, marketText, textForFutures, SecType.Future, market.FutureClasses);
						markets.Add(new ThemeComboItem(marketInfo, marketInfo.Text));
					}
				}

				markets.Sort(CompareMarketInfos);

				marketSelector.Items.Clear();
				marketSelector.Items.AddRange(markets);
				// The first entry is the default selection; ApplyInitialConfig may then choose the
				// saved one.
				if (marketSelector.Items.Count > 0)
				{
					marketSelector.SelectedIndex = 0;
				}

				ApplyInitialConfig();
			}
		}

		/// <summary>
		/// The first RequestData disposes the previous stream and empties the grid before the class
		/// list changes. With no classes for the market, the second RequestData finds no class and
		/// opens no stream.
		/// </summary>
		private void InitializeClasses()
		{
			// Löschen vor Setzen von serializableProperties.DataConfig.ClassId
			classSelector_ItemSelected(this.classSelector, new ThemeComboItemSelectedEventArgs(null));

			MarketInfo info = SelectedMarketInfo;
			if (info != null)
			{
				// A new config per market, with ClassId left null until RequestData records the
				// chosen class.
				serializableProperties.DataConfig = new BlockTradesConfig(info.Id, info.SecType, null);
				classSelector.Items.Clear();
				foreach (BlockTradeClass blockTradeClass in info.ClassInfos)
				{
					classSelector.Items.Add(blockTradeClass, blockTradeClass.Text);
				}
			}
			else
			{
				serializableProperties.DataConfig = null;
			}

			if (classSelector.Items.Count > 0)
			{
				classSelector.SelectedIndex = 0;
			}
			else
			{
				RequestData();
			}
		}

		private void marketSelector_ItemSelected(object sender, EventArgs e)
		{
			InitializeClasses();
		}

		private void classSelector_ItemSelected(object sender, EventArgs e)
		{
			RequestData();
		}

		#region SetContainerProperties

		/// <summary>
		/// Fensterposition, Zustand und evt. Koppelung werden von aussen übernommen
		/// </summary>
		private void SetContainerProperties()
		{
			if (MainUi.Instance != null)
			{
				MainUi.Instance.SetContainerProperties(this, this.serializableProperties.ControlProperties.ContainerProperties);
			}
		}

		#endregion // SetContainerProperties

		#region Scrollvalues

		/// <summary>
		/// Ignores values outside 0..Maximum: a saved 500 with a Maximum of 300 leaves the scroll
		/// position unchanged.
		/// </summary>
		private static void SetScrollValue(ScrollProperties scroll, int value)
		{
			if (scroll != null)
			{
				if ((value >= 0) && (value <= scroll.Maximum))
				{
					scroll.Value = value;
				}
			}
		}

		/// <summary>
		/// Failures are logged and not rethrown, so a failed restore does not stop the display.
		/// </summary>
		private void SetScrollValues()
		{
			if (grid != null)
			{
				try
				{
					SetScrollValue(grid.HorizontalScroll, serializableProperties.ControlProperties.HorizontalScrollPosition);
					SetScrollValue(grid.VerticalScroll, serializableProperties.ControlProperties.VerticalScrollPosition);
				}
				catch (System.Exception x)
				{
					MarketManager.Core.AppUtils.Logger.Error(System.String.Format("Fehler beim initialen Setzen der Scrollpositionen. Exception: {0}", x));
				}
			}
		}

		#endregion // Scrollvalues

		#region dataContext_ConnectionStatusChanged

		/// <summary>
		/// Erst bei Verbindung den Block registrieren.
		/// </summary>
		private void dataContext_ConnectionStatusChanged(object sender, MarketManager.Data.DataContext.ConnectionStatusChangedEventArgs e)
		{
			// erst bei Verbindung
			if (e.Status == DataContext.ConnectionStatus.Opened)
			{
				// The indexes are captured first because clearing the selection changes them;
				// reassigning them reselects the same market and class after the connection opens.
				int marketIndex = marketSelector.SelectedIndex;
				int classIndex = classSelector.SelectedIndex;
				marketSelector.SelectedItem = null;		// sonst verschwindet Selektion
				marketSelector.SelectedIndex = marketIndex;
				classSelector.SelectedIndex = classIndex;

				MarketManager.Core.AppUtils.Logger.Info("BlockTradesControl: Market '" + this.marketSelector.Text + "'neu zugewiesen in dataContext_ConnectionStatusChanged.");
			}
		}

		#endregion // dataContext_ConnectionStatusChanged

		/// <summary>
		/// The painter is created and attached to the grid once; later calls only update its
		/// appearance. The grid's content appearance is set in both cases.
		/// </summary>
		private void ApplyAppearanceChanges(ThemeManagerHelper helper)
		{
			AppearanceUtil.ApplyAppearance(this.header, this.serializableProperties.Appearances.Config, true);

			if (painter == null)
            {
				painter = new ContentPainter(this.serializableProperties.Appearances.Content);
				grid.Painter = painter;
			}
            else
            {
				painter.Appearance = serializableProperties.Appearances.Content;
            }
			grid.ContentAppearance = this.serializableProperties.Appearances.Content;
		}
		#region IControlType

		public ControlType ControlType
		{
			get
			{
				return ControlType.OctopusBlockTrades;
			}
		}
		
		#endregion // IControlType

		#region ISerializableControl

		ISerializableProperties ISerializableControl.SerializableProperties
		{
			get
			{
				return SerializableProperties;
			}
		}

		#endregion // ISerializableControl

		#region IBookmarkControl

		/// <summary>
		/// Reading this property has side effects: it first copies the current scroll positions and
		/// container properties into serializableProperties.
		/// </summary>
		public BlockTradesControlProperties SerializableProperties
		{
			get
			{
				if (grid.HorizontalScroll != null)
				{
					serializableProperties.ControlProperties.HorizontalScrollPosition = grid.HorizontalScroll.Value;
				}
				if (grid.VerticalScroll != null)
				{
					serializableProperties.ControlProperties.VerticalScrollPosition = grid.VerticalScroll.Value;
				}

				if (MainUi.Instance != null)
				{
					serializableProperties.ControlProperties.ContainerProperties = MainUi.Instance.GetContainerProperties(this);
				}
				return serializableProperties;
			}
		}

		#endregion // IBookmarkControl

		#region IOpenSizeControl

		/// <summary>
		/// Always returns the default bounds; the setter only logs an error.
		/// </summary>
		public Rectangle OpenBounds
		{
			get
			{
				return BlockTradesControlProperties.DefaultBounds;
			}
			set
			{
				AppUtils.Logger.Error("OpenBounds können nicht gesetzt werden.");
			}
		}

		#endregion // IOpenSizeControl

		#region IDisplayedNotificationControl

		/// <summary>
		/// Runs its body only on the first call, when the container and the scroll positions are
		/// restored from the saved properties.
		/// </summary>
		public void ControlDisplayed()
		{
			if (!isDisplayedOnce)
			{
				isDisplayedOnce = true;
				SetContainerProperties();
				SetScrollValues();
			}
		}

		#endregion // IDisplayedNotificationControl

		#region IToolEventHandler

		bool IToolEventHandler.IsDisposed => IsDisposed;

		/// <summary>
		/// Toolbar events are accepted and ignored.
		/// </summary>
		public void HandleAfterToolCloseup(ToolDropdownEventArgs e)
		{
		}

		public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
		{
		}

		public void HandleToolClick(ToolbarsHelper.ToolClickEventArgs e)
		{
		}

		public void HandleToolValueChanged(ToolEventArgs e)
		{
		}

		#endregion // IToolEventHandler

		#region IFillDataObjectControl

		/// <summary>
		/// Delegates to the mouse helper, so the data object reflects the trade under the last
		/// mouse-up.
		/// </summary>
		public void FillDataObject(DataObject dataObject)
		{
			mouseInputHelper.FillDataObject(dataObject);
		}

		#endregion // IFillDataObjectControl

		#region IDataContextOwner

		public event System.EventHandler BeforeDispose;

		public event System.EventHandler AfterDispose;

		bool IDataContextOwner.IsDisposed => IsDisposed;

		public MarketManager.Data.DataContext DataContext
		{
			get
			{
				return datacontext;
			}
		}

		#endregion // IDataContextOwner

		/// <summary>
		/// The null-conditional call makes raising the event with no subscribers a no-op.
		/// </summary>
		public void OnBeforeDispose()
		{
			BeforeDispose?.Invoke(this, System.EventArgs.Empty);
		}

		public void OnAfterDispose()
		{
			AfterDispose?.Invoke(this, System.EventArgs.Empty);
		}

		/// <summary>
		/// BeforeDispose is raised before the stream, rows, painter and helpers are released, and
		/// AfterDispose after base.Dispose. The metadata handler is removed with a new delegate
		/// instance, which C# delegate equality matches by target and method.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				OnBeforeDispose();

				DisposeBlockTrades();
				ClearRows();
                // After this, ClearRows does nothing because of its null check.
                this.rows = null;

				if (painter != null)
                {
					painter.Dispose();
					painter = null;
                }

				if (mouseInputHelper != null)
				{
					mouseInputHelper.Dispose();
					mouseInputHelper = null;
				}

				MarketManager.Data.DataLinking.BlockTrades.BlockTrades.MetadataInitialized -= new System.EventHandler(BlockTrades_MetadataInitialized);

				DisposeHelper.Dispose(ref themeManagerHelper);
				base.Dispose(disposing);
                OnAfterDispose();

			}
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlockTradesControl));
			this.header = new System.Windows.Forms.Panel();
			this.classLabel = new MarketManager.Ui.Look.Controls.ThemeLabel();
			this.classSelector = new MarketManager.Ui.Look.Controls.ThemeCombo();
			this.marketLabel = new MarketManager.Ui.Look.Controls.ThemeLabel();
			this.marketSelector = new MarketManager.Ui.Look.Controls.ThemeCombo();
			this.grid = new MarketManager.Ui.Matrix.TimeAndSales.QuickGrid();
			this.header.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.classSelector)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.marketSelector)).BeginInit();
			this.SuspendLayout();
			// 
			// header
			// 
			this.header.Controls.Add(this.classLabel);
			this.header.Controls.Add(this.classSelector);
			this.header.Controls.Add(this.marketLabel);
			this.header.Controls.Add(this.marketSelector);
			this.header.Dock = System.Windows.Forms.DockStyle.Top;
			this.header.Location = new System.Drawing.Point(0, 0);
			this.header.Name = "header";
			this.header.Size = new System.Drawing.Size(500, 29);
			this.header.TabIndex = 0;
			// 
			// classLabel
			// 
			this.classLabel.Location = new System.Drawing.Point(260, 0);
			this.classLabel.Name = "classLabel";
			this.classLabel.Size = new System.Drawing.Size(75, 29);
			this.classLabel.TabIndex = 2;
			this.classLabel.Text = "Class";
			this.classLabel.Appearance.TextHAlign = Infragistics.Win.HAlign.Right;
			this.classLabel.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
			// 
			// classSelector
			// 
			this.classSelector.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
			this.classSelector.Location = new System.Drawing.Point(340, 4);
			this.classSelector.Name = "classSelector";
			this.classSelector.Size = new System.Drawing.Size(100, 21);
			this.classSelector.SyncWithCurrencyManager = false;
			this.classSelector.TabIndex = 3;
			this.classSelector.ItemSelected += new MarketManager.Ui.Look.Controls.ThemeComboItemSelectedEventHandler(this.classSelector_ItemSelected);
			// 
			// marketLabel
			// 
			this.marketLabel.Location = new System.Drawing.Point(0, 0);
			this.marketLabel.Name = "marketLabel";
			this.marketLabel.Size = new System.Drawing.Size(75, 29);
			this.marketLabel.TabIndex = 0;
			this.marketLabel.Text = "Market";
			this.marketLabel.Appearance.TextHAlign = Infragistics.Win.HAlign.Right;
			this.marketLabel.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
			// 
			// marketSelector
			// 
			this.marketSelector.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
			this.marketSelector.Location = new System.Drawing.Point(80, 4);
			this.marketSelector.Name = "marketSelector";
			this.marketSelector.Size = new System.Drawing.Size(170, 21);
			this.marketSelector.SyncWithCurrencyManager = false;
			this.marketSelector.TabIndex = 1;
			this.marketSelector.ItemSelected += new MarketManager.Ui.Look.Controls.ThemeComboItemSelectedEventHandler(this.marketSelector_ItemSelected);
			// 
			// grid
			// 
			this.grid.AllowDrop = true;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.Location = new System.Drawing.Point(0, 29);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(500, 271);
			this.grid.TabIndex = 1;
			// 
			// BlockTradesControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grid);
			this.Controls.Add(this.header);
			this.Name = traceClassId;
			this.Size = new System.Drawing.Size(500, 300);
			this.header.ResumeLayout(false);
			this.header.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.classSelector)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.marketSelector)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion // Component Designer generated code

		private System.Windows.Forms.Panel header;
		/// <summary>
		/// Null until InitializeComponent runs, which is why Table and InvalidateGrid check it.
		/// </summary>
		private TimeAndSales.QuickGrid grid = null;
		private ThemeCombo marketSelector;
		private System.ComponentModel.IContainer components = null;
		private ThemeLabel marketLabel;
		private ThemeLabel classLabel;
		private ThemeCombo classSelector;
	}
}
