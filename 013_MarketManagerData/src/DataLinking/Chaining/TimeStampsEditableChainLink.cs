using System;
using Raldator.Common.Data;

namespace MarketManager.Data.DataLinking.Chaining
{
    /// <summary>
    /// Displayvariante der <see cref="TimeStampsChainLink"/> , Im wesentlichen wird a.) das Verhalten
    /// dieses Datenpunktes bei "verschieben" auf den Punkt "vorher" als bei <see cref="IDataSeries"/>
    /// und b.) die Amplitude des Datenpunktes (genannt : Value) wird dafür genutzt um den Y-Achsenpunkt wieder 
    /// selbständig herzustellen.
    /// </summary>
    public class TimeStampsEditableChainLink : TimeStampsChainLink, IChainEditableDataSeriesLink
    {
        #region Fields

        private double? instanceValue;

        #endregion Fields

        #region Ctor/Init

        public TimeStampsEditableChainLink(DateTime timeStamp) :
            this(timeStamp, null)
        { }

        public TimeStampsEditableChainLink(DateTime timeStamp, double? value) :
            base("", timeStamp)
        {
            instanceValue = value;
        }

        #endregion Ctor/Init

        #region IChainEditableDataSeriesLink implementation

        public double? Value
        {
            get { return instanceValue; }
            set
            {
                if (value != instanceValue)
                {
                    instanceValue = value;
                    RaisePropertyChanged("Value");
                }
            }
        }

        #endregion
    }
}
