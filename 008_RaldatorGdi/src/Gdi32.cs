/*
 * Native gdi32 entry points for device contexts, drawing, paths, world transforms, regions and
 * gradient fills, plus helpers that pack System.Drawing colors into the 0x00BBGGRR layout and
 * round floats to pixel coordinates. The brushes call these members directly with raw handles, so
 * whoever creates a DC, region or GDI object through them must release it with DeleteDC or
 * DeleteObject. Entry points marked with SetLastError let callers read the Win32 error through
 * Marshal.GetLastWin32Error after a failure.
 */
using System;
using System.Runtime.InteropServices;

namespace Raldator.Gdi
{
    // ReSharper disable once InconsistentNaming
    internal class Gdi32
    {
        /// <summary>
        /// Shared value for the SetLastError attribute argument. It must be a constant because
        /// attribute arguments are fixed at compile time.
        /// </summary>
        internal const bool lastError = true;

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern IntPtr CreateDC(string driver, string device, string output, IntPtr initData);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hGdiObj);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern bool DeleteObject(IntPtr hGdiObj);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern uint GetPixel(IntPtr hdc, int x, int y);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern uint SetPixel(IntPtr hdc, int x, int y, uint color);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern bool MoveToEx(IntPtr hdc, int x, int y, IntPtr lastPoint);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern bool LineTo(IntPtr hdc, int x, int y);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern bool Polyline(IntPtr hdc, [In] GdiPoint[] points, int count);

        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern bool PolylineTo(
            IntPtr hdc, // handle to device context
            GdiPoint[] points, uint count);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern int SetGraphicsMode(IntPtr hdc, int iMode);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern bool GetWorldTransform(IntPtr hdc, out GdiTransform.XForm xform);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern bool SetWorldTransform(IntPtr hdc, ref GdiTransform.XForm xform);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern bool BeginPath(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern bool EndPath(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern bool Rectangle(IntPtr hdc, int left, int top, int right, int bottom);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern IntPtr PathToRegion(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern int GetRgnBox(IntPtr hrgn, out GdiRectangle rectangle);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern IntPtr CreateRectRgn(int left, int top, int right, int bottom);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern int GetClipRgn(IntPtr hdc, IntPtr hrgn);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern int CombineRgn(IntPtr dest, IntPtr src1, IntPtr src2, int combineMode);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern int SelectClipRgn(IntPtr hdc, IntPtr hrgn);

        [DllImport("gdi32.dll")]
        public static extern bool FillRgn(IntPtr hdc, IntPtr hrgn, IntPtr hbr);

        [DllImport("gdi32.dll", SetLastError = lastError)]
        public static extern int Ellipse(IntPtr hdc, int left, int top, int right, int bottom);

        /// <summary>
        /// Bound to the GdiGradientFill export of gdi32. Vertices carry 16-bit colour channels,
        /// mesh holds index pairs or triples depending on fillMode, and meshCount counts those
        /// groups rather than array elements.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "GdiGradientFill", ExactSpelling = true, SetLastError = lastError)]
        public static extern bool GradientFill(
            IntPtr hdc,
            TriVertex[] vertices,
            uint vertexCount,
            uint[] mesh,
            uint meshCount,
            uint fillMode
            );

        /// <summary>
        /// Values for GradientFill's fillMode: horizontal rectangles, vertical rectangles or
        /// triangles.
        /// </summary>
        public const uint GRADIENT_FILL_RECT_H = 0x00000000;
        public const uint GRADIENT_FILL_RECT_V = 0x00000001;
        public const uint GRADIENT_FILL_TRIANGLE = 0x00000002;

        public const uint GRADIENT_FILL_OP_FLAG = 0x000000ff;



        /// <summary>
        /// Packs the colour in COLORREF order 0x00BBGGRR and drops alpha. For example, R=0x12,
        /// G=0x34 and B=0x56 give 0x00563412.
        /// </summary>
        public static uint GetColor(System.Drawing.Color color)
        {
            return color.R + (((uint)color.G) << 8) + (((uint)color.B) << 16);
        }

        /// <summary>
        /// Reverses the packing above and ignores the top byte, so the result always has full alpha
        /// from Color.FromArgb(r, g, b).
        /// </summary>
        public static System.Drawing.Color GetColor(uint color)
        {
            return System.Drawing.Color.FromArgb((int)(color & 0xff), (int)((color & 0xff00) >> 8), (int)((color & 0xff0000) >> 16));
        }

        /// <summary>
        /// Rounds half up by truncating and then comparing the fraction: 2.5 gives 3 and 2.4 gives
        /// 2. Truncation goes toward zero, so for negative inputs the fraction is never positive,
        /// and -2.7 gives -2.
        /// </summary>
        public static int Round(float f)
        {
            var i = (int)f;

            return f - i >= 0.5f ? i + 1 : i;
        }

        /// <summary>
        /// Double overload that follows the same truncate-then-compare rule as the float version.
        /// </summary>
        public static int Round(double d)
        {
            var i = (int)d;

            return d - i >= 0.5 ? i + 1 : i;
        }
    }
}
