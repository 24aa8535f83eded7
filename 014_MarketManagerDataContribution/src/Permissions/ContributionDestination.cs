/*
 * Wraps one destination name in a COM-visible object behind IContributionDestination. The name,
 * null included, is fixed by the constructor and can only be read afterwards.
 */
using System.Runtime.InteropServices;

namespace MarketManager.Data.Contribution.Permissions
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class ContributionDestination : IContributionDestination
    {
        #region Private Member
        string m_destination = null;
        #endregion

        public ContributionDestination(string destination)
        {
            m_destination = destination;
        }

        #region IDestination Members

        public string Destination
        {
            get { return m_destination; }
        }

        #endregion
    }
}
