namespace MarketManager.Data.Fields
{
    using System;
    using GALSATO.MarketServer.MSASubscriber;

    /// <summary>
    /// The base class for all providers based on the standard GALSATO.MarketServer api.
    /// </summary>
    internal class GalsatoProvider : IDisposable {
        public delegate void ProviderEventHandler(GalsatoProvider provider, EventArgs e);
        protected FieldServer fieldServer;

        /// <summary>
        /// Subscribes to the service status events. Dispose can only detach them through Service,
        /// which returns null here, so only a subclass override makes the detach happen.
        /// </summary>
        public GalsatoProvider(MSAMarketService service, FieldServer fieldServer) {
            if (service == null) {
                throw new ArgumentNullException("service");
            }

            if (fieldServer == null) {
                throw new ArgumentNullException("fieldServer");
            }
            this.fieldServer = fieldServer;
            service.OnServiceStatusAvailable += service_OnServiceStatusAvailable;
            service.OnServiceStatusUnavailable += service_OnServiceStatusUnavailable;

        }

        /// <summary>
        /// Occurs when the provider becomes available.
        /// </summary>
        public event ProviderEventHandler Available;

        /// <summary>
        /// Raises the 'Available' event.
        /// </summary>
        public void OnAvailable() {
            if (Available != null) {
                Available(this, EventArgs.Empty);
        }
        }

        /// <summary>
        /// Occurs when the provider becomes unavailable.
        /// </summary>
        public event ProviderEventHandler Unavailable;

        /// <summary>
        /// Raises the 'Unavailable' event.
        /// </summary>
        private void OnUnavailable() {
            if (Unavailable != null) {
                Unavailable(this, EventArgs.Empty);
            }

        }

        /// <summary>
        /// The base returns null, so Dispose detaches nothing unless a subclass supplies the
        /// service.
        /// </summary>
        protected virtual MSAMarketService Service {
            get { return null; }
        }

        private void service_OnServiceStatusAvailable(MSAMarketService service, EventArgs e) {
            OnAvailable();
        }

        private void service_OnServiceStatusUnavailable(MSAMarketService service, EventArgs e) {
            OnUnavailable();
        }

        /// <summary>
        /// Frees all resources used by the underlying market service.
        /// </summary>
        public virtual void Dispose() {
            if (Service != null) {
                Service.OnServiceStatusAvailable -= service_OnServiceStatusAvailable;
                Service.OnServiceStatusUnavailable -= service_OnServiceStatusUnavailable;
            }
        }
    }
}
