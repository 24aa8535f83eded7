/*
 * Pairs one put-page formula info with a next-update time and an enabled flag, exposing the info's
 * page id as its key.
 */
using System;

using System.Runtime.InteropServices;
using MarketManager.Ui.Addin.Contribution;
using MarketManager.Data.Contribution.Pages;

namespace MarketManager.Ui.Addin.Contribution{
    [ComVisible(false)]
    internal class GalsatoPutPageFormulaInfoQueueItem{
        private GalsatoPutPageFormulaInfo m_formulaInfo;
        private DateTime m_nextUpdateTime;
        private bool m_enabled;

        public GalsatoPutPageFormulaInfo FormulaInfo{
            get{
                return m_formulaInfo;
            }
            set{
                m_formulaInfo = value;
            }
        }

        public DateTime NextUpdateTime{
            get{
                return m_nextUpdateTime;
            }
            set{
                m_nextUpdateTime = value;
            }
        }

        public bool Enabled{
            get {
                return m_enabled;
            }
            set {
                m_enabled = value;
            }
        }

        public string Key {
            get {
                // Read through the wrapped info each time, so the key follows a PageId that
                // changes after Refresh and throws if FormulaInfo is null.
                return m_formulaInfo.PageId;
            }
        }

        public GalsatoPutPageFormulaInfoQueueItem(GalsatoPutPageFormulaInfo formulaInfo) {
            // MinValue is earlier than any real time; Enabled is not set and starts false.
            m_nextUpdateTime = DateTime.MinValue;
            m_formulaInfo = formulaInfo;
        }
    }
}
