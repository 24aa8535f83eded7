/*
 * Holds the state of one search result beyond what SearchResultItem keeps: a set of integer hit
 * counters, one per abbreviated category plus one for chains, a FieldLists for chains, a chain
 * total, and two flags. The flags track whether the search is on its first run and whether the
 * counts have been filled. Every member is a plain get/set pair with no checks, so callers write
 * and read the counters directly. Reset returns the counters and flags to their starting state
 * before a new search.
 */
using MarketManager.Ui.SearchResultGrid;
using MarketManager.Data;
using MarketManager.Core;

namespace MarketManager.Ui.Search.Result {
    public class CommonSearchResultItem : SearchResultItem {
        /// <summary>
        /// Starts true, so a fresh instance counts as a first run; Reset sets it back to true, and
        /// only callers going through IsSearchRunningForFirstTime can clear it.
        /// </summary>
        private bool flagSearchRunningForFirstTime = true;
        /// <summary>
        /// Starts false and Reset puts it back to false; nothing in this class sets it true, that
        /// is left to callers through IsCountSetted.
        /// </summary>
        private bool isCountSetted = false;
        private int countSTK;
        private int countBND;
        private int countFND;
        private int countFUT;
        private int countIND;
        private int countETF;
        private int countLME;
        private int countOPT;
        private int countWNT;
        private int countCER;
        private int countMK;
        private int countCUR;
        private int countGNS;
        private int countMER;
        private int countMSC;
        // chains
        private int countChains;
        /// <summary>
        /// Created eagerly so FieldListChains is not null on a new item, but the setter accepts any
        /// value, including null.
        /// </summary>
        private FieldLists fieldListChains = new FieldLists();
        /// <summary>
        /// Unlike CountChains, this total and the chain field list are not touched by Reset, so
        /// they carry over into the next search unless a caller overwrites them.
        /// </summary>
        private int totalChains = 0;

        public FieldLists FieldListChains {
            get { return fieldListChains; }
            set { fieldListChains = value; }
        }

        public int TotalChains {
            get { return totalChains; }
            set { totalChains = value; }
        }

        public int CountSTK {
            get { return countSTK; }
            set { countSTK = value; }
        }

        public int CountBND {
            get { return countBND; }
            set { countBND = value; }
        }

        public int CountFND {
            get { return countFND; }
            set { countFND = value; }
        }

        public int CountFUT {
            get { return countFUT; }
            set { countFUT = value; }
        }

        public int CountIND {
            get { return countIND; }
            set { countIND = value; }
        }

        public int CountETF {
            get { return countETF; }
            set { countETF = value; }
        }

        public int CountLME {
            get { return countLME; }
            set { countLME = value; }
        }

        public int CountOPT {
            get { return countOPT; }
            set { countOPT = value; }
        }

        public int CountWNT {
            get { return countWNT; }
            set { countWNT = value; }
        }

        public int CountCER {
            get { return countCER; }
            set { countCER = value; }
        }

        public int CountMK {
            get { return countMK; }
            set { countMK = value; }
        }

        public int CountCUR {
            get { return countCUR; }
            set { countCUR = value; }
        }

        public int CountGNS {
            get { return countGNS; }
            set { countGNS = value; }
        }

        public int CountMER {
            get { return countMER; }
            set { countMER = value; }
        }

        public int CountMSC {
            get { return countMSC; }
            set { countMSC = value; }
        }
            
        public int CountChains {
            get { return countChains; }
            set { countChains = value; }
        }

        /// <summary>
        /// Only forwards to the base implementation; no counter or flag is changed here.
        /// </summary>
        public override void Set(LastRunStatus status, int pageIndex, bool isPaging) {
            base.Set(status, pageIndex, isPaging);
        }

        /// <summary>
        /// Setzt die Trefferzähler zurück und markiert die Suche als erstmalig laufend.
        /// </summary>
        public void Reset() {
            countSTK = 0;
            countBND = 0;
            countFND = 0;
            countFUT = 0;
            countIND = 0;
            countETF = 0;
            countLME = 0;
            countOPT = 0;
            countWNT = 0;
            countCER = 0;
            countMK = 0;
            countCUR = 0;
            countGNS = 0;
            countMER = 0;
            countMSC = 0;
            countChains = 0;
            // Goes through the property rather than the field; the setter has no extra logic, so
            // the effect is the same as assigning the field.
            IsSearchRunningForFirstTime = true;
            isCountSetted = false;
        }

        public bool IsSearchRunningForFirstTime {
            get { return flagSearchRunningForFirstTime; }
            set { flagSearchRunningForFirstTime = value; }
        }

        public bool IsCountSetted {
            get { return isCountSetted; }
            set { isCountSetted = value; }
        }
    }
}
