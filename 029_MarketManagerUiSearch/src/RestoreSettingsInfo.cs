/*
 * Bundles the inputs for restoring a search control's settings: whether to load the user's default
 * settings, which sub-control type is meant, and an explicit set of properties.
 */
namespace MarketManager.Ui.Search
{
    public class RestoreSettingsInfo
    {
        public RestoreSettingsInfo()
        {

        }

        /// <summary>
        /// Stores all three arguments exactly as given, with no null check on the properties.
        /// </summary>
        public RestoreSettingsInfo(bool loadUserDefault,ControlType searchSubControlType, SearchSerializableProperties propertiesToLoad)
        {
            loadUserDefaultSettings = loadUserDefault;
            this.propertiesToLoad = propertiesToLoad;
            this.searchSubControlType = searchSubControlType;
        }


        private SearchSerializableProperties propertiesToLoad;
        public SearchSerializableProperties PropertiesToLoad
        {
            get { return propertiesToLoad; }
            set { propertiesToLoad = value; }
        }
        /// <summary>
        /// Starts as true, so the parameterless constructor asks for user defaults, while the other
        /// constructor always overwrites it with its argument.
        /// </summary>
        private bool loadUserDefaultSettings = true;
        public bool LoadUserDefaultSettings
        {
            get { return loadUserDefaultSettings; }
            set { loadUserDefaultSettings = value; }
        }
        
        private ControlType searchSubControlType;
        public ControlType SearchSubControlType
        {
            get { return searchSubControlType; }
            set { searchSubControlType = value; }
        }
    }
}
