namespace MarketManager.Ui
{
    // Schnittstelle für Controls, die den Zusammengesteten Wert als Ergänzungsinstrument anzeigen sollen
    public interface ICompositeInstrumentControl
    {
        /// <summary>
        /// Instrument shown as the composite supplement value, used only when enabled.
        /// </summary>
        string CompositeInstrument { get; set; }
        bool CompositeInstrumentEnabled { get; set; }
    }
}
