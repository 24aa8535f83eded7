// Stand-in for the market server (stubs/MarketServer): a client session's side of the NEWS
// service. The stories are the files news/*.xml of the data folder, one news element each
// (<element><newsid/><date/><provider/><language/><headline/><text/><isins><isin/></isins></element>).
// A search (request "SEARCH:...", its query after "V2:" in field 12, its period in fields 13-16
// as dd.MM.yyyy and HH:mm:ss, at most field 19 results) answers each matching story, newest
// first, as an update carrying the story in body field 1, then the status QueryCompleted ('r');
// the query is read and matched by the client library's own news query (038), as the client
// wrote it. A story request ("V2:" and the story id) answers that story. The broadcast
// subscription (NEWS-BROADCASTXML) is kept and confirmed; no story is broadcast.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using GALSATO.MarketServer.MSASubscriber.News;

namespace MarketServerStandIn
{
    public partial class MarketTalkServer
    {
        private partial class Session
        {
            private void NewsRequest(MarketTalkFrame request)
            {
                string strRequest = request[8] ?? "";
                if (strRequest.StartsWith("SEARCH:", StringComparison.OrdinalIgnoreCase))
                {
                    NewsQuery query;
                    try
                    {
                        NewsQuery.Builder builder = NewsQuery.CreateBuilder();
                        DateTime from, to;
                        if (TryGetDateTime(request[13], request[15], out from))
                            builder.WithFrom(from);
                        if (TryGetDateTime(request[14], request[16], out to))
                            builder.WithTo(to);
                        string strQuery = request[12] ?? "";
                        query = builder.Build(strQuery.StartsWith("V2:") ? strQuery.Substring(3) : strQuery);
                    }
                    catch (Exception e)
                    {
                        Status(request, 'j', "invalid query: " + e.Message);
                        return;
                    }
                    int nMax;
                    if (!int.TryParse(request[19], out nMax) || nMax <= 0) nMax = int.MaxValue;
                    foreach (KeyValuePair<NewsRecord, string> story in Stories().Where(s => query.Matches(s.Key)).OrderByDescending(s => s.Key.Date).Take(nMax))
                        SendStory(request, story.Value);
                    Status(request, 'r', "query completed");
                }
                else if (strRequest.StartsWith("V2:", StringComparison.OrdinalIgnoreCase))
                {
                    string strId = strRequest.Substring(3);
                    KeyValuePair<NewsRecord, string> story = Stories().FirstOrDefault(s => s.Key.Id == strId);
                    if (story.Key == null) { Status(request, 'i', "story " + strId + " not found"); return; }
                    SendStory(request, story.Value);
                }
                else if (request[73] == "U")
                {
                    // The broadcast: nothing is pending.
                    lock (m_Subscriptions)
                        m_Subscriptions.Add(new Subscription { Request = strRequest, RequestID = request[2], UserData = request[7], RequestType = "U", Service = ServiceNews });
                    Status(request, 'a', "subscribed");
                }
                else
                {
                    Status(request, 'j', "unknown news request " + strRequest);
                }
            }

            private void SendStory(MarketTalkFrame request, string strXml)
            {
                MarketTalkFrame update = Reply(request, 3).Add(74, 'R').Add(10, "0");
                update.AddBodyField("1", strXml);
                Send(update);
            }

            private static bool TryGetDateTime(string strDate, string strTime, out DateTime value)
            {
                return DateTime.TryParseExact((strDate ?? "") + " " + (strTime ?? "00:00:00"), "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out value);
            }

            private List<KeyValuePair<NewsRecord, string>> Stories()
            {
                List<KeyValuePair<NewsRecord, string>> stories = new List<KeyValuePair<NewsRecord, string>>();
                string folder = Path.Combine(m_Server.m_Data.Folder, "news");
                if (!Directory.Exists(folder))
                    return stories;
                foreach (string file in Directory.GetFiles(folder, "*.xml"))
                {
                    string strXml = File.ReadAllText(file);
                    stories.Add(new KeyValuePair<NewsRecord, string>(NewsRecord.Create(strXml), strXml));
                }
                return stories;
            }
        }
    }
}
