namespace MarketManager.Ui.Tools
{
    /// <summary>
    /// Entry of a combo box tool's list in Tools.xml: the value and its display text (a
    /// translation key).
    /// </summary>
    public class ComboBoxValueListItem
    {
        public string Value { get; set; }

        public string DisplayText { get; set; }
    }
}
