using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core.Session
{
    /// <summary>
    /// Provides methods for requesting supported new services etc.
    /// </summary>
    public class MessageBuilder
    {
        /// <summary>The log.</summary>
        static private readonly ILog log = LoggerFactory.GetLogger("MsgBuilder");                  

        // Session services

        /// <summary>Builds a MarketTalk request message which can be parsed to a session.</summary>
        /// <param name="strService">The subscribe string for the service.</param>
        /// <param name="strInstrument">The request for the service to request a registration for.</param>
        /// <param name="strData">The data for the request (may be empty).</param>
        /// <returns>A MarketTalk message.</returns>
        public static MarketTalk BuildSessionRequest(string strService, string strInstrument, string strData)
        {
            // 'U' is always sent as the subscribe-or-register field; no path here changes it.
            char cSubscribeOrRegister = 'U';

            // A null instrument passes this check and goes on to FormatRequest; an empty service
            // string also passes.
            if (strService == null || strInstrument == "")
            {
                log.Error("MarketServer_Contrib:RegisterSession : error : invalid request specified.", null, Component.None);
                throw new MarketServerException("Invalid Request Field", -30);
            }

            strInstrument = MarketServerCore.FormatRequest(strInstrument);

            // Example: service "PRICES" and instrument "VOD.L" give "PRICES\REG\" followed by the
            // formatted instrument.
            string strFullRequest = strService + "\\REG\\" + strInstrument;

            MarketTalkBuilder mtb = new MarketTalkBuilder();
            log.Debug("MarketServer_Contrib:RegisterSession : " + strFullRequest, Component.Api);

            mtb.AddField(1, 33); // MESSAGE   galsato structured data
            mtb.AddField(73, cSubscribeOrRegister); // SUBSCRIBE OR REGISTER
            mtb.AddField(8, strFullRequest); // SUBJECT

            // Add other fields
            if (strData != "")
            {
                mtb.AddField(30, strData);
            }

            MarketTalk mt = new MarketTalk(mtb);

            return mt;
        }
    };
}
