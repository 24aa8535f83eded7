using System;
using System.Windows.Forms;
using MarketManager.Data;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Core;
using System.Drawing;
using static MarketManager.Data.DataCore;
using static MarketManager.Data.DataCore.ServerBase;

namespace MarketManager.Ui.Controls
{
    /// <summary>
    /// Control zur Darstellung des DataCore-Status.
    /// </summary>
    public partial class DataCoreStatusControl : UserControl
    {
        #region Fields
        private const string translationPrefix = "DataCoreStatusControl.";
        private DataCore dataCore = null;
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
                // Unhook from the previous DataCore first, so a replaced or disposed instance
                // cannot keep calling into this control.
                if (dataCore != null)
                    dataCore.ServerAvailabilityChanged -= dataCore_ServerAvailabilityChanged;

                dataCore = value;

                // Only subscribes; the tooltip and colour stay unset until the first availability
                // change. Assigning null leaves the control unsubscribed and painted black.
                if (dataCore != null)
                    dataCore.ServerAvailabilityChanged += dataCore_ServerAvailabilityChanged;
            }
        }
        #endregion //Properties

        #region Constructor
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DataCoreStatusControl"/>-Klasse.
        /// </summary>
        public DataCoreStatusControl()
        {
            InitializeComponent();
        }
        #endregion //Constructor

        #region Methods
        /// <summary>
        /// Reads the dataCore field rather than the sender, so after an unsubscribe the field's
        /// instance is the one that gets described.
        /// </summary>
        private void dataCore_ServerAvailabilityChanged(object sender, ServerAvailabilityChangedEventArgs e)
        {
            // Tooltip für den DataCore-Status zusammensetzen.
            List<string> tips = new List<string>();

            foreach (IDataCoreServer server in dataCore.Servers)
            {
                string serverKey = translationPrefix + server.Id;
                // The status key ends in "Available" or "Unavailable", and its translation
                // replaces "%1" with the translated server name.
                string statusKey = translationPrefix;

                if (server.IsAvailable)
                    statusKey += "Available";
                else
                    statusKey += "Unavailable";

                // Without translations no line is added, so the tooltip becomes empty rather than
                // showing raw keys.
                if (AppUtils.Translations != null)
                    tips.Add(AppUtils.Translations[statusKey].Replace("%1", AppUtils.Translations[serverKey]));
            }

            toolTip.SetToolTip(this, string.Join(Environment.NewLine, tips.ToArray()));

            // Control neu zeichnen.
            Invalidate();
        }
        #endregion //Methods

        #region Event handler

        #region protected OnPaintBackground
        /// <summary>
        /// Zeichnet den Hintergrund in der Farbe des DataCore-Status.
        /// </summary>
        /// <param name="e">Ein <see cref="PaintEventArgs"/>-Objekt, das die zu zeichneden Eigenschaften enthält.</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Brush brush = null;

            if (dataCore != null)
            {
                IDataCoreServer[] servers = dataCore.Servers;
                int serversAvailable = 0;

                foreach (IDataCoreServer server in servers)
                {
                    if (server.IsAvailable)
                        serversAvailable++;
                }

                // Checked before the all-available case, so an empty server list paints red and
                // not green.
                if (serversAvailable == 0)
                    brush = Brushes.Red;
                else if (serversAvailable == servers.Length)
                    brush = Brushes.Green;
                else
                    brush = Brushes.Orange;
            }
            else
                brush = Brushes.Black;

            // The whole background is drawn here and OnPaint is empty, so this fill plus a black
            // border is everything the control shows.
            e.Graphics.FillRectangle(brush, ClientRectangle);
            e.Graphics.DrawRectangle(Pens.Black, ClientRectangle);
        }
        #endregion //protected OnPaintBackground

        #region protected OnPaint
        /// <summary>
        /// Überschreibt den Haupt-Paint-Handler.
        /// </summary>
        /// <param name="e">Ein <see cref="PaintEventArgs"/>-Objekt, das die zu zeichneden Eigenschaften enthält.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
        }
        #endregion //protected OnPaint

        #region protected Dispose
        /// <summary>
        /// Überschreibt die Dispose-Methode des Controls.
        /// </summary>
        /// <param name="disposing">True = Managed und unmanaged Ressourcen freigeben; false = nur unmanaged Ressourcen freigeben.</param>
        protected override void Dispose(bool disposing)
        {
            // Setting the property to null goes through its setter and so removes the event
            // handler before the control is released.
            if (disposing)
            {
                //Event handler verbindung implizit trennen.
                DataCore = null;

                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion //protected Dispose
        #endregion //Event handler
    }
}
