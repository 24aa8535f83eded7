/*
 * Holds the data of one chain instrument, filled from field updates: the base class requests the
 * ids listed in FieldsIdsToRequest, and fieldChangedCallback routes each arriving field to its
 * matching property. The property setters raise their change events only once IsInitialized is
 * true. The first load therefore fills the values silently, and later updates notify subscribers.
 * A chain symbol is accepted only when ChainUtils.IsChainInstrument approves it.
 */
using MarketManager.Data.Fields;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MarketManager.Data.Fields.Providers;
using SymbolChain = MarketManager.Data.Fields.Providers.SymbolChain;

namespace MarketManager.Data.Chains
{
    public class Chain : ChainBase<string>
    {
        #region Events

        /// <summary>
        /// Raised with the new value whenever ChainFlag changes after initialization; the raiser
        /// below skips the call when nobody is subscribed.
        /// </summary>
        public event EventHandler<ChangedEventArgs<ChainUtils.ChainType>> ChainFlagChanged;
        protected void OnChainFlagChanged(ChainUtils.ChainType newValue)
        {
            if (ChainFlagChanged != null)
            {
                ChainFlagChanged(this, new ChangedEventArgs<ChainUtils.ChainType>(newValue));
            }
        }

        public event EventHandler ChainFlagChangeError;
        protected void OnChainFlagChangeError()
        {
            if (ChainFlagChangeError != null)
            {
                ChainFlagChangeError(this, EventArgs.Empty);
            }
        }

        public event EventHandler<ChangedEventArgs<string>> MetaDataFieldIdChanged;
        protected void OnMetaDataFieldIdChanged(string newValue)
        {
            if (MetaDataFieldIdChanged != null)
            {
                MetaDataFieldIdChanged(this, new ChangedEventArgs<string>(newValue));
            }
        }

        public event EventHandler MetaDataFieldIdChangeError;
        protected void OnMetaDataFieldIdChangeError()
        {
            if (MetaDataFieldIdChangeError != null)
            {
                MetaDataFieldIdChangeError(this, EventArgs.Empty);
            }
        }

        public event EventHandler<ChangedEventArgs<SymbolChain.ChartTickType>> ChartTickTypeChanged;
        protected void OnChartTickTypeChanged(SymbolChain.ChartTickType newValue)
        {
            if (ChartTickTypeChanged != null)
            {
                ChartTickTypeChanged(this, new ChangedEventArgs<SymbolChain.ChartTickType>(newValue));
            }
        }

        public event EventHandler ChartTickTypeChangeError;
        protected void OnChartTickTypeChangeError()
        {
            if (ChartTickTypeChangeError != null)
            {
                ChartTickTypeChangeError(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Private Fields

        private ChainUtils.ChainType chainFlag;
        private string metaDataFieldId;
        private SymbolChain.ChartTickType chartTickType;

        #endregion

        #region Public Properties

        public ChainUtils.ChainType ChainFlag
        {
            get
            {
                return this.chainFlag;
            }
            protected set
            {
                // Assigning the current value again does nothing and fires no event.
                if (this.chainFlag != value)
                {
                    this.chainFlag = value;
                    // Before initialization the value is stored without notification, so listeners
                    // see only later changes.
                    if (this.IsInitialized)
                    {
                        this.OnChainFlagChanged(this.chainFlag);
                    }
                }
            }
        }

        public string MetaDataFieldId
        {
            get
            {
                return this.metaDataFieldId;
            }
            protected set
            {
                // Compares by string value, not by reference, so an equal string from a new update
                // fires nothing.
                if (this.metaDataFieldId != value)
                {
                    this.metaDataFieldId = value;
                    if (this.IsInitialized)
                    {
                        this.OnMetaDataFieldIdChanged(this.metaDataFieldId);
                    }
                }
            }
        }

        public SymbolChain.ChartTickType ChartTickType
        {
            get
            {
                return this.chartTickType;
            }
            protected set
            {
                if (this.chartTickType != value)
                {
                    this.chartTickType = value;
                    if (this.IsInitialized)
                    {
                        this.OnChartTickTypeChanged(this.chartTickType);
                    }
                }
            }
        }

        /// <summary>
        /// Reading is always allowed for a chain; the setter still forwards to the base, but this
        /// getter ignores what the base stores.
        /// </summary>
        public override bool CanRead
        {
            get
            {
                return true;
            }
            protected set
            {
                base.CanRead = value;
            }
        }

        /// <summary>
        /// A new list is built on each access, so a caller may change it freely; every id here
        /// needs a case in fieldChangedCallback, or its update throws there.
        /// </summary>
        protected override List<String> FieldsIdsToRequest { get { return new List<String> { "49", "109002", "109003", "109004", "109006" }; } }

        #endregion

        #region Constructors

        public Chain(DataContext dataContext, string symbol) : base(dataContext, symbol)
        {
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Maps each requested field to one property by its metadata id; an id that is not handled
        /// throws ArgumentException.
        /// </summary>
        protected override void fieldChangedCallback(Field sender)
        {
            switch (sender.MetaData.Id)
            {
                case "49":
                    this.Name = sender.StringValue;
                    break;
                case "109002":
                    // The list is wrapped read-only, so callers of Elements cannot change the
                    // element list through it.
                    this.Elements = new ReadOnlyCollection<string>(sender.StringListValue);
                    break;
                case "109003":
                    // The integer value is narrowed to int first and then cast to the enum; a
                    // number with no enum member is stored as is, since C# enum casts do not check
                    // range.
                    this.ChainFlag = (ChainUtils.ChainType)(int)sender.IntegerValue;
                    break;
                case "109004":
                    this.MetaDataFieldId = sender.StringValue;
                    break;
                case "109006":
                    this.ChartTickType = (SymbolChain.ChartTickType)(int)sender.IntegerValue;
                    break;
                default:
                    throw new ArgumentException(@"Unknown FieldId");
            }
        }

        protected override bool IsValidSymbol(string value)
        {
            return ChainUtils.IsChainInstrument(value);
        }
        #endregion
    }
}
