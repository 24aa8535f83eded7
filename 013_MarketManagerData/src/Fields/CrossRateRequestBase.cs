/*
 * Abstract base for field consumers that compute a cross rate for a currency-pair instrument from
 * the fields of one to three underlying currency instruments. The constructor calls Initialize.
 * Initialize has the subclass parse the instrument, asks CrossRateUtils for a calculation mode,
 * wraps the returned currencies as InvertibleCurrency values, marks the instrument as a currency
 * in the shared SecurityTypeCache and subscribes to the source fields. Later cache changes are
 * routed by the stored mode to one of three abstract handlers, and subclasses write their results
 * through UpdateField. Pending recap fields are removed after a recap arrives and when the
 * single-currency path is filled.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using MarketManager.Core;
using MarketManager.Data.Common;
using GALSATO.MarketServer.Core;

namespace MarketManager.Data.Fields
{
    internal abstract class CrossRateRequestBase<T> : FieldsConsumer
        where T : FieldProvider
    {
        /// <summary>
        /// Interval passed to InitializeStranglers when a parsed instrument asks for a strangler.
        /// The static constructor may replace this default.
        /// </summary>
        private static int stranglerInterval = 1000;

        /// <summary>
        /// Runs once for each closed generic type, so each T reads the setting separately. Without
        /// settings the default of 1000 stays.
        /// </summary>
        static CrossRateRequestBase()
        {
            if (AppUtils.Settings != null)
            {
                stranglerInterval = AppUtils.Settings.GetInt("CROSSRATE_STRANGLER_INTERVAL", stranglerInterval);
            }
        }

        string instrument;
        T provider;
        bool update;
        /// <summary>
        /// Set once by Initialize. OnFieldCacheChanging dispatches on it, so it must stay in step
        /// with which of the currency fields below are populated.
        /// </summary>
        protected CrossRateUtils.CrossRateCalculationMode mode;
        /// <summary>
        /// Only the currencies that the mode needs are assigned and the rest stay null; in
        /// OneCurrencyToCurrencyAsIt, for instance, only toCurrency is set.
        /// </summary>
        protected InvertibleCurrency fromCurrency;
        protected InvertibleCurrency toCurrency;
        protected InvertibleCurrency intermediateCurrency;
        protected bool instrumentValid = true;
        private bool modeValid = true;

        /// <summary>
        /// Initialize runs here, before any derived constructor body. Overrides of Initialize,
        /// TryParseInstrument and SourceFieldIds must therefore not rely on state that a derived
        /// constructor sets.
        /// </summary>
        protected CrossRateRequestBase(DataContext context, string instrument, T provider, bool update)
            : base(context, provider.FieldServer, false, true)
        {
            this.instrument = instrument;
            this.provider = provider;
            this.update = update;
            Initialize();
        }

        public string Instrument
        {
            get { return instrument; }
        }

        protected T Provider
        {
            get { return provider; }
        }

        /// <summary>
        /// False when the instrument could not be parsed or the mode was Unknown or unsupported.
        /// </summary>
        protected bool IsValid
        {
            get { return instrumentValid && modeValid; }
        }

        protected abstract string[] SourceFieldIds { get; }

        /// <summary>
        ///   Versucht, aus einem Instrument Informationen zu einem Währungspaar zu gewinnen.
        /// </summary>
        protected abstract bool TryParseInstrument(string instrument, out string fromCurrency,
                                                   out string toCurrency, out string exchange, out bool useStrangler, out string valuta);


        /// <summary>
        /// Collects one field for each instrument and source field id, instrument by instrument,
        /// then registers them all in a single Add. Two instruments with three source ids give six
        /// fields.
        /// </summary>
        private void RequestSourceFields(params string[] instruments)
        {
            var fields = new List<Field>();

            foreach (var instrument in instruments)
            {
                foreach (var sourceFieldId in SourceFieldIds)
                {
                    fields.Add(provider.FieldCache[instrument, sourceFieldId]);
                }
            }

            Add(fields);
        }

        /// <summary>
        /// Called in OneCurrency mode, where no source fields are requested. The base version only
        /// clears pending recap fields; overrides receive the factor computed by
        /// GetCalculationMode.
        /// </summary>
        protected virtual void FillFieldsForOneCurrency(double factor)
        {
            RemovePendingRecap();
        }

        protected virtual void Initialize()
        {
            // These out variables are strings that shadow the InvertibleCurrency fields of the
            // same names, which is why the switch below assigns through this.
            if (!TryParseInstrument(instrument, out var fromCurrency, out var toCurrency, out var exchange,
                out var useStrangler, out var valuta))
            {
                AppUtils.Logger.Info("CrossRateRequestBase<T>: Instrument '" + instrument +
                                     "' konnte nicht interpretiert werden.");
                // Returning here leaves mode at its default value and subscribes to nothing.
                instrumentValid = false;
                return;
            }

            // Stranglers are set up before the mode is known, so they exist even if the mode later
            // proves invalid.
            if (useStrangler)
            {
                InitializeStranglers(stranglerInterval);
            }

            ICurrency fromWebCurrency = null;
            ICurrency toWebCurrency = null;
            ICurrency intermediateWebCurrency = null;
            double factor = 0;

            // GetCalculationMode fills whichever ref currencies and factor the returned mode
            // needs, and each case below reads only those.
            mode = CrossRateUtils.GetCalculationMode(fromCurrency, toCurrency, exchange, null,
                AppUtils.Currencies, ref fromWebCurrency, ref toWebCurrency, ref intermediateWebCurrency, ref factor);

            // Each supported mode first records the instrument as a currency in the security type
            // cache, then subscribes to the source fields of exactly the currencies it wraps.
            switch (mode)
            {
                case CrossRateUtils.CrossRateCalculationMode.OneCurrency:
                    UpdateSecurityTypeCache(this);
                    FillFieldsForOneCurrency(factor);
                    break;
                case CrossRateUtils.CrossRateCalculationMode.OneCurrencyFromCurrencyAsIt:
                    UpdateSecurityTypeCache(this);
                    this.fromCurrency = new InvertibleCurrency(provider.FieldServer, fromWebCurrency,
                        InvertibleCurrency.CurrencyMode.Default);
                    RequestSourceFields(fromWebCurrency.Instrument);
                    break;
                case CrossRateUtils.CrossRateCalculationMode.OneCurrencyToCurrencyAsIt:
                    UpdateSecurityTypeCache(this);
                    this.toCurrency = new InvertibleCurrency(provider.FieldServer, toWebCurrency,
                        InvertibleCurrency.CurrencyMode.Default);
                    RequestSourceFields(toWebCurrency.Instrument);
                    break;
                case CrossRateUtils.CrossRateCalculationMode.OneCurrencyFromCurrencyInverted:
                    UpdateSecurityTypeCache(this);
                    this.fromCurrency = new InvertibleCurrency(provider.FieldServer, fromWebCurrency,
                        InvertibleCurrency.CurrencyMode.Inverted);
                    RequestSourceFields(fromWebCurrency.Instrument);
                    break;
                case CrossRateUtils.CrossRateCalculationMode.OneCurrencyToCurrencyInverted:
                    UpdateSecurityTypeCache(this);
                    this.toCurrency = new InvertibleCurrency(provider.FieldServer, toWebCurrency,
                        InvertibleCurrency.CurrencyMode.Inverted);
                    RequestSourceFields(toWebCurrency.Instrument);
                    break;
                case CrossRateUtils.CrossRateCalculationMode.TwoCurrencies:
                    UpdateSecurityTypeCache(this);
                    this.fromCurrency = new InvertibleCurrency(provider.FieldServer, fromWebCurrency,
                        InvertibleCurrency.CurrencyMode.Direct);
                    this.toCurrency = new InvertibleCurrency(provider.FieldServer, toWebCurrency,
                        InvertibleCurrency.CurrencyMode.Direct);
                    RequestSourceFields(fromWebCurrency.Instrument, toWebCurrency.Instrument);
                    break;
                case CrossRateUtils.CrossRateCalculationMode.ThreeCurrencies:
                    UpdateSecurityTypeCache(this);
                    this.fromCurrency = new InvertibleCurrency(provider.FieldServer, fromWebCurrency, InvertibleCurrency.CurrencyMode.Direct);
                    // The intermediate currency is Direct unless the following test matches.
                    var intermediateCurrencyMode = InvertibleCurrency.CurrencyMode.Direct;
                    if (intermediateWebCurrency.Name == toWebCurrency.Name && intermediateWebCurrency.BaseCurrencyName == fromWebCurrency.Name && intermediateWebCurrency.Direct)
                    { 
                        // wtf? aber sowas kommt halt manchmal im MarketServer vor: intermediate == toWebCurrency && intermediate.Direct == true - Ticket 3373
                        intermediateCurrencyMode = InvertibleCurrency.CurrencyMode.Indirect;
                    }
                    this.intermediateCurrency = new InvertibleCurrency(provider.FieldServer, intermediateWebCurrency, intermediateCurrencyMode);
                    this.toCurrency = new InvertibleCurrency(provider.FieldServer, toWebCurrency, InvertibleCurrency.CurrencyMode.Direct);
                    // Source fields are requested in from, intermediate, to order.
                    RequestSourceFields(fromWebCurrency.Instrument, intermediateWebCurrency.Instrument, toWebCurrency.Instrument);
                    break;
                // Both invalid outcomes only log and clear modeValid. Nothing is subscribed, and
                // OnFieldCacheChanging then calls no subclass handler.
                case CrossRateUtils.CrossRateCalculationMode.Unknown:
                    AppUtils.Logger.Info("CrossRateRequestBase<T>: Unbekannter Kalkulationsmodus für '" + instrument + "'.");
                    modeValid = false;
                    break;
                default:
                    AppUtils.Logger.Info("CrossRateRequestBase<T>: Nicht unterstützter Kalkulationsmodus für '" + instrument + "'.");
                    modeValid = false;
                    break;
            }
        }

        /// <summary>
        /// A NaN value is dropped and the field keeps its previous value and quality. A field is
        /// appended to fieldList only once, however many times it is updated.
        /// </summary>
        protected void UpdateField(FieldList fieldList, Field field, double value, Field.DataQuality dataQuality)
        {
            if (!double.IsNaN(value))
            {
                field.DoubleValue = value;
                field.Quality = dataQuality;

                if (!fieldList.Contains(field))
                {
                    fieldList.Add(field);
                }
            }
        }

        /// <summary>
        /// Holding the cache's SyncRoot lock makes the check and the insert atomic for other users
        /// of the shared cache. An existing entry for the instrument is left unchanged.
        /// </summary>
        private static void UpdateSecurityTypeCache(CrossRateRequestBase<T> request)
        {
            // Währungsinstrumente setzen
            SecurityTypeCache cache = request.provider.FieldServer.SecurityTypeCache;

            lock (cache.SyncRoot)
            {
                if (!cache.Contains(request.instrument))
                {
                    cache[request.instrument] = SecType.Currency;
                }
            }
        }

        protected abstract void OnFieldCacheChangingSingleCurrency(InvertibleCurrency currency, FieldCache.FieldCacheChangedEventArgs e);
        protected abstract void OnFieldCacheChangingTwoCurrencies(InvertibleCurrency directFromCurrency, InvertibleCurrency directToCurrency, FieldCache.FieldCacheChangedEventArgs e);
        protected abstract void OnFieldCacheChangingThreeCurrencies(InvertibleCurrency directFromCurrency, InvertibleCurrency directIntermediateCurrency, InvertibleCurrency directToCurrency, FieldCache.FieldCacheChangedEventArgs e);

        /// <summary>
        /// OneCurrency, Unknown and unsupported modes reach no subclass handler, and the base
        /// handler runs after the dispatch in every case.
        /// </summary>
        protected override void OnFieldCacheChanging(object sender, FieldCache.FieldCacheChangedEventArgs e)
        {
            switch (mode)
            {
                case CrossRateUtils.CrossRateCalculationMode.OneCurrencyFromCurrencyAsIt:
                case CrossRateUtils.CrossRateCalculationMode.OneCurrencyFromCurrencyInverted:
                    OnFieldCacheChangingSingleCurrency(fromCurrency, e);
                    break;
                case CrossRateUtils.CrossRateCalculationMode.OneCurrencyToCurrencyAsIt:
                case CrossRateUtils.CrossRateCalculationMode.OneCurrencyToCurrencyInverted:
                    OnFieldCacheChangingSingleCurrency(toCurrency, e);
                    break;
                case CrossRateUtils.CrossRateCalculationMode.TwoCurrencies:
                    OnFieldCacheChangingTwoCurrencies(fromCurrency, toCurrency, e);
                    break;
                case CrossRateUtils.CrossRateCalculationMode.ThreeCurrencies:
                    OnFieldCacheChangingThreeCurrencies(fromCurrency, intermediateCurrency, toCurrency, e);
                    break;
            }

            base.OnFieldCacheChanging(sender, e);
        }

        /// <summary>
        /// The base recap handling runs before the pending recap fields are removed.
        /// </summary>
        protected override void OnRecapReceived()
        {
            base.OnRecapReceived();
            RemovePendingRecap();
        }

        /// <summary>
        ///   Entfernt die für diesen ersten Recap angelegten Felder aus der mitgelieferten
        ///   <see cref = "FieldList" />-Liste, um im Falle der Übertragung einen Recap durch einen FulillFields zu unterbinden.
        /// </summary>
        protected abstract void RemovePendingRecap();
    }
}
