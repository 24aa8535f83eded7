using ProtoBuf;

namespace Raldator.DataCore.RequestData.ProtoBuf.V2
{
    /// <summary>
    /// Header of a request to a data service: the user, the auth token and the service asked.
    /// </summary>
    [ProtoContract]
    public class RequestHeaderMessage
    {
        [ProtoMember(1)]
        public string user { get; set; }

        [ProtoMember(2)]
        public string password { get; set; }

        [ProtoMember(3)]
        public string authToken { get; set; }

        [ProtoMember(4)]
        public SourceTargetType sourceTarget { get; set; }
    }
}
