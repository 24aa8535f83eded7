namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// One hit of a finder; Instrument is its quote's symbol.
    /// </summary>
    public interface IFinderElement {
        string Instrument { get; }
    }
}
