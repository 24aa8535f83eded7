namespace MarketManager.Ui
{
    // Schnittstelle für Controls mit automatischer Größenanpassung
    public interface IAutoSizeControl
    {
        // Größenanpassung des Controls
        ControlAutoSizeMode AutoSizeMode { get; set; }
    }
}
