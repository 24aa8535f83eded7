// Stand-in for Infragistics.Win.UltraWinCalcManager.UltraCalcManager, which evaluates formulas
// among the controls of a container; no formulas are set up by the windows, so it only holds its
// container.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinCalcManager
{
    public class UltraCalcManager : Component
    {
        public UltraCalcManager(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public Control ContainingControl { get; set; }
    }
}
