/*
 * Holds the details of one release (its id, highlight text, consensus notes, a table and a list of
 * charts), set once by the internal constructor and exposed read-only. ChartString turns the chart
 * list into an HTML fragment of image tags.
 */
namespace MarketManager.Data.Web.XmlInterface {
    public class EconoDayDetails {
        private string releaseId;
        private string highlights;
        private string consensusNotes;
        private EconoDayTable table;
        private EconoDayChart[] charts = new EconoDayChart[0];

        internal EconoDayDetails(string releaseId, string highlights, string consensusNotes, EconoDayTable table, EconoDayChart[] charts) {
            this.releaseId = releaseId;
            this.highlights = highlights;
            this.consensusNotes = consensusNotes;
            this.table = table;
            // The argument replaces the empty-array default as given.
            this.charts = charts;
        }

        public string ReleaseId {
            get { return releaseId; }
        }
        public string Highlights {
            get { return highlights; }
        }
        public string ConsensusNotes {
            get { return consensusNotes; }
        }
        public EconoDayTable Table {
            get { return table; }
        }
        public EconoDayChart[] Charts {
            get { return charts; }
        }
        /// <summary>
        /// Each chart adds an img tag for its Url followed by two line breaks, so two charts give
        /// two such blocks in list order, and an empty list gives an empty string.
        /// </summary>
        public string ChartString {
            get {
                string chartString = "";
                foreach(EconoDayChart chart in this.Charts){
                    chartString += string.Format("<img src=\"{0}\"><br/><br/>", chart.Url);
                }
                return chartString;
            }
        }

    }

}
