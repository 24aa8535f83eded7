using MarketManager.Core;

namespace MarketManager.Data.GenericServers.Messages.Alerts
{
    /// <summary>
    /// MarketManager request to AlertServer
    /// </summary>
    public class RequestMessage : RequestMessageBase
    {
        /// <summary>
        /// Never assigned, so the user id header key is 0, sent as "0".
        /// </summary>
        private static uint FieldIdUser;

        /// <summary>
        /// Create RequestMessage with fields serviceName,Userid
        /// </summary>
        /// <param name="userId">UserId.</param>
        public RequestMessage(string userId)
            : base("VWDALERT", userId)
        {
            this.AddHeader(FieldIdUser, userId);
        }
    }
}
