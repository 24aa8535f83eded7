/*
 * Turns intraday trade, bid and ask series fetched through the web request server into display
 * rows for a time-and-sales grid. InitColumns must run first: it sorts the caller's column headers
 * by field id into three maps (all, trade-only, bid/ask-only), and every later row-building step
 * indexes those maps. GetIntradayData records the request settings and sends one request.
 * SucceededCallback accepts only responses whose user data matches the current user object,
 * appends them to xmlRequestList and has InitRows merge every stored response by timestamp through
 * CombineAllData. Results, or null row sets on failure, reach subscribers through SucceededEvent,
 * and the last ask, bid and trade values are kept between ticks so each cell can be marked with
 * its change.
 */
using System;
using System.Collections.Generic;


using MarketManager.Core;
using Raldator.Common.Data;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Common;

namespace MarketManager.Ui.Matrix.TimeAndSales
{
    /// <summary>
    /// Dispose disposes every ColumnHeader handed to InitColumns, so those headers belong to this
    /// helper once passed in.
    /// </summary>
    public class IntradayHelper : IDisposable
    {
        /// <summary>
        /// Key under which StartRequest adds the request parameters and SucceededCallback looks
        /// them up again; both must use the same value.
        /// </summary>
        public const string id = "TimeAndSalesVertical";

        /// <summary>
        /// Field ids compared with each column's ColumnProperty.FieldID in InitColumns; a column
        /// whose field id is not one of these never gets a value.
        /// </summary>
        public const string DateTimeKey = "82";
        public const string DateTimeSecondKey = "26";
        public const string AskVolumeKey = "29";
        public const string AskKey = "28";
        public const string BidKey = "30";
        public const string BidVolumeKey = "31";
        public const string TradeKey = "80";
        public const string TradeVolumeKey = "81";
        public const string TradeIdentifierKey = "797";

        /// <summary>
        /// Composite field id joined with a '§' separator; it is static rather than const because a
        /// method call such as ToString() is not allowed in a constant expression.
        /// </summary>
        public static string QuotingMethod = "61" + '§'.ToString() + TradeIdentifierKey;

        /// <summary>
        /// InitColumns creates one list per entry here, so the Set* methods can index a filled map
        /// by any of these keys without a missing-key check.
        /// </summary>
        private string[] fieldIds = 
        {
            DateTimeKey,
            DateTimeSecondKey,
            TradeKey,
            TradeVolumeKey,
            AskKey,
            AskVolumeKey,
            BidKey,
            BidVolumeKey,
            QuotingMethod
        };

        #region Members

        /// <summary>
        /// Headers per field id for the combined view; InitRows indexes this map directly, so
        /// InitColumns must have run with a non-null list before a response arrives.
        /// </summary>
        private Dictionary<string, List<ColumnHeader>> columns;
        /// <summary>
        /// Same layout for the trade-only and bid/ask-only views; a map stays empty when its header
        /// list was null, and the Set* methods then skip it.
        /// </summary>
        private Dictionary<string, List<ColumnHeader>> columnsTrade;
        private Dictionary<string, List<ColumnHeader>> columnsBidAsk;

        /// <summary>
        /// Last value written per series, compared with the new value by SetChangeType before being
        /// overwritten; NaN and 0 serve the first tick, and nothing in this class resets them
        /// between requests, so a new request's first row is compared with the previous request's
        /// last value.
        /// </summary>
        private double askValue = double.NaN;
        private long askVolume = 0;
        private double bidValue = double.NaN;
        private long bidVolume = 0;
        private double tradeValue = double.NaN;
        private long tradeVolume = 0;

        /// <summary>
        /// Applied only to the trade series in StartRequest.
        /// </summary>
        private int maxCount;

        private int timeUnitValue;

        /// <summary>
        /// Sent along as the request's user data and compared by its ToString() text in
        /// SucceededCallback, so responses belonging to an earlier call are dropped.
        /// </summary>
        private object userObject;

        /// <summary>
        /// Responses gathered since the last GetIntradayData; InitRows rebuilds all rows from the
        /// whole list each time one more arrives.
        /// </summary>
        private List<IntradayTradeBidAskParametersBase> xmlRequestList = new List<IntradayTradeBidAskParametersBase>();
        private bool gap = false;

