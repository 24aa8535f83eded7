/*
 * Chain data-series link with a nullable, settable value that raises property-change
 * notifications.
 */
using Raldator.Common.Data;
using System;
using System.ComponentModel;

namespace MarketManager.Data.DataLinking.Chaining
{
    public interface IChainEditableDataSeriesLink : IChainDataSeriesLink, INotifyPropertyChanged
    {
        Double? Value { get; set; }
    }
}
