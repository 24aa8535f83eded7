/*
 * Builds the sub-requests that fetch the leg series of a cross rate using IntradayParameters,
 * driven by the calculation mode, currencies and tick type held by CrossRateHelperBase.
 * GetParameters first picks, for the from and/or to currency, a target series, the quote side to
 * request and whether to force the direct path. It then wraps each chosen leg in its own request
 * with a suffixed id, records that id in fromId or toId, and routes its fill event to
 * parameters_DataSeriesFilled. Leg points are matched on their full timestamp.
 */
namespace MarketManager.Data.Web.CrossRates
{
    using System;
    using System.Collections.Generic;
    using Data.Common;
    using Data.Web.XmlInterface;
    using static MarketManager.Data.Fields.CrossRateUtils;
    using Raldator.Common.Data;

    internal class CrossRateIntradayHelper : CrossRateHelperBase
    {
        public CrossRateIntradayHelper(IntradayParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Swaps Bid and Ask so that a quote read from an inverted leg lands on the opposite side;
        /// any other tick type is returned unchanged.
        /// </summary>
        private static TickType GetInvertedTickType(TickType tickType)
        {
            switch (tickType)
            {
                case TickType.Bid:
                    return TickType.Ask;
                case TickType.Ask:
                    return TickType.Bid;
                default:
                    return tickType;
            }
        }

        /// <summary>
        /// Returns null in OneCurrency mode after HandleOneCurrency has run, otherwise an array of
        /// one or two request sets, since every mode that breaks out of the switch assigns at least
        /// one series; ThreeCurrencies and unknown modes throw.
        /// </summary>
        protected override RequestParametersBase[] GetParameters(string id)
        {
            IDataSeries fromDataSeries = null;
            IDataSeries toDataSeries = null;
            // Starts at the enum's zero value, which the legs keep in TwoCurrencies mode when
            // TickType is neither Bid nor Ask.
            TickType fromTickType = default(TickType);
            TickType toTickType = default(TickType);
            var forceDirectCrossratePath = false;

            switch (calculationMode)
            {
                case CrossRateCalculationMode.OneCurrency:
                    HandleOneCurrency();
                    return null;
                case CrossRateCalculationMode.OneCurrencyFromCurrencyAsIt:
                    // With a factor of 1 the leg fills the caller's series directly; any other
                    // factor fills a separate series instead.
                    if (fromCurrency.Factor != 1)
                        fromDataSeries = new DataSeries();
                    else
                        fromDataSeries = parameters.DataSeries;
                    forceDirectCrossratePath = true;
                    fromTickType = TickType;
                    break;
                case CrossRateCalculationMode.OneCurrencyFromCurrencyInverted:
                    fromDataSeries = new DataSeries();
                    // An inverted leg is fetched on the opposite side, e.g. a wanted Bid is
                    // requested as Ask.
                    fromTickType = GetInvertedTickType(TickType);
                    break;
                case CrossRateCalculationMode.OneCurrencyToCurrencyAsIt:
                    if (toCurrency.Factor != 1)
                        toDataSeries = new DataSeries();
                    else
                        toDataSeries = parameters.DataSeries;
                    forceDirectCrossratePath = true;
                    toTickType = TickType;
                    break;
                case CrossRateCalculationMode.OneCurrencyToCurrencyInverted:
                    toDataSeries = new DataSeries();
                    toTickType = GetInvertedTickType(TickType);
                    break;
                case CrossRateCalculationMode.TwoCurrencies:
                    fromDataSeries = new DataSeries();
                    toDataSeries = new DataSeries();
                    // The two legs take opposite sides: for a Bid cross the from leg asks for Ask
                    // and the to leg for Bid, and for Ask the reverse.
                    switch (TickType)
                    {
                        case TickType.Bid:
                            fromTickType = TickType.Ask;
                            toTickType = TickType.Bid;
                            break;
                        case TickType.Ask:
                            fromTickType = TickType.Bid;
                            toTickType = TickType.Ask;
                            break;
                    }
                    break;
                case CrossRateCalculationMode.ThreeCurrencies:
                    throw new NotImplementedException("Crossrate calculation mode three currencies not implemented.");
                default:
                    throw new ApplicationException("Unknown crossrate calculation mode.");
            }

            var parameterCollection = new List<RequestParametersBase>();

            if (fromDataSeries != null)
            {
                // A non-direct currency flips the side once more, after any flip made in the
                // switch. Example: OneCurrencyFromCurrencyInverted with TickType Bid gives Ask,
                // and a non-direct from currency turns that back into Bid.
                if (!fromCurrency.Direct)
                    fromTickType = GetInvertedTickType(fromTickType);
                // The "_CRF" suffix keeps the from leg's id distinct from the caller's id and from
                // the to leg's "_CRT" id.
                fromId = id + "_CRF";

                var fromParameters = new IntradayParameters(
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
                    fromTickType,
                    forceDirectCrossratePath);

                // Both legs report to the same handler, which can tell them apart by the stored
                // fromId and toId.
                fromParameters.DataSeriesFilled += parameters_DataSeriesFilled;

                parameterCollection.Add(fromParameters);
            }

            if (toDataSeries != null)
            {
                // Same second flip as the from leg, applied here to the to currency.
                if (!toCurrency.Direct)
                    toTickType = GetInvertedTickType(toTickType);
                toId = id + "_CRT";

                var toParameters = new IntradayParameters(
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
                    toTickType,
                    forceDirectCrossratePath);

                toParameters.DataSeriesFilled += parameters_DataSeriesFilled;

                parameterCollection.Add(toParameters);
            }

            return parameterCollection.ToArray();
        }

        protected override int CompareDataPointTimeStamps(IDataPoint fromDataPoint, IDataPoint toDataPoint)
        {
            // Compares the full timestamps, so two points pair only when both date and time of day
            // match.
            return fromDataPoint.TimeStamp.CompareTo(toDataPoint.TimeStamp);
        }
    }
}
