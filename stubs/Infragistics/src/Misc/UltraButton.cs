// Stand-in for Infragistics.Win.Misc.UltraButton: a push button (a WinForms Button) with an
// appearance.
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraButton : Button, System.ComponentModel.ISupportInitialize
    {
        private readonly Appearance appearance = new Appearance();

        public UltraButton()
        {
            appearance.Changed += delegate { AppearanceApplier.Apply(this, appearance); };
        }

        public Appearance Appearance
        {
            get { return appearance; }
            set { UltraLabel.CopyAppearance(value, appearance); AppearanceApplier.Apply(this, appearance); }
        }

        public Appearance PressedAppearance { get; set; } = new Appearance();

        public UIElementButtonStyle ButtonStyle { get; set; }

        public DefaultableBoolean UseFlatMode { get; set; }

        public DefaultableBoolean UseHotTracking { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
