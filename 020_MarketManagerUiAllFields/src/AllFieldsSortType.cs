namespace MarketManager.Ui.AllFields
{
    /// <summary>
    /// Sortiertyp für die Sortierkriterien.
    /// </summary>
    public enum SortCriterionType
    {
        /// <summary>
        /// Zero means no criterion, which is also the value of default(SortCriterionType).
        /// </summary>
        UnSpecified = 0,
        FieldID,
        FieldName,
    }
    /// <summary>
    /// Sortierrichtung für die Sortierkriterien.
    /// </summary>
    public enum SortDirectionType
    {
        /// <summary>
        /// Zero means no direction, which is also the value of default(SortDirectionType).
        /// </summary>
        UnSpecified = 0,
        Ascending,
        Descending,
    }

    /// <summary>
    /// Liste mit Sortierkriterien.
    /// </summary>
    enum SorterRows
    {
        /// <summary>
        /// The order of these values starts at the caption row, as Caption = 0 fixes.
        /// </summary>
        Caption = 0,
        FieldId,
        FieldName,
    }

}
