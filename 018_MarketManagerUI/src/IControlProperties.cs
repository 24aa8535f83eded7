namespace MarketManager.Ui
{
    /// <summary>
    /// dieses Interface muss von Controls implementiert werden, deren
    /// Eigenschaften über ein ControlProperties-Datenobjekt verwaltet werden.
    /// </summary>
    public interface IControlProperties
    {
        /// <summary>
        /// hiermit kann dieses Datenobjekt gesetzt und abgefragt werden
        /// </summary>
        ControlProperties ControlProperties { get; set; }
    }
}
