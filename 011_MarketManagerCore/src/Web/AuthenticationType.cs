/*
 * Options for authentication: none, system, custom or NTLM.
 */
namespace MarketManager.Core.Web
{
    public enum AuthenticationType
    {
        None,
        System,
        Custom,
        Ntlm,
    }
}
