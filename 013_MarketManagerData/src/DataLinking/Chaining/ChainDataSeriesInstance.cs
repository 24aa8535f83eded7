/*
 * Keeps a data series filled with data for a chain of symbols and rebuilds it whenever the chain
 * reports a recap, new members or a new chain type. Construction checks and stores the arguments,
 * tries a first build and subscribes to four chain events. Each build needs a valid, initialized
 * chain. It creates a provider matched to the chain's type flag and hands the chain and the
 * current period to a structure builder. A finished build or a provider recap raises
 * ChainDataPointsChanged. On Dispose the chain and series are disposed only if this instance
 * created them, while the provider and builder it created are always disposed.
 */
namespace MarketManager.Data.DataLinking.Chaining
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Raldator.Common.Data;

    using MarketManager.Data.Chains;
    using MarketManager.Data.Fields;
    using MarketManager.Data.Fields.Providers.SymbolChain;

    public class ChainDataSeriesInstance : IDisposable
    {
        private DataContext dataContext;

        private IDataSeries dataSeries;

        private Chain chain;

        /// <summary>
        /// Set only by the constructors that create the Chain from a symbol; decides whether
        /// TotalCleanup disposes the chain.
        /// </summary>
        private bool ownsChain;

        /// <summary>
        /// Set only by the constructors that create a new DataSeries; a series passed in by the
        /// caller is never disposed here.
        /// </summary>
        private bool ownsSeries;

        /// <summary>
        /// The period used by the last build. It is null until the chain is ready and is reset to
        /// null on a type change, so the next build starts from an empty period for the new type.
        /// </summary>
        private IChainPeriod currentChainPeriod;

        /// <summary>
        /// Created lazily during the first build. Its kind depends on ChainFlag, so a flag change
        /// discards it and builds a new one.
        /// </summary>
        private IChainDataSeriesProvider dataSeriesProvider;

        private ChainStructureBuilder structureBuilder;

        /// <summary>
        /// Checked in ChainFlagChanged so that a flag change arriving after Dispose does not
        /// rebuild.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Stored here so that a provider created later, or recreated after a type change, gets the
        /// same filter.
        /// </summary>
        private Func<Field, DataPointFilterAction> filterFunction;

        /// <summary>
        /// Owns both the new chain and the new series. The flags are set after the chained
        /// constructor has already built and subscribed, which is fine because they are read only
        /// at disposal.
        /// </summary>
        internal ChainDataSeriesInstance(DataContext dataContext, string chainSymbol)
            : this(dataContext, new Chain(dataContext, chainSymbol), (IDataSeries)new DataSeries())
        {
            this.ownsChain = true;
            this.ownsSeries = true;
        }

        /// <summary>
        /// The caller keeps ownership of the supplied series; only the chain is owned.
        /// </summary>
        internal ChainDataSeriesInstance(DataContext dataContext, string chainSymbol, IDataSeries dataSeries)
            : this(dataContext, new Chain(dataContext, chainSymbol), dataSeries)
        {
            this.ownsChain = true;
        }

        /// <summary>
        /// The caller keeps ownership of the supplied chain; only the new series is owned.
        /// </summary>
        internal ChainDataSeriesInstance(DataContext dataContext, Chain chain)
            : this(dataContext, chain, new DataSeries())
        {
            this.ownsSeries = true;
        }

        internal ChainDataSeriesInstance(DataContext dataContext, Chain chain, IDataSeries dataSeries)
        {
            if (dataContext == null)
            {
                throw new ArgumentNullException("dataContext");
            }

            if (chain == null)
            {
                throw new ArgumentNullException("chain");
            }

            if (dataSeries == null)
            {
                throw new ArgumentNullException("dataSeries");
            }

            this.dataContext = dataContext;
            this.dataSeries = dataSeries;
            this.chain = chain;

            // Building before subscribing does nothing if the chain is not yet valid and
            // initialized. The first real build then comes from the recap, elements or flag
            // handlers below.
            this.BuildSeries();

            // These four handlers are removed only in TotalCleanup(true), which also drops the
            // chain reference.
            chain.ElementsChanged += this.ChainElementsChanged;
            chain.ChainFlagChanged += this.ChainFlagChanged;
            chain.NameChanged += this.ChainNameChanged;
            chain.RecapReceived += this.ChainRecapReceived;
        }

        /// <summary>
        /// Raised when the chain's recap arrives, before the series is rebuilt.
        /// </summary>
        public event EventHandler ChainSymbolsAvailable;

        private void OnChainSymbolsAvailable()
        {ChainSymbolsAvailable?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised both when a structure build completes and when the provider reports a recap.
        /// </summary>
        public event EventHandler ChainDataPointsChanged;

        private void OnChainDataPointsChanged()
        {ChainDataPointsChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler ChainTypeChanged;

        private void OnChainTypeChanged()
        {ChainTypeChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler NameChanged;

        private void OnNameChanged()
        {NameChanged?.Invoke(this, EventArgs.Empty);
        }

        public string Symbol
        {
            get
            {
                // These getters use null-conditionals because Dispose sets chain to null;
                // afterwards they return null, Default or false.
                return this.chain?.Symbol;
            }
        }

        public string Name
        {
            get
            {
                return this.chain?.Name;
            }
        }

        public ChartTickType ChartTickType
        {
            get
            {
                return this.chain?.ChartTickType ?? ChartTickType.Default;
            }
        }

        public bool IsValid
        {
            get
            {
                return this.chain?.IsValid ?? false;
            }
        }

        public bool IsInitialized
        {
            get
            {
                return this.chain?.IsInitialized ?? false;
            }
        }

        public IDataSeries DataSeries
        {
            get
            {
                return this.dataSeries;
            }
        }

        public IEnumerable<string> Symbols
        {
            get
            {
                return this.chain?.Elements ?? Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// Null until the chain is initialized, so callers can tell an unknown type from a real
        /// flag.
        /// </summary>
        public ChainUtils.ChainType? ChainType
        {
            get
            {
                if (this.chain != null && this.chain.IsInitialized)
                {
                    return this.chain.ChainFlag;
                }

                return null;
            }
        }

        internal Chain Chain
        {
            get
            {
                return this.chain;
            }
        }

        /// <summary>
        /// Returns false when no provider exists yet (chain not ready or not readable) or when no
        /// period can be made. A null period is replaced by an empty one for the chain type. A
        /// second call with an equal period skips the rebuild and only re-requests the field.
        /// </summary>
        public bool RequestDataSeries(string fieldId, IChainPeriod period)
        {
            if (this.dataSeriesProvider != null)
            {
                if (period == null)
                {
                    period = this.CreateEmptyChainPeriod();
                }

                if (period != null)
                {
                    // Compared before overwriting; equality is decided by the period's own Equals.
                    var requestChanged = !period.Equals(this.currentChainPeriod);
                    this.currentChainPeriod = period;

                    if (requestChanged)
                    {
                        this.BuildSeries();
                    }

                    this.dataSeriesProvider.Request(fieldId);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The setter also pushes the filter into an existing provider; otherwise it is applied
        /// when a provider is created.
        /// </summary>
        public Func<Field, DataPointFilterAction> FilterFunction
        {
            set
            {
                this.filterFunction = value;

                if (this.dataSeriesProvider != null)
                {
                    this.dataSeriesProvider.FilterFunction = this.filterFunction;
                }
            }

            get
            {
                return this.filterFunction;
            }
        }

        public IChainPeriod TotalChainPeriod
        {
            get
            {
                // Null before the first build and after any cleanup.
                return this.structureBuilder?.GetTotalChainPeriod();
            }
        }

        /// <summary>
        /// Returns null unless the chain is both valid and initialized; the empty period's shape
        /// depends on ChainFlag.
        /// </summary>
        private IChainPeriod CreateEmptyChainPeriod()
        {
            IChainPeriod result = null;

            if (this.chain.IsValid && this.chain.IsInitialized)
            {
                return ChainStructureBuildHelper.CreateEmptyChainPeriod(this.chain.ChainFlag);
            }

            return result;
        }

        private void BuildSeries()
        {
            // Every caller relies on this guard, so event handlers may call BuildSeries before the
            // chain is ready.
            if (this.chain != null && this.chain.IsValid && this.chain.IsInitialized)
            {
                if (this.currentChainPeriod == null)
                {
                    this.currentChainPeriod = this.CreateEmptyChainPeriod();
                }

                // Does nothing when a provider already exists. It may throw for an unknown chain
                // type.
                this.CreateChainDataSeriesProvider();

                // The builder is created once with the current provider and reused for later
                // builds. TotalCleanup disposes both together, so they are always recreated as a
                // pair.
                if (this.structureBuilder == null)
                {
                    this.structureBuilder = new ChainStructureBuilder(this.dataContext, this.dataSeriesProvider);

                    this.structureBuilder.StructureBuildComplete += this.StructureBuilderStructureBuildComplete;
                }

                this.structureBuilder.Build(this.chain, this.currentChainPeriod);
            }
        }

        private void StructureBuilderStructureBuildComplete(object sender, EventArgs e)
        {
            this.OnChainDataPointsChanged();
        }

        private void CreateChainDataSeriesProvider()
        {
            // CanRead is required here but not in BuildSeries.
            if (this.dataSeriesProvider == null && this.chain != null && this.chain.IsInitialized &&
                this.chain.CanRead)
            {
                this.dataSeriesProvider =
                    ChainStructureBuildHelper.CreateChainDataSeriesProvider(
                        this.chain.ChainFlag, this.dataContext, this.dataSeries);

                // Thrown when the chain type has no provider mapping, which surfaces out of the
                // constructor or the event handler that triggered the build.
                if (this.dataSeriesProvider == null)
                {
                    throw new InvalidOperationException(
                        "ChainDataSeriesInstance: No known DataSeriesProvider for ChainType " +
                        this.chain.ChainFlag.ToString());
                }

                this.dataSeriesProvider.RecapReceived += this.DataSeriesProviderRecapReceived;

                this.dataSeriesProvider.FilterFunction = this.filterFunction;
            }
        }

        private void DataSeriesProviderRecapReceived(object sender, EventArgs e)
        {
            this.OnChainDataPointsChanged();
        }

        /// <summary>
        /// Announces the symbols first so listeners can read Symbols, then builds with the
        /// now-known chain.
        /// </summary>
        private void ChainRecapReceived(object sender, RecapReceivedEventArgs e)
        {
            this.OnChainSymbolsAvailable();

            this.BuildSeries();
        }

        private void ChainNameChanged(object sender, ChangedEventArgs<string> e)
        {
            this.OnNameChanged();
        }

        /// <summary>
        /// The type-change event is raised even after disposal. Otherwise it rebuilds from scratch:
        /// builder and provider are disposed (chain and series are kept), the period is cleared,
        /// the series is emptied and a new provider is built for the new type.
        /// </summary>
        private void ChainFlagChanged(object sender, ChangedEventArgs<ChainUtils.ChainType> e)
        {
            this.OnChainTypeChanged();

            if (!this.isDisposed)
            {
                this.TotalCleanup(false);
                this.currentChainPeriod = null;

                ((ICollection<IDataPoint>)this.dataSeries).Clear();

                this.BuildSeries();
            }
        }

        /// <summary>
        /// Rebuilds with the current period and the existing provider and builder.
        /// </summary>
        private void ChainElementsChanged(object sender, ChangedEventArgs<IEnumerable<string>> e)
        {
            this.BuildSeries();
        }

        /// <summary>
        /// With false, this resets only the builder and provider for a rebuild. With true, it is a
        /// full teardown that also detaches from the chain and releases the owned chain and series.
        /// The builder's handler is removed before it is disposed, so a late completion cannot
        /// raise ChainDataPointsChanged.
        /// </summary>
        private void TotalCleanup(bool isDispose)
        {
            if (this.structureBuilder != null)
            {
                this.structureBuilder.StructureBuildComplete -= this.StructureBuilderStructureBuildComplete;
                this.structureBuilder.Dispose();
                this.structureBuilder = null;
            }

            if (isDispose)
            {
                this.filterFunction = null;

                if (this.chain != null)
                {
                    this.chain.NameChanged -= this.ChainNameChanged;
                    this.chain.ChainFlagChanged -= this.ChainFlagChanged;
                    this.chain.ElementsChanged -= this.ChainElementsChanged;
                    this.chain.RecapReceived -= this.ChainRecapReceived;

                    if (this.ownsChain)
                    {
                        this.chain.Dispose();
                    }

                    this.chain = null;
                }

                if (this.dataSeries != null)
                {
                    // The series is disposed through IDisposable only if owned; the reference is
                    // dropped either way.
                    if (this.ownsSeries)
                    {
                        ((IDisposable)this.dataSeries).Dispose();
                    }

                    this.dataSeries = null;
                }
            }

            if (this.dataSeriesProvider != null)
            {
                this.dataSeriesProvider.RecapReceived -= this.DataSeriesProviderRecapReceived;
                this.dataSeriesProvider.Dispose();
                this.dataSeriesProvider = null;
            }
        }

        /// <summary>
        /// The flag is set before cleanup. A second call finds every reference null and does
        /// nothing more.
        /// </summary>
        public void Dispose()
        {
            this.isDisposed = true;
            this.TotalCleanup(true);
        }
    }
}
