/*
 * Records a shape as three lists (polyline points, rectangles and ellipses) and later replays them
 * into a device context's current GDI path, so that a brush can turn the shape into a region. Each
 * Construct call draws everything added so far, in a fixed order: points, then rectangles, then
 * ellipses. GetOffsetPath builds a new instance with shifted coordinates and leaves this one's
 * rectangle and ellipse entries untouched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Raldator.Gdi
{
    public class GdiGraphicsPath
    {
        [DllImport("gdi32.dll", SetLastError = true)]
        static extern bool BeginPath(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = true)]
        static extern bool CloseFigure(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = true)]
        static extern bool EndPath(IntPtr hdc);
        
        /// <summary>
        /// Construct joins all points into one closed polyline figure, not separate figures.
        /// </summary>
        private List<GdiPoint> points = new List<GdiPoint>();
        private List<GdiRectangle> rects = new List<GdiRectangle>();         
        private List<GdiRectangle> ellipses = new List<GdiRectangle>();    

        public GdiPoint[] Points
        {
            // Each call returns a fresh array copy, so changes to that array do not reach the
            // path.
            get { return points.ToArray(); }
        }

        public void AddPoint(int x, int y)
        {
            points.Add(new GdiPoint(x, y));
        }

        public void AddPoint(float x, float y)
        {
            points.Add(new GdiPoint(x, y));
        }

        public void AddPoint(Point point)
        {
            points.Add(point);
        }

        public void AddPoint(PointF point)
        {
            points.Add(point);
        }

        public void AddRectangle(GdiRectangle rect)
        {
            rects.Add(rect);
        }

        public void AddRectangle(Rectangle rect)
        {
            rects.Add(rect);
        }

        /// <summary>
        /// Converted through GdiRectangle's RectangleF operator, which rounds each edge with
        /// Gdi32.Round.
        /// </summary>
        public void AddRectangle(RectangleF rect)
        {
            rects.Add(rect);
        }

        public void AddEllipse(GdiRectangle rect)
        {
            ellipses.Add(rect);
        }

        public void AddEllipse(Rectangle rect)
        {
            ellipses.Add(rect);
        }

        public void AddEllipse(RectangleF rect)
        {
            ellipses.Add(rect);
        }

        /// <summary>
        /// The caller must follow this with PathToRegion or another consumer of the path on the
        /// same DC, and BeginPath discards any path already open there. Each rectangle and ellipse
        /// becomes its own closed figure after the polyline.
        /// </summary>
        internal void Construct(IntPtr hdc)
        {
            BeginPath(hdc);

            if (points.Count > 0)
            {
                Gdi32.Polyline(hdc, points.ToArray(), points.Count);
                // CloseFigure joins the last point back to the first, so the polyline encloses an
                // area.
                CloseFigure(hdc);
            }

            if (rects.Count > 0)
            {
                for (var i = 0; i < rects.Count; i++)
                {
                    var rect = rects[i];
                    Gdi32.Rectangle(hdc, rect.Left, rect.Top, rect.Right, rect.Bottom);
                }
            }

            if (ellipses.Count > 0)
            {
                for (var i = 0; i < ellipses.Count; i++)
                {
                    var rect = ellipses[i];
                    Gdi32.Ellipse(hdc, rect.Left, rect.Top, rect.Right, rect.Bottom);
                }
            }

            EndPath(hdc);
        }

        /// <summary>
        /// Get a copy of this path with x and y transformed.
        /// </summary>
        /// <returns></returns>
        internal GdiGraphicsPath GetOffsetPath(int x, int y)
        {
            var path = new GdiGraphicsPath();

            var count = points.Count;
            for (var c = 0; c < count; c++)
            {
                var point = points[c];
                point.X += x;
                point.Y += y;

                path.points.Add(point);
            }

            count = rects.Count;
            for (var c = 0; c < count; c++)
            {
                var rect = rects[c];
                // rect is a copy of the struct, so Offset shifts only the entry added to the new
                // path.
                rect.Offset(x, y);

                path.rects.Add(rect);
            }

            count = ellipses.Count;
            for (var c = 0; c < count; c++)
            {
                var rect = ellipses[c];
                rect.Offset(x, y);

                path.ellipses.Add(rect);
            }

            return path;
        }
    }
}
