namespace MarketManager.Ui.Matrix.BaseComponents.Base
{
    /// <summary>
    /// Stores ovm and other names of attached properties for animations etc.
    /// </summary>
    public enum ElementPropertyName
    {
        /// <summary>
        /// The next applicable repaint time for a ValueCell
        /// </summary>
        NextRepaintTime = 0
    }
}
