/*
 * Turns alert server notifications into desktop popups and sounds. The constructor checks its
 * three arguments, then subscribes four handlers to the alert server, so from then on each
 * character, numeric, news and request-response notification reaches this helper. Numeric and
 * character alerts follow the alert item's desktop and sound flags. News alerts show one HTML
 * popup per news id. Responses to a request show a translated message for a successful or failed
 * login. Sound files are named by settings entries, with wav defaults.
 */
using System.Windows.Forms;
using MarketManager.Ui.Frame.Properties;
using MarketManager.Ui.Frame.Events;
using MarketManager.Ui.Alerts.Controls;
using MarketManager.Ui.Alerts;
using MarketManager.Data.GenericServers.Messages.Alerts;
using MarketManager.Data.Alert.EventArgs;
using MarketManager.Data.News;
using System.Web;
using MarketManager.Core;
using System;

namespace MarketManager.Ui.Frame.Helpers
{
    internal class AlertServerHelper
    {
        #region VARS

        /// <summary>
        /// These are settings keys, not file names; the play methods look up the actual file name
        /// under these keys.
        /// </summary>
        private const string alertSoundFilenameHigh = "ALERT_HIGH_SOUND_FILENAME";
        private const string alertSoundFilenameLow = "ALERT_LOW_SOUND_FILENAME";
        private MainForm mainForm;
        private MarketManager.Data.Alert.AlertServer alertServer;
        private CustomDesktopAlert desktopAlert;

        #endregion

        //-------------------------------------------------------------------------
        #region CTOR

        public AlertServerHelper(MainForm mainForm, MarketManager.Data.Alert.AlertServer alertServer, CustomDesktopAlert desktopAlert)
        {
            // All checks run before any subscription, so a rejected argument leaves the alert
            // server without handlers from this helper.
            if (mainForm == null)
            {
                throw new ArgumentNullException("mainForm");
            }
            if (alertServer == null)
            {
                throw new ArgumentNullException("alertServer");
            }
            if (desktopAlert == null)
            {
                throw new ArgumentNullException("desktopAlert");
            }

            this.mainForm = mainForm;
            this.alertServer = alertServer;
            // From here the alert server holds references to this helper's handlers, which keeps
            // the helper reachable for as long as the server is.
            this.alertServer.AlertNotificationCharReceived += new EventHandler<AlertNotificationEventArgs<CharacterAlertMessage>>(AlertServer_AlertNotificationCharReceived);
            this.alertServer.AlertNotificationNewsReceived += new EventHandler<NewsAlertNotificationEventArgs>(AlertServer_AlertNotificationNewsReceived);
            this.alertServer.AlertNotificationNumericReceived += new EventHandler<AlertNotificationEventArgs<NumericAlertMessage>>(AlertServer_AlertNotificationNumericReceived);
            this.alertServer.AlertNotificationRequestResponseReceived += new EventHandler<AlertNotificationEventArgs<ResponseMessage>>(AlertServer_AlertNotificationRequestResponseReceived);
            this.desktopAlert = desktopAlert;
        }

        #endregion

        //-------------------------------------------------------------------------
        #region PRIVAT
        
        private void PlayHighAlertSound()
        {
            // Each call creates a new player, using the file configured under the high key or
            // "AlertHigh.wav" when none is set.
            NotificationSound player = new NotificationSound(AppUtils.Settings.GetString(alertSoundFilenameHigh, "AlertHigh.wav"));
            player.Play();
        }

        private void PlayLowAlertSound()
        {
            NotificationSound player = new NotificationSound(AppUtils.Settings.GetString(alertSoundFilenameLow, "AlertLow.wav"));
            player.Play();
        }

        #endregion

        //-------------------------------------------------------------------------
        #region EVENTHANDLER

        private void AlertServer_AlertNotificationRequestResponseReceived(object sender, AlertNotificationEventArgs<ResponseMessage> e)
        {
            // Both branches use the same title; only the message key depends on whether the
            // response was accepted.
            if (e.Message.Accepted)
            {
                this.desktopAlert.Show(Translator.Translation("ALERT.LimitServerAnmeldung"), Translator.Translation("ALERT.Anmeldung erfolgreich"), true);
            }
            else
            {
                this.desktopAlert.Show(Translator.Translation("ALERT.LimitServerAnmeldung"), Translator.Translation("ALERT.Anmeldung fehlgeschlagen"), true);
            }
        }

        private void AlertServer_AlertNotificationNumericReceived(object sender, AlertNotificationEventArgs<NumericAlertMessage> e)
        {
            if (e.AlertItem.DesktopAlert)
            {
                desktopAlert.Show(e.Message);
            }
            if (e.AlertItem.SoundAlert)
            {
                // The high boundary wins: when both flags are set, only the high sound plays, and
                // when neither is set, no sound plays even though SoundAlert is on.
                if (e.Message.NewHighBoundary)
                {
                    PlayHighAlertSound();
                }
                else if (e.Message.NewLowBoundary)
                {
                    PlayLowAlertSound();
                }
            }
        }

        private void AlertServer_AlertNotificationNewsReceived(object sender, NewsAlertNotificationEventArgs e)
        {
            string alertMessage = "...";

            alertMessage = e.AlertItem.Description;
            // One popup per news id, each showing the same alert description; an empty NewsIds
            // collection shows nothing.
            foreach (NewsId newsId in e.NewsIds)
            {
                // Description and headline are HTML-encoded before being joined with a <br/> tag,
                // so text such as "A&B" or "<x>" appears literally instead of being read as
                // markup.
                string newsMessage = HttpUtility.HtmlEncode(alertMessage) + "<br/>" + HttpUtility.HtmlEncode(newsId.Headline);
                desktopAlert.Show(newsMessage, newsId, e.AlertItem.NewsSearchParameters);
            }
        }

        private void AlertServer_AlertNotificationCharReceived(object sender, AlertNotificationEventArgs<CharacterAlertMessage> e)
        {
            if (e.AlertItem.DesktopAlert)
            {
                desktopAlert.Show(e.Message);
            }
            if (e.AlertItem.SoundAlert)
            {
                // Character alerts have no low variant and always use the high sound.
                PlayHighAlertSound();
            }
        }

        #endregion
    }
}
