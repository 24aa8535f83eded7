using System;
using System.Windows.Forms;

namespace MarketManager.Ui.News
{
    /// <summary>
    /// Stand-in: the customer-news ticker of the larger program, which no file of the first
    /// commit holds. It has no news source here, so it never raises CustomerNewsAvailable and
    /// MainForm never shows its window.
    /// </summary>
    public class CustomerNewsControl : UserControl
    {
        public event EventHandler CustomerNewsAvailable;

        protected virtual void OnCustomerNewsAvailable()
        {
            CustomerNewsAvailable?.Invoke(this, EventArgs.Empty);
        }
    }
}
