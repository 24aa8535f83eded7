namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// High Level User
    /// </summary>
    public enum UserAction
    {
        /// <summary>
        /// Default when the action is not known.
        /// </summary>
        Unspecified = 0,

        /// <summary>
        /// when a i.e. spread is inserted -> depending on the lead this could be multiple insert operationsWhen a new column should beinserted 
        /// </summary>
        INSERT_COLUMN = 1,

        /// <summary>
        /// when a new column should be appended
        /// </summary>
        APPEND_COLUMN = 2,

        /// <summary>
        /// when a column is deleted
        /// </summary>
        DELETE_COLUMN = 3,

        /// <summary>
        /// when a column is moved to another position
        /// </summary>
        MOVE_COLUMN = 4
    }
}
