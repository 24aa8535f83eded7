/*
 * A control exposing a title string that can only be read.
 */
namespace MarketManager.Ui
{
    public interface ITitleControl
    {
        string Title { get; }
    }
}
