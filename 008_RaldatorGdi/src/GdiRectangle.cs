/*
 * An integer rectangle stored as left, top, right and bottom, the same four-int sequential layout
 * as a Win32 RECT, so GetRgnBox can write into it directly. It converts implicitly to and from
 * System.Drawing rectangles, and the RectangleF conversion rounds the float edges.
 */
using System.Drawing;

namespace Raldator.Gdi
{
    public struct GdiRectangle
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public GdiRectangle(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public GdiRectangle(Rectangle rectangle)
            : this(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom)
        {
        }

        /// <summary>
        /// Width and Height are derived from the edges and become negative when the edges are
        /// inverted.
        /// </summary>
        public int Height { get { return Bottom - Top; } }
        public int Width { get { return Right - Left; } }
        public Point Location { get { return new Point(Left, Top); } }
        public Size Size { get { return new Size(Width, Height); } }

        public void Offset(int x, int y)
        {
            Left += x;
            Right += x;
            Top += y;
            Bottom += y;
        }

        /// <summary>
        /// Inclusive on all four edges, so 0,0,10,10 contains 10,10, unlike
        /// System.Drawing.Rectangle.Contains.
        /// </summary>
        public bool Contains(int x, int y)
        {
            return x >= Left && x <= Right
                && y >= Top && y <= Bottom;
        }

        public bool Contains(GdiPoint point)
        {
            return Contains(point.X, point.Y);
        }

        public static implicit operator Rectangle(GdiRectangle rectangle)
        {
            return Rectangle.FromLTRB(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
        }

        public static implicit operator GdiRectangle(Rectangle rectangle)
        {
            return new GdiRectangle(rectangle);
        }

        /// <summary>
        /// Rounds each edge independently with Gdi32.Round: Left 1.5 becomes 2 and Right 10.4
        /// becomes 10.
        /// </summary>
        public static implicit operator GdiRectangle(RectangleF rectangle)
        {
            return new GdiRectangle(Gdi32.Round(rectangle.Left), Gdi32.Round(rectangle.Top), Gdi32.Round(rectangle.Right), Gdi32.Round(rectangle.Bottom));
        }
    }
}
