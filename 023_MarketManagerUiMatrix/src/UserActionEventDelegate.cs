namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// Handles a high level user action on the matrix
    /// </summary>
    public delegate void UserActionEventDelegate(object sender, UserActionEventArgs args);
}
