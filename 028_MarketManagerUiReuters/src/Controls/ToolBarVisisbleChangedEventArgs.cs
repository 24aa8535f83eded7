/*
 * Event data for ToolBarVisisbleChanged, holding the toolbar visibility the properties object has
 * just changed to.
 */
namespace MarketManager.Ui.Reuters.Controls
{
    #region Using Directives

    using System;
    using System.Windows.Forms;    

    #endregion Using Directives

    public class ToolBarVisisbleChangedEventArgs : EventArgs
    {
        #region Constructor

        public ToolBarVisisbleChangedEventArgs(bool toolbarVisible)
        {
            this.ToolbarVisible = toolbarVisible;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// A readonly field, not a property, set once in the constructor.
        /// </summary>
        public readonly bool ToolbarVisible;

        #endregion Properties
    }
}
