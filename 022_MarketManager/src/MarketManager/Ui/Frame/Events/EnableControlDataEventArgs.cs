using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MarketManager.Core;
using MarketManager.Data.Alert.EventArgs;
using MarketManager.Data.GenericServers.Messages.Alerts;
using MarketManager.Ui.Settings.Controls;

namespace MarketManager.Ui.Frame.Events
{
    /// <summary>Diese eventArgs werden verwendet um enablen bzw. disablen von Controls zu event steuern.
    /// </summary>
    public class EnableControlDataEventArgs : EventArgs
    {
        private readonly List<Control> m_disabledControls;
        private readonly List<Control> m_enabledControls;
        
        /// <summary>Liste an enablbaren Controls.
        /// </summary>
        public List<Control> EnabledControls
        {
            get { return m_enabledControls; }
        }
        
        /// <summary>Liste an disablten Controls.
        /// </summary>
        public List<Control> DisabledControls
        {
            get { return m_disabledControls; }
        }

        /// <summary>Konstruktor.
        /// </summary>
        /// <param name="disabledControls">Liste an disable Controls.</param>
        /// <param name="enabledControls">Liste enabler Controls.</param>
        public EnableControlDataEventArgs(List<Control> disabledControls, List<Control> enabledControls)
        {
            // The lists are stored as given, not copied, so later changes to them are visible
            // through these properties.
            m_disabledControls = disabledControls;
            m_enabledControls = enabledControls;
        }
    }
}
