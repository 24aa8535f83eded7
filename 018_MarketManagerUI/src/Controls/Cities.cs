/*
 * Lists eleven cities as enum members, numbered 0 to 10 in declaration order.
 */
namespace MarketManager.Ui.Controls
{
    public enum Cities
    {
        New_York,
        London,
        Paris,
        Bruessels,
        Amsterdam,
        Geneva,
        Zuerich,
        Frankfurt,
        Milan,
        Singapore,
        Tokyo
    }
}
