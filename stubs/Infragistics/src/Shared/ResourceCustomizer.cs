// Stand-in for Infragistics.Shared.ResourceCustomizer and the Resources.Customizer of each
// namespace: the strings a program puts in place of the library's own texts (e.g. translated
// captions). The stand-in keeps them for the controls to look up by name.
using System.Collections.Generic;

namespace Infragistics.Shared
{
    public class ResourceCustomizer
    {
        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public void SetCustomizedString(string resourceName, string customizedText)
        {
            strings[resourceName] = customizedText;
        }

    }
}

namespace Infragistics.Win
{
    public static class Resources
    {
        public static Infragistics.Shared.ResourceCustomizer Customizer { get; } = new Infragistics.Shared.ResourceCustomizer();
    }
}

namespace Infragistics.Win.UltraWinToolbars
{
    public static class Resources
    {
        public static Infragistics.Shared.ResourceCustomizer Customizer { get; } = new Infragistics.Shared.ResourceCustomizer();
    }
}

namespace Infragistics.Win.UltraWinSchedule
{
    public static class Resources
    {
        public static Infragistics.Shared.ResourceCustomizer Customizer { get; } = new Infragistics.Shared.ResourceCustomizer();
    }
}

namespace Infragistics.Win.UltraWinExplorerBar
{
    public static class Resources
    {
        public static Infragistics.Shared.ResourceCustomizer Customizer { get; } = new Infragistics.Shared.ResourceCustomizer();
    }
}
