namespace MarketManager.Data.Fields {
    using System;
    using GALSATO.MarketServer.MSASubscriber;

    /// <summary>
    /// An instrument-based field provider that reports the availability of its market service.
    /// </summary>
    internal abstract class GalsatoProviderByInstrument : FieldProviderByInstrument, IAvailableProvider {
        /// <summary>
        /// Initializes a new instance of the <see cref="GalsatoProviderByInstrument" /> class.
        /// </summary>
        /// <param name="service">The service to use to get the field values.</param>
        /// <param name="fieldServer">The fieldServer. Multiple field-providers may share one <see cref="FieldServer"/>.</param>
        public GalsatoProviderByInstrument(MSAMarketService service, FieldServer fieldServer) : base(fieldServer) {
            // The status handlers are attached to the service passed in. Dispose detaches them
            // from Service, so an override must return that same instance.
            if (service == null) {
                throw new ArgumentNullException("service");
            }
            service.OnServiceStatusAvailable += service_OnServiceStatusAvailable;
            service.OnServiceStatusUnavailable += service_OnServiceStatusUnavailable;
        }

        protected internal virtual MSAMarketService Service {
            get { return null; }
        }

        private void service_OnServiceStatusAvailable(MSAMarketService service, EventArgs e) {
            this.OnAvailable();
        }

        private void service_OnServiceStatusUnavailable(MSAMarketService service, EventArgs e) {
            this.OnUnavailable();
        }

        /// <summary>
        /// Raised from the service status callbacks; the events are not raised directly by Request
        /// or Release.
        /// </summary>
        public event AvailableProviderEventHandler Available;
        protected void OnAvailable() {
            if (this.Available != null) {
                this.Available(this, EventArgs.Empty);
            }
        }

        public event AvailableProviderEventHandler Unavailable;
        protected void OnUnavailable() {
            if (this.Unavailable != null) {
                this.Unavailable(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Frees all resources used by the underlying market service.
        /// </summary>
        public override void Dispose() {
            // The handlers here are this class's own methods, separate from those of the base
            // GalsatoProvider, so both levels detach their own.
            if (this.Service != null) {
                this.Service.OnServiceStatusAvailable -= service_OnServiceStatusAvailable;
                this.Service.OnServiceStatusUnavailable -= service_OnServiceStatusUnavailable;
            }
            base.Dispose();
        }
    }
}
