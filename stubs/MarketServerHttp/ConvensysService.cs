// Part of the HTTP stand-in (see HttpServer): the Convensys field map of the request server.
using System.IO;
using System.Text;
using System.Xml.Serialization;
using ProtoBuf;
using Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys;

namespace MarketServer.Http
{
    /// <summary>
    /// Answers CONVENSYS_FIELDMAP.STATIC with convensys/fieldmap.xml and
    /// CONVENSYS_FIELDTRANSLATIONS.STATIC with convensys/translations_LOCALE.xml of the data
    /// folder (both in the XML form of their messages), each as the protobuf message.
    /// </summary>
    public class ConvensysService
    {
        private readonly DataFolder data;

        public ConvensysService(DataFolder data)
        {
            this.data = data;
        }

        public Reply Answer(string path, byte[] body)
        {
            object message;
            if (path.EndsWith("/CONVENSYS_FIELDMAP.STATIC"))
            {
                Serializer.Deserialize<ConvensysFieldMapRequestMessage>(new MemoryStream(body));
                message = Read<ConvensysFieldMapMessage>("fieldmap.xml");
            }
            else if (path.EndsWith("/CONVENSYS_FIELDTRANSLATIONS.STATIC"))
            {
                ConvensysFieldTranslationRequestMessage request = Serializer.Deserialize<ConvensysFieldTranslationRequestMessage>(new MemoryStream(body));
                message = Read<ConvensysFieldTranslationMessage>("translations_" + request.Locale + ".xml");
            }
            else
            {
                return new Reply(404, "text/plain", Encoding.UTF8.GetBytes("No service at " + path));
            }
            if (message == null)
            {
                return new Reply(404, "text/plain", Encoding.UTF8.GetBytes("No data for " + path));
            }
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.NonGeneric.Serialize(stream, message);
                return new Reply(200, "application/octet-stream", stream.ToArray());
            }
        }

        private T Read<T>(string name) where T : class
        {
            string file = Path.Combine(data.Folder, "convensys", name);
            if (!File.Exists(file))
            {
                return null;
            }
            using (FileStream stream = File.OpenRead(file))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
