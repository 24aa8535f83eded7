namespace MarketManager.Data.Web.XmlInterface {

    /// <summary>
    /// One chart of an economic-event detail: its name, caption and image URL.
    /// </summary>
    public class EconoDayChart {

        private string name;
        private string caption;
        private string url;

        internal EconoDayChart(string name, string caption, string url) {
            this.name = name;
            this.caption = caption;
            this.url = url;
        }

        public string Name {
            get { return name; }
        }

        public string Caption {
            get { return caption; }
        }

        public string Url {
            get { return url; }
        }
    }
}
