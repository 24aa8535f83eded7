using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Ui.Scrolling;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Quotelist.Options
{
    /// <summary>
    /// Generische Quotepanelcontainer zur Vereinfachung der Implementierung eigener Instrumentsquotepanels.
    /// </summary>
    /// <typeparam name="T">Konkreter Typ des Quotepanels.</typeparam>
    public class GenericQuotePanelContainer<T> : UserControl, IDisposable, IConnectableControl where T : QuotePanel, new()
    {
        private T quotePanel;
        private ScrollableTableControl scrollableControl;
        private IContentAppearance contentAppearance;

        /// <summary>
        /// Wird ausgelöst, wenn der User die Selektierung einer Zeile im Quotepanel ändert.
        /// </summary>
        public event UserRowSelectionChangedHandler UserRowSelectionChanged;

        /// <summary>
        /// Erzeugt einen neuen Option Quotepanel Container.
        /// </summary>
        public GenericQuotePanelContainer()
            : base()
        {
            InitializeComponent();
            // T needs a parameterless constructor. The panel's event is subscribed before the
            // panel is placed in the scroll control.
            quotePanel = new T();
            scrollableControl = new ScrollableTableControl(true, 0);
            this.Controls.Add(scrollableControl);

            quotePanel.UserRowSelectionChanged += new UserRowSelectionChangedHandler(optionQuotePanel_UserRowSelectionChanged);
            scrollableControl.AddControl(quotePanel);
        }

        /// <summary>
        /// Liefert den Optionsquotepanel welcher in diesem Panel verwendet wird.
        /// </summary>
        public T QuotePanel
        {
            get { return quotePanel; }
        }

        /// <summary>
        /// Liefert oder setzt den in diesem Control zu verwendenden Appearance.
        /// </summary>
        public IContentAppearance ContentAppearance
        {
            get
            {
                return contentAppearance;
            }
            set
            {
                contentAppearance = value;
                // Forwarded to both the panel and the scroll control. The getter returns the last
                // value set, which is null until then.
                QuotePanel.ContentAppearance = value;
                scrollableControl.ApplyAppearance(value);
            }
        }

        /// <summary>
        /// Liefert die Scrollbars-Eigenschaft des ScrollableTableControl-Controls.
        /// </summary>
        public ScrollBars Scrollbars
        {
            get { return scrollableControl.ScrollBars; }
            set { scrollableControl.ScrollBars = value; }
        }

        /// <summary>
        /// Wird ausgelöst, wenn der User die Selektierung einer Zeile im Quotepanel ändert.
        /// </summary>
        /// <param name="sender">Event-Sender.</param>
        /// <param name="rowRect">Rechteck der selektierten Zeile.</param>
        /// <param name="quotePanelRect">Rechteck des Quotepanels.</param>
        /// <param name="headerHeight">Headerhöhe.</param>
        /// <param name="footerHeight">Footerhöhe.</param>
        private void optionQuotePanel_UserRowSelectionChanged(object sender, Rectangle rowRect, Rectangle quotePanelRect, int headerHeight, int footerHeight)
        {
            // Raised only when there are subscribers and a live panel. Header and footer heights
            // are read from the panel, not taken from the arguments.
            if (this.UserRowSelectionChanged != null && quotePanel != null)
            {
                this.UserRowSelectionChanged(this, rowRect, rowRect, quotePanel.HeaderHeight, quotePanel.FooterHeight);
            }
        }

        /// <summary>
        /// Auslösen der Event wenn das Control geladen wird.
        /// </summary>
        /// <param name="e">Eine EventArgs Instanz, die den Event enthält.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The panel keeps its default settings until the control loads.
            AddComponents();
        }

        private void AddComponents()
        {
            //Das ScrollabbleTableControll
            scrollableControl.Dock = DockStyle.Fill;

            //Quotepanel initialisieren
            quotePanel.BeginInit();

            // Rows cannot be added, deleted, moved or sorted, and header and footer are hidden.
            quotePanel.canManualAddRows = false;
            quotePanel.CanManualDeleteRows = false;
            quotePanel.CanMoveRows = false;
            quotePanel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            quotePanel.GridDockStyle = DockStyle.None;
            quotePanel.IsFooterPresent = false;
            quotePanel.IsHeaderPresent = false;
            quotePanel.Location = new System.Drawing.Point(0, 0);
            quotePanel.InstrumentColumnCanBeSorted = false;
            quotePanel.TabIndex = 0;
            quotePanel.PreventDBSymbolCellEditing = true;

            quotePanel.AutoSortGrid = false;
            
            quotePanel.EndInit();

            //Quotepanel in's Territorium einbauen
            scrollableControl.Controls.Add(quotePanel);
            quotePanel.BringToFront();
            this.Controls.Add(scrollableControl);
        }

        /// <summary>
        /// Verbindet das im Panel vorhandene Instrumentsquotepanel mit dem Preisserver.
        /// </summary>
        public void Connect()
        {
            // Does nothing once the control has been disposed, because the panel reference is then
            // null.
            if (quotePanel != null)
            {
                quotePanel.Connect();
            }
        }

        /// <summary>
        /// Trennt das im Panel vorhandene Instrumentsquotepanel vom Preisserver.
        /// </summary>
        public void Disconnect()
        {
            if (quotePanel != null)
            {
                quotePanel.Disconnect();
            }
        }

        /// <summary>
        /// Räumt auf.
        /// </summary>
        /// <param name="disposing">Gibt an, ob verwaltete Ressourcen freigegeben werden sollen.</param>
        protected override void Dispose(bool disposing)
        {
            //Quotepanel-Referenz entfernen
            scrollableControl.RemoveControl(quotePanel);
            // The panel is removed from the scroll control before it is disposed. Afterwards
            // quotePanel is null, so Connect and Disconnect do nothing.
            quotePanel.Dispose();
            quotePanel = null;

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private System.ComponentModel.IContainer components = null;


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
