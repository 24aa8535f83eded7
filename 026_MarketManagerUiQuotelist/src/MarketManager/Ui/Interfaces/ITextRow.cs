/*
 * Describes a text row: its text, font, and foreground and background colors.
 */
using System.Drawing;

namespace MarketManager.Ui.Interfaces
{
    public interface ITextRow
    {
        string Text { get; }
        Font Font { get; }
        Color ForeColor { get; }
        Color BackColor { get; }
    }
}
