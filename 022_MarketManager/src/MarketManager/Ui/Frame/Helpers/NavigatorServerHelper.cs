/*
 * Reacts to navigator server events. A login result shows a translated desktop popup, and an
 * update makes the main form reload its navigator data. The constructor rejects null arguments and
 * then subscribes both handlers, so the server keeps this helper reachable from then on.
 */
using System.Windows.Forms;
using MarketManager.Ui.Frame.Properties;
using MarketManager.Ui.Frame.Events;
using MarketManager.Ui.Alerts.Controls;
using MarketManager.Data.Navigator;
using MarketManager.Core;
using System;

namespace MarketManager.Ui.Frame.Helpers
{
    public class NavigatorServerHelper
    {
        #region VARS

        private static string traceClassId = "NotificationServerHelper";
        MainForm mainForm;
        NavigatorServer navigatorServer;
        CustomDesktopAlert desktopAlert;

        #endregion

        //-------------------------------------------------------------------------
        #region CTOR

        public NavigatorServerHelper(MainForm mainForm, NavigatorServer navigatorServer, CustomDesktopAlert desktopAlert)
        {
            if (mainForm == null)
            {
                throw new ArgumentNullException("mainForm");
            }
            if (navigatorServer == null)
            {
                throw new ArgumentNullException("navigatorServer");
            }
            if (desktopAlert == null)
            {
                throw new ArgumentNullException("desktopAlert");
            }

            this.mainForm = mainForm;
            this.navigatorServer = navigatorServer;
            this.navigatorServer.LoginReceived += new EventHandler<NavigatorServer.LoginReceivedEventArgs>(navigatorServer_LoginReceived);
            this.navigatorServer.UpdateReceived += new EventHandler<NavigatorServer.UpdateReceivedEventArgs>(navigatorServer_UpdateReceived);

            this.desktopAlert = desktopAlert;
        }

        #endregion

        //-------------------------------------------------------------------------
        #region EVENTHANDLER

        private void navigatorServer_LoginReceived(object sender, NavigatorServer.LoginReceivedEventArgs e)
        {
            // The Accepted flag chooses only the message key; the popup title key is the same for
            // both outcomes.
            string msg = e.Accepted ? "NAVIGATOR_Anmeldung erfolgreich" : "NAVIGATOR_Anmeldung fehlgeschlagen";
            Translations translations = AppUtils.Translations;
            // Translations can be missing, for example early in startup; in that case the result
            // is logged instead of shown, and no popup appears.
            if (translations != null)
            {
                desktopAlert.Show(translations["NAVIGATOR_Navigator Anmeldung"], translations[msg], true);
            }
            else
            {
                AppUtils.Logger.Info("DesktopAlert konnte nicht angezeigt werden, da keine Translations verfügbar.");
            }
        }

        private void navigatorServer_UpdateReceived(object sender, NavigatorServer.UpdateReceivedEventArgs e)
        {
            // The permission flag is passed on to the main form unchanged, so the form decides
            // whether permissions are reloaded too.
            mainForm.LoadNavigatorData(e.IncludePermissions);
        }

        #endregion
    }
}
