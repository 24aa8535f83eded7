/*
 * Identifies a category value in a chain by instrument and key, with an optional timestamp, all
 * fixed once the constructor has run. The editable variant adds a nullable value that announces
 * changes through RaisePropertyChanged. The interpolate variant only forwards its arguments to the
 * base constructor.
 */
using MarketManager.Data.Common;
using System;

namespace MarketManager.Data.DataLinking.Chaining
{
    public class CategoryValuesChainLink : ChainDataSeriesLink, IChainInstrumentLink
    {
        /// <summary>
        /// The two-argument form passes a null timestamp on to the full constructor.
        /// </summary>
        public CategoryValuesChainLink(string instrument, string key)
            : this(instrument, key, null)
        {
        }

        public CategoryValuesChainLink(string instrument, string key, DateTime? timeStamp)
        {
            Instrument = instrument;
            Key = key;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// Private setters mean only this class's constructor assigns these; subclasses pass the
        /// values through the base constructor.
        /// </summary>
        public string Instrument
        {
            get;
            private set;
        }

        public string Key
        {
            get;
            private set;
        }

        public DateTime? TimeStamp
        {
            get;
            private set;
        }
    }

    public class CategoryValuesEditableChainLink : CategoryValuesChainLink, IChainEditableDataSeriesLink
    {
        /// <summary>
        /// Backing field for Value; null means no value is held.
        /// </summary>
        private double? instanceValue;

        public CategoryValuesEditableChainLink(string instrument, string key)
            : this(instrument, key, null, null)
        {
        }

        public CategoryValuesEditableChainLink(string instrument, string key, DateTime? timeStamp)
            : this(instrument, key, timeStamp, null)
        {
        }
        
        /// <summary>
        /// Passing a bare null as the third argument is ambiguous with the timestamp overload, so
        /// callers must cast it to DateTime? or double?.
        /// </summary>
        public CategoryValuesEditableChainLink(string instrument, string key, double? value)
            : this(instrument, key, null, value)
        {
        }

        public CategoryValuesEditableChainLink(string instrument, string key, DateTime? timeStamp, double? value)
            : base(instrument, key, timeStamp)
        {
            this.instanceValue = value;
        }

        public double? Value
        {
            get
            {
                return this.instanceValue;
            }
            set
            {
                // Nullable comparison treats null and null as equal, so assigning null over null,
                // or 2.5 over 2.5, raises no notification, while 2.5 over null raises one.
                if (value != this.instanceValue)
                {
                    this.instanceValue = value;
                    RaisePropertyChanged("Value");
                }
            }
        }
    }

    public class CategoryValuesInterpolateChainLink : CategoryValuesChainLink, IChainInterpolateDataSeriesLink
    {
        public CategoryValuesInterpolateChainLink(string instrument, string key)
            : this(instrument, key, null)
        {
        }

        public CategoryValuesInterpolateChainLink(string instrument, string key, DateTime? timeStamp)
            : base(instrument, key, timeStamp)
        {
        }
    }
}
