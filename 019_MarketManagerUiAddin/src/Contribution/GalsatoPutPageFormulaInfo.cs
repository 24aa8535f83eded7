/*
 * Describes one put-page worksheet formula. After the base class parses a cell, ProcessParameters
 * reads the parameters by position into page id, exchange, destination, page-range arrays, data
 * mode, update frequency and page type. A read that fails stores a marker string or an Unknown
 * value, which IsValid and ErrorDescription look for. Refresh re-reads the parameters without
 * parsing the cell again. Enabled and the update-frequency text depend on the Duplicate flag,
 * which outside code sets.
 */
using System;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using MarketManager.Ui.Addin.Data;
using MarketManager.Ui.Addin.Helpers;
using MarketManager.Data.Contribution;
using MarketManager.Data.Contribution.Pages;

namespace MarketManager.Ui.Addin.Contribution {
    [ComVisible(false)]
    public class GalsatoPutPageFormulaInfo : FormulaInfo {
        /// <summary>
        /// Stored in place of a value that could not be read, so IsValid and ErrorDescription can
        /// tell it from a real value.
        /// </summary>
        private static readonly string E_INVALID_PAGEID="INVALID PAGEID";
        private static readonly string E_INVALID_EXCHANGE = "INVALID EXCHANGE";
        private static readonly string E_INVALID_DESTINATION = "INVALID_DESTINATION";

        private string m_pageId;
        /// <summary>
        /// -1 means manual, 0 realtime and a positive value a period in seconds, as
        /// UpdateFreqencyDescription renders it; the field stays 0 when no sixth parameter is read.
        /// </summary>
        private int m_updateFrequency;
        private string m_exchange;
        private string m_destination;
        private string m_pageRange;
        private ContributionDataMode m_dataMode;
        /// <summary>
        /// Both arrays are set only when parameter 3 evaluates to a range, and otherwise keep null
        /// or their earlier value.
        /// </summary>
        private Array m_PageValueArray;
        private Array m_PageFormulaArray;
        private PageType m_pageType;
        
        private bool m_duplicate;
        private bool m_mustValidate;
        #region properties
        public string PageId {
            get {
                return m_pageId;
            }
        }

        public int UpdateFrequency {
            get {
                return m_updateFrequency;
            }
        }

        public string Exchange {
            get {
                return m_exchange;
            }
        }

        public string Destination {
            get {
                return m_destination;
            }
        }

        public string PageRange {
            get {
                return m_pageRange;
            }
            set {
                m_pageRange = value;
            }
        }

        public ContributionDataMode DataMode {
            get {
                return m_dataMode;
            }
        }

        public System.Array PageValueArray {
            get {
                return m_PageValueArray;
            }
        }

        public System.Array PageFormulaArray {
            get {
                return m_PageFormulaArray;
            }
        }

        public PageType Type {
            get{
                return m_pageType;
            }
        }

        public bool Enabled {
            get {
                // Enabled is the inverse of Duplicate and depends on nothing else.
                bool result=true;
                if (m_duplicate) {
                    result=false;
                }
                return result;
            }
        }

        public bool Duplicate {
            get {
                return m_duplicate;
            }
            set {
                m_duplicate = value;
            }
        }

        public bool MustValidate {
            get {
                return m_mustValidate;
            }
            set {
                m_mustValidate = value;
            }
        }

        #endregion properties
        public GalsatoPutPageFormulaInfo()
            : base() {           
        }

        /// <summary>
        /// Reads m_pageId, m_exchange and m_destination; any of the three left unset by
        /// ProcessParameters makes the formula invalid.
        /// </summary>
        public override bool IsValid {
            get {
                bool result = false;
                // Null checks come before each Equals, so an unset field makes the result false
                // instead of throwing.
                if (FormulaName.Equals(UDFFunctions.PutPageName) && m_pageId != null && m_exchange != null && m_destination != null &&
                    !m_pageId.Equals(E_INVALID_PAGEID) &&
                    !m_exchange.Equals(E_INVALID_EXCHANGE) && !m_destination.Equals(E_INVALID_DESTINATION) &&
                    m_pageType != PageType.Unknown && m_dataMode != ContributionDataMode.Unknown) {
                    result = true;
                }
                return result;
            }
        }

        public string ErrorDescription {
            get {
                // Each check overwrites the previous text, so only the last failing one is
                // reported: a bad exchange together with an Unknown page type gives the page-type
                // message. The result is empty when every check passes.
                string result = string.Empty;
                if (m_pageId == null || m_pageId.Equals(E_INVALID_PAGEID)) {
                    result = Ui.Addin.Resources.Addin.E_INVALID_PAGE;
                }
                if (m_exchange == null || m_exchange.Equals(E_INVALID_EXCHANGE)) {
                    result = Ui.Addin.Resources.Addin.E_INVALID_EXCHANGE;
                }
                if (m_destination == null || m_destination.Equals(E_INVALID_DESTINATION)) {
                    result = Ui.Addin.Resources.Addin.E_INVALID_DESTINATION;
                }
                if (m_pageType == PageType.Unknown) {
                    result = Ui.Addin.Resources.Addin.E_INVALID_PAGETYPE;
                }
                if (m_dataMode == ContributionDataMode.Unknown) {
                    result = Ui.Addin.Resources.Addin.E_CONTRIBUTION_DATAMODE_INVALID;
                }
                return result;
            }
        }

