/*
 * Wraps a RequestMessageBase in a MarketTalk datagram ready to send. The constructor copies the
 * service name, unique request id, user data, Base64 query and user id into MarketTalk fields and
 * builds the request once. Request then returns that prebuilt object.
 */
using GALSATO.MarketServer.Core;

namespace MarketManager.Data.GenericServers.Messages
{
    /// <summary>
    /// MarketTalk message
    /// </summary>
    class MarketTalkRequestMessage
    {
        MarketTalk request;

        /// <summary>
        /// Instantiates a RequestMessage using a RequestMessageBase
        /// </summary>
        /// <param name="message">RequestMessageBase to be used to construct the message</param>
        public MarketTalkRequestMessage(RequestMessageBase message)
        {
            MarketTalkBuilder requestBuilder = new MarketTalkBuilder();

            requestBuilder.AddField(DatagramField.GenericServerMessage, message.ServiceName);
            requestBuilder.AddField(DatagramField.MessageType, DatagramMessageType.TrueClientDataBroadcast);
            requestBuilder.AddField(DatagramField.MessageId, message.UniqueRequestId);
            requestBuilder.AddField(DatagramField.UserData, message.UserData);
            // Reading Query serializes the header fields at this moment, so headers added to the
            // message afterwards are not part of this request.
            requestBuilder.AddField(DatagramField.MarketTalkData, message.Query);
            requestBuilder.AddField(DatagramField.TimeStamp, message.UserId);
            requestBuilder.AddField(DatagramField.AddressingVariant, 'S');
            requestBuilder.AddField(DatagramField.AddressingMode, 'U');

            this.request = new MarketTalk(requestBuilder);
        }

        /// <summary>
        /// MarketTalk object with request information
        /// </summary>
        public MarketTalk Request
        {
            get
            {
                return this.request;
            }
        }
    }

}
