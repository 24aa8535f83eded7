using System.Windows.Forms;

namespace MarketManager.Data.Diagnostics
{
    /// <summary>
    /// The diagnostics window of DataCore.DiagnosticsVisible (written from its callers): shows the
    /// DataCore it is given in a property grid.
    /// </summary>
    public class DiagnosticsForm : Form
    {
        private readonly PropertyGrid propertyGrid = new PropertyGrid();
        private DataCore dataCore;

        public DiagnosticsForm()
        {
            Text = "Diagnostics";
            Width = 640;
            Height = 480;
            propertyGrid.Dock = DockStyle.Fill;
            Controls.Add(propertyGrid);
        }

        public DataCore DataCore
        {
            get { return dataCore; }
            set
            {
                dataCore = value;
                propertyGrid.SelectedObject = value;
            }
        }

        /// <summary>The program's main window, for diagnostics of its controls.</summary>
        public Form MainForm { get; set; }
    }
}
