/*
 * Requests the "BND_DetailedStaticData" block for a bond and flattens the typed response into
 * read-only properties. The ResponseBlock override copies values out of Result when a block is
 * assigned. Until then, properties return their initial values: empty strings, null, or NaN for
 * the three rate fields. Interest and the three rate fields are multiplied by 100, while the
 * redemption price is copied unscaled.
 */
using System;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;


namespace MarketManager.Data.Web.XmlInterface {
    public class BondDetailedStaticDataParameters :
    InstrumentRequestParameters<BND_DetailedStaticData>{

        private string isin = "";
        private string wkn = "";

        internal override BlockType ResponseBlock {
            get {
                return base.ResponseBlock;
            }
            set {
                // The base setter stores the new block before Result is read below.
                base.ResponseBlock = value;

                // With no Result, every field keeps its earlier value, whether that is the initial
                // default or the value from a previous block.
                if (this.Result != null) {
                    isin = this.Result.instrumentdata.isin;
                    wkn = this.Result.instrumentdata.wkn;
                    if (this.Result.redemptionPrice != null) {
                        // Bug#14746
                        // we're receiving redemption price scaled by EUR only - but the 
                        // instrument.quoteUnit field does not contain this data
                        redemptionPrice = (double)this.Result.redemptionPrice;
                    }
                    // The interest is multiplied by 100, so 0.045 becomes 4.5. A null interest
                    // leaves the earlier value in place.
                    if (this.Result.interest != null) {
                        interest = (double)this.Result.interest * 100d; // see FX-183
                    }
                    // These strings and dates are copied as they are, so a null in the response
                    // becomes null here, replacing the empty-string default.
                    interestType = this.Result.interestType;
                    issueDate = this.Result.issueDate;
                    maturity = this.Result.expirationDate;
                    interestDateDay = this.Result.couponDateDay;
                    interestDateMonth = this.Result.couponDateMonth;
                    couponFrequency = this.Result.couponFrequency;
                    interestCalculationMethod = this.Result.interestCalculationMethod;
                    // Only this string is turned from null or empty into "".
                    interestRunAnomaly = String.IsNullOrEmpty(this.Result.interestRunDeviation) ? "" : this.Result.interestRunDeviation;
                    firstCouponDate = this.Result.firstCouponDate;
                    couponDateDays = this.Result.couponDateDays;
                    // The reference instrument is updated only when both the reference and its
                    // quote data exist. Otherwise it keeps the earlier value.
                    if (this.Result.referenceInterest != null && this.Result.referenceInterest.quotedata != null) {
                        referenzInterestInstrument = this.Result.referenceInterest.quotedata.vwdcode;
                    }
                    // Missing rates become NaN, not null. With the NaN initial values, these three
                    // properties never return null, so callers must test with double.IsNaN.
                    minimumInterest = (this.Result.minimumInterest != null ? ((double)this.Result.minimumInterest*100d) : double.NaN);
                    maximumInterest = (this.Result.maximumInterest != null ? ((double)this.Result.maximumInterest*100d) : double.NaN);
                    interestRateIBOR = (this.Result.interestRateIBOR != null ? ((double)this.Result.interestRateIBOR * 100d) : double.NaN);
                }
            }
        }

        public string ISIN {
            get {
                return isin;
            }
        }

        public string WKN {
            get {
                return wkn;
            }
        }

        /// <summary>
        /// This stays null until a response carries a redemption price.
        /// </summary>
        private double? redemptionPrice = null;

        public double? RedemptionPrice {
            get {
                return redemptionPrice;
            }
        }

        private double? interest = null;

        public double? Interest {
            get {
                return interest;
            }
        }

        private string interestType = "";

        public string InterestType {
            get {
                return interestType;
            }
        }

        private DateTime? issueDate = null;

        public DateTime? IssueDate {
            get {
                return issueDate;
            }
        }

        private DateTime? maturity = null;

        public DateTime? Maturity {
            get {
                return maturity;
            }
        }

        private string interestDateDay = "";

        public string InterestDateDay {
            get {
                return interestDateDay;
            }
        }

        private string interestDateMonth = "";

        public string InterestDateMonth {
            get {
                return interestDateMonth;
            }
        }

        private string couponFrequency = "";

        public string CouponFrequency {
            get {
                return couponFrequency;
            }
        }

        private string interestCalculationMethod = "";

        public string InterestCalculationMethod {
            get {
                return interestCalculationMethod;
            }
        }

        private string interestRunAnomaly = "";

        public string InterestRunAnomaly {
            get {
                return interestRunAnomaly;
            }
        }

        private string couponDateDays = "";
        public string CouponDateDays {
            get {
                return couponDateDays;
            }
        }

        private string referenzInterestInstrument = "";

        public double? InterestRateIBOR {
            get {
                return this.interestRateIBOR;
            }
        }

        public double? MinimumInterest {
            get {
                return this.minimumInterest;
            }
        }

        public double? MaximumInterest {
            get {
                return this.maximumInterest;
            }
        }

        public string ReferenzInterestInstrument {
            get {
                return referenzInterestInstrument;
            }
        }

        /// <summary>
        /// These start as NaN to match the missing-value convention used in the setter.
        /// </summary>
        private double? interestRateIBOR = double.NaN;
        private double? minimumInterest = double.NaN;
        private double? maximumInterest = double.NaN;
        private DateTime? firstCouponDate = null;

        public DateTime? FirstCouponDate {
            get {
                return firstCouponDate;
            }
        }

        /// <summary>
        /// The flag is passed to the base unchanged, and no language is sent.
        /// </summary>
        public BondDetailedStaticDataParameters(string id, string instrument, bool instrumentIsGalsatoCode)
            : base(id, instrument, instrumentIsGalsatoCode, "BND_DetailedStaticData", null)
        {}
    }
}
