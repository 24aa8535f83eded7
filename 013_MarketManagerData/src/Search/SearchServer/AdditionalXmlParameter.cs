using System.Linq;

namespace MarketManager.Data.Search.SearchServer
{
    /// <summary>
    /// <para>pair of key-value, used in the SearchRequestService method Process(string xml, bool escapeFieldEntries)
    /// as additional xml attribute-value-pairs for the rootnode of the searchparameter xml asked by this method. 
    /// Contains presettings for the search request.
    /// All numeric fields in the request are values with three decimal positions.</para>
    /// 
    /// <para>possible types of parameters:</para>
    /// <list type="">
    /// <item>channels</item>		
    /// <item>isin</item>	
    /// <item>wkn</item>	
    /// <item>issuer</item>	
    /// <item>interestrate.from</item>
    ///	<item>interestrate.to</item>
    ///	<item>maturity.from</item>
    ///	<item>maturity.to</item>
    ///	<item>callprice.from (BVB too)</item>
    ///	<item>callprice.to (BVB too)</item>
    ///	<item>strikesinitial.from (BVB too)</item>
    ///	<item>strikesinitial.to (BVB too)</item>
    ///	<item>strikecurrent.from (BVB too)</item>
    ///	<item>strikecurrent.to (BVB too)</item>
    ///	<item>nominals.from</item>
    ///	<item>nominals.to</item>
    ///	<item>subscriptionradio.from</item>
    ///	<item>subscriptionradio.to</item>
    ///	<item>capitalisation.from</item>
    ///	<item>capitalisation.to</item>
    ///	<item>coupon.from</item>
    ///	<item>coupon.to</item>
    ///	<item>guarantee.from</item>
    ///	<item>guarantee.to</item>
    ///	<item>lowerbarrier.from</item>
    ///	<item>lowerbarrier.to</item>
    ///	<item>minimumpayment.from</item>
    ///	<item>minimumpayment.to</item>
    ///	<item>nominalstartreturn.from</item>
    ///	<item>nominalstartreturn.to</item>
    ///	<item>reverseconvertible.from</item>
    ///	<item>reverseconvertible.to</item>
    ///	<item>tightness.from</item>
    ///	<item>tightness.to</item>
    ///	<item>upperbarrier.from</item>
    ///	<item>upperbarrier.to</item>
    /// </list>
    /// </summary>
    public class AdditionalXmlParameter
    {
        /// <summary>
        /// Both default to empty but are overwritten by the constructor, so either can still be
        /// null if null is passed in.
        /// </summary>
        string key = "";
        string value = "";

        public AdditionalXmlParameter(string key, string value)
        {
            this.key = key;
            this.value = value;
        }

        public string Key
        {
            get { return this.key; }
        }

        public string Value
        {
            get { return this.value; }
        }
    }
}
