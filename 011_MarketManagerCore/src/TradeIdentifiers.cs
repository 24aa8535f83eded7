using System.Collections.Generic;
using System.IO;

namespace MarketManager.Core
{
    /// <summary>
    /// Trade identifier names by number and numbers by name, from Properties/TradeIdentifiers.xml
    /// beside the program (Key is the number, Value the name).
    /// </summary>
    public class TradeIdentifiers
    {
        private Dictionary<int, string> names = new Dictionary<int, string>();
        private Dictionary<string, int> ids = new Dictionary<string, int>();

        public TradeIdentifiers()
        {
            Dictionary<string, string> entries = new Dictionary<string, string>();

            if (AppUtils.Settings != null)
            {
                SettingsBase.ReadFile(Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.DefaultProperties, false), "TradeIdentifiers.xml"), entries);
            }

            foreach (KeyValuePair<string, string> entry in entries)
            {
                int id;

                if (int.TryParse(entry.Key, out id))
                {
                    names[id] = entry.Value;
                    ids[entry.Value] = id;
                }
            }
        }

        /// <summary>
        /// Null for an unknown number.
        /// </summary>
        public string this[int id]
        {
            get { string name; return names.TryGetValue(id, out name) ? name : null; }
        }

        /// <summary>
        /// -1 for an unknown name.
        /// </summary>
        public int this[string name]
        {
            get { int id; return name != null && ids.TryGetValue(name, out id) ? id : -1; }
        }
    }
}
