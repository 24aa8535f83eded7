/*
 * Loads and stores the quick-search and detail-search preferences through AppUtils.Settings.
 * Permission checks against MainUi.Instance and the Permissions singleton decide which values a
 * user may read and change. ReadSettings fills the fields from named keys, each with a default,
 * and leaves permission-gated fields untouched when the user lacks the permission. SaveSettings
 * writes the fields back under their keys and then calls Save. Autocomplete lives under a newer
 * QUICKSEARCH_AUTOCOMPLETE_V2.0 key; DZ users fall back to the older key until a save removes it.
 * When AppUtils.Settings is null, neither method changes anything, and SaveSettings still returns
 * true.
 */
using System.Collections.Generic;

using static MarketManager.Data.DataCore.Permissions;
using MarketManager.Core.Web;

namespace MarketManager.Ui.Settings.Classes
{
    /// <summary>
    /// This class contains the search settings 
    /// </summary>
    public class Search:ISetting
    {
        public Search()
        {
        }

        #region Members
        /// <summary>
        /// Initialisers are the values before ReadSettings runs, and they stay for gated settings
        /// the user has no permission for. dzSearchOnly, capitalmarketFavorites and
        /// hideInactiveInstruments start false but are read with a default of true, so a permitted
        /// user with no stored value gets true.
        /// </summary>
        private bool smfProviderPreference = false;
        private bool sedexProviderPreference = false;
        private bool bondsSwissQuotesPreference = false;

        //Default wert für neu aufgesetztes Control ist immer true, da alle searchQuikcontrols als Autocompletecontrols gelten sollen
        private bool filterSearchHistory = true;
        /// <summary>
        /// Starts true, but ReadSettings replaces it with the stored value or with the
        /// application-wide default.
        /// </summary>
        private bool autoCompleteInQuickSearch = true;
        private bool dzSearchOnly = false;
        private bool belrelorSearchOnly = false;
        private bool capitalmarketFavorites = false;
        private bool useAdditionalParameterNames = true;
        private bool useAdditionalParameterTickers = true;
        private bool useAdditionalParameterIsin = true;
        private bool useAdditionalParameterWkn = true;
        private bool useAdditionalParameterGalsatoSymbol = true;
        private bool useAdditionalParameterValor = true;
        private bool useAdditionalParameterLEI = true;
        private bool hideInactiveInstruments = false;
        /// <summary>
        /// The value 3 matches the default ReadSettings passes to GetInt for
        /// DETAIL_SEARCH_MAX_COUNT_METADATA_CHECKBOX; the property does no range check.
        /// </summary>
        private int maxCountMetadataCheckBox = 3;
        #endregion

        #region Properties

        public bool UseCapitalMarketFavorites
        {
            get { return capitalmarketFavorites; }
            set { capitalmarketFavorites = value; }
        }

        public bool UseAdditionalParameterNames
        {
            get { return useAdditionalParameterNames; }
            set { useAdditionalParameterNames = value; }
        }

        public bool UseAdditionalParameterTickers
        {
            get { return useAdditionalParameterTickers; }
            set { useAdditionalParameterTickers = value; }
        }

        public bool UseAdditionalParameterIsin
        {
            get { return useAdditionalParameterIsin; }
            set { useAdditionalParameterIsin = value; }
        }

        public bool UseAdditionalParameterWkn
        {
            get { return useAdditionalParameterWkn; }
            set { useAdditionalParameterWkn = value; }
        }

        public bool UseAdditionalParameterGalsatoSymbol
        {
            get { return useAdditionalParameterGalsatoSymbol; }
            set { useAdditionalParameterGalsatoSymbol = value; }
        }

        public bool UseAdditionalParameterValor
        {
            get { return useAdditionalParameterValor; }
            set { useAdditionalParameterValor = value; }
        }

        public bool UseAdditionalParameterLEI
        {
            get { return useAdditionalParameterLEI; }
            set { useAdditionalParameterLEI = value; }
        }

        public bool HideInactiveInstruments
        {
            get { return hideInactiveInstruments; }
            set { hideInactiveInstruments = value; }
        }

        public bool SmfProviderPreference
        {
            get { return smfProviderPreference; }
            set { smfProviderPreference = value; }
        }
        public bool SedexProviderPreference
        {
            get { return sedexProviderPreference; }
            set { sedexProviderPreference = value; }
        }

