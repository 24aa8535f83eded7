/*
 * Message kinds stored as ushort.
 */
namespace MarketManager.Data.GenericServers.Messages
{
    public enum BinaryMessageType : ushort
    {
        GenericFieldValues = 0,
        Navigator = 1,
        Alerts = 2
    }
}
