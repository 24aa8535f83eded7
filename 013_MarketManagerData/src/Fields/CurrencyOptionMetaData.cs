using System;
using MarketManager.Core;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Metadata for dynamic currency option fields. An id has the form "prefix mode p1 … p6" with
    /// space-separated parts, where the six parameters are the from and to deposit rates, bid and
    /// ask volatility, spot price and premium factor.
    /// </summary>
    public class CurrencyOptionMetaData : FieldMetaData
    {
        /// <summary>
        /// dynamic Field ID creation prefix
        /// </summary>
        private const string dynamicFieldIdPrefix = "101998";

        /// <summary>
        /// amount of parameters in id 
        /// </summary>
        private const int paramaterCount = 6;

        #region local variables

        /// <summary>
        /// deposit rate from foreign currency for parameter set
        /// </summary>
        private string depositFromCurrency;

        /// <summary>
        /// deposit rate of quote currency for parameter set
        /// </summary>
        private string depositToCurrency;

        /// <summary>
        /// ask volatility for parameter set
        /// </summary>
        private string volaAsk;

        /// <summary>
        /// bid volatility for parameter set
        /// </summary>
        private string volaBid;

        /// <summary>
        /// spot price for parameter set
        /// </summary>
        private string spotPrice;

        /// <summary>
        /// premium multiplication factor 0 = default 1 = EUR/ 2 = USD
        /// </summary>
        private string premium;

        /// <summary>
        /// mode of the FieldMetaData
        /// </summary>
        private CurrencyOptionMode mode;
        #endregion //local variables

        /// <summary>
        /// prefix for translation keys
        /// </summary>
        private const string translationPrefix = "CurrencyOptionMetaData.";

        /// <summary>
        /// Constructor for Currency Option FieldMetaData.
        /// </summary>	
        public CurrencyOptionMetaData(string fieldId, FieldDataType fieldDataType)
            : base(fieldId, "CurrencyOption", GetTitle(fieldId), "", "", fieldDataType)
        {
            InitCurrencyOptionMetaData(fieldId);
        }

        /// <summary>
        /// Constructor for Currency Option FieldMetaData with double data type.
        /// </summary>
        public CurrencyOptionMetaData(string fieldId)
            : base(fieldId, "CurrencyOption", GetTitle(fieldId), "", "", FieldDataType.Double)
        {
            InitCurrencyOptionMetaData(fieldId);
        }


        /// <summary>
        /// Initializes the MetaData Variables.
        /// </summary>
        /// <param name="fieldId">the Id of this MetaData.</param>
        private void InitCurrencyOptionMetaData(string fieldId)
        {
            // Any id with the prefix is accepted here, but the members are filled only when it has
            // exactly eight parts and its first part equals the prefix; otherwise they stay null
            // and GetParameterSet returns an empty string.
            if (IsDynamicFieldId(fieldId))
            {
                string[] arResult = fieldId.Split(' ');

                // Parameters are taken by position, so a parameter that itself contains a space
                // shifts every later one and the id is skipped.
                if (arResult.Length == CurrencyOptionMetaData.paramaterCount + 2)
                {
                    if (arResult[0] == CurrencyOptionMetaData.dynamicFieldIdPrefix)
                    {
                        // Throws on a non-numeric mode part; a number outside the enum is cast
                        // without a check.
                        this.mode = (CurrencyOptionMode)Int32.Parse(arResult[1]);

                        // deposit rate from foreign currency
                        this.depositFromCurrency = arResult[2];
                        // deposit rate to currency
                        this.depositToCurrency = arResult[3];

                        // volatility bid
                        this.volaBid = arResult[4];
                        // volatility ask
                        this.volaAsk = arResult[5];

                        // spot price
                        this.spotPrice = arResult[6];

                        // premium calculation factor
                        this.premium = arResult[7];
                    }
                }
            }
        }

        /// <summary>
        /// Constructor for Currency Option FieldMetaData.
        /// </summary>
        /// <param name="mode">selects the way to get the fair value.</param>
        /// <param name="depositFromCurrency">selects the rate for rights of the currency on the shortfall</param>
        /// <param name="depositToCurrency">selects the rate for rights of the currency on the surplus</param>
        /// <param name="volaBid">selects the bid implied Volatility </param>
        /// <param name="volaAsk">selects the ask implied Volatility </param>
        /// <param name="spotPrice">selects the spot price </param>
        /// <param name="premium">selects the calculation factor for additional value </param>
        /// <param name="fieldDataType">selects the field data type</param>
        public CurrencyOptionMetaData(int mode, string depositFromCurrency, string depositToCurrency, string volaBid, string volaAsk, string spotPrice, string premium,
            FieldDataType fieldDataType)

            : base(CurrencyOptionMetaData.GetId(mode, depositFromCurrency, depositToCurrency, volaBid, volaAsk, spotPrice, premium),
                "CurrencyOption",
                CurrencyOptionMetaData.GetTitle(mode,depositFromCurrency, depositToCurrency, volaBid, volaAsk, spotPrice, premium),
                "", "", fieldDataType)
        {
            this.mode = (CurrencyOptionMode)mode;
            this.depositFromCurrency = depositFromCurrency;
            this.depositToCurrency = depositToCurrency;
            this.volaBid = volaBid;
            this.volaAsk = volaAsk;
            this.spotPrice = spotPrice;
            this.premium = premium;
         
        }

        public override bool IsDynamic
        {
            get { return true; }
        }

        public override string IdPrefix
        {
            get { return CurrencyOptionMetaData.dynamicFieldIdPrefix; }
        }

        /// <summary>
        /// property deposit rate from Foreign currency
        /// </summary>
        public string DepositFromCurrency
        {
            get { return this.depositFromCurrency; }            
        }

        /// <summary>
        /// property deposit rate of quote currency
        /// </summary>
        public string DepositToCurrency
        {
            get { return this.depositToCurrency ; }
        } 
        
        /// <summary>
        /// property bid implied volatility
        /// </summary>
        public string VolaBid
        {
            get { return this.volaBid ; }
        }

        /// <summary>
        /// property ask implied volatility
        /// </summary>
        public string VolaAsk
        {
            get { return this.volaAsk; }
        }

        /// <summary>
        /// property spot price of instrument
        /// </summary>
        public string SpotPrice
        {
            get { return this.spotPrice; }
        }
        
        /// <summary>
        /// property premium calculation factor 
        /// </summary>
        public string Premium
        {
            get { return this.premium; }
        }

        public CurrencyOptionMode Mode
        {
            get { return this.mode; }
        }

        public static string GetId(int mode, string parameters)
        {
            // The parameters string is appended as one piece, so it must already be the
            // space-joined six-part set that GetParameterSet produces.
            return string.Join(" ", new string[] { dynamicFieldIdPrefix, mode.ToString(), parameters });
        }

        public static string GetId(CurrencyOptionMode mode, string parameters)
        {
            return string.Join(" ", new string[] { dynamicFieldIdPrefix, ((int)mode).ToString(), parameters });
        }

        public static string GetId(int mode, string depositFromCurrency, string depositToCurrency, string volaBid, string volaAsk, string spotPrice, string premium)
        {
            return string.Join(" ", new string[] { dynamicFieldIdPrefix, mode.ToString(), depositFromCurrency, depositToCurrency, volaBid, volaAsk, spotPrice, premium });
        }

        public static string GetParameterSet(string depositFromCurrency, string depositToCurrency, string volaBid, string volaAsk, string spotPrice, string premium)
        {
            return string.Join(" ", new string[] { depositFromCurrency, depositToCurrency, volaBid, volaAsk, spotPrice, premium });
        }

        public static string GetParameterSet(string fieldId)
        {
            if (IsDynamicFieldId(fieldId))
            {
                string[] parameters = CurrencyOptionMetaData.getAllParameters(fieldId);
                string parameterString = "";
                // Parts 0 and 1 are the prefix and the mode; the rest is joined back with single
                // spaces. Example: "101998 5 a b c d e f" gives "a b c d e f".
                for ( int index = 2; index < parameters.Length; index++)
                {                    
                    parameterString += parameters[index];
                    if (index < parameters.Length - 1) parameterString += " ";
                }
                return parameterString;
            }
            else return "";
        }

        #region Id Generation
        public string GetParameterSet()
        {
            // A null depositFromCurrency marks metadata not parsed from a full id, which is what
            // makes the parameter set empty.
            if (this.depositFromCurrency == null)
            { return ""; }
            else
            { return string.Join(" ", new string[] { depositFromCurrency, depositToCurrency, volaBid, volaAsk, spotPrice, premium }); }
        }

        /// <summary>
        /// Returns an array of strings containing all single field ID Parameter of a CurrencyOptionField
        /// </summary>
        /// <param name="fieldId">The fieldId to be evaluated</param>
        /// <returns>array of strings containing fieldId Parameters</returns>
        /// <exception cref="InvalidOperationException">Thrown when field ID for CurrencyOption Field does not contain correct Parameter set.</exception>
        public static string[] getAllParameters(string fieldId)
        {
            string[] arResult = fieldId.Split(' ');

            // At least eight parts are required, more are tolerated; prefix matching is exact
            // here, unlike the StartsWith check in IsDynamicFieldId.
            if (arResult.Length >= CurrencyOptionMetaData.paramaterCount + 2 && arResult[0] == CurrencyOptionMetaData.dynamicFieldIdPrefix)
            {
                return arResult;
            }
            else
            {
                throw new InvalidOperationException("false Parameters in CurrencyOptionMetaData");
            }
        }
        #endregion

        private static string GetTitle(int mode, string depositFromCurrency, string depositToCurrency, string volaBid, string volaAsk, string spotPrice, string premium)
        {
            // Uses ';' as separator and the mode name instead of its number, so this title cannot
            // be parsed back as an id.
            return dynamicFieldIdPrefix + ";" + ((CurrencyOptionMode)mode).ToString() + ";" + depositFromCurrency + ";" + depositToCurrency + ";" + volaBid + ";" + volaAsk + ";" + spotPrice + ";" + premium;
        }

        public static string GetTitle(CurrencyOptionMode mode)
        {
            // Passes a bare mode number as the id; getCurrencyOptionMode then parses it as a fixed
            // id.
            return GetTitle(((int)mode).ToString());
        }

        public static string GetTitle(string fieldId)
        {
            switch (CurrencyOptionMetaData.getCurrencyOptionMode(fieldId))
            {
                case CurrencyOptionMode.PipsBidBase:
                    return AppUtils.Translations["DATA.CurrencyOptionMetaData_Bid Pips"];

                case CurrencyOptionMode.PipsAskBase:
                    return AppUtils.Translations["DATA.CurrencyOptionMetaData_Ask Pips"];

                case CurrencyOptionMode.PipsBidForeign:
                    return AppUtils.Translations["DATA.CurrencyOptionMetaData_Bid Pips"];

                case CurrencyOptionMode.PipsAskForeign:
                    return AppUtils.Translations["DATA.CurrencyOptionMetaData_Ask Pips"];

                case CurrencyOptionMode.Strike:
                    return AppUtils.Translations["DATA.CurrencyOptionMetaData_Strike"];

                case CurrencyOptionMode.PercentBidBase:
                case CurrencyOptionMode.PercentBidForeign:
                    return AppUtils.Translations["DATA.CurrencyOptionMetaData_Bid_prozent"];

                case CurrencyOptionMode.PercentAskBase:
                case CurrencyOptionMode.PercentAskForeign:
                    return AppUtils.Translations["DATA.CurrencyOptionMetaData_Ask_prozent"];

                case CurrencyOptionMode.PremiumBidBaseBase:
                case CurrencyOptionMode.PremiumBidBaseForeign:
                case CurrencyOptionMode.PremiumBidForeignBase:
                case CurrencyOptionMode.PremiumBidForeignForeign:
                    return AppUtils.Translations["DATA.CurrencyOptionMetaData_Bid Prem"];

                case CurrencyOptionMode.PremiumAskBaseBase:
                case CurrencyOptionMode.PremiumAskBaseForeign:
                case CurrencyOptionMode.PremiumAskForeignBase:
                case CurrencyOptionMode.PremiumAskForeignForeign:
                    return AppUtils.Translations["DATA.CurrencyOptionMetaData_Ask Prem"];
            }

            // Modes without a translation, such as the input and message modes, use the raw id as
            // their title.
            return fieldId;
        }

        public static bool IsDynamicFieldId(string fieldId)
        {
            // A prefix match without the following space also matches ids that only begin with the
            // same digits.
            return fieldId.StartsWith(CurrencyOptionMetaData.dynamicFieldIdPrefix);
        }

        public static bool IsFixedFieldId(string fieldId)
        {
            if (fieldId.Equals(CurrencyOptionConstants.CalculationDateFieldId) ||
                fieldId.Equals(CurrencyOptionConstants.ValutaFieldId) ||
                fieldId.Equals(CurrencyOptionConstants.DaysFieldId) ||
                fieldId.Equals(CurrencyOptionConstants.MaturityDateFieldId))
            { return true; }
            return false;
        }

        internal static CurrencyOptionMode CurrencyOptionFieldMode(string fieldId)
        {
            foreach (int mode in Enum.GetValues(typeof(CurrencyOptionMode)))
            {
                // The trailing space stops one mode from matching another with a longer number,
                // e.g. mode 1 against "… 11 …".
                if (fieldId.StartsWith(CurrencyOptionMetaData.dynamicFieldIdPrefix + " " + mode.ToString() + " ")) { return (CurrencyOptionMode)mode; }
            }
            return CurrencyOptionMode.Default;
        }

        public static CurrencyOptionMode getCurrencyOptionMode(string fieldId)
        {
            if (IsDynamicFieldId(fieldId))
            {                            
                return (CurrencyOptionMode)Int32.Parse(getAllParameters(fieldId)[1]);
            }
            else
            { 
                // A non-dynamic id must be a plain mode number, otherwise Int32.Parse throws.
                return (CurrencyOptionMode)Int32.Parse(fieldId);
            }
        }

        #region GetFieldMetaData methods

        /// <summary>
        /// Returns the FieldMetaData of a Currency Option, or creates it if it does not yet exist.
        /// </summary>
        /// <param name="metaData">the FieldMetaDataDict in which to look for the FieldMetaData.</param>
        /// <param name="mode">selects the way to get the fair value.</param>
        /// <param name="depositFromCurrency">selects the rate for rights of the currency on the shortfall</param>
        /// <param name="depositToCurrency">selects the rate for rights of the currency on the surplus</param>
        /// <param name="volaBid">selects the bid implied Volatility </param>
        /// <param name="volaAsk">selects the ask implied Volatility </param>
        /// <param name="spotPrice">selects the spot price </param>
        /// <param name="premium">selects the calculation factor for additional value </param>
        /// <returns>the FieldMetaData.</returns>
        public static CurrencyOptionMetaData GetFieldMetaData(FieldMetaDataDict metaData, int mode, string depositFromCurrency, string depositToCurrency, string volaBid, string volaAsk, string spotPrice, string premium)
        {
            return GetFieldMetaData(metaData, CurrencyOptionMetaData.GetId(mode, depositFromCurrency, depositToCurrency, volaBid, volaAsk, spotPrice, premium));
        }

        /// <summary>
        /// Returns the FieldMetaData of a Currency Option, or creates it if it does not yet exist.
        /// </summary>
        /// <param name="metaData">the FieldMetaDataDict in which to look for the FieldMetaData.</param>
        /// <param name="fieldId">the ID of the FieldMetaDataDict to retrieve.</param>
        /// <returns>returns the CurrencyOptionMetaData identified by CurrencyOptionMetaData.</returns>
        public static CurrencyOptionMetaData GetFieldMetaData(FieldMetaDataDict metaData, string fieldId)
        {
            FieldMetaData result;
            // Lookup first, so each id gets a single shared metadata instance in the dictionary.
            if (metaData.TryGetValue(fieldId, out result, false))
            {
                return (CurrencyOptionMetaData)result;
            }
            else
            {
                FieldDataType fieldDataType;
                // Only the message mode is stored as a string; every other mode becomes a double
                // field.
                if (CurrencyOptionMetaData.getCurrencyOptionMode(fieldId).Equals(CurrencyOptionMode.Message))
                {
                    fieldDataType = FieldDataType.String;
                }
                else
                {
                    fieldDataType = FieldDataType.Double;
                }
                CurrencyOptionMetaData curOptMMDInstance = new CurrencyOptionMetaData(fieldId, fieldDataType);
                metaData.Add(curOptMMDInstance);
                return curOptMMDInstance;
            }
        }
        #endregion
    }
}
