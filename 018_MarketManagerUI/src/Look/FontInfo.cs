/*
 * A value type for a font choice that can be compared, shown and saved as text. Equality ignores
 * the case of the name but compares size and style exactly, and the hash follows the same rule.
 * GetDisplayText formats for people in the current culture, while ToString gives the
 * culture-independent form that SerializableAppearance writes and reads back.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// Describes a font by family name, size in points and style, without holding a GDI font.
    /// </summary>
    [Serializable]
    public struct FontInfo
    {
        /// <summary>
        /// Null name, size 0 and Regular style, for which IsEmpty is true.
        /// </summary>
        public static readonly FontInfo Empty = new FontInfo();

        public FontInfo(string name, float size, FontStyle style)
            : this()
        {
            this.Name = name;
            this.Size = size;
            this.Style = style;
        }

        public FontInfo(string name, float size)
            : this(name, size, FontStyle.Regular)
        {
        }

        public string Name { get; set; }

        public float Size { get; set; }

        public FontStyle Style { get; set; }

        public static FontInfo FromFont(Font font)
        {
            // A null font gives Empty instead of throwing.
            if (font == null)
                return Empty;
            // SizeInPoints converts fonts measured in other units to points.
            return new FontInfo(font.Name, font.SizeInPoints, font.Style);
        }

        public bool IsEmpty()
        {
            // A named font with a size of 0 or less also counts as empty.
            return string.IsNullOrEmpty(this.Name) || this.Size <= 0;
        }

        /// <summary>
        /// The text shown for the font in editors, such as "Tahoma, 8, Bold".
        /// </summary>
        public string GetDisplayText()
        {
            if (IsEmpty())
                return string.Empty;
            // Uses the current culture, so 8.25 shows as "8,25" under a German culture; combined
            // styles appear as "Bold, Italic".
            string text = this.Name + ", " + this.Size.ToString(CultureInfo.CurrentCulture);
            if (this.Style != FontStyle.Regular)
                text += ", " + this.Style;
            return text;
        }

        public static bool operator ==(FontInfo lhs, FontInfo rhs)
        {
            // "tahoma" equals "Tahoma", but the sizes must match exactly as floats.
            return string.Equals(lhs.Name, rhs.Name, StringComparison.OrdinalIgnoreCase) && lhs.Size == rhs.Size && lhs.Style == rhs.Style;
        }

        public static bool operator !=(FontInfo lhs, FontInfo rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object obj)
        {
            return obj is FontInfo && this == (FontInfo)obj;
        }

        public override int GetHashCode()
        {
            // Lowercasing the name makes names that differ only in case hash alike, as == treats
            // them as equal; a null name hashes like an empty one.
            return (this.Name ?? string.Empty).ToLowerInvariant().GetHashCode() ^ this.Size.GetHashCode() ^ (int)this.Style;
        }

        /// <summary>
        /// "Name;Size;Style" with the size in the invariant culture.
        /// </summary>
        public override string ToString()
        {
            // A bold italic 8.25 point Tahoma gives "Tahoma;8.25;Bold, Italic", which
            // SerializableAppearance splits on the semicolons.
            return this.Name + ";" + this.Size.ToString(CultureInfo.InvariantCulture) + ";" + this.Style;
        }
    }
}
