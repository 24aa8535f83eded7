/*
 * Keeps the Convensys request priority list as one comma-separated string and loads or stores it
 * under CONVENSYS_PRIORITY_REQUEST_LIST in AppUtils.Settings.
 */
namespace MarketManager.Ui.Settings.Classes
{
    using System.Text;

    using MarketManager.Core;

    public class Convensys : ISetting
    {
        private string requestPriorities = "";

        #region views
        /// <summary>
        /// zu bearbeitenden Schlüssel
        /// </summary>
        public string RequestPriorities
        {
            get { return this.requestPriorities; }
            set { this.requestPriorities = value; }
        }

        #endregion views

        #region ISetting Member

        public void ReadSettings()
        {
            if (AppUtils.Settings != null)
            {
                // The string is kept unsplit; with no stored value it falls back to a three-entry
                // default list.
                this.requestPriorities = AppUtils.Settings.GetString("CONVENSYS_PRIORITY_REQUEST_LIST", "BeNeLux,Italy,Standard");
            }
        }

        public bool SaveSettings()
        {
            if (AppUtils.Settings != null)
            {
                AppUtils.Settings["CONVENSYS_PRIORITY_REQUEST_LIST"] = this.requestPriorities;
                AppUtils.Settings.Save();
            }

            // Returns true whether or not a store was present.
            return true;
        }
        #endregion ISetting Member
    }
}
