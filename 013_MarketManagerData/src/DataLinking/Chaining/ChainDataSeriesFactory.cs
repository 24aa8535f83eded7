using System;
using Raldator.Common.Data;
using System.Xml.Serialization;

using MarketManager.Core;
using MarketManager.Core.Xml;
using MarketManager.Data.Fields;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Data.DataLinking;

namespace MarketManager.Data.DataLinking.Chaining
{
    /// <summary>
    /// Factory für die Bereitstellung der Chaineinstrumente.
    /// </summary>
    public class ChainDataSeriesFactory
    {
        DataCore dataCore;
        
        /// <summary>
        /// Erstellt einen neue Instanz der ChainDataSeriesFactory Factory.
        /// </summary>
        /// <param name="dataCore">Vorhandene DataCore-Instanz.</param>
        public ChainDataSeriesFactory(DataCore dataCore)
        {
            // The stored DataCore is not read by any member shown here. The created instances get
            // only the DataContext passed to each call.
            this.dataCore = dataCore;
        }

        /// <summary>
        /// Erzeugt eine neue ChainDataSeriesInstance.
        /// </summary>
        /// <returns>ChainDataSeriesInstance</returns>
        public ChainDataSeriesInstance CreateChainDataSeries(DataContext dataContext, string instrument)
        {
            return new ChainDataSeriesInstance(dataContext, instrument);
        }

        /// <summary>
        /// Erzeugt eine neue ChainDataSeriesInstance.
        /// </summary>
        /// <param name="dataSeries">IDataSeries</param>
        /// <returns>ChainDataSeriesInstance</returns>
        public ChainDataSeriesInstance CreateChainDataSeries(DataContext dataContext, string instrument, IDataSeries dataSeries)
        {
            return new ChainDataSeriesInstance(dataContext, instrument, dataSeries);
        }

        /// <summary>
        /// Translates a duration label into a date through ChainStructureBuilder.Translate. The
        /// result is false when no date is found, and dateTime is then null.
        /// </summary>
        public bool TryTranslatePeriodToDate(string periodString, out DateTime? dateTime)
        {
            dateTime = ChainStructureBuilder.Translate(periodString);
            return dateTime.HasValue;
        }
    }
}
