// Part of the HTTP stand-in (see HttpServer): the configuration update web service (SOAP).
using System.Diagnostics;
using System.Text;

namespace MarketServer.Http
{
    /// <summary>
    /// Answers CheckForUpdateCompressed and CheckForUpdate of 016's MmfConfigService: the data
    /// folder holds no newer configuration files, so no file has changed.
    /// </summary>
    public class ConfigUpdateService
    {
        public Reply Answer(string soapAction, byte[] body)
        {
            Stopwatch watch = Stopwatch.StartNew();
            string method = (soapAction ?? "").Trim('"');
            method = method.Substring(method.LastIndexOf('/') + 1);
            if (method != "CheckForUpdateCompressed" && method != "CheckForUpdate")
            {
                return new Reply(500, "text/plain", Encoding.UTF8.GetBytes("Unknown SOAP action '" + soapAction + "'."));
            }
            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                "<" + method + "Response xmlns=\"http://www.galsato.com/\"><" + method + "Result>" +
                "<CountChangedFiles>0</CountChangedFiles><Time>" + watch.ElapsedMilliseconds + "</Time>" +
                "</" + method + "Result></" + method + "Response></soap:Body></soap:Envelope>";
            return new Reply(200, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(xml));
        }
    }
}
