using System.Windows.Forms;

namespace GALSATO.MarketServer.ProcessExplorer
{
    /// <summary>
    /// The market server's console window, shown by DataCore.MarketServerConsoleVisible (written
    /// from its caller: a plain window).
    /// </summary>
    public class ProcessExplorerForm : Form
    {
        public ProcessExplorerForm()
        {
            Text = "Market Server";
            Width = 640;
            Height = 480;
        }
    }
}
