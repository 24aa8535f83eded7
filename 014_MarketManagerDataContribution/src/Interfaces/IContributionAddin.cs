/*
 * Exposes an add-in's diagnostics switch and its contribution store.
 */
namespace MarketManager.Data.Contribution.Interfaces
{
    public interface IContributionAddin
    {
         bool ContributionDiagnosticsMode{get;set;}

         ContributionStore ContributionStore { get; }


    }
}
