// Stand-in for Infragistics.Win.UltraControlBase and UltraComponentControlManagerBase: the common
// base of the library's controls and of its component managers, carrying the creation and draw
// filters and the styling switches. Controls are plain WinForms controls that draw themselves or
// host an inner WinForms control.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public class UltraControlBase : Control, ISupportInitialize
    {
        public UltraControlBase()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
        }

        public IUIElementCreationFilter CreationFilter { get; set; }

        public IUIElementDrawFilter DrawFilter { get; set; }

        public bool UseAppStyling { get; set; }

        public DefaultableBoolean UseOsThemes { get; set; }

        public DefaultableBoolean UseFlatMode { get; set; }

        /// <summary>The back colour as set on the control itself.</summary>
        public System.Drawing.Color BackColorInternal
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public virtual void BeginInit()
        {
            OnBeginInit();
        }

        public virtual void EndInit()
        {
            OnEndInit();
        }

        protected virtual void OnBeginInit()
        {
        }

        protected virtual void OnEndInit()
        {
        }
    }

    public class UltraComponentControlManagerBase : Component, ISupportInitialize
    {
        public IUIElementCreationFilter CreationFilter { get; set; }

        public IUIElementDrawFilter DrawFilter { get; set; }

        public bool UseAppStyling { get; set; }

        public DefaultableBoolean UseOsThemes { get; set; }

        public DefaultableBoolean UseFlatMode { get; set; }

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }
    }
}
