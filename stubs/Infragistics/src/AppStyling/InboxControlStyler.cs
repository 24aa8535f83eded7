// Stand-in for Infragistics.Win.AppStyling.Runtime: InboxControlStyler, which would style the
// standard WinForms controls of a form; the stand-in keeps each control's settings only.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.AppStyling.Runtime
{
    public class InboxControlStyler : Component, ISupportInitialize
    {
        private readonly Dictionary<Control, InboxControlStyleSettings> settings = new Dictionary<Control, InboxControlStyleSettings>();

        public InboxControlStyler(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public void SetStyleSettings(Control control, InboxControlStyleSettings styleSettings)
        {
            settings[control] = styleSettings;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class InboxControlStyleSettings
    {
        public InboxControlStyleSettings(string styleSetName, DefaultableBoolean useOsThemes)
        {
        }
    }
}
