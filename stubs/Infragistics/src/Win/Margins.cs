// Stand-in for Infragistics.Win.Margins.
namespace Infragistics.Win
{
    public class Margins
    {
    }
}
