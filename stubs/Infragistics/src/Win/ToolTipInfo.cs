// Stand-in for the tool tip information of Infragistics.Win.
namespace Infragistics.Win
{
    public interface IToolTipItem
    {
    }

    public class ToolTipInfo
    {
    }
}
