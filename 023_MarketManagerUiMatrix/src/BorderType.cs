using System;

namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// defines where to display table borders for spacer cells
    /// </summary>
    [Flags]
    public enum BorderType
    {
        /// <summary>
        /// dont display any borders
        /// </summary>
        None = 0,

        /// <summary>
        /// the spacing row is displayed as a line between the above and the blow row
        /// </summary>
        HorizontalInnerLines = 1,

        /// <summary>
        /// a line is paintet on top of the spacing row
        /// </summary>
        HorizontalTopLine = 2,

        /// <summary>
        /// a line is paintet on the bottom of the spacing row
        /// </summary>
        HorizontalBottomLine = 4,

        /// <summary>
        /// horizontal inner lines, top- and bot line
        /// </summary>
        HorizontalAllLines = 7,

        /// <summary>
        /// the starting position of the border changes
        /// </summary>
        VerticalInnerLines = 8,

        /// <summary>
        /// Equals HorizontalInnerLines plus VerticalInnerLines, 1 | 8.
        /// </summary>
        AllInnerLines = 9,

        VerticalLeftLine = 16,

        VerticalRightLine = 32,

        /// <summary>
        /// Equals VerticalInnerLines, VerticalLeftLine and VerticalRightLine together, 8 | 16 | 32.
        /// </summary>
        VerticalAllLines = 56,

        /// <summary>
        /// Equals HorizontalAllLines plus VerticalAllLines, 7 | 56.
        /// </summary>
        AllLines = 63

    }
}
