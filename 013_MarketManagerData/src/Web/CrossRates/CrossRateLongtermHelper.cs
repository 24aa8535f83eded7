/*
 * Builds the sub-requests that fetch the leg series of a cross rate using LongtermParameters,
 * driven by the calculation mode and currencies held by CrossRateHelperBase. GetParameters picks a
 * target series for the from and/or to currency and decides whether to force the direct path. It
 * then wraps each chosen leg in its own request with a suffixed id and routes its fill event to
 * parameters_DataSeriesFilled. Unlike the intraday variant, it sets no quote side, and it matches
 * leg points by calendar date only.
 */
namespace MarketManager.Data.Web.CrossRates
{
    using System;
    using System.Collections.Generic;
    using Data.Common;
    using Data.Web.XmlInterface;
    using static MarketManager.Data.Fields.CrossRateUtils;
    using Raldator.Common.Data;

    internal class CrossRateLongtermHelper : CrossRateHelperBase
    {
        public CrossRateLongtermHelper(LongtermParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Returns null in OneCurrency mode after HandleOneCurrency has run, otherwise one or two
        /// request sets; ThreeCurrencies and unknown modes throw.
        /// </summary>
        protected override RequestParametersBase[] GetParameters(string id)
        {
            IDataSeries fromDataSeries = null;
            IDataSeries toDataSeries = null;
            var forceDirectCrossratePath = false;

            switch (calculationMode)
            {
                case CrossRateCalculationMode.OneCurrency:
                    HandleOneCurrency();
                    return null;
                case CrossRateCalculationMode.OneCurrencyFromCurrencyAsIt:
                    // A factor of 1 lets the leg fill the caller's series directly, while any
                    // other factor uses a separate series.
                    if (fromCurrency.Factor != 1)
                        fromDataSeries = new DataSeries();
                    else
                        fromDataSeries = parameters.DataSeries;
                    forceDirectCrossratePath = true;
                    break;
                case CrossRateCalculationMode.OneCurrencyFromCurrencyInverted:
                    // Inverted single-currency modes always use a separate series, never the
                    // caller's.
                    fromDataSeries = new DataSeries();
                    break;
                case CrossRateCalculationMode.OneCurrencyToCurrencyAsIt:
                    if (toCurrency.Factor != 1)
                        toDataSeries = new DataSeries();
                    else
                        toDataSeries = parameters.DataSeries;
                    forceDirectCrossratePath = true;
                    break;
                case CrossRateCalculationMode.OneCurrencyToCurrencyInverted:
                    toDataSeries = new DataSeries();
                    break;
                case CrossRateCalculationMode.TwoCurrencies:
                    // Both legs get their own series here, so the returned array has two entries.
                    fromDataSeries = new DataSeries();
                    toDataSeries = new DataSeries();
                    break;
                case CrossRateCalculationMode.ThreeCurrencies:
                    throw new NotImplementedException("Crossrate calculation mode three currencies not implemented.");
                default:
                    throw new ApplicationException("Unknown crossrate calculation mode.");
            }

            var parameterCollection = new List<RequestParametersBase>();

            if (fromDataSeries != null)
            {
                // The suffixed id is also stored in the inherited fromId, which the shared fill
                // handler can use to identify this leg.
                fromId = id + "_CRF";

                var fromParameters = new LongtermParameters(
                    fromId, 
                    fromCurrency.Instrument,
                    SecType.Unknown,
                    parameters.StartDateTime, 
                    parameters.EndDateTime, 
                    parameters.Aggregation,
                    TimeSeriesValues.Default,
                    true, 
                    parameters.AggregateCount,
                    fromDataSeries,
                    "",
                    true,
                    true,
                    forceDirectCrossratePath);

                // Both legs report to the same handler.
                fromParameters.DataSeriesFilled += parameters_DataSeriesFilled;

                parameterCollection.Add(fromParameters);
            }

            if (toDataSeries != null)
            {
                // Suffix "_CRT" keeps the to leg apart from the from leg and from the caller's id.
                toId = id + "_CRT";

                var toParameters = new LongtermParameters(
                    toId,
                    toCurrency.Instrument,
                    SecType.Unknown,
                    parameters.StartDateTime,
                    parameters.EndDateTime,
                    parameters.Aggregation,
                    TimeSeriesValues.Default,
                    true,
                    parameters.AggregateCount,
                    toDataSeries,
                    "",
                    true,
                    true,
                    forceDirectCrossratePath);

                toParameters.DataSeriesFilled += parameters_DataSeriesFilled;

                parameterCollection.Add(toParameters);
            }

            return parameterCollection.ToArray();
        }

        protected override int CompareDataPointTimeStamps(IDataPoint fromDataPoint, IDataPoint toDataPoint)
        {
            // Only the date part is compared, so points stamped 09:00 and 17:30 on the same day
            // compare as equal (0).
            return fromDataPoint.TimeStamp.Date.CompareTo(toDataPoint.TimeStamp.Date);
        }
    }
}
