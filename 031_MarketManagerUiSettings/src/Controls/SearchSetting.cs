/*
 * Presents the stored search settings as check boxes and a numeric field, hides the options the
 * user is not permissioned for, and writes the edited values back when Save is called. The
 * constructor builds the controls, sets their captions, loads values and visibility through
 * initializeSettings, then fills the list of search-field boxes and applies the rule that the last
 * checked search field cannot be unchecked. The settings object fetched in initializeSettings is
 * the one Save later writes to, so Save does nothing when it stayed null. The SMF and SEDEX
 * preference boxes exclude each other through their change handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MarketManager.Ui.Settings.Classes;
using MarketManager.Core;
using MarketManager.Ui.Look.Controls;
using static MarketManager.Data.DataCore.Permissions;
using MarketManager.Ui;

namespace MarketManager.Ui.Settings.Controls
{
    public partial class SearchSetting : ConfigurationBaseControl
    {
        /// <summary>
        /// Set in initializeSettings and written back by Save; stays null when no settings instance
        /// exists, which makes initializeSettings stop early and Save a no-op.
        /// </summary>
        private Classes.Search searchObject = null;
        /// <summary>
        /// The seven search-field boxes whose checked count decides which of them may still be
        /// unchecked; filled only after the settings are loaded.
        /// </summary>
        private List<Infragistics.Win.UltraWinEditors.UltraCheckEditor> nameFilterCheckBoxList = new List<Infragistics.Win.UltraWinEditors.UltraCheckEditor>();
        /// <summary>
        /// When true, the SMF and SEDEX handlers return without clearing the other box.
        /// </summary>
        private bool supressCheckEvents = false;

        public SearchSetting(string configName, ConfigurationBaseForm owningForm)
            : base(configName, owningForm)
        {
            InitializeComponent();

            // Runs before the explicit assignments below, so those translated captions take
            // precedence whenever the translation table exists.
            Translator.TranslateTextControls(
                this.Controls,
                TranslationPrefix
                );

            // TransInternal
            if (AppUtils.Translations != null)
            {
                checkSMF.Text = AppUtils.Translations["SMF_PROVIDER_PREFERENCE"];
                checkBND_SwissQuotes.Text = AppUtils.Translations["SETTINGS.BND_PREFER_SWISS_QUOTES"];
                groupBoxCertWarSearch.Text = AppUtils.Translations["SETTINGS.DETAIL_SEARCH_GROUPBOX_CER_WNT"];
                ultraGroupBoxBondSearch.Text = AppUtils.Translations["SETTINGS.DETAIL_SEARCH_GROUPBOX_BND"];
                grpBoxSearchHistory.Text = AppUtils.Translations["SETTINGS.DETAIL_SEARCH_SEARCH_HISTORY"];
                checkAutoComplete.Text = AppUtils.Translations["SETTINGS.QUICKSEARCH_AUTOCOMPLETE"];
                checkFilterHistory.Text = AppUtils.Translations["SETTINGS.QUICKSEARCH_FILTERHISTORY"];
                checkDZSearchOnly.Text = AppUtils.Translations["DZ_SEARCH_ONLY"];
                groupBoxOnlyDZ.Text = AppUtils.Translations["SETTINGS.DETAIL_SEARCH_GROUPBOX_ONLY_DZ"];
                groupBoxFilter.Text = AppUtils.Translations["SETTINGS.DETAIL_SEARCH_GROUPBOX_FILTER"];
                checkNames.Text = AppUtils.Translations["SETTINGS.DETAIL_SEARCH_CHECK_NAMES"];
                checkTickers.Text = AppUtils.Translations["SETTINGS.DETAIL_SEARCH_CHECK_TICKERS"];
                checkIsin.Text = AppUtils.Translations["SETTINGS.DETAIL_SEARCH_CHECK_ISIN"];
                checkWkn.Text = AppUtils.Translations["SETTINGS.DETAIL_SEARCH_CHECK_WKN"];
                checkGalsatoSymbol.Text = AppUtils.Translations["SETTINGS.DETAIL_SEARCH_CHECK_GALSATO_SYMBOL"];
                checkValor.Text = AppUtils.Translations["SETTINGS.DETAIL_SEARCH_CHECK_VALOR"];
                checkLEI.Text = AppUtils.Translations["SETTINGS.DETAIL_SEARCH_CHECK_LEI"];
                ultraLabelFilterWarning.Text = AppUtils.Translations["SETTINGS.DETAIL_SEARCH_WARNING_FILTER_NAME"];
                checkCapitalmarketFavorites.Text = AppUtils.Translations["SETTINGS.DETAIL_SEARCH_CAPITAL_MARKET_FAVORITES_CHECK"];
                checkSEDEX.Text = AppUtils.Translations["SETTINGS.SEDEX_PROVIDER_PREFERENCE"];
                checkBoxInactiveInstruments.Text = AppUtils.Translations["SETTINGS.INACTIVE_INSTRUMENTS"];
                labelMaxCountCheckBox.Text = AppUtils.Translations["SETTINGS.SEARCH_MAX_COUNT_METADATA_CHECKBOX"];
                themeGroupBoxParameterSettings.Text = AppUtils.Translations["SETTINGS.DETAIL_SEARCH_GROUPBOX_PARAMETER_SETTINGS"];
            }

            // Loading fires the filter boxes' change handler while the list is still empty, which
            // leaves every box unchanged; the list is filled next and the enable rule is applied
            // once the loaded states are in place.
            initializeSettings();
            AddCheckBoxesToList();
            SetEnableStateCheckBoxes();
        }

        /// <summary>
        /// False when no main UI instance exists, so the SMF box and the bond search group stay
        /// hidden in that case.
        /// </summary>
        protected bool IsUserSmfDataPermissioned
        {
            get
            {
                bool isPermissioned = false;

                if (MainUi.Instance != null)
                {
                    isPermissioned = MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.DataDeliveryUser_SMF);
                }

                return isPermissioned;
            }
        }

        /// <summary>
        /// Same check as the SMF property, against the SEDEX permission.
        /// </summary>
        protected bool IsUserSedexDataPermissioned
        {
            get
            {
                bool isPermissioned = false;

                if (MainUi.Instance != null)
                {
                    isPermissioned = MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.DataDeliveryUser_Sedex);
                }

                return isPermissioned;
            }
        }

        protected override void initializeSettings()
        {
            base.initializeSettings();

            if (SettingsObject.Instance != null)
            {
                // Re-reads the stored values before they are copied into the controls, so the page
                // starts from the persisted state.
                SettingsObject.Instance.ApplicationSettings.Search.ReadSettings();
                this.searchObject = SettingsObject.Instance.ApplicationSettings.Search;

                if (this.searchObject != null)
                {
                    // SMF
                    checkSMF.Checked = this.searchObject.SmfProviderPreference;
                    checkBND_SwissQuotes.Checked = this.searchObject.BondsSwissQuotesPreference;
                    checkSEDEX.Checked = this.searchObject.SedexProviderPreference;

                    // History
                    checkAutoComplete.Checked = this.searchObject.AutoCompleteInQuickSearch;
                    checkFilterHistory.Checked = this.searchObject.FilterSearchHistory;
                }

                checkSMF.Visible = IsUserSmfDataPermissioned;
                checkSEDEX.Visible = IsUserSedexDataPermissioned;

                // The certificate and warrant group is hidden only when neither provider box is
                // visible.
                groupBoxCertWarSearch.Visible = checkSMF.Visible || checkSEDEX.Visible;

                // Chained assignment: the bond box and its group take the same SMF permission
                // value.
                ultraGroupBoxBondSearch.Visible = checkBND_SwissQuotes.Visible = IsUserSmfDataPermissioned;
            }

            // Without a settings object the remaining controls keep their designer defaults.
            if (this.searchObject == null)
            {
                return;
            }

            // The group holds one box for favorites and two for the user flag checked below; it is
            // shown when at least one of its boxes will be visible.
            if (this.searchObject.IsDzUser || this.searchObject.IsCapitalMarketFavoritesPermis)
            {
                groupBoxOnlyDZ.Visible = true;
            }
            else
            {
                groupBoxOnlyDZ.Visible = false;
            }

            // Hidden boxes are not loaded here and, matching that, Save does not write them back,
            // so their stored values survive a save.
            if (this.searchObject.IsDzUser)
            {
                checkDZSearchOnly.Visible = true;
                checkDZSearchOnly.Checked = this.searchObject.DzSearchOnly;
            }
            else
            {
                checkDZSearchOnly.Visible = false;
            }

            if (this.searchObject.IsDzUser)
            {
                checkBoxInactiveInstruments.Visible = true;
                checkBoxInactiveInstruments.Checked = this.searchObject.HideInactiveInstruments;
            }
            else
            {
                checkBoxInactiveInstruments.Visible = false;
            }

            if (this.searchObject.IsCapitalMarketFavoritesPermis)
            {
                checkCapitalmarketFavorites.Visible = true;
                checkCapitalmarketFavorites.Checked = this.searchObject.UseCapitalMarketFavorites;
            }
            else
            {
                checkCapitalmarketFavorites.Visible = false;
            }

            checkNames.Checked = this.searchObject.UseAdditionalParameterNames;
            checkTickers.Checked = this.searchObject.UseAdditionalParameterTickers;
            checkIsin.Checked = this.searchObject.UseAdditionalParameterIsin;
            checkWkn.Checked = this.searchObject.UseAdditionalParameterWkn;
            checkGalsatoSymbol.Checked = this.searchObject.UseAdditionalParameterGalsatoSymbol;
            checkValor.Checked = this.searchObject.UseAdditionalParameterValor;
            checkLEI.Checked = this.searchObject.UseAdditionalParameterLEI;

            // The editor accepts 3 to 15 per its designer limits.
            numericMaxCountCheckBox.Value = searchObject.MaxCountMetadataCheckBox;
        }

        private void AddCheckBoxesToList()
        {
            this.nameFilterCheckBoxList.Add(checkNames);
            this.nameFilterCheckBoxList.Add(checkTickers);
            this.nameFilterCheckBoxList.Add(checkIsin);
            this.nameFilterCheckBoxList.Add(checkWkn);
            this.nameFilterCheckBoxList.Add(checkGalsatoSymbol);
            this.nameFilterCheckBoxList.Add(checkValor);
            this.nameFilterCheckBoxList.Add(checkLEI);
        }

        /// <summary>
        /// Only checked boxes change; unchecked ones keep their Enabled state, so they can always
        /// be checked.
        /// </summary>
        private void SetEnableStateCheckBoxesInternal(bool status)
        {
            foreach (var item in nameFilterCheckBoxList)
            {
                if (item.Checked)
                    item.Enabled = status;
            }
        }

        /// <summary>
        /// Locks the sole remaining checked box so at least one search field stays selected.
        /// Example: only Names checked gives a count of 1, so Names is disabled; checking ISIN
        /// raises the count to 2 and both become enabled again. With no box checked nothing is
        /// locked.
        /// </summary>
        private void SetEnableStateCheckBoxes()
        {
            int counter = 0;

            foreach (var item in nameFilterCheckBoxList)
            {
                if (item.Checked)
                    counter++;
            }

            if (counter < 2)
                SetEnableStateCheckBoxesInternal(false);
            else
                SetEnableStateCheckBoxesInternal(true);
        }


        /// <summary>
        /// Copies the control values into the settings object and persists them with SaveSettings
        /// at the end.
        /// </summary>
        public override void Save()
        {
            if (this.searchObject != null)
            {
                // SMF
                this.searchObject.SmfProviderPreference = checkSMF.Checked;
                this.searchObject.BondsSwissQuotesPreference = checkBND_SwissQuotes.Checked;
                this.searchObject.SedexProviderPreference = checkSEDEX.Checked;

                // History
                this.searchObject.AutoCompleteInQuickSearch = checkAutoComplete.Checked;
                this.searchObject.FilterSearchHistory = checkFilterHistory.Checked;

                this.searchObject.UseAdditionalParameterNames = checkNames.Checked;
                this.searchObject.UseAdditionalParameterTickers = checkTickers.Checked;
                this.searchObject.UseAdditionalParameterIsin = checkIsin.Checked;
                this.searchObject.UseAdditionalParameterWkn = checkWkn.Checked;
                this.searchObject.UseAdditionalParameterGalsatoSymbol = checkGalsatoSymbol.Checked;
                this.searchObject.UseAdditionalParameterValor = checkValor.Checked;
                this.searchObject.UseAdditionalParameterLEI = checkLEI.Checked;

                // The editor value is read through its string form; a value of 7 becomes "7" and
                // parses to 7.
                int maxCountMetadataCB=3;
                int.TryParse(numericMaxCountCheckBox.Value.ToString(), out maxCountMetadataCB);
                this.searchObject.MaxCountMetadataCheckBox= maxCountMetadataCB;

                // These permission checks mirror the visibility rules in initializeSettings, so
                // values of hidden boxes are never written.
                if (this.searchObject.IsDzUser)
                {
                    this.searchObject.DzSearchOnly = checkDZSearchOnly.Checked;
                }

                if (this.searchObject.IsCapitalMarketFavoritesPermis)
                {
                    this.searchObject.UseCapitalMarketFavorites = checkCapitalmarketFavorites.Checked;
                }

                if (this.searchObject.IsDzUser)
                {
                    this.searchObject.HideInactiveInstruments = checkBoxInactiveInstruments.Checked;
                }


                this.searchObject.SaveSettings();
            }
        }

        /// <summary>
        /// Wired in the designer to each of the seven search-field boxes, so any change recounts
        /// the checked fields.
        /// </summary>
        private void checkFilter_AfterCheckStateChanged(object sender, EventArgs e)
        {
            SetEnableStateCheckBoxes();
        }

        /// <summary>
        /// Checking SMF clears SEDEX; the resulting SEDEX change sees an unchecked box and does
        /// nothing, so the handlers do not loop. Unchecking either leaves the other alone, so both
        /// may be off.
        /// </summary>
        private void checkSMF_CheckedChanged(object sender, EventArgs e)
        {
            if (this.supressCheckEvents)
            {
                return;
            }

            if (checkSMF.Checked)
            {
                checkSEDEX.Checked = false;
            }
        }

        /// <summary>
        /// Mirror of the SMF handler: checking SEDEX clears SMF.
        /// </summary>
        private void checkSEDEX_CheckedChanged(object sender, EventArgs e)
        {
            if (this.supressCheckEvents)
            {
                return;
            }

            if (checkSEDEX.Checked)
            {
                checkSMF.Checked = false;
            }
        }
    }
}
