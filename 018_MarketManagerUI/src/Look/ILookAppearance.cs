using Infragistics.Win;
using System;
using System.Drawing;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// Content and Config each come with a matching AppearanceRawData property, so one theme
    /// carries both typed and raw forms of each group.
    /// </summary>
    public interface IAppearances
    {
        string ThemeName { get; set; }

        IContentAppearance Content { get; set; }

        AppearanceRawData ContentRawData { get; set; }

        IConfigAppearance Config { get; set; }

        AppearanceRawData ConfigRawData { get; set; }

        /// <summary>
        /// The theme to test is passed in, so the check does not have to refer to ThemeName.
        /// </summary>
        bool IsCustomized(Theme theme);
    }
    // ___________________________________________________________________
    public interface IReportCellAppearance
    {
        /// <summary>
        /// Only the colours, the font and IsApplyed are settable; the state flags below are
        /// read-only through this interface.
        /// </summary>
        Color CellBackColor { get; set; }
        Color CellForeColor { get; set; }
        System.Drawing.Font CellFont { get; set; }
        bool IsError { get; }
        bool IsEnlarged { get; }
        bool IsBold { get; }
        bool IsHeader { get; }
        bool IsHighlighted { get; }
        bool IsApplyed { get; set; }
    }
    /// <summary>
    /// None is 0, so a default GradientType means no gradient.
    /// </summary>
    public enum GradientType
    {
        None,
        Linear,
        Radial,
        // Names the themes use for linear gradients; the angle gives the direction.
        Vertical = Linear,
        TopToBottom = Linear,
        LinearToBottom = Linear
    }
    /// <summary>
    /// Margins are ints and both alignments use StringAlignment, so each axis is set independently
    /// of the other.
    /// </summary>
    public interface IPainterApplicable
    {
        string Text { get; set; }

        System.Drawing.Font Font { get; set; }
        Color Foreground { get; set; }
        Color Background { get; set; }
        Color Border { get; set; }

        int HorizontalMargin { get; set; }
        int VerticalMargin { get; set; }

        StringAlignment HorizontalAlignment { get; set; }
        StringAlignment VerticalAlignment { get; set; }
    }
    // ___________________________________________________________________

    [Flags]
    public enum AppearancePropertyDirection
    {
        /// <summary>
        /// The values are single bits so they can be combined; Both is 1 | 2 = 3. Adding a
        /// direction needs the next free bit, 4.
        /// </summary>
        AppearanceToStyle = 1,
        StyleToAppearance = 2,
        Both = AppearanceToStyle | StyleToAppearance,
        /// <summary>
        /// Names used by the quote list (026) and times and sales (032) styles: Description maps
        /// in neither direction, ToContentAppearance both ways (the first mapping also reads
        /// back), ToContentAppearanceOnly only from the style into the content appearance.
        /// </summary>
        Description = 0,
        ToContentAppearance = Both,
        ToContentAppearanceOnly = StyleToAppearance
    }

    public enum AppearanceChangesType
    {
        /// <summary>
        /// The values are explicit, and Unknown is 0, so an unassigned value is Unknown. Keep the
        /// existing numbers if any are stored or compared as integers.
        /// </summary>
        Unknown = 0,
        InitialCall = 1,
        ActiveThemeChanged = 2,
        DirectThemeAssignment = 3,
        ActiveThemeEdited = 4,
        DefaultAppearancesChanged = 5,
        DirectAppearanceEdit = 6
    }
}
