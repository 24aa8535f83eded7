// Stand-in for the formatted text controls of Infragistics.Win.FormattedLinkLabel.
namespace Infragistics.Win.FormattedLinkLabel
{
    public class UltraFormattedLinkLabel : UltraControlBase
    {
    }

    public class UltraFormattedTextEditor : UltraControlBase
    {
    }
}
