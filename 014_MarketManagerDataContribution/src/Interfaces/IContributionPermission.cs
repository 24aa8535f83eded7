/*
 * Permission checks for contributing. These cover a global enabled flag and yes-or-no checks for a
 * user, exchange, instrument or destination given by name. It also returns the arrays of
 * permissioned instruments, exchanges and destinations.
 */
using MarketManager.Data.Contribution.Permissions;

namespace MarketManager.Data.Contribution.Interfaces
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IContributionPermission
    {

        bool GetContributionEnabled() ;
        bool GetUserAllowed(string user) ;
        bool GetExchangeAllowed(string exchange);
        bool GetInstrumentAllowed(string instrument) ;
        bool GetDestinationAllowed(string destination) ;
        

        ContributionInstrument [] GetPermissionedInstruments();
        ContributionExchange[] GetPermissionedExchanges();
        ContributionDestination[] GetPermissionedDestinations();

    }
}
