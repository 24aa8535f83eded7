namespace MarketManager.Ui
{
    /// <summary>
    /// Schnittstelle die ein Control als typisiert identifiziert.
    /// </summary>
    public interface IControlType
    {
        // der typ des Control als ControlType-Enumerationswert
        ControlType ControlType { get; }
    }
}
