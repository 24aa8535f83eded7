/*
 * Keeps the language choices: the application culture, ordered sub-language lists for the
 * FondsPorträt and Convensys content, and the language for TheScreener PDFs. ReadSettings fills
 * the fields from AppUtils.Settings, the UI changes them through the properties, and SaveSettings
 * writes back only what the current user's permissions allow. When the application language is
 * used as the sub-language, the current culture is moved to the front of both sub-language lists.
 * Events tell listeners when the culture, the sub-language flag or the PDF language choice
 * changes. GetLanguageInfos turns a stored comma-separated language list into display entries.
 */
using MarketManager.Core;
using static MarketManager.Data.DataCore.Permissions;
using MarketManager.Ui.Images;
using MarketManager.Ui.Settings.Controls.Application;
using System;
using System.Collections.Generic;

namespace MarketManager.Ui.Settings.Classes
{
	public class Language : ISetting
	{
        /// <summary>
        /// These static fields hold the settings keys used in ReadSettings and SaveSettings.
        /// </summary>
        internal static string USE_AS_SUBLANGUAGES_KEY = "USE_APP_AS_SUBLANGUAGES";
        public static string TheScreenerPdfLanguageKey = "THE_SCREENER_PDF_LANGUAGE";
        public static string USE_AS_SUBLANGUAGE_FOR_THE_SCREENER_PDF = "USE_APP_AS_SUBLANGUAGE_FOR_THE_SCREENER_PDF";

        /// <summary>
        /// Raised when either Culture or UseAppAsSubLanguages actually changes. The event args are
        /// always null.
        /// </summary>
        public event EventHandler AppAsSubLanguagesChanged;
        /// <summary>
        /// Receives the language the PDF should use: Culture when the application language applies,
        /// otherwise TheScreenerPdfLanguage.
        /// </summary>
        public event HandlerLanguageChanged LanguageForTheScreenerPdfChanged;
        public delegate void HandlerLanguageChanged(string newLanguage);
        private string culture;

        private bool useSystemFormatInfo = false;

        /// <summary>
        /// Workspace backup count. It starts at 2, and ReadSettings reloads it with the same
        /// default.
        /// </summary>
        private int countBackups = 2;

        /// <summary>
        /// When false, SaveSettings leaves the stored culture untouched.
        /// </summary>
        private bool isCultureSetted = true;

        private bool useAppAsSubLanguages = false;
        private bool useAppAsLanguageForTheScreenerPdf = true;

        /// <summary>
        /// Comma-separated language codes in order of preference, such as "de,nl,en,fr". The
        /// Convensys list below has the same form.
        /// </summary>
        private string fondsPorträtUserLanguage;

        private string convensysUserLanguage;
        
        private string theScreenerPdfLanguage;

        #region Properties...

        public int CountBackups
        {
            get { return countBackups; }
            set { countBackups = value; }
        }

        public string Culture
        {
            get { return culture; }
            set
            {
                // Listeners are only notified on a real change, so assigning the current culture
                // again does nothing.
                if (value != culture)
                {
                    culture = value;

                    if (AppAsSubLanguagesChanged != null)
                    {
                        AppAsSubLanguagesChanged(this, null);
                    }
                }
            }
        }

        public string FondsPorträtUserLanguage
        {
            get { return fondsPorträtUserLanguage; }
            set { fondsPorträtUserLanguage = value; }
        }

        public string ConvensysUserLanguage
        {
            get { return convensysUserLanguage; }
            set { convensysUserLanguage = value; }
        }

        public string TheScreenerPdfLanguage
        {
            get { return theScreenerPdfLanguage; }
            set { theScreenerPdfLanguage = value; }
        }

        public bool UseSystemFormatInfo
		{
			get { return useSystemFormatInfo; }
			set { useSystemFormatInfo = value; }
		}

		public bool IsCultureSetted
		{
			get { return isCultureSetted; }
			set { isCultureSetted = value; }
		}

