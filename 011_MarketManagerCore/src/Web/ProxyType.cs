/*
 * Options for proxy configuration: none, system, custom or script.
 */
namespace MarketManager.Core.Web
{
    public enum ProxyType
    {
        None,
        System,
        Custom,
        Script,
    }
}
