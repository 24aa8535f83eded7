using System;

namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// Appearance constraints that have to be considered during validation
    /// </summary>
    [Flags]
    public enum AppearanceConstraints
    {
        /// <summary>
        /// Do nothing
        /// </summary>
        None = 0,
        /// <summary>
        /// Wont validate if appearance is set to default
        /// </summary>
        DefaultFont = 1,
        /// <summary>
        /// Wont validate if appearance is set to default
        /// </summary>
        DefaultColors = 2,
        /// <summary>
        /// Equals DefaultFont plus DefaultColors, 1 | 2.
        /// </summary>
        Basic = 3,        
        /// <summary>
        /// Wont validate value neutral colors
        /// </summary>
        FieldChangeColors = 4,
        /// <summary>
        /// Each following value is a single bit, so constraints can be combined with bitwise or.
        /// </summary>
        SelectionColors = 8,
        AlternateColors = 16,
        HighlightedColors = 32,
        TableHeader = 64,
        TableGrid = 128,
        ErrorColors = 256,
        Border = 512,
        BoldFont = 1024
    }
}
