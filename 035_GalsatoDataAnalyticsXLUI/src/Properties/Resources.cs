using System.Drawing;

namespace Galsato.DataAnalyticsXL.UI.Properties
{
    /// <summary>
    /// The add-in UI's images. The image files are not part of the sources: each is a blank
    /// placeholder of its size.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap delete
        {
            get { return new Bitmap(16, 16); }
        }
    }
}
