// Written from its callers: the project's settings class (Settings.settings is lost). The Reuters
// service's URL is left empty here: its callers set Url from the UrlManager alias REUTERSWEBSERVICE.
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
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MarketManager_Data_ReutersDataService_ReutersService {
            get {
                return ((string)(this["MarketManager_Data_ReutersDataService_ReutersService"]));
            }
        }
    }
}
