using System;

namespace MarketManager.Data.DataLinking.Chaining
{
    /// <summary>
    /// Verwendet für Chains mit Zeitstempeln / Datumswerten gleicher Art bei denen eine Zusammenführung vorgesehen ist.
    /// Für eine zweite Chain vom selben Typ müssen die Datumswerte im gleichen Kategorienraum sein wie beim ersten Chain
    /// </summary>
    public class TimeStampsChainLink : ChainDataSeriesLink, IChainInstrumentLink
    {
        #region Ctor/Init

        public TimeStampsChainLink(string instrument, DateTime timeStamp)
        {
            Instrument = instrument;
            TimeStamp = timeStamp;
        }

        #endregion Ctor/Init

        #region IChainInstrumentLink implementation
        public string Instrument { get; set; }
        #endregion IChainInstrumentLink implementation

        #region IChainTimeStampLink implementation
        public DateTime TimeStamp { get; set; }
        #endregion IChainTimeStampLink implementation
    }
}