        #endregion

        /// <summary>
        /// Init IntradayHelper
        /// </summary>
        public IntradayHelper()
        {
        }

        /// <summary>
        /// Rebuilds all three maps; a null list leaves its map empty, which turns off filling for
        /// that view. Example: with tableColumnsBidAsk null, columnsBidAsk has no keys and
        /// SetAskCellValues returns at once for bid/ask rows.
        /// </summary>
        public void InitColumns(List<ColumnHeader> tableColumnsAll, List<ColumnHeader> tableColumnsTrade, List<ColumnHeader> tableColumnsBidAsk)
        {
            this.columns = new Dictionary<string, List<ColumnHeader>>();
            this.columnsBidAsk = new Dictionary<string, List<ColumnHeader>>();
            this.columnsTrade = new Dictionary<string, List<ColumnHeader>>();

            InitColumns(this.columns, tableColumnsAll);
            InitColumns(this.columnsTrade, tableColumnsTrade);
            InitColumns(this.columnsBidAsk, tableColumnsBidAsk);
        }


        private void InitColumns(Dictionary<string, List<ColumnHeader>> columns, List<ColumnHeader> tableColumns)
        {
            if (tableColumns == null)
                return;
            columns.Clear();

            // Seeds every known field id with an empty list first, so lookups by key never fail
            // even when no column uses that field.
            foreach (string fieldId in this.fieldIds)
            {
                columns.Add(fieldId, new List<ColumnHeader>());
            }

            foreach (ColumnHeader column in tableColumns)
            {
                List<ColumnHeader> columnList;

                // Columns with a field id outside fieldIds are ignored; several columns sharing a
                // field id all land in one list and all receive the same value.
                if (columns.TryGetValue(column.ColumnProperty.FieldID, out columnList))
                {
                    columnList.Add(column);
                }
            }
        }

        /// <summary>
        /// Get intraday data
        /// </summary>
        /// <param name="instrument">instrument</param>
        /// <param name="dateTimeFrom">from</param>
        /// <param name="dateTimeTo">to</param>
        /// <param name="timeUnitValue">time unit</param>
        /// <param name="withTrade">with trade data</param>
        /// <param name="withBid">with bid data</param>
        /// <param name="withAsk">with ask data</param>
        /// <param name="maxCount">max count to read</param>
        public void GetIntradayData(string instrument, DateTime dateTimeFrom, DateTime dateTimeTo, int timeUnitValue, bool withTrade, bool withBid, bool withAsk, int maxCount, object userObject, bool gap = false)
        {
            // An empty instrument returns without sending a request or raising SucceededEvent, and
            // keeps the previous settings and stored responses.
            if (string.IsNullOrEmpty(instrument))
                return;

            this.gap = gap;
            this.timeUnitValue = timeUnitValue;
            this.maxCount = maxCount;
            this.userObject = userObject;

            // Drops responses from the previous call, so InitRows only merges data for this one.
            xmlRequestList.Clear();

            StartRequest(instrument, dateTimeFrom, dateTimeTo);
        }


        private void StartRequest(string instrument, DateTime dateTimeFrom, DateTime dateTimeTo)
        {
            // Only the trade series gets the MaxCount limit; the bid and ask series are passed as
            // new DataSeries objects with no MaxCount set here.
            DataSeries series = new DataSeries();
            series.MaxCount = maxCount;

            // Both callbacks are bound here, and userObject travels with the request so
            // SucceededCallback can match the response to the current call.
            XmlInterfaceRequest<object> xmlInterfaceRequest = new XmlInterfaceRequest<object>(this.SucceededCallback, this.FailedCallback, userObject);

            xmlInterfaceRequest.Add(new IntradayTradeBidAskParameters(id, instrument, SecType.Equity, dateTimeFrom, dateTimeTo, timeUnitValue, series, new DataSeries(), new DataSeries(), false));


            // Without a MainUi instance the request is never sent and SucceededEvent is not
            // raised.
            if (MainUi.Instance != null)
            {
                MainUi.Instance.DataCore.WebRequestServer.BeginRequest(xmlInterfaceRequest);
            }
        }

