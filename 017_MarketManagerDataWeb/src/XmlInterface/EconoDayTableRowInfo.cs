/*
 * Plain holder pairing a header text with a suffix, both settable after construction.
 */
namespace MarketManager.Data.Web.XmlInterface {
    public class EconoDayTableRowInfo {
        /// <summary>
        /// The empty defaults are replaced by the constructor arguments, which may be null.
        /// </summary>
        private string headerText = "";
        private string suffix = "";

        public EconoDayTableRowInfo(string headerText, string suffix) {
            this.HeaderText = headerText;
            this.Suffix = suffix;
        }

        public string HeaderText {
            get {
                return headerText;
            }
            set {
                headerText = value;
            }
        }
        public string Suffix {
            get {
                return suffix;
            }
            set {
                suffix = value;
            }
        }
    }
}
