/*
 * Rebuilds the set of chain links whenever a chain is built for a period. Build records every
 * element symbol and subscribes to its metadata field through the fields consumer. The consumer's
 * recap callback then turns each received field into a structure point. UpdateStructure compares
 * these new points with the known ones: it removes data points that left the period or changed
 * their time stamp, adds links for new or moved points, adopts the new structure as known and
 * raises StructureBuildComplete. The chain type is fixed by the first successful Build. A nested
 * translator turns period texts into DateTime offsets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MarketManager.Core;
using MarketManager.Data.Chains;
using MarketManager.Data.Common;
using MarketManager.Data.DataLinking.Chaining.Interpolation;
using MarketManager.Data.Fields;
using Raldator.Common.Data;

namespace MarketManager.Data.DataLinking.Chaining
{
    /// <summary>
    /// Struktur aufbau der Chain , Sowie Abarbeitung dieser.
    /// </summary>
    internal class ChainStructureBuilder : IDisposable
    {
        #region Structure classes

        /// <summary>
        /// Minimal shape shared by all structure points; only the time stamp is used for period
        /// tests and change detection.
        /// </summary>
        internal interface IChainStructurePoint
        {
            DateTime TimeStamp { get; set; }
        }

        internal class TimeStampsStructurePoint : IChainStructurePoint
        {
            public DateTime TimeStamp { get; set; }
        }

        internal class CategoryValuesStructurePoint : TimeStampsStructurePoint
        {
            public string CategoryValue { get; set; }
        }

        #endregion Structure classes

        #region Fields

        /// <summary>
        /// Structure applied by the last completed update, keyed by symbol; null until the first
        /// recap has been processed.
        /// </summary>
        private Dictionary<string, IChainStructurePoint> knownStructure;
        /// <summary>
        /// Structure collected for the current Build; keys are added with null values and are
        /// filled or dropped on recap.
        /// </summary>
        private Dictionary<string, IChainStructurePoint> newStructure;

        private IChainDataSeriesProvider chainDataSeriesProvider;
        private string metaDataFieldId;

        /// <summary>
        /// Null until the first initialized Build; afterwards every Build must pass a chain with
        /// the same flag.
        /// </summary>
        private ChainUtils.ChainType? chainType;

        /// <summary>
        /// Period of the previous Build, used to decide whether a known point must be re-added
        /// because it lay outside the old period.
        /// </summary>
        private IChainPeriod formerPeriod;
        private IChainPeriod currentPeriod;

        private FieldsConsumer structureDataFieldsConsumer;
        /// <summary>
        /// Set by Build and cleared by the next recap, so recaps that arrive without a preceding
        /// Build are ignored.
        /// </summary>
        private bool structureRecapPending;

        #endregion Fields

        #region Events

        internal event EventHandler StructureBuildComplete;

        #endregion Events

        #region Ctor/Init

        internal ChainStructureBuilder(DataContext dataContext, IChainDataSeriesProvider chainDataSeriesProvider)
        {
            this.chainDataSeriesProvider = chainDataSeriesProvider;

            // The consumer calls back both on single field changes and on recaps; only the recap
            // callback does any work.
            structureDataFieldsConsumer = new FieldsConsumer(dataContext, this, StructureDataOnFieldChanged, StructureDataOnRecapReceived, null);
        }

        /// <summary>
        /// Returns false and changes nothing when the chain is not initialized; otherwise it
        /// prepares the new structure and returns true, and the actual update happens later on
        /// recap.
        /// </summary>
        internal bool Build(Chain chain, IChainPeriod period)
        {
            bool result = false;
            if (chain.IsInitialized)
            {
                // On the first call chainType is null, so the chain flag is compared with itself
                // and the check passes.
                if (chain.ChainFlag != (chainType ?? chain.ChainFlag))
                {
                    throw new InvalidOperationException("ChainStructureBuilder: ChainType change is not allowed.");
                }
                chainType = chain.ChainFlag;

                metaDataFieldId = chain.MetaDataFieldId;

                // Shifting the periods here keeps formerPeriod equal to the period the known
                // structure was built against.
                formerPeriod = currentPeriod;
                currentPeriod = period;

                newStructure = new Dictionary<string, IChainStructurePoint>();
                structureDataFieldsConsumer.Clear();
                // Subscriptions for all symbols are batched between suspend and resume; duplicate
                // symbols collapse into one dictionary key.
                structureDataFieldsConsumer.SuspendAddRemove();
                foreach (string symbol in chain.Elements)
                {
                    newStructure[symbol] = null;
                    structureDataFieldsConsumer.Add(symbol, metaDataFieldId);
                }

                // Raised before ResumeAddRemove so that any recap delivered while resuming is
                // already accepted.
                structureRecapPending = true;
                structureDataFieldsConsumer.ResumeAddRemove();

                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns null until a chain type is set and a first structure has been applied; the
        /// period comes from the known points only, not from a pending Build.
        /// </summary>
        internal IChainPeriod GetTotalChainPeriod()
        {
            IChainPeriod result = null;
            if (chainType.HasValue
                && knownStructure != null)
            {
                result = ChainStructureBuildHelper.GetTotalChainPeriod(knownStructure.Values, chainType.Value);
            }
            return result;
        }

        #endregion Ctor/Init

        #region Protected methodes

        /// <summary>
        /// Callback-Methode für das Empfangen von DynChart-Strukturdatenfeldern.
        /// </summary>
        /// <param name="field"></param>
        private void StructureDataOnFieldChanged(Field field)
        {
        }

        // Allgemeine Behandlung aller ValueCacheFields nach einem Recap
        private void StructureDataOnRecapReceived()
        {
            // Nothing happens without a pending Build or with an empty chain; in the empty case
            // the flag stays set and the known structure is kept.
            if (structureRecapPending && newStructure != null && newStructure.Count > 0)
            {
                try
                {
                    if (chainType.HasValue)
                    {
                        // Keys are copied to an array because entries are replaced or removed
                        // while iterating.
                        foreach (string instrument in newStructure.Keys.ToArray())
                        {
                            Field field;
                            // Symbols without a usable metadata field are dropped, so they count
                            // as missing when the old structure is compared.
                            if (structureDataFieldsConsumer.TryGetField(instrument, metaDataFieldId, out field) && field != null)
                            {
                                newStructure[instrument] = ChainStructureBuildHelper.CreateChainStructurePoint(chainType.Value, field);
                            }
                            else
                            {
                                newStructure.Remove(instrument);
                                AppUtils.Logger.Info($"ChainStructureBuilder: Instrument {instrument} - Strukturfeld ungültig.");
                            }
                        }
                    }
                }
                finally
                {
                    // Cleared in finally so that an exception while creating points still ends the
                    // pending state; the exception then propagates and UpdateStructure is skipped.
                    structureRecapPending = false;
                }
                UpdateStructure();
            }

        }
        #endregion Protected methodes

        #region Private Methods

        /// <summary>
        /// Order matters. Obsolete points are removed while knownStructure still holds the previous
        /// structure, and new points are added by comparing against it. Only then is knownStructure
        /// replaced, so subscribers of StructureBuildComplete see the new structure. Clearing the
        /// consumer afterwards ends the field subscriptions until the next Build.
        /// </summary>
        private void UpdateStructure()
        {
            if (chainType.HasValue)
            {
                if (knownStructure != null)
                {
                    ReleaseUnfathomableDataPoints();
                }
                AddNewDataPoints();

                knownStructure = newStructure;

                StructureBuildComplete?.Invoke(this, EventArgs.Empty);

                structureDataFieldsConsumer.Clear();
            }
        }

        private void ReleaseUnfathomableDataPoints()
        {
            // Null entries are skipped. A known point is removed when it lies outside the current
            // period, when its symbol is gone or has no point, or when its time stamp changed.
            foreach (KeyValuePair<string, IChainStructurePoint> knownStructurePoint in knownStructure.Where((kvp) => kvp.Value != null).ToArray())
            {
                if (!IsInPeriod(knownStructurePoint.Value)
                    || !newStructure.ContainsKey(knownStructurePoint.Key)
                    || newStructure[knownStructurePoint.Key] == null
                    || newStructure[knownStructurePoint.Key].TimeStamp != knownStructurePoint.Value.TimeStamp)
                {
                    ChainStructureBuildHelper.RemoveDataPoint(chainDataSeriesProvider, knownStructurePoint.Value);
                }
            }
        }

        private void AddNewDataPoints()
        {
            // A point is added when it lies in the current period and is new, lay outside the
            // former period, or has a different time stamp. The knownStructure indexer is reached
            // only when IsNewSymbolEntry is false, which means the key exists.
            foreach (KeyValuePair<string, IChainStructurePoint> newStructurePoint in newStructure)
            {
                if (IsInPeriod(newStructurePoint.Value))
                {
                    if (IsNewSymbolEntry(newStructurePoint.Key, newStructurePoint.Value)
                        || knownStructure[newStructurePoint.Key].TimeStamp != newStructurePoint.Value.TimeStamp)
                    {
                        ChainStructureBuildHelper.AddChainLink(chainDataSeriesProvider, newStructurePoint.Key, newStructurePoint.Value);
                    }
                }
            }
        }

        private bool IsInPeriod(IChainStructurePoint chainStructure)
        {
            return IsInPeriod(chainStructure, currentPeriod);
        }

        /// <summary>
        /// A null point is never in a period. A null or full-chain period accepts every point.
        /// Otherwise both bounds are inclusive and a missing bound is open; for example, a period
        /// with only an end accepts every point up to and including that end.
        /// </summary>
        private static bool IsInPeriod(IChainStructurePoint chainStructure, IChainPeriod period)
        {
            if (chainStructure == null)
            {
                return false;
            }

            if (period != null && !period.FullChain)
            {
                return chainStructure.TimeStamp >= period.TimeStampStart.GetValueOrDefault(DateTime.MinValue)
                    && chainStructure.TimeStamp <= period.TimeStampEnd.GetValueOrDefault(DateTime.MaxValue);
            }

            return true;
        }

        /// <summary>
        /// Also true when the point lay outside the former period, because the previous update did
        /// not link such a point even though its symbol was known. With no former period, every
        /// point counts as inside.
        /// </summary>
        private bool IsNewSymbolEntry(string symbol, IChainStructurePoint chainStructure)
        {
            bool isNewSymbolEntry = knownStructure == null || !knownStructure.ContainsKey(symbol);
            bool isOutOfFormerPeriod = !IsInPeriod(chainStructure, formerPeriod);

            return isNewSymbolEntry || isOutOfFormerPeriod;
        }

        /// <summary>
        /// IDisposable Implementierung
        /// </summary>
        public void Dispose()
        {
            // A second call does nothing because the consumer reference is cleared.
            if (structureDataFieldsConsumer != null)
            {
                structureDataFieldsConsumer.Dispose();
                structureDataFieldsConsumer = null;
            }
        }

        /// <summary>
        /// Datum interpretieren
        /// </summary>
        /// <param name="period"></param>
        /// <returns></returns>
        internal static DateTime? Translate(string period)
        {
            return PeriodDateTranslator.Translate(period);
        }

        private static class PeriodDateTranslator
        {
            /// <summary>
            /// Year one is the zero point, so a translated value is a span expressed as an offset
            /// from it.
            /// </summary>
            private static DateTime zeroReference = new DateTime(1, 1, 1);

            /// <summary>
            /// Parsing is tried before the configuration. The result is null for null or empty text
            /// and for text that neither of them resolves.
            /// </summary>
            internal static DateTime? Translate(string period)
            {
                DateTime? result = null;
                if (!string.IsNullOrEmpty(period))
                {
                    DateTime translatedDateTime;
                    if (IsPeriodResolvedByParse(period, out translatedDateTime) || IsPeriodResolvedByConfig(period, out translatedDateTime))
                    {
                        result = translatedDateTime;
                    }
                }
                return result;
            }

            private static bool IsPeriodResolvedByParse(string period, out DateTime resultDate)
            {
                bool result = false;
                int periodLength = period.Length;
                resultDate = zeroReference;
                // Only text ending in a letter is parsed, as a count followed by a unit letter;
                // for example, "12M" parses 12 and adds twelve months to the zero reference. A
                // lone letter leaves an empty number part, so parsing fails and the configuration
                // is consulted.
                if (Char.IsLetter(period[periodLength - 1]))
                {
                    string aggregationPart = period[periodLength - 1].ToString();
                    int intVal;
                    result = Int32.TryParse(period.Substring(0, periodLength - 1), out intVal)
                        && IsPeriodResolvedByAggregationAndInt(aggregationPart, intVal, out resultDate);
                }
                return result;
            }

            private static bool IsPeriodResolvedByAggregationAndInt(string aggregationPart, int intVal, out DateTime resultDate)
            {
                bool result = true;
                resultDate = zeroReference;
                // Unit letters match case-insensitively, and W counts as seven days, so "3w" gives
                // 21 days after the zero reference; any other letter fails.
                switch (aggregationPart.ToUpperInvariant())
                {
                    case "D": // Day aggregation
                        resultDate = zeroReference.AddDays(intVal);
                        break;
                    case "M": // month aggregation
                        resultDate = zeroReference.AddMonths(intVal);
                        break;
                    case "Y": // year aggregation
                        resultDate = zeroReference.AddYears(intVal);
                        break;
                    case "W": //week aggregation
                        resultDate = zeroReference.AddDays(7 * intVal);
                        break;
                    default:
                        result = false;
                        break;
                }
                return result;
            }

            private static bool IsPeriodResolvedByConfig(string period, out DateTime resultDate)
            {
                return ChainDateTranslatorConfig.Instance.TryGetPeriodDate(period, out resultDate);
            }
        }

        #endregion Private Methods
    }
}
