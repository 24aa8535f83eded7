/*
 * Carries one MarketTalk message, set at construction and returned by GetMessage; nothing here
 * replaces it afterwards.
 */
namespace GALSATO.MarketServer.Core
{
    public class MessageParsedEventArgs
    {
        private MarketTalk m_Message = null;

        public MessageParsedEventArgs(MarketTalk msMsg)
        {
            m_Message = msMsg;
        }

        public MarketTalk GetMessage()
        {
            return m_Message;
        }
    }
}
