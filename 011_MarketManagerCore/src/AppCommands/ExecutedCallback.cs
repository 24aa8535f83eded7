/*
 * Delegate type for a callback that receives an AppCommandBase instance.
 */
namespace MarketManager.Core.AppCommands
{
    public delegate void ExecutedCallback(AppCommandBase command);
}
