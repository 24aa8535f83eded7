/*
 * Holds three display flags, defaulting to false, false and true. Read loads them by key from the
 * shared application settings store, passing those same defaults to GetBool. Write stores each
 * flag as its bool.ToString() text and then calls Save on the store, so changes made through the
 * properties only persist once Write runs.
 */
namespace Galsato.DataAnalyticsXL.UI.Settings {
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Settings {
        private bool m_autoFormatHistory;
        private bool m_AutoFormatIntraday;
        private bool maniallSizeInputWindow;

        public bool AutoFormatHistory
        {
            get { return m_autoFormatHistory; }
            set { m_autoFormatHistory = value; }
        }

        public bool AutoFormatIntraday
        {
            get { return m_AutoFormatIntraday; }
            set { m_AutoFormatIntraday = value; }
        }

        public bool manuallSizeInputWindow {
            get { return maniallSizeInputWindow; }
            set { maniallSizeInputWindow = value; }
        }

        /// <summary>
        /// These defaults match the ones passed to GetBool in Read.
        /// </summary>
        public Settings() {
            m_autoFormatHistory = false;
            m_AutoFormatIntraday = false;
            maniallSizeInputWindow = true;
        }

        public void Read() {
            m_autoFormatHistory = MarketManager.Core.AppUtils.Settings.GetBool("XL_AUTOFORMAT_HISTORY", false);
            m_AutoFormatIntraday = MarketManager.Core.AppUtils.Settings.GetBool("XL_AUTOFORMAT_INTRADAY", false);
            maniallSizeInputWindow = MarketManager.Core.AppUtils.Settings.GetBool("XL_MANUALSIZE_INPUTWINDOW", true);
        }

        /// <summary>
        /// Stores "True" or "False" under each of the three keys, then saves the store once for all
        /// of them.
        /// </summary>
        public void Write() {
            MarketManager.Core.AppUtils.Settings["XL_AUTOFORMAT_HISTORY"] = m_autoFormatHistory.ToString();
            MarketManager.Core.AppUtils.Settings["XL_AUTOFORMAT_INTRADAY"] = m_AutoFormatIntraday.ToString();
            MarketManager.Core.AppUtils.Settings["XL_MANUALSIZE_INPUTWINDOW"] = maniallSizeInputWindow.ToString();

            MarketManager.Core.AppUtils.Settings.Save();
        }
    }
}