        /// <summary>
        /// Succeeeded callback
        /// </summary>
        /// <param name="xmlInterfaceRequest"></param>
        private void SucceededCallback(XmlInterfaceRequestBase<object> xmlInterfaceRequest)
        {
            // A response whose user data text differs from the current userObject is dropped; with
            // userObject null nothing is accepted.
            if (userObject == null || userObject.ToString() != xmlInterfaceRequest.UserData.ToString())
                return;

            // While nobody subscribes to SucceededEvent, responses are neither stored nor merged.
            if ((xmlInterfaceRequest.Contains(id)) && (SucceededEvent != null))
            {
                IntradayTradeBidAskParametersBase parameter = (IntradayTradeBidAskParametersBase)xmlInterfaceRequest[id];
                xmlRequestList.Add(parameter);
                InitRows();
            }
        }

        private void InitRows()
        {
            gap = false;

            Rows allRows = new Rows();
            Rows tradeRows = new Rows();
            Rows bidAskRows = new Rows();

            bool MaxCountExceededFinal = false;

            // 1-based counter used only in the log line.
            int i = 1;
            foreach (IntradayTradeBidAskParametersBase xmlRequest in xmlRequestList)
            {
                CombineAllData(ref allRows, ref tradeRows, ref bidAskRows, xmlRequest.AskDataSeries, xmlRequest.BidDataSeries, xmlRequest.DataSeries);

                AppUtils.Logger.Info("T&S Vertical.IntradayHelper. InitRows(" + i + "): allRows.Count: " + allRows.Count + " Instrument: " + xmlRequest.Instrument+" AggregateCount: "+(xmlRequest.AggregateCount)+" MaxCountExceeded: "+(xmlRequest.MaxCountExceeded)+" DataMaxCount: "+(xmlRequest.DataSeries.MaxCount));

                // The final flag is true if any stored response exceeded its max count.
                MaxCountExceededFinal |= xmlRequest.MaxCountExceeded;

                ++i;
            }

            // Stays MaxValue when the combined view has no date column and becomes MinValue when
            // there are no rows; otherwise it is the first row's timestamp, read from the first
            // DateTimeKey column or, if there is none, from the first DateTimeSecondKey column.
            DateTime firstTradeTimestamp = DateTime.MaxValue;

            if (columns[DateTimeKey].Count > 0)
            {
                firstTradeTimestamp = (allRows.Count > 0 ? ((DateTime)allRows[0][columns[DateTimeKey][0]].CellValue) : DateTime.MinValue);
            }
            else if (columns[DateTimeSecondKey].Count > 0)
            {
                firstTradeTimestamp = (allRows.Count > 0 ? ((DateTime)allRows[0][columns[DateTimeSecondKey][0]].CellValue) : DateTime.MinValue);
            }

            SucceededEvent.Invoke(this, new SucceededEventArgs(allRows, tradeRows, bidAskRows, userObject, firstTradeTimestamp, MaxCountExceededFinal));
        }

        /// <summary>
        /// Failed callback
        /// </summary>
        /// <param name="xmlInterfaceRequest"></param>
        /// <param name="ex"></param>
        private void FailedCallback(XmlInterfaceRequestBase<object> xmlInterfaceRequest, Exception ex)
        {
            // Failure is reported through the same SucceededEvent with null row sets,
            // DateTime.MinValue and false, so subscribers tell failure from success by the null
            // rows. Unlike the success path, the user data is not compared with userObject and the
            // stored responses stay as they are.
            AppUtils.Logger.Info(ex);

            if (SucceededEvent != null)
            {
                SucceededEvent.Invoke(this, new SucceededEventArgs(null, null, null, xmlInterfaceRequest.UserData, DateTime.MinValue, false));
            }
        }

