using System;
using System.Collections.Generic;
using MarketManager.Data.Fields;
using Raldator.Analytics.Options;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Holds the data fields for one Currency Option instrument with defined parameter set.
    /// </summary>
    internal class CurrencyOptionParameterInstrument
    {
        #region private Members

        /// <summary>
        /// Indicator that we received the recap and stored the original values.
        /// </summary>		
        private bool isRecapReceived = false;

        /// <summary>
        /// Instrument for which the parameter calculation fields will be calculated.
        /// </summary>
        private string instrument;

        /// <summary>
        /// indicator if strike is defined in foreign currency and depends on underlying price
        /// </summary>
        private bool defStrike = false;

        /// <summary>
        /// increment factor for default strike
        /// </summary>
        private double increment;

        /// <summary>
        /// dynamic field for option pips calculation in bid base currency
        /// </summary>
        private Field currencyOptionPipsBidBase;

        /// <summary>
        /// dynamic field for option pips calculation in ask base currency
        /// </summary>
        private Field currencyOptionPipsAskBase;

        /// <summary>
        /// dynamic for option percent calculation of strike price in bid base currency
        /// </summary>
        private Field currencyOptionPercentBidBase;

        /// <summary>
        /// dynamic field for Currency Option price in ask base currency in percentage relation to strike instrument
        /// </summary>
        private Field currencyOptionPercentAskBase;

        /// <summary>
        /// dynamic field for option price calculation based on bid volatility in base currency
        /// </summary>
        private Field currencyOptionPremiumBidBaseBase;

        /// <summary>
        /// dynamic field for option price calculation based on ask volatility in base currency price
        /// </summary>
        private Field currencyOptionPremiumAskBaseBase;

        /// <summary>
        /// gets the foreign currency for calculating the bid volatility option premium in the base currency
        /// </summary>
        private Field currencyOptionPremiumBidBaseForeign;

        /// <summary>
        /// gets the foreign currency for calculating the ask volatility option premium in the base currency
        /// </summary>
        private Field currencyOptionPremiumAskBaseForeign;

        /// <summary>
        /// dynamic field for option pips calculation in bid foreign currency
        /// </summary>
        private Field currencyOptionPipsBidForeign;

        /// <summary>
        /// dynamic field for option pips calculation in ask foreign currency
        /// </summary>
        private Field currencyOptionPipsAskForeign;

        /// <summary>
        /// dynamic field for option percent calculation of strike pride in foreign currency based on bid volatility
        /// </summary>
        private Field currencyOptionPercentBidForeign;

        /// <summary>
        /// dynamic field for option percent calculation of strike pride in foreign currency based on ask volatility
        /// </summary>
        private Field currencyOptionPercentAskForeign;

        /// <summary>
        /// dynamic Field for option price calculation in foreign currency within base currency
        /// </summary>
        private Field currencyOptionPremiumBidForeignBase;

        /// <summary>
        /// dynamic Field for option price calculation in foreign currency within base currency
        /// </summary>
        private Field currencyOptionPremiumAskForeignBase;

        /// <summary>
        /// dynamic Field for option price calculation in foreign currency within foreign currency
        /// </summary>
        private Field currencyOptionPremiumBidForeignForeign;

        /// <summary>
        /// dynamic Field for option price calculation in foreign currency within foreign currency
        /// </summary>
        private Field currencyOptionPremiumAskForeignForeign;

        /// <summary>
        /// local field for ask volatility 
        /// </summary>
        private Field volaAskField;

        /// <summary>
        /// local field for bid volatility
        /// </summary>
        private Field volaBidField;

        /// <summary>
        /// local field for deposit rate in foreign currency
        /// </summary>
        private Field depositFromCurrencyField;

        /// <summary>
        /// local filed for deposit rate of base currency 
        /// </summary>
        private Field depositToCurrencyField;

        /// <summary>
        /// field for spot price 
        /// </summary>
        private Field spotPriceField;

        /// <summary>
        /// field for strike price
        /// </summary>
        private Field strikeField;

        /// <summary>
        /// field for information
        /// </summary>
        private Field messageField;

        /// <summary>
        /// list of the calculation fields for this parameter set
        /// </summary>
        private FieldList fields;

        /// <summary>
        /// original value for premium premium:multiplication factor  0 = default 1 = EUR/ 2 = USD
        /// </summary> 
        private double premium;

        /// <summary>
        /// type of currency option instrument (call or put)
        /// </summary>
        private OptionType optionType;

        /// <summary>
        /// field provider that instantiates this class
        /// </summary>
        private CurrencyOptionFieldProvider provider;

        /// <summary>
        /// Space-joined parameter set taken from the metadata; it forms the tail of every dynamic
        /// field id of this instance, so all fields here share one parameter set.
        /// </summary>
        private string parameters;
        #endregion // private Member

        #region Constructors
        /// <summary>
        /// Initialisation of one calculation field set defined by a specific parameter set.
        /// </summary>
        /// <param name="instrument">instrument for which the calculation is been made.</param>
        /// <param name="provider">current CurrencyOptionFieldProvider that instantiates this class.</param>
        /// <param name="metaData">meta data holding the parameter set.</param>
        public CurrencyOptionParameterInstrument(string instrument, CurrencyOptionFieldProvider provider, CurrencyOptionMetaData metaData)
        {
            // The instrument is stored first because the option type and the strike definition
            // below are both derived from it.
            this.instrument = instrument;
            this.provider = provider;
            fields = new FieldList();

            // needed for option type
            this.optionType = CurrencyOptionUtils.GetOptionType(this.instrument);
            string tmpMdtInstr, tmpDefStrike, tmpIncrement;

            // The strike settings are read only when StrikeDefAndFix returns true; otherwise
            // defStrike stays false and increment stays 0.
            if (CurrencyOptionUtils.StrikeDefAndFix(this.instrument, out tmpMdtInstr, out tmpDefStrike, out tmpIncrement))
            {
                // default strike
                if (tmpDefStrike.Length > 0)
                {
                    // Any non-empty default-strike token switches to a strike that follows the
                    // underlying; its content is not read.
                    this.defStrike = true;
                }

                if (tmpIncrement.Length > 0)
                {
                    // Throws FormatException on a non-numeric increment; the parsed value is
                    // scaled by FactorStrike before it is stored.
                    this.increment = double.Parse(tmpIncrement) * CurrencyOptionConstants.FactorStrike;
                }
            }

            // An empty parameter set means the metadata was not built from a dynamic id; then no
            // fields are created and every Field member stays null.
            this.parameters = metaData.GetParameterSet();

            // Every method that reads the Field members assumes this branch ran; on an empty
            // parameter set they would throw NullReferenceException.
            if (this.parameters.Length > 0)
            {
                // Premium
                this.premium = int.Parse(metaData.Premium);

                // initialize calculation fields
                this.InitCalculationFields();

                // fix strike
                if (!defStrike)
                {
                    // With a fixed strike the scaled increment itself is the strike; it is set
                    // once here and SetStrikeValue leaves it alone.
                    strikeField.DoubleValue = increment;
                }
            }
        }
        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Set by the caller once the initial recap is in; nothing in this class reads it.
        /// </summary>
        public bool IsRecapReceived
        {
            get { return this.isRecapReceived; }
            set { this.isRecapReceived = value; }
        }


        /// <summary>
        /// provides the instrument which is used for calculations
        /// </summary>
        public string Instrument
        {
            get { return this.instrument; }
        }

        /// <summary>
        /// property for spot price field
        /// </summary>
        public Field SpotPriceField
        {
            get { return this.spotPriceField; }
        }

        /// <summary>
        /// property for strike price field
        /// </summary>
        public Field StrikeField
        {
            get { return this.strikeField; }
        }

        /// <summary>
        /// Gets the bid implied Volatility of this instrument.
        /// </summary>
        public Field VolaBidField
        {
            get { return this.volaBidField; }
        }

        /// <summary>
        /// Gets the ask implied Volatility of this instrument.
        /// </summary>
        public Field VolaAskField
        {
            get { return this.volaAskField; }
        }

        /// <summary>
        /// Gets the bid interest-bearing rights of the currency on the shortfall
        /// </summary>
        public Field DepositRateFromCurField
        {
            get { return this.depositFromCurrencyField; }
        }

        /// <summary>
        /// Gets the ask interest-bearing rights of the currency on the shortfall
        /// </summary>
        public Field DepositRateToCurField
        {
            get { return this.depositToCurrencyField; }
        }

        /// <summary>
        /// indicates if the strike is default or fix. 
        /// </summary>
        public bool DefaultStrike
        {
            get { return this.defStrike; }
        }

        /// <summary>
        /// gets the default increment
        /// </summary>
        public double Increment
        {
            get { return this.increment; }
        }

        /// <summary>
        /// stores all calculation fields for the current parameter set
        /// </summary>
        public FieldList Fields
        {
            get { return this.fields; }
        }

        /// <summary>
        /// returns the Field IDs of this FieldGroup.
        /// </summary>
        public List<string> FieldIds
        {
            // Builds a new list on each call, in the order the fields were added in
            // InitCalculationFields.
            get
            {
                List<string> result = new List<string>();
                foreach (Field field in this.fields)
                {
                    result.Add(field.MetaData.Id);
                }
                return result;
            }
        }
        #endregion // properties

        #region Initialization
        /// <summary>
        /// Initialize calculation fields for this parametersets
        /// </summary>
        private void InitCalculationFields()
        {
            // Each field is looked up by instrument and by an id made of the prefix, a mode number
            // and this parameter set, so two instances with the same parameter set on one
            // instrument share fields.
            FieldCache fieldCache = provider.FieldCache;

            // currencyOptionPercentAskBase
            this.currencyOptionPercentAskBase = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(14,this.parameters)];
            this.fields.Add(this.currencyOptionPercentAskBase);

            // currencyOptionPercentBidBase
            this.currencyOptionPercentBidBase = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(13, this.parameters)];
            this.fields.Add(this.currencyOptionPercentBidBase);

            // currencyOptionPipsAskBase
            this.currencyOptionPipsAskBase = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(12, this.parameters)];
            this.fields.Add(this.currencyOptionPipsAskBase);

            // currencyOptionPipsBidBase
            this.currencyOptionPipsBidBase = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(11, this.parameters)];
            this.fields.Add(this.currencyOptionPipsBidBase);

            // currencyOptionPremiumAskBaseBase
            this.currencyOptionPremiumAskBaseBase = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(16, this.parameters)];
            this.fields.Add(this.currencyOptionPremiumAskBaseBase);

            // currencyOptionPremiumBidBaseBase
            this.currencyOptionPremiumBidBaseBase = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(15, this.parameters)];
            this.fields.Add(this.currencyOptionPremiumBidBaseBase);

            // currencyOptionPremiumAskBaseForeign
            this.currencyOptionPremiumAskBaseForeign = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(18, this.parameters)];
            this.fields.Add(this.currencyOptionPremiumAskBaseForeign);

            // currencyOptionPremiumBidBaseForeign
            this.currencyOptionPremiumBidBaseForeign = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(17, this.parameters)];
            this.fields.Add(this.currencyOptionPremiumBidBaseForeign);

            // currencyOptionPercentAskForeign
            this.currencyOptionPercentAskForeign = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(22, this.parameters)];
            this.fields.Add(this.currencyOptionPercentAskForeign);

            // currencyOptionPercentBidForeign
            this.currencyOptionPercentBidForeign = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(21, this.parameters)];
            this.fields.Add(this.currencyOptionPercentBidForeign);

            // currencyOptionPipsAskForeign
            this.currencyOptionPipsAskForeign = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(20, this.parameters)];
            this.fields.Add(this.currencyOptionPipsAskForeign);

            // currencyOptionPipsBidForeign
            this.currencyOptionPipsBidForeign = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(19, this.parameters)];
            this.fields.Add(this.currencyOptionPipsBidForeign);

            // currencyOptionPremiumAskForeignBase
            this.currencyOptionPremiumAskForeignBase = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(24, this.parameters)];
            this.fields.Add(this.currencyOptionPremiumAskForeignBase);

            // currencyOptionPremiumBidForeignBase
            this.currencyOptionPremiumBidForeignBase = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(23, this.parameters)];
            this.fields.Add(this.currencyOptionPremiumBidForeignBase);

            // currencyOptionPremiumAskForeignForeign
            this.currencyOptionPremiumAskForeignForeign = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(26, this.parameters)];
            this.fields.Add(this.currencyOptionPremiumAskForeignForeign);

            // currencyOptionPremiumBidForeignForeign
            this.currencyOptionPremiumBidForeignForeign = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(25, this.parameters)];
            this.fields.Add(this.currencyOptionPremiumBidForeignForeign);

            // strikeField
            this.strikeField = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(7, this.parameters)];
            this.fields.Add(this.strikeField);

            // depositFromCurrencyField
            this.depositFromCurrencyField = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(1, this.parameters)];
            this.fields.Add(this.depositFromCurrencyField);

            // depositToCurrencyField
            this.depositToCurrencyField = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(2, this.parameters)];
            this.fields.Add(this.depositToCurrencyField);

            // volaBidField
            this.volaBidField = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(3, this.parameters)];
            this.fields.Add(this.volaBidField);

            // volaAskField
            this.volaAskField = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(4, this.parameters)];
            this.fields.Add(this.volaAskField);

            // spotPriceField
            this.spotPriceField = fieldCache[this.instrument, CurrencyOptionMetaData.GetId(5, this.parameters)];
            this.fields.Add(this.spotPriceField);

            // messageField
            string id = CurrencyOptionMetaData.GetId(27, this.parameters);
            // The message field alone is requested with explicit String metadata; the other
            // lookups rely on the cache to supply metadata for the id.
            this.messageField = fieldCache[this.instrument,
                   new CurrencyOptionMetaData(id, FieldDataType.String)];
            this.fields.Add(this.messageField);
        }
        #endregion // Initialisation

        #region Calculation of Fair Value
        /// <summary>
        /// set Standardvalue of Strike price
        /// </summary>
        /// <param name="defStrikeValue"></param>
        public void SetStrikeValue(double defStrikeValue)
        {
            // Only a default strike follows the reference value; a fixed strike keeps the value
            // set in the constructor. Example: reference 1.10 with increment 0.05 gives a strike
            // of 1.15.
            if (this.defStrike)
            {
                this.strikeField.DoubleValue = defStrikeValue + this.increment;
            }
        }

        /// <summary>
        /// Calculates the fair value (Volatility) for the given instrument.
        /// </summary>
        /// <param name="currencyOptionAnalytics">the option analysis framework to use. </param>  
        /// <param name="fairValueBid">calculated fair value bid</param>
        /// <param name="fairValueAsk">calculated fair value ask</param>
        /// <param name="message">Message field for invalid notice</param>
        private bool CalculateFairValue(CurrencyOptionAnalytics currencyOptionAnalytics, out double fairValueBid, out double fairValueAsk, out string message)
        {
            // Both outputs start as NaN, so callers get NaN for whatever was not computed when
            // this returns false.
            fairValueAsk = fairValueBid = double.NaN;
            message = "";

            // Only a NaN strike is checked here; missing rates, spot or volatility show up as
            // InvalidCalculationInputException from the analytics.
            if (!double.IsNaN(strikeField.DoubleValue))
            {               
                    // The to-currency rate is the domestic rate and the from-currency rate the
                    // foreign rate of the analytics object.
                    currencyOptionAnalytics.RiskFreeInterest = this.depositToCurrencyField.DoubleValue;
                    currencyOptionAnalytics.RiskFreeInterestForeignCountry = this.depositFromCurrencyField.DoubleValue;
                    currencyOptionAnalytics.UnderlyingPrice = this.spotPriceField.DoubleValue;
                    currencyOptionAnalytics.StrikePrice = this.strikeField.DoubleValue;
                    currencyOptionAnalytics.Volatility = this.volaBidField.DoubleValue;
                    currencyOptionAnalytics.OptionType = this.optionType;

                    try
                    {
                        // Bid is priced first with the bid volatility; the ask pass below reuses
                        // every other input and only swaps the volatility.
                        fairValueBid = currencyOptionAnalytics.FairValue;
                    }
                    catch (InvalidCalculationInputException)
                    {
                        message = "A required input value is missing: fairValueBid";
                        // Returns at once, so fairValueAsk stays NaN and only the bid failure is
                        // reported.
                        return false;
                    }

                    currencyOptionAnalytics.Volatility = this.volaAskField.DoubleValue;
                    try
                    {
                        fairValueAsk = currencyOptionAnalytics.FairValue;
                    }
                    catch (InvalidCalculationInputException)
                    {
                        message = "A required input value is missing: fairValueAsk";
                        return false;
                    }
                    return true;
            }
            else // A required input value is missing
            {
                // A NaN strike leaves message empty, so the message field is cleared rather than
                // showing a reason.
                return false;
            }
        }


        /// <summary>
        /// Calculates the options values and stores the results into fields.
        /// </summary>
        public void CalculateFieldValue(FieldList fieldList, List<FieldCache.FieldCacheChange> changes, CurrencyOptionAnalytics currencyOptionAnalytics)
        {
            double fairValueAsk, fairValueBid;
            string message;

            if (CalculateFairValue(currencyOptionAnalytics, out fairValueBid, out fairValueAsk, out message))
            {
                // operations (Division (/), multiplikation (*))
                double reciprocalOfSpotPriceTimesStrike = 0;   //  Umkehrung der Multiplikaion von Spot und Erfüllungspreis
                // Stays 0 when spot or strike is 0, which turns every result that uses it into 0
                // instead of infinity.
                if (this.spotPriceField.DoubleValue != 0 && this.strikeField.DoubleValue != 0)
                { reciprocalOfSpotPriceTimesStrike = 1 / (this.spotPriceField.DoubleValue * this.strikeField.DoubleValue); }

                // The pips and percent values are the fair value scaled by 100. Example: fair
                // value 0.0123 gives 1.23 pips.
                int factor = 100;

                // currencyOptionPipsBidBase
                UpdateDoubleField(fieldList, changes, this.currencyOptionPipsBidBase, fairValueBid * factor, Field.DataQuality.Realtime);
                // currencyOptionPipsAskBase
                UpdateDoubleField(fieldList, changes, this.currencyOptionPipsAskBase, fairValueAsk * factor, Field.DataQuality.Realtime);

                // currencyOptionPercentBidBase
                UpdateDoubleField(fieldList, changes, this.currencyOptionPercentBidBase, fairValueBid * factor * this.spotPriceField.DoubleValue * reciprocalOfSpotPriceTimesStrike, Field.DataQuality.Realtime);
                // currencyOptionPercentAskBase
                UpdateDoubleField(fieldList, changes, this.currencyOptionPercentAskBase, fairValueAsk * factor * this.spotPriceField.DoubleValue * reciprocalOfSpotPriceTimesStrike, Field.DataQuality.Realtime);

                // currencyOptionPremiumAskBaseBase
                UpdateDoubleField(fieldList, changes, this.currencyOptionPremiumAskBaseBase, fairValueAsk * this.premium * reciprocalOfSpotPriceTimesStrike * this.spotPriceField.DoubleValue, Field.DataQuality.Realtime);
                // currencyOptionPremiumBidBaseBase
                UpdateDoubleField(fieldList, changes, this.currencyOptionPremiumBidBaseBase, fairValueBid * this.premium * reciprocalOfSpotPriceTimesStrike * this.spotPriceField.DoubleValue, Field.DataQuality.Realtime);

                // currencyOptionPremiumAskBaseForeign
                UpdateDoubleField(fieldList, changes, this.currencyOptionPremiumAskBaseForeign, fairValueAsk * this.premium, Field.DataQuality.Realtime);
                // currencyOptionPremiumBidBaseForeign
                UpdateDoubleField(fieldList, changes, this.currencyOptionPremiumBidBaseForeign, fairValueBid * this.premium, Field.DataQuality.Realtime);

                // currencyOptionPipsBidForeign
                UpdateDoubleField(fieldList, changes, this.currencyOptionPipsBidForeign, fairValueBid * factor * reciprocalOfSpotPriceTimesStrike, Field.DataQuality.Realtime);
                // currencyOptionPipsAskForeign
                UpdateDoubleField(fieldList, changes, this.currencyOptionPipsAskForeign, fairValueAsk * factor * reciprocalOfSpotPriceTimesStrike, Field.DataQuality.Realtime);

                // currencyOptionPercentBidForeign
                UpdateDoubleField(fieldList, changes, this.currencyOptionPercentBidForeign, fairValueBid * factor * this.strikeField.DoubleValue * reciprocalOfSpotPriceTimesStrike, Field.DataQuality.Realtime);
                // currencyOptionPercentAskForeign
                UpdateDoubleField(fieldList, changes, this.currencyOptionPercentAskForeign, fairValueAsk * factor * this.strikeField.DoubleValue * reciprocalOfSpotPriceTimesStrike, Field.DataQuality.Realtime);

                // currencyOptionPremiumAskForeignBase
                UpdateDoubleField(fieldList, changes, this.currencyOptionPremiumAskForeignBase, fairValueAsk * this.premium * reciprocalOfSpotPriceTimesStrike, Field.DataQuality.Realtime);
                // currencyOptionPremiumBidForeignBase
                UpdateDoubleField(fieldList, changes, this.currencyOptionPremiumBidForeignBase, fairValueBid * this.premium * reciprocalOfSpotPriceTimesStrike, Field.DataQuality.Realtime);

                // currencyOptionPremiumAskForeignForeign
                UpdateDoubleField(fieldList, changes, this.currencyOptionPremiumAskForeignForeign, fairValueAsk * this.premium * reciprocalOfSpotPriceTimesStrike * this.strikeField.DoubleValue, Field.DataQuality.Realtime);
                // currencyOptionPremiumBidForeignForeign
                UpdateDoubleField(fieldList, changes, this.currencyOptionPremiumBidForeignForeign, fairValueBid * this.premium * reciprocalOfSpotPriceTimesStrike * this.strikeField.DoubleValue, Field.DataQuality.Realtime);
                //messageField
                this.UpdateMessageField(fieldList, changes, this.messageField, "", Field.DataQuality.Realtime);
            }
            else // not valid calculation
            {
                // Only the message field is written on failure; the value fields keep whatever
                // they held before.
                this.UpdateMessageField(fieldList, changes, this.messageField, message, Field.DataQuality.Realtime);
            }
        }


        #region Helper Methods for UpdateDoubleField

        /// <summary>
        /// Updates field with current value and sets subsequent variables
        /// </summary>
        /// <param name="fieldList">the FieldList to add the field, if not already contained.</param>
        /// <param name="changes"></param>
        /// <param name="field">field containing updated value.</param>
        /// <param name="value">input value for field.</param>
        /// <param name="dataQuality">current data quality of both option instrument and referenced fields.</param>
        internal void UpdateDoubleField(FieldList fieldList, List<FieldCache.FieldCacheChange> changes, Field field, double value, Field.DataQuality dataQuality)
        {
            // A null changes list means direct mode: the field is written in place and collected
            // in fieldList; otherwise only a change record is queued.
            if (changes == null)
            {
                // In direct mode a NaN value is dropped and the field keeps its old value, and a
                // field already in fieldList is not overwritten again.
                if (!double.IsNaN(value) && !fieldList.Contains(field))
                {
                    field.DoubleValue = value;

                    field.Quality = dataQuality;

                    fieldList.Add(field);
                }
            }
            else
            {
                // In queued mode the value goes in unfiltered, so NaN results are passed on as
                // well.
                changes.Add(new FieldCache.FieldCacheChange(field.Instrument, field.MetaData.Id, value,
                    dataQuality, Field.DataMode.Pull));
            }
        }

        /// <summary>
        /// Updates message field, if required input parameter is missing
        /// </summary>
        /// <param name="fieldList"></param>
        /// <param name="changes"></param>
        internal void UpdateMessageField(FieldList fieldList, List<FieldCache.FieldCacheChange> changes)
        {
            // Every NaN input is appended by its mode name, so a message can list several inputs;
            // with no NaN input the text ends at the colon.
            string missingPara = "A required input value is missing:";
            if (double.IsNaN(this.strikeField.DoubleValue))
            {
                missingPara += " " + CurrencyOptionMode.Strike.ToString();
            }

            if (double.IsNaN(this.depositFromCurrencyField.DoubleValue))
            {
                missingPara += " " + CurrencyOptionMode.DepositRateFromCur.ToString();
            }

            if (double.IsNaN(this.depositToCurrencyField.DoubleValue))
            {
                missingPara += " " + CurrencyOptionMode.DepositRateToCur.ToString();
            }

            if (double.IsNaN(this.volaBidField.DoubleValue))
            {
                missingPara += " " + CurrencyOptionMode.VolaBid.ToString();
            }

            if (double.IsNaN(this.volaAskField.DoubleValue))
            {
                missingPara += " " + CurrencyOptionMode.VolaAsk.ToString();
            }

            if (double.IsNaN(this.spotPriceField.DoubleValue))
            {
                missingPara += " " + CurrencyOptionMode.SpotPrice.ToString();
            }

            this.UpdateMessageField(fieldList, changes, this.messageField, missingPara, Field.DataQuality.Realtime);
        }

        /// <summary>
        /// Updates message field with the given message
        /// </summary>
        /// <param name="fieldList"></param>
        /// <param name="changes"></param>
        internal void UpdateMessageField(FieldList fieldList, List<FieldCache.FieldCacheChange> changes, Field field, string message, Field.DataQuality dataQuality)
        {
            // Unlike the double update, the message is always written here, even an empty string,
            // which is how a successful pass clears an earlier message.
            if (changes == null)
            {
                field.StringValue = message;
                field.Quality = dataQuality;

                // The field is added only once, so repeated updates in one pass leave a single
                // entry in fieldList.
                if (!fieldList.Contains(field))
                {
                    fieldList.Add(field);
                }
            }
            else
            {
                changes.Add(new FieldCache.FieldCacheChange(field.Instrument, field.MetaData.Id, message,
                    dataQuality, Field.DataMode.Pull));
            }
        }
        #endregion //Helper Methods for UpdateDoubleField

        #endregion // Calculation of fair value

    }
}
