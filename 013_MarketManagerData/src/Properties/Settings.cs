// Written from its callers: the project's settings class (Settings.settings is lost). Its callers
// set the Reuters service's Url from the UrlManager alias REUTERSWEBSERVICE; the default here only
// has to be an address (the proxy's constructor sets it first, and an empty one throws).
namespace MarketManager.Data.Properties {
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1/reuters/")]
        public string MarketManager_Data_ReutersDataService_ReutersService {
            get {
                return ((string)(this["MarketManager_Data_ReutersDataService_ReutersService"]));
            }
        }
    }
}
