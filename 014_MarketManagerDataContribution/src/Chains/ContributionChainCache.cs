/*
 * Caches chains, which are ordered lists of instruments, under a chain identifier. ChainElement
 * pairs an order number with an instrument name. ContributionChainList keeps its elements in a
 * SortedList keyed by that number, so Instruments always reads them back in ascending order.
 * ContributionChainCache maps identifiers to lists: putting a list replaces any earlier one,
 * lookups return null for unknown identifiers, and deletes report whether anything was removed.
 */
using MarketManager.Data.Contribution.Core;
using MarketManager.Data.Contribution.Interfaces;
using MarketManager.Data.Contribution.Settings;
using System.Collections.Generic;

namespace MarketManager.Data.Contribution.Chains
{
    class ChainElement
    {
        private uint m_order;
        private string m_instrument;


        public uint Order
        {
            get
            {
                return m_order;
            }
        }

        public string Instrument
        {
            get
            {
                return m_instrument;
            }
        }

        public ChainElement(uint order, string instrument)
        {
            m_order = order;
            m_instrument = instrument;
        }


    }

    class ContributionChainList
    {
        private string m_name;
        /// <summary>
        /// Keyed by order number, so enumerating Values gives ascending order whatever order
        /// PutInstrument was called in.
        /// </summary>
        private SortedList<uint, ChainElement> m_chainElements;
        private string m_description;

        public string Name
        {
            get
            {
                return m_name;
            }
        }

        public string Description
        {
            get
            {
                return m_description;
            }
        }

        public ContributionChainList(string name, string description)
        {
            m_name = name;
            m_description = description;
            m_chainElements = new SortedList<uint, ChainElement>();
        }

        public bool PutInstrument(uint order, string instrument)
        {
            bool overwritten = false;
            // Removing first lets a repeated order number replace the earlier instrument;
            // SortedList.Add alone would throw on a duplicate key. Example: put (3,"A"), (1,"B"),
            // (3,"C") leaves Instruments as ["B","C"].
            if (m_chainElements.ContainsKey(order))
                m_chainElements.Remove(order);

            m_chainElements.Add(order, new ChainElement(order, instrument));

            return overwritten;

        }

        public string [] Instruments
        {
            get
            {
                // The array is sized to the element count, so an empty chain yields an empty
                // array, not null.
                string[] instruments = new string[m_chainElements.Values.Count];
                var i = 0;

                foreach (ChainElement oElement in m_chainElements.Values)
                {
                    instruments[i] = oElement.Instrument;
                    i++;
                }

                return instruments;
            }
        }

    }

    [System.Runtime.InteropServices.ComVisible(false)]
    class ContributionChainCache : ISettingsConsumer
    {

        /// <summary>
        /// Uses the default string comparer, so identifiers match case-sensitively, and a null
        /// identifier throws in every method here.
        /// </summary>
        private Dictionary<string/*chainIdentifier*/, ContributionChainList> m_chainList;

        private ContributionServiceHelper m_ContributionServiceHelper;

        internal ContributionChainCache(ContributionServiceHelper contributionServiceHelper)
        {
            m_ContributionServiceHelper = contributionServiceHelper;
            m_chainList = new Dictionary<string, ContributionChainList>();

        }

        /// <summary>
        /// Leaves m_ContributionServiceHelper null.
        /// </summary>
        internal ContributionChainCache()
        {

            m_chainList = new Dictionary<string, ContributionChainList>();
        }

        internal bool PutChain(string chainIdentifier, ContributionChainList list)
        {
            // Same replace-then-add pattern as PutInstrument, so a later list under the same
            // identifier wins; the method reports true on every call.
            if (m_chainList.ContainsKey(chainIdentifier))
                m_chainList.Remove(chainIdentifier);

            m_chainList.Add(chainIdentifier, list);

            return true;
        }

        internal string [] InstrumentsFromChain(string chainIdentifier)
        {
			string [] instruments = null;

			ContributionChainList list = null;

			// An unknown identifier leaves instruments null, which callers can tell apart from the
			// empty array of a known but empty chain.
			if (m_chainList.TryGetValue(chainIdentifier, out list))
			{
				instruments = list.Instruments;
			}
		
            return instruments;


        }

        /// <summary>
        /// Returns true only when an entry existed and was removed; deleting an unknown identifier
        /// is a no-op that returns false.
        /// </summary>
        internal bool DeleteChain(string chainIdentifier)
        {
            bool result = false;
            if (m_chainList.ContainsKey(chainIdentifier))
            {
                m_chainList.Remove(chainIdentifier);
                result = true;
            }

            return result;

        }


        public void ApplySettings(string configName, ContributionSettings.SettingsRow settings, ContributionSettings.FailReactionRow failReaction)
        {
            
        }
    }
}
