/*
 * Keeps one shared settings object that owns the login, application and MscDataCore settings
 * groups. The first read of Instance builds every group and loads it through ReadSettings, and
 * later reads return that same object. AppSettings groups the per-feature sections, creates them
 * all eagerly and keeps a back-reference to its owner. ApplyLanguageOnStartup writes language
 * choices both to the Language section and to the AppUtils.Settings store before saving that
 * store, while SaveSettings persists only the login and MscDataCore groups.
 */
using MarketManager.Core;

namespace MarketManager.Ui.Settings.Classes
{
    public class SettingsObject : ISetting
    {
        #region variables

        /// <summary>
        /// Set on the first read of Instance and never cleared in this class.
        /// </summary>
        private static SettingsObject instance = null;

        /// <summary>
        /// Static, so the flag does not depend on whether Instance has been created yet; it
        /// defaults to false and changes only through CanEditMscDataCoreSettings.
        /// </summary>
        private static bool canEditMscDataCoreSettings = false;
        private Login login = null;
        private MscDataCoreSettings mscDataCoreSettings = null;
        private AppSettings applicationSettings = null;

        #endregion variables

        #region constructors

        /// <summary>
        /// Private, so Instance is the only way to get an object. All three groups are created
        /// before ReadSettings, so its null checks pass and every group is loaded. AppSettings
        /// receives this before mscDataCoreSettings exists.
        /// </summary>
        private SettingsObject()
        {
            login = new Login();
            applicationSettings = new AppSettings(this);
            mscDataCoreSettings = new MscDataCoreSettings();
            ReadSettings();
        }

        #endregion constructors

        #region properties

        public static SettingsObject Instance
        {
            get
            {
                // Only the first call constructs and loads the settings; every later call skips to
                // the return.
                if (instance == null)
                {
                    instance = new SettingsObject();
                }

                return instance;
            }
        }

        public static bool CanEditMscDataCoreSettings
        {
            get { return SettingsObject.canEditMscDataCoreSettings; }
            set { SettingsObject.canEditMscDataCoreSettings = value; }
        }

        public Login Login
        {
            get { return this.login; }
        }

        public AppSettings ApplicationSettings
        {
            get { return this.applicationSettings; }
        }

        internal MscDataCoreSettings MscDataCoreSettings
        {
            get { return mscDataCoreSettings; }
        }

        #endregion properties

        #region public methods

        /// <summary>
        /// Sets the culture and sub-language flag on this object's Language section, saves it, then
        /// sets them again on Instance; when called on Instance, both writes hit the same section.
        /// useSubLanguageForTheScreenerPdf never reaches the Language section and is stored only in
        /// AppUtils.Settings.
        /// </summary>
        public void ApplyLanguageOnStartup(string startUpLanguage, bool useForSubLanguages, bool useSubLanguageForTheScreenerPdf)
        {
            ApplicationSettings.Language.Culture = startUpLanguage;
            ApplicationSettings.Language.UseAppAsSubLanguages = useForSubLanguages;

            ApplicationSettings.Language.SaveSettings();
            Instance.ApplicationSettings.Language.Culture = startUpLanguage;
            Instance.ApplicationSettings.Language.UseAppAsSubLanguages = useForSubLanguages;

            // These language values are read after the culture above has been set, so they reflect
            // the new startUpLanguage.
            AppUtils.Settings["CONVENSYS_LANGUAGE"] = Instance.ApplicationSettings.Language.ConvensysUserLanguage;
            AppUtils.Settings["FONDS_LANGUAGE"] = Instance.ApplicationSettings.Language.FondsPorträtUserLanguage;

            // bool.ToString stores the flags as "True" or "False".
            AppUtils.Settings[Language.USE_AS_SUBLANGUAGES_KEY] = useForSubLanguages.ToString();
            AppUtils.Settings[Language.USE_AS_SUBLANGUAGE_FOR_THE_SCREENER_PDF] = useSubLanguageForTheScreenerPdf.ToString();

            // Nothing written to AppUtils.Settings above is persisted until this call.
            AppUtils.Settings.Save();
        }

