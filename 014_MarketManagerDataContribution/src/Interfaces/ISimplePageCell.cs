namespace MarketManager.Data.Contribution.Interfaces
{
    /// <summary>
    /// Represents an internal, simple page cell object
    /// </summary>
    public interface ISimplePageCell
    {
        /// <summary>
        /// Gets the row.
        /// </summary>
        /// <value>
        /// The row.
        /// </value>
        int Row { get; }

        /// <summary>
        /// Gets the column.
        /// </summary>
        /// <value>
        /// The column.
        /// </value>
        int Column { get; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        object Value { get; }

    }

}
