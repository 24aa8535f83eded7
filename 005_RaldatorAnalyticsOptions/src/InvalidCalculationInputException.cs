using System;

using System.Collections.Generic;
using System.Text;

namespace Raldator.Analytics.Options {
    /// <summary>
    /// This class represents exceptions occuring during analysis of input values.
    /// This class aims to fulfill first step in OptionAnalytics CalculationContext: "validation of input data"
    /// </summary>
    public class InvalidCalculationInputException : Exception {
        //Invalid values represented as Options
        private string invalidityMessage = string.Empty;
        /// <summary>
        /// One parameter name maps to its offending value. Dictionary keys must be unique and
        /// non-null.
        /// </summary>
        private Dictionary<string, object> invalidParameters = new Dictionary<string, object>();

        #region Common Constants / Names
        public const string TARGET_VALUE_PARAMETER = "TargetValue";
        public const string VOLATILITY_PARAMETER = "Volatility";
        public const string OPTION_TYPE_PARAMETER = "OptionType";
        public const string UNDERLYING_PRICE_PARAMETER = "UnderlyingPrice";
        public const string STRIKE_PRICE_PARAMETER = "StrikePrice";
        public const string RISKFREE_INTERESTRATE_PARAMETER = "RiskFreeInterestRate";
        public const string MATURITY_YEARS_PARAMETER = "MaturityYears";
        public const string OPTION_PRICE_PARAMETER = "OptionPrice";
        public const string FAIR_VALUE_PARAMETER = "FairValue";
        public const string CALCULATION_DATE_PARAMETER = "CalculationDate";
        public const string MATURITY_DATE_PARAMETER = "MaturityDate";
        public const string SUBSCRIPTION_RATIO_PARAMETER = "SubscriptionRatio";
        public const string RISKFREEINTERESTFOREIGNCOUNTRY = "riskFreeInterestForeignCountry";
        #endregion


        #region Constructors
        public InvalidCalculationInputException() : base() {}
        public InvalidCalculationInputException(string parameterName, object parameterValue) {
            // A null parameterName makes Dictionary.Add throw ArgumentNullException, and that
            // exception replaces this one.
            invalidParameters.Add(parameterName, parameterValue);
        }
        public InvalidCalculationInputException(string parameterName, object parameterValue, string invalidityMessage) {
            this.invalidityMessage = invalidityMessage;
            invalidParameters.Add(parameterName, parameterValue);
        }
        public InvalidCalculationInputException(Dictionary<string, object> invalidParameters) {
            // The caller's dictionary is stored by reference. Later changes by the caller show up
            // in InvalidParameters.
            this.invalidParameters = invalidParameters;
        }
        public InvalidCalculationInputException(Dictionary<string, object> invalidParameters, string invalidityMessage) {
            this.invalidityMessage = invalidityMessage;
            this.invalidParameters = invalidParameters;
        }
        #endregion
        #region properties
        /// <summary>
        /// Gets parameters (including their values) for which the exception has occured.
        /// </summary>
        public Dictionary<string, object> InvalidParameters {
            // This exposes the live dictionary, so handlers can add to or remove from it.
            get { return this.invalidParameters; }
        }
        /// <summary>
        /// Gets message (3rd constructor parameter) and message of underlying Exception object.
        /// </summary>
        public override string Message {
            // The text is rebuilt on every read, so later changes to InvalidityMessage are
            // reflected. When no message was given, an empty line appears in its place.
            get {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Message for invalid parrameters:");
                sb.AppendLine(this.invalidityMessage);
                sb.AppendLine();
                sb.AppendLine("Base-message:");
                // No base constructor receives a message, so this is always the default text of
                // Exception.
                sb.AppendLine(base.Message);

                return sb.ToString();
            }
        }
        /// <summary>
        /// Gets / Sets message describing the reason of exception.
        /// </summary>
        internal string InvalidityMessage {
            get { return this.invalidityMessage; }
            set { this.invalidityMessage = value; }
        }
        #endregion
    }
}
