/*
 * Wraps a received MarketTalk message and, at construction, copies its ConfigDATA body field into
 * Data, with an empty string passed as the default.
 */
using GALSATO.MarketServer.Core;

namespace GALSATO.MarketServer.MSASubscriber
{
	public class MSAConfigUpdate : MarketTalk
	{
    private string m_strData;
    
    public MSAConfigUpdate(MarketTalk msUpdate)
        : base(msUpdate)
    {
        PreParseMessageFields();
    }

    public override bool PreParseMessageFields()
    {
        m_strData = Body.GetField("ConfigDATA", "");

        return base.PreParseMessageFields();
    }
    
    public string Data
    {
        get {return m_strData;}
    }
	}
}
