/*
 * Keeps parsed put-page formulas keyed by page id, plus a separate list for formulas whose ids
 * clash. AddOrUpdateFormulas rebuilds both collections from scratch. Each range is parsed into a
 * formula info. The first one for an id goes into the dictionary and later ones go to the
 * duplicates. The first one for each clashing id is then moved out too, so no duplicated id stays
 * in PageList. AddRange and the private Add keep the first entry for an id, silently drop later
 * ones and never touch the duplicates list.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MarketManager.Ui.Addin.Contribution {
    [ComVisible(false)]
    public class GalsatoPutFormulaList {
        private Dictionary<string, GalsatoPutPageFormulaInfo> m_pageList;
        private List<GalsatoPutPageFormulaInfo> m_duplicates;

        public List<GalsatoPutPageFormulaInfo> PageList {
            get {
                // A new list on each call, so callers can change it without touching the
                // dictionary.
                return new List<GalsatoPutPageFormulaInfo>(m_pageList.Values);
            }
        }

        public List<GalsatoPutPageFormulaInfo> Duplicates {
            get {
                // Returns the list object itself, which AddOrUpdateFormulas clears and refills.
                return m_duplicates;
            }
        }

        public GalsatoPutFormulaList() {
            m_pageList = new Dictionary<string, GalsatoPutPageFormulaInfo>();
            m_duplicates = new List<GalsatoPutPageFormulaInfo>();
        }

        public bool Contains(string pageId) {
            return m_pageList.ContainsKey(pageId);
        }

        public void Remove(string pageId) {
            m_pageList.Remove(pageId);
        }

        public void Clear() {
            // Clears only the dictionary; Duplicates keeps its entries.
            m_pageList.Clear();
        }

        public void AddRange(List<GalsatoPutPageFormulaInfo> list) {
            foreach (GalsatoPutPageFormulaInfo info in list) {
                if (!this.m_pageList.ContainsKey(info.PageId)) {
                    this.m_pageList.Add(info.PageId, info);
                }
            }
        }

        private bool Add(GalsatoPutPageFormulaInfo formulaInfo) {
            if (!m_pageList.ContainsKey(formulaInfo.PageId)) {
                m_pageList.Add(formulaInfo.PageId, formulaInfo);
                return true;
            }
            return false;
        }

        private GalsatoPutPageFormulaInfo Add(Range formulaRange) {
            GalsatoPutPageFormulaInfo result = null;
            result = new GalsatoPutPageFormulaInfo();
            result.ParseFormula(formulaRange);
            // Returns null when the parsed id is already present, and that new info is discarded.
            if (Add(result)) {
                return result;
            }
            return null;
        }

        public void AddOrUpdateFormulas(List<Range> formulaRanges) {
            
            // Trace for ids A, B, A: the first loop gives dictionary {A, B}, duplicates [second A]
            // and keys [A]. The final loop leaves dictionary {B} and duplicates [second A, first
            // A].
            this.m_pageList.Clear();
            this.m_duplicates.Clear();
            List<string> duplicateKeys = new List<string>();
            
            foreach (Range formulaRange in formulaRanges) {
                GalsatoPutPageFormulaInfo result = null;
                result = new GalsatoPutPageFormulaInfo();
                result.ParseFormula(formulaRange);
                if (m_pageList.ContainsKey(result.PageId)) {
                    m_duplicates.Add(result);
                    if (!duplicateKeys.Contains(result.PageId)) {
                        duplicateKeys.Add(result.PageId);
                    }
                } else {
                    m_pageList.Add(result.PageId, result);
                }
            }

            // Each duplicated id is listed once here; its pass moves the original
            // and removes the key.
            foreach (var item in duplicateKeys) {
                m_duplicates.Add(m_pageList[item]);
                m_pageList.Remove(item);
            }
        }

    }
}
