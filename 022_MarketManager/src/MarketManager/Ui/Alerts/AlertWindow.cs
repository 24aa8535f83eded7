using System.Windows.Forms;
using MarketManager.Data.Alert;

namespace MarketManager.Ui.Alerts
{
    /// <summary>
    /// Stand-in: the price-alert window of the larger program, which no file of the first commit
    /// holds. MainForm creates it over the data core's alert server and shows it for an
    /// instrument; it is an empty window that keeps the alert server and the last data object.
    /// </summary>
    public class AlertWindow : Form
    {
        private readonly AlertServer alertServer;
        private DataObject dataObject;

        public AlertWindow(AlertServer alertServer)
        {
            this.alertServer = alertServer;
        }

        public void SetDataObject(DataObject dataObject)
        {
            this.dataObject = dataObject;
        }
    }
}
