/*
 * Keeps one list-valued setting in memory. The constructor passes the key, the default string and
 * the separator to Settings.GetSettingsList to fill ValueList. SaveSettings joins the list back
 * with the same separator, stores it under the key and saves the settings store.
 */
using System.Collections.Generic;

namespace MarketManager.Core
{
    public class ControlListSettings : SettingsBase
    {
        private string key;
        private string defaultValue;
        private char separator;
        private List<string> valueList;

        public ControlListSettings(string key, string defaultValue, char separator)
        {
            this.key = key;
            this.defaultValue = defaultValue;
            this.separator = separator;

            // The constructor reads at once and uses AppUtils.Settings without a null check, so
            // AppUtils.Initialize must have run before construction.
            ReadSettings();
        }

        public List<string> ValueList
        {
            get 
            { 
                return this.valueList; 
            }            
            set 
            { 
                this.valueList = value; 
            }
        }

        public void ReadSettings()
        {
            this.valueList = AppUtils.Settings.GetSettingsList(this.key, this.defaultValue, this.separator);
        }

        public bool SaveSettings()
        {
            if (AppUtils.Settings != null)
            {
                // Example: with separator ';' and the list [A, B], the stored value is "A;B". The
                // method always returns true, even when Settings is null and nothing is written.
                AppUtils.Settings[this.key] = string.Join(System.Convert.ToString(this.separator), this.valueList.ToArray());
                AppUtils.Settings.Save();
            }
            return true;
        }

    }

}
