// Part of the HTTP stand-in (see HttpServer): the data folder it answers from.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace MarketServer.Http
{
    /// <summary>
    /// The files of the data folder:
    /// instruments.txt (shared with the MarketTalk side),
    /// timeseries/SYMBOL.csv (lines "yyyy-MM-ddTHH:mm:ss;open;high;low;close;volume[;count]", Frankfurt time;
    /// without a count a row stands for one trade; "THH:mm:ss;..." a row of every day asked for),
    /// yields/COUNTRY.csv (yield curves),
    /// users/USER/ (alerts.xml, watchlists.xml, permissions.xml) and convensys/ (fieldmap.xml,
    /// translations_LOCALE.xml; an instrument's Convensys values are its CONVENSYS_... fields).
    /// </summary>
    public class DataFolder
    {
        private readonly object userFilesLock = new object();

        public DataFolder(string folder)
        {
            Folder = folder;
        }

        public string Folder { get; private set; }

        public class Instrument
        {
            public string Symbol, Isin, Wkn, Name, Type, Iid, Market, Currency;
            public Dictionary<string, string> Fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public string Get(string field)
            {
                switch (field.ToLowerInvariant())
                {
                    case "symbol": case "vwdcode": return Symbol;
                    case "isin": return Isin;
                    case "wkn": return Wkn;
                    case "name": return Name;
                    case "type": return Type;
                    case "iid": return Iid;
                    case "market": case "markets": return Market;
                    case "currency": return Currency;
                    default: string value; return Fields.TryGetValue(field, out value) ? value : null;
                }
            }
        }

        public class Bar
        {
            public DateTime Time;
            public decimal Open, High, Low, Close;
            public long Volume, Count;
        }

        /// <summary>
        /// The instruments of instruments.txt, the file the MarketTalk side reads: one a line,
        /// "SYMBOL|Name=...|ISIN=...|WKN=...|Exchange=...|Currency=...|Type=STK"; without Type, SecType 1
        /// stands for a stock (STK) and 5 for an index (IND).
        /// </summary>
        public List<Instrument> Instruments()
        {
            string file = Path.Combine(Folder, "instruments.txt");
            List<Instrument> instruments = new List<Instrument>();
            if (!File.Exists(file))
            {
                return instruments;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] parts = line.Split('|');
                Dictionary<string, string> fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string part in parts.Skip(1))
                {
                    int eq = part.IndexOf('=');
                    if (eq > 0)
                    {
                        fields[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim();
                    }
                }
                Func<string, string> get = key => { string value; return fields.TryGetValue(key, out value) ? value : null; };
                string type = get("Type") ?? (get("SecType") == "1" ? "STK" : get("SecType") == "5" ? "IND" : get("SecType"));
                instruments.Add(new Instrument
                {
                    Symbol = parts[0].Trim(),
                    Name = get("Name"),
                    Isin = get("ISIN"),
                    Wkn = get("WKN"),
                    Market = get("Exchange"),
                    Currency = get("Currency"),
                    Type = type,
                    Iid = (instruments.Count + 1).ToString(CultureInfo.InvariantCulture),
                    Fields = fields
                });
            }
            return instruments;
        }

        /// <summary>
        /// The series of a symbol in time order; null when the data folder has none. A line without
        /// the date, "THH:mm:ss;...", is a row at that time of every day from start to end, as the
        /// shipped sample data has them (the settlement window asks for today's trades).
        /// </summary>
        public List<Bar> Series(string symbol, DateTime start, DateTime end)
        {
            string file = Path.Combine(Folder, "timeseries", symbol + ".csv");
            if (!File.Exists(file))
            {
                return null;
            }
            List<Bar> bars = new List<Bar>();
            foreach (string line in File.ReadAllLines(file))
            {
                string[] f = line.Split(';');
                if (f.Length < 6 || line.StartsWith("#"))
                {
                    continue;
                }
                IEnumerable<DateTime> times;
                if (f[0].StartsWith("T"))
                {
                    TimeSpan time = TimeSpan.ParseExact(f[0], "'T'hh':'mm':'ss", CultureInfo.InvariantCulture);
                    int days = start == DateTime.MinValue || end == DateTime.MaxValue ? 0 : Math.Max(0, (end.Date - start.Date).Days + 1);
                    times = Enumerable.Range(0, days).Select(d => start.Date.AddDays(d).Add(time));
                }
                else
                {
                    times = new[] { DateTime.ParseExact(f[0], "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture) };
                }
                bars.AddRange(times.Select(t => new Bar
                {
                    Time = t,
                    Open = decimal.Parse(f[1], CultureInfo.InvariantCulture),
                    High = decimal.Parse(f[2], CultureInfo.InvariantCulture),
                    Low = decimal.Parse(f[3], CultureInfo.InvariantCulture),
                    Close = decimal.Parse(f[4], CultureInfo.InvariantCulture),
                    Volume = long.Parse(f[5], CultureInfo.InvariantCulture),
                    Count = f.Length > 6 ? long.Parse(f[6], CultureInfo.InvariantCulture) : 1
                }));
            }
            return bars.OrderBy(b => b.Time).ToList();
        }

        /// <summary>
        /// The yield curves of a country, yields/COUNTRY.csv (lines "yyyy-MM-dd;term;yield"), by
        /// date; empty when the data folder has none.
        /// </summary>
        public SortedDictionary<DateTime, List<KeyValuePair<string, decimal>>> Yields(string country)
        {
            SortedDictionary<DateTime, List<KeyValuePair<string, decimal>>> curves = new SortedDictionary<DateTime, List<KeyValuePair<string, decimal>>>();
            string file = Path.Combine(Folder, "yields", (country ?? "") + ".csv");
            if (!File.Exists(file))
            {
                return curves;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                string[] f = line.Split(';');
                if (f.Length < 3 || line.StartsWith("#"))
                {
                    continue;
                }
                DateTime date = DateTime.ParseExact(f[0].Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                if (!curves.ContainsKey(date))
                {
                    curves[date] = new List<KeyValuePair<string, decimal>>();
                }
                curves[date].Add(new KeyValuePair<string, decimal>(f[1].Trim(), decimal.Parse(f[2], CultureInfo.InvariantCulture)));
            }
            return curves;
        }

        public string UserFile(string user, string name)
        {
            return Path.Combine(Folder, "users", user ?? "", name);
        }

        public IEnumerable<string> Users()
        {
            string folder = Path.Combine(Folder, "users");
            return Directory.Exists(folder) ? Directory.GetDirectories(folder).Select(Path.GetFileName) : Enumerable.Empty<string>();
        }

        /// <summary>
        /// Reads a user's file, lets change alter it and writes it back, under one lock.
        /// </summary>
        public TResult Change<T, TResult>(string user, string name, Func<T, TResult> change) where T : new()
        {
            lock (userFilesLock)
            {
                string file = UserFile(user, name);
                T value = Read<T>(file);
                TResult result = change(value);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (FileStream stream = File.Create(file))
                {
                    serializer.Serialize(stream, value);
                }
                return result;
            }
        }

        public T Read<T>(string file) where T : new()
        {
            lock (userFilesLock)
            {
                if (!File.Exists(file))
                {
                    return new T();
                }
                using (FileStream stream = File.OpenRead(file))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                }
            }
        }
    }
}
