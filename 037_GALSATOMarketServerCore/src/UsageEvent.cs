/*
 * Holds one usage event as a mutable record: the default constructor leaves the type Unknown and
 * every string empty, and one of the Create methods then sets the type and the fields that kind
 * uses. Read-only properties expose the values, and a Commited flag can be set by callers.
 */
using System;

namespace GALSATO.MarketServer.Core
{
    public class UsageEvent
    {
        /// <summary>
        /// Unknown is 0, so the others count on implicitly as 1 through 4.
        /// </summary>
        public enum enumUsageEventType
        {
            UsageType_Unknown = 0,
            UsageType_Selector,
            UsageType_Symbol,
            UsageType_Page,
            UsageType_Statistic
        }

        private enumUsageEventType myType = enumUsageEventType.UsageType_Unknown;
        private string symbol = String.Empty;
        private string selector = String.Empty;
        private string quality = String.Empty;
        private string name = String.Empty;
        private string value = String.Empty;
        private bool fCommited = false;

        public UsageEvent()
        {

        }


        /// <summary>
        /// Always returns true. Fields it does not assign keep their earlier values if the instance
        /// was filled before.
        /// </summary>
        public bool CreateSelectorUsageEvent(string _selector, string _quality)
        {
            myType = enumUsageEventType.UsageType_Selector;
            selector = _selector;
            quality = _quality;

            return true;
        }

        public bool CreateSymbolUsageEvent(string _symbol, string _selector, string _quality)
        {
            myType = enumUsageEventType.UsageType_Symbol;
            symbol = _symbol;
            selector = _selector;
            quality = _quality;

            return true;
        }

        public bool CreatePageUsageEvent(string _page, string _selector)
        {
            myType = enumUsageEventType.UsageType_Page;
            // The page is stored in the symbol field, so callers read it back through Symbol.
            symbol = _page;
            selector = _selector;

            return true;
        }

        public bool CreateStatisticUserEvent(string _name, string _value)
        {
            myType = enumUsageEventType.UsageType_Statistic;
            name = _name;
            value = _value;

            return true;
        }


        public enumUsageEventType UsageType { get { return myType; } }
        public string Symbol { get { return symbol; } }
        public string Selector { get { return selector; } }
        public string Quality { get { return quality; } }
        public string Name { get { return name; } }
        public string Value { get { return value; } }

        /// <summary>
        /// Only property with a setter; nothing in this class sets it to true.
        /// </summary>
        public bool Commited { get { return fCommited; } set { fCommited = value; } }

    }
}
