/*
 * Extension methods that map a chain type to its data-series base type and build the matching
 * pieces of a chain: Duration maps to category values, LME and Maturity to time series. From that
 * mapping they create an empty chain period, a provider around a data series, or a structure point
 * read from a field. A category point's timestamp comes from Translate, and a time-series point's
 * timestamp comes from the field's date. Points are then added to or removed from a provider as
 * chain links, and a chain's total period spans its earliest to latest point by timestamp. Adding
 * and removing dispatch on the provider's managed series type instead of the chain type, and cast
 * both provider and point to that kind.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Raldator.Common.Data;
using System.Xml.Serialization;

using MarketManager.Core;
using MarketManager.Core.Xml;
using MarketManager.Data.Fields;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Data.DataLinking;
using static MarketManager.Core.AppUtils;

namespace MarketManager.Data.DataLinking.Chaining
{
    static class ChainStructureBuildHelper
    {
        #region chain type - base type

        /// <summary>
        /// Any chain type other than the three listed gives null, which makes every factory method
        /// below return null.
        /// </summary>
        public static DataSeriesBaseType? BaseType(this ChainUtils.ChainType chainType)
        {
            switch (chainType)
            {
                case ChainUtils.ChainType.Duration: return DataSeriesBaseType.CategoryValues;
                case ChainUtils.ChainType.LME:
                case ChainUtils.ChainType.Maturity: return DataSeriesBaseType.TimeSeries;
            }

            return null;
        }
        #endregion

        #region creation - chain type to current chain provider

        /// <summary>
        /// Time-series types get a new ChainTimeStampsPeriod and category types a new
        /// ChainCategoryValuesPeriod.
        /// </summary>
        public static IChainPeriod CreateEmptyChainPeriod(this ChainUtils.ChainType chainType)
        {
            IChainPeriod result = null;

            var baseType = chainType.BaseType();

            if (baseType.HasValue)
            {
                switch (baseType.Value)
                {
                    case DataSeriesBaseType.TimeSeries: result = new ChainTimeStampsPeriod(); break;
                    case DataSeriesBaseType.CategoryValues: result = new ChainCategoryValuesPeriod(); break;
                }
            }

            return result;
        }

        /// <summary>
        /// The provider is chosen from the chain type, but RemoveDataPoint and AddChainLink later
        /// dispatch on ManagedDataSeries.DataSeriesBaseType. Their casts match only when the series
        /// passed here has the base type the chain type maps to.
        /// </summary>
        public static IChainDataSeriesProvider CreateChainDataSeriesProvider(this ChainUtils.ChainType chainType, DataContext dataContext, IDataSeries dataSeries)
        {
            IChainDataSeriesProvider result = null;

            var baseType = chainType.BaseType();

            if (baseType.HasValue)
            {
                switch (baseType.Value)
                {
                    case DataSeriesBaseType.TimeSeries: result = new TimeStampsChainProvider(dataContext, dataSeries); break;
                    case DataSeriesBaseType.CategoryValues: result = new CategoryValuesChainProvider(dataContext, dataSeries); break;
                }
            }

            return result;
        }
        #endregion

        #region actions on the provider

        /// <summary>
        /// Unlike AddChainLink, this method does not check the provider or point for null. Both
        /// must be of the kind matching ManagedDataSeries.DataSeriesBaseType, or an as cast yields
        /// null and the call throws. It returns false when there is no managed series or its base
        /// type is neither listed kind.
        /// </summary>
        public static bool RemoveDataPoint(this IChainDataSeriesProvider chainDataSeriesProvider, ChainStructureBuilder.IChainStructurePoint structurePoint)
        {
            var result = false;
            
            if (chainDataSeriesProvider.ManagedDataSeries != null)
            {
                switch (chainDataSeriesProvider.ManagedDataSeries.DataSeriesBaseType)
                {
                    case DataSeriesBaseType.TimeSeries:
                        result = (chainDataSeriesProvider as TimeStampsChainProvider).RemoveDataPoint((structurePoint as ChainStructureBuilder.TimeStampsStructurePoint).TimeStamp);
                        break;
                        
                    case DataSeriesBaseType.CategoryValues:
                        result = (chainDataSeriesProvider as CategoryValuesChainProvider).RemoveDataPoint((structurePoint as ChainStructureBuilder.CategoryValuesStructurePoint).CategoryValue);
                        break;
                        
                }
            }

            return result;
        }

        public static void AddChainLink(this IChainDataSeriesProvider chainDataSeriesProvider, string symbol, ChainStructureBuilder.IChainStructurePoint structureEntry)
        {
            // Every input is checked, and the as casts below yield null on a kind mismatch, which
            // the private helpers reject. A mismatched combination therefore adds nothing and
            // raises no error.
            if ((chainDataSeriesProvider != null) && (chainDataSeriesProvider.ManagedDataSeries != null) && (!string.IsNullOrEmpty(symbol)) && (structureEntry != null))
            {
                switch (chainDataSeriesProvider.ManagedDataSeries.DataSeriesBaseType)
                {
                    case DataSeriesBaseType.TimeSeries: AddTimeStampsChainLink(chainDataSeriesProvider as TimeStampsChainProvider, symbol, structureEntry as ChainStructureBuilder.TimeStampsStructurePoint); break;
                    case DataSeriesBaseType.CategoryValues: AddCategoryValuesChainLink(chainDataSeriesProvider as CategoryValuesChainProvider, symbol, structureEntry as ChainStructureBuilder.CategoryValuesStructurePoint); break;
                }
            }
        }

        private static void AddCategoryValuesChainLink(CategoryValuesChainProvider chainDataSeriesProvider, string symbol, ChainStructureBuilder.CategoryValuesStructurePoint structureEntry)
        {
            // Category links need a non-empty category value and also keep the point's timestamp.
            if ((chainDataSeriesProvider != null) && (!string.IsNullOrEmpty(symbol)) && (structureEntry != null) && (!string.IsNullOrEmpty(structureEntry.CategoryValue)))
            {
                var chainLink = new CategoryValuesChainLink(symbol, structureEntry.CategoryValue, structureEntry.TimeStamp);
                chainDataSeriesProvider.Add(chainLink);
            }
        }

        private static void AddTimeStampsChainLink(TimeStampsChainProvider chainDataSeriesProvider, string symbol, ChainStructureBuilder.TimeStampsStructurePoint structureEntry)
        {
            if ((chainDataSeriesProvider != null) && (!string.IsNullOrEmpty(symbol)) && (structureEntry != null))
            {
                var chainLink = new TimeStampsChainLink(symbol, structureEntry.TimeStamp);
                chainDataSeriesProvider.Add(chainLink);
            }
        }
        #endregion
        
        #region creation - chain type to current chain structure point

        /// <summary>
        /// For category chains the field must hold a valid string that Translate turns into a
        /// timestamp. For time-series chains the field must hold a valid date. Null is returned
        /// when these fail or the chain type is unmapped.
        /// </summary>
        public static ChainStructureBuilder.IChainStructurePoint CreateChainStructurePoint(this ChainUtils.ChainType chainType, MarketManager.Data.Fields.Field field)
        {
            ChainStructureBuilder.IChainStructurePoint result = null;

            var baseType = chainType.BaseType();

            if (baseType.HasValue)
            {
                switch (baseType.Value)
                {
                    case DataSeriesBaseType.CategoryValues:
                        {
                            if (field.IsStringValue && field.HasValidValue)
                            {
                                // When the text cannot be translated, the method returns null
                                // without logging; only a missing or invalid string value is
                                // logged.
                                var structureEntryTimeStamp = ChainStructureBuilder.Translate(field.StringValue);
                                if (structureEntryTimeStamp.HasValue)
                                {
                                    var structureEntry = new ChainStructureBuilder.CategoryValuesStructurePoint()
                                    {
                                        CategoryValue = field.StringValue,
                                        TimeStamp = structureEntryTimeStamp.Value,
                                    };
                                    result = structureEntry;
                                }
                            }
                            else
                            {
                                AppUtils.Logger.Info(string.Format("ChainStructureBuilder: Instrument {0} - Keine Laufzeitangabe.", field.Instrument));
                            }
                        }
                        break;

                    case DataSeriesBaseType.TimeSeries:
                        {
                            if (field.IsDateTimeValue && field.HasValidValue)
                            {
                                var structureEntry = new ChainStructureBuilder.TimeStampsStructurePoint()
                                {
                                    TimeStamp = field.DateTimeValue,
                                };
                                result = structureEntry;
                            }
                            else
                            {
                                AppUtils.Logger.Info(string.Format("ChainStructureBuilder: Instrument {0} - Kein Fälligkeitsdatum.", field.Instrument));
                            }
                        }
                        break;
                }
            }

            return result;
        }
        #endregion

        #region total chain period

        /// <summary>
        /// Null is returned for unmapped chain types. Otherwise a period object always comes back,
        /// left with its default Start and End when no point of the matching kind exists.
        /// </summary>
        public static IChainPeriod GetTotalChainPeriod(this IEnumerable<ChainStructureBuilder.IChainStructurePoint> structurePoints, ChainUtils.ChainType chainType)
        {
            IChainPeriod result = null;

            var baseType = chainType.BaseType();

            if (baseType.HasValue)
            {
                switch (baseType.Value)
                {
                    case DataSeriesBaseType.CategoryValues: result = GetCategoryValuesTotalChainPeriod(structurePoints); break;
                    case DataSeriesBaseType.TimeSeries: result = GetTimeStampsTotalChainPeriod(structurePoints); break;
                }
            }

            return result;
        }

        private static ChainCategoryValuesPeriod GetCategoryValuesTotalChainPeriod(IEnumerable<ChainStructureBuilder.IChainStructurePoint> structurePoints)
        {
            var result = new ChainCategoryValuesPeriod();

            var structurePointsKnown = GetKnownStructurePoints<ChainStructureBuilder.CategoryValuesStructurePoint>(structurePoints);

            if (structurePointsKnown.Length > 0)
            {
                // Start and End follow timestamp order, not the order or text of the category
                // values. For example, points with timestamps t3, t1, t2 give Start from the t1
                // point and End from the t3 point.
                result.Start = structurePointsKnown[0].CategoryValue;
                result.End = structurePointsKnown[structurePointsKnown.Length - 1].CategoryValue;
            }

            return result;
        }

        private static ChainTimeStampsPeriod GetTimeStampsTotalChainPeriod(IEnumerable<ChainStructureBuilder.IChainStructurePoint> structurePoints)
        {
            var result = new ChainTimeStampsPeriod();

            var structurePointsKnown = GetKnownStructurePoints<ChainStructureBuilder.TimeStampsStructurePoint>(structurePoints);

            if (structurePointsKnown.Length > 0)
            {
                result.Start = structurePointsKnown[0].TimeStamp;
                result.End = structurePointsKnown[structurePointsKnown.Length - 1].TimeStamp;
            }

            return result;
        }
        #endregion

        #region structure point query

        /// <summary>
        /// Null input or a sequence of only nulls yields an empty array.
        /// </summary>
        private static T[] GetKnownStructurePoints<T>(IEnumerable<ChainStructureBuilder.IChainStructurePoint> structurePoints)
            where T: ChainStructureBuilder.IChainStructurePoint
        {
            if ((structurePoints != null) && (structurePoints.Any(t => t != null)))
            {
                // Nulls are dropped and points sorted by TimeStamp before OfType keeps those of
                // type T, so points of the other kind never reach the result. OrderBy is stable,
                // so points with equal timestamps keep their input order. Example: null, p(t3),
                // p(t1) gives p(t1), p(t3).
                return structurePoints.Where(t => t != null).OrderBy(t => t.TimeStamp).OfType<T>().ToArray();
            }
            return new T[0];
        }
        #endregion
    }
}
