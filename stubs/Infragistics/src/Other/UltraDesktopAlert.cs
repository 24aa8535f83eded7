// Stand-in for Infragistics.Win.Misc.UltraDesktopAlert: the appearances of the desktop alert
// windows.
using System.ComponentModel;

namespace Infragistics.Win.Misc
{
    /// <summary>
    /// The stub only holds these appearances and opens no alert window, unlike Infragistics, whose
    /// alert windows draw with them.
    /// </summary>
    public class UltraDesktopAlert : UltraComponentControlManagerBase
    {
        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance ButtonAppearance { get; set; } = new Appearance();

        public Appearance ButtonHotTrackAppearance { get; set; } = new Appearance();

        public Appearance ButtonPressedAppearance { get; set; } = new Appearance();

        public Appearance CaptionAppearance { get; set; } = new Appearance();

        public Appearance CaptionAreaAppearance { get; set; } = new Appearance();

        public Appearance CaptionHotTrackAppearance { get; set; } = new Appearance();

        public Appearance FooterTextAppearance { get; set; } = new Appearance();

        public Appearance FooterTextHotTrackAppearance { get; set; } = new Appearance();

        public Appearance GripAreaAppearance { get; set; } = new Appearance();

        public Appearance TextAppearance { get; set; } = new Appearance();

        public Appearance TextHotTrackAppearance { get; set; } = new Appearance();
    }
}

namespace Infragistics.Win.Misc
{
    /// <summary>The image elements of a desktop alert window (such as its pin button image).</summary>
    public abstract class DesktopAlertImageUIElementBase : UIElement
    {
        protected DesktopAlertImageUIElementBase(UIElement parent)
            : base(parent)
        {
        }

        public System.Drawing.Image Image { get; set; }
    }
}
