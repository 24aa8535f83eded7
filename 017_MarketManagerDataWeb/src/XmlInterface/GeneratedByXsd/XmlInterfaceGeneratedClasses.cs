#pragma warning disable 1591

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AnnualReportLiabilities {
        
        private System.Nullable<decimal> shareholdersEquityField;
        
        private System.Nullable<decimal> preferentEquityField;
        
        private System.Nullable<decimal> minorityInterestsField;
        
        private System.Nullable<decimal> groupEquityField;
        
        private System.Nullable<decimal> subordinatedLoansField;
        
        private System.Nullable<decimal> generalRiskAllowanceField;
        
        private System.Nullable<decimal> liableCapitalField;
        
        private System.Nullable<decimal> liabilitiesDueToBanksField;
        
        private System.Nullable<decimal> customerDepositsSavingsField;
        
        private System.Nullable<decimal> customerDepositsOtherField;
        
        private System.Nullable<decimal> debtSecuritiesField;
        
        private System.Nullable<decimal> totalBankingField;
        
        private System.Nullable<decimal> technicalProvisionsField;
        
        private System.Nullable<decimal> technicalProvisionsWithInvestmentsNotForOwnRiskField;
        
        private System.Nullable<decimal> totalTechnicalProvisionsField;
        
        private System.Nullable<decimal> depositsReceivedFromReinsurersField;
        
        private System.Nullable<decimal> totalInsuranceField;
        
        private System.Nullable<decimal> provisionsField;
        
        private System.Nullable<decimal> longTermDebtsField;
        
        private System.Nullable<decimal> accountsPayableField;
        
        private System.Nullable<decimal> bankField;
        
        private System.Nullable<decimal> otherShortTermLiabilitiesField;
        
        private System.Nullable<decimal> shortTermLiabilitiesField;
        
        private System.Nullable<decimal> otherLiabilitiesField;
        
        private System.Nullable<decimal> accrualsAndDeferredIncomeField;
        
        private System.Nullable<decimal> totalLiabilitiesField;
        
        private System.Nullable<bool> isProvisionalField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> shareholdersEquity {
            get {
                return this.shareholdersEquityField;
            }
            set {
                this.shareholdersEquityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> preferentEquity {
            get {
                return this.preferentEquityField;
            }
            set {
                this.preferentEquityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> minorityInterests {
            get {
                return this.minorityInterestsField;
            }
            set {
                this.minorityInterestsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> groupEquity {
            get {
                return this.groupEquityField;
            }
            set {
                this.groupEquityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> subordinatedLoans {
            get {
                return this.subordinatedLoansField;
            }
            set {
                this.subordinatedLoansField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> generalRiskAllowance {
            get {
                return this.generalRiskAllowanceField;
            }
            set {
                this.generalRiskAllowanceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> liableCapital {
            get {
                return this.liableCapitalField;
            }
            set {
                this.liableCapitalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> liabilitiesDueToBanks {
            get {
                return this.liabilitiesDueToBanksField;
            }
            set {
                this.liabilitiesDueToBanksField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> customerDepositsSavings {
            get {
                return this.customerDepositsSavingsField;
            }
            set {
                this.customerDepositsSavingsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> customerDepositsOther {
            get {
                return this.customerDepositsOtherField;
            }
            set {
                this.customerDepositsOtherField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> debtSecurities {
            get {
                return this.debtSecuritiesField;
            }
            set {
                this.debtSecuritiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> totalBanking {
            get {
                return this.totalBankingField;
            }
            set {
                this.totalBankingField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> technicalProvisions {
            get {
                return this.technicalProvisionsField;
            }
            set {
                this.technicalProvisionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> technicalProvisionsWithInvestmentsNotForOwnRisk {
            get {
                return this.technicalProvisionsWithInvestmentsNotForOwnRiskField;
            }
            set {
                this.technicalProvisionsWithInvestmentsNotForOwnRiskField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> totalTechnicalProvisions {
            get {
                return this.totalTechnicalProvisionsField;
            }
            set {
                this.totalTechnicalProvisionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> depositsReceivedFromReinsurers {
            get {
                return this.depositsReceivedFromReinsurersField;
            }
            set {
                this.depositsReceivedFromReinsurersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> totalInsurance {
            get {
                return this.totalInsuranceField;
            }
            set {
                this.totalInsuranceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> provisions {
            get {
                return this.provisionsField;
            }
            set {
                this.provisionsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> longTermDebts {
            get {
                return this.longTermDebtsField;
            }
            set {
                this.longTermDebtsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> accountsPayable {
            get {
                return this.accountsPayableField;
            }
            set {
                this.accountsPayableField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bank {
            get {
                return this.bankField;
            }
            set {
                this.bankField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> otherShortTermLiabilities {
            get {
                return this.otherShortTermLiabilitiesField;
            }
            set {
                this.otherShortTermLiabilitiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> shortTermLiabilities {
            get {
                return this.shortTermLiabilitiesField;
            }
            set {
                this.shortTermLiabilitiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> otherLiabilities {
            get {
                return this.otherLiabilitiesField;
            }
            set {
                this.otherLiabilitiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> accrualsAndDeferredIncome {
            get {
                return this.accrualsAndDeferredIncomeField;
            }
            set {
                this.accrualsAndDeferredIncomeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> totalLiabilities {
            get {
                return this.totalLiabilitiesField;
            }
            set {
                this.totalLiabilitiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> isProvisional {
            get {
                return this.isProvisionalField;
            }
            set {
                this.isProvisionalField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AnnualReportAssets {
        
        private System.Nullable<decimal> intangibleAssetsField;
        
        private System.Nullable<decimal> tangibleAssetsField;
        
        private System.Nullable<decimal> financialAssetsField;
        
        private System.Nullable<decimal> fixedAssetsField;
        
        private System.Nullable<decimal> inventoriesField;
        
        private System.Nullable<decimal> traceAccountsReceivableField;
        
        private System.Nullable<decimal> otherAccountsReceivableField;
        
        private System.Nullable<decimal> cashAndEquivalentsField;
        
        private System.Nullable<decimal> otherCurrentAssetsField;
        
        private System.Nullable<decimal> cashField;
        
        private System.Nullable<decimal> governmentDebtSecuritiesField;
        
        private System.Nullable<decimal> dueFromBanksField;
        
        private System.Nullable<decimal> dueFromCustomersField;
        
        private System.Nullable<decimal> debenturesAndOtherFixedIncomesField;
        
        private System.Nullable<decimal> numberOfSharesInThousandField;
        
        private System.Nullable<decimal> equityAndNonFixedIncomeField;
        
        private System.Nullable<decimal> otherFinancialInvestmentsField;
        
        private System.Nullable<decimal> totalBankingField;
        
        private System.Nullable<decimal> investmentsInsuranceBusinessField;
        
        private System.Nullable<decimal> investmentsNotAtOwnRiskField;
        
        private System.Nullable<decimal> receivablesField;
        
        private System.Nullable<decimal> totalInsuranceField;
        
        private System.Nullable<decimal> tangibleAndIntangibleAssetsField;
        
        private System.Nullable<decimal> otherAssetsField;
        
        private System.Nullable<decimal> prepaymentAndAccruedIncomeField;
        
        private System.Nullable<decimal> totalAssetsField;
        
        private System.Nullable<bool> isProvisionalField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> intangibleAssets {
            get {
                return this.intangibleAssetsField;
            }
            set {
                this.intangibleAssetsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> tangibleAssets {
            get {
                return this.tangibleAssetsField;
            }
            set {
                this.tangibleAssetsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> financialAssets {
            get {
                return this.financialAssetsField;
            }
            set {
                this.financialAssetsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> fixedAssets {
            get {
                return this.fixedAssetsField;
            }
            set {
                this.fixedAssetsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> inventories {
            get {
                return this.inventoriesField;
            }
            set {
                this.inventoriesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> traceAccountsReceivable {
            get {
                return this.traceAccountsReceivableField;
            }
            set {
                this.traceAccountsReceivableField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> otherAccountsReceivable {
            get {
                return this.otherAccountsReceivableField;
            }
            set {
                this.otherAccountsReceivableField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> cashAndEquivalents {
            get {
                return this.cashAndEquivalentsField;
            }
            set {
                this.cashAndEquivalentsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> otherCurrentAssets {
            get {
                return this.otherCurrentAssetsField;
            }
            set {
                this.otherCurrentAssetsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> cash {
            get {
                return this.cashField;
            }
            set {
                this.cashField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> governmentDebtSecurities {
            get {
                return this.governmentDebtSecuritiesField;
            }
            set {
                this.governmentDebtSecuritiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> dueFromBanks {
            get {
                return this.dueFromBanksField;
            }
            set {
                this.dueFromBanksField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> dueFromCustomers {
            get {
                return this.dueFromCustomersField;
            }
            set {
                this.dueFromCustomersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> debenturesAndOtherFixedIncomes {
            get {
                return this.debenturesAndOtherFixedIncomesField;
            }
            set {
                this.debenturesAndOtherFixedIncomesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> numberOfSharesInThousand {
            get {
                return this.numberOfSharesInThousandField;
            }
            set {
                this.numberOfSharesInThousandField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> equityAndNonFixedIncome {
            get {
                return this.equityAndNonFixedIncomeField;
            }
            set {
                this.equityAndNonFixedIncomeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> otherFinancialInvestments {
            get {
                return this.otherFinancialInvestmentsField;
            }
            set {
                this.otherFinancialInvestmentsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> totalBanking {
            get {
                return this.totalBankingField;
            }
            set {
                this.totalBankingField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> investmentsInsuranceBusiness {
            get {
                return this.investmentsInsuranceBusinessField;
            }
            set {
                this.investmentsInsuranceBusinessField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> investmentsNotAtOwnRisk {
            get {
                return this.investmentsNotAtOwnRiskField;
            }
            set {
                this.investmentsNotAtOwnRiskField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> Receivables {
            get {
                return this.receivablesField;
            }
            set {
                this.receivablesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> totalInsurance {
            get {
                return this.totalInsuranceField;
            }
            set {
                this.totalInsuranceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> tangibleAndIntangibleAssets {
            get {
                return this.tangibleAndIntangibleAssetsField;
            }
            set {
                this.tangibleAndIntangibleAssetsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> otherAssets {
            get {
                return this.otherAssetsField;
            }
            set {
                this.otherAssetsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> prepaymentAndAccruedIncome {
            get {
                return this.prepaymentAndAccruedIncomeField;
            }
            set {
                this.prepaymentAndAccruedIncomeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> totalAssets {
            get {
                return this.totalAssetsField;
            }
            set {
                this.totalAssetsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> isProvisional {
            get {
                return this.isProvisionalField;
            }
            set {
                this.isProvisionalField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AnnualReportData {
        
        private AnnualReportAssets assetsField;
        
        private AnnualReportLiabilities liabilitiesField;
        
        private AnnualReportBalanceSheet balanceSheetField;
        
        private AnnualReportKeyFigures keyFiguresField;
        
        private string yearField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public AnnualReportAssets assets {
            get {
                return this.assetsField;
            }
            set {
                this.assetsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public AnnualReportLiabilities liabilities {
            get {
                return this.liabilitiesField;
            }
            set {
                this.liabilitiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public AnnualReportBalanceSheet balanceSheet {
            get {
                return this.balanceSheetField;
            }
            set {
                this.balanceSheetField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public AnnualReportKeyFigures keyFigures {
            get {
                return this.keyFiguresField;
            }
            set {
                this.keyFiguresField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string year {
            get {
                return this.yearField;
            }
            set {
                this.yearField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RSCAnalyzerRow {
        
        private string buyField;
        
        private string holdField;
        
        private string sellField;
        
        private string prevBuyField;
        
        private string prevHoldField;
        
        private string prevSellField;
        
        private string newBuyField;
        
        private string newHoldField;
        
        private string newSellField;
        
        private string unknownRatingsField;
        
        private string prevUnknownRatingsField;
        
        private string totalRatingsField;
        
        private string performanceField;
        
        private string prevCloseField;
        
        private string successCountField;
        
        private string securitySymbolField;
        
        private string securityGalsatoCodeField;
        
        private string securityTypeField;
        
        private string securityCurrencyField;
        
        private string securityNameField;
        
        private string indexQidField;
        
        private string indexNameField;
        
        private string agencyIdField;
        
        private string agencySymbolField;
        
        private string analysisIdField;
        
        private string targetField;
        
        private string prevTargetField;
        
        private string targetCurrencyField;
        
        private string industryNameField;
        
        /// <remarks/>
        public string buy {
            get {
                return this.buyField;
            }
            set {
                this.buyField = value;
            }
        }
        
        /// <remarks/>
        public string hold {
            get {
                return this.holdField;
            }
            set {
                this.holdField = value;
            }
        }
        
        /// <remarks/>
        public string sell {
            get {
                return this.sellField;
            }
            set {
                this.sellField = value;
            }
        }
        
        /// <remarks/>
        public string prevBuy {
            get {
                return this.prevBuyField;
            }
            set {
                this.prevBuyField = value;
            }
        }
        
        /// <remarks/>
        public string prevHold {
            get {
                return this.prevHoldField;
            }
            set {
                this.prevHoldField = value;
            }
        }
        
        /// <remarks/>
        public string prevSell {
            get {
                return this.prevSellField;
            }
            set {
                this.prevSellField = value;
            }
        }
        
        /// <remarks/>
        public string newBuy {
            get {
                return this.newBuyField;
            }
            set {
                this.newBuyField = value;
            }
        }
        
        /// <remarks/>
        public string newHold {
            get {
                return this.newHoldField;
            }
            set {
                this.newHoldField = value;
            }
        }
        
        /// <remarks/>
        public string newSell {
            get {
                return this.newSellField;
            }
            set {
                this.newSellField = value;
            }
        }
        
        /// <remarks/>
        public string unknownRatings {
            get {
                return this.unknownRatingsField;
            }
            set {
                this.unknownRatingsField = value;
            }
        }
        
        /// <remarks/>
        public string prevUnknownRatings {
            get {
                return this.prevUnknownRatingsField;
            }
            set {
                this.prevUnknownRatingsField = value;
            }
        }
        
        /// <remarks/>
        public string totalRatings {
            get {
                return this.totalRatingsField;
            }
            set {
                this.totalRatingsField = value;
            }
        }
        
        /// <remarks/>
        public string performance {
            get {
                return this.performanceField;
            }
            set {
                this.performanceField = value;
            }
        }
        
        /// <remarks/>
        public string prevClose {
            get {
                return this.prevCloseField;
            }
            set {
                this.prevCloseField = value;
            }
        }
        
        /// <remarks/>
        public string successCount {
            get {
                return this.successCountField;
            }
            set {
                this.successCountField = value;
            }
        }
        
        /// <remarks/>
        public string securitySymbol {
            get {
                return this.securitySymbolField;
            }
            set {
                this.securitySymbolField = value;
            }
        }
        
        /// <remarks/>
        public string securityGalsatoCode {
            get {
                return this.securityGalsatoCodeField;
            }
            set {
                this.securityGalsatoCodeField = value;
            }
        }
        
        /// <remarks/>
        public string securityType {
            get {
                return this.securityTypeField;
            }
            set {
                this.securityTypeField = value;
            }
        }

        /// <remarks/>
        public string securityCurrency {
            get {
                return this.securityCurrencyField;
            }
            set {
                this.securityCurrencyField = value;
            }
        }
        
        /// <remarks/>
        public string securityName {
            get {
                return this.securityNameField;
            }
            set {
                this.securityNameField = value;
            }
        }
        
        /// <remarks/>
        public string indexQid {
            get {
                return this.indexQidField;
            }
            set {
                this.indexQidField = value;
            }
        }
        
        /// <remarks/>
        public string indexName {
            get {
                return this.indexNameField;
            }
            set {
                this.indexNameField = value;
            }
        }
        
        /// <remarks/>
        public string agencyId {
            get {
                return this.agencyIdField;
            }
            set {
                this.agencyIdField = value;
            }
        }
        
        /// <remarks/>
        public string agencySymbol {
            get {
                return this.agencySymbolField;
            }
            set {
                this.agencySymbolField = value;
            }
        }
        
        /// <remarks/>
        public string analysisId {
            get {
                return this.analysisIdField;
            }
            set {
                this.analysisIdField = value;
            }
        }
        
        /// <remarks/>
        public string target {
            get {
                return this.targetField;
            }
            set {
                this.targetField = value;
            }
        }
        
        /// <remarks/>
        public string prevTarget {
            get {
                return this.prevTargetField;
            }
            set {
                this.prevTargetField = value;
            }
        }
        
        /// <remarks/>
        public string targetCurrency {
            get {
                return this.targetCurrencyField;
            }
            set {
                this.targetCurrencyField = value;
            }
        }
        
        /// <remarks/>
        public string industryName {
            get {
                return this.industryNameField;
            }
            set {
                this.industryNameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MSC_ValuationRatesElement {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private ValuationPrice valuationpriceField;
        
        /// <remarks/>
        public InstrumentData instrumentdata {
            get {
                return this.instrumentdataField;
            }
            set {
                this.instrumentdataField = value;
            }
        }
        
        /// <remarks/>
        public QuoteData quotedata {
            get {
                return this.quotedataField;
            }
            set {
                this.quotedataField = value;
            }
        }
        
        /// <remarks/>
        public ValuationPrice valuationprice {
            get {
                return this.valuationpriceField;
            }
            set {
                this.valuationpriceField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class QuoteData {
        
        private string qidField;
        
        private string vwdcodeField;
        
        private string mmwknField;
        
        private string marketGalsatoField;
        
        private string marketNameField;
        
        private string currencyIsoField;
        
        private System.Nullable<QuotedPerEnum> quotedPerField;

        /// <remarks/>
        public string qid {
            get {
                return this.qidField;
            }
            set {
                this.qidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string vwdcode {
            get {
                return this.vwdcodeField;
            }
            set {
                this.vwdcodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string mmwkn {
            get {
                return this.mmwknField;
            }
            set {
                this.mmwknField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string marketGalsato {
            get {
                return this.marketGalsatoField;
            }
            set {
                this.marketGalsatoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string marketName {
            get {
                return this.marketNameField;
            }
            set {
                this.marketNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string currencyIso {
            get {
                return this.currencyIsoField;
            }
            set {
                this.currencyIsoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<QuotedPerEnum> quotedPer {
            get {
                return this.quotedPerField;
            }
            set {
                this.quotedPerField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TradingHourDefinition {
        
        private System.DateTime startField;
        
        private System.DateTime endField;
        
        private System.DateTime dateField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="time")]
        public System.DateTime start {
            get {
                return this.startField;
            }
            set {
                this.startField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="time")]
        public System.DateTime end {
            get {
                return this.endField;
            }
            set {
                this.endField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TopProductsMetadataElement {
        
        private string productTypeField;
        
        private string[] columnField;
        
        private string[] paramField;
        
        private string primaryFieldField;
        
        private string secondaryFieldField;
        
        private string secondaryFieldOperatorField;
        
        private bool leverageField;
        
        private string sortFieldField;
        
        /// <remarks/>
        public string productType {
            get {
                return this.productTypeField;
            }
            set {
                this.productTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("column")]
        public string[] column {
            get {
                return this.columnField;
            }
            set {
                this.columnField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("param")]
        public string[] param {
            get {
                return this.paramField;
            }
            set {
                this.paramField = value;
            }
        }
        
        /// <remarks/>
        public string primaryField {
            get {
                return this.primaryFieldField;
            }
            set {
                this.primaryFieldField = value;
            }
        }
        
        /// <remarks/>
        public string secondaryField {
            get {
                return this.secondaryFieldField;
            }
            set {
                this.secondaryFieldField = value;
            }
        }
        
        /// <remarks/>
        public string secondaryFieldOperator {
            get {
                return this.secondaryFieldOperatorField;
            }
            set {
                this.secondaryFieldOperatorField = value;
            }
        }
        
        /// <remarks/>
        public bool leverage {
            get {
                return this.leverageField;
            }
            set {
                this.leverageField = value;
            }
        }
        
        /// <remarks/>
        public string sortField {
            get {
                return this.sortFieldField;
            }
            set {
                this.sortFieldField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MSCSymbolMapperSymbol {
        
        private string symbolField;
        
        private string keysystemField;
        
        /// <remarks/>
        public string symbol {
            get {
                return this.symbolField;
            }
            set {
                this.symbolField = value;
            }
        }
        
        /// <remarks/>
        public string keysystem {
            get {
                return this.keysystemField;
            }
            set {
                this.keysystemField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MSCSymbolMapperElement {
        
        private string symbolField;
        
        private MSCSymbolMapperSymbol[] mappingField;
        
        private IdentifierData itemField;
        
        /// <remarks/>
        public string symbol {
            get {
                return this.symbolField;
            }
            set {
                this.symbolField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("mapping")]
        public MSCSymbolMapperSymbol[] mapping {
            get {
                return this.mappingField;
            }
            set {
                this.mappingField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public IdentifierData item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IdentifierDataWithPrio))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IdentifierDataExtended))]
    public class IdentifierData {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private string idField;
        
        private decimal shareField;
        
        private bool shareFieldSpecified;

        /// <remarks/>
        public InstrumentData instrumentdata {
            get {
                return this.instrumentdataField;
            }
            set {
                this.instrumentdataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public QuoteData quotedata {
            get {
                return this.quotedataField;
            }
            set {
                this.quotedataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal share {
            get {
                return this.shareField;
            }
            set {
                this.shareField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool shareSpecified {
            get {
                return this.shareFieldSpecified;
            }
            set {
                this.shareFieldSpecified = value;
            }
        }
    }
}

#pragma warning restore 1591
