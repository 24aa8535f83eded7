/*
 * Pairs a painter collection with the appearance constraints it is validated against.
 */
namespace MarketManager.Ui.Matrix
{
    public interface IPainterConsumer
    {
        AppearanceConstraints ValidationConstraints { get; }

        Painters PainterCollection { get; }
    }
}
