// Stand-in for Infragistics.Win.UltraWinForm: UltraFormManager, which styles a form's caption
// and borders (the stand-in keeps the form's own frame and only holds the settings), and the
// dock areas the designer puts at the form's edges for it.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinForm
{
    public enum DockedPosition { Top, Bottom, Left, Right }

    public enum UltraFormStyle { Default, Custom }

    public class UltraFormManager : UltraComponentControlManagerBase
    {
        public UltraFormManager()
        {
        }

        public UltraFormManager(System.ComponentModel.IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public Form Form { get; set; }

        public FormStyleSettings FormStyleSettings { get; set; } = new FormStyleSettings();

        public bool ShowToolTips { get; set; }
    }

    public class FormStyleSettings
    {
        public UltraWinToolbars.FormDisplayStyle FormDisplayStyle { get; set; }

        public UltraFormStyle Style { get; set; }

        public Appearance FormBorderAppearance { get; set; } = new Appearance();

        public Appearance CaptionAreaAppearance { get; set; } = new Appearance();

        public Appearance CaptionAreaActiveAppearance { get; set; } = new Appearance();

        public CaptionButtonsAppearances CaptionButtonsAppearances { get; set; } = new CaptionButtonsAppearances();
    }

    public class CaptionButtonsAppearances
    {
        public ButtonAppearances CloseButtonAppearances { get; set; } = new ButtonAppearances();

        public ButtonAppearances MaximizeButtonAppearances { get; set; } = new ButtonAppearances();

        public ButtonAppearances MinimizeButtonAppearances { get; set; } = new ButtonAppearances();

        public ButtonAppearances RestoreButtonAppearances { get; set; } = new ButtonAppearances();

        public ButtonAppearances DefaultButtonAppearances { get; set; } = new ButtonAppearances();
    }

    public class ButtonAppearances
    {
        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance HotTrackAppearance { get; set; } = new Appearance();
    }

    /// <summary>An empty strip at one edge of the form; the form keeps its own frame.</summary>
    public class UltraFormDockArea : Control
    {
        public UltraFormManager FormManager { get; set; }

        public DockedPosition DockedPosition { get; set; }

        public int InitialResizeAreaExtent { get; set; }

        public bool UseAppStyling { get; set; }
    }
}
