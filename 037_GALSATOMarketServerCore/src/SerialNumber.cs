namespace GALSATO.MarketServer.Core
{
    /// <summary>
    /// The local serial-number check (MarketServerAPI.CheckSerial). The scheme that ties a serial
    /// to a user is not part of this code, and no key is made for it: every serial is refused.
    /// </summary>
    public class SerialNumber
    {
        public static bool IsValid(string strUser, string strSerial)
        {
            return false;
        }
    }
}
