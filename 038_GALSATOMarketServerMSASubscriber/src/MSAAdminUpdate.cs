/*
 * Wraps a received MarketTalk message and, at construction, reads three values: header field 42 as
 * the request ID, the header query field, and the ADMINRESPONSE body field, which is read with an
 * empty-string default.
 */
using GALSATO.MarketServer.Core;

namespace GALSATO.MarketServer.MSASubscriber
{
	public class MSAAdminUpdate : MarketTalk
	{
    private string m_strRequestID;
    private string m_strRequest;
    private string m_strResponse;

    public MSAAdminUpdate(MarketTalk msUpdate)
        : base(msUpdate)
    {
        PreParseMessageFields();
    }

    /// <summary>
    /// The local fields are read first, and then the result of the base parsing is returned
    /// unchanged.
    /// </summary>
    public override bool PreParseMessageFields()
    {
        m_strRequestID = Header.GetField(42);
        m_strRequest = Header.GetField(MTProtocol.VMT_FID_QUERY);
        m_strResponse = Body.GetField("ADMINRESPONSE", "");

        return base.PreParseMessageFields();
    }

    public string RequestID
    {
        get { return (m_strRequestID); }
    }

    public string Request
    {
        get { return (m_strRequest); }
    }

    public string Response
    {
        get { return (m_strResponse); }
    }
	}
}
