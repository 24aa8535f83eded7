namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// A finder result: its elements and the total number of hits (-1 if unknown).
    /// </summary>
    public interface IFinder {
        IFinderElement[] Elements { get; }
        
        int Total { get; }
    }
}
