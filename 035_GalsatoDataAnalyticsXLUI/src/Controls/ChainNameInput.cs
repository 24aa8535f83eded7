/*
 * Collects a chain name in an upper-casing editor, checks that it is not empty, and stores it
 * under a key made of the editor's Name plus SettingsSuffix. Settings are loaded in the
 * constructor and again on Load, and loading and saving are both skipped while ExcelAddin.Instance
 * is null. Each change to the editor's value is passed on to OnInputStateChanged subscribers.
 */
using Infragistics.Win.UltraWinEditors;
using MarketManager.Core;
using System;
using System.Collections.Generic;
using Galsato.DataAnalyticsXL.UI.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    public partial class ChainNameInput : System.Windows.Forms.UserControl, ISettingsControl
    {
        public ChainNameInput()
        {
            InitializeComponent();
            LoadSettings();
        }

        /// <summary>
        /// An empty returned list means the input is valid; an empty value adds the translated
        /// error and marks the editor as in error.
        /// </summary>
        public List<string> ValidateInput()
        {
            List<string> messages = new List<string>();
            messages.Clear();

            if (tbChainName.Value.ToString().Equals(""))
            {
                messages.Add(translations.GetString("ERROR_INPUT_CHAIN"));
                tbChainName.IsError = true;
            }
            
            return messages;
        }
        #region ISettingsControl Members
        public void SaveSettings()
        {   if (ExcelAddin.Instance != null)
            {
                // The key works out to "tbChainName_ChainNameInput".
                ExcelAddin.Instance.SaveSetting(tbChainName.Name + SettingsSuffix, tbChainName.Text);
            }
        }

        public void LoadSettings()
        {   if (ExcelAddin.Instance != null)
            {
                tbChainName.Text = AppUtils.Settings.GetString(tbChainName.Name + SettingsSuffix, "");
            }
        }

        public string SettingsSuffix
        {
            get
            {
                return "_ChainNameInput";
            }
        }


        #endregion
            
        private void ChainNameInput_Load(object sender, EventArgs e)
        {
            LoadSettings();
        }

        private void tbChainName_ValueChanged(object sender, System.EventArgs e)
        {
            // The event is raised only when it has subscribers.
            if(OnInputStateChanged != null)
            {
                OnInputStateChanged(this, EventArgs.Empty);
            }
        }
    }
}
