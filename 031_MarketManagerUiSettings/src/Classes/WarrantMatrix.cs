using System.Text;


namespace MarketManager.Ui.Settings.Classes
{
    /// <summary>
    /// This class contains the warrant matrix settings.
    /// </summary>
    public class WarrantMatrix : ISetting
    {
        #region Members

        /// <summary>
        /// The whole display order is kept as one string and is written back unchanged.
        /// </summary>
        private string exchangeDisplayOrder;

        //keys fuer die handelsplatzreihenfolge in ISetting und im Profil
        private const string settingsKey_exchangeDisplayOrder = "WARRANTMATRIX_EXCHANGE_DISPLAYORDER";

        public string ExchangeDisplayOrder
        {
            get
            {
                return exchangeDisplayOrder;
            }
            set
            {
                exchangeDisplayOrder = value;
            }
        }

        private string SettingsKey_exchangeDisplayOrder
        {
            get
            {
                return settingsKey_exchangeDisplayOrder;
            }
        }

        #endregion

        #region IF: ISetting

        /// <summary>
        /// Read settings in UI variables 
        /// </summary>
        public void ReadSettings()
        {
            if (MarketManager.Core.AppUtils.Settings != null)
            {
                // An empty string is used when the key has never been stored.
                exchangeDisplayOrder = MarketManager.Core.AppUtils.Settings.GetString(SettingsKey_exchangeDisplayOrder, "");
            }
        }

        /// <summary>
        /// Write UI variables in settings and save them
        /// </summary>
        /// <returns></returns>
        public bool SaveSettings()
        {
            if (MarketManager.Core.AppUtils.Settings != null)
            {
                // Stored under the same key that ReadSettings uses. Save then persists the whole
                // settings store.
                MarketManager.Core.AppUtils.Settings[SettingsKey_exchangeDisplayOrder] = this.exchangeDisplayOrder;
                MarketManager.Core.AppUtils.Settings.Save();
            }
            return true;
        }
        #endregion
    }
}