        public bool BondsSwissQuotesPreference
        {
            get { return bondsSwissQuotesPreference; }
            set { bondsSwissQuotesPreference = value; }
        }

        public bool FilterSearchHistory
        {
            get { return filterSearchHistory; }
            set { filterSearchHistory = value; }
        }

        public bool AutoCompleteInQuickSearch
        {
            get { return autoCompleteInQuickSearch; }
            set { autoCompleteInQuickSearch = value; }
        }

        /// <summary>
        /// Both protected checks return false whenever MainUi.Instance is null, and SaveSettings
        /// then skips the SMF and SEDEX keys.
        /// </summary>
        protected bool IsUserSmfDataPermissioned
        {
            get
            {
                bool isPermissioned = false;
                if (MainUi.Instance != null)
                {
                    isPermissioned = MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.FUNCTION_GROUP_QUOTES_DZBANK_SMF);
                }
                return isPermissioned;
            }
        }

        protected bool IsUserSedexDataPermissioned
        {
            get
            {
                bool isPermissioned = false;
                if (MainUi.Instance != null)
                {
                    isPermissioned = MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.FUNCTION_GROUP_QUOTES_DZBANK_SEDEX);
                }
                return isPermissioned;
            }
        }

        /// <summary>
        /// Returns true if the current user and data server have DZ permissions.
        /// </summary>
        public bool IsDzUser
        {
            get
            {
                bool isDzUser = false;

                if (MainUi.Instance != null)
                {
                    isDzUser = MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned(
                        PermissionableFunction.FUNCTION_GROUP_DZBANK);
                }

                return isDzUser;
            }
        }

        /// <summary>
        /// Gated on MainUi.Instance existing, but the permission is asked of the Permissions
        /// singleton for FUNCTION_QUICKSEARCH_USER, not of the DataCore additional permissions used
        /// by the other checks.
        /// </summary>
        public bool IsCapitalMarketFavoritesPermis
        {
            get
            {
                bool isDzUser = false;

                if (MainUi.Instance != null)
                {
                    isDzUser = MarketManager.Data.DataCore.Permissions.Instance.IsPermissioned( 
                        PermissionableFunction.FUNCTION_QUICKSEARCH_USER);
                }

                return isDzUser;
            }
        }

        public bool DzSearchOnly
        {
            get { return dzSearchOnly; }
            set { dzSearchOnly = value; }
        }

        public bool BELRELORSearchOnly
        {
            get { return belrelorSearchOnly; }
            set { belrelorSearchOnly = value; }
        }


        public int MaxCountMetadataCheckBox
        {
            get { return maxCountMetadataCheckBox; }
            set { maxCountMetadataCheckBox = value; }
        }
        #endregion

        #region load&save

        /// <summary>
        /// Reads each key with an explicit default as the second argument to GetBool or GetInt.
        /// Values that do not depend on a permission are always read when Settings exists.
        /// </summary>
        public void ReadSettings()
        {
            if (MarketManager.Core.AppUtils.Settings != null)
            {
                smfProviderPreference = MarketManager.Core.AppUtils.Settings.GetBool("SMF_PROVIDER_PREFERENCE", false);
                sedexProviderPreference = MarketManager.Core.AppUtils.Settings.GetBool("SEDEX_PROVIDER_PREFERENCE", false);
                bondsSwissQuotesPreference = MarketManager.Core.AppUtils.Settings.GetBool("BND_PREFER_SWISS_QUOTE", false);
                filterSearchHistory = MarketManager.Core.AppUtils.Settings.GetBool("QUICKSEARCH_FILTERHISTORY", true);
                useAdditionalParameterLEI = MarketManager.Core.AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_LEI", true);

                // Gated values are read only with the matching permission. Otherwise the field
                // keeps its current value, which on a fresh object means a non-DZ user keeps
                // dzSearchOnly false from the initialiser.
                if (IsDzUser)
                {
                    dzSearchOnly = MarketManager.Core.AppUtils.Settings.GetBool("DZ_SEARCH_ONLY", true);
                }

                if (IsCapitalMarketFavoritesPermis)
                {
                    capitalmarketFavorites = MarketManager.Core.AppUtils.Settings.GetBool("DETAIL_SEARCH_IS_CAPITAL_MARKET_FAVORITES_CHECKED", true);
                }

                if (IsDzUser)
                {
                    hideInactiveInstruments = MarketManager.Core.AppUtils.Settings.GetBool("DETAIL_SEARCH_HIDE_INACTIV_INSTRUMENTS_CHECKED", true);
                }

                // The application-wide autocomplete default is read with true as its own default.
                // It serves as the fallback for both the new key and the legacy key below.
                bool defaultValueFromConfig = MarketManager.Core.AppUtils.ApplicationSettings.GetBool("QUICKSEARCH_AUTOCOMPLETE_DEFAULT", true);
                if (IsDzUser)
                {
                    // Only DZ users check whether the V2.0 key is present. If the indexer gives
                    // null, the legacy QUICKSEARCH_AUTOCOMPLETE value is read instead, so an older
                    // stored choice still applies until SaveSettings removes that key and writes
                    // V2.0.
                    if (MarketManager.Core.AppUtils.Settings["QUICKSEARCH_AUTOCOMPLETE_V2.0"] != null)
                    {
                        autoCompleteInQuickSearch = MarketManager.Core.AppUtils.Settings.GetBool("QUICKSEARCH_AUTOCOMPLETE_V2.0", defaultValueFromConfig);
                    }
                    else
                    {
                        autoCompleteInQuickSearch = MarketManager.Core.AppUtils.Settings.GetBool("QUICKSEARCH_AUTOCOMPLETE", defaultValueFromConfig);
                    }
                }
                else
                {
                    // Other users read only the V2.0 key, so any value under the legacy key is
                    // ignored for them.
                    autoCompleteInQuickSearch = MarketManager.Core.AppUtils.Settings.GetBool("QUICKSEARCH_AUTOCOMPLETE_V2.0", defaultValueFromConfig);
                }

                useAdditionalParameterNames = MarketManager.Core.AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_NAMES", true);
                useAdditionalParameterTickers = MarketManager.Core.AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_TICKERS", true);
                useAdditionalParameterIsin = MarketManager.Core.AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_ISIN", true);
                useAdditionalParameterWkn = MarketManager.Core.AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_WKN", true);
                useAdditionalParameterGalsatoSymbol = MarketManager.Core.AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_VWDSYMBOL", true);
                useAdditionalParameterValor = MarketManager.Core.AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_VALOR", true);
                // The count is read back as an int; SaveSettings stores it as decimal text, e.g. 3
                // as "3".
                maxCountMetadataCheckBox = MarketManager.Core.AppUtils.Settings.GetInt("DETAIL_SEARCH_MAX_COUNT_METADATA_CHECKBOX", 3);
            }
        }

        /// <summary>
        /// Writes permission-gated keys only when the user holds the matching permission, so values
        /// the user may not change are left as they are in the store. Booleans are stored through
        /// ToString as "True" or "False".
        /// </summary>
        public bool SaveSettings()
        {
            if (MarketManager.Core.AppUtils.Settings != null)
            {
                // SMF permission also controls the Swiss-quote bond preference, so a user with
                // only SEDEX permission cannot change BND_PREFER_SWISS_QUOTE.
                if (IsUserSmfDataPermissioned)
                {
                    MarketManager.Core.AppUtils.Settings["SMF_PROVIDER_PREFERENCE"] = this.SmfProviderPreference.ToString();
                    MarketManager.Core.AppUtils.Settings["BND_PREFER_SWISS_QUOTE"] = bondsSwissQuotesPreference.ToString();
                }
                if (IsUserSedexDataPermissioned)
                {
                    MarketManager.Core.AppUtils.Settings["SEDEX_PROVIDER_PREFERENCE"] = this.SedexProviderPreference.ToString();
                }
                // Removing the legacy key before writing V2.0 means the next ReadSettings for a DZ
                // user finds V2.0 and stops falling back.
                MarketManager.Core.AppUtils.Settings.Remove("QUICKSEARCH_AUTOCOMPLETE");
                MarketManager.Core.AppUtils.Settings["QUICKSEARCH_AUTOCOMPLETE_V2.0"] = this.autoCompleteInQuickSearch.ToString();
                MarketManager.Core.AppUtils.Settings["QUICKSEARCH_FILTERHISTORY"] = this.filterSearchHistory.ToString();

                // These are the same permission gates as in ReadSettings, so a field that was
                // never read for this user is not written back either.
                if (IsDzUser)
                {
                    MarketManager.Core.AppUtils.Settings["DZ_SEARCH_ONLY"] = this.dzSearchOnly.ToString();
                }

                if (IsCapitalMarketFavoritesPermis)
                {
                    MarketManager.Core.AppUtils.Settings["DETAIL_SEARCH_IS_CAPITAL_MARKET_FAVORITES_CHECKED"] = this.capitalmarketFavorites.ToString();
                }

                if (IsDzUser)
                {
                    MarketManager.Core.AppUtils.Settings["DETAIL_SEARCH_HIDE_INACTIV_INSTRUMENTS_CHECKED"] = this.hideInactiveInstruments.ToString();
                }

                // Each detail-search key is removed before its Add, so Add never meets an existing
                // entry for that key.
                MarketManager.Core.AppUtils.Settings.Remove("DETAIL_SEARCH_USE_ADD_PARA_NAMES");
                MarketManager.Core.AppUtils.Settings.Remove("DETAIL_SEARCH_USE_ADD_PARA_TICKERS");
                MarketManager.Core.AppUtils.Settings.Remove("DETAIL_SEARCH_USE_ADD_PARA_ISIN");
                MarketManager.Core.AppUtils.Settings.Remove("DETAIL_SEARCH_USE_ADD_PARA_WKN");
                // VWDCODE, SEDOL and RTS_MAX_COUNT_METADATA_CHECKBOX are removed here and never
                // added again, so every save clears them from the store.
                MarketManager.Core.AppUtils.Settings.Remove("DETAIL_SEARCH_USE_ADD_PARA_VWDCODE");
                MarketManager.Core.AppUtils.Settings.Remove("DETAIL_SEARCH_USE_ADD_PARA_VWDSYMBOL");
                MarketManager.Core.AppUtils.Settings.Remove("DETAIL_SEARCH_USE_ADD_PARA_SEDOL");
                MarketManager.Core.AppUtils.Settings.Remove("DETAIL_SEARCH_USE_ADD_PARA_VALOR");
                MarketManager.Core.AppUtils.Settings.Remove("RTS_MAX_COUNT_METADATA_CHECKBOX");
                MarketManager.Core.AppUtils.Settings.Remove("DETAIL_SEARCH_MAX_COUNT_METADATA_CHECKBOX");
                MarketManager.Core.AppUtils.Settings.Add("DETAIL_SEARCH_USE_ADD_PARA_NAMES", this.useAdditionalParameterNames.ToString());
                MarketManager.Core.AppUtils.Settings.Add("DETAIL_SEARCH_USE_ADD_PARA_TICKERS", this.useAdditionalParameterTickers.ToString());
                MarketManager.Core.AppUtils.Settings.Add("DETAIL_SEARCH_USE_ADD_PARA_ISIN", this.useAdditionalParameterIsin.ToString());
                MarketManager.Core.AppUtils.Settings.Add("DETAIL_SEARCH_USE_ADD_PARA_WKN", this.useAdditionalParameterWkn.ToString());
                // UseAdditionalParameterGalsatoSymbol is stored under the
                // DETAIL_SEARCH_USE_ADD_PARA_VWDSYMBOL key, the same key ReadSettings uses.
                MarketManager.Core.AppUtils.Settings.Add("DETAIL_SEARCH_USE_ADD_PARA_VWDSYMBOL", this.useAdditionalParameterGalsatoSymbol.ToString());
                MarketManager.Core.AppUtils.Settings.Add("DETAIL_SEARCH_USE_ADD_PARA_VALOR", this.useAdditionalParameterValor.ToString());
                MarketManager.Core.AppUtils.Settings.Add("DETAIL_SEARCH_MAX_COUNT_METADATA_CHECKBOX", this.maxCountMetadataCheckBox.ToString());


                // The LEI flag follows the same remove-then-add pattern, kept apart from the block
                // above.
                MarketManager.Core.AppUtils.Settings.Remove("DETAIL_SEARCH_USE_ADD_PARA_LEI");
                MarketManager.Core.AppUtils.Settings.Add("DETAIL_SEARCH_USE_ADD_PARA_LEI", this.useAdditionalParameterLEI.ToString());

                // Save is called once, after all keys have been set, and only inside the null
                // check.
                MarketManager.Core.AppUtils.Settings.Save();
            }
            return true;
        }

        #endregion
    }
}
