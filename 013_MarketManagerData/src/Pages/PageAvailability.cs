/*
 * Page availability states; Unknown is the default.
 */
namespace MarketManager.Data.Pages
{
    internal enum PageAvailability
    {
        Unknown,

        Available,

        Unavailable,

        NoPermission,

        NameChange,
    }
}
