using System.Collections.Generic;
using System.IO;
using System.Net;
using MarketManager.Core;
using MarketManager.Ui.Settings.Classes;
using ProtoBuf;
using Raldator.DataCore.RequestData.ProtoBuf.V2;
using Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys;

namespace MarketManager.Ui.Addin.Helpers
{
    /// <summary>
    /// Asks the request server for the values of Convensys fields, as the field map is asked for
    /// (MineNex's ConvensysHelper): a protobuf request posted to CONVENSYS_FIELDDATA.STATIC with the
    /// user's log-on, answered by one list message. A failed request throws.
    /// </summary>
    public static class ConvensysConnector
    {
        public static List<ConvensysFieldDataListMessage> GetConvensysData(List<ConvensysFieldObject> fieldObjects)
        {
            ConvensysFieldDataRequestMessage request = new ConvensysFieldDataRequestMessage();
            request.header = new RequestHeaderMessage
            {
                user = SettingsObject.Instance.Login.UserName,
                password = SettingsObject.Instance.Login.Password,
                sourceTarget = SourceTargetType.CONVENSYS
            };
            request.fields.AddRange(fieldObjects);

            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(AppUtils.UrlManager.GetUrl("REQUEST_SERVER") + "/CONVENSYS_FIELDDATA.STATIC");
            webRequest.Method = "POST";
            IWebProxy proxy = AppUtils.UrlManager.GetProxy("REQUEST_SERVER");
            if (proxy != null)
            {
                webRequest.Proxy = proxy;
            }
            using (Stream stream = webRequest.GetRequestStream())
            {
                Serializer.Serialize(stream, request);
            }
            using (HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
                return new List<ConvensysFieldDataListMessage> { Serializer.Deserialize<ConvensysFieldDataListMessage>(stream) };
            }
        }
    }
}
