/*
 * Abstract base for chain data series links that lets subclasses raise PropertyChanged for a named
 * property.
 */
namespace MarketManager.Data.DataLinking.Chaining
{
    using System.ComponentModel;

    public abstract class ChainDataSeriesLink : IChainDataSeriesLink, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A null or empty name is ignored, so this never sends the blank name that means all
        /// properties changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (!string.IsNullOrEmpty(propertyName) && this.PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
