/*
 * Chooses whether event handlers are to be attached or detached.
 */
namespace MarketManager.Ui
{
    internal enum ControlEventAction
    {
        AddEvents,
        RemoveEvents
    }
}
