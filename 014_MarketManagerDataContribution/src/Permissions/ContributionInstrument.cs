/*
 * Wraps one instrument name in a COM-visible object behind IContributionInstrument. The name, null
 * included, is fixed by the constructor and can only be read afterwards.
 */
using System.Runtime.InteropServices;

namespace MarketManager.Data.Contribution.Permissions
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class ContributionInstrument : IContributionInstrument
    {
        #region Private Member
        string m_instrument = null;
        #endregion

        public ContributionInstrument(string instrument)
        {
            m_instrument = instrument;
        }

        #region IInstrument Members

        public string Instrument
        {
            get { return m_instrument; }
        }

        #endregion
    }
}
