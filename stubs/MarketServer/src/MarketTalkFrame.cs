// Stand-in for the market server (stubs/MarketServer): one MarketTalk message as it travels on
// the wire, in Windows-1252: STX, header fields (RS id FS value), optionally GS and a body, ETX.
// A body holds fields the same way, or envelopes SI (RS 10 FS permission GS) fields SO; a
// received body's fields are kept in Body (the envelopes' permissions left out).
using System;
using System.Collections.Generic;
using System.Text;

namespace MarketServerStandIn
{
    public class MarketTalkFrame
    {
        public const byte STX = 0x02, ETX = 0x03, SO = 0x0E, SI = 0x0F, FS = 0x1C, GS = 0x1D, RS = 0x1E;
        public static readonly Encoding Encoding = Encoding.GetEncoding(1252);

        public readonly List<KeyValuePair<string, string>> Header = new List<KeyValuePair<string, string>>();
        private readonly List<byte> m_Body = new List<byte>();
        public readonly List<KeyValuePair<string, string>> Body = new List<KeyValuePair<string, string>>();

        public string this[int nFieldId]
        {
            get
            {
                string strId = nFieldId.ToString();
                foreach (KeyValuePair<string, string> kv in Header)
                    if (kv.Key == strId) return kv.Value;
                return null;
            }
        }

        public int MessageType
        {
            get { int n; return int.TryParse(this[1], out n) ? n : 0; }
        }

        public MarketTalkFrame Add(int nFieldId, object value)
        {
            Header.Add(new KeyValuePair<string, string>(nFieldId.ToString(), Convert.ToString(value)));
            return this;
        }

        public void AddBodyField(string strFieldId, string strValue)
        {
            m_Body.Add(RS);
            m_Body.AddRange(Encoding.GetBytes(strFieldId));
            m_Body.Add(FS);
            m_Body.AddRange(Encoding.GetBytes(strValue));
        }

        public void StartEnvelope(string strPermission)
        {
            m_Body.Add(SI);
            AddBodyField("10", strPermission);
            m_Body.Add(GS);
        }

        public void EndEnvelope()
        {
            m_Body.Add(SO);
        }

        public byte[] ToBytes()
        {
            List<byte> bytes = new List<byte>();
            bytes.Add(STX);
            foreach (KeyValuePair<string, string> kv in Header)
            {
                bytes.Add(RS);
                bytes.AddRange(Encoding.GetBytes(kv.Key));
                bytes.Add(FS);
                bytes.AddRange(Encoding.GetBytes(kv.Value));
            }
            if (m_Body.Count > 0)
            {
                bytes.Add(GS);
                bytes.AddRange(m_Body);
            }
            bytes.Add(ETX);
            return bytes.ToArray();
        }

        /// <summary>
        /// Takes the next whole message out of the buffer (bytes before its STX are dropped);
        /// null while no ETX has arrived.
        /// </summary>
        public static MarketTalkFrame Take(List<byte> buffer)
        {
            int nEnd = buffer.IndexOf(ETX);
            if (nEnd < 0)
                return null;
            int nStart = buffer.LastIndexOf(STX, nEnd);
            MarketTalkFrame frame = nStart < 0 ? null : Parse(buffer.GetRange(nStart + 1, nEnd - nStart - 1).ToArray());
            buffer.RemoveRange(0, nEnd + 1);
            return frame ?? new MarketTalkFrame();
        }

        private static MarketTalkFrame Parse(byte[] content)
        {
            MarketTalkFrame frame = new MarketTalkFrame();
            int nHeaderEnd = Array.IndexOf(content, GS);
            if (nHeaderEnd < 0) nHeaderEnd = content.Length;
            string strHeader = Encoding.GetString(content, 0, nHeaderEnd);
            AddFields(frame.Header, strHeader);
            if (nHeaderEnd < content.Length)
            {
                string strBody = Encoding.GetString(content, nHeaderEnd + 1, content.Length - nHeaderEnd - 1);
                AddFields(frame.Body, System.Text.RegularExpressions.Regex.Replace(strBody, "\x0F[^\x1D]*\x1D|\x0E", ""));
            }
            return frame;
        }

        private static void AddFields(List<KeyValuePair<string, string>> fields, string strFields)
        {
            foreach (string strField in strFields.Split((char)RS))
            {
                int nSep = strField.IndexOf((char)FS);
                if (nSep > 0)
                    fields.Add(new KeyValuePair<string, string>(strField.Substring(0, nSep), strField.Substring(nSep + 1)));
            }
        }
    }
}
