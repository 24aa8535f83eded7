/*
 * An Infragistics auto-sizing label with a settable IsAlternate flag for IAlternate.
 */
namespace MarketManager.Ui.Look
{
    public class ThemeAutoSizingLabel : Infragistics.Win.Misc.UltraAutoSizingLabel, IAlternate
    {
        public bool IsAlternate
        {
            get;
            set;
        }
    }
}
