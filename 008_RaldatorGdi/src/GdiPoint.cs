/*
 * Holds an integer point and converts it to and from System.Drawing's Point and PointF, passing
 * float coordinates through Gdi32.Round to get whole numbers.
 */
using System.Drawing;

namespace Raldator.Gdi
{
    public struct GdiPoint
    {
        public int X;
        public int Y;

        public GdiPoint(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Each float coordinate is rounded by Gdi32.Round and then passed to the int constructor.
        /// </summary>
        public GdiPoint(float x, float y)
            : this(Gdi32.Round(x), Gdi32.Round(y))
        {
        }

        public GdiPoint(Point point)
            : this(point.X, point.Y)
        {
        }

        public GdiPoint(PointF point)
            : this(point.X, point.Y)
        {
        }

        /// <summary>
        /// Writes into the caller's existing value through ref instead of returning a new struct.
        /// </summary>
        public static void Convert(Point point, ref GdiPoint gdiPoint)
        {
            gdiPoint.X = point.X;
            gdiPoint.Y = point.Y;
        }

        public static void Convert(PointF pointF, ref GdiPoint gdiPoint)
        {
            gdiPoint.X = Gdi32.Round(pointF.X);
            gdiPoint.Y = Gdi32.Round(pointF.Y);
        }

        public static implicit operator Point(GdiPoint point)
        {
            return new Point(point.X, point.Y);
        }

        public static implicit operator GdiPoint(Point point)
        {
            return new GdiPoint(point.X, point.Y);
        }

        /// <summary>
        /// Implicit even though the fractional parts of the coordinates are dropped by rounding.
        /// </summary>
        public static implicit operator GdiPoint(PointF point)
        {
            return new GdiPoint(Gdi32.Round(point.X), Gdi32.Round(point.Y));
        }
    }
}
