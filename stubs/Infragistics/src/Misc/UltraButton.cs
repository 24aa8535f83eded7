// Stand-in for Infragistics.Win.Misc.UltraButton: a push button. It hosts a WinForms Button that
// takes the clicks and shows the text and image of its appearance.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraButton : UltraControlBase, IButtonControl
    {
        private readonly Button button = new Button();
        private readonly Appearance appearance = new Appearance();

        public UltraButton()
        {
            button.UseVisualStyleBackColor = true;
            HostInner(button);
            appearance.Changed += delegate { ShowAppearance(); };
        }

        public Appearance Appearance
        {
            get { return appearance; }
            set { UltraLabel.CopyAppearance(value, appearance); ShowAppearance(); }
        }

        /// <summary>
        /// PressedAppearance, ButtonStyle, UseHotTracking, ShowFocusRect and ShowOutline are only
        /// stored in this stub, unlike Infragistics, whose button draws with them.
        /// </summary>
        public Appearance PressedAppearance { get; set; } = new Appearance();

        public UIElementButtonStyle ButtonStyle { get; set; }

        public DefaultableBoolean UseHotTracking { get; set; }

        public ImageList ImageList
        {
            get { return button.ImageList; }
            set { button.ImageList = value; }
        }

        public bool ShowFocusRect { get; set; }

        public bool ShowOutline { get; set; }

        public override string Text
        {
            get { return button.Text; }
            set { button.Text = value; }
        }

        public DialogResult DialogResult
        {
            get { return button.DialogResult; }
            set { button.DialogResult = value; }
        }

        public void NotifyDefault(bool value)
        {
            button.NotifyDefault(value);
        }

        public void PerformClick()
        {
            button.PerformClick();
        }

        private void ShowAppearance()
        {
            AppearanceApplier.Apply(button, appearance);
            button.Image = appearance.Image as Image;
        }
    }
}
