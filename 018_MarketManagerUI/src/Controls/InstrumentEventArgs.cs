using System;

namespace MarketManager.Ui.Controls
{
    /// <summary>
    /// Names the instrument added to or removed from an InstrumentListCollection.
    /// </summary>
    public class InstrumentEventArgs : EventArgs
    {
        public InstrumentEventArgs(string instrument)
        {
            Instrument = instrument;
        }

        public string Instrument { get; private set; }
    }
}
