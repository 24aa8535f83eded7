namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// defines a changetype for cells
    /// </summary>
    public enum ChangeType
    {
        /// <summary>
        /// undefined state yet
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// the datafield is sent with a positive value (above its predessor in the feed)
        /// </summary>
        FieldValuePositiv = 1,

        /// <summary>
        /// the datafield is sent with a negative value (below its predessor in the feed)
        /// </summary>
        FieldValueNegativ = 2,

        /// <summary>
        /// the datafield is sent with a neutral value (equal to its predessor in the feed)
        /// </summary>
        FieldValueNeutral = 3
    }
}
