/*
 * Event data naming the configuration setting a notification concerns: a config name fixed at
 * construction, a field chosen from the nested enum, and a message. Field and Message keep public
 * setters, so code holding the instance can change both after it is built, while ConfigName stays
 * as constructed.
 */
using System;

namespace MarketManager.Data.Contribution.Core
{
#region Specific Events
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CoreConfigurationEventArgs : EventArgs 
    {
        /// <summary>
        /// Members take implicit values counting up from zero in declaration order, so inserting a
        /// member shifts the numeric value of every member after it.
        /// </summary>
        public enum ConfigurationField 
        {
            EnableQuoteLogging,
            EnablePageLogging,
            EnableChainLogging,
            DateCulture,
            DateFormat,
            TimeCulture,
            TimeFormat,
            NumberCulture,
            DoubleFormatN0,
            DoubleFormatN1,
            DoubleFormatN2,
            DoubleFormatN3,
            DoubleFormatN4,
            DoubleFormatN5,
            DoubleFormatN6,
            DoubleFormatN7,
            DoubleFormatN8,
            DoubleFormatN
        }

        private string m_configName;
        private string m_message;
        private ConfigurationField m_field;

        public string ConfigName
        {
            get { return m_configName; }
        }

        public string Message
        {
            get { return m_message; }
            set { m_message = value; }
        }

        public ConfigurationField Field
        {
            get { return m_field; }
            set { m_field = value; }
        }

        public CoreConfigurationEventArgs(string configName, ConfigurationField field, string message)
        {
            // Arguments are stored as given, with no null or range check.
            m_configName = configName;
            m_field = field;
            m_message = message;
        }
    }
#endregion
}
