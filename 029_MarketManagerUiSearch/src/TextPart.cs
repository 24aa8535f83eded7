/*
 * Supports highlighting of search text: TextPart.Split breaks a string into per-character parts,
 * marking bold those that fall inside a case-insensitive literal match, and TextPartPainter draws
 * text on a baseline and measures its width. Measuring uses typographic formatting that counts
 * trailing spaces, and drawing uses the same typographic format.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using MarketManager.Core;

namespace MarketManager.Ui.Search
{
    public class TextPartPainter
    {
        /// <summary>
        /// Converts the font's cell ascent to pixels and draws the string that far above pos, so
        /// its baseline sits at pos.Y. Example: a 12 pt font with em height 2048 and ascent 1536
        /// gives 9 pt, which is 12 px at 96 dpi, so the text is drawn from pos.Y minus 12.
        /// </summary>
        static public void DrawOnBaseline(string s, Graphics g, Font f, Brush b, Point pos)
        {
            float emHeight = f.SizeInPoints / f.FontFamily.GetEmHeight(f.Style) * f.FontFamily.GetCellAscent(f.Style);
            float size = g.DpiY / 72f * emHeight;

            g.DrawString(s, f, b, new Point(pos.X, pos.Y - (int)(size + 0.5f)), StringFormat.GenericTypographic);
        }

        static public int StringLength(Graphics g, string s, Font f)
        {
            // The typographic format is cloned, so the flag added next is set on a copy.
            StringFormat sf = (StringFormat)StringFormat.GenericTypographic.Clone();
            sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;

            // Measured with a layout width of 1024, and the fractional width is truncated to an
            // int.
            return (int)g.MeasureString(s, f, 1024, sf).Width;
        }
    }
    /// <summary>
    /// One piece of displayable text and whether it is drawn bold.
    /// </summary>
    public struct TextPart
    {
        public TextPart(string text, bool bold)
            : this()
        {
            this.Text = text;
            this.bold = bold;
        }

        public string Text { get; private set; }

        private Boolean bold;
        public Boolean Bold { get { return this.bold; } }

        /// <summary>
        /// Splits input for highlighting. The match text is escaped, so it is treated literally,
        /// and matched ignoring case. Example: "Apple" with "pl" matches at index 2 with length 2,
        /// giving the parts A, p, p, l, e, where only indexes 2 and 3 are bold. With no match, the
        /// whole input is returned as one plain part. Errors such as a null input are logged and
        /// yield the parts collected so far.
        /// </summary>
        static public List<TextPart> Split(string input, string match)
        {
            List<TextPart> textParts = new List<TextPart>();

            try
            {
                Regex regex = new Regex(Regex.Escape(match), RegexOptions.IgnoreCase);
                MatchCollection matches = regex.Matches(input);

                if (matches.Count > 0)
                {
                    // When at least one match exists, each character becomes its own part; an
                    // empty match matches with length zero, so every part comes out plain.
                    for (int count = 0; count < input.Length; count++)
                    {
                        bool bold = IsBold(matches, count);
                        textParts.Add(new TextPart(input[count].ToString(), bold));
                    }
                }
                else
                {
                    textParts.Add(new TextPart(input, false));
                }
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info("AutoCompleteControl. " + e.StackTrace);
            }

            return textParts;
        }



        /// <summary>
        /// Linear scan over the matches; a character is bold if its index lies between a match's
        /// start and last character, both inclusive.
        /// </summary>
        private static bool IsBold(MatchCollection matchCollection, int index)
        {
            foreach (Match m in matchCollection)
            {
                int matchIndexStart = m.Index;
                int matchIndexEnd = matchIndexStart + m.Length - 1;

                if (index >= matchIndexStart && index <= matchIndexEnd)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
