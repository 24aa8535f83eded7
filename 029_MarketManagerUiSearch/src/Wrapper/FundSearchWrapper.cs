/*
 * Runs a fund finder search and raises the search-completed event with the results and any hidden
 * metadata update. Each DoSearch draws a fresh key, registers the hidden metadata query, and sends
 * a SearchParameters<FND_Finder> built from the input data. The success callback compares that key
 * with the response's UserData, so only the newest search gets reported. The static properties
 * read the fund-language permission and the stored locale setting through the main UI.
 */
using System;

using MarketManager.Core;
using MarketManager.Data;
using static MarketManager.Data.DataCore.Permissions;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Ui.Search.Wrapper {
    /// <summary>
    /// A wrapper for the SearchControl
    /// </summary>
    public class FundSearchWrapper : WrapperBase<FND_Finder> {

        /// <summary>
        /// Key of the latest DoSearch. It starts empty and is replaced on every search, which is
        /// how the success callback recognises responses to older searches.
        /// </summary>
        string key = "";

        public FundSearchWrapper(): this(null,null) { }

        /// <summary>
        /// Constructor in use for legacy search controls
        /// </summary>
        public FundSearchWrapper(DataCore datacore, FundSearchInputData inputData)
        {
            this.InputData = inputData;

            this.Datacore = datacore;
            SearchType = ControlType.FundSearch;
        }

        /// <summary>
        /// Indicates if the current user can edit the Fund Language or not.
        /// </summary>
        internal static bool CanUserEditFondsLanguage
        {
            get
            {
                // Stays false when MainUi.Instance is null, so the permission lookup runs only
                // when a main UI exists.
                bool value = false;
                if (MainUi.Instance != null)
                {
                    value = MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.FondsLanguage);
                }
                return value;
            }
        }

        /// <summary>
        /// Stores the current locales for the fonds search.
        /// 5.3 Fondssuche locales
        /// </summary>
        internal static string Locales
        {
            get
            {
                // Empty unless the user holds the fund-language permission; otherwise the
                // FONDS_LANGUAGE setting, which itself falls back to an empty string.
                string locales = String.Empty;
                if (CanUserEditFondsLanguage)
                {
                    locales = MarketManager.Core.AppUtils.Settings.GetString("FONDS_LANGUAGE", string.Empty);
                }

                return locales;
            }
        }

        protected override void DoSearch()
        {
            // The key is generated before the null check. Even a call that throws for missing
            // input replaces the key, so a pending response tagged with the old key is then
            // ignored.
            key = SearchKeyGenerator.GetKey();

            if (InputData != null)
            {
                InputData input = InputData;

                // Registers the hidden metadata query before the request is built; the success
                // callback reads the matching update back using input.HiddenMetadataKey.
                AddHiddenMetadataUpdate(input.HiddenMetadataQuery);

                var request = this.CreateRequest(key);
                request.Locales = new[] { "de" };

                request.Add(new SearchParameters<FND_Finder>(input.Id, input.Query, input.Offset, input.Count, input.SortBy, input.Ascending));
                var requestId = Datacore.WebRequestServer.BeginRequest(request);
            }
            else
            {
                throw new Exception("Input Data Required");
            }
        }

        protected override void succeededCallbackFunction(XmlInterfaceRequestBase<object> obj)
        {
            // Only a string UserData is compared. A response with null or non-string user data
            // skips the check and is processed as current.
            if (obj.UserData is string)
            {
                if (key != obj.UserData.ToString())
                {
                    return;
                }
            }

            InputData input = InputData;
            RequestParametersBase parameters;
            SearchParameters<FND_Finder> searchParameters = null;
            if (obj.TryGetValue(input.Id, out parameters))
            {
                searchParameters = (SearchParameters<FND_Finder>) parameters;
            }

            var hiddenMetadataUpdate = GetHiddenMetadataUpdate(obj, input.HiddenMetadataKey);
            var args = new SearchCompletedEventArgs<FND_Finder>(searchParameters, SearchState.CompletedSuccessfully, null, ControlType.FundSearch, InputData, hiddenMetadataUpdate);

            State = SearchState.Ready;
            OnSearchCompleted(args);
        }
    }
}
