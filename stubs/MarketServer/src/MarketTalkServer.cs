// Stand-in for the market server (stubs/MarketServer): the MarketTalk side. Listens on
// 127.0.0.1 and answers each client from the data folder: logon (users file), heartbeat, data
// requests of the PRICE (instruments file and contributions), PAGE (page files), SEARCH (symbol
// search over the instruments file), CONTRIB (ContributionService), NEWS (news files) and
// VWDNOTIFY (a user's notification subscription) services, contributions, release and logoff. A change of the instruments file goes out as
// updates to the instruments requested with updates.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace MarketServerStandIn
{
    public partial class MarketTalkServer
    {
        public const int ServicePrice = 1, ServicePage = 2, ServiceSearch = 3, ServiceContrib = 4, ServiceNews = 5, ServiceNotify = 6;
        private static readonly string[] ServiceNames = { "", "PRICE", "PAGE", "SEARCH", "CONTRIB", "NEWS", "VWDNOTIFY" };
        private static readonly string[] ServiceTypes = { "", "price", "pdl", "search", "contrib", "news", "notify" };

        private readonly MarketData m_Data;
        private readonly ContributionService m_Contributions;
        private readonly List<Session> m_Sessions = new List<Session>();
        private TcpListener m_Listener;
        private Timer m_UpdateTimer;

        public MarketTalkServer(MarketData data)
        {
            m_Data = data;
            m_Contributions = new ContributionService(data);
        }

        public int Port { get; private set; }

        public void Start(int nPort)
        {
            m_Listener = new TcpListener(IPAddress.Loopback, nPort);
            m_Listener.Start();
            Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "MarketTalkServer:accept" }.Start();
            m_UpdateTimer = new Timer(o => PublishChanges(), null, 200, 200);
        }

        public void Stop()
        {
            if (m_UpdateTimer != null) m_UpdateTimer.Dispose();
            if (m_Listener != null) m_Listener.Stop();
            lock (m_Sessions)
            {
                foreach (Session s in m_Sessions) s.Close();
                m_Sessions.Clear();
            }
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    Session session = new Session(this, m_Listener.AcceptTcpClient());
                    lock (m_Sessions) m_Sessions.Add(session);
                    new Thread(session.Run) { IsBackground = true, Name = "MarketTalkServer:session" }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            // Stopped before the loop first waited for a client.
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// Sends the fields changed in the instruments file to every client that requested them
        /// with updates.
        /// </summary>
        private void PublishChanges()
        {
            Dictionary<string, List<KeyValuePair<string, string>>> changes;
            try { changes = m_Data.ReloadInstruments(); }
            catch (Exception) { return; }
            PublishChanges(changes);
        }

        private void PublishChanges(Dictionary<string, List<KeyValuePair<string, string>>> changes)
        {
            if (changes.Count == 0)
                return;
            lock (m_Sessions)
            {
                foreach (Session s in m_Sessions)
                    s.PublishChanges(changes);
            }
        }

        private class Subscription
        {
            public string Request, RequestID, UserData, RequestType;
            public int Service;
        }

        private partial class Session
        {
            private readonly MarketTalkServer m_Server;
            private readonly TcpClient m_Client;
            private readonly NetworkStream m_Stream;
            private readonly List<Subscription> m_Subscriptions = new List<Subscription>();
            private bool m_fLoggedOn;
            private string m_User;

            public Session(MarketTalkServer server, TcpClient client)
            {
                m_Server = server;
                m_Client = client;
                m_Stream = client.GetStream();
            }

            public void Close()
            {
                m_Client.Close();
            }

            public void Run()
            {
                List<byte> buffer = new List<byte>();
                byte[] chunk = new byte[8192];
                try
                {
                    int n;
                    while ((n = m_Stream.Read(chunk, 0, chunk.Length)) > 0)
                    {
                        for (int i = 0; i < n; i++) buffer.Add(chunk[i]);
                        MarketTalkFrame frame;
                        while ((frame = MarketTalkFrame.Take(buffer)) != null)
                        {
                            Handle(frame);
                        }
                    }
                }
                catch (Exception) { }
                finally
                {
                    lock (m_Server.m_Sessions) m_Server.m_Sessions.Remove(this);
                    Close();
                }
            }

            private void Send(MarketTalkFrame frame)
            {
                byte[] bytes = frame.ToBytes();
                lock (m_Stream) m_Stream.Write(bytes, 0, bytes.Length);
            }

            /// <summary>
            /// Answers one message; the client ends the connection.
            /// </summary>
            private void Handle(MarketTalkFrame request)
            {
                switch (request.MessageType)
                {
                    case 31: Logon(request); break;
                    case 32:
                        m_fLoggedOn = false;
                        Send(new MarketTalkFrame().Add(1, 2).Add(83, 'A'));
                        break;
                    case 35:
                        Send(new MarketTalkFrame().Add(1, 6).Add(2, request[2] ?? "").Add(33, request[33] ?? "")
                            .Add(34, DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.fff")));
                        break;
                    case 33: DataRequest(request); break;
                    case 34: Release(request); break;
                    case 36: Contribute(request); break;
                    default:
                        Send(new MarketTalkFrame().Add(1, 62).Add(81, 'B').Add(31, "message type not served: " + request[1]));
                        break;
                }
            }

            private void Logon(MarketTalkFrame request)
            {
                m_fLoggedOn = m_Server.m_Data.CheckUser(request[3] ?? "", request[4] ?? "");
                m_User = request[3];
                if (!m_fLoggedOn)
                {
                    // The client closes the connection on a refused logon.
                    Send(new MarketTalkFrame().Add(1, 1).Add(77, 'U').Add(31, "wrong user or password"));
                    return;
                }
                StringBuilder table = new StringBuilder("<ServiceStatusTable>");
                for (int i = 1; i < ServiceNames.Length; i++)
                    table.AppendFormat("<ServiceStatus name=\"{0}\" id=\"{1}\" type=\"{2}\" status=\"A\" message=\"available\" />", ServiceNames[i], i, ServiceTypes[i]);
                table.Append("</ServiceStatusTable>");
                Send(new MarketTalkFrame().Add(1, 1).Add(77, 'A').Add(31, "logon accepted").Add(28, table.ToString()));
            }

            private static MarketTalkFrame Reply(MarketTalkFrame request, int nType)
            {
                return new MarketTalkFrame().Add(1, nType).Add(11, request[11] ?? "").Add(8, request[8] ?? "")
                    .Add(73, request[73] ?? "R").Add(7, request[7] ?? "_null").Add(2, request[2] ?? "0");
            }

            private void Status(MarketTalkFrame request, char cStatus, string strText)
            {
                Send(Reply(request, 4).Add(79, cStatus).Add(31, strText));
            }

            private void DataRequest(MarketTalkFrame request)
            {
                if (!m_fLoggedOn) { Status(request, 't', "not logged on"); return; }
                // A request is answered from the data files as they are now.
                m_Server.PublishChanges();
                string strRequest = request[8] ?? "";
                int nService;
                int.TryParse(request[11], out nService);
                // A recap completes the response, unless updates follow (request type 'U').
                MarketTalkFrame response = Reply(request, 3).Add(74, 'R').Add(75, request[73] == "U" ? "C" : "CD").Add(10, "0");
                switch (nService)
                {
                    case ServicePrice:
                        List<KeyValuePair<string, string>> fields = m_Server.m_Contributions.Merge(strRequest, m_Server.m_Data.Instrument(strRequest));
                        if (fields == null) { Status(request, 'i', strRequest + " not found"); return; }
                        AddQuote(response, strRequest, fields, fields);
                        break;
                    case ServicePage:
                        string[] page = m_Server.m_Data.Page(strRequest);
                        if (page == null) { Status(request, 'i', "page " + strRequest + " not found"); return; }
                        // The page's time (35) and date (36) in its header.
                        response.Add(35, page[2].Substring(11)).Add(36, page[2].Substring(0, 10));
                        response.AddBodyField("24", page[1]);
                        response.AddBodyField("214", page[0]);
                        response.AddBodyField("219", strRequest);
                        break;
                    case ServiceSearch:
                        if (!Search(request, response)) { Status(request, 'j', "invalid query"); return; }
                        break;
                    case ServiceContrib:
                        ContributionRequest(request);
                        return;
                    case ServiceNews:
                        NewsRequest(request);
                        return;
                    case ServiceNotify:
                        // A subscription to the user's notifications; none is pending.
                        break;
                    default:
                        Status(request, 'j', "unknown service " + request[11]);
                        return;
                }
                Send(response);
                if ((nService == ServicePrice || nService == ServiceNotify) && request[73] == "U")
                {
                    lock (m_Subscriptions)
                        m_Subscriptions.Add(new Subscription { Request = strRequest, RequestID = request[2], UserData = request[7], RequestType = "U", Service = nService });
                }
            }

            /// <summary>
            /// A quote: its header always carries the description (36; the symbol where the
            /// instrument has no name) and the permission type (35; realtime, RT, where it names
            /// none), and the security type (5) where it has one; the body holds the numeric fields.
            /// </summary>
            private static void AddQuote(MarketTalkFrame frame, string strSymbol, List<KeyValuePair<string, string>> header, List<KeyValuePair<string, string>> body)
            {
                frame.Add(36, Value(header, "Name") ?? strSymbol).Add(35, Value(header, "PermissionType") ?? "RT");
                if (Value(header, "SecType") != null)
                    frame.Add(5, Value(header, "SecType"));
                int nId;
                foreach (KeyValuePair<string, string> f in body)
                {
                    if (int.TryParse(f.Key, out nId))
                        frame.AddBodyField(f.Key, f.Value);
                }
            }

            private void Release(MarketTalkFrame request)
            {
                int nRemoved;
                lock (m_Subscriptions)
                    nRemoved = m_Subscriptions.RemoveAll(s => s.Request == request[8] && s.Service.ToString() == request[11]);
                Send(Reply(request, 5).Add(78, nRemoved > 0 ? 'O' : 'N').Add(31, nRemoved > 0 ? "released" : "not requested"));
            }

            public void PublishChanges(Dictionary<string, List<KeyValuePair<string, string>>> changes)
            {
                List<Subscription> subscriptions;
                lock (m_Subscriptions) subscriptions = new List<Subscription>(m_Subscriptions);
                foreach (Subscription s in subscriptions)
                {
                    List<KeyValuePair<string, string>> fields;
                    if (!changes.TryGetValue(s.Request, out fields))
                        continue;
                    MarketTalkFrame update = new MarketTalkFrame().Add(1, 3).Add(11, s.Service).Add(8, s.Request).Add(73, s.RequestType)
                        .Add(7, s.UserData ?? "_null").Add(2, s.RequestID ?? "0").Add(74, 'U').Add(10, "0");
                    // An update carries the quote's header as a recap does, and the changed fields.
                    AddQuote(update, s.Request, m_Server.m_Data.Instrument(s.Request) ?? new List<KeyValuePair<string, string>>(), fields);
                    try { Send(update); } catch (Exception) { }
                }
            }

            /// <summary>
            /// Symbol search: the query (field 12) is a row of terms "(FIELD op WORD)" joined by
            /// "&amp;" or "|", read left to right; (QUICK) looks at the symbol and the name. Each
            /// matching instrument is one envelope with its symbol and the fields named in the
            /// return field list (field 24), up to the maximum (field 19).
            /// </summary>
            private bool Search(MarketTalkFrame request, MarketTalkFrame response)
            {
                MatchCollection terms = Regex.Matches(request[12] ?? "", @"([&|])?\s*(!)?\(+\s*(\([A-Z]+\))\s+(ct|lk|bw|nr|=|>=|<=|>|<|><)\s+([^()]*?)\s*\)");
                if (terms.Count == 0)
                    return false;
                int nMax;
                if (!int.TryParse(request[19], out nMax) || nMax <= 0) nMax = int.MaxValue;
                string[] returnFields = (request[24] ?? "").Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                int nFound = 0;
                foreach (string strSymbol in m_Server.m_Data.Symbols())
                {
                    List<KeyValuePair<string, string>> fields = m_Server.m_Data.Instrument(strSymbol);
                    if (fields == null || !Matches(terms, strSymbol, fields))
                        continue;
                    if (nFound++ == nMax)
                        break;
                    response.StartEnvelope("0");
                    response.AddBodyField("Symbol", strSymbol);
                    foreach (string strField in returnFields)
                    {
                        string strValue = Value(fields, strField);
                        if (strValue != null)
                            response.AddBodyField(strField, strValue);
                    }
                    response.EndEnvelope();
                }
                return true;
            }

            private static string Value(List<KeyValuePair<string, string>> fields, string strName)
            {
                KeyValuePair<string, string> f = fields.Find(kv => string.Equals(kv.Key, strName, StringComparison.OrdinalIgnoreCase));
                return f.Key == null ? null : f.Value;
            }

            private static bool Matches(MatchCollection terms, string strSymbol, List<KeyValuePair<string, string>> fields)
            {
                bool fResult = false;
                foreach (Match term in terms)
                {
                    string strTopic = term.Groups[3].Value, strWord = term.Groups[5].Value;
                    string[] candidates;
                    switch (strTopic)
                    {
                        case "(QUICK)": candidates = new[] { strSymbol, Value(fields, "Name") }; break;
                        case "(SYMBOL)": candidates = new[] { strSymbol }; break;
                        case "(EXCHANGE)": candidates = new[] { Value(fields, "Exchange") }; break;
                        case "(SECTYPE)": candidates = new[] { Value(fields, "SecType") }; break;
                        default: candidates = new[] { Value(fields, strTopic.Trim('(', ')')) }; break;
                    }
                    bool fTerm = Array.Exists(candidates, c => c != null && Compare(c, term.Groups[4].Value, strWord));
                    if (term.Groups[2].Success) fTerm = !fTerm;
                    fResult = term.Index == terms[0].Index ? fTerm : term.Groups[1].Value == "|" ? fResult || fTerm : fResult && fTerm;
                }
                return fResult;
            }

            private static bool Compare(string strValue, string strOp, string strWord)
            {
                string v = strValue.ToUpperInvariant(), w = strWord.ToUpperInvariant();
                switch (strOp)
                {
                    case "ct": case "lk": case "nr": return v.Contains(w);
                    case "bw": return v.StartsWith(w);
                    case "=": return v == w;
                    default:
                        double a, b;
                        if (!double.TryParse(strValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out a)
                            || !double.TryParse(strWord, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out b))
                            return false;
                        return strOp == ">" ? a > b : strOp == "<" ? a < b : strOp == ">=" ? a >= b : strOp == "<=" ? a <= b : false;
                }
            }
        }
    }
}
