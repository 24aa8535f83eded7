using System.Drawing;
using Infragistics.Win;

namespace MarketManager.Ui
{
    /// <summary>
    /// Maps the project's own values to the enums of the grid and toolbar libraries and back, so
    /// the stored values need not follow the libraries' numbering.
    /// </summary>
    public static class ThirdPartyCaster
    {
        /// <summary>
        /// 0 is no sorting, 1 ascending, 2 descending (the numbering of the matrix's SortDirection);
        /// any other number is no sorting.
        /// </summary>
        public static Xceed.Grid.SortDirection GetXceedSortDirection(int sortDirection)
        {
            switch (sortDirection)
            {
                case 1: return Xceed.Grid.SortDirection.Ascending;
                case 2: return Xceed.Grid.SortDirection.Descending;
                default: return Xceed.Grid.SortDirection.None;
            }
        }

        public static StringAlignment GetStringAlignmentFromXceed(Xceed.Grid.HorizontalAlignment alignment)
        {
            switch (alignment)
            {
                case Xceed.Grid.HorizontalAlignment.Center: return StringAlignment.Center;
                case Xceed.Grid.HorizontalAlignment.Right: return StringAlignment.Far;
                default: return StringAlignment.Near;
            }
        }

        public static Xceed.Grid.HorizontalAlignment GetXceedGridHorizontalAlignment(StringAlignment alignment)
        {
            switch (alignment)
            {
                case StringAlignment.Center: return Xceed.Grid.HorizontalAlignment.Center;
                case StringAlignment.Far: return Xceed.Grid.HorizontalAlignment.Right;
                default: return Xceed.Grid.HorizontalAlignment.Left;
            }
        }

        public static DefaultableBoolean GetInfragisticsBoolean(bool value)
        {
            return value ? DefaultableBoolean.True : DefaultableBoolean.False;
        }

        /// <summary>
        /// A grid column's alignment as the painters' text alignment, vertically centred.
        /// </summary>
        public static Raldator.Gdi.TextAlignment GetTextAlignment(Xceed.Grid.HorizontalAlignment alignment)
        {
            return new Raldator.Gdi.TextAlignment(GetStringAlignmentFromXceed(alignment), StringAlignment.Center);
        }

        /// <summary>
        /// The stored text form of a colour (a name or "R, G, B"), culture-independent.
        /// </summary>
        public static string ConvertToString(Color color)
        {
            return new ColorConverter().ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, color);
        }

        /// <summary>
        /// Reads ConvertToString's form back; an empty text is no colour (Color.Empty).
        /// </summary>
        public static Color ConvertFromString(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Color.Empty;
            }
            return (Color)new ColorConverter().ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, text);
        }
    }
}
