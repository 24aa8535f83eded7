/*
 * Answers contribution permission queries from three dictionaries keyed by name, for instruments,
 * exchanges and destinations, plus a DataCore. The dictionaries start empty and this class never
 * adds to them. The internal properties hand out the live dictionaries, so whatever fills them
 * changes later answers directly. Whether contribution is enabled at all depends on the DataCore's
 * state and its additional permissions.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

using MarketManager.Data.Contribution.Interfaces;
using MarketManager.Data.Contribution.Core;

using MarketManager.Data.Contribution.Permissions;


namespace MarketManager.Data.Contribution.Permissions
{
    [ComVisible(false)]
	public class ContributionPermission : IContributionPermission, IDataCoreConsumer
    {
        #region private members

        private Dictionary<string, ContributionInstrument> m_instruments;
        private Dictionary<string, ContributionExchange> m_exchanges;
        private Dictionary<string, ContributionDestination> m_destinations;
        private DataCore m_dataCore;

        #endregion

        internal Dictionary<string,ContributionInstrument> Instruments
        {
            get { return this.m_instruments; }
        }
        internal Dictionary<string,ContributionExchange> Exchanges
        {
            get { return this.m_exchanges; }
        }
        internal Dictionary<string,ContributionDestination> Destinations
        {
            get { return this.m_destinations; }
        }

        public ContributionPermission(DataCore dataCore)
        {
            m_dataCore = dataCore;

            m_instruments = new Dictionary<string, ContributionInstrument>();
            m_exchanges = new Dictionary<string, ContributionExchange>();
            m_destinations = new Dictionary<string, ContributionDestination>();
        }

        /// <summary>
        /// Every user is allowed, whatever name is passed.
        /// </summary>
        public bool GetUserAllowed(string user)
        {
            return true;
        }

        /// <summary>
        /// Matches by exact dictionary key. A null name throws ArgumentNullException from
        /// ContainsKey.
        /// </summary>
        public bool GetExchangeAllowed(string exchange)
        {
            return m_exchanges.ContainsKey(exchange);
        }

        public bool GetInstrumentAllowed(string instrument)
        {
            return m_instruments.ContainsKey(instrument);
        }
                
        public bool GetDestinationAllowed(string destination)
        {
            return m_destinations.ContainsKey(destination);
        }

        /// <summary>
        /// Returns a new array on each call, so callers can keep it while the dictionary changes.
        /// The elements themselves are shared with the dictionary.
        /// </summary>
        public ContributionInstrument[] GetPermissionedInstruments()
        {
            return new List<ContributionInstrument>(this.m_instruments.Values).ToArray();
        }
        public ContributionExchange[] GetPermissionedExchanges()
        {
            return new List<ContributionExchange>(this.m_exchanges.Values).ToArray();
        }
        public ContributionDestination[] GetPermissionedDestinations()
        {
            return new List<ContributionDestination>(this.m_destinations.Values).ToArray();
        }

        /// <summary>
        /// Returns false when there is no DataCore or when its market server has started. Only
        /// otherwise does the Contribution permission decide the result.
        /// </summary>
        public bool GetContributionEnabled()
        {
            if (this.m_dataCore == null || (this.m_dataCore != null && this.m_dataCore.IsMarketServerStarted))
            {
                return false;
            }

            return this.DataCore.AdditionalPermissions.IsPermissioned(MarketManager.Data.DataCore.Permissions.PermissionableFunction.Contribution);
        }

        #region IDataCoreConsumer Members

        /// <summary>
        /// The setter swaps the DataCore that GetContributionEnabled consults.
        /// </summary>
        public DataCore DataCore
        {
            get { return this.m_dataCore; }
            set { this.m_dataCore = value; }
        }

        #endregion
    }
    
}
