/*
 * Maps string ids to Windows Forms controls; MonitoringCheckBoxCtrl keeps the controls it enables
 * or disables in one.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;

namespace MarketManager.Ui.Search
{
    public class ControlToMonitorCollection : Dictionary<string, Control>
    {
        public ControlToMonitorCollection() 
            : base()
        {
        }
    }
}
