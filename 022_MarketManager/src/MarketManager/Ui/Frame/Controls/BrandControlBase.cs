/*
 * Base user control for the navigation bar whose content appearance can be read by anyone but set
 * only by derived classes or code in the same assembly.
 */
namespace MarketManager.Ui.Frame.Controls
{
    using System.Windows.Forms;
    using MarketManager.Ui.Frame.Appearance;

    public class BrandControlBase : UserControl
    {
        public virtual NavigationBarContentAppearance ContentAppearance { get; protected internal set; }
    }
}
