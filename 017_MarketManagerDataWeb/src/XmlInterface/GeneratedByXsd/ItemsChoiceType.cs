namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    
    /// <summary>
    /// Names of the rating lists of MSC_RatingHistoryMetadata, one per item.
    /// </summary>
    public enum ItemsChoiceType {
        morningstars,
        ratingFeri,
        ratingFitchLongTerm,
        ratingFitchShortTerm,
        ratingMoodysLongTerm,
        ratingMoodysShortTerm,
        ratingSnPLongTerm,
        ratingSnPShortTerm
    }
}
