// Stand-in for the animation control of Infragistics.Win.Misc.CommonControls.
namespace Infragistics.Win.Misc.CommonControls
{
    public class AnimationControl : System.Windows.Forms.Control
    {
    }
}
