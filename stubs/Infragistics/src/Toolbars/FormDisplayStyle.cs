// Stand-in for the enumerations of Infragistics.Win.UltraWinToolbars.
namespace Infragistics.Win.UltraWinToolbars
{
    public enum FormDisplayStyle { RoundedFixed, Borderless }

    public enum ToolTipDisplayStyle { BalloonTip }
}