        /// <summary>
        /// Combine all bid/ask/trade data
        /// </summary>
        /// <param name="askDataSeries">ask data</param>
        /// <param name="bidDataSeries">bid data</param>
        /// <param name="tradeDataSeries">trade data</param>
        private void CombineAllData(ref Rows allRows, ref Rows tradeRows, ref Rows bidAskRows, IDataSeries askDataSeries, IDataSeries bidDataSeries, IDataSeries tradeDataSeries)
        {
            // Value-slot positions inside each series' entries; each stays -1 until its mapping is
            // found.
            int askAskIndex = -1;
            int bidBidIndex = -1;
            int tradeTradeIndex = -1;
            int tradeTradeIdentifierIndex = -1;

            // Cursors for a three-way merge by timestamp: each series is read front to back, and
            // one output row is made per pass.
            int askIndex = 0;
            int bidIndex = 0;
            int tradeIndex = 0;
            int quotesPerTick = 0;
            int tradesPerTick = 0;

            // Starts at the earliest first timestamp among the series that map a Close value.
            DateTime globalDateTime = DateTime.MaxValue;

            if (tradeDataSeries.InnerValueMapping.Contains(DataValue.TradeIdentifier))
            {
                tradeTradeIdentifierIndex = tradeDataSeries.InnerValueMapping[DataValue.TradeIdentifier];
            }

            if (askDataSeries.InnerValueMapping.Contains(DataValue.Close))
            {
                askAskIndex = askDataSeries.InnerValueMapping[DataValue.Close];

                if (askDataSeries.Count > 0 && globalDateTime > askDataSeries[0].TimeStamp)
                    globalDateTime = askDataSeries[0].TimeStamp;
            }

            if (bidDataSeries.InnerValueMapping.Contains(DataValue.Close))
            {
                bidBidIndex = bidDataSeries.InnerValueMapping[DataValue.Close];

                if (bidDataSeries.Count > 0 && globalDateTime > bidDataSeries[0].TimeStamp)
                    globalDateTime = bidDataSeries[0].TimeStamp;
            }

            if (tradeDataSeries.InnerValueMapping.Contains(DataValue.Close))
            {
                tradeTradeIndex = tradeDataSeries.InnerValueMapping[DataValue.Close];

                if (tradeDataSeries.Count > 0 && globalDateTime > tradeDataSeries[0].TimeStamp)
                    globalDateTime = tradeDataSeries[0].TimeStamp;
            }
            
            // The loop runs while any of the trade, ask or bid series still has entries left.
            while (askIndex != askDataSeries.Count || bidIndex != bidDataSeries.Count || tradeIndex != tradeDataSeries.Count)
            {
                // Example: ask at 10:00 and 10:02, bid at 10:00, trade at 10:01. Pass 1 takes ask
                // and bid at 10:00 (quotesPerTick 2, bid/ask row kept, trade row dropped) and sets
                // next to 10:01. Pass 2 takes the trade and pass 3 the 10:02 ask. After that next
                // stays MaxValue, all cursors equal their counts and the loop ends with three rows
                // in allRows.
                DateTime nextDateTime = DateTime.MaxValue;

                // Fresh rows for each view on every pass; cells not filled below keep empty text,
                // for instance the ask cells of a trade-only tick.
                Row allRow = AddNewRow(this.columns);
                Row tradeRow = AddNewRow(this.columnsTrade);
                Row bidAskRow = AddNewRow(this.columnsBidAsk);

                SetCellTimestampValue(allRow, globalDateTime, columns);
                SetCellTimestampValue(tradeRow, globalDateTime, columnsTrade);
                SetCellTimestampValue(bidAskRow, globalDateTime, columnsBidAsk);

                quotesPerTick = 0;
                tradesPerTick = 0;

                // Each series gives up at most one entry per pass, so two entries with the same
                // timestamp in one series produce two rows with that time. Each branch writes its
                // cells before updating the stored last value, so SetChangeType compares against
                // the previous tick.
                if (askIndex < askDataSeries.Count && globalDateTime == askDataSeries[askIndex].TimeStamp)
                {
                    SetAskCellValues(allRow, askDataSeries[askIndex][askAskIndex], (long)askDataSeries[askIndex].Volume, columns);
                    SetAskCellValues(bidAskRow, askDataSeries[askIndex][askAskIndex], (long)askDataSeries[askIndex].Volume, columnsBidAsk);
                    ++quotesPerTick;

                    askValue = askDataSeries[askIndex][askAskIndex];
                    askVolume= (long)askDataSeries[askIndex].Volume;

                    askIndex++;
                }
                if (bidIndex < bidDataSeries.Count && globalDateTime == bidDataSeries[bidIndex].TimeStamp)
                {
                    SetBidCellValues(allRow, bidDataSeries[bidIndex][bidBidIndex], (long)bidDataSeries[bidIndex].Volume, columns);
                    SetBidCellValues(bidAskRow, bidDataSeries[bidIndex][bidBidIndex], (long)bidDataSeries[bidIndex].Volume, columnsBidAsk);
                    ++quotesPerTick;

                    bidValue = bidDataSeries[bidIndex][bidBidIndex];
                    bidVolume = (long)bidDataSeries[bidIndex].Volume;

                    bidIndex++;
                }
                if (tradeIndex < tradeDataSeries.Count && globalDateTime == tradeDataSeries[tradeIndex].TimeStamp)
                {
                    SetTradeCellValues(allRow, tradeDataSeries[tradeIndex][tradeTradeIndex], (long)tradeDataSeries[tradeIndex].Volume, tradeDataSeries[tradeIndex][tradeTradeIdentifierIndex], columns);
                    this.SetTradeCellValues(tradeRow, tradeDataSeries[tradeIndex][tradeTradeIndex], (long)tradeDataSeries[tradeIndex].Volume, tradeDataSeries[tradeIndex][tradeTradeIdentifierIndex], columnsTrade);
                    ++tradesPerTick;

                    tradeValue = tradeDataSeries[tradeIndex][tradeTradeIndex];
                    tradeVolume = (long)tradeDataSeries[tradeIndex].Volume;

                    tradeIndex++;
                }

                // The next pass uses the smallest unread timestamp across the three series, or
                // MaxValue once all are consumed; the merge only looks at each cursor's current
                // entry, so it relies on each series being in ascending time order.
                if (askIndex < askDataSeries.Count)
                {
                    nextDateTime = askDataSeries[askIndex].TimeStamp;
                }

                if (bidIndex < bidDataSeries.Count && nextDateTime > bidDataSeries[bidIndex].TimeStamp)
                {
                    nextDateTime = bidDataSeries[bidIndex].TimeStamp;
                }

                if (tradeIndex < tradeDataSeries.Count && nextDateTime > tradeDataSeries[tradeIndex].TimeStamp)
                {
                    nextDateTime = tradeDataSeries[tradeIndex].TimeStamp;
                }

                globalDateTime = nextDateTime;

                // Every pass adds a row to allRows; the trade and bid/ask views only get rows from
                // passes that touched their series.
                allRows.Add(allRow);
                if (tradesPerTick > 0)
                {
                    tradeRows.Add(tradeRow);
                }
                if (quotesPerTick > 0)
                {
                    bidAskRows.Add(bidAskRow);
                }
            }
        }

