namespace MarketManager.Ui
{
    /// <summary>
    /// A window that can be kept as a bookmark: the worksheet offers bookmarking (and hands the
    /// window on in its data object) for the windows that implement this and ISerializableControl.
    /// </summary>
    public interface IBookmarkControl
    {
    }
}
