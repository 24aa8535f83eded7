using System;

namespace MarketManager.Data.DataLinking.Chaining
{
    /// <summary>
    /// Displayvariante der <see cref="TimeStampsChainLink"/> , Im Wesentlichen wird a.) das Verhalten
    /// dieses Datenpunktes bei "verschieben" auf den interpolierten Punkt als bei <see cref="TimeStampsEditableChainLink"/>
    /// und b.) die nicht vorhandene Amplitude / Value des Datenpunktes  als Indikation genutzt um den Y-Achsenpunkt wieder 
    /// selbständig herzustellen.
    /// </summary>
    public class TimeStampsInterpolateChainLink : TimeStampsChainLink, IChainInterpolateDataSeriesLink
    {
        #region Ctor/Init

        public TimeStampsInterpolateChainLink(DateTime timeStamp) :
            base("", timeStamp)
        { }

        #endregion Ctor/Init
    }
}
