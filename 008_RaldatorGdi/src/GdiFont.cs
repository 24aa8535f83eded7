using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Raldator.Gdi
{
    /// <summary>
    /// Holds one font handle from HandlePool. Fonts whose LogFont gives the same Id are pooled
    /// under the same key.
    /// </summary>
    public class GdiFont : IDisposable
    {
        /// <summary>
        /// Fontstärke
        /// </summary>
        public enum FontWeight : long
        {
            DontCare = 0,
            Thin = 100,
            ExtraLight = 200,
            Light = 300,
            Normal = 400,
            Medium = 500,
            SemiBold = 600,
            Bold = 700,
            ExtraBold = 800,
            Heavy = 900
        }

        /// <summary>
        /// Klasse mit allen definierenden Parametern für einen Font
        /// </summary>
        internal class FontDefinition : IHandleDefinition
        {
            /// <summary>
            /// The pool key and the native font are both built from this LogFont.
            /// </summary>
            public readonly LogFont LogFont;

            private IntPtr handle = IntPtr.Zero;

            private const string separator = "|";

            public Font Font = null;

            /// <summary>
            /// Zuweisung über LogFont
            /// </summary>
            internal FontDefinition(LogFont logFont)
            {
                this.LogFont = logFont;
            }

            /// <summary>
            /// Die Zuweisung der LogFont-Klasse geschieht intern hier
            /// </summary>
            public FontDefinition(string fontName, int height, FontStyle style, FontWeight weight, int escapement)
                : this(new LogFont(fontName, height, style, weight, escapement)) { }

            /// <summary>
            /// Die Zuweisung der LogFont-Klasse geschieht intern hier
            /// </summary>
            public FontDefinition(string fontName, int height, FontStyle style, FontWeight weight, int escapement, int orientation)
                : this(new LogFont(fontName, height, style, weight, escapement, orientation)) { }

            /// <summary>
            /// Die Zuweisung der LogFont-Klasse geschieht intern hier
            /// </summary>
            public FontDefinition(string fontName, int height, FontStyle style, FontWeight weight)
                : this(new LogFont(fontName, height, style, weight)) { }

            /// <summary>
            /// Zuweisung über Font
            /// </summary>
            public FontDefinition(Font font)
            {
                // The given Font is cached here, so the Font property returns this same object
                // instead of building a new one.
                this.Font = font;
                this.LogFont = new LogFont();
                // ToLogFont fills the object in place. This works because LogFont has the
                // sequential layout of the Win32 LOGFONT.
                font.ToLogFont(this.LogFont);
            }

            public int Id
            {
                get
                {
                    // Every LogFont field goes into the key, so fonts that differ in any field get
                    // different Ids. For example, Arial at height -12, weight 400 with no style or
                    // escapement gives "Arial|-12|400|0|0|0|0|0|0|1|0|0|0|0".
                    return (this.LogFont.FaceName + separator +
                            this.LogFont.Height.ToString() + separator +
                            this.LogFont.Weight.ToString() + separator +
                            this.LogFont.Italic.ToString() + separator +
                            this.LogFont.Underline.ToString() + separator +
                            this.LogFont.StrikeOut.ToString() + separator +
                            this.LogFont.Escapement.ToString() + separator +
                            this.LogFont.Orientation.ToString() + separator +
                            this.LogFont.Width.ToString() + separator +
                            this.LogFont.FontCharSet.ToString() + separator +
                            this.LogFont.OutPrecision.ToString() + separator +
                            this.LogFont.ClipPrecision.ToString() + separator +
                            this.LogFont.Quality.ToString() + separator +
                            this.LogFont.PitchAndFamily.ToString()).GetHashCode();
                }
            }

            public IntPtr Handle
            {
                get
                {
                    if (this.handle == IntPtr.Zero)
                    {
                        // LogFont is marshalled by field order, so its fields must keep the
                        // LOGFONT order. FaceName holds at most 32 characters including the
                        // terminator, and longer names are cut off.
                        this.handle = CreateFontIndirect(this.LogFont);
                    }
                    return this.handle;
                }
            }
        }

        /// <summary>
        /// Klasse mit den Font-Parametern fuer den Zugriff auf die Windows API
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal class LogFont
        {
            /// <summary>
            /// Parameterloser Konstrucktor
            /// </summary>
            public LogFont() { }

            /// <summary>
            /// 3.00: Zuweisung mit eingabe von FaceName, Height und Stil
            /// </summary>
            /// <param name="fontName">Name der Schriftart</param>
            /// <param name="height">Schrifthoehe</param>
            /// <param name="style">Stil der Schriftart</param>
            /// <param name="weight">Schriftstaerke</param>
            public LogFont(string fontName, int height, FontStyle style, FontWeight weight)
                : this(fontName, height, style, weight, 0) { }

            /// <summary>
            /// Font mit Escapement erstellen
            /// </summary>
            public LogFont(string fontName, int height, FontStyle style, FontWeight weight, int escapement)
                : this(fontName, height, style, weight, escapement, escapement) { }

            /// <summary>
            /// Font mit Escapement und Orientation erstellen
            /// </summary>
            public LogFont(string fontName, int height, FontStyle style, FontWeight weight, int escapement, int orientation)
            {
                this.FaceName = fontName;
                this.Height = height;
                this.Weight = (int)weight;
                this.FontCharSet = (byte)1;
                // Only italic, underline and strikeout are taken from style. FontStyle.Bold is
                // ignored, so boldness comes only from weight.
                this.Italic = ((style & FontStyle.Italic) == FontStyle.Italic) ? (byte)1 : (byte)0;
                this.Underline = ((style & FontStyle.Underline) == FontStyle.Underline) ? (byte)1 : (byte)0;
                this.StrikeOut = ((style & FontStyle.Strikeout) == FontStyle.Strikeout) ? (byte)1 : (byte)0;
                // The five-argument overload passes escapement as orientation too, so the glyphs
                // rotate together with the baseline.
                this.Escapement = escapement;
                this.Orientation = orientation;
                // Folgende Parameter rufen Fehler bei NT hervor wenn sie nicht mit Null belegt sind
                this.Width = 0;
                this.OutPrecision = 0;
                this.ClipPrecision = 0;
                this.Quality = 0;
                this.PitchAndFamily = 0;
            }

            /// <summary>
            /// Schrifthoehe
            /// </summary>
            public int Height;
            /// <summary>
            /// Breite
            /// </summary>
            public int Width;
            /// <summary>
            /// Drehung der Schrift
            /// </summary>
            public int Escapement;
            /// <summary>
            /// Ausrichtung
            /// </summary>
            public int Orientation;
            /// <summary>
            /// Schriftstaerke
            /// </summary>
            public int Weight;
            /// <summary>
            /// Kursiv
            /// </summary>
            public byte Italic;
            /// <summary>
            /// Unterstrichen
            /// </summary>
            public byte Underline;
            /// <summary>
            /// Durchgestrichen
            /// </summary>
            public byte StrikeOut;
            /// <summary>
            /// Zeichensatz
            /// </summary>
            public byte FontCharSet;
            /// <summary>
            /// Ausgabepraezision
            /// </summary>
            public byte OutPrecision;
            /// <summary>
            /// Clipping-Praezision
            /// </summary>
            public byte ClipPrecision;
            /// <summary>
            /// Ausgabenqualitaet
            /// </summary>
            public byte Quality;
            /// <summary>
            /// Aufteilung
            /// </summary>
            public byte PitchAndFamily;
            /// <summary>
            /// Fontname
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string FaceName;
        }

        #region Font Externals

        /// <summary>
        /// Win32 Aufruf fuer erstellen eines Fonts
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr CreateFontIndirect([In] LogFont logFont);

        #endregion

        private FontDefinition definition;

        private IntPtr handle = IntPtr.Zero;

        private GdiFont(FontDefinition definition)
        {
            // The definition is kept only when a handle was obtained, so Dispose releases only an
            // entry this instance holds.
            this.handle = HandlePool<FontDefinition>.GetHandle(definition);
            if (this.handle != IntPtr.Zero)
                this.definition = definition;
        }

        #region Ctor / Dtor

        /// <summary>
        /// Font erstellen
        /// </summary>
        /// <param name="fontName">Name des Fonts</param>
        /// <param name="height">Special height of the font (for output purposes)</param>
        /// <param name="style">Bold, Italic, Strikeout or Underline</param>
        /// <param name="weight">Staerke der schrift</param>
        /// <param name="escapement">Angle of escapement of the font in degrees, for example, 45-degree is diagonal (Default 0)</param>
        public GdiFont(string fontName, int height, FontStyle style, FontWeight weight, int escapement)
            : this(new FontDefinition(fontName, height, style, weight, escapement)) { }

        /// <summary>
        /// Font erstellen
        /// </summary>
        /// <param name="fontName">Name des Fonts</param>
        /// <param name="height">Special height of the font (for output purposes)</param>
        /// <param name="style">Bold, Italic, Strikeout or Underline</param>
        /// <param name="weight">Staerke der Schrift</param>
        /// <param name="escapement">Angle of escapement of the font in degrees, for example, 45-degree is diagonal (Default 0)</param>
        /// <param name="orientation">Angle of orientation of the font in degrees (Default 0)</param>
        public GdiFont(string fontName, int height, FontStyle style, FontWeight weight, int escapement, int orientation)
            : this(new FontDefinition(fontName, height, style, weight, escapement, orientation)) { }

        /// <summary>
        /// Font erstellen
        /// </summary>
        /// <param name="fontName">Name des Fonts</param>
        /// <param name="height">Special height of the font (for output purposes)</param>
        /// <param name="style">Bold, Italic, Strikeout or Underline</param>
        /// <param name="weight">Staerke der schrift</param>
        public GdiFont(string fontName, int height, FontStyle style, FontWeight weight)
            : this(new FontDefinition(fontName, height, style, weight)) { }

        /// <summary>
        /// Font basieren auf an existing Font
        /// </summary>
        public GdiFont(Font font)
            : this(new FontDefinition(font)) { }

        /// <summary>
        /// Font basieren auf an existing Logfont
        /// </summary>
        internal GdiFont(LogFont logFont)
            : this(new FontDefinition(logFont)) { }

        /// <summary>
        /// Returns the pool reference when Dispose was not called.
        /// </summary>
        ~GdiFont()
        {
            this.Dispose();
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Gibt das Handle des Fonts zurück
        /// </summary>
        internal System.IntPtr Handle
        {
            get { return this.handle; }
        }

        /// <summary>
        /// Gibt den Namen der Schriftart zurück
        /// </summary>
        public string FontName
        {
            get { return this.definition.LogFont.FaceName; }
        }

        /// <summary>
        /// Gibt die Schrifthöhe zurück
        /// </summary>
        public int Height
        {
            get { return this.definition.LogFont.Height; }
        }

        /// <summary>
        /// Gibt den Schriftstil zurück
        /// </summary>
        public FontStyle Style
        {
            get
            {
                // This is rebuilt from the LogFont bytes. Bold is never reported here and is shown
                // only through Weight.
                FontStyle style = FontStyle.Regular;
                if (this.definition.LogFont.Italic > 0) style |= FontStyle.Italic;
                if (this.definition.LogFont.Underline > 0) style |= FontStyle.Underline;
                if (this.definition.LogFont.StrikeOut > 0) style |= FontStyle.Strikeout;
                return style;
            }
        }

        /// <summary>
        /// Gibt die Schriftstärke zurück
        /// </summary>
        public FontWeight Weight
        {
            // A LogFont taken from a Font can hold a weight with no named member, such as 550. The
            // cast still gives that number.
            get { return (FontWeight)this.definition.LogFont.Weight; }
        }

        /// <summary>
        /// Gibt die LogFont zurück
        /// </summary>
        internal LogFont InnerLogFont
        {
            get { return this.definition.LogFont; }
        }

        /// <summary>
        /// Gibt einen Standard-Font zurück
        /// </summary>
        public Font Font
        {
            get
            {
                // The Font is created from the LogFont on first use and then stored on the
                // definition.
                if (this.definition.Font == null)
                {
                    this.definition.Font = GdiGraphics.CreateFont(this.definition.LogFont);
                }
                return this.definition.Font;
            }
        }

        #endregion

        public void Dispose()
        {
            // Clearing handle makes repeated Dispose calls, or the finalizer running afterwards,
            // release the pool entry only once.
            if (this.handle != IntPtr.Zero)
            {
                HandlePool<FontDefinition>.ReleaseHandle(this.definition);
                this.handle = IntPtr.Zero;
                GC.SuppressFinalize(this);
            }
        }
    }
}
