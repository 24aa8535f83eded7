/*
 * Events for a provider becoming available or unavailable.
 */
namespace MarketManager.Data.Fields
{
    internal interface IAvailableProvider
    {
        event AvailableProviderEventHandler Available;

        event AvailableProviderEventHandler Unavailable;
    }
}
