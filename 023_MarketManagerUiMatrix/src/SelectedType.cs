namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// Choose which type the move operation is selected
    /// </summary>
    public enum SelectedType
    {
        /// <summary>
        /// What a move operation acts on.
        /// </summary>
        None = 0,
        Cells = 1,
        Rows = 2,
        Rectangle = 3
    }
}
