/*
 * A control exposing one settable instrument, held as a string.
 */
namespace MarketManager.Ui
{
    public interface IInstrumentControl
    {
        string Instrument { get; set; }
    }
}
