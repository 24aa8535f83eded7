using System;
using MarketManager.Core;
using MarketManager.Data.Common;
using GALSATO.MarketServer.MSASubscriber;

namespace MarketManager.Data.Statistics
{
    /// <summary>
    /// Wrapper-Klasse für MSA Statistics.
    /// </summary>
    public class StatisticsServer : IDisposable
    {
        #region Constants

        private const string traceClassId = "StatisticsServer";
        // Code, der im Statistics als Qualität angegeben werden muss ( Standard? )
        private const string functionQualitiy = "1";

        #endregion

        #region Private Members

        /// <summary>
        /// Entscheidung: Da das Namensschema von RtspLib innerhalb der API sehr unklar ist,
        /// wird nur der Name der API hier doppeldeutig verwendet.  
        /// </summary>
        private MSAMarketServerAPI marketServer = null;

        #endregion

        #region Construction and Disposing

        /// <summary>
        /// Initializes a new instance of the <see cref="StatisticsServer"/> class.
        /// </summary>
        /// <param name="marketServer">Verbindungssteuerung</param>
        internal StatisticsServer(MSAMarketServerAPI marketServer)
        {
            if (marketServer == null)
            {
                throw new ArgumentNullException("marketServer");
            }

            this.marketServer = marketServer;
        }

        #endregion


        /// <summary>
        /// Reports one use of a licensed function to the market server for usage statistics. The
        /// selector is the enum's integer value as a decimal string, sent with the fixed quality
        /// code. Throws ObjectDisposedException after Dispose; any failure of the server call is
        /// only logged, so the caller never sees it.
        /// </summary>
        public void AddFunctionUsage(DataCore.Permissions.PermissionableFunction function)
        {
            this.CheckDisposed();
            try
            {
                this.marketServer.GenerateSelectorUsageEvent(((int)function).ToString(), functionQualitiy);
            }
            catch (System.Exception ex)
            {
                AppUtils.Logger.Error(string.Format("Verwendung eines Funktionsselektors konnte nicht übermittelt werden. Exception: {0}", ex));
            }
        }




        /// <summary>
        /// Stellt sicher, das das Objekt noch nicht per
        /// <see cref="Dispose()"/> entfernt wurde.
        /// </summary>
        private void CheckDisposed()
        {
            // A null connection is the disposed marker, which is why the constructor rejects null.
            if (this.marketServer == null)
            {
                throw new ObjectDisposedException(traceClassId);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Freigabe der Ressourcen.
        /// </summary>
        public void Dispose()
        {
            // Only drops the reference; the MSAMarketServerAPI instance belongs to the caller and
            // is not disposed here.
            this.marketServer = null;
        }

        #endregion
    }
}
