namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class STK_Dates_Element {
        
        private System.DateTime dateField;
        
        private string titleField;
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        public string title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BoardMember {
        
        private string nameField;
        
        private string titleField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AnnualReportKeyFigures {
        
        private System.Nullable<decimal> currentResultBankingBeforeTaxesField;
        
        private System.Nullable<decimal> currentResultInsuranceBeforeTaxesField;
        
        private System.Nullable<decimal> totalGrossPremiumsField;
        
        private System.Nullable<decimal> turnoverField;
        
        private System.Nullable<decimal> netIncomeField;
        
        private System.Nullable<decimal> cashflowField;
        
        private System.Nullable<decimal> interestToGrossBankResultRatioField;
        
        private System.Nullable<decimal> provisionsToGrossBankResultRatioField;
        
        private System.Nullable<decimal> netTradingIncomeToGrossBankResultRatioField;
        
        private System.Nullable<decimal> resultBankingToGrossBankResultRatioField;
        
        private System.Nullable<decimal> resultInsuranceToTotalResultBeforeTaxesRatioField;
        
        private System.Nullable<decimal> returnOnEquityField;
        
        private System.Nullable<decimal> returnOnAssetsField;
        
        private System.Nullable<decimal> grossMarginRelativeField;
        
        private System.Nullable<decimal> netMarginRelativeField;
        
        private System.Nullable<decimal> profitMarginRelativeField;
        
        private System.Nullable<decimal> currentRatioField;
        
        private System.Nullable<decimal> quickRatioField;
        
        private System.Nullable<decimal> netCashPositionField;
        
        private System.Nullable<decimal> longTermSolvabilityRelativeField;
        
        private System.Nullable<decimal> interestCoverageField;
        
        private System.Nullable<decimal> daysReceivableRatioField;
        
        private System.Nullable<decimal> daysInventoryRatioField;
        
        private System.Nullable<decimal> technicalResultToPremiumIncomeRatioField;
        
        private System.Nullable<decimal> netIncomeToPremiumIncomeRatioField;
        
        private System.Nullable<decimal> liableAssetsToTotalBalanceSheetRatioField;
        
        private System.Nullable<decimal> bisCapitalField;
        
        private System.Nullable<decimal> tier1RatioField;
        
        private System.Nullable<decimal> tier2RatioField;
        
        private System.Nullable<decimal> shareholdersEquityToPremiumIncomeRatioField;
        
        private System.Nullable<decimal> numberOfEmployeesField;
        
        private System.Nullable<decimal> turnoverPerEmployeeField;
        
        private System.Nullable<decimal> expensesPerEmployeeField;
        
        private System.Nullable<decimal> resultBeforeTaxesToEmployeeCostsInThousandsField;
        
        private System.Nullable<decimal> numberOfSharesInThousandsField;
        
        private System.Nullable<decimal> netIncomcePerShareField;
        
        private System.Nullable<decimal> dividendPerShareField;
        
        private System.Nullable<decimal> dividendReturnField;
        
        private System.Nullable<decimal> cashflowPerShareField;
        
        private System.Nullable<decimal> intrinsicValuePerShareField;
        
        private System.Nullable<decimal> payoutRatioField;
        
        private System.Nullable<decimal> priceEarningRatioField;
        
        private System.Nullable<decimal> priceBookValueField;
        
        private System.Nullable<decimal> financialYearEndField;
        
        private System.Nullable<decimal> currentProfitPerShareField;
        
        private System.Nullable<decimal> currentCashflowPerShareField;
        
        private System.Nullable<decimal> averageNumberOfSharesField;

        private System.Nullable<bool> isProvisionalField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> currentResultBankingBeforeTaxes {
            get {
                return this.currentResultBankingBeforeTaxesField;
            }
            set {
                this.currentResultBankingBeforeTaxesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> currentResultInsuranceBeforeTaxes {
            get {
                return this.currentResultInsuranceBeforeTaxesField;
            }
            set {
                this.currentResultInsuranceBeforeTaxesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> totalGrossPremiums {
            get {
                return this.totalGrossPremiumsField;
            }
            set {
                this.totalGrossPremiumsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> turnover {
            get {
                return this.turnoverField;
            }
            set {
                this.turnoverField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> netIncome {
            get {
                return this.netIncomeField;
            }
            set {
                this.netIncomeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> cashflow {
            get {
                return this.cashflowField;
            }
            set {
                this.cashflowField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> interestToGrossBankResultRatio {
            get {
                return this.interestToGrossBankResultRatioField;
            }
            set {
                this.interestToGrossBankResultRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> provisionsToGrossBankResultRatio {
            get {
                return this.provisionsToGrossBankResultRatioField;
            }
            set {
                this.provisionsToGrossBankResultRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> netTradingIncomeToGrossBankResultRatio {
            get {
                return this.netTradingIncomeToGrossBankResultRatioField;
            }
            set {
                this.netTradingIncomeToGrossBankResultRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> resultBankingToGrossBankResultRatio {
            get {
                return this.resultBankingToGrossBankResultRatioField;
            }
            set {
                this.resultBankingToGrossBankResultRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> resultInsuranceToTotalResultBeforeTaxesRatio {
            get {
                return this.resultInsuranceToTotalResultBeforeTaxesRatioField;
            }
            set {
                this.resultInsuranceToTotalResultBeforeTaxesRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> returnOnEquity {
            get {
                return this.returnOnEquityField;
            }
            set {
                this.returnOnEquityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> returnOnAssets {
            get {
                return this.returnOnAssetsField;
            }
            set {
                this.returnOnAssetsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> grossMarginRelative {
            get {
                return this.grossMarginRelativeField;
            }
            set {
                this.grossMarginRelativeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> netMarginRelative {
            get {
                return this.netMarginRelativeField;
            }
            set {
                this.netMarginRelativeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> profitMarginRelative {
            get {
                return this.profitMarginRelativeField;
            }
            set {
                this.profitMarginRelativeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> currentRatio {
            get {
                return this.currentRatioField;
            }
            set {
                this.currentRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> quickRatio {
            get {
                return this.quickRatioField;
            }
            set {
                this.quickRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> netCashPosition {
            get {
                return this.netCashPositionField;
            }
            set {
                this.netCashPositionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> longTermSolvabilityRelative {
            get {
                return this.longTermSolvabilityRelativeField;
            }
            set {
                this.longTermSolvabilityRelativeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> interestCoverage {
            get {
                return this.interestCoverageField;
            }
            set {
                this.interestCoverageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> daysReceivableRatio {
            get {
                return this.daysReceivableRatioField;
            }
            set {
                this.daysReceivableRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> daysInventoryRatio {
            get {
                return this.daysInventoryRatioField;
            }
            set {
                this.daysInventoryRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> technicalResultToPremiumIncomeRatio {
            get {
                return this.technicalResultToPremiumIncomeRatioField;
            }
            set {
                this.technicalResultToPremiumIncomeRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> netIncomeToPremiumIncomeRatio {
            get {
                return this.netIncomeToPremiumIncomeRatioField;
            }
            set {
                this.netIncomeToPremiumIncomeRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> liableAssetsToTotalBalanceSheetRatio {
            get {
                return this.liableAssetsToTotalBalanceSheetRatioField;
            }
            set {
                this.liableAssetsToTotalBalanceSheetRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bisCapital {
            get {
                return this.bisCapitalField;
            }
            set {
                this.bisCapitalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> tier1Ratio {
            get {
                return this.tier1RatioField;
            }
            set {
                this.tier1RatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> tier2Ratio {
            get {
                return this.tier2RatioField;
            }
            set {
                this.tier2RatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> shareholdersEquityToPremiumIncomeRatio {
            get {
                return this.shareholdersEquityToPremiumIncomeRatioField;
            }
            set {
                this.shareholdersEquityToPremiumIncomeRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> numberOfEmployees {
            get {
                return this.numberOfEmployeesField;
            }
            set {
                this.numberOfEmployeesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> turnoverPerEmployee {
            get {
                return this.turnoverPerEmployeeField;
            }
            set {
                this.turnoverPerEmployeeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> expensesPerEmployee {
            get {
                return this.expensesPerEmployeeField;
            }
            set {
                this.expensesPerEmployeeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> resultBeforeTaxesToEmployeeCostsInThousands {
            get {
                return this.resultBeforeTaxesToEmployeeCostsInThousandsField;
            }
            set {
                this.resultBeforeTaxesToEmployeeCostsInThousandsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> numberOfSharesInThousands {
            get {
                return this.numberOfSharesInThousandsField;
            }
            set {
                this.numberOfSharesInThousandsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> netIncomcePerShare {
            get {
                return this.netIncomcePerShareField;
            }
            set {
                this.netIncomcePerShareField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> dividendPerShare {
            get {
                return this.dividendPerShareField;
            }
            set {
                this.dividendPerShareField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> dividendReturn {
            get {
                return this.dividendReturnField;
            }
            set {
                this.dividendReturnField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> cashflowPerShare {
            get {
                return this.cashflowPerShareField;
            }
            set {
                this.cashflowPerShareField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> intrinsicValuePerShare {
            get {
                return this.intrinsicValuePerShareField;
            }
            set {
                this.intrinsicValuePerShareField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> payoutRatio {
            get {
                return this.payoutRatioField;
            }
            set {
                this.payoutRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> priceEarningRatio {
            get {
                return this.priceEarningRatioField;
            }
            set {
                this.priceEarningRatioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> priceBookValue {
            get {
                return this.priceBookValueField;
            }
            set {
                this.priceBookValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> financialYearEnd {
            get {
                return this.financialYearEndField;
            }
            set {
                this.financialYearEndField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> currentProfitPerShare {
            get {
                return this.currentProfitPerShareField;
            }
            set {
                this.currentProfitPerShareField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> currentCashflowPerShare {
            get {
                return this.currentCashflowPerShareField;
            }
            set {
                this.currentCashflowPerShareField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> averageNumberOfShares {
            get {
                return this.averageNumberOfSharesField;
            }
            set {
                this.averageNumberOfSharesField = value;
            }
        }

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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AnnualReportBalanceSheet {
        
        private System.Nullable<decimal> interestIncomeField;
        
        private System.Nullable<decimal> interestExpensesField;
        
        private System.Nullable<decimal> netInterestIncomeField;
        
        private System.Nullable<decimal> incomeFromStocksAndParticipationsField;
        
        private System.Nullable<decimal> netCommissionIncomeField;
        
        private System.Nullable<decimal> netTradingIncomeField;
        
        private System.Nullable<decimal> grossOperatingIncomeBankingField;
        
        private System.Nullable<decimal> generalAdministrativeExpensesField;
        
        private System.Nullable<decimal> turnoverField;
        
        private System.Nullable<decimal> externalCostsField;
        
        private System.Nullable<decimal> personnelCostsField;
        
        private System.Nullable<decimal> operationalCostsField;
        
        private System.Nullable<decimal> brutSalesMarginField;
        
        private System.Nullable<decimal> depreciationsAndAmortizationsField;
        
        private System.Nullable<decimal> operationalBankResultField;
        
        private System.Nullable<decimal> provisionsField;
        
        private System.Nullable<decimal> otherRevenuesAndExpensesBankingField;
        
        private System.Nullable<decimal> resultBankingBeforeTaxesField;
        
        private System.Nullable<decimal> totalGrossPremiumsField;
        
        private System.Nullable<decimal> technicalResultField;
        
        private System.Nullable<decimal> investmentActivitiesNotIncludedInTechnicalResultField;
        
        private System.Nullable<decimal> operationalResultInsuranceField;
        
        private System.Nullable<decimal> otherIncomeAndCostsInsuranceField;
        
        private System.Nullable<decimal> resultInsuranceBeforeTaxesField;
        
        private System.Nullable<decimal> otherIncomceField;
        
        private System.Nullable<decimal> totalCurrentResultBeforeTaxesField;
        
        private System.Nullable<decimal> consolidatedIncomeFromPrivateEquityParticipationsField;
        
        private System.Nullable<decimal> resultFromCurrentOperationsField;
        
        private System.Nullable<decimal> operationalIncomeField;
        
        private System.Nullable<decimal> finacialResultField;
        
        private System.Nullable<decimal> finacialRevenuesField;
        
        private System.Nullable<decimal> financialExpendituresField;
        
        private System.Nullable<decimal> otherRevenuesAndExpendituresField;
        
        private System.Nullable<decimal> companiesUnderEquityField;
        
        private System.Nullable<decimal> resultBeforeTaxesField;
        
        private System.Nullable<decimal> taxesField;
        
        private System.Nullable<decimal> extraordinaryResultField;
        
        private System.Nullable<decimal> minorityInterestsField;
        
        private System.Nullable<decimal> netIncomeField;
        
        private System.Nullable<decimal> dividendOnPreferredSharesField;

        private System.Nullable<bool> isProvisionalField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> interestIncome {
            get {
                return this.interestIncomeField;
            }
            set {
                this.interestIncomeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> interestExpenses {
            get {
                return this.interestExpensesField;
            }
            set {
                this.interestExpensesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> netInterestIncome {
            get {
                return this.netInterestIncomeField;
            }
            set {
                this.netInterestIncomeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> incomeFromStocksAndParticipations {
            get {
                return this.incomeFromStocksAndParticipationsField;
            }
            set {
                this.incomeFromStocksAndParticipationsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> netCommissionIncome {
            get {
                return this.netCommissionIncomeField;
            }
            set {
                this.netCommissionIncomeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> netTradingIncome {
            get {
                return this.netTradingIncomeField;
            }
            set {
                this.netTradingIncomeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> grossOperatingIncomeBanking {
            get {
                return this.grossOperatingIncomeBankingField;
            }
            set {
                this.grossOperatingIncomeBankingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> generalAdministrativeExpenses {
            get {
                return this.generalAdministrativeExpensesField;
            }
            set {
                this.generalAdministrativeExpensesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> turnover {
            get {
                return this.turnoverField;
            }
            set {
                this.turnoverField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> externalCosts {
            get {
                return this.externalCostsField;
            }
            set {
                this.externalCostsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> personnelCosts {
            get {
                return this.personnelCostsField;
            }
            set {
                this.personnelCostsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> operationalCosts {
            get {
                return this.operationalCostsField;
            }
            set {
                this.operationalCostsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> brutSalesMargin {
            get {
                return this.brutSalesMarginField;
            }
            set {
                this.brutSalesMarginField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> depreciationsAndAmortizations {
            get {
                return this.depreciationsAndAmortizationsField;
            }
            set {
                this.depreciationsAndAmortizationsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> operationalBankResult {
            get {
                return this.operationalBankResultField;
            }
            set {
                this.operationalBankResultField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> provisions {
            get {
                return this.provisionsField;
            }
            set {
                this.provisionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> otherRevenuesAndExpensesBanking {
            get {
                return this.otherRevenuesAndExpensesBankingField;
            }
            set {
                this.otherRevenuesAndExpensesBankingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> resultBankingBeforeTaxes {
            get {
                return this.resultBankingBeforeTaxesField;
            }
            set {
                this.resultBankingBeforeTaxesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> totalGrossPremiums {
            get {
                return this.totalGrossPremiumsField;
            }
            set {
                this.totalGrossPremiumsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> technicalResult {
            get {
                return this.technicalResultField;
            }
            set {
                this.technicalResultField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> investmentActivitiesNotIncludedInTechnicalResult {
            get {
                return this.investmentActivitiesNotIncludedInTechnicalResultField;
            }
            set {
                this.investmentActivitiesNotIncludedInTechnicalResultField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> operationalResultInsurance {
            get {
                return this.operationalResultInsuranceField;
            }
            set {
                this.operationalResultInsuranceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> otherIncomeAndCostsInsurance {
            get {
                return this.otherIncomeAndCostsInsuranceField;
            }
            set {
                this.otherIncomeAndCostsInsuranceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> resultInsuranceBeforeTaxes {
            get {
                return this.resultInsuranceBeforeTaxesField;
            }
            set {
                this.resultInsuranceBeforeTaxesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> otherIncomce {
            get {
                return this.otherIncomceField;
            }
            set {
                this.otherIncomceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> totalCurrentResultBeforeTaxes {
            get {
                return this.totalCurrentResultBeforeTaxesField;
            }
            set {
                this.totalCurrentResultBeforeTaxesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> consolidatedIncomeFromPrivateEquityParticipations {
            get {
                return this.consolidatedIncomeFromPrivateEquityParticipationsField;
            }
            set {
                this.consolidatedIncomeFromPrivateEquityParticipationsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> resultFromCurrentOperations {
            get {
                return this.resultFromCurrentOperationsField;
            }
            set {
                this.resultFromCurrentOperationsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> operationalIncome {
            get {
                return this.operationalIncomeField;
            }
            set {
                this.operationalIncomeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> finacialResult {
            get {
                return this.finacialResultField;
            }
            set {
                this.finacialResultField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> finacialRevenues {
            get {
                return this.finacialRevenuesField;
            }
            set {
                this.finacialRevenuesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> financialExpenditures {
            get {
                return this.financialExpendituresField;
            }
            set {
                this.financialExpendituresField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> otherRevenuesAndExpenditures {
            get {
                return this.otherRevenuesAndExpendituresField;
            }
            set {
                this.otherRevenuesAndExpendituresField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> companiesUnderEquity {
            get {
                return this.companiesUnderEquityField;
            }
            set {
                this.companiesUnderEquityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> resultBeforeTaxes {
            get {
                return this.resultBeforeTaxesField;
            }
            set {
                this.resultBeforeTaxesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> taxes {
            get {
                return this.taxesField;
            }
            set {
                this.taxesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> extraordinaryResult {
            get {
                return this.extraordinaryResultField;
            }
            set {
                this.extraordinaryResultField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> minorityInterests {
            get {
                return this.minorityInterestsField;
            }
            set {
                this.minorityInterestsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> netIncome {
            get {
                return this.netIncomeField;
            }
            set {
                this.netIncomeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> dividendOnPreferredShares {
            get {
                return this.dividendOnPreferredSharesField;
            }
            set {
                this.dividendOnPreferredSharesField = value;
            }
        }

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
}
