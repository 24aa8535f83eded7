// Stand-in for NDde's answer to a request (not served): the members 013's DdeGateway uses.
namespace NDde.Server
{
    public struct RequestResult
    {
        public static readonly RequestResult NotProcessed = new RequestResult();

        public RequestResult(byte[] data)
            : this()
        {
            Data = data;
        }

        public byte[] Data { get; private set; }
    }
}