        /// <summary>
        /// Writes the tick time into every date column of both kinds; the Count check skips a map
        /// left empty by a null header list, which has none of the keys indexed below.
        /// </summary>
        private void SetCellTimestampValue(Row row, DateTime timestamp, Dictionary<string, List<ColumnHeader>> columns)
        {
            if (columns.Count == 0)
                return;

            for (int i = 0; i < columns[DateTimeKey].Count; i++)
            {
                row[columns[DateTimeKey][i]].SetCellDateTimeValue(timestamp);
            }
            for (int i = 0; i < columns[DateTimeSecondKey].Count; i++)
            {
                row[columns[DateTimeSecondKey][i]].SetCellDateTimeValue(timestamp);
            }
        }

        /// <summary>
        /// Sets each ask price and volume cell and marks its change. The parameters hide the fields
        /// of the same name, so this.askValue and this.askVolume are the previous tick's values.
        /// </summary>
        private void SetAskCellValues(Row row, double askValue, long askVolume, Dictionary<string, List<ColumnHeader>> columns)
        {
            if (columns.Count == 0)
                return;

            for (int i = 0; i < columns[AskKey].Count; i++)
            {
                ValueCell cell = row[columns[AskKey][i]];
                cell.SetCellDoubleValue(askValue);
                cell.SetChangeType(askValue, this.askValue);
            }
            for (int i = 0; i < columns[AskVolumeKey].Count; i++)
            {
                ValueCell cell = row[columns[AskVolumeKey][i]];
                cell.SetCellIntegerValue(askVolume);
                cell.SetChangeType(askVolume, this.askVolume);
            }
        }

