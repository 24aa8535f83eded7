namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// A finder result that also carries the metadata lists of its search fields.
    /// </summary>
    public interface IFinderWithMetadata {
        FinderTypedMetaList[] Metadata { get; }
    }
}
