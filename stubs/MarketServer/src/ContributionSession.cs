// Stand-in for the market server (stubs/MarketServer): a client session's side of the
// contribution service. VWDCONTRIB\REG\<id> registers the user as a contributor (answered with
// the permissions document in field 44 and the throttle in field 46), VWDCONTRIB\REQ\... opens a
// contribution session, VWDCONTRIB\DEL\... drops an instrument's contributions; a contribution
// (message 36) on an open session is kept and sent as an update to who requested the instrument.
using System;
using System.Collections.Generic;

namespace MarketServerStandIn
{
    public partial class MarketTalkServer
    {
        private partial class Session
        {
            private void ContributionRequest(MarketTalkFrame request)
            {
                string strRequest = request[8] ?? "";
                string[] parts = strRequest.Split('\\');
                switch (parts.Length > 1 ? parts[1].ToUpperInvariant() : "")
                {
                    case "REG":
                        string[] registration = m_Server.m_Contributions.Register(m_User ?? "");
                        if (registration == null)
                            Status(request, 'i', "user " + m_User + " may not contribute");
                        else
                            Send(Reply(request, 4).Add(79, 'a').Add(31, "contributor registered").Add(44, registration[0]).Add(46, registration[1]));
                        break;
                    case "REQ":
                        if (m_Server.m_Contributions.OpenSession(strRequest))
                            Status(request, 'a', "contribution session open");
                        else
                            Status(request, 'v', "not permissioned to contribute to " + strRequest);
                        break;
                    case "DEL":
                        m_Server.m_Contributions.Delete(strRequest);
                        Status(request, 'a', "contributions deleted");
                        break;
                    default:
                        Status(request, 'j', "invalid contribution request " + strRequest);
                        break;
                }
            }

            private void Contribute(MarketTalkFrame contribution)
            {
                string strInstrument = m_Server.m_Contributions.Contribute(contribution[8] ?? "", contribution.Body);
                if (strInstrument == null)
                {
                    Status(contribution, 'n', "no contribution session " + contribution[8]);
                    return;
                }
                Dictionary<string, List<KeyValuePair<string, string>>> changes = new Dictionary<string, List<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);
                changes[strInstrument] = contribution.Body;
                m_Server.PublishChanges(changes);
            }
        }
    }
}
