namespace MarketManager.Ui
{
    /// <summary>
    /// event handling of buttons
    /// </summary>
    public interface IOkAndCancelControl
    {
        /// <summary>
        /// Button handlers of dialog controls.
        /// </summary>
        void OK_Click(object sender, System.EventArgs e);
        void Cancel_Click(object sender, System.EventArgs e);
    }
}
