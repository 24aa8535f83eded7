using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using MarketManager.Core;
using MarketManager.Data.Common;
using MarketManager.Data.Web.XmlInterface;
using Raldator.Common.Data;

namespace MarketManager.Data.DataLinking.Settlement
{
    /// <summary>
    /// The settlement of one definition on its day: the day (today, else the latest weekday Day of
    /// the week, or of the Week-th week of the month, as the definition's period unit says) and its
    /// Period.Value ticks, Interval seconds apart, the last at the calculation end (or the first at
    /// the calculation start). The instrument's trades of that span are requested; a tick's price
    /// (Close) is the last trade at most Fuzziness seconds before it, and its settlement
    /// (Settlement) the mean of the prices up to it. The ticks fill the caller's data series.
    /// </summary>
    public class Settlement : IDisposable
    {
        public const string FileName = "SettlementDefinitions.xml";
        private const string parametersId = "settlement";
        private static Dictionary<string, SettlementDefinition> definitions;

        private readonly IDataSeries dataSeries;
        private readonly EventHandler statusChanged;
        private readonly SettlementDefinition definition;
        private readonly DateTime date;
        private readonly DateTime[] ticks;
        private SettlementStatus status = SettlementStatus.Unknown;
        private bool disposed;

        /// <summary>
        /// The definitions of Config/SettlementDefinitions.xml by id, read on first use.
        /// </summary>
        public static Dictionary<string, SettlementDefinition> Definitions
        {
            get
            {
                if (definitions == null)
                {
                    Dictionary<string, SettlementDefinition> result = new Dictionary<string, SettlementDefinition>();
                    string path = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.Config), FileName);
                    if (File.Exists(path))
                    {
                        using (FileStream stream = File.OpenRead(path))
                        {
                            SettlementDefinitions read = (SettlementDefinitions)new XmlSerializer(typeof(SettlementDefinitions)).Deserialize(stream);
                            foreach (SettlementDefinition definition in read.Definitions ?? new SettlementDefinition[0])
                            {
                                result[definition.Id] = definition;
                            }
                        }
                    }
                    definitions = result;
                }
                return definitions;
            }
        }

        /// <summary>
        /// Requests the trades at once; the status handler hears of each later change of Status.
        /// </summary>
        public Settlement(DataContext dataContext, IDataSeries dataSeries, EventHandler statusChanged, SettlementDefinition definition)
        {
            if (dataContext == null) throw new ArgumentNullException("dataContext");
            if (dataSeries == null) throw new ArgumentNullException("dataSeries");
            if (definition == null) throw new ArgumentNullException("definition");

            this.dataSeries = dataSeries;
            this.statusChanged = statusChanged;
            this.definition = definition;
            this.date = GetDate(definition, DateTime.Today);
            dataSeries.InnerValueMapping.Add(DataValue.Close, DataValue.Settlement);

            TimeSpan? anchor = definition.CalculationEnd ?? definition.CalculationStart;
            if (!anchor.HasValue || definition.Period.Value <= 0)
            {
                this.status = SettlementStatus.WrongDateTime;
                return;
            }
            int count = definition.Period.Value;
            DateTime first = date.Add(anchor.Value);
            if (definition.CalculationEnd.HasValue)
            {
                first = first.AddSeconds(-(count - 1) * SettlementDefinition.Interval);
            }
            this.ticks = new DateTime[count];
            for (int i = 0; i < count; i++)
            {
                ticks[i] = first.AddSeconds(i * SettlementDefinition.Interval);
            }

            this.status = SettlementStatus.Calculating;
            XmlInterfaceRequest request = new XmlInterfaceRequest(request_Succeeded, request_Failed);
            request.Add(new IntradayTradeBidAskParameters(parametersId, definition.Instrument, SecType.Unknown,
                ticks[0].AddSeconds(-definition.Fuzziness), ticks[count - 1], 0, new DataSeries(), new DataSeries(), new DataSeries(), false));
            dataContext.DataCore.WebRequestServer.BeginRequest(request);
        }

        public string Instrument
        {
            get { return definition.Instrument; }
        }

        /// <summary>
        /// The day the settlement is worked out for.
        /// </summary>
        public DateTime Date
        {
            get { return date; }
        }

        public SettlementStatus Status
        {
            get { return status; }
        }

        public IDataSeries DataSeries
        {
            get { return dataSeries; }
        }

        /// <summary>
        /// Today for a daily definition; for a weekly one the latest weekday Day (0 Sunday .. 6
        /// Saturday) up to today; for a monthly one the latest such weekday of the Week-th week of
        /// its month, e.g. the third Friday.
        /// </summary>
        private static DateTime GetDate(SettlementDefinition definition, DateTime today)
        {
            DayOfWeek day = (DayOfWeek)definition.Day;
            switch (definition.Period.Type)
            {
                case TimeUnit.Week:
                    return today.AddDays(-(((int)today.DayOfWeek - (int)day + 7) % 7));
                case TimeUnit.Month:
                    for (DateTime month = new DateTime(today.Year, today.Month, 1); ; month = month.AddMonths(-1))
                    {
                        DateTime result = month.AddDays(((int)day - (int)month.DayOfWeek + 7) % 7 + 7 * (definition.Week - 1));
                        if (result <= today)
                        {
                            return result;
                        }
                    }
                default:
                    return today;
            }
        }

        private void SetStatus(SettlementStatus value)
        {
            if (status != value)
            {
                status = value;
                if (statusChanged != null)
                {
                    statusChanged(this, EventArgs.Empty);
                }
            }
        }

        private void request_Succeeded(XmlInterfaceRequestBase<object> request)
        {
            if (disposed)
            {
                return;
            }
            IDataSeries trades = ((IntradayParametersBase)request[parametersId]).DataSeries;
            int closeIndex = trades.InnerValueMapping[DataValue.Close];
            bool missing = false;
            double sum = 0;
            int found = 0;
            int trade = -1;
            dataSeries.BeginUpdate();
            try
            {
                foreach (DateTime tick in ticks)
                {
                    if (tick > DateTime.Now)
                    {
                        break;
                    }
                    while (trade + 1 < trades.Count && trades[trade + 1].TimeStamp <= tick)
                    {
                        trade++;
                    }
                    if (trade < 0 || (tick - trades[trade].TimeStamp).TotalSeconds > definition.Fuzziness)
                    {
                        missing = true;
                        continue;
                    }
                    double price = trades[trade][closeIndex];
                    sum += price;
                    found++;
                    double[] values = new double[dataSeries.InnerValueMapping.CountWithoutVolume];
                    values[dataSeries.InnerValueMapping[DataValue.Close]] = price;
                    values[dataSeries.InnerValueMapping[DataValue.Settlement]] = sum / found;
                    dataSeries.Add(tick, values, 0);
                }
            }
            finally
            {
                dataSeries.EndUpdate();
            }
            SetStatus(missing ? SettlementStatus.MissingData : SettlementStatus.Calculating);
        }

        private void request_Failed(XmlInterfaceRequestBase<object> request, Exception exception)
        {
            AppUtils.Logger.Error(exception);
            if (!disposed)
            {
                SetStatus(SettlementStatus.MissingData);
            }
        }

        public void Dispose()
        {
            disposed = true;
        }
    }
}
