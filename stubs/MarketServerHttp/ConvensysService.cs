// Part of the HTTP stand-in (see HttpServer): the Convensys field map of the request server.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using ProtoBuf;
using Raldator.DataCore.RequestData.ProtoBuf.V2.Convensys;

namespace MarketServer.Http
{
    /// <summary>
    /// Answers CONVENSYS_FIELDMAP.STATIC with convensys/fieldmap.xml and
    /// CONVENSYS_FIELDTRANSLATIONS.STATIC with convensys/translations_LOCALE.xml of the data
    /// folder (both in the XML form of their messages), each as the protobuf message;
    /// CONVENSYS_FIELDDATA.STATIC with the asked fields of instruments.txt's instruments.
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
            else if (path.EndsWith("/CONVENSYS_FIELDDATA.STATIC"))
            {
                message = FieldData(Serializer.Deserialize<ConvensysFieldDataRequestMessage>(new MemoryStream(body)));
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

        /// <summary>
        /// The values of the asked fields of each instrument (found by symbol or ISIN): its fields in
        /// instruments.txt that bear the field ids (e.g. CONVENSYS_SALES_2023=77769), numbers as
        /// numbers, the others as text; a field the instrument lacks is left out.
        /// </summary>
        private ConvensysFieldDataListMessage FieldData(ConvensysFieldDataRequestMessage request)
        {
            List<DataFolder.Instrument> instruments = data.Instruments();
            ConvensysFieldDataListMessage answer = new ConvensysFieldDataListMessage();
            foreach (ConvensysFieldObject asked in request.fields)
            {
                DataFolder.Instrument instrument = instruments.FirstOrDefault(i => i.Symbol == asked.Instrument || (i.Isin != null && i.Isin == asked.Isin));
                ConvensysFieldDataEntryMessage entry = new ConvensysFieldDataEntryMessage { instrument = asked.Instrument };
                foreach (string fieldId in instrument == null ? new List<string>() : asked.FieldIds.Distinct())
                {
                    string value = instrument.Get(fieldId);
                    double number;
                    if (value == null)
                    {
                        continue;
                    }
                    if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    {
                        entry.doubleFieldValues.Add(new ValueObjectDouble { FieldId = fieldId, FieldValue = number });
                    }
                    else
                    {
                        entry.stringFieldValues.Add(new ValueObjectString { FieldId = fieldId, FieldValue = value });
                    }
                }
                answer.list.Add(entry);
            }
            return answer;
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
