namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// The vertical scroll bar of a table (ScrollableTableControl): 018's scroll bar, which also
    /// checks a value before it is set.
    /// </summary>
    public class VerticalScrollBar : MarketManager.Ui.Scrolling.VerticalScrollBar, IScrollBar
    {
        /// <summary>
        /// The value limited to the range the bar can take, Minimum to Maximum.
        /// </summary>
        public int GetCheckValue(int value)
        {
            if (value > Maximum)
                value = Maximum;
            if (value < Minimum)
                value = Minimum;
            return value;
        }
    }
}
