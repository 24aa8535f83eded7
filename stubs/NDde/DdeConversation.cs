// Stand-in for NDde's conversation (not served): the members 013's DdeGateway reads.
namespace NDde.Server
{
    public sealed class DdeConversation
    {
        public DdeConversation(string service, string topic)
        {
            Service = service;
            Topic = topic;
        }

        public string Service { get; private set; }

        public string Topic { get; private set; }
    }
}