        /// <summary>
        /// Only the Language, Gui, News, OptionsMatrix, WarrantMatrix, Search and Pages sections
        /// are read; DataExchange, Chart, Proxy, Portfolio and Convensys keep their state. The
        /// sections are looked up through the properties, so any section replaced through a setter
        /// is the one read.
        /// </summary>
        public void ReadSettings()
        {
            if (login != null)
            {
                login.ReadSettings();
            }

            if (applicationSettings != null)
            {
                applicationSettings.Language.ReadSettings();
                applicationSettings.Gui.ReadSettings();
                applicationSettings.News.ReadSettings();
                applicationSettings.OptionsMatrix.ReadSettings();
                applicationSettings.WarrantMatrix.ReadSettings();
                applicationSettings.Search.ReadSettings();
                applicationSettings.Pages.ReadSettings();

            }

            if (mscDataCoreSettings != null)
            {
                mscDataCoreSettings.ReadSettings();
            }

        }

        /// <summary>
        /// ApplicationSettings is not saved here. The compound &amp;= does not short-circuit, so
        /// MscDataCore settings are still saved after a failed login save. Example: login returns
        /// true and MscDataCore returns false, giving false; if a group is null it is skipped and
        /// counts as success.
        /// </summary>
        public bool SaveSettings()
        {
            bool result = true;
            if (login != null)
            {
                result &= login.SaveSettings();
            }

            if (mscDataCoreSettings != null)
            {
                result &= mscDataCoreSettings.SaveSettings();
            }

            return result;
        }

        #endregion public methods



        #region Subclasses

        /// <summary>
        /// Every section is created in the constructor, so the getters return non-null objects
        /// unless a setter replaces one.
        /// </summary>
        public class AppSettings
        {
            #region variables

            private Language language = null;
            private Gui gui = null;
            private DataExchange dataExchange = null;
            private Chart chart = null;
            private Proxy proxy = null;
            private News news = null;
            private OptionMatrix optionsMatrix = null;
            private WarrantMatrix warrantMatrix = null;
            private Search search = null;
            /// <summary>
            /// Back-reference to the SettingsObject that created this instance, exposed inside the
            /// assembly through Owner.
            /// </summary>
            private SettingsObject owner;
            private Pages pages = null;
            private Portfolio portfolio = null;
            private Convensys convensys = null;

            #endregion variables

            #region constructors

            public AppSettings(SettingsObject owner)
            {
                this.owner = owner;
                language = new Language();
                gui = new Gui();
                dataExchange = new DataExchange();
                chart = new Chart();
                proxy = new Proxy();
                news = new News();
                optionsMatrix = new OptionMatrix();
                warrantMatrix = new WarrantMatrix();
                search = new Search();
                pages = new Pages();
                portfolio = new Portfolio();
                convensys = new Convensys();
            }

            #endregion constructors
            #region Properties

            public Language Language
            {
                get { return language; }
                set { language = value; }
            }

            public Pages Pages
            {
                get { return pages; }
                set { pages = value; }
            }

            public Gui Gui
            {
                get { return gui; }
                set { gui = value; }
            }

            public DataExchange DataExchange
            {
                get { return dataExchange; }
                set { dataExchange = value; }
            }

            public Chart Chart
            {
                get { return chart; }
                set { chart = value; }
            }

            public Proxy Proxy
            {
                get { return proxy; }
                set { proxy = value; }
            }

            public News News
            {
                get { return news; }
                set { news = value; }
            }

            public OptionMatrix OptionsMatrix
            {
                get { return optionsMatrix; }
                set { optionsMatrix = value; }
            }

            public WarrantMatrix WarrantMatrix
            {
                get { return warrantMatrix; }
                set { warrantMatrix = value; }
            }

            public Search Search
            {
                get { return search; }
                set { search = value; }
            }

            public Portfolio Portfolio
            {
                get { return portfolio; }
                set { portfolio = value; }
            }

            public Convensys Convensys
            {
                get { return convensys; }
                set { convensys = value; }
            }

            /// <summary>
            /// The internal setter lets code in this assembly point the sections at a different
            /// owner.
            /// </summary>
            internal SettingsObject Owner
            {
                get { return owner; }
                set { owner = value; }
            }
            #endregion Properties
        }


        #endregion Subclasses
    }
}
