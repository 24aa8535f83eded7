// Part of the HTTP stand-in (see HttpServer): the data folder it answers from.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace MarketServer.Http
{
    /// <summary>
    /// The files of the data folder:
    /// instruments.xml (&lt;instrument symbol isin wkn name type iid market currency/&gt;),
    /// timeseries/SYMBOL.csv (lines "yyyy-MM-ddTHH:mm:ss;open;high;low;close;volume", Frankfurt time),
    /// users/USER/ (alerts.xml, watchlists.xml, permissions.xml) and convensys/ (fieldmap.xml,
    /// translations_LOCALE.xml).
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
                    case "market": return Market;
                    case "currency": return Currency;
                    default: return null;
                }
            }
        }

        public class Bar
        {
            public DateTime Time;
            public decimal Open, High, Low, Close;
            public long Volume;
        }

        public List<Instrument> Instruments()
        {
            string file = Path.Combine(Folder, "instruments.xml");
            if (!File.Exists(file))
            {
                return new List<Instrument>();
            }
            return XElement.Load(file).Elements("instrument").Select(e => new Instrument
            {
                Symbol = (string)e.Attribute("symbol"),
                Isin = (string)e.Attribute("isin"),
                Wkn = (string)e.Attribute("wkn"),
                Name = (string)e.Attribute("name"),
                Type = (string)e.Attribute("type"),
                Iid = (string)e.Attribute("iid"),
                Market = (string)e.Attribute("market"),
                Currency = (string)e.Attribute("currency")
            }).ToList();
        }

        /// <summary>
        /// The series of a symbol in time order; null when the data folder has none.
        /// </summary>
        public List<Bar> Series(string symbol)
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
                bars.Add(new Bar
                {
                    Time = DateTime.ParseExact(f[0], "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture),
                    Open = decimal.Parse(f[1], CultureInfo.InvariantCulture),
                    High = decimal.Parse(f[2], CultureInfo.InvariantCulture),
                    Low = decimal.Parse(f[3], CultureInfo.InvariantCulture),
                    Close = decimal.Parse(f[4], CultureInfo.InvariantCulture),
                    Volume = long.Parse(f[5], CultureInfo.InvariantCulture)
                });
            }
            return bars.OrderBy(b => b.Time).ToList();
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
