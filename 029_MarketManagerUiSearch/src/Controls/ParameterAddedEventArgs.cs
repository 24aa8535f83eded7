using System;

namespace MarketManager.Ui.Search.Controls
{
    /// <summary>
    /// Raised by a box whose criterion may stand more than once, when the user adds another copy.
    /// </summary>
    internal class ParameterAddedEventArgs : EventArgs
    {
        public readonly SearchParameterBase NewParameter;

        public ParameterAddedEventArgs(SearchParameterBase newParameter)
        {
            this.NewParameter = newParameter;
        }
    }
}