        public string UpdateFreqencyDescription {
            get {
                string result = string.Empty;
                // Examples: -1 gives "manual", 0 gives "realtime" and 30 gives "every 30
                // second(s)"; a value below -1 leaves the text empty.
                if (this.UpdateFrequency == -1) {
                    result = "manual";
                } else if (this.UpdateFrequency == 0) {
                    result = "realtime";
                } else if (this.UpdateFrequency > 0) {
                    result = "every " + this.UpdateFrequency.ToString() + " second(s)";
                }
                // For a duplicate page this text replaces the frequency text whatever the value.
                if (!this.Enabled && m_duplicate) {
                    result = "no update - page duplicate";
                }
                return result;               
            }
        }

        public void Refresh() {
            // The fields are not reset first, so a parameter that is absent now leaves its field
            // at the value from the earlier read.
            ProcessParameters();
        }

        public override void ParseFormula(Range cell) {
            // ProcessParameters reads the base class's FormulaParameters, so the base parse has to
            // run first.
            base.ParseFormula(cell);        
            this.ProcessParameters();
        }

        private void ProcessParameters() {
            // The position i selects the field: 0 page id, 1 exchange, 2 destination, 3 page
            // range, 4 data mode, 5 update frequency, 6 page type; any later parameters are
            // ignored.
            int i = 0;

            foreach (ParsedFormulaParameter parameter in FormulaParameters) {
                switch (i) {
                    case 0:
                        // Whatever the out argument received is replaced by the marker when the
                        // read reports failure.
                        if (!parameter.GetStringValue(out m_pageId)) {
                            m_pageId = E_INVALID_PAGEID;
                        }
                        break;
                    case 1:
                        if (!parameter.GetStringValue(out m_exchange)) {
                            m_exchange = E_INVALID_EXCHANGE;
                        }
                        break;
                    case 2:
                        if (!parameter.GetStringValue(out m_destination)) {
                            m_destination = E_INVALID_DESTINATION;
                        }
                        break;
                    case 3:
                        if ((parameter.EvaluateResult != null) && (parameter.ParamterType == ParsedFormulaParameter.ParsedFormulaParameterType.Range)) {
                            // One helper call returns the formulas and the Value2 values of the
                            // same range together.
                            Value2FormulaArray array = MarketManager.Ui.Addin.Helpers.HelperFunctions.GetValue2FormulaArrayFromRange(parameter.EvaluateResult as Range);
                            m_PageFormulaArray = array.Formula;
                            m_PageValueArray = array.Value2;
                        }
                        break;
                    case 4:
                        string dataModeText = string.Empty;
                        if (parameter.GetStringValue(out dataModeText)) {
                            try {
                                // Parsing ignores case, and numeric text is accepted as well; text
                                // naming no member throws, which is traced and turned into
                                // Unknown.
                                m_dataMode = (ContributionDataMode)Enum.Parse(typeof(ContributionDataMode), dataModeText, true);
                            } catch (Exception ex) {
                                System.Diagnostics.Trace.WriteLine(ex);
                                m_dataMode = ContributionDataMode.Unknown;
                            }
                        } else {
                            m_dataMode = ContributionDataMode.Unknown;
                        }
                        break;
                    case 5:
                        string updateFrequencyText = string.Empty;
                        if (parameter.GetStringValue(out updateFrequencyText)) {
                            // Text that is not a number gives -1, manual, as a missing value does.
                            if (!Int32.TryParse(updateFrequencyText, out m_updateFrequency)) {
                                m_updateFrequency = -1;
                            }
                        } else {
                            m_updateFrequency = -1;
                        }
                        break;
                    case 6:
                        string pageTypeText = string.Empty;
                        if (parameter.GetStringValue(out pageTypeText)) {
                            try {
                                // Parsed the same way as the data mode: case is ignored, and a
                                // failure is traced and stored as Unknown.
                                m_pageType = (PageType)Enum.Parse(typeof(PageType), pageTypeText, true);
                            } catch (Exception e) {
                                System.Diagnostics.Trace.WriteLine(e);
                                m_pageType = PageType.Unknown;
                            }
                        } else {
                            m_pageType = PageType.Unknown;
                        }
                        break;
                    default:
                        break;
                }
                i++;
            }

        }
    }
}
