// Stand-in for the remaining DevExpress types the project names: the localizers that the reporting
// code (027) replaces with its own translations, the XtraForm its export dialog derives from, and
// the DefaultLookAndFeel component of 022's main window.
using System;
using System.ComponentModel;

namespace DevExpress.XtraPrinting.Localization
{
    /// <summary>Texts of the preview; the enum names no text the callers use, so it has no members.</summary>
    public enum PreviewStringId { }

    /// <summary>Gives the preview's texts; Active is the one in use.</summary>
    public class PreviewLocalizer
    {
        public static PreviewLocalizer Active { get; set; }

        /// <summary>The built-in text: the id's name.</summary>
        public virtual string GetLocalizedString(PreviewStringId id)
        {
            return id.ToString();
        }
    }
}

namespace DevExpress.XtraReports.Localization
{
    public enum ReportStringId { }

    public class ReportLocalizer
    {
        public static ReportLocalizer Active { get; set; }

        public virtual string GetLocalizedString(ReportStringId id)
        {
            return id.ToString();
        }
    }
}

namespace DevExpress.XtraBars.Localization
{
    public enum BarString { }

    public class BarLocalizer
    {
        public static BarLocalizer Active { get; set; }

        public virtual string GetLocalizedString(BarString id)
        {
            return id.ToString();
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum StringId { }

    public class Localizer
    {
        public static Localizer Active { get; set; }

        public virtual string GetLocalizedString(StringId id)
        {
            return id.ToString();
        }
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>A form of the library's look; here a plain WinForms form.</summary>
    public class XtraForm : System.Windows.Forms.Form
    {
    }
}

namespace DevExpress.LookAndFeel
{
    /// <summary>Holds the default look of the library's controls; the plain controls here have one look.</summary>
    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel()
        {
        }

        public DefaultLookAndFeel(IContainer container)
        {
            container.Add(this);
        }
    }
}
