using GALSATO.MarketServer.Core;

namespace MarketManager.Data.GenericServers.Messages
{
    /// <summary>
    /// Field ids of a datagram that MarketTalkRequestMessage sends to a generic server through the
    /// market server (the MarketTalk field ids of MTProtocol).
    /// </summary>
    internal static class DatagramField
    {
        public const int MessageType = MTProtocol.VMT_FID_MESSAGE_TYPE;
        public const int MessageId = MTProtocol.VMT_FID_REQUEST_ID;
        public const int UserData = MTProtocol.VMT_FID_USERDATA;
        public const int MarketTalkData = MTProtocol.VMT_FID_QUERY;
        public const int GenericServerMessage = MTProtocol.VMT_FID_SERVICE_NAME;
        public const int TimeStamp = MTProtocol.VMT_FID_SOURCE_TIMESTAMP;
        public const int AddressingVariant = 74;
        public const int AddressingMode = 75;
    }

    /// <summary>
    /// Message types of a datagram sent to a generic server.
    /// </summary>
    internal static class DatagramMessageType
    {
        public const int TrueClientDataBroadcast = MTProtocol.VMT_MSG_BROADCAST;
    }
}
