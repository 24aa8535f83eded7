/*
 * Holds the saved settings of an arbitrage panel: the quote-table data from its base, plus the
 * panel's instrument and a ControlProperties object that starts as a fresh instance rather than
 * null. OnDeserializationCompleted fulfils ISerializableProperties and does nothing here.
 */
using System.ComponentModel;
using MarketManager.Data;
using MarketManager.Ui.Quotelist.Serialize;
using MarketManager.Ui.Quotelist.Columns;

namespace MarketManager.Ui.Quotelist
{
    public class ArbitrageTableElement : QuoteTableElement, ISerializableProperties
    {
        private string instrument;
        private ControlProperties controlProperties = new ControlProperties();

        /// <summary>The window's scroll positions and container, as the arbitrage window (022) saves them.</summary>
        public ControlProperties ControlProperties
        {
            get { return controlProperties; }
            set { controlProperties = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Instrument
        {
            get { return instrument; }
            set { instrument = value; }
        }

        public ArbitrageTableElement() : base()
        {            
        }

        #region ISerializableProperties Members

        public void OnDeserializationCompleted()
        {

        }

        #endregion
    }
}