        /// <summary>
        /// Same pattern as SetAskCellValues, for bid price and volume.
        /// </summary>
        private void SetBidCellValues(Row row, double bidValue, long bidVolume, Dictionary<string, List<ColumnHeader>> columns)
        {
            if (columns.Count == 0)
                return;

            for (int i = 0; i < columns[BidKey].Count; i++)
            {
                ValueCell cell = row[columns[BidKey][i]];
                cell.SetCellDoubleValue(bidValue);
                cell.SetChangeType(bidValue, this.bidValue);
            }
            for (int i = 0; i < columns[BidVolumeKey].Count; i++)
            {
                ValueCell cell = row[columns[BidVolumeKey][i]];
                cell.SetCellIntegerValue(bidVolume);
                cell.SetChangeType(bidVolume, this.bidVolume);
            }
        }

        /// <summary>
        /// Same pattern for trade price and volume, plus the trade identifier text.
        /// </summary>
        private void SetTradeCellValues(Row row, double tradeValue, long tradeVolume, double tradeIdentifier, Dictionary<string, List<ColumnHeader>> columns)
        {
            if (columns.Count == 0)
                return;

            for (int i = 0; i < columns[TradeKey].Count; i++)
            {
                ValueCell cell = row[columns[TradeKey][i]];
                cell.SetCellDoubleValue(tradeValue);
                cell.SetChangeType(tradeValue, this.tradeValue);
            }
            for (int i = 0; i < columns[TradeVolumeKey].Count; i++)
            {
                ValueCell cell = row[columns[TradeVolumeKey][i]];
                cell.SetCellIntegerValue(tradeVolume);
                cell.SetChangeType(tradeVolume, this.tradeVolume);
            }
            // The identifier arrives as a double and is cast to an int to index
            // AppUtils.TradeIdentifiers; a null entry is shown as empty text.
            string tradeIdentifierValue = AppUtils.TradeIdentifiers[(Int32)tradeIdentifier];
            if (tradeIdentifierValue == null) { tradeIdentifierValue = ""; }

            for (int i = 0; i < columns[QuotingMethod].Count; i++)
            {
                ValueCell cell = row[columns[QuotingMethod][i]];

                // Identifier cells take their text directly and get no change marking.
                cell.CellValue = tradeIdentifierValue;
                cell.Text = tradeIdentifierValue;
            }
        }

        /// <summary>
        /// Add one new empty row.
        /// </summary>
        /// <returns></returns>
        private Row AddNewRow(Dictionary<string, List<ColumnHeader>> columns)
        {
            // Creates one cell per header across all field lists of the map, so the Set* methods
            // can index row[header] for any header in it.
            Row row = new Row();

            foreach (List<ColumnHeader> columnList in columns.Values)
            {
                foreach (ColumnHeader columnHeader in columnList)
                {
                    ValueCell vc = new ValueCell(row, columnHeader);
                    vc.Text = string.Empty;

                    row.Add(columnHeader, vc);
                }
            }

            return row;
        }

        #region Events

        /// <summary>
        /// Succeeded event
        /// </summary>
        public event EventHandler<SucceededEventArgs> SucceededEvent;

        #endregion

        /// <summary>
        /// Clean up IntradayHelper
        /// </summary>
        public void Dispose()
        {
            // Disposes every header handed to InitColumns across the three maps; a map that
            // InitColumns never set up is null and skipped.
            if (columns != null)
            {
                foreach (List<ColumnHeader> columnList in columns.Values)
                {
                    foreach (ColumnHeader columnHeader in columnList)
                    {
                        columnHeader.Dispose();
                    }
                }
            }

            if (columnsBidAsk != null)
            {
                foreach (List<ColumnHeader> columnList in columnsBidAsk.Values)
                {
                    foreach (ColumnHeader columnHeader in columnList)
                    {
                        columnHeader.Dispose();
                    }
                }
            }
            
            if (columnsTrade != null)
            {
                foreach (List<ColumnHeader> columnList in columnsTrade.Values)
                {
                    foreach (ColumnHeader columnHeader in columnList)
                    {
                        columnHeader.Dispose();
                    }
                }
            }
        }
    }
}