        public bool UseAppAsSubLanguages
        {
            get
            {
                // Without permission to edit either the Fonds or the Convensys language, this
                // always reports false, whatever the stored flag says.
                return CanUserEditFondsLanguage || CanUserEditConvensysLanguage ? useAppAsSubLanguages : false;
            }
            set
            {
                if (useAppAsSubLanguages != value)
                {

                    useAppAsSubLanguages = value;
                    if (AppAsSubLanguagesChanged != null)
                    {
                        AppAsSubLanguagesChanged(this, null);
                    }
                }

                // The re-sort runs whenever the stored flag is true, even if this assignment did
                // not change it, so setting true again moves a newly chosen culture to the front.
                if (useAppAsSubLanguages)
                {
                    ResortSubLanguages(ref fondsPorträtUserLanguage);
                    ResortSubLanguages(ref convensysUserLanguage);
                }
            }
        }

        public bool UseAppAsLanguageForTheScreenerPdf
        {
            get
            {
                // Users who may not edit the PDF language always get true, so the PDF follows the
                // application language.
                return LanguageChooserBase.CanUserEditTheScreenerPdfLanguage ? useAppAsLanguageForTheScreenerPdf : true;
            }
            set
            {
                // This setter assigns and notifies without checking for a change, so every
                // assignment raises LanguageForTheScreenerPdfChanged.
                useAppAsLanguageForTheScreenerPdf = value;
                if (LanguageForTheScreenerPdfChanged != null)
                {
                    if (value)
                    {
                        LanguageForTheScreenerPdfChanged(Culture);
                    }
                    else
                    {
                        LanguageForTheScreenerPdfChanged(TheScreenerPdfLanguage);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the current culture to the front of a comma-separated list and removes every other
        /// copy of it. Example: culture "en" and list "de,nl,en,fr" give "en,de,nl,fr". If the
        /// culture was not in the list, it is still added, so "de,fr" becomes "en,de,fr".
        /// </summary>
        private void ResortSubLanguages(ref string subLanguageList)
        {
            var tmpLanguages = subLanguageList.Split(',');
            List<string> languages = new List<string>();
            foreach (var item in tmpLanguages)
            {
                // The match is exact and case-sensitive, so "EN" would not be treated as the
                // culture "en".
                if (!item.Equals(culture))
                {
                    languages.Add(item);
                }
            }

            languages.Insert(0, culture);

            // The ref parameter writes the result straight into the backing field, so the property
            // setters and their logic are bypassed.
            subLanguageList = string.Join(",", languages.ToArray());
        }
        #endregion

        #region Ctor...

        public Language()
        {
        }
        #endregion

        #region ISettings implementation
        public void ReadSettings()
		{
			if (AppUtils.Settings != null)
			{
				// Language
                Culture = string.IsNullOrEmpty(AppUtils.Settings.TempCulture) ? 
                    AppUtils.Settings.GetString("CULTURE", "de") : AppUtils.Settings.TempCulture;

                FondsPorträtUserLanguage = AppUtils.Settings.GetString("FONDS_LANGUAGE", "de,nl,en,fr");
                ConvensysUserLanguage = AppUtils.Settings.GetString("CONVENSYS_LANGUAGE", "de,nl,en,fr");
                // The fields below are set directly, so no events fire and no re-sort happens
                // while reading.
                useSystemFormatInfo = AppUtils.Settings.GetBool("USE_SYSTEM_FORMATINFOS", false);
				countBackups = AppUtils.Settings.GetInt("BACKUP_WORKSPACE_COUNT", 2);
				useAppAsSubLanguages = AppUtils.Settings.GetBool(USE_AS_SUBLANGUAGES_KEY, false);
				useAppAsLanguageForTheScreenerPdf = AppUtils.Settings.GetBool(USE_AS_SUBLANGUAGE_FOR_THE_SCREENER_PDF, true);
                // This must run after Culture is set, because a missing PDF language defaults to
                // the culture that was just read.
                theScreenerPdfLanguage = AppUtils.Settings.GetString(TheScreenerPdfLanguageKey, Culture);
			}
		}

        /// <summary>
        /// This is false whenever MainUi.Instance is null, so without a running UI the Fonds list
        /// is neither saved nor re-sorted.
        /// </summary>
        protected bool CanUserEditFondsLanguage
        {
            get
            {
                bool canEdit = false;
                if (MainUi.Instance != null)
                {
                    canEdit = MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.CanEditFondsLanguage);
                }
                return canEdit;
            }
        }

        public static bool CanUserEditConvensysLanguage
        {
            get
            {
                bool canEdit = false;
                if (MainUi.Instance != null)
                {
                    canEdit = MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.CanEditConvensysLanguage);
                }
                return canEdit;
            }
        }

        public bool SaveSettings()
		{
			if (AppUtils.Settings != null)
			{
				// Language
				if (IsCultureSetted)
				{
					// The culture goes only to TempCulture, and only when IsCultureSetted is true
					// and the culture is non-empty. This method does not write the "CULTURE" key.
					if (!string.IsNullOrEmpty(Culture))
					{
                        AppUtils.Settings.TempCulture =  Culture;
					}
				}
                // Each language list is written only when the user has the matching permission.
                // Otherwise the stored value stays as it was.
                if (CanUserEditFondsLanguage)
                {
                    AppUtils.Settings["FONDS_LANGUAGE"] = FondsPorträtUserLanguage;
                }
                if (CanUserEditConvensysLanguage)
                {
                    AppUtils.Settings["CONVENSYS_LANGUAGE"] = ConvensysUserLanguage;
                }
                if (LanguageChooserBase.CanUserEditTheScreenerPdfLanguage)
                {
                    AppUtils.Settings[USE_AS_SUBLANGUAGE_FOR_THE_SCREENER_PDF] = useAppAsLanguageForTheScreenerPdf.ToString();
                    AppUtils.Settings[TheScreenerPdfLanguageKey] = theScreenerPdfLanguage;
                }
                AppUtils.Settings["USE_SYSTEM_FORMATINFOS"] = UseSystemFormatInfo.ToString();
                // -1 is passed as the default to detect a missing key: then the entry is added,
                // otherwise it is overwritten.
                int count = AppUtils.Settings.GetInt("BACKUP_WORKSPACE_COUNT", -1);
                if (count == -1)
                {
                    AppUtils.Settings.Add("BACKUP_WORKSPACE_COUNT", countBackups.ToString());
                }
                else
                {
                    AppUtils.Settings["BACKUP_WORKSPACE_COUNT"] = countBackups.ToString();
                }
                // This goes through the getter, so a user with neither edit permission saves
                // false.
                AppUtils.Settings[USE_AS_SUBLANGUAGES_KEY] = UseAppAsSubLanguages.ToString();
                AppUtils.Settings.Save();
			}
			// Reports success even when there is no settings store and nothing was written.
			return true;
		}
        #endregion

        #region Public static...

        /// <summary>
        /// Reads a list of language codes from AppUtils.ApplicationSettings and builds one entry
        /// per known code, in the stored order. Unknown codes are skipped, and repeated codes give
        /// repeated entries, so "fr,xx,de" yields French then German.
        /// </summary>
        public static List<LanguageInfo> GetLanguageInfos(string key, string defaultValue)
        {
            List<string> values = AppUtils.ApplicationSettings.GetSettingsList(key, defaultValue);

            var result = new List<LanguageInfo>();
            foreach (var langKey in values)
            {
                switch (langKey)
                {
                    case "de":
                        result.Add(new LanguageInfo(langKey, AppUtils.Translations != null ? AppUtils.Translations["Deutsch"] : "Deutsch",
                            ImageHelper.GetCountryFlags(ImageHelper.CountryFlagSize.Normal)["de"]));
                        break;
                    case "en":
                        result.Add(new LanguageInfo(langKey, AppUtils.Translations != null ? AppUtils.Translations["Englisch"] : "Englisch",
                            ImageHelper.GetCountryFlags(ImageHelper.CountryFlagSize.Normal)["gb"]));
                        break;
                    case "nl":
                        result.Add(new LanguageInfo(langKey, AppUtils.Translations != null ? AppUtils.Translations["Niederländisch"] : "Niederländisch",
                            ImageHelper.GetCountryFlags(ImageHelper.CountryFlagSize.Normal)["nl"]));
                        break;
                    case "fr":
                        result.Add(new LanguageInfo(langKey, AppUtils.Translations != null ? AppUtils.Translations["Französisch"] : "Französisch",
                            ImageHelper.GetCountryFlags(ImageHelper.CountryFlagSize.Normal)["fr"]));
                        break;
                    case "it":
                        result.Add(new LanguageInfo(langKey, AppUtils.Translations != null ? AppUtils.Translations["Italienisch"] : "Italienisch",
                            ImageHelper.GetCountryFlags(ImageHelper.CountryFlagSize.Normal)["it"]));
                        break;
                }
            }
            return result;  
        }
        #endregion
    }
}
