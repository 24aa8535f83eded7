// Stand-in for the market server (stubs/MarketServer): the data folder it answers from.
//   users.txt        one user a line: "<user> <password>"
//   instruments.txt  one instrument a line: "<SYMBOL>|<field>=<value>|..."; numeric fields are the
//                    price fields of a quote, named ones (Name, ISIN, Exchange, SecType...) are
//                    what a symbol search looks at and returns; a quote carries Name (or
//                    the symbol), PermissionType (or RT) and SecType in its header (fields
//                    36, 35 and 5); with last (80) and previous close (122) a quote also
//                    carries the change (64), the one less the other; a quote is asked for by
//                    the symbol or by the ISIN
//   pages/<NAME>.txt a page under the id the terminal asks for (100.G: page 100 in German, 100.P
//                    in other languages): first line its title, the rest its text; the file's
//                    last write time is the page's time (fields 35 and 36 of its header)
//   contributors/<USER>.xml the user's contributor permissions (ContributionService)
// The clock instrument CLOCK.GALSATO gives the server's date and time.
// Lines starting with '#' are comments. The instruments file is read again when it changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace MarketServerStandIn
{
    public class MarketData
    {
        private readonly object m_Lock = new object();
        private Dictionary<string, List<KeyValuePair<string, string>>> m_Instruments = new Dictionary<string, List<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);
        private DateTime m_InstrumentsWritten = DateTime.MinValue;

        public MarketData(string strFolder)
        {
            Folder = Path.GetFullPath(strFolder);
            ReloadInstruments();
        }

        public string Folder { get; private set; }

        private IEnumerable<string> Lines(string strFile)
        {
            string strPath = Path.Combine(Folder, strFile);
            if (!File.Exists(strPath))
                yield break;
            // Read while a test may append to the file, so its writes are not refused.
            string strText;
            using (StreamReader reader = new StreamReader(new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.UTF8))
                strText = reader.ReadToEnd();
            foreach (string strLine in strText.Split('\n'))
            {
                string s = strLine.Trim();
                if (s.Length > 0 && !s.StartsWith("#"))
                    yield return s;
            }
        }

        public bool CheckUser(string strUser, string strPassword)
        {
            foreach (string strLine in Lines("users.txt"))
            {
                string[] parts = strLine.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2 && parts[0] == strUser && parts[1].Trim() == strPassword)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The fields of an instrument (a copy), or null when the file does not hold it.
        /// </summary>
        /// <summary>
        /// The server's clock, an instrument whose date (25) and time (26) are the server's now.
        /// </summary>
        public const string ClockSymbol = "CLOCK.GALSATO";

        public List<KeyValuePair<string, string>> Instrument(string strSymbol)
        {
            if (string.Equals(strSymbol, ClockSymbol, StringComparison.OrdinalIgnoreCase))
            {
                DateTime now = DateTime.Now;
                return new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("Name", "Clock"),
                    new KeyValuePair<string, string>("25", now.ToString("dd.MM.yyyy")),
                    new KeyValuePair<string, string>("26", now.ToString("HH:mm:ss")),
                };
            }
            lock (m_Lock)
            {
                List<KeyValuePair<string, string>> fields;
                if (!m_Instruments.TryGetValue(strSymbol, out fields))
                    // An instrument asked for by its ISIN (as the alternative instruments' list names them).
                    fields = new List<List<KeyValuePair<string, string>>>(m_Instruments.Values).Find(i => i.Exists(f => f.Key == "ISIN" && string.Equals(f.Value, strSymbol, StringComparison.OrdinalIgnoreCase)));
                return fields != null ? new List<KeyValuePair<string, string>>(fields) : null;
            }
        }

        public List<string> Symbols()
        {
            lock (m_Lock)
            {
                return new List<string>(m_Instruments.Keys);
            }
        }

        /// <summary>
        /// Reads the instruments file again if it was written since the last reading; returns the
        /// fields whose values changed (or were added), by symbol.
        /// </summary>
        // One reading at a time: the update timer and a request both reload, and a request must not
        // be answered from the old instruments while the timer is still reading the new file.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public Dictionary<string, List<KeyValuePair<string, string>>> ReloadInstruments()
        {
            Dictionary<string, List<KeyValuePair<string, string>>> changes = new Dictionary<string, List<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);
            string strPath = Path.Combine(Folder, "instruments.txt");
            DateTime written = File.Exists(strPath) ? File.GetLastWriteTimeUtc(strPath) : DateTime.MinValue;
            lock (m_Lock)
            {
                if (written == m_InstrumentsWritten)
                    return changes;
                m_InstrumentsWritten = written;
            }
            Dictionary<string, List<KeyValuePair<string, string>>> read = new Dictionary<string, List<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);
            foreach (string strLine in Lines("instruments.txt"))
            {
                string[] parts = strLine.Split('|');
                List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
                for (int i = 1; i < parts.Length; i++)
                {
                    int nEq = parts[i].IndexOf('=');
                    if (nEq > 0)
                        fields.Add(new KeyValuePair<string, string>(parts[i].Substring(0, nEq).Trim(), parts[i].Substring(nEq + 1).Trim()));
                }
                // The change of the day (64), as the server serves it: last (80) less previous close (122).
                decimal last, close;
                if (!fields.Exists(f => f.Key == "64")
                    && decimal.TryParse(fields.Find(f => f.Key == "80").Value, NumberStyles.Float, CultureInfo.InvariantCulture, out last)
                    && decimal.TryParse(fields.Find(f => f.Key == "122").Value, NumberStyles.Float, CultureInfo.InvariantCulture, out close))
                    fields.Add(new KeyValuePair<string, string>("64", (last - close).ToString(CultureInfo.InvariantCulture)));
                read[parts[0].Trim()] = fields;
            }
            lock (m_Lock)
            {
                foreach (KeyValuePair<string, List<KeyValuePair<string, string>>> instrument in read)
                {
                    List<KeyValuePair<string, string>> old;
                    m_Instruments.TryGetValue(instrument.Key, out old);
                    List<KeyValuePair<string, string>> changed = instrument.Value.FindAll(f => old == null || !old.Contains(f));
                    if (changed.Count > 0)
                        changes[instrument.Key] = changed;
                }
                m_Instruments = read;
            }
            return changes;
        }

        /// <summary>
        /// A page as title, text and the time its file was last written, or null when there is no
        /// file for it.
        /// </summary>
        public string[] Page(string strName)
        {
            string strDir = Path.Combine(Folder, "pages");
            string strPath = !Directory.Exists(strDir) ? null : Array.Find(Directory.GetFiles(strDir, "*.txt"),
                f => string.Equals(Path.GetFileNameWithoutExtension(f), strName, StringComparison.OrdinalIgnoreCase));
            if (strPath == null)
                return null;
            string strText = File.ReadAllText(strPath, Encoding.UTF8).Replace("\r\n", "\n");
            string strWritten = File.GetLastWriteTime(strPath).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            int nFirst = strText.IndexOf('\n');
            return nFirst < 0 ? new[] { strText, "", strWritten } : new[] { strText.Substring(0, nFirst), strText.Substring(nFirst + 1), strWritten };
        }
    }
}
