/*
 * Abstract base for one named data service of a provider. It builds on the core publisher, takes
 * its display name and qualify prefix from the owning provider, and calls
 * SubscribePublisherService with that provider at the end of construction. SetupAdminCommands
 * registers two admin commands under a path ending in the service name. Their handlers report
 * availability and short publisher status, or list the current requests for this service. News
 * services pass 50 as the base constructor's fourth argument and every other service type passes
 * 2.
 */
using System;
using System.Text;
using log4net;

namespace GALSATO.MarketServer.Subscriber {
    public abstract class ProviderService : GALSATO.MarketServer.Core.DataServicePublisher {
        private const int MARKET_SERVICE_SCHEDULER_INTERVAL = 20;
        private const int PROVIDERSERVICE_DEFAULT_WATCHLISTSIZE = 10;
        private const int PROVIDERSERVICE_DEFAULT_MAXREQUESTS_OS = 2;

        /// <summary>
        /// The owning provider, set once in the constructor and used for the publisher
        /// subscription.
        /// </summary>
        protected Provider m_MyProvider;

        //----------------------------------------------------------------------
        // Interface : Internal Object Management
        //----------------------------------------------------------------------
        public GALSATO.MarketServer.Core.enumServiceType ServiceType = GALSATO.MarketServer.Core.enumServiceType.Unknown;

        /// <summary>
        /// Readonly, so it is assigned only in the constructor, with the same value that is also
        /// handed to the base.
        /// </summary>
        public readonly uint ServiceID = 0;

        public ProviderService(
                Provider provider, 
                GALSATO.MarketServer.Core.enumServiceType st,
                string                              strServiceName, 
                uint                                uServiceID, 
                GALSATO.MarketServer.Core.MarketServerParameterSet                 msOperatingParameters
            )
            : base(
              provider.Name + ":" + strServiceName,
              uServiceID,
              msOperatingParameters,
              (st == GALSATO.MarketServer.Core.enumServiceType.News) ? 50 : 2,
              GALSATO.MarketServer.Core.enumEventMode.EventModeHighFrequency,
              false,
              GALSATO.MarketServer.Core.enumServiceType.Unknown
            )  {

            // The constructor repeats the name it passed to the base: provider "P1" and service
            // "Quotes" give "P1:Quotes".
            Name = provider.Name + ":" + strServiceName;
            // Uses the provider's qualified name rather than its plain name, and adds a trailing
            // colon.
            QualifyPrefix = provider.QualifiedName + ":";

            ServiceType = st;

            m_MyProvider = provider;

            ServiceID = uServiceID;

            // Runs last, after Name, ServiceType, m_MyProvider and ServiceID have been assigned.
            SubscribePublisherService(m_MyProvider);
        } // ctor

        public void SetupAdminCommands(string strSuperComponent) {
            GALSATO.MarketServer.Core.CommandHandler         ach;
            GALSATO.MarketServer.Core.AdminCommandDefinition acd;

            ach = new GALSATO.MarketServer.Core.CommandHandler(this.OnAdminCommand_Status);
            // With strSuperComponent "sub", this registers under "sub.providerservice.P1:Quotes"
            // with the command name "status".
            acd = new GALSATO.MarketServer.Core.AdminCommandDefinition(strSuperComponent + ".providerservice." + Name, "status", "Show providerservice status", ach);

            GALSATO.MarketServer.Core.MarketServerCore.Admin.RegisterCommand(acd);

            ach = new GALSATO.MarketServer.Core.CommandHandler(this.OnAdminCommand_WatchlistList);
            acd = new GALSATO.MarketServer.Core.AdminCommandDefinition(strSuperComponent + ".providerservice." + Name, "watchlist.list", "List watchlist items", ach);

            GALSATO.MarketServer.Core.MarketServerCore.Admin.RegisterCommand(acd);
        }

        public string OnAdminCommand_Status(GALSATO.MarketServer.Core.AdminCommand cmd) {
            StringBuilder sb  = new StringBuilder(8096);
            // Produces one line such as "P1:Quotes[available] : <short status>" followed by a
            // newline.
            string        str = String.Format("{0}[{1}] : {2}\n", Name, (IsAvailable() ? "available" : "unavailable"), m_MyDataPublisher.BuildShortStatus());

            return str;
        }

        public string OnAdminCommand_StatusXML(GALSATO.MarketServer.Core.AdminCommand cmd) {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("<providerservice name=\"{0}\">", Name);
            // Wraps the base class status XML in a providerservice element named after this
            // service.
            sb.AppendFormat(BuildStatusXML());
            sb.AppendFormat("</providerservice>");

            return sb.ToString();
        }

        /// <summary>
        /// Virtual, so a subclass can replace the listing; by default it lists the requests for
        /// GetName().
        /// </summary>
        public virtual string OnAdminCommand_WatchlistList(GALSATO.MarketServer.Core.AdminCommand cmd) {
            return BuildRequestList(GetName());
        }

    } // ProviderService
} // namespace GALSATO.MarketServer.

// eof "MarketServerSubscriber/ProviderService.cs"
