/*
 * Carries event data naming the ISetting object that changed and the key of the changed property.
 * Both values can be given to the constructor or set later through the read-write properties; with
 * the parameterless constructor both stay null.
 */
using System;
using MarketManager.Core;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinListView;

namespace MarketManager.Ui.Settings.Classes
{
    /// <summary>
    /// Event data for a changed setting
    /// </summary>
    public class SettingChangedEventArgs : EventArgs
    {
        #region Members
        ISetting settingObject;
        string changedPropertyKey;
        #endregion

        /// <summary>
        /// C'tor for a setting event
        /// </summary>
        public SettingChangedEventArgs()
        { }

        /// <summary>
        /// Stores both arguments as given, with no null checks; propertyKey becomes
        /// ChangedPropertyKey.
        /// </summary>
        public SettingChangedEventArgs(ISetting settingObject, string propertyKey)
        {
            this.settingObject = settingObject;
            this.changedPropertyKey = propertyKey;
        }

        public ISetting SettingsObject
        {
            get { return settingObject; }
            set { settingObject = value; }
        }

        public string ChangedPropertyKey
        {
            get { return changedPropertyKey; }
            set { changedPropertyKey = value; }
        }
    }

}
