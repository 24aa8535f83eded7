using System;
using Galsato.DataAnalyticsXL.Data.Web.Interfaces;

namespace Galsato.DataAnalyticsXL.Data.Web.Parameters
{
    /// <summary>
    /// Parameter Set for yield curve
    /// </summary>
    public class YieldStructureParameterSet : ParameterSetBase, IYieldStructureParameter
    {
        /// <summary>
        /// Date of calculation
        /// </summary>
        private DateTime m_date;
        /// <summary>
        /// ISO for Country of Yield Structure
        /// </summary>
        private string m_countryIso;

        /// <summary>
        /// Default Ctor
        /// </summary>
        public YieldStructureParameterSet()
            : base()
        {
 
        }

        /// <summary>
        /// Date of calculation
        /// </summary>
        public DateTime Date
        {
            // Plain storage; no check on the date's kind or range.
            get { return m_date; }
            set { m_date = value; }
        }

        /// <summary>
        /// ISO for Country of Yield Structure
        /// </summary>
        public string CountryISO
        {
            // Stored as given; no casing or length rule on the code.
            get { return m_countryIso; }
            set { m_countryIso = value; }
        }
    }
}
