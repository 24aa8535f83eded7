namespace MarketManager.Ui.Look
{
    /// <summary>
    /// A control that paints its own theme: AppearanceUtil does not style it, only its children.
    /// </summary>
    public interface IIgnoreApplyAppearance
    {
    }
}
