/*
 * Lists the service kinds; Unspecified is 0 and so is the default value.
 */
using System.Windows.Forms;
using MarketManager.Ui.Search.Controls.ParameterControls;

namespace MarketManager.Ui.Search.Futures
{
    public enum Service
    {
        Unspecified,
        Future,
        Option
    }
}
