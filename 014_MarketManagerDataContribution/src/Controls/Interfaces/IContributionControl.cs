/*
 * Lets a control be handed the contribution store it shows and listens to.
 */
using MarketManager.Data.Contribution.Interfaces;

namespace MarketManager.Data.Contribution.Controls.Interfaces
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IContributionControl
    {

        IContributionStore Store { get; set; }


    }
}
