// Stand-in for the desktop alert of Infragistics.Win.Misc.
namespace Infragistics.Win.Misc
{
    public class UltraDesktopAlert : System.ComponentModel.Component
    {
    }
}
