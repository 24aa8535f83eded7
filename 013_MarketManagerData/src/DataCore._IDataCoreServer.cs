/*
 * Carries a data server's availability to DataCore. ServerBase subscribes to a market service's
 * status changes through RegisterService. It turns each change into a
 * DataCoreServerAvailabilityEventArgs and raises it through the explicitly implemented
 * AvailabilityChanged event. DataCore listens on that event and answers with a
 * ServerAvailabilityChangedEventArgs, which holds the Id and IsAvailable of every registered
 * server.
 */
using System;
using System.Collections.Generic;
using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.MSASubscriber;

namespace MarketManager.Data
{
    public partial class DataCore
    {
        public interface IDataCoreServer
        {
            string Id { get; }
            bool IsAvailable { get; }
            event EventHandler<DataCoreServerAvailabilityEventArgs> AvailabilityChanged;
        }

        public class DataCoreServerAvailabilityEventArgs : EventArgs
        {
            private bool available;

            public DataCoreServerAvailabilityEventArgs(bool available)
            {
                this.available = available;
            }

            public bool Available
            {
                get
                {
                    return available;
                }
            }
        }

        /// <summary>
        /// Subclasses supply ServerId and override Service. The base Service is null, so a subclass
        /// that does not override it always reports IsAvailable as false.
        /// </summary>
        public abstract class ServerBase : IDataCoreServer
        {
            protected abstract string ServerId { get; }

            protected virtual MSAMarketService Service
            {
                get
                {
                    return null;
                }
            }

            #region IDataCoreServer Member

            /// <summary>
            /// Only the Available flag of the reported status is passed on to AvailabilityChanged
            /// subscribers.
            /// </summary>
            private void service_OnServiceStatusChange(MarketService ms, MarketSvcStatusEventArgs serviceStatus)
            {
                OnServerAvailabilityChanged(serviceStatus.GetMarketServiceStatus().Available);
            }

            protected void RegisterService(MSAMarketService service)
            {
                service.OnServiceStatusChange += new MarketService.ServiceStatusHandler(service_OnServiceStatusChange);
            }

            protected void UnregisterService(MSAMarketService service)
            {
                // A new delegate over the same instance and method compares equal to the one
                // added, so this removes the handler that RegisterService added for that service.
                service.OnServiceStatusChange -= new MarketService.ServiceStatusHandler(service_OnServiceStatusChange);
            }

            string IDataCoreServer.Id
            {
                get
                {
                    return this.ServerId;
                }
            }

            bool IDataCoreServer.IsAvailable
            {
                get
                {
                    // Service is read once, so the null check and the Available read use the same
                    // object.
                    MSAMarketService service = this.Service;
                    return (service != null && service.Available);
                }
            }

            private event EventHandler<DataCoreServerAvailabilityEventArgs> serverAvailabilityChanged;
            event EventHandler<DataCoreServerAvailabilityEventArgs> IDataCoreServer.AvailabilityChanged
            {
                add
                {
                    serverAvailabilityChanged += value;
                }
                remove
                {
                    serverAvailabilityChanged -= value;
                }
            }

            /// <summary>
            /// Does nothing without subscribers; otherwise each call raises the event, even when
            /// the flag has not changed since the last call.
            /// </summary>
            protected void OnServerAvailabilityChanged(bool available)
            {
                if (serverAvailabilityChanged != null)
                {
                    serverAvailabilityChanged(this, new DataCoreServerAvailabilityEventArgs(available));
                }
            }

            #endregion

            /// <summary>
            /// The constructor copies the current Id and IsAvailable of every server in
            /// DataCore.Servers, so handlers see all servers, not only the one that changed.
            /// Dictionary.Add throws if two servers share an Id.
            /// </summary>
            public class ServerAvailabilityChangedEventArgs : EventArgs
            {
                private Dictionary<string, bool> serverAvailabilities = new Dictionary<string, bool>();

                internal ServerAvailabilityChangedEventArgs(DataCore dataCore)
                {
                    foreach (IDataCoreServer server in dataCore.Servers)
                    {
                        serverAvailabilities.Add(server.Id, server.IsAvailable);
                    }
                }

                public Dictionary<string, bool> ServerAvailabilities
                {
                    get
                    {
                        return serverAvailabilities;
                    }
                }
            }
        }
    }
}
