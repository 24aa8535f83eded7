/*
 * Contract for a command result that exposes only a success flag.
 */
namespace MarketManager.Core.AppCommands
{
    public interface IAppCommandResult
    {
        bool Succeeded { get; }
    }
}
