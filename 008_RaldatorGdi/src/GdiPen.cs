/*
 * Wraps a Win32 pen handle that comes from a shared HandlePool keyed by a PenDefinition. The
 * constructor builds a definition from style, width, color and an optional dash pattern, asks the
 * pool for a handle, and keeps the definition only when a nonzero handle comes back. The
 * definition creates the native pen the first time its Handle is read. Dispose, or the finalizer,
 * hands the definition back to the pool and clears the handle.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Raldator.Gdi
{
    public class GdiPen : IDisposable
    {
        /// <summary>
        /// Penstile kompatibel mit Win32-Pen-Typ HPEN
        /// </summary>
        [Flags]
        public enum PenStyle
        {
            Solid = 0,
            Dash = 1,
            Dot = 2,
            DashDot = 3,
            DashDotDot = 4,
            Null = 5,
            Insideframe = 6,
            UserStyle = 7,
            Alternate = 8,
            /// <summary>
            /// EndcapRound, JoinRound and Cosmetic are zero, so they are what a pen gets when no
            /// end-cap, join or type bit is set.
            /// </summary>
            EndcapRound = 0x00000000,
            EndcapSquare = 0x00000100,
            EndcapFlat = 0x00000200,
            JoinRound = 0x00000000,
            JoinBevel = 0x00001000,
            JoinMiter = 0x00002000,
            Cosmetic = 0x00000000,
            Geometric = 0x00010000,
        }

        internal class PenDefinition : IHandleDefinition
        {
            private const string separator = "|";

            public readonly PenStyle Style;
            public readonly uint Width;
            public readonly Color Color;
            public readonly uint[] Pattern;

            private IntPtr handle = IntPtr.Zero;

            public PenDefinition(PenStyle style, uint width, Color color, uint[] pattern)
            {
                Style = style;
                Width = width;
                Color = color;
                Pattern = pattern;
            }

            /// <summary>
            /// Builds a text key from style, width, ARGB color and the pattern entries, each
            /// followed by a comma, and hashes it, so equal inputs give equal Ids. For example,
            /// Dash, width 2, black and no pattern give "Dash|2|-16777216|".
            /// </summary>
            public int Id
            {
                get
                {
                    string pat = string.Empty;
                    if (Pattern != null)
                    {
                        for (int i = 0; i < Pattern.Length; i++)
                            pat += Pattern[i].ToString() + ",";
                    }
                    return (Style.ToString() + separator +
                            Width.ToString() + separator +
                            Color.ToArgb().ToString() + separator +
                            pat).GetHashCode();
                }
            }

            public IntPtr Handle
            {
                get
                {
                    // The native pen is created once and cached; if creation returns zero, the
                    // next read tries again.
                    if (handle == IntPtr.Zero)
                    {
                        if (Pattern != null)
                        {
                            #region CreatePen mit Stil

                            // The brush only carries the pen color; for a solid brush GDI ignores
                            // the hatch value.
                            var logBrush = new GdiBrush.LogBrush(GdiBrush.BrushStyle.Solid, Color, GdiBrush.HatchStyle.Horizontal);
                            // ExtCreatePen reads this many dash and gap lengths from Pattern, so
                            // an empty array gives a count of zero.
                            uint styleCount = (uint)Pattern.Length;

                            handle = ExtCreatePen(Style, Width, ref logBrush, styleCount, Pattern);

                            #endregion
                        }
                        else
                        {
                            // Without a pattern the plain CreatePen call is used, with the color
                            // converted to a GDI color value.
                            handle = CreatePen(Style, (int)Width, Gdi32.GetColor(Color));
                        }

                    }
                    return handle;
                }
            }
        }

        #region Pen Externals

        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern IntPtr CreatePen(PenStyle penStyle, int width, uint color);

        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern IntPtr ExtCreatePen(
            PenStyle penStyle,
            uint width,
            [In] ref GdiBrush.LogBrush logBrush,
            uint styleCount,
            uint[] style);

        #endregion


        private PenDefinition definition = null;
        private IntPtr handle = IntPtr.Zero;

        #region Ctor / Dtor

        /// <summary>
        /// Stift erstellen
        /// </summary>
        public GdiPen(PenStyle style, uint width, Color color, uint[] pattern)
        {
            var penDefinition = new PenDefinition(style, width, color, pattern);
            this.handle = HandlePool<PenDefinition>.GetHandle(penDefinition);
            // The definition is kept only on success, and Dispose checks the handle, so a pen
            // whose handle is zero never releases anything to the pool.
            if (this.handle != IntPtr.Zero)
                this.definition = penDefinition;
        }

        /// <summary>
        /// Stift erstellen
        /// </summary>
        public GdiPen(PenStyle style, uint width, Color color) : this(style, width, color, null) { }

        /// <summary>
        /// Standardstift erstellen
        /// </summary>
        public GdiPen() : this(PenStyle.Geometric, 1, Color.Black, null) { }

        ~GdiPen()
        {
            this.Dispose();
        }

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Gibt das Handle des Stifts zurück
        /// </summary>
        internal System.IntPtr Handle
        {
            get { return this.handle; }
        }

        public PenStyle Style
        {
            get { return definition.Style; }
        }

        public uint Width
        {
            get { return definition.Width; }
        }

        public Color Color
        {
            get { return definition.Color; }
        }

        public uint[] Pattern
        {
            get { return definition.Pattern; }
        }

        #endregion

        public void Dispose()
        {
            // Clearing the handle makes later calls do nothing. Suppressing finalization then
            // stops the finalizer from releasing the same definition a second time.
            if (this.handle != IntPtr.Zero)
            {
                HandlePool<PenDefinition>.ReleaseHandle(this.definition);
                this.handle = IntPtr.Zero;
                GC.SuppressFinalize(this);
            }
        }
    }
}
