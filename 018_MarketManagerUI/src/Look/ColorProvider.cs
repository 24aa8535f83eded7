using System.Drawing;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// The fixed colours that the themes leave to the system: the back colour of a clicked numeric
    /// column's header.
    /// </summary>
    public static class ColorProvider
    {
        public static Color NumericHeaderClickedBackColor
        {
            get { return SystemColors.ControlDark; }
        }
    }
}
