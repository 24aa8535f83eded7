// Stand-in for the enumerations of Infragistics.Win.UltraWinToolbars.
namespace Infragistics.Win.UltraWinToolbars
{
    public enum FormDisplayStyle { RoundedFixed }

    public enum ToolTipDisplayStyle { BalloonTip }
}
