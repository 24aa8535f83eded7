/*
 * Keeps a toolbar tool's small image and tooltip in line with how many data core servers report
 * themselves available. Setting DataCore moves the availability subscription to the new core and
 * runs the handler at once, so the tool shows the current state without waiting for an event. The
 * handler builds a per-server tooltip, derives a status and hands it to UpdateImage, which looks
 * up the matching image in the active theme. Setting ActiveTheme redraws with the last stored
 * status, and Dispose detaches the event by clearing DataCore.
 */
using System;
using System.Windows.Forms;
using MarketManager.Data;
using MarketManager.Ui.Images;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using MarketManager.Ui.Look;
using static MarketManager.Data.DataCore;
using static MarketManager.Data.DataCore.ServerBase;

namespace MarketManager.Ui.Controls
{
    /// <summary>
    /// Helfer zur Darstellung des DataCore-Status.
    /// </summary>
    public class DataCoreStatusHelper : IDisposable
    {
        #region Fields
        private DataCore dataCore;
        private ToolBase tool;

        private Theme activeTheme = null;
        /// <summary>
        /// Last computed status; it stays Unknown until the handler has seen a non-null data core.
        /// </summary>
        private ImageHelper.DataCoreStatus status = ImageHelper.DataCoreStatus.Unknown;
        #endregion //Fields

        #region Properties
        /// <summary>
        /// Ruft den DataCore-Status ab oder legt diesen fest.
        /// </summary>
        public DataCore DataCore
        {
            get
            {
                return dataCore;
            }
            set
            {
                // Detach from the previous core first, so a replaced core no longer updates this
                // tool.
                if (dataCore != null)
                    dataCore.ServerAvailabilityChanged -= dataCore_ServerAvailabilityChanged;

                dataCore = value;

                if (dataCore != null)
                {
                    dataCore.ServerAvailabilityChanged += dataCore_ServerAvailabilityChanged;
                    // Called directly with null event args, which the handler never reads. Right
                    // after construction activeTheme is still null, so UpdateImage only logs until
                    // ActiveTheme is set.
                    dataCore_ServerAvailabilityChanged(dataCore, null);
                }
            }
        }

        /// <summary>
        /// Current 'active theme'.
        /// </summary>
        public Theme ActiveTheme
        {
            get { return activeTheme; }
            set
            {
                activeTheme = value;
                // Reapplies the stored status, so a theme change swaps the image without waiting
                // for an availability event.
                UpdateImage(status);
            }
        }
        #endregion //Properties

        #region Constructor
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DataCoreStatusHelper"/>-Klasse.
        /// </summary>
        /// <param name="dataCore">Der zu verwendende DataCore.</param>
        /// <param name="tool">Das Tool, auf dem die Statusanzeige gezeichnet wird.</param>
        public DataCoreStatusHelper(DataCore dataCore, ToolBase tool)
        {
            if (dataCore == null)
                throw new ArgumentNullException("dataCore");

            if (tool == null)
                throw new ArgumentNullException("tool");

            // The tool must be assigned before DataCore, because the DataCore setter runs the
            // handler, which writes to the tool.
            this.tool = tool;
            this.DataCore = dataCore;
        }
        #endregion //Constructor

        #region Methods
        private void UpdateImage(ImageHelper.DataCoreStatus status)
        {
            if (activeTheme != null)
            {
                System.Drawing.Image image = null;

                // If no case matches, image stays null and the log entry below is written instead.
                switch (status)
                {
                    case ImageHelper.DataCoreStatus.Connected:
                        image = activeTheme.GetImage(ImageId.Status_Connected);
                        break;
                    case ImageHelper.DataCoreStatus.Disconnected:
                        image = activeTheme.GetImage(ImageId.Status_Disconnected);
                        break;
                    case ImageHelper.DataCoreStatus.PartiallyConnected:
                        image = activeTheme.GetImage(ImageId.Status_PartiallyConnected);
                        break;
                    case ImageHelper.DataCoreStatus.Unknown:
                        image = activeTheme.GetImage(ImageId.Status_Unknown);
                        break;
                }

                if (image != null)
                    tool.SharedProps.AppearancesSmall.Appearance.Image = image;
                else
                    AppUtils.Logger.Info("DataCoreStatusHelper.UpdateImage: Fehler aufgetreten - image = null!");
            }
            else
                AppUtils.Logger.Info("DataCoreStatusHelper.UpdateImage: Achtung 'activeTheme = null'!");
        }

        private void dataCore_ServerAvailabilityChanged(object sender, ServerAvailabilityChangedEventArgs e)
        {
            if (tool != null)
            {
                if (dataCore != null)
                {
                    IDataCoreServer[] servers = dataCore.Servers;
                    int serversAvailable = 0;
                    string tip = string.Empty;

                    foreach (IDataCoreServer server in servers)
                    {
                        string serverName = server.Id;

                        // Without translations the raw server id is shown.
                        if (AppUtils.Translations != null)
                            serverName = AppUtils.Translations["UI.DataCoreServer_" + serverName];

                        string available = "";

                        if (server.IsAvailable)
                        {
                            serversAvailable++;
                            available = "available";
                        }
                        else
                            available = "unavailable";

                        if (AppUtils.Translations != null)
                            available = AppUtils.Translations["UI.DataCoreStatus_" + available];

                        // A newline goes only between entries, so the text never starts with a
                        // blank line. Two servers, A up and B down, give "A available" and "B
                        // unavailable" on two lines when untranslated.
                        if (!string.IsNullOrEmpty(tip))
                            tip += Environment.NewLine;

                        tip += serverName + " " + available;
                    }

                    tool.SharedProps.ToolTipText = tip;

                    // The first matching branch wins: 0 of 3 gives Disconnected, 3 of 3 Connected,
                    // 1 of 3 PartiallyConnected. An empty server list counts as Disconnected,
                    // because the 0 check runs before the 0 == Length check.
                    if (serversAvailable == 0)
                        status = ImageHelper.DataCoreStatus.Disconnected;
                    else if (serversAvailable == servers.Length)
                        status = ImageHelper.DataCoreStatus.Connected;
                    else if (serversAvailable > 0)
                        status = ImageHelper.DataCoreStatus.PartiallyConnected;
                }

                // Runs even when dataCore is null, redrawing with the previously stored status.
                UpdateImage(status);
            }
        }

        /// <summary>
        /// Realisiert die <see cref="IDisposable"/>-Schnittstelle.
        /// </summary>
        public void Dispose()
        {
            // Going through the property also removes the event subscription.
            DataCore = null;
            activeTheme = null;
        }
        #endregion //Methods
    }
}
