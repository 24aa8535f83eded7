/*
 * Lets a remote service open controls in this application through long polling. Setting Enabled to
 * true creates one instance for the logged-in user, provided MainUi, its DataCore and a non-empty
 * user name exist. The instance polls a URL taken from UrlManager with the user name appended,
 * using a timeout from Settings. It also switches on AppCommandsHelper. Each response is read as
 * AppCommands XML. Every CreateControl row becomes a CreateControlAppCommand placed on the shared
 * AppCommands queue, and AppCommandsHelper then runs it on the UI thread. Setting Enabled to false
 * disposes the instance, which detaches from the poller and disposes it.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Xml;

using MarketManager.Core;
using static MarketManager.Core.AppUtils;
using MarketManager.Data.Web;
using static MarketManager.Core.Xml.Schemes.AppCommands;
using MarketManager.Core.AppCommands;
using MarketManager.Data.Fields;

namespace MarketManager.Ui.AppCommands.PortfolioNet
{
    public class PortfolioNetLongPolling : IDisposable
    {
        private const string traceClassId = "PortfolioNetLongPolling";
        private const string urlKey = "PORTFOLIONET_REMOTECONTROL";
        private const string timeoutKey = "PORTFOLIONET_REMOTECONTROL_TIMEOUT";

        private static PortfolioNetLongPolling instance = null;

        private LongPolling longPolling;

        /// <summary>
        /// A null or empty user throws. The Enabled setter catches and logs this, so no instance is
        /// stored. When UrlManager or Settings is missing, longPolling stays null and nothing is
        /// polled; Dispose tolerates that.
        /// </summary>
        private PortfolioNetLongPolling(string user)
        {
            if (string.IsNullOrEmpty(user))
            {
                throw new ArgumentNullException("user");
            }


            if (AppUtils.UrlManager != null
                && AppUtils.Settings != null)
            {
                string url;
                System.Net.IWebProxy proxy;
                AppUtils.UrlManager.GetUrlAndProxy(urlKey, out url, out proxy);
                // The user name is appended as is, with no separator or encoding added.
                url += user;
                // 25000 is the default passed to Settings.GetInt for the timeout key.
                int defaultTimeout = AppUtils.Settings.GetInt(timeoutKey, 25000);

                this.longPolling = new LongPolling(url, null, proxy, defaultTimeout, 1000);
                this.longPolling.ResultReceived += new EventHandler<LongPollingEventArgs>(longPolling_ResultReceived);

                // The command helper is enabled before polling starts, so commands from the first
                // response already have a consumer when they are enqueued.
                AppCommandsHelper.Enabled = true;
                this.longPolling.Enabled = true;
            }
            else
            {
                AppUtils.Logger.Error("Initialisierung fehlgeschlagen, da Konfiguration der Anwendung nicht verfügbar.");
            }
        }

        /// <summary>
        /// hiermit kann der Mechanismus gestartet und beendet werden
        /// </summary>
        public static bool Enabled
        {
            get { return instance != null; }
            set
            {
                // The setter acts only on a change. If any start condition fails, instance stays
                // null and Enabled keeps reading false.
                if (value != Enabled)
                {
                    if (value)
                    {
                        // starten
                        if (MainUi.Instance != null
                            && MainUi.Instance.DataCore != null
                            && !string.IsNullOrEmpty(MainUi.Instance.DataCore.LoginStatus.User))
                        {
                            try
                            {
                                instance = new PortfolioNetLongPolling(MainUi.Instance.DataCore.LoginStatus.User);
                            }
                            catch (Exception e)
                            {
                                AppUtils.Logger.Error(string.Format("Instanziierung fehlgeschlagen. Exception: {0}", e));
                            }
                        }
                    }
                    else
                    {
                        // beenden
                        if (instance != null)
                        {
                            // The null check guards the stop branch, even though Enabled was true
                            // only because instance was set.
                            instance.Dispose();
                            instance = null;
                        }
                    }
                }
            }
        }

        #region XML-Serialization/Deserialization

        /// <summary>
        /// wandelt string, der aus einem XML-Element gelesen wurde in
        /// ControlType um
        /// </summary>
        /// <returns>"true", falls die Umwandlung erfolgreich war, anderenfalls "false"</returns>
        private bool TryParseControlType(string value, out ControlType controlType)
        {
            // Enum.Parse matches member names case-sensitively and also accepts numeric strings. A
            // null or unknown name throws, the exception is logged, and the method yields Unknown
            // and false. Alias names such as RESULT_GRID parse to the value they share with
            // another member.
            try
            {
                controlType = (ControlType)Enum.Parse(typeof(ControlType), value);
                return true;
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Error(string.Format("ControlType konnte nicht interpretiert werden. Exception: {0}", ex));
            }

            controlType = ControlType.Unknown;
            return false;
        }

        private void ExecuteCreateControlCommand(AppCommandRow row)
        {
            // ControlType interpretieren
            ControlType controlType;
            // Only non-empty CommandArg_Column values become field list entries. A command with no
            // arguments still sends a DataObject with an empty FieldLists. The null callback means
            // no one is told of the outcome.
            if (TryParseControlType(row.ControlType, out controlType))
            {
                // FieldLists aus Daten extrahieren
                FieldLists fieldLists = new FieldLists();
                foreach (CommandArgRow commandArgRow in row.GetCommandArgRows())
                {
                    string field = commandArgRow.CommandArg_Column;
                    if (!string.IsNullOrEmpty(field))
                    {
                        fieldLists.Add(commandArgRow.CommandArg_Column);
                    }
                }

                DataObject dataObject = new DataObject();
                dataObject.SetFieldLists(fieldLists);

                // CreateControl-Befehl absetzen
                MarketManager.Core.AppCommands.AppCommands.Enqueue(new CreateControlAppCommand(null, controlType, dataObject));
            }
            else
            {
                // An unparsable ControlType was already logged as an error in TryParseControlType;
                // this adds a warning that the row is dropped.
                AppUtils.Logger.Warn("CreateControlCommand wird ignoriert, da ControlType ungültig.");
            }
        }

        #endregion

        /// <summary>
        /// Any failure while reading or dispatching is caught here and logged with the full
        /// response text. Rows after the failing one are then skipped.
        /// </summary>
        private void longPolling_ResultReceived(object sender, LongPollingEventArgs e)
        {
            MarketManager.Core.Xml.Schemes.AppCommands schemeAppCommands = new MarketManager.Core.Xml.Schemes.AppCommands();

            // Response interpretieren
            try
            {
                XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                // DTDs are refused and no resolver is set, so the response cannot pull in external
                // entities or documents.
                xmlReaderSettings.DtdProcessing = DtdProcessing.Prohibit;
                xmlReaderSettings.XmlResolver = null;

                using (StringReader stringReader = new StringReader(e.Response))
                using (XmlReader xmlReader = XmlReader.Create(stringReader, xmlReaderSettings))
                {
                    schemeAppCommands.ReadXml(xmlReader);
                }

                // Rows run in document order. The command type is compared case-sensitively, and
                // every type other than "CreateControl" is only logged.
                foreach (AppCommandRow row in schemeAppCommands.AppCommand)
                {
                    switch (row.CommandType)
                    {
                        case "CreateControl":
                            ExecuteCreateControlCommand(row);
                            break;
                        default:
                            AppUtils.Logger.Warn("Unbekannter Befehl '" + row.CommandType + "'.");
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Error(string.Format("Response konnte nicht interpretiert werden. Response: {0}. Exception: {1}",
                    e.Response,
                    ex));
            }
        }

        #region IDisposable

        /// <summary>
        /// The handler is detached before disposal, so this object stops receiving results from the
        /// poller. Clearing the field makes a second Dispose do nothing.
        /// </summary>
        public void Dispose()
        {
            if (this.longPolling != null)
            {
                this.longPolling.ResultReceived -= longPolling_ResultReceived;

                this.longPolling.Dispose();
                this.longPolling = null;
            }
        }

        #endregion
    }
}
