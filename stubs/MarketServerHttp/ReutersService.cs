// Part of the HTTP stand-in (see HttpServer): the Reuters web service (SOAP) that 013's
// ReutersFieldProvider asks for pages, chains and quotes by RIC.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace MarketServer.Http
{
    /// <summary>
    /// Answers GenericRequest (user, RIC: RICs joined by commas, international) from the data
    /// folder's reuters/ files, one a RIC ('/' in the RIC written as '_'): RIC.page.txt the page's
    /// text, RIC.chain.txt the chain's member RICs (one a line), RIC.quote.txt the quote's fields
    /// (FIELD=value a line). A RIC without a file is listed as unknown.
    /// </summary>
    public class ReutersService
    {
        private static readonly XNamespace ns = "http://www.marketdata.example/";
        private static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly DataFolder data;

        public ReutersService(DataFolder data)
        {
            this.data = data;
        }

        public Reply Answer(byte[] body)
        {
            XElement call = XDocument.Parse(Encoding.UTF8.GetString(body)).Descendants(ns + "GenericRequest").FirstOrDefault();
            if (call == null)
            {
                return new Reply(500, "text/plain", Encoding.UTF8.GetBytes("Only GenericRequest is served."));
            }
            string request = (string)call.Element(ns + "RIC") ?? "";
            XElement pages = new XElement(ns + "Pages"), quotes = new XElement(ns + "Quotes"), chains = new XElement(ns + "ChainList"), unknown = new XElement(ns + "UnknownRics");
            foreach (string ric in request.Split(',').Select(r => r.Trim()))
            {
                string file = Path.Combine(data.Folder, "reuters", ric.Replace('/', '_'));
                if (File.Exists(file + ".page.txt"))
                {
                    pages.Add(new XElement(ns + "ReutersPage", new XElement(ns + "RequestedRic", ric), new XElement(ns + "PageText", File.ReadAllText(file + ".page.txt", Encoding.UTF8))));
                }
                else if (File.Exists(file + ".chain.txt"))
                {
                    chains.Add(new XElement(ns + "ReutersChain", new XElement(ns + "RequestedRic", ric), new XElement(ns + "FieldList",
                        Lines(file + ".chain.txt").Select(member => new XElement(ns + "RCF", new XElement(ns + "RIC", member))))));
                }
                else if (File.Exists(file + ".quote.txt"))
                {
                    quotes.Add(new XElement(ns + "ReutersQuote", new XElement(ns + "RequestedRic", ric), new XElement(ns + "FieldList",
                        Lines(file + ".quote.txt").Where(l => l.Contains('=')).Select(l => new XElement(ns + "RQF",
                            new XElement(ns + "F", l.Substring(0, l.IndexOf('='))), new XElement(ns + "V", l.Substring(l.IndexOf('=') + 1)))))));
                }
                else
                {
                    unknown.Add(new XElement(ns + "string", ric));
                }
            }
            XElement result = new XElement(ns + "GenericRequestResult",
                new XElement(ns + "Request", request),
                new XElement(ns + "ReutersError", new XElement(ns + "IsError", "false"), new XElement(ns + "IsvwdTechnicalError", "false")),
                pages, quotes, chains, unknown, new XElement(ns + "ErrorRics"));
            XDocument answer = new XDocument(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap),
                new XElement(soap + "Body", new XElement(ns + "GenericRequestResponse", result))));
            return new Reply(200, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(answer.ToString(SaveOptions.DisableFormatting)));
        }

        private static string[] Lines(string file)
        {
            return File.ReadAllLines(file, Encoding.UTF8).Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
        }
    }
}
