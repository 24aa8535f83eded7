namespace MarketManager.Ui.TimesAndSales
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;
	using MarketManager.Core;
	using MarketManager.Data;
	using MarketManager.Data.Common;
	using MarketManager.Data.Fields;
	using MarketManager.Ui.ColumnConfiguration;
	using MarketManager.Ui.HeadingsManager;
	using MarketManager.Ui.Look;
	using MarketManager.Ui.Look.Controls;
	using MarketManager.Ui.Reporting;
	using MarketManager.Ui.TimesAndSales.Data;
	using MarketManager.Ui.TimesAndSales.Event;
	using MarketManager.Ui.TimesAndSales.Serialize;
	using DataObject = MarketManager.Ui.DataObject;

	/// <summary>
	/// The past times and sales of one instrument that TimesAndSalesPast hosts: one tab each for
	/// all values, trades, bid and ask, each a pageable grid, filled with the series of the day of
	/// the instrument's last quote that IntradayHelper fetches when the instrument is set, and the
	/// VWAP of the trades.
	/// </summary>
	public class TimesAndSales : UserControl
	{
		private const string headingAllData = "TimesAndSalesPast_AllData";
		private const string headingTrade = "TimesAndSalesPast_Trade";
		private const string headingBid = "TimesAndSalesPast_Bid";
		private const string headingAsk = "TimesAndSalesPast_Ask";
		// The most values one answer brings; reaching it marks the answer as cut short.
		private const int maxCount = 10000;
		// The date of the instrument's last quote, the day whose values are asked for.
		private const string dateFieldId = "25";

		private readonly TimesAndSalesPastElement serializableProperties;
		private readonly DataContext dataContext;
		private readonly IntradayHelper intradayHelper = new IntradayHelper();
		private readonly TabControl tabControl = new TabControl();
		private readonly Label vwapLabel = new Label();
		private string instrument = string.Empty;
		private FieldsConsumer dateFields;
		// The last answer, whose values the tables show.
		private SucceededEventArgs values;

		public event EventHandler TitleChanged;

		public TimesAndSales(ISerializableProperties properties, DataContext dataContext)
		{
			this.serializableProperties = (TimesAndSalesPastElement)properties;
			this.dataContext = dataContext;

			PageableGridAll = AddTab("TIMES_AND_SALES_ALL");
			PageableGridTrade = AddTab("TIMES_AND_SALES_TRADE");
			PageableGridBid = AddTab("TIMES_AND_SALES_BID");
			PageableGridAsk = AddTab("TIMES_AND_SALES_ASK");
			this.tabControl.Dock = DockStyle.Fill;
			this.vwapLabel.Dock = DockStyle.Bottom;
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.vwapLabel);

			InitTables(true);
			this.intradayHelper.SucceededEvent += intradayHelper_SucceededEvent;
			if (!string.IsNullOrEmpty(this.serializableProperties.Key))
				Instrument = this.serializableProperties.Key;
		}

		public PageableGrid PageableGridAll { get; private set; }
		public PageableGrid PageableGridTrade { get; private set; }
		public PageableGrid PageableGridBid { get; private set; }
		public PageableGrid PageableGridAsk { get; private set; }

		public TimesAndSalesPastElement SerializableProperties
		{
			get { return this.serializableProperties; }
		}

		/// <summary>The VWAP of the last answer, NaN without trade volume.</summary>
		public double Vwap { get; private set; }

		/// <summary>
		/// Setting it asks for the date of the instrument's last quote (25), as the vertical times and
		/// sales does; its recap fetches the trades, bid and ask of that day (of today without a date).
		/// </summary>
		public string Instrument
		{
			get { return this.instrument; }
			set
			{
				this.instrument = value ?? string.Empty;
				this.serializableProperties.Key = this.instrument;
				if (this.dateFields != null)
					this.dateFields.Dispose();
				this.dateFields = null;
				if (this.instrument.Length > 0 && this.dataContext != null)
				{
					this.dateFields = new FieldsConsumer(this.dataContext, this, field => { }, DateReceived, null);
					this.dateFields.Add(this.instrument, dateFieldId);
				}
				if (TitleChanged != null)
					TitleChanged(this, EventArgs.Empty);
			}
		}

		private void DateReceived()
		{
			FieldsConsumer fields = this.dateFields;
			if (fields == null)
				return;
			Field date = fields.GetField(this.instrument, dateFieldId);
			DateTime day = date != null && date.HasValidValue && date.DateTimeValue.Year > 1 ? date.DateTimeValue.Date : DateTime.Today;
			this.intradayHelper.GetIntradayData(this.instrument, day, day.AddDays(1).AddSeconds(-1),
				TimeUnit.Minute, maxCount, true, true, true, this.instrument);
		}

		public string Title
		{
			get { return this.instrument; }
		}

		private IEnumerable<PageableGrid> Grids
		{
			get { return new[] { PageableGridAll, PageableGridTrade, PageableGridBid, PageableGridAsk }; }
		}

		private PageableGrid AddTab(string key)
		{
			var page = new TabPage(AppUtils.Translations[key]);
			var grid = new PageableGrid { Dock = DockStyle.Fill };
			page.Controls.Add(grid);
			this.tabControl.TabPages.Add(page);
			return grid;
		}

		/// <summary>
		/// The columns of each grid: the saved ones, else those of the standard heading (the
		/// user's own one when asked and there is one); the values of the last answer under them.
		/// </summary>
		public void InitTables(bool userOverride)
		{
			if (this.serializableProperties.AllDataColumns.Count == 0)
			{
				var headers = new StandardQuoteListHeader();
				this.serializableProperties.AllDataColumns = headers.CreateColumnListFromHeading(headingAllData, userOverride);
				this.serializableProperties.TradeColumns = headers.CreateColumnListFromHeading(headingTrade, userOverride);
				this.serializableProperties.BidColumns = headers.CreateColumnListFromHeading(headingBid, userOverride);
				this.serializableProperties.AskColumns = headers.CreateColumnListFromHeading(headingAsk, userOverride);
			}
			InitTable<AllValueExtended>(PageableGridAll, this.serializableProperties.AllDataColumns);
			InitTable<AggregatedTradeValue>(PageableGridTrade, this.serializableProperties.TradeColumns);
			InitTable<AggregatedTradeValue>(PageableGridBid, this.serializableProperties.BidColumns);
			InitTable<AggregatedTradeValue>(PageableGridAsk, this.serializableProperties.AskColumns);
			if (this.values != null)
			{
				PageableGridAll.AddDataRows(this.values.AllValues);
				PageableGridTrade.AddDataRows(this.values.TradeValues);
				PageableGridBid.AddDataRows(this.values.BidValues);
				PageableGridAsk.AddDataRows(this.values.AskValues);
				foreach (PageableGrid grid in Grids)
					grid.ShowPage(1);
			}
		}

		private static void InitTable<T>(PageableGrid grid, List<QuotelistColumnProperty> columns)
		{
			grid.Clear();
			grid.AddColumns<T>();
			if (columns != null && columns.Count > 0)
			{
				// The heading's texts are the columns' captions.
				foreach (QuotelistColumnProperty column in columns)
				{
					if (!string.IsNullOrEmpty(column.ColumnName))
						grid.SetColumnOption(column.FieldID, column.ColumnName);
				}
				grid.SetColumnPropertys(columns);
			}
		}

		/// <summary>The columns as the grids show them now go into the saved properties.</summary>
		public void SaveColumnProperties()
		{
			this.serializableProperties.AllDataColumns = PageableGridAll.GetColumnPropertys();
			this.serializableProperties.TradeColumns = PageableGridTrade.GetColumnPropertys();
			this.serializableProperties.BidColumns = PageableGridBid.GetColumnPropertys();
			this.serializableProperties.AskColumns = PageableGridAsk.GetColumnPropertys();
		}

		/// <summary>The grids' columns become the user's headings, which then stand for the standard ones.</summary>
		public void SaveUserHeading()
		{
			var manager = HeadingsManager.Instance;
			SaveColumnProperties();
			manager.SaveUserHeading(headingAllData, this.serializableProperties.AllDataColumns, false);
			manager.SaveUserHeading(headingTrade, this.serializableProperties.TradeColumns, false);
			manager.SaveUserHeading(headingBid, this.serializableProperties.BidColumns, false);
			manager.SaveUserHeading(headingAsk, this.serializableProperties.AskColumns, false);
			UserHeadingMapping mapping;
			if (!manager.TryGetUnderlyingMapping(headingAllData, out mapping))
			{
				foreach (string heading in new[] { headingAllData, headingTrade, headingBid, headingAsk })
					manager.AddUserHeadingMapping(new UserHeadingMapping(heading, heading));
			}
		}

		/// <summary>The user's headings no longer stand for the standard ones, which are shown again.</summary>
		public void DeleteUserHeading()
		{
			var manager = HeadingsManager.Instance;
			UserHeadingMapping mapping;
			if (manager.TryGetUnderlyingMapping(headingAllData, out mapping))
			{
				foreach (string heading in new[] { headingAllData, headingTrade, headingBid, headingAsk })
					manager.DeleteUserHeadingMapping(new UserHeadingMapping(heading, heading));
			}
			this.serializableProperties.AllDataColumns.Clear();
			InitTables(false);
		}

		/// <summary>Which columns each grid shows, chosen in the column configuration dialog.</summary>
		public void ShowColumnConfiguration()
		{
			using (var control = new ColumnConfigurationControl(4))
			{
				var grids = Grids.ToArray();
				for (int i = 0; i < grids.Length; i++)
					control.AddTable(this.tabControl.TabPages[i].Text, grids[i].GetColumnnVisiblePropertys().ToArray<IColumnVisibleProperty>());
				control.SetActiveTab(this.tabControl.SelectedIndex);
				if (ThemeDialog.ShowConfigControl<ColumnConfigurationControl>(control, AppUtils.Translations["UNIVERSAL.Spaltenkonfiguration"]) == DialogResult.OK)
				{
					for (int i = 0; i < grids.Length; i++)
						grids[i].SetColumnVisible(control.GetColumnsForTable(this.tabControl.TabPages[i].Text));
					SaveColumnProperties();
				}
			}
		}

		/// <summary>The page that the selected tab's grid shows, for printing.</summary>
		public List<IReportObject> PrintSelectedPage()
		{
			PageableGrid grid = Grids.ElementAt(Math.Max(0, this.tabControl.SelectedIndex));
			return new List<IReportObject> { new ReportTableBound(ReportHelper.ProcessGrid(grid, false), ReportControlInsertType.CustomHeader, false) };
		}

		/// <summary>A dropped instrument is shown.</summary>
		public void SetDataObject(DataObject dataObject)
		{
			FieldLists fieldLists = dataObject.GetFieldLists();
			if (fieldLists != null && fieldLists.Instruments != null && fieldLists.Instruments.Length > 0)
				Instrument = fieldLists.Instruments[0];
		}

		/// <summary>The theme's default colours for the control and its tabs.</summary>
		public void ApplyAppearanceChanges()
		{
			var content = this.serializableProperties.Appearances.Content;
			this.BackColor = content.DefaultBackground;
			this.ForeColor = content.DefaultForeground;
			foreach (TabPage page in this.tabControl.TabPages)
			{
				page.BackColor = content.DefaultBackground;
				page.ForeColor = content.DefaultForeground;
			}
		}

		private void intradayHelper_SucceededEvent(object sender, SucceededEventArgs e)
		{
			// An answer for an instrument shown before is dropped.
			if (!Equals(e.UserObject, this.instrument))
				return;
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new EventHandler<SucceededEventArgs>(intradayHelper_SucceededEvent), sender, e);
				return;
			}
			this.Vwap = e.Vwap;
			this.values = e;
			InitTables(false);
			this.vwapLabel.Text = string.Format("VWAP: {0:F" + this.serializableProperties.Nachkommastellen + "}   {1}: {2}",
				e.Vwap, AppUtils.Translations["UNIVERSAL.Volumen"], e.AggregatedVolume);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.intradayHelper.SucceededEvent -= intradayHelper_SucceededEvent;
				if (this.dateFields != null)
					this.dateFields.Dispose();
				this.dateFields = null;
			}
			base.Dispose(disposing);
		}
	}
}
