/*
 * Holds one favorites entry: a replaceable list of instrument strings and an editable title, plus
 * a key and query set only by the constructor.
 */
using System.Collections.Generic;

namespace MarketManager.Ui.Quotelist.CapitalMarketFavorites
{
    public class CapitalMarketFavoritesElement
    {
        /// <summary>
        /// Stays null until a caller assigns Instruments, since the constructor never sets it.
        /// </summary>
        private List<string> instruments;
        private string title;
        private string key;
        private string query;

        public List<string> Instruments
        {
            get { return instruments; }
            set { instruments = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string Key
        {
            get { return key; }
        }

        public string Query
        {
            get { return query; }
        }

        /// <summary>
        /// False for both a null and an empty title, so "" counts as untitled.
        /// </summary>
        public bool HasTitle
        {
            get { return !string.IsNullOrEmpty(title); }
        }

        public CapitalMarketFavoritesElement(string key, string title, string query)
        {
            this.key = key;
            this.title = title;
            this.query = query;
        }

    }
}
