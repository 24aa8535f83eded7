using System;

namespace MarketManager.Ui.Look.Controls
{
    /// <summary>
    /// Carries the definition of the button clicked in a ButtonPanel.
    /// </summary>
    public class CustomButtonClickedEventArgs : EventArgs
    {
        public CustomButtonClickedEventArgs(CustomButtonDefinition customButtonDefinition)
        {
            CustomButtonDefinition = customButtonDefinition;
        }

        public CustomButtonDefinition CustomButtonDefinition { get; private set; }
    }
}
